using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using C_Client.ServerServiceReference;

namespace C_Client
{
    public class IISViewModel : ViewModelBase
    {
        private const string cMessageCaption = "IIS网站";

        #region 构造函数

        public IISViewModel()
        {
            PropertyChanged += IISViewModel_PropertyChanged;
            FilterIds.CollectionChanged += FilterIds_CollectionChanged;
            SetupCommands();
        }

        #endregion

        #region 属性

        public ObservableCollection<SiteItem> Sites { get; } = new();

        private MainViewModel _MainViewModel = null;
        public MainViewModel MainViewModel
        {
            get
            {
                if (_MainViewModel == null)
                    _MainViewModel = (Application.Current as App).MainWindow.DataContext as MainViewModel;
                return _MainViewModel;
            }
        }
        private ServerServiceClient Proxy { get => App.Proxy; }

        #region DependencyProperty

        private bool _IsBusy;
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

        #endregion

        #region Sorting

        private bool? _SortId;
        public bool? SortId
        {
            get => _SortId;
            set
            {
                if (_SortId != value)
                {
                    _SortId = value;
                    OnPropertyChanged(nameof(SortId));
                }
            }
        }

        private bool? _SortName;
        public bool? SortName
        {
            get => _SortName;
            set
            {
                if (_SortName != value)
                {
                    _SortName = value;
                    OnPropertyChanged(nameof(SortName));
                }
            }
        }

        private bool? _SortServerAutoStart;
        public bool? SortServerAutoStart
        {
            get => _SortServerAutoStart;
            set
            {
                if (_SortServerAutoStart != value)
                {
                    _SortServerAutoStart = value;
                    OnPropertyChanged(nameof(SortServerAutoStart));
                }
            }
        }

        private bool? _SortState;
        public bool? SortState
        {
            get => _SortState;
            set
            {
                if (_SortState != value)
                {
                    _SortState = value;
                    OnPropertyChanged(nameof(SortState));
                }
            }
        }

        public OrderedDictionary SortingColumns { get; } = new OrderedDictionary();// 以Key值Boolean保存排序方向

        #endregion

        #region Filtering

        public ObservableCollection<long> FilterIds { get; } = new ObservableCollection<long>();

        private long[] _HiddenFilterIds;
        private long[] HiddenFilterIds
        {
            get => _HiddenFilterIds;
            set
            {
                if (_HiddenFilterIds != value)
                {
                    _HiddenFilterIds = value;
                    OnPropertyChanged(nameof(HiddenFilterIds));
                }
            }
        }

        private string _FilterIdsButtonContent = "隐藏筛选名单";
        public string FilterIdsButtonContent
        {
            get => _FilterIdsButtonContent;
            set
            {
                if (_FilterIdsButtonContent != value)
                {
                    _FilterIdsButtonContent = value;
                    OnPropertyChanged(nameof(FilterIdsButtonContent));
                }
            }
        }

        #endregion

        #endregion

        #region 响应方法

