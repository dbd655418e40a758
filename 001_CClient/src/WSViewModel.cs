/*
 * Backs a WPF view that lists the Windows services held by a remote server, reached through
 * App.Proxy. The user can page, sort and filter the list by name, and can start, stop, restart,
 * refresh or change the start mode of selected services. Each request object goes through
 * HSSL.EncryptBM into an SSLParm, and replies come back through HSSL.DecryptDTO or
 * HSSL.DecryptString. A change of PageSize or PageIndex reaches WSViewModel_PropertyChanged, which
 * clamps the index and calls ListCommand_Execute; that method sends either the filter names or the
 * page position, together with the ordered SortingColumns dictionary that ArrangeSortingColumns
 * keeps. Sorting and filter edits only re-evaluate commands and reach the server on the next list
 * request, while View_Loaded and SaveSettings move filter and sort state to and from
 * ProgramSettings in one text format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using C_Client.ServerServiceReference;
using ServiceControllerStatus = C_Client.ServerServiceReference.ServiceControllerStatus;
using ServiceStartMode = C_Client.ServerServiceReference.ServiceStartMode;

namespace C_Client
{
    /// <summary>
    /// Each settable property below raises PropertyChanged only when its value really changes.
    /// Every notification reaches WSViewModel_PropertyChanged, which either reloads the list or
    /// re-evaluates the commands that depend on that property.
    /// </summary>
    public class WSViewModel : ViewModelBase
    {
        /// <summary>
        /// Used as the message box caption. TakeActionAsync also appends it to the action's caption
        /// to build its own caption and busy text.
        /// </summary>
        private const string cMessageCaption = "Windows服务";

        #region 构造函数

        /// <summary>
        /// The handlers are attached before SetupCommands runs, and both handlers use the commands.
        /// Nothing may change a property or FilterNames until SetupCommands has finished.
        /// </summary>
        public WSViewModel()
        {
            PropertyChanged += WSViewModel_PropertyChanged;
            FilterNames.CollectionChanged += FilterNames_CollectionChanged;
            SetupCommands();
        }

        #endregion

        #region 属性

        /// <summary>
        /// Supplied by the view. WSViewModel_PropertyChanged calls it without a null check whenever
        /// PageIndex changes while Services holds items, so it must be assigned before paging
        /// starts.
        /// </summary>
        public Action<ServiceItem> ScrollIntoView { get; set; }

        public ObservableCollection<ServiceItem> Services { get; } = new();

        /// <summary>
        /// Set in the PageIndex setter: true when the new index is higher than the old one. The
        /// handler then scrolls to the first row of the new page, or to the last row when paging
        /// backwards.
        /// </summary>
        private bool _prev_next = true;// 缺省情况下视图加载后一定会置底
        private MainViewModel _MainViewModel = null;
        /// <summary>
        /// Looked up once from the main window's DataContext and then cached. Here it is used only
        /// for ReconnectAsync after communication failures, so Application.Current must be an App
        /// and its main window must already exist.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                if (_MainViewModel == null)
                    _MainViewModel = (Application.Current as App).MainWindow.DataContext as MainViewModel;
                return _MainViewModel;
            }
        }
        /// <summary>
        /// Not cached: each call reads App.Proxy as it is at that moment.
        /// </summary>
        private ServerServiceClient Proxy { get => App.Proxy; }

        #region DependencyProperty

        private bool _IsBusy;
        /// <summary>
        /// Set around each server call. It is cleared together with BusyText in a finally block, or
        /// at the end of TakeActionAsync.
        /// </summary>
        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        private string _BusyText;
        public string BusyText
        {
            get => _BusyText;
            set
            {
                if (_BusyText != value)
                {
                    _BusyText = value;
                    OnPropertyChanged(nameof(BusyText));
                }
            }
        }

        private int _TotalCount;
        /// <summary>
        /// The total number of services that the last list request reported; in filter mode it is
        /// the number of returned items. The handler uses it to clamp PageIndex.
        /// </summary>
        public int TotalCount
        {
            get => _TotalCount;
            set
            {
                if (_TotalCount != value)
                {
                    _TotalCount = value;
                    OnPropertyChanged(nameof(TotalCount));
                }
            }
        }

        /// <summary>
        /// Stored in ProgramSettings.ServicesPageSize through a byte cast, so only 0 to 255 survive
        /// unchanged; in the default unchecked context 300 is stored as 44. A value of 0 turns
        /// paging off, as the handler shows.
        /// </summary>
        public int PageSize
        {
            get => ProgramSettings.ServicesPageSize;
            set
            {
                if (ProgramSettings.ServicesPageSize != (byte)value)
                {
                    ProgramSettings.ServicesPageSize = (byte)value;
                    OnPropertyChanged(nameof(PageSize));
                }
            }
        }

        private int _PageIndex;
        /// <summary>
        /// Zero-based page number sent to the server. The setter records the direction of the
        /// change in _prev_next before it stores the new value.
        /// </summary>
        public int PageIndex
        {
            get => _PageIndex;
            set
            {
                if (_PageIndex != value)
                {
                    // Must be computed before _PageIndex is overwritten. Moving from page 3 to
                    // page 2 gives false, so the view scrolls to the last row of page 2.
                    _prev_next = (value > _PageIndex);
                    _PageIndex = value;
                    OnPropertyChanged(nameof(PageIndex));
                }
            }
        }

        private ServiceStartMode? _StartMode;
        /// <summary>
        /// The mode chosen for SetStartModeCommand. While it is null, that command stays disabled.
        /// </summary>
        public ServiceStartMode? StartMode
        {
            get => _StartMode;
            set
            {
                if (_StartMode != value)
                {
                    _StartMode = value;
                    OnPropertyChanged(nameof(StartMode));
                }
            }
        }

        private ServiceStartMode[] _StartModes;
        public ServiceStartMode[] StartModes
        {
            get
            {
                if (_StartModes == null)
                {
                    // Built on first read from every value of the service reference's
                    // ServiceStartMode enum, then reused.
                    _StartModes = Enum.GetValues(typeof(ServiceStartMode)).OfType<ServiceStartMode>().ToArray();
                }
                return _StartModes;
            }
        }

        #endregion

        #region Sorting

        private bool? _SortServiceName;
        /// <summary>
        /// Each Sort property has three states. Null means the column is not in SortingColumns;
        /// false and true are the values stored there for that column, and ArrangeSortingColumns
        /// cycles them null, false, true, null.
        /// </summary>
        public bool? SortServiceName
        {
            get => _SortServiceName;
            set
            {
                if (_SortServiceName != value)
                {
                    _SortServiceName = value;
                    OnPropertyChanged(nameof(SortServiceName));
                }
            }
        }

        private bool? _SortDisplayName;
        public bool? SortDisplayName
        {
            get => _SortDisplayName;
            set
            {
                if (_SortDisplayName != value)
                {
                    _SortDisplayName = value;
                    OnPropertyChanged(nameof(SortDisplayName));
                }
            }
        }

        private bool? _SortCanShutdown;
        public bool? SortCanShutdown
        {
            get => _SortCanShutdown;
            set
            {
                if (_SortCanShutdown != value)
                {
                    _SortCanShutdown = value;
                    OnPropertyChanged(nameof(SortCanShutdown));
                }
            }
        }

        private bool? _SortServiceType;
        public bool? SortServiceType
        {
            get => _SortServiceType;
            set
            {
                if (_SortServiceType != value)
                {
                    _SortServiceType = value;
                    OnPropertyChanged(nameof(SortServiceType));
                }
            }
        }

        private bool? _SortStartMode;
        public bool? SortStartMode
        {
            get => _SortStartMode;
            set
            {
                if (_SortStartMode != value)
                {
                    _SortStartMode = value;
                    OnPropertyChanged(nameof(SortStartMode));
                }
            }
        }

        private bool? _SortStatus;
        public bool? SortStatus
        {
            get => _SortStatus;
            set
            {
                if (_SortStatus != value)
                {
                    _SortStatus = value;
                    OnPropertyChanged(nameof(SortStatus));
                }
            }
        }

        /// <summary>
        /// Keys are column names without the Sort prefix, such as "Status". An OrderedDictionary
        /// keeps insertion order, so the order in which columns were first sorted is what the
        /// server receives and what SaveSettings writes.
        /// </summary>
        public OrderedDictionary SortingColumns { get; } = new OrderedDictionary();// 以Key值Boolean保存排序方向

        #endregion

        #region Filtering

        /// <summary>
        /// When this list is not empty, ListCommand_Execute asks for these services by name instead
        /// of by page. AddFilterNames and the restore action insert names in string.Compare order,
        /// while View_Loaded and the first add into an empty list append them in the order given.
        /// </summary>
        public ObservableCollection<string> FilterNames { get; } = new ObservableCollection<string>();

        private string[] _HiddenFilterNames;
        /// <summary>
        /// Names parked by the hide action; null means nothing is parked. The property is private
        /// but still raises PropertyChanged, so FilterNamesCommand gets re-evaluated.
        /// </summary>
        private string[] HiddenFilterNames
        {
            get => _HiddenFilterNames;
            set
            {
                if (_HiddenFilterNames != value)
                {
                    _HiddenFilterNames = value;
                    OnPropertyChanged(nameof(HiddenFilterNames));
                }
            }
        }

        /// <summary>
        /// The text is also the mode flag of FilterNamesCommand, whose CanExecute and Execute
        /// compare it with these exact literals. Any change to the wording must be made everywhere
        /// the literal appears.
        /// </summary>
        private string _FilterNamesButtonContent = "隐藏筛选名单";
        public string FilterNamesButtonContent
        {
            get => _FilterNamesButtonContent;
            set
            {
                if (_FilterNamesButtonContent != value)
                {
                    _FilterNamesButtonContent = value;
                    OnPropertyChanged(nameof(FilterNamesButtonContent));
                }
            }
        }

        #endregion

        #endregion

        #region 响应方法

        /// <summary>
        /// Expects to run once per instance: a second call would append the filter names again, and
        /// SortingColumns.Add would throw for a column already present. It does not query the list:
        /// setting PageSize to its stored value raises nothing, and the filter and sort changes
        /// only re-evaluate commands.
        /// </summary>
        public void View_Loaded()
        {
            // 设置记录分页的大小
            PageSize = ProgramSettings.ServicesPageSize;
            // 还原筛选名单
            if (!string.IsNullOrEmpty(ProgramSettings.WSFilterNames))
            {
                // SaveSettings joins with '/', so a saved "Alg/Spooler" restores two names, and a
                // name that itself contained '/' would come back split.
                string[] names = ProgramSettings.WSFilterNames.Split('/');
                foreach (string name in names)
                    FilterNames.Add(name);
            }
            if (!string.IsNullOrEmpty(ProgramSettings.WSHiddenFilterNames))
            {
                // A parked list means the button must offer restoring, so its text switches to the
                // restore caption.
                HiddenFilterNames = ProgramSettings.WSHiddenFilterNames.Split('/');
                FilterNamesButtonContent = "恢复筛选名单";
            }
            // 还原排序规则
            if (!string.IsNullOrEmpty(ProgramSettings.WSSortingColumns))
            {
                var t = GetType();
                // Reads the format SaveSettings writes, for example
                // "ServiceName,False;Status,True": entries are split on ';', then each name from
                // its value on ','.
                string[] columns = ProgramSettings.WSSortingColumns.Split(';');
                foreach (string column in columns)
                {
                    string[] a = column.Split(',');
                    string columnName = a[0];
                    // An entry whose value is not a bool is skipped.
                    if (bool.TryParse(a[1], out bool ascending))
                    {
                        // The column is matched by reflection to a Sort property. An unknown
                        // column name finds no property and is ignored, so the dictionary and the
                        // properties stay in step.
                        var p = t.GetProperty("Sort" + columnName);
                        if (p != null)
                        {
                            // 记录到调度字典里
                            SortingColumns.Add(columnName, ascending);
                            // 在当前实例中设置其排序方式
                            p.SetValue(this, ascending);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The inverse of View_Loaded. Both filter lists are joined with '/', and the sort columns
        /// are written as Name,Bool pairs joined with ';'. An empty SortingColumns gives an empty
        /// string, which View_Loaded skips.
        /// </summary>
        public void SaveSettings()
        {
            // 筛选名单
            if (FilterNames.Count == 0)
                ProgramSettings.WSFilterNames = string.Empty;
            else
                ProgramSettings.WSFilterNames = string.Join("/", FilterNames);
            // Null keeps the nothing-parked state, and View_Loaded treats null and empty the same
            // way.
            if (HiddenFilterNames == null)
                ProgramSettings.WSHiddenFilterNames = null;
            else
                ProgramSettings.WSHiddenFilterNames = string.Join("/", HiddenFilterNames);
            // 排序规则
            string[] keys = new string[SortingColumns.Count];
            // Keys are copied in insertion order, so View_Loaded re-adds them in the same priority
            // order.
            SortingColumns.Keys.CopyTo(keys, 0);
            string[] columns = new string[SortingColumns.Count];
            for (int i = 0; i != keys.Length; i++)
            {
                string columnName = keys[i];
                // A bool formats as "True" or "False", which bool.TryParse reads back.
                columns[i] = string.Format("{0},{1}", columnName, (bool)SortingColumns[columnName]);
            }
            ProgramSettings.WSSortingColumns = string.Join(";", columns);
        }

        #endregion

        #region View ← ViewModel

        /// <summary>
        /// Dispatches this view model's own notifications: paging changes reload the list, and the
        /// other properties only re-evaluate the commands whose CanExecute reads them. Being async
        /// void, it hands control back to the setter that raised it at its first pending await, so
        /// a setter that re-enters it does not wait for the query.
        /// </summary>
        private async void WSViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PageSize)
                || e.PropertyName == nameof(PageIndex))
            {
                if (PageSize == 0)
                {
                    // 既然未分页，自然不须考虑PageIndex，亦不需变更
                    // With PageSize 0 the list is not paged, so PageIndex is forced to 0 and the
                    // whole list is asked for again, by the re-entered handler when PageIndex
                    // changed.
                    if (PageIndex != 0)
                        PageIndex = 0;
                    else
                        await ListCommand_Execute(null);// 调整后的页面大小可能要求显示全部或部分已下载的记录；或者显示还未下载过的记录
                }
                else if (TotalCount != 0)// 0个记录本来就不够分页，不须考虑PageIndex
                {
                    // The page count is rounded up. For example, TotalCount 45 with PageSize 20
                    // gives 2, plus 1 for the remainder, so there are 3 pages with valid indexes 0
                    // to 2, and a PageIndex of 5 is clamped to 2.
                    int c = TotalCount / PageSize;
                    if ((TotalCount % PageSize) != 0)
                        ++c;
                    // Clamping PageIndex raises PageIndex again, which re-enters this handler with
                    // the corrected value and queries the list there, so it is queried here only
                    // when no clamp was needed.
                    if (PageIndex < 0)
                        PageIndex = 0;
                    else if (PageIndex >= c)
                        PageIndex = c - 1;
                    else
                        await ListCommand_Execute(null);
                }

                // Scrolling happens only for page changes, not for size changes, and only when the
                // page has rows.
                if (e.PropertyName == nameof(PageIndex)
                    && Services.Count > 0)
                {
                    if (_prev_next)// 摆放在这里是为了兼顾TotalCount、PageSize和PageIndex
                        ScrollIntoView(Services.First());
                    else
                        ScrollIntoView(Services.Last());
                }
            }
            else if (e.PropertyName == nameof(SortServiceName)
                || e.PropertyName == nameof(SortDisplayName)
                || e.PropertyName == nameof(SortCanShutdown)
                || e.PropertyName == nameof(SortServiceType)
                || e.PropertyName == nameof(SortStartMode)
                || e.PropertyName == nameof(SortStatus))
            {
                // A sort property change does not re-query. The list is read again when
                // ListCommand runs with a column name.
                ClearSortingCommand.InvalidateCanExecute(bExecutePreview: true);
            }
            else if (e.PropertyName == nameof(FilterNamesButtonContent)
                || e.PropertyName == nameof(HiddenFilterNames))
            {
                // The button text and the parked list together decide whether hiding or restoring
                // is possible.
                FilterNamesCommand.InvalidateCanExecute(bExecutePreview: true);
            }
            else if (e.PropertyName == nameof(StartMode))
            {
                // Choosing a start mode can enable SetStartModeCommand.
                SetStartModeCommand.InvalidateCanExecute(bExecutePreview: true);
            }
        }

        /// <summary>
        /// Adding or removing filter names changes which selected services can still be added,
        /// whether removal is possible and whether the list can be hidden. The list itself is not
        /// reloaded.
        /// </summary>
        private void FilterNames_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddFilterNamesCommand.InvalidateCanExecute(bExecutePreview: false);
            RemoveFilterNamesCommand.InvalidateCanExecute(bExecutePreview: false);
            FilterNamesCommand.InvalidateCanExecute(bExecutePreview: true);
        }

        /// <summary>
        /// Re-evaluates each command whose CanExecute reads the selected items, so it has to be
        /// called after the selection changes.
        /// </summary>
        public void OnListSelectionChanged()
        {
            StartCommand.InvalidateCanExecute(bExecutePreview: false);
            StopCommand.InvalidateCanExecute(bExecutePreview: false);
            RestartCommand.InvalidateCanExecute(bExecutePreview: false);
            RefreshCommand.InvalidateCanExecute(bExecutePreview: false);
            SetStartModeCommand.InvalidateCanExecute(bExecutePreview: false);
            AddFilterNamesCommand.InvalidateCanExecute(bExecutePreview: true);
        }
        #endregion

        #region Command的安装、初始化

        /// <summary>
        /// The commands are built here rather than in initializers because their delegates refer to
        /// instance methods, which initializers cannot reach.
        /// </summary>
        private void SetupCommands()
        {
            ClearSortingCommand = new(ClearSortingCommand_Execute, ClearSortingCommand_CanExecute);
            ListCommand = new(ListCommand_Execute);
            StartCommand = new(StartCommand_Execute, StartCommand_CanExecute);
            StopCommand = new(StopCommand_Execute, StopCommand_CanExecute);
            RestartCommand = new(RestartCommand_Execute, RestartCommand_CanExecute);
            RefreshCommand = new(RefreshCommand_Execute, RefreshCommand_CanExecute);
            SetStartModeCommand = new(SetStartModeCommand_Execute, SetStartModeCommand_CanExecute);
            AddFilterNamesCommand = new(AddFilterNamesCommand_Execute, AddFilterNamesCommand_CanExecute);
            RemoveFilterNamesCommand = new(RemoveFilterNamesCommand_Execute, RemoveFilterNamesCommand_CanExecute);
            FilterNamesCommand = new(FilterNamesCommand_Execute, FilterNamesCommand_CanExecute);
        }

        public RelayCommand ClearSortingCommand { get; private set; }
        /// <summary>
        /// The parameter is a column name. Null or empty reloads with the current sort; a name such
        /// as "Status" first advances that column's sort state.
        /// </summary>
        public DelegateAsyncCommand<string> ListCommand { get; private set; }
        public RelayAsyncCommand<IList> StartCommand { get; private set; }
        public RelayAsyncCommand<IList> StopCommand { get; private set; }
        public RelayAsyncCommand<IList> RestartCommand { get; private set; }
        public RelayAsyncCommand<IList> RefreshCommand { get; private set; }
        public RelayAsyncCommand<IList> SetStartModeCommand { get; private set; }
        public RelayCommand<IList> AddFilterNamesCommand { get; private set; }
        public RelayCommand<IList> RemoveFilterNamesCommand { get; private set; }
        public RelayCommand FilterNamesCommand { get; private set; }

        #endregion

        #region Command实现

        #region ClearSorting

        /// <summary>
        /// Enabled while any column has a sort state. This matches SortingColumns being non-empty
        /// as long as both are changed together.
        /// </summary>
        private bool ClearSortingCommand_CanExecute(object parameter)
        {
            return (SortServiceName != null
                || SortDisplayName != null
                || SortCanShutdown != null
                || SortServiceType != null
                || SortStartMode != null
                || SortStatus != null);
        }

        /// <summary>
        /// The dictionary is emptied first, then each null assignment raises PropertyChanged and so
        /// re-evaluates this command. Rows already shown keep their order until the next list
        /// request.
        /// </summary>
        private void ClearSortingCommand_Execute(object parameter)
        {
            SortingColumns.Clear();
            SortServiceName = SortDisplayName = SortCanShutdown = SortServiceType = SortStartMode = SortStatus = null;
        }

        #endregion

        #region List

        /// <summary>
        /// Clears Services and, if a column is given, advances that column's sort. It then fetches
        /// either the named services or one page and rebuilds the rows from the returned DTOs. On
        /// any caught failure it returns with Services empty, and the finally block resets the busy
        /// flags in every case.
        /// </summary>
        private async Task ListCommand_Execute(string columnName)
        {
            string caption = cMessageCaption;
            #region Busy
            IsBusy = true;
            BusyText = "正在查询……";
            #endregion
            #region 站内搜索
            // Cleared before the request, so after a failure the grid stays empty rather than
            // showing stale rows.
            Services.Clear();
            // 调度字典与工作、控制逻辑的衔接（其实也包括用户接口：绑定列名及单独按钮）
            if (!string.IsNullOrEmpty(columnName))
                ArrangeSortingColumns(columnName);
            #endregion

            ServiceDTO[] dtos = null;
            try
            {
                #region 搜索过滤
                // Filter mode leaves PageIndex and PageSize out of the request and receives all
                // matches at once. TotalCount then counts them, and the handler still clamps
                // PageIndex against that count.
                if (FilterNames.Count > 0)
                {
                    SSLParm d = HSSL.EncryptBM(new ListByNamesBM
                    {
                        Names = FilterNames.ToArray(),
                        SortingColumns = SortingColumns
                    });
                    d = await Proxy.ListServicesByNamesAsync(d);
                    dtos = HSSL.DecryptDTO<ServiceDTO[]>(d);
                    TotalCount = dtos.Length;
                }
                #endregion
                #region 分页搜索
                else
                {
                    // Paged mode: the server returns one page plus the overall total, and the
                    // total drives the page clamp.
                    SSLParm d = HSSL.EncryptBM(new ListByPagesBM
                    {
                        PageIndex = PageIndex,
                        PageSize = PageSize,
                        SortingColumns = SortingColumns
                    });
                    d = await Proxy.ListServicesByPagesAsync(d);
                    var r = HSSL.DecryptDTO<ListServiceDTO>(d);
                    TotalCount = r.TotalCount;
                    dtos = r.Services;
                }
                #endregion
            }
            #region Catch
            catch (FaultException ex)
            {
                // A reconnect follows only when HelperFunctions.ShowFaultException returns true.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
                // Returning from a catch still runs the finally block below, so IsBusy is reset.
                return;
            }
            catch (CommunicationObjectFaultedException ex)
            {
                MessageBox.Show(ex.Message + "\r\n请重试。", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                // This exception gets a warning and a reconnect every time.
                await MainViewModel.ReconnectAsync();
                return;
            }
            catch (Exception ex)
            {
                // Any other exception is passed to the DebugException extension and ends the
                // query.
                ex.DebugException(caption, MessageBoxImage.Error);
                return;
            }
            #endregion
            finally
            {
                #region Idle
                // The busy state ends before the rows are added below.
                BusyText = null;
                IsBusy = false;
                #endregion
            }

            // 完成搜索
            if (dtos == null)
                return;
            // DTO转换成view model回显到界面上（此循环有利于未来的网格行手动添加）
            Array.ForEach(dtos, dto =>
            {
                // Rows are created in the order the server returned them, which carries the
                // requested sort.
                ServiceItem vm = new();
                vm.ServiceName = dto.ServiceName;
                vm.DisplayName = dto.DisplayName;
                vm.CanShutdown = dto.CanShutdown;
                vm.ServiceType = dto.ServiceType;
                vm.StartMode = dto.StartMode;
                vm.Status = dto.Status;
                Services.Add(vm);
            });
        }

        //客户端调度角度：服务端的排序逻辑其实是调度指令，因而此处作为衔接
        //DataGrid界面会提供SortMemberPath但对于直接按钮触发则不会
        private void ArrangeSortingColumns(string columnName)
        {
            // Writes the backing fields directly, so no notification fires for each field; the
            // broadcasts at the end announce the new state. Each call cycles the column null,
            // false, true, null, and an unknown column name throws NotImplementedException to the
            // caller.
            switch (columnName)
            {
                case "ServiceName":
                    // 核实本次排序的方向
                    if (_SortServiceName == null)
                        _SortServiceName = false;
                    else if (_SortServiceName == false)
                        _SortServiceName = true;
                    else
                        _SortServiceName = null;
                    break;
                case "DisplayName":
                    if (_SortDisplayName == null)
                        _SortDisplayName = false;
                    else if (_SortDisplayName == false)
                        _SortDisplayName = true;
                    else
                        _SortDisplayName = null;
                    break;
                case "CanShutdown":
                    if (_SortCanShutdown == null)
                        _SortCanShutdown = false;
                    else if (_SortCanShutdown == false)
                        _SortCanShutdown = true;
                    else
                        _SortCanShutdown = null;
                    break;
                case "ServiceType":
                    if (_SortServiceType == null)
                        _SortServiceType = false;
                    else if (_SortServiceType == false)
                        _SortServiceType = true;
                    else
                        _SortServiceType = null;
                    break;
                case "StartMode":
                    if (_SortStartMode == null)
                        _SortStartMode = false;
                    else if (_SortStartMode == false)
                        _SortStartMode = true;
                    else
                        _SortStartMode = null;
                    break;
                case "Status":
                    if (_SortStatus == null)
                        _SortStatus = false;
                    else if (_SortStatus == false)
                        _SortStatus = true;
                    else
                        _SortStatus = null;
                    break;
                default:
                    throw new NotImplementedException(columnName);
            }
            // 把本次排序情况衔接到数据字典
            bool? ascending = null;
            // Reads back the new state of the column just toggled. Unknown names never reach this
            // point, because the switch above already threw for them.
            switch (columnName)
            {
                case "ServiceName": ascending = _SortServiceName; break;
                case "DisplayName": ascending = _SortDisplayName; break;
                case "CanShutdown": ascending = _SortCanShutdown; break;
                case "ServiceType": ascending = _SortServiceType; break;
                case "StartMode": ascending = _SortStartMode; break;
                case "Status": ascending = _SortStatus; break;
            }
            // Changing the direction of a column already present keeps its position; a column
            // cleared to null is removed and re-enters at the end next time. For example, with
            // Status=true and ServiceName=false, one more click on Status removes it, and the next
            // click adds Status=false after ServiceName.
            if (ascending != null)// 如果是“无”状态，则不会被映射到字典里
            {
                if (!SortingColumns.Keys.OfType<string>().Contains(columnName))
                    SortingColumns.Add(columnName, (bool)ascending);
                else
                    SortingColumns[columnName] = (bool)ascending;
            }
            else if (SortingColumns.Keys.OfType<string>().Contains(columnName))
                SortingColumns.Remove(columnName);
            // 状态变更主动广播
            OnPropertyChanged(nameof(SortServiceName));
            // All six are raised, even unchanged ones. Each one reaches the handler, which only
            // re-evaluates ClearSortingCommand.
            OnPropertyChanged(nameof(SortDisplayName));
            OnPropertyChanged(nameof(SortCanShutdown));
            OnPropertyChanged(nameof(SortServiceType));
            OnPropertyChanged(nameof(SortStartMode));
            OnPropertyChanged(nameof(SortStatus));
        }

        #endregion

        #region Start、Stop、Restart

        /// <summary>
        /// Sends one request per selected service and sorts the outcomes. Items already in or
        /// heading to the target state, and items whose reply is null, are refreshed from the
        /// server afterwards. Items whose reply is false get a pending status and are reported
        /// together at the end, and a true reply sets the final status locally. Restart has no skip
        /// rule and ends as Running on success.
        /// </summary>
        private async Task TakeActionAsync(EAction action, IList selections)
        {
            // The action's caption from HelperFunctions.GetCaption is put in front of the message
            // caption and reused in the busy text.
            string caption = HelperFunctions.GetCaption(action) + cMessageCaption;
            string busyText = "正在" + caption;
            #region Busy
            IsBusy = true;
            BusyText = busyText;
            #endregion

            List<ServiceItem> failedItems = new();
            List<ServiceItem> pendingItems = new();

            foreach (ServiceItem item in selections)
            {
                // 如果是开始操作，但该项状态已经是已开始、正在启动或正在继续，则跳过
                if (action == EAction.Start
                    && (item.Status == ServiceControllerStatus.StartPending
                    || item.Status == ServiceControllerStatus.ContinuePending
                    || item.Status == ServiceControllerStatus.Running))
                {
                    // Not sent again, only refreshed after the loop, so the grid shows the real
                    // current state.
                    pendingItems.Add(item);
                    continue;
                }
                // 如果是停止操作，但该项状态已经是已停止和正在停掉的，则跳过
                else if (action == EAction.Stop
                    && (item.Status == ServiceControllerStatus.StopPending
                    || item.Status == ServiceControllerStatus.PausePending
                    || item.Status == ServiceControllerStatus.Stopped))
                {
                    // A service in PausePending counts here as one already stopping.
                    pendingItems.Add(item);
                    continue;
                }

                // 若要对本系统服务对象发出操作，一律温馨提示
                if (item.ServiceName == "C_Service")
                {
                    // The service named C_Service is refused with one message per occurrence; it
                    // is neither sent nor refreshed.
                    MessageBox.Show("无法从此处对本服务操作！应到服务端机器上进行。", cMessageCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    continue;
                }

                #region 开始、停止编辑
                try
                {
                    #region 动作
                    SSLParm d = HSSL.EncryptBM(new TakeAction4WSBM
                    {
                        Name = item.ServiceName,
                        Action = action
                    });
                    // The reply is a nullable bool; false, null and true are handled in that order
                    // below.
                    bool? ok = await Proxy.TakeAction4WSAsync(d);
                    #endregion
                    #region Case1: false
                    // A false reply leaves the item in a pending status and lists it as failed.
                    // Failed items are not part of the refresh, so they keep this status until the
                    // next list or refresh; Restart maps to ContinuePending.
                    if (ok == false)
                    {
                        // 动作失败
                        if (action == EAction.Start)
                            item.Status = ServiceControllerStatus.StartPending;
                        else if (action == EAction.Stop)
                            item.Status = ServiceControllerStatus.StopPending;
                        else
                            item.Status = ServiceControllerStatus.ContinuePending;
                        failedItems.Add(item);
                        continue;
                    }
                    #endregion
                    #region Case2: null
                    // A null reply leaves the outcome unknown here, so the item joins the refresh
                    // list.
                    if (ok == null)
                    {
                        pendingItems.Add(item);
                        continue;
                    }
                    #endregion
                    #region Succ
                    // 显示最终状态
                    item.Status = action == EAction.Stop ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;
                    #endregion
                }
                catch (FaultException ex)
                {
                    if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                        await MainViewModel.ReconnectAsync();
                    // Restores this action's busy text before the loop moves on to the next item.
                    BusyText = busyText;
                }
                catch (CommunicationObjectFaultedException ex)
                {
                    MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    // After reconnecting, the loop carries on with the next item.
                    await MainViewModel.ReconnectAsync();
                }
                catch (SystemException ex)
                {
                    // The catch order matters: both exceptions above also derive from
                    // SystemException, so they must stay first. Any other SystemException stops
                    // the loop and skips the remaining items, but the refresh and the failure
                    // report still run.
                    MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    break;
                }
                #endregion
            }
            #region 重查状态
            // Runs even when pendingItems is empty. RefreshCommand_Execute clears IsBusy in its
            // own finally block, so the busy indicator is already off while the failure report
            // below is shown.
            await RefreshCommand_Execute(pendingItems);
            #endregion
            #region 提示异常
            if (failedItems.Count > 0)
            {
                StringBuilder s = new StringBuilder();
                s.Append("以下系统服务" + HelperFunctions.GetCaption(action) + "失败：");
                foreach (var item in failedItems)
                {
                    // A service whose display name equals its name is listed once; otherwise it is
                    // listed as name(display name).
                    if (item.ServiceName == item.DisplayName)
                        s.AppendFormat("\r\n{0}", item.ServiceName);
                    else
                        s.AppendFormat("\r\n{0}({1})", item.ServiceName, item.DisplayName);
                }
                MessageBox.Show(s.ToString(), cMessageCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            #endregion
            #region Idle
            BusyText = null;
            IsBusy = false;
            // Statuses changed locally, so the commands that read them are re-evaluated.
            StartCommand.InvalidateCanExecute(bExecutePreview: false);
            StopCommand.InvalidateCanExecute(bExecutePreview: false);
            RestartCommand.InvalidateCanExecute(bExecutePreview: true);
            #endregion
        }

        /// <summary>
        /// Enabled when at least one selected service is Stopped and not Disabled. TakeActionAsync
        /// still walks the whole selection and applies its own skip rules.
        /// </summary>
        private bool StartCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            // 判断有无状态基本一致的项
            foreach (ServiceItem item in selections)
            {
                if (item.Status == ServiceControllerStatus.Stopped
                    && item.StartMode != ServiceStartMode.Disabled)
                {
                    return true;// 有一个符合即可
                }
            }
            return false;// 没有一个符合
        }

        private Task StartCommand_Execute(IList selections) => TakeActionAsync(EAction.Start, selections);

        /// <summary>
        /// Enabled when at least one selected service is Running.
        /// </summary>
        private bool StopCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            // 判断有无状态基本一致的项
            foreach (ServiceItem item in selections)
            {
                if (item.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
            }
            return false;
        }

        private Task StopCommand_Execute(IList selections) => TakeActionAsync(EAction.Stop, selections);

        /// <summary>
        /// Same rule as Stop: restart is offered only while a selected service is Running.
        /// </summary>
        private bool RestartCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            // 判断有无状态基本一致的项
            foreach (ServiceItem item in selections)
            {
                if (item.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
            }
            return false;
        }

        private Task RestartCommand_Execute(IList selections) => TakeActionAsync(EAction.Restart, selections);

        #endregion

        #region Refresh、SetStartMode

        /// <summary>
        /// Any non-empty selection can be refreshed, whatever the states of its items.
        /// </summary>
        private bool RefreshCommand_CanExecute(IList selections)
        {
            return (selections != null && selections.Count > 0);
        }

        /// <summary>
        /// Asks the server for the selected services by name and copies the returned fields onto
        /// the matching items in place. Every item the server no longer returns is listed in a
        /// message and then removed from Services. TakeActionAsync and SetStartModeCommand_Execute
        /// also call it directly with their own item lists.
        /// </summary>
        private async Task RefreshCommand_Execute(IList selections)
        {
            string caption = cMessageCaption;
            #region Busy
            IsBusy = true;
            BusyText = "正在刷新……";
            #endregion
            try
            {
                #region 已销毁状态
                SSLParm d = HSSL.EncryptBM(new ListByNamesBM
                {
                    Names = selections.OfType<ServiceItem>().Select(x => x.ServiceName).ToArray()
                });
                d = await Proxy.ListServicesByNamesAsync(d);
                var dtos = HSSL.DecryptDTO<ServiceDTO[]>(d);
                #endregion

                // 由新查询的服务结果核对原有项。简单起见，只作全集比对
                List<ServiceItem> obsolete = new();
                foreach (ServiceItem serviceItem in selections)
                {
                    // Items are matched by name. Two DTOs with the same name make SingleOrDefault
                    // throw InvalidOperationException, which the SystemException handler reports.
                    ServiceDTO existingServiceDTO = dtos.SingleOrDefault(x => x.ServiceName == serviceItem.ServiceName);
                    if (existingServiceDTO != null)// 刷新时，查到原有项
                    {
                        // 更新实体中不变的字段
                        serviceItem.ServiceName = existingServiceDTO.ServiceName;
                        serviceItem.DisplayName = existingServiceDTO.DisplayName;
                        serviceItem.CanShutdown = existingServiceDTO.CanShutdown;
                        serviceItem.ServiceType = existingServiceDTO.ServiceType;
                        // 更新实体中会改变的字段
                        serviceItem.StartMode = existingServiceDTO.StartMode;
                        serviceItem.Status = existingServiceDTO.Status;
                    }
                    else// 原有项已被删除
                    {
                        // Collected first and removed after the loop, so Services does not change
                        // while selections is being enumerated.
                        obsolete.Add(serviceItem);
                    }
                }

                #region 作过时清算
                if (obsolete.Count > 0)
                {
                    // Each entry is the item's ToString(), one per line.
                    string s = string.Join(Environment.NewLine, obsolete.Select(x => x.ToString()).ToArray());
                    MessageBox.Show("以下Windows服务已被删除：\r\n" + s, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    foreach (ServiceItem serviceItem in obsolete)
                        Services.Remove(serviceItem);
                }
                #endregion
            }
            #region Catch
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            catch (CommunicationObjectFaultedException ex)
            {
                MessageBox.Show(ex.Message + "\r\n请重试。", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                await MainViewModel.ReconnectAsync();
            }
            catch (SystemException ex)
            {
                ex.DebugException(caption, MessageBoxImage.Error);
            }
            finally
            {
                #region Idle
                BusyText = null;
                IsBusy = false;
                // Refreshed statuses may enable or disable these commands.
                StartCommand.InvalidateCanExecute(bExecutePreview: false);
                StopCommand.InvalidateCanExecute(bExecutePreview: false);
                RestartCommand.InvalidateCanExecute(bExecutePreview: true);
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Requires both a selection and a chosen StartMode; only then may Execute read
        /// StartMode.Value.
        /// </summary>
        private bool SetStartModeCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            return StartMode != null;
        }

        private async Task SetStartModeCommand_Execute(IList selections)
        {
            string caption = cMessageCaption;
            #region 温馨预先提示
            // Disabling C_Service is refused before any request is sent. Other modes for it, and
            // disabling other services, go through.
            if (StartMode.Value == ServiceStartMode.Disabled)
            {
                ServiceItem selfServiceItem = null;
                foreach (ServiceItem serviceItem in selections)
                {
                    if (serviceItem.ServiceName == "C_Service")
                    {
                        selfServiceItem = serviceItem;
                        break;
                    }
                }
                if (selfServiceItem != null)
                {
                    MessageBox.Show("无法从此处禁用本服务！应到服务端机器上操作。", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            #endregion
            #region Busy
            IsBusy = true;
            BusyText = "正在设置……";
            #endregion
            #region 设置变更
            string errMsg = null;
            try
            {
                // One request carries all selected names and the single mode.
                SSLParm r = HSSL.EncryptBM(new SetWSStartModeBM
                {
                    ServiceNames = selections.OfType<ServiceItem>().Select(x => x.ServiceName).ToArray(),
                    StartMode = StartMode.Value
                });
                r = await Proxy.SetWSStartModeAsync(r);
                // A null reply means every service took the new mode, so the items are updated
                // locally; any other reply carries a message text.
                if (r == null)
                {
                    foreach (ServiceItem serviceItem in selections)
                        serviceItem.StartMode = StartMode.Value;
                }
                else// 服务端未能完全如愿（只读属性、部分列表删除）
                {
                    errMsg = HSSL.DecryptString(r);
                }
            }
            #region Catch
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            catch (SystemException ex)
            {
                // CommunicationObjectFaultedException also lands in this handler here; it is
                // shown, but no reconnect follows. errMsg stays null, so no refresh follows
                // either.
                MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
            #endregion
            finally
            {
                #region Idle
                BusyText = null;
                IsBusy = false;
                #endregion
            }
            #endregion
            // 对于前置检查未能完全测试到的情况需要显示和刷新
            if (errMsg != null)
            {
                // Shows the server's message, then re-reads the selection so the grid shows which
                // modes actually changed.
                MessageBox.Show(errMsg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                await RefreshCommand_Execute(selections);
            }
            else
            {
                // A mode change can set or clear Disabled, which StartCommand_CanExecute checks.
                StartCommand.InvalidateCanExecute(bExecutePreview: true);
            }
        }
        #endregion

        #region AddFilterNames、RemoveFilterNames、FilterNames

        /// <summary>
        /// A null selection disables the command, and so does an empty one, since the loop then
        /// finds nothing.
        /// </summary>
        private bool AddFilterNamesCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null)
                return false;
            // 判断有无状态基本一致的项
            foreach (ServiceItem item in selections)
            {
                if (!FilterNames.Contains(item.ServiceName))
                {
                    return true;// 有一个符合即可．因为Execute()是按照这个条件加入
                }
            }
            return false;// 没有一个符合
        }

        /// <summary>
        /// With an empty list, names are appended in selection order. Otherwise each name is
        /// inserted at its string.Compare position, and names already present are skipped.
        /// </summary>
        private void AddFilterNamesCommand_Execute(IList selections)
        {
            if (FilterNames.Count == 0)// 只是作为一个实现方式上的快捷方法保留
            {
                foreach (ServiceItem item in selections)
                {
                    FilterNames.Add(item.ServiceName);
                }
                return;
            }
            // 按顺序插入
            foreach (ServiceItem item in selections)
            {
                // i keeps the last comparison, and a negative value after the loop means every
                // existing name compared lower. For example, in [Alg, Dhcp], Bits compares lower
                // than Dhcp and is inserted at index 1, while Wsearch compares higher than both
                // and is appended.
                int i = -1;
                for (int x = 0; x != FilterNames.Count; ++x)
                {
                    i = string.Compare(FilterNames[x], item.ServiceName);
                    if (i > 0)// 已有基准大于本次循环之项，停止比较并准备在其前插入之
                    {
                        FilterNames.Insert(x, item.ServiceName);
                        break;
                    }
                    else if (i == 0)// 无须添加
                    {
                        break;
                    }
                }
                if (i < 0)// 没有掌握相等情形，说明要从集合尾部（而不是中部）加入
                {
                    FilterNames.Add(item.ServiceName);
                }
            }
            // Adding names puts the button back into hide mode even when a parked list exists; the
            // next hide then merges both lists.
            FilterNamesButtonContent = "隐藏筛选名单";
        }

        /// <summary>
        /// An empty selection still enables the command, because Execute treats it as clear-all.
        /// </summary>
        private bool RemoveFilterNamesCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null)
                return false;
            return (FilterNames.Count != 0);// 没有基本项即禁用．selections.Count == 0时要把集合清空
        }

        /// <summary>
        /// Here the selection holds strings from the filter list, not ServiceItem objects. An empty
        /// selection asks for confirmation and then empties the whole list.
        /// </summary>
        private void RemoveFilterNamesCommand_Execute(IList selections)
        {
            if (selections.Count == 0)
            {
                if (MessageBox.Show("确定要清空当前的筛选名单吗？", cMessageCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    return;
                FilterNames.Clear();
                return;
            }
            // 只要对集合规模缩容必须从末位开始（默认每个选择项都是唯一的）
            for (int i = selections.Count - 1; i != -1; --i)
            {
                // Works backwards: with two selected names, index 1 is removed before index 0, so
                // a selection that shrinks as names leave the list never leaves the loop pointing
                // past its end.
                FilterNames.Remove((string)selections[i]);
            }
        }

        /// <summary>
        /// The current button text picks the check: hiding needs names, and restoring needs a
        /// parked list.
        /// </summary>
        private bool FilterNamesCommand_CanExecute(object parameter)
        {
            if (FilterNamesButtonContent == "隐藏筛选名单")
            {
                // 把筛选名单隐藏到已存之列
                return FilterNames.Count != 0;
            }
            else// 恢复筛选名单
            {
                return HiddenFilterNames != null;
            }
        }

        private void FilterNamesCommand_Execute(object parameter)
        {
            if (FilterNamesButtonContent == "隐藏筛选名单")
            {
                // Hiding merges with any list parked earlier. Union keeps first occurrences, so
                // parked [A, B] and current [B, C] give [A, B, C].
                var names = HiddenFilterNames ?? Array.Empty<string>();
                HiddenFilterNames = names.Union(FilterNames).ToArray();
                // Clearing raises CollectionChanged, which re-evaluates the filter commands; the
                // service list is not reloaded.
                FilterNames.Clear();
                FilterNamesButtonContent = "恢复筛选名单";
                return;
            }
            else// 还原序列项
            {
                // HiddenFilterNames is not null here, because CanExecute requires it in restore
                // mode. An empty list receives the parked names in stored order; otherwise each
                // name is inserted in string.Compare order as AddFilterNames does, skipping
                // duplicates.
                if (FilterNames.Count == 0)
                    foreach (string name in HiddenFilterNames)
                        FilterNames.Add(name);
                else
                    foreach (string name in HiddenFilterNames)
                    {
                        // 按顺序插入
                        int i = -1;
                        for (int x = 0; x != FilterNames.Count; ++x)
                        {
                            i = string.Compare(FilterNames[x], name);
                            if (i > 0)//已有基准大于本次循环之项，停止比较并准备在其前插入之
                            {
                                FilterNames.Insert(x, name);
                                break;
                            }
                            else if (i == 0)//无须添加
                            {
                                break;
                            }
                        }
                        if (i < 0)// 没有掌握相等情形，说明要从集合尾部（而不是中部）加入
                        {
                            FilterNames.Add(name);
                        }
                    }
                // Restoring uses up the parked list, so the button returns to hide mode with
                // nothing parked.
                HiddenFilterNames = null;
                FilterNamesButtonContent = "隐藏筛选名单";
                return;
            }
        }

        #endregion

        #endregion
    }
}