        public void View_Loaded()
        {
            // 还原筛选名单（中间用“,”分隔）
            if (!string.IsNullOrEmpty(ProgramSettings.IISFilterIds))
            {
                foreach (string id in ProgramSettings.IISFilterIds.Split(','))
                    FilterIds.Add(long.Parse(id));
            }
            if (!string.IsNullOrEmpty(ProgramSettings.IISHiddenFilterIds))
            {
                HiddenFilterIds = ProgramSettings.IISHiddenFilterIds.Split(',').Select(long.Parse).ToArray();
                FilterIdsButtonContent = "恢复筛选名单";
            }
            // 还原排序规则
            if (!string.IsNullOrEmpty(ProgramSettings.IISSortingColumns))
            {
                var t = GetType();
                string[] columns = ProgramSettings.IISSortingColumns.Split(';');
                foreach (string column in columns)
                {
                    string[] a = column.Split(',');
                    string columnName = a[0];
                    if (a.Length > 1 && bool.TryParse(a[1], out bool ascending))
                    {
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

        public void SaveSettings()
        {
            // 筛选名单
            ProgramSettings.IISFilterIds = string.Join(",", FilterIds);
            if (HiddenFilterIds == null)
                ProgramSettings.IISHiddenFilterIds = null;
            else
                ProgramSettings.IISHiddenFilterIds = string.Join(",", HiddenFilterIds);
            // 排序规则
            string[] keys = new string[SortingColumns.Count];
            SortingColumns.Keys.CopyTo(keys, 0);
            string[] columns = new string[SortingColumns.Count];
            for (int i = 0; i != keys.Length; i++)
                columns[i] = string.Format("{0},{1}", keys[i], (bool)SortingColumns[keys[i]]);
            ProgramSettings.IISSortingColumns = string.Join(";", columns);
        }

        #endregion

        #region View ← ViewModel

        private void IISViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SortId)
                || e.PropertyName == nameof(SortName)
                || e.PropertyName == nameof(SortServerAutoStart)
                || e.PropertyName == nameof(SortState))
            {
                ClearSortingCommand.InvalidateCanExecute(bExecutePreview: true);
            }
            else if (e.PropertyName == nameof(FilterIdsButtonContent)
                || e.PropertyName == nameof(HiddenFilterIds))
            {
                FilterIdsCommand.InvalidateCanExecute(bExecutePreview: true);
            }
        }

        private void FilterIds_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddFilterIdsCommand.InvalidateCanExecute(bExecutePreview: false);
            RemoveFilterIdsCommand.InvalidateCanExecute(bExecutePreview: false);
            FilterIdsCommand.InvalidateCanExecute(bExecutePreview: true);
        }

        public void OnListSelectionChanged()
        {
            StartCommand.InvalidateCanExecute(bExecutePreview: false);
            StopCommand.InvalidateCanExecute(bExecutePreview: false);
            RestartCommand.InvalidateCanExecute(bExecutePreview: false);
            RefreshCommand.InvalidateCanExecute(bExecutePreview: false);
            SetServerAutoStartCommand.InvalidateCanExecute(bExecutePreview: false);
            AddFilterIdsCommand.InvalidateCanExecute(bExecutePreview: true);
        }
        #endregion

        #region Command的安装、初始化

        private void SetupCommands()
        {
            ClearSortingCommand = new(ClearSortingCommand_Execute, ClearSortingCommand_CanExecute);
            ListCommand = new(ListCommand_Execute);
            StartCommand = new(StartCommand_Execute, StartCommand_CanExecute);
            StopCommand = new(StopCommand_Execute, StopCommand_CanExecute);
            RestartCommand = new(RestartCommand_Execute, RestartCommand_CanExecute);
            RefreshCommand = new(RefreshCommand_Execute, RefreshCommand_CanExecute);
            SetServerAutoStartCommand = new(SetServerAutoStartCommand_Execute, SetServerAutoStartCommand_CanExecute);
            AddFilterIdsCommand = new(AddFilterIdsCommand_Execute, AddFilterIdsCommand_CanExecute);
            RemoveFilterIdsCommand = new(RemoveFilterIdsCommand_Execute, RemoveFilterIdsCommand_CanExecute);
            FilterIdsCommand = new(FilterIdsCommand_Execute, FilterIdsCommand_CanExecute);
        }

        public RelayCommand ClearSortingCommand { get; private set; }
        public DelegateAsyncCommand<string> ListCommand { get; private set; }
        public RelayAsyncCommand<IList> StartCommand { get; private set; }
        public RelayAsyncCommand<IList> StopCommand { get; private set; }
        public RelayAsyncCommand<IList> RestartCommand { get; private set; }
        public RelayAsyncCommand<IList> RefreshCommand { get; private set; }
        public RelayAsyncCommand<IList> SetServerAutoStartCommand { get; private set; }
        public RelayCommand<IList> AddFilterIdsCommand { get; private set; }
        public RelayCommand<IList> RemoveFilterIdsCommand { get; private set; }
        public RelayCommand FilterIdsCommand { get; private set; }

        #endregion

        #region Command实现

        #region ClearSorting

        private bool ClearSortingCommand_CanExecute(object parameter)
        {
            return (SortId != null
                || SortName != null
                || SortServerAutoStart != null
                || SortState != null);
        }

        private void ClearSortingCommand_Execute(object parameter)
        {
            SortingColumns.Clear();
            SortId = SortName = SortServerAutoStart = SortState = null;
        }

        #endregion

        #region List

        private async Task ListCommand_Execute(string columnName)
        {
            string caption = cMessageCaption;
            #region Busy
            IsBusy = true;
            BusyText = "正在查询……";
            #endregion
            Sites.Clear();
            // 调度字典与工作、控制逻辑的衔接（其实也包括用户接口：绑定列名）
            if (!string.IsNullOrEmpty(columnName))
                ArrangeSortingColumns(columnName);

            SiteDTO[] dtos = null;
            try
            {
                // 筛选名单为空时服务端列出全部网站
                SSLParm d = HSSL.EncryptBM(new ListByIdsBM
                {
                    Ids = FilterIds.ToArray(),
                    SortingColumns = SortingColumns
                });
                d = await Proxy.ListSitesByIdsAsync(d);
                dtos = HSSL.DecryptDTO<SiteDTO[]>(d);
            }
            #region Catch
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
                return;
            }
            catch (CommunicationObjectFaultedException ex)
            {
                MessageBox.Show(ex.Message + "\r\n请重试。", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                await MainViewModel.ReconnectAsync();
                return;
            }
            catch (Exception ex)
            {
                ex.DebugException(caption, MessageBoxImage.Error);
                return;
            }
            #endregion
            finally
            {
                #region Idle
                BusyText = null;
                IsBusy = false;
                #endregion
            }

            // 完成搜索
            if (dtos == null)
                return;
            // DTO转换成view model回显到界面上
            Array.ForEach(dtos, dto =>
            {
                SiteItem vm = new();
                vm.Id = dto.Id;
                vm.Name = dto.Name;
                vm.ServerAutoStart = dto.ServerAutoStart;
                vm.State = dto.State;
                Sites.Add(vm);
            });
        }

        // 排序方向依次为：无、升序（false）、降序（true）
        private void ArrangeSortingColumns(string columnName)
        {
            switch (columnName)
            {
                case "Id":
                    _SortId = _SortId == null ? false : (_SortId == false ? true : null);
                    break;
                case "Name":
                    _SortName = _SortName == null ? false : (_SortName == false ? true : null);
                    break;
                case "ServerAutoStart":
                    _SortServerAutoStart = _SortServerAutoStart == null ? false : (_SortServerAutoStart == false ? true : null);
                    break;
                case "State":
                    _SortState = _SortState == null ? false : (_SortState == false ? true : null);
                    break;
                default:
                    throw new NotImplementedException(columnName);
            }
            // 把本次排序情况衔接到数据字典
            bool? ascending = null;
            switch (columnName)
            {
                case "Id": ascending = _SortId; break;
                case "Name": ascending = _SortName; break;
                case "ServerAutoStart": ascending = _SortServerAutoStart; break;
                case "State": ascending = _SortState; break;
            }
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
            OnPropertyChanged(nameof(SortId));
            OnPropertyChanged(nameof(SortName));
            OnPropertyChanged(nameof(SortServerAutoStart));
            OnPropertyChanged(nameof(SortState));
        }

        #endregion

        #region Start、Stop、Restart

        private async Task TakeActionAsync(EAction action, IList selections)
        {
            string caption = HelperFunctions.GetCaption(action) + cMessageCaption;
            string busyText = "正在" + caption;
            #region Busy
            IsBusy = true;
            BusyText = busyText;
            #endregion

            List<SiteItem> failedItems = new();
            List<SiteItem> pendingItems = new();

            foreach (SiteItem item in selections.OfType<SiteItem>().ToArray())
            {
                // 如果是启动操作，但该项状态已经是已启动或正在启动，则跳过
                if (action == EAction.Start
                    && (item.State == ObjectState.Starting || item.State == ObjectState.Started))
                {
                    pendingItems.Add(item);
                    continue;
                }
                // 如果是停止操作，但该项状态已经是已停止或正在停止，则跳过
                else if (action == EAction.Stop
                    && (item.State == ObjectState.Stopping || item.State == ObjectState.Stopped))
                {
                    pendingItems.Add(item);
                    continue;
                }

                #region 启动、停止
                try
                {
                    SSLParm d = HSSL.EncryptBM(new TakeAction4IISBM
                    {
                        Id = item.Id,
                        Action = action
                    });
                    bool? ok = await Proxy.TakeAction4IISAsync(d);
                    #region Case1: false
                    if (ok == false)
                    {
                        // 动作失败：网站已不存在或服务端无法操作，重查其真实状态
                        failedItems.Add(item);
                        pendingItems.Add(item);
                        continue;
                    }
                    #endregion
                    #region Case2: null
                    if (ok == null)// 仍在启动或停止中
                    {
                        pendingItems.Add(item);
                        continue;
                    }
                    #endregion
                    #region Succ
                    item.State = action == EAction.Stop ? ObjectState.Stopped : ObjectState.Started;
                    #endregion
                }
                catch (FaultException ex)
                {
                    if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                        await MainViewModel.ReconnectAsync();
                    BusyText = busyText;
                }
                catch (CommunicationObjectFaultedException ex)
                {
                    MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    await MainViewModel.ReconnectAsync();
                }
                catch (SystemException ex)
                {
                    MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    break;
                }
                #endregion
            }
            #region 重查状态
            await RefreshCommand_Execute(pendingItems);
            #endregion
            #region 提示异常
            if (failedItems.Count > 0)
            {
                StringBuilder s = new StringBuilder();
                s.Append("以下IIS网站" + HelperFunctions.GetCaption(action) + "失败：");
                foreach (var item in failedItems)
                    s.AppendFormat("\r\n{0}", item);
                MessageBox.Show(s.ToString(), cMessageCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            #endregion
            #region Idle
            BusyText = null;
            IsBusy = false;
            StartCommand.InvalidateCanExecute(bExecutePreview: false);
            StopCommand.InvalidateCanExecute(bExecutePreview: false);
            RestartCommand.InvalidateCanExecute(bExecutePreview: true);
            #endregion
        }

        private bool StartCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            // 有一个已停止的即可
            foreach (SiteItem item in selections)
            {
                if (item.State == ObjectState.Stopped)
                    return true;
            }
            return false;
        }

        private Task StartCommand_Execute(IList selections) => TakeActionAsync(EAction.Start, selections);

        private bool StopCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null || selections.Count == 0)
                return false;
            // 有一个已启动的即可
            foreach (SiteItem item in selections)
            {
                if (item.State == ObjectState.Started)
                    return true;
            }
            return false;
        }

        private Task StopCommand_Execute(IList selections) => TakeActionAsync(EAction.Stop, selections);

        private bool RestartCommand_CanExecute(IList selections) => StopCommand_CanExecute(selections);

        private Task RestartCommand_Execute(IList selections) => TakeActionAsync(EAction.Restart, selections);

        #endregion

        #region Refresh、SetServerAutoStart

        private bool RefreshCommand_CanExecute(IList selections)
        {
            return (selections != null && selections.Count > 0);
        }

        private async Task RefreshCommand_Execute(IList selections)
        {
            // 服务端对空的编号列表返回全部网站，故无选择项时不必查询
            if (selections.Count == 0)
                return;
            string caption = cMessageCaption;
            #region Busy
            IsBusy = true;
            BusyText = "正在刷新……";
            #endregion
            try
            {
                #region 已销毁状态
                SiteItem[] items = selections.OfType<SiteItem>().ToArray();
                SSLParm d = HSSL.EncryptBM(new ListByIdsBM
                {
                    Ids = items.Select(x => x.Id).ToArray()
                });
                d = await Proxy.ListSitesByIdsAsync(d);
                var dtos = HSSL.DecryptDTO<SiteDTO[]>(d);
                #endregion

                // 由新查询的网站结果核对原有项
                List<SiteItem> obsolete = new();
                foreach (SiteItem siteItem in items)
                {
                    SiteDTO existingSiteDTO = dtos.SingleOrDefault(x => x.Id == siteItem.Id);
                    if (existingSiteDTO != null)// 刷新时，查到原有项
                    {
                        siteItem.Name = existingSiteDTO.Name;
                        siteItem.ServerAutoStart = existingSiteDTO.ServerAutoStart;
                        siteItem.State = existingSiteDTO.State;
                    }
                    else// 原有项已被删除
                    {
                        obsolete.Add(siteItem);
                    }
                }

                #region 作过时清算
                if (obsolete.Count > 0)
                {
                    string s = string.Join(Environment.NewLine, obsolete.Select(x => x.ToString()));
                    MessageBox.Show("以下IIS网站已被删除：\r\n" + s, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    foreach (SiteItem siteItem in obsolete)
                        Sites.Remove(siteItem);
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
                StartCommand.InvalidateCanExecute(bExecutePreview: false);
                StopCommand.InvalidateCanExecute(bExecutePreview: false);
                RestartCommand.InvalidateCanExecute(bExecutePreview: false);
                SetServerAutoStartCommand.InvalidateCanExecute(bExecutePreview: true);
                #endregion
            }
            #endregion
        }

        private bool SetServerAutoStartCommand_CanExecute(IList selections)
        {
            return (selections != null && selections.Count > 0);
        }

        /// <summary>
        /// 以第一个选择项的自动启动状态为准取反，设置到全部选择项
        /// </summary>
        private async Task SetServerAutoStartCommand_Execute(IList selections)
        {
            string caption = cMessageCaption;
            SiteItem[] items = selections.OfType<SiteItem>().ToArray();
            bool autoStart = !items[0].ServerAutoStart;
            #region Busy
            IsBusy = true;
            BusyText = "正在设置……";
            #endregion
            #region 设置变更
            bool refresh = false;
            try
            {
                SSLParm d = HSSL.EncryptBM(new SetIISAutoStartBM
                {
                    SiteIds = items.Select(x => x.Id).ToArray(),
                    AutoStart = autoStart
                });
                int count = await Proxy.SetIISAutoStartAsync(d);
                if (count == items.Length)// 全部设置成功
                {
                    foreach (SiteItem siteItem in items)
                        siteItem.ServerAutoStart = autoStart;
                }
                else// 部分网站已不存在
                {
                    refresh = true;
                }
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
            if (refresh)
                await RefreshCommand_Execute(items);
        }
        #endregion

        #region AddFilterIds、RemoveFilterIds、FilterIds

        private bool AddFilterIdsCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null)
                return false;
            // 有一个未在名单中的即可
            foreach (SiteItem item in selections)
            {
                if (!FilterIds.Contains(item.Id))
                    return true;
            }
            return false;
        }

        private void AddFilterIdsCommand_Execute(IList selections)
        {
            foreach (SiteItem item in selections)
                InsertFilterId(item.Id);
            FilterIdsButtonContent = "隐藏筛选名单";
        }

        /// <summary>
        /// 按编号顺序插入，已有的不再添加
        /// </summary>
        private void InsertFilterId(long id)
        {
            for (int x = 0; x != FilterIds.Count; ++x)
            {
                if (FilterIds[x] == id)// 无须添加
                    return;
                if (FilterIds[x] > id)// 已有基准大于本项，在其前插入之
                {
                    FilterIds.Insert(x, id);
                    return;
                }
            }
            FilterIds.Add(id);
        }

        private bool RemoveFilterIdsCommand_CanExecute(IList selections)
        {
            // 判断集合存在性
            if (selections == null)
                return false;
            return (FilterIds.Count != 0);// 没有基本项即禁用．selections.Count == 0时要把集合清空
        }

        private void RemoveFilterIdsCommand_Execute(IList selections)
        {
            if (selections.Count == 0)
            {
                if (MessageBox.Show("确定要清空当前的筛选名单吗？", cMessageCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    return;
                FilterIds.Clear();
                return;
            }
            // 只要对集合规模缩容必须从末位开始（默认每个选择项都是唯一的）
            for (int i = selections.Count - 1; i != -1; --i)
                FilterIds.Remove((long)selections[i]);
        }

        private bool FilterIdsCommand_CanExecute(object parameter)
        {
            if (FilterIdsButtonContent == "隐藏筛选名单")
                return FilterIds.Count != 0;// 把筛选名单隐藏到已存之列
            else// 恢复筛选名单
                return HiddenFilterIds != null;
        }

        private void FilterIdsCommand_Execute(object parameter)
        {
            if (FilterIdsButtonContent == "隐藏筛选名单")
            {
                var ids = HiddenFilterIds ?? Array.Empty<long>();
                HiddenFilterIds = ids.Union(FilterIds).ToArray();
                FilterIds.Clear();
                FilterIdsButtonContent = "恢复筛选名单";
            }
            else// 还原序列项
            {
                foreach (long id in HiddenFilterIds)
                    InsertFilterId(id);
                HiddenFilterIds = null;
                FilterIdsButtonContent = "隐藏筛选名单";
            }
        }

        #endregion

        #endregion
    }
}
