/*
 * Backs a permission screen that edits user groups, their users, and per-directory access flags on
 * the server's drives. Selecting a group, or a user in group Id 1, lazily loads an
 * EntryAuthorities tree. When that collection finishes loading, the drives are listed and wrapped
 * as AuthorityItem roots, each matched by PathPart to a saved entry. Expanding or ticking a node
 * creates or attaches EntryAuthorityEntity nodes, loads child directories in batches, and sets or
 * clears EAccessAuthority bits. UserGroups_Saving prepares the save; UserGroups_Saved prunes empty
 * entries and re-saves new entities with their foreign keys. CutUsers holds users cut from one
 * group until they are pasted into another or put back.
 */
using C_Client.ServerServiceReference;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.Helpers;
using Lorrenia.Windows;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
    /// <summary>
    /// View model that owns every collection and command of the screen; all wiring of handlers
    /// happens in the constructor and in the Users and EntryAuthorities setters.
    /// </summary>
    public class AuthorityViewModel : ViewModelBaseEx
    {
        #region 属性定义

        /// <summary>
        /// Top-level collection, created once in the constructor; its selection drives what Users,
        /// EntryAuthorities and the caption show.
        /// </summary>
        public EditableCommandCollection<UserGroupEntity> UserGroups { get; }

        /// <summary>
        /// Clipboard for cut users. It is emptied on every group reload, user reload, paste and
        /// clear-clipboard, so its entries always come from a single cut.
        /// </summary>
        public ObservableCollection<UserEntity> CutUsers { get; }

        /// <summary>
        /// Cache for MainViewModel; it stays null until first read.
        /// </summary>
        private MainViewModel _MainViewModel;
        /// <summary>
        /// Resolved on first access from the application's main window DataContext and then cached.
        /// The as-cast yields null if that DataContext is not a MainViewModel.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                if (_MainViewModel == null)
                {
                    _MainViewModel = (Application.Current as App).MainWindow.DataContext as MainViewModel;
                }

                return _MainViewModel;
            }
        }

        /// <summary>
        /// Not cached: App.Proxy is read again on every access, so each server call uses whatever
        /// client App holds at that moment.
        /// </summary>
        private ServerServiceClient Proxy
        {
            get { return App.Proxy; }
        }

        private bool _IsBusy;
        /// <summary>
        /// Raises change notification only when the value really changes, like the other simple
        /// properties here.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }

            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        private string _BusyText;
        public string BusyText
        {
            get { return _BusyText; }

            set
            {
                if (_BusyText != value)
                {
                    _BusyText = value;
                    OnPropertyChanged("BusyText");
                }
            }
        }

        /// <summary>
        /// Stored in ProgramSettings rather than in a field. It is copied into the count and list
        /// requests of LoadChildItemsAsync, so it only affects directories expanded after a change.
        /// </summary>
        public bool ShowHiddenDirectories
        {
            get { return ProgramSettings.ShowHiddenDirectories; }

            set
            {
                if (ProgramSettings.ShowHiddenDirectories != value)
                {
                    ProgramSettings.ShowHiddenDirectories = value;
                    OnPropertyChanged("ShowHiddenDirectories");
                }
            }
        }

        /// <summary>
        /// Current user list, normally the Users collection of the selected group; null when no
        /// group is selected.
        /// </summary>
        private EditableCommandCollection<UserEntity> _Users;
        /// <summary>
        /// 获取或设置数据显示视图
        /// </summary>
        public EditableCommandCollection<UserEntity> Users
        {
            get { return _Users; }

            set
            {
                if (_Users != value)
                {
                    // OnPropertyChanging can veto the switch, in which case nothing is rewired and
                    // the old collection stays.
                    if (!OnPropertyChanging(_Users, value, "Users")) { return; }

                    if (value != null)
                    {
                        value.SelectionChanged += Users_SelectionChanged;

                        // Per-user whitelist tracking is attached only while group Id 1 is
                        // selected, the same condition Users_SelectionChanged and
                        // Users_CollectionChanged use.
                        if (UserGroups.SelectedItem.Id == 1)
                        {
                            foreach (var item in value)
                            {
                                item.PropertyChanged += User_PropertyChanged;
                            }
                        }

                        value.CollectionChanged += Users_CollectionChanged;

                        // Replacing the commands routes loads through LoadUsersCommand_Execute,
                        // which clears the clipboard and reconnects on faults, and gates removal
                        // through RemoveSelectedUsersCommand_CanExecute.
                        value.ReplaceLoadCommand(LoadUsersCommand_Execute, value.LoadCommand_CanExecute);
                        value.ReplaceRemoveSelectionsCommand(value.RemoveSelectionsCommand_Execute, RemoveSelectedUsersCommand_CanExecute);
                    }
                    // Handlers on the outgoing collection are detached after the new one is wired.
                    // Removing a PropertyChanged handler from a user that never had it is a no-op,
                    // so no group check is needed here.
                    if (_Users != null)
                    {
                        _Users.SelectionChanged -= Users_SelectionChanged;

                        foreach (var item in _Users)
                        {
                            item.PropertyChanged -= User_PropertyChanged;
                        }

                        _Users.CollectionChanged -= Users_CollectionChanged;
                    }

                    _Users = value;
                    OnPropertyChanged("Users");
                }
            }
        }

        private EditableCollection<EntryAuthorityEntity> _EntryAuthorities;
        /// <summary>
        /// Access entries shown in the tree, owned by either the selected group or the selected
        /// user.
        /// </summary>
        public EditableCollection<EntryAuthorityEntity> EntryAuthorities
        {
            get { return _EntryAuthorities; }

            set
            {
                if (_EntryAuthorities != value)
                {
                    // AllLoaded is hooked so that every completed load of this collection rebuilds
                    // the drive roots through EntryAuthorities_AllLoaded.
                    if (value != null)
                    {
                        value.AllLoaded += EntryAuthorities_AllLoaded;
                    }
                    if (_EntryAuthorities != null)
                    {
                        _EntryAuthorities.AllLoaded -= EntryAuthorities_AllLoaded;
                    }

                    _EntryAuthorities = value;
                    OnPropertyChanged("EntryAuthorities");
                }
            }
        }

        /// <summary>
        /// Root nodes of the permission tree, one per drive. Until a node is expanded, its Children
        /// holds only the shared AuthorityItems.TempItem placeholder.
        /// </summary>
        public ObservableCollectionEx<AuthorityItem> AuthorityItems { get; }

        /// <summary>
        /// Default caption, used when no group-level or user-level authority is on display.
        /// </summary>
        private const string cAccessAuthorities = "3.访问权限";
        private string _AccessAuthorities;
        public string AccessAuthorities
        {
            get { return _AccessAuthorities; }

            set
            {
                if (_AccessAuthorities != value)
                {
                    _AccessAuthorities = value;
                    OnPropertyChanged("AccessAuthorities");
                }
            }
        }

        private bool? _Whitelist_Blacklist;
        /// <summary>
        /// Null means nothing editable is selected. Non-null values are pushed to the selected
        /// entity by AuthorityViewModel_PropertyChanged, and entity changes come back through
        /// UserGroup_PropertyChanged and User_PropertyChanged. The loop stops because this setter
        /// only raises on a real change.
        /// </summary>
        public bool? Whitelist_Blacklist
        {
            get { return _Whitelist_Blacklist; }

            set
            {
                if (_Whitelist_Blacklist != value)
                {
                    _Whitelist_Blacklist = value;
                    OnPropertyChanged("Whitelist_Blacklist");
                }
            }
        }
        #endregion


        #region 主窗口触发方法及自定义事件

        /* 原来控件能自动处理，现比较复杂，需手动处理 */
        public Action<ObservableCollection<UserEntity>> SetUsersSelectedAction { private get; set; }

        /// <summary>
        /// Runs after every full reload of the groups. It empties the clipboard and starts
        /// whitelist tracking on each group except Id 1.
        /// </summary>
        private void UserGroups_AllLoaded(object sender, EventArgs e)
        {
            CutUsers.Clear();

            foreach (var item in UserGroups)
            {
                if (item.Id != 1) { item.PropertyChanged += UserGroup_PropertyChanged; }
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <remarks>
        /// 该方法调用多个异步方法，应该有自已的异步控制机制。
        /// 如果直接使用await来执行，会一直等待里边的方法执行完毕，而导致调用代码停止后面的执行，从而失去异步效果。
        /// 对于该方法的调用，应该直接执行，而不要使用await。
        /// </remarks>
        private async void UserGroups_SelectionChanged(object sender, DupleEventArgs<UserGroupEntity, UserGroupEntity> e)
        {
            // The old tree is detached before any await, so a late handler cannot act on items of
            // the previous selection.
            ClearAuthorityItems();

            if (e.First != null)
            {
                // The group being left (e.First) gets LoadCollectionsLateAsync awaited when it
                // reports changes, before the new group's data is touched.
                if (e.First.AreAnyChanged)
                {
                    await e.First.LoadCollectionsLateAsync();
                }
            }

            var userGroup = e.Second;
            if (userGroup != null)
            {
                /* 在顶层数据实体的子集合加载完毕前，顶层数据实体一直保持选定状态，在此期间应禁用UI */
                IsBusy = true;
                // IsBusy is not cleared in this method; the finally of LoadDriverItemsAsync, run
                // from EntryAuthorities_AllLoaded, resets it.
                BusyText = "正在加载用户";

                // Assigning through the setter hooks AllLoaded, so the drive tree is built from
                // these entries.
                EntryAuthorities = await userGroup.LoadCollectionsLateAsync();

                #region 用户与服务器权威点的对应关系

                // Assigned after the await above, so the setter wires the group's loaded user
                // list.
                Users = userGroup.Users;
                #endregion


                // Group Id 1 has no group-level editing. It shows the default caption, and
                // authority there is per user through Users_SelectionChanged.
                if (userGroup.Id != 1)
                {
                    AccessAuthorities = $"用户组{userGroup.Id}的访问权限";
                    Whitelist_Blacklist = userGroup.Whitelist_Blacklist;
                }
                else
                {
                    AccessAuthorities = cAccessAuthorities;
                    Whitelist_Blacklist = null;
                }
            }
            else
            {
                EntryAuthorities = null;
                Users = null;
                AccessAuthorities = cAccessAuthorities;
                Whitelist_Blacklist = null;
            }

            // Cutting is disallowed from a new group, so the command state must be re-evaluated
            // whenever the selected group changes.
            CutUsersCommand.InvalidateCanExecute(true);
        }

        /// <summary>
        /// Only acts while group Id 1 is selected; in every other group the tree belongs to the
        /// group and a user selection changes nothing. A user with Id 1, or no user, falls back to
        /// the default caption.
        /// </summary>
        private async void Users_SelectionChanged(object sender, DupleEventArgs<UserEntity, UserEntity> e)
        {
            if (UserGroups.SelectedItem == null)
            {
                AccessAuthorities = cAccessAuthorities;
                Whitelist_Blacklist = null;
                return;
            }

            if (UserGroups.SelectedItem.Id != 1) { return; }

            ClearAuthorityItems();

            // Leaving a user whose entries have pending changes awaits LoadAsync on them before
            // the next user's entries replace EntryAuthorities.
            if ((e.First != null) && (EntryAuthorities != null) && (EntryAuthorities.AreAnyChanged))
            {
                await EntryAuthorities.LoadAsync();
            }

            var user = e.Second;
            if ((user == null) || (user.Id == 1))
            {
                AccessAuthorities = cAccessAuthorities;
                Whitelist_Blacklist = null;
                return;
            }

            AccessAuthorities = $"用户{user.Id}的访问权限";
            Whitelist_Blacklist = user.Whitelist_Blacklist;
            // Setting EntryAuthorities triggers AllLoaded wiring, which rebuilds the drive roots
            // for this user.
            EntryAuthorities = await user.LoadEntryAuthoritiesLateAsync();
        }

        /// <summary>
        /// Keeps each tree node's checkboxes and its EntryAuthority bits consistent. Many branches
        /// assign other flag properties of the same item and rely on those assignments re-entering
        /// this handler. For example, ticking CascadeRead sets SingleRead, which ensures the entity
        /// exists and sets SingleEnter, which attaches the entity. Each branch then ORs its own bit
        /// in.
        /// </summary>
        private async void AuthorityItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var authorityItem = (AuthorityItem)sender;
            if (e.PropertyName == "Collapsed_Expanded")
            {
                // On first expansion of a node not yet entered, setting SingleEnter lets the
                // SingleEnter branch create the entity and load children. An already entered node
                // only needs SetEntryAuthority to replace its placeholder.
                if (authorityItem.Collapsed_Expanded)
                {
                    if (!authorityItem.SingleEnter)
                    {
                        authorityItem.SingleEnter = true;
                    }
                    else
                    {
                        await SetEntryAuthority(authorityItem);
                    }
                }
            }
            else if (e.PropertyName == "SingleEnter")
            {
                if (authorityItem.SingleEnter)
                {
                    // SetEntryAuthority is awaited before the bit is ORed in, because
                    // EntryAuthority can still be null until that call creates it.
                    await SetEntryAuthority(authorityItem);
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.SingleEnter;
                }
                else
                {
                    // On un-entering, the bit is cleared first and the entity is detached from its
                    // parent's Children or from the top-level collection. The item keeps its
                    // reference, so the cascaded false assignments below can still clear their own
                    // bits on it.
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.SingleEnter;

                    if (authorityItem.Parent != null)
                    {
                        authorityItem.Parent.EntryAuthority.Children.Remove(
                            authorityItem.EntryAuthority);
                        authorityItem.EntryAuthority.ParentId = null;
                    }
                    else
                    {
                        EntryAuthorities.Remove(authorityItem.EntryAuthority);
                    }

                    authorityItem.Collapsed_Expanded = authorityItem.CascadeEnter =
                        authorityItem.SingleRead =
                        authorityItem.SingleWrite = false;
                }
            }
            else if (e.PropertyName == "SingleRead")
            {
                if (authorityItem.SingleRead)
                {
                    /* 该项已进入时不用创建实体对象 */
                    if (!authorityItem.SingleWrite && !authorityItem.SingleEnter)
                    {
                        // If SingleWrite or SingleEnter is already on, the entity exists and
                        // attaching it again is unnecessary. SingleEnter is set after the bit,
                        // because reading implies entering.
                        await SetEntryAuthority(authorityItem);
                    }
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.SingleRead;
                    authorityItem.SingleEnter = true;
                }
                else
                {
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.SingleRead;
                    // Dropping single read also drops cascaded read, so CascadeRead never stays on
                    // without SingleRead. The write and enter pairs below follow the same rule.
                    authorityItem.CascadeRead = false;
                }
            }
            else if (e.PropertyName == "SingleWrite")
            {
                if (authorityItem.SingleWrite)
                {
                    /* 该项已可读时不用创建实体对象 */
                    if (!authorityItem.SingleRead && !authorityItem.SingleEnter)
                    {
                        await SetEntryAuthority(authorityItem);
                    }
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.SingleWrite;
                    authorityItem.SingleEnter = true;
                }
                else
                {
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.SingleWrite;
                    authorityItem.CascadeWrite = false;
                }
            }
            else if (e.PropertyName == "CascadeEnter")
            {
                if (authorityItem.CascadeEnter)
                {
                    // SingleEnter is set first so the entity exists before the cascade bit is ORed
                    // in. The same applies to CascadeRead and CascadeWrite below.
                    authorityItem.SingleEnter = true;
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.CascadeEnter;
                }
                else
                {
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.CascadeEnter;
                }
            }
            else if (e.PropertyName == "CascadeRead")
            {
                if (authorityItem.CascadeRead)
                {
                    authorityItem.SingleRead = true;
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.CascadeRead;
                }
                else
                {
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.CascadeRead;
                }
            }
            else if (e.PropertyName == "CascadeWrite")
            {
                if (authorityItem.CascadeWrite)
                {
                    authorityItem.SingleWrite = true;
                    authorityItem.EntryAuthority.AccessAuthority
                        |= EAccessAuthority.CascadeWrite;
                }
                else
                {
                    authorityItem.EntryAuthority.AccessAuthority
                        &= ~EAccessAuthority.CascadeWrite;
                }
            }
        }

        /// <summary>
        /// Ensures the item has an entity, creating one named after the item if needed. It then
        /// attaches the entity to the top-level collection or to its parent's Children, without
        /// duplicates thanks to the Contains checks, so repeat calls are harmless. Child nodes
        /// exist only after this ran for their parent, so Parent.EntryAuthority is set when it is
        /// read.
        /// </summary>
        private async Task SetEntryAuthority(AuthorityItem authorityItem)
        {
            if (authorityItem.EntryAuthority == null)
            {
                authorityItem.EntryAuthority = new EntryAuthorityEntity();
                authorityItem.EntryAuthority.PathPart = authorityItem.Name;
            }

            if (authorityItem.Parent == null)
            {
                if (!EntryAuthorities.Contains(authorityItem.EntryAuthority))
                {
                    EntryAuthorities.Add(authorityItem.EntryAuthority);
                }
            }
            else
            {
                var parent = authorityItem.Parent.EntryAuthority;
                // The child takes the parent's Id as ParentId and inherits each cascade flag the
                // parent holds. For example, a parent with CascadeWrite makes a newly entered
                // child CascadeWrite, and therefore SingleWrite and SingleEnter, through the
                // handler.
                authorityItem.EntryAuthority.ParentId = parent.Id;
                if (!parent.Children.Contains(authorityItem.EntryAuthority))
                {
                    parent.Children.Add(authorityItem.EntryAuthority);
                }

                if (parent.AccessAuthority.HasFlag(EAccessAuthority.CascadeEnter)) { authorityItem.CascadeEnter = true; }
                if (parent.AccessAuthority.HasFlag(EAccessAuthority.CascadeRead)) { authorityItem.CascadeRead = true; }
                if (parent.AccessAuthority.HasFlag(EAccessAuthority.CascadeWrite)) { authorityItem.CascadeWrite = true; }
            }

            // A first child equal to TempItem means the node was never expanded. The placeholder
            // is removed before loading, so a second call finds real children, or none, and does
            // not load again.
            if (authorityItem.Children.Count > 0
                && authorityItem.Children.First() == AuthorityItems.TempItem)
            {
                authorityItem.Children.RemoveAt(0);
                await LoadChildItemsAsync(authorityItem);
            }
        }

        /// <summary>
        /// Lists drives from the server and builds one root per drive with a placeholder child.
        /// Saved state is copied from the top-level entry whose PathPart equals the drive name.
        /// </summary>
        private async Task LoadDriverItemsAsync(EditableCollection<EntryAuthorityEntity> topEntryAuthorities)
        {
            IsBusy = true;
            BusyText = "正在加载磁盘权限";

            try
            {
                foreach (var item in (await Proxy.ListDrivesAsync(null))
                    .DecryptDTO<DriveDTO[]>(false))
                {
                    var authorityItem = new AuthorityItem();
                    authorityItem.Name = item.Name;
                    authorityItem.Children.Add(AuthorityItems.TempItem);
                    authorityItem.PropertyChanged += AuthorityItem_PropertyChanged;

                    // SingleOrDefault throws if two top-level entries share a PathPart; the
                    // general catch below reports that error.
                    var entryAuth = topEntryAuthorities.SingleOrDefault(x => x.PathPart == authorityItem.Name);
                    if (entryAuth != null)
                    {
                        // Backing fields are assigned instead of properties because the handler is
                        // already subscribed; setting the properties would run
                        // AuthorityItem_PropertyChanged and create or attach entities during a
                        // plain load.
                        authorityItem._SingleEnter = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleEnter);
                        authorityItem._SingleRead = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleRead);
                        authorityItem._SingleWrite = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleWrite);
                        authorityItem._CascadeEnter = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeEnter);
                        authorityItem._CascadeRead = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeRead);
                        authorityItem._CascadeWrite = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeWrite);
                        authorityItem._EntryAuthority = entryAuth;
                    }

                    AuthorityItems.Add(authorityItem);
                }
            }
            catch (FaultException ex)
            {
                // ShowFaultException returning true triggers a reconnect; otherwise the error has
                // only been shown. The drives added before the fault stay in the tree.
                if (ex.ShowFaultException("加载磁盘权限"))
                {
                    await MainViewModel.ReconnectAsync();
                }
            }
            catch (Exception ex) { ex.ShowAllExceptions("加载磁盘权限", MessageBoxImage.Error); }
            finally
            {
                IsBusy = false;
                BusyText = null;
            }
        }

        /// <summary>
        /// Loads the sub-directories of one node: first the saved child entries, then a count, then
        /// batched listings. Each listed entry becomes a child node with its own placeholder and
        /// any saved flags.
        /// </summary>
        private async Task LoadChildItemsAsync(AuthorityItem authorityItem)
        {
            IsBusy = true;

            try
            {
                var directoryPath = authorityItem.FullPath;
                const int listingNumber = 100;

                /* 已保存的条目权限，先加载其子条目权限，子项才能显示已授予的权限 */
                var entryAuthority = authorityItem.EntryAuthority;
                // A saved entity's children are fetched by ParentId so that new child nodes can
                // pick up their saved flags at the PathPart match below. A new entity has no saved
                // children, so nothing is loaded for it.
                if (!entryAuthority.IsNew && !entryAuthority.Children.HasLoaded)
                {
                    entryAuthority.Children.LoadParameters["ParentId"] = entryAuthority.Id;
                    await entryAuthority.Children.LoadAsync();
                }

                /* 计数 */
                BusyText = "正在计数目录条目";
                var bm = new CountDirectoryEntriesBM
                {
                    DirectoryPath = directoryPath,
                    ShowHiddenEntries = ShowHiddenDirectories,
                    ListType = EDirectoryListType.Directory
                };
                var encBm = bm.EncryptBM<CountDirectoryEntriesBM, SSLParm>();
                var totalCount = await Proxy.CountDirectoryEntriesAsync(encBm);
                // A count of -1 throws and is reported by the general catch. A count of -2 returns
                // quietly, leaving the node with no children because its placeholder is already
                // gone.
                if (totalCount == -1)
                {
                    throw new SystemException("目录“" + directoryPath + "”不存在！");
                }
                if (totalCount == -2)
                {
                    /* 没有权限 */
                    return;
                }

                /* 加载子项 */
                var orderCount = 0;

                /* 分批加载，每批最多100笔 */
                var bm2 = new ListDirectoryBM
                {
                    DirectoryPath = directoryPath,
                    ShowHiddenEntries = ShowHiddenDirectories,
                    ListType = EDirectoryListType.Directory,
                    ListingNumber = listingNumber
                };
                // Batches of listingNumber (100) entries. With 250 entries, StartIndex takes the
                // values 0, 100 and 200, and BusyText shows 1/250, 101/250 and 201/250. A count of
                // 0 adds no children. The request object is reused and re-encrypted after each
                // StartIndex change.
                for (var countFrom0 = 0; countFrom0 < totalCount; countFrom0 += listingNumber)
                {
                    BusyText = $"正在加载目录权限（{countFrom0 + 1}/{totalCount}）";

                    bm2.StartIndex = countFrom0;
                    var encBm2 = bm2.EncryptBM<ListDirectoryBM, SSLParm>();
                    var encResult2 = await Proxy.ListDirectoryAsync(encBm2);
                    if (encResult2 == null)
                    {
                        throw new SystemException("目录“" + directoryPath + "”不存在！");
                    }

                    foreach (var item in encResult2.DecryptDTO<FileEntryDTO[]>(false))
                    {
                        // OrderNo keeps counting across batches, so with 250 entries the children
                        // are numbered 1 to 250. LastWriteTime is converted to local time.
                        item.OrderNo = ++orderCount;
                        item.LastWriteTime = TimeZone.CurrentTimeZone.ToLocalTime(item.LastWriteTime);

                        var childItem = new AuthorityItem();
                        childItem.Parent = authorityItem;
                        childItem.Name = item.Name;
                        childItem.Children.Add(AuthorityItems.TempItem);
                        childItem.PropertyChanged += AuthorityItem_PropertyChanged;

                        // Matching uses the parent's freshly loaded Children; backing fields are
                        // again set directly to avoid running the change handler.
                        var entryAuth = authorityItem.EntryAuthority.Children
                            .SingleOrDefault(x => x.PathPart == childItem.Name);
                        if (entryAuth != null)
                        {
                            childItem._SingleEnter = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleEnter);
                            childItem._SingleRead = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleRead);
                            childItem._SingleWrite = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.SingleWrite);
                            childItem._CascadeEnter = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeEnter);
                            childItem._CascadeRead = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeRead);
                            childItem._CascadeWrite = entryAuth.AccessAuthority.HasFlag(EAccessAuthority.CascadeWrite);
                            childItem._EntryAuthority = entryAuth;
                        }

                        authorityItem.Children.Add(childItem);
                    }
                }
            }
            catch (FaultException ex)
            {
                if (ex.ShowFaultException("加载目录权限"))
                {
                    await MainViewModel.ReconnectAsync();
                }
            }
            catch (Exception ex) { ex.ShowAllExceptions($"加载目录权限", MessageBoxImage.Error); }
            finally
            {
                IsBusy = false;
                BusyText = null;
            }
        }

        /// <summary>
        /// 用于保存的临时变量
        /// </summary>
        private UserGroupEntity[] NewUserGroups { get; set; }
        /// <summary>
        /// NewUserGroups and NewUsers are snapshots of the new entities, taken in UserGroups_Saving
        /// and read in UserGroups_Saved to set foreign keys after their first save.
        /// </summary>
        private UserEntity[] NewUsers { get; set; }

        /// <summary>
        /// Prepares a save. It captures the new groups and users, stamps the owner's Id onto every
        /// level of the current entries, and loads collections of removed saved entities. It
        /// switches aggregated collections of the three entity types to AtOnce for that loading and
        /// back to LazyLoad afterwards.
        /// </summary>
        private async void UserGroups_Saving(object sender, EventArgs e)
        {
            /* 保存前请求新建的实体对象 */
            if (UserGroups == null)
            {
                // Empty arrays instead of null keep the Length checks in UserGroups_Saved valid.
                NewUserGroups = new UserGroupEntity[0];
            }
            else
            {
                NewUserGroups = UserGroups.Where(x => x.IsNew).ToArray();
            }

            if (Users == null)
            {
                NewUsers = new UserEntity[0];
            }
            else
            {
                NewUsers = Users.Where(x => x.IsNew).ToArray();
            }

            /* 已保存的用户组或用户：各层条目权限都带上其外键，服务端按外键加载 */
            if (EntryAuthorities?.Container is UserGroupEntity userGroup && !userGroup.IsNew)
            {
                // Only an owner that is already saved has a usable Id here; new owners get their
                // keys in UserGroups_Saved.
                foreach (var item in EntryAuthorities) { SetEntryAuthoritiesForeignKey(item, userGroup); }
            }
            else if (EntryAuthorities?.Container is UserEntity user && !user.IsNew)
            {
                foreach (var item in EntryAuthorities) { SetEntryAuthoritiesForeignKey(item, user); }
            }

            /* 只在生成保存申请时加载无数量限制的数据 */
            if (!EntityMetadata.Metadatas.ContainsKey(typeof(UserGroupEntity))) { new UserGroupEntity(); }
            // Each entity type's metadata is indexed right after the ContainsKey check, so
            // constructing one instance is relied on to register it when it is missing.
            var mdUserGroup = EntityMetadata.Metadatas[typeof(UserGroupEntity)];
            if (!EntityMetadata.Metadatas.ContainsKey(typeof(UserEntity))) { new UserEntity(); }
            var mdUser = EntityMetadata.Metadatas[typeof(UserEntity)];
            if (!EntityMetadata.Metadatas.ContainsKey(typeof(EntryAuthorityEntity))) { new EntryAuthorityEntity(); }
            var mdEntryAuthority = EntityMetadata.Metadatas[typeof(EntryAuthorityEntity)];
            mdUserGroup.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.AtOnce);
            mdUser.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.AtOnce);
            mdEntryAuthority.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.AtOnce);

            // Removed groups that are saved and still lack Users or EntryAuthorities get their
            // collections loaded while the load mode is AtOnce.
            foreach (var item in UserGroups.RemovedEntities)
            {
                if (!item.IsNew)
                {
                    if ((item.Users == null) || (item.EntryAuthorities == null))
                    {
                        await item.LoadCollectionsLateSync();
                    }
                }
            }

            if (Users != null)
            {
                foreach (var item in Users.RemovedEntities)
                {
                    if (!item.IsNew)
                    {
                        if (item.EntryAuthorities == null)
                        {
                            await item.LoadEntryAuthoritiesLateSync();
                        }
                    }
                }
            }

            // Restores lazy loading for all three types once the removed entities are loaded, so
            // normal browsing stays on demand.
            mdUserGroup.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.LazyLoad);
            mdUser.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.LazyLoad);
            mdEntryAuthority.AggregatedCollectionInfos
                .ForEach(x => x.Item1.LoadMode = ELoadMode.LazyLoad);
        }

        /// <summary>
        /// Runs after a successful save. It prunes tree nodes whose entries hold no flags and
        /// refreshes command states. It resets the temporary Id counters so the next new entity
        /// starts at -1 again. When new groups or users were saved, it stamps their Ids onto their
        /// entries and saves once more.
        /// </summary>
        private async void UserGroups_Saved(object sender, SingleEventArgs<Tuple<ESaveResult, Exception, IDeletableEntity>> e)
        {
            if (!e.Content.Check()) { return; }

            foreach (var item in AuthorityItems)
            {
                ClearAbandonedEntryAuthorities(item);
            }

            CutUsersCommand.InvalidateCanExecute(false);
            Users?.RemoveSelectionsCommand.InvalidateCanExecute(false);
            UserGroups.RemoveSelectionsCommand.InvalidateCanExecute(true);

            _usersId = _userGroupsId = 0;

            // With no new entities, the foreign keys were already set in UserGroups_Saving, so no
            // second save is needed.
            if ((NewUserGroups.Length + NewUsers.Length) == 0) { return; }

            foreach (var item in NewUserGroups)
            {
                if (item.EntryAuthorities != null)
                {
                    foreach (var entryAuthority in item.EntryAuthorities)
                    {
                        SetEntryAuthoritiesForeignKey(entryAuthority, item);
                    }
                }
            }

            foreach (var item in NewUsers)
            {
                if (item.EntryAuthorities != null)
                {
                    foreach (var entryAuthority in item.EntryAuthorities)
                    {
                        SetEntryAuthoritiesForeignKey(entryAuthority, item);
                    }
                }
            }

            // Second save, carrying the foreign keys that only exist after the first one; a
            // failure is reported and the caption is left as it is.
            var result = await UserGroups.SaveAsync();
            if (!result.Check())
            {
                HelperFunctions.ReportFailure(result, false);
                return;
            }


            if (AccessAuthorities.StartsWith("用户组-"))
            {
                if (UserGroups.SelectedItem != null)
                {
                    AccessAuthorities = $"用户组{UserGroups.SelectedItem.Id}的访问权限";
                }
            }
            else if (AccessAuthorities.StartsWith("用户-"))
            {
                if (Users.SelectedItem != null)
                {
                    AccessAuthorities = $"用户{Users.SelectedItem.Id}的访问权限";
                }
            }
        }

        /// <summary>
        /// Walks the tree depth first. A node whose entry has no bits (None) loses its entity
        /// reference, and its subtree is not visited.
        /// </summary>
        private void ClearAbandonedEntryAuthorities(AuthorityItem authorityItem)
        {
            if (authorityItem.EntryAuthority == null) { return; }

            if (authorityItem.EntryAuthority.AccessAuthority == EAccessAuthority.None)
            {
                authorityItem.EntryAuthority = null;
                return;
            }

            foreach (var item in authorityItem.Children)
            {
                ClearAbandonedEntryAuthorities(item);
            }
        }

        /// <summary>
        /// Recursively stamps the group Id onto an entry and all its descendants; a null Children
        /// ends that branch.
        /// </summary>
        private void SetEntryAuthoritiesForeignKey(EntryAuthorityEntity entryAuthority, UserGroupEntity userGroup)
        {
            entryAuthority.UserGroupId = userGroup.Id;
            if (entryAuthority.Children == null) { return; }
            foreach (var item in entryAuthority.Children)
            {
                SetEntryAuthoritiesForeignKey(item, userGroup);
            }
        }

        /// <summary>
        /// Same recursion as the group overload, stamping UserId instead.
        /// </summary>
        private void SetEntryAuthoritiesForeignKey(EntryAuthorityEntity entryAuthority, UserEntity user)
        {
            entryAuthority.UserId = user.Id;
            if (entryAuthority.Children == null) { return; }
            foreach (var item in entryAuthority.Children)
            {
                SetEntryAuthoritiesForeignKey(item, user);
            }
        }

        /// <summary>
        /// Rebuilds the drive roots from the just-loaded entries each time EntryAuthorities raises
        /// AllLoaded.
        /// </summary>
        private async void EntryAuthorities_AllLoaded(object sender, EventArgs e)
        {
            AuthorityItems.Clear();
            await LoadDriverItemsAsync(EntryAuthorities);
        }

        /// <summary>
        /// Pushes a non-null Whitelist_Blacklist to the selected group unless it is Id 1; otherwise
        /// it goes to the selected user unless that is Id 1. Null is never written back.
        /// </summary>
        private void AuthorityViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Whitelist_Blacklist")
            {
                if (Whitelist_Blacklist.HasValue)
                {
                    if (UserGroups.SelectedItem != null && UserGroups.SelectedItem.Id != 1)
                    {
                        UserGroups.SelectedItem.Whitelist_Blacklist
                            = Whitelist_Blacklist.Value;
                    }
                    else if (Users != null && Users.SelectedItem != null && Users.SelectedItem.Id != 1)
                    {
                        Users.SelectedItem.Whitelist_Blacklist = Whitelist_Blacklist.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Temporary Id source for new groups: the first new group gets -1, the next -2, and so on,
        /// so new Ids never collide with saved positive ones.
        /// </summary>
        private int _userGroupsId;
        private void UserGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (UserGroupEntity item in e.NewItems)
                {
                    /* 新对象的Id必须为负数并互不相同 */
                    if (item.IsNew) { item.Id = --_userGroupsId; }

                    item.PropertyChanged += UserGroup_PropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (UserGroupEntity item in e.OldItems)
                {
                    item.PropertyChanged -= UserGroup_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Mirrors a group's whitelist change into the view model's value.
        /// </summary>
        private void UserGroup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var userGroupEntity = (UserGroupEntity)sender;
            if (e.PropertyName == "Whitelist_Blacklist")
            {
                Whitelist_Blacklist = userGroupEntity.Whitelist_Blacklist;
            }
        }

        private int _usersId;
        /// <summary>
        /// New users get decreasing negative Ids like groups. User_PropertyChanged is attached or
        /// detached only while group Id 1 is selected, matching the Users setter.
        /// </summary>
        private void Users_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (UserEntity item in e.NewItems)
                {
                    /* 新对象的Id必须为负数并互不相同 */
                    if (item.IsNew) { item.Id = --_usersId; }
                }
            }

            if (UserGroups.SelectedItem.Id == 1)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (UserEntity item in e.NewItems)
                    {
                        item.PropertyChanged += User_PropertyChanged;
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (UserEntity item in e.OldItems)
                    {
                        item.PropertyChanged -= User_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors a user's whitelist change into the view model's value.
        /// </summary>
        private void User_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var userEntity = (UserEntity)sender;
            if (e.PropertyName == "Whitelist_Blacklist")
            {
                Whitelist_Blacklist = userEntity.Whitelist_Blacklist;
            }
        }

        /// <summary>
        /// Detaches the handler from every node, recursively, before clearing, so discarded items
        /// can no longer change entities. An empty tree returns at once.
        /// </summary>
        void ClearAuthorityItems()
        {
            if (AuthorityItems.Count == 0) { return; }

            foreach (var item in AuthorityItems)
            {
                UnregisterAuthorityItemsEvent(item);
            }

            AuthorityItems.Clear();
        }

        /// <summary>
        /// Recursion also visits TempItem placeholders; removing a handler they never had does
        /// nothing.
        /// </summary>
        void UnregisterAuthorityItemsEvent(AuthorityItem authorityItem)
        {
            authorityItem.PropertyChanged -= AuthorityItem_PropertyChanged;

            foreach (var item in authorityItem.Children)
            {
                UnregisterAuthorityItemsEvent(item);
            }
        }

        #endregion


        #region 初始化

        /// <summary>
        /// UserGroups is built and wired first because the Users setter and several CanExecute
        /// methods read it. EnableCollectionSynchronization uses the collection itself as the lock,
        /// so any code changing it off the UI thread must lock that same object. PropertyChanged is
        /// subscribed last, after the initial caption is set.
        /// </summary>
        public AuthorityViewModel()
        {
            UserGroups = new EditableCommandCollection<UserGroupEntity>();
            UserGroups.SortConditions.Add("OrderNo", false);
            /* 主窗口在后台线程加载用户组 */
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(UserGroups, UserGroups);

            UserGroups.AllLoaded += UserGroups_AllLoaded;
            UserGroups.SelectionChanged += UserGroups_SelectionChanged;
            UserGroups.Saving += UserGroups_Saving;
            UserGroups.Saved += UserGroups_Saved;
            UserGroups.CollectionChanged += UserGroups_CollectionChanged;

            UserGroups.ReplaceLoadCommand(LoadUserGroupsCommand_Execute, UserGroups.LoadCommand_CanExecute);
            UserGroups.ReplaceRemoveSelectionsCommand(UserGroups.RemoveSelectionsCommand_Execute, RemoveSelectedUserGroupsCommand_CanExecute);

            CutUsers = new ObservableCollection<UserEntity>();
            AuthorityItems = new ObservableCollectionEx<AuthorityItem>();
            AccessAuthorities = cAccessAuthorities;

            SetupCommands();

            PropertyChanged += AuthorityViewModel_PropertyChanged;
        }

        /// <summary>
        /// Creates the four commands whose Execute and CanExecute methods follow.
        /// </summary>
        private void SetupCommands()
        {
            CutUsersCommand = new RelayCommand<System.Collections.IList>(
                CutUsersCommand_Execute, CutUsersCommand_CanExecute);
            PasteUsersCommand = new DelegateCommand(PasteUsersCommand_Execute, PasteUsersCommand_CanExecute);
            LoadEntryAuthoritiesCommand = new DelegateAsyncCommand(
                LoadEntryAuthoritiesCommand_Execute, LoadEntryAuthoritiesCommand_CanExecute);
            ClearClipboardCommand = new DelegateCommand(ClearClipboardCommand_Execute, ClearClipboardCommand_CanExecute);
        }

        public RelayCommand<System.Collections.IList> CutUsersCommand { get; private set; }

        public DelegateCommand PasteUsersCommand { get; private set; }

        public DelegateAsyncCommand LoadEntryAuthoritiesCommand { get; private set; }

        public DelegateCommand ClearClipboardCommand { get; private set; }

        /// <summary>
        /// Cutting needs a non-empty selection from a saved group, with no new users. Admin is
        /// checked on BackupEntity rather than on the user itself, so editing IsAdmin in place does
        /// not unlock cutting.
        /// </summary>
        private bool CutUsersCommand_CanExecute(System.Collections.IList selections)
        {
            if ((selections == null) || (selections.Count <= 0) || UserGroups.SelectedItem.IsNew)
            {
                return false;
            }

            foreach (UserEntity item in selections)
            {
                if (item.IsNew) { return false; }

                /* 以admin身份登录不能操作admin账号 */
                if ((item.BackupEntity as UserEntity).IsAdmin) { return false; }
            }

            return true;
        }

        private void CutUsersCommand_Execute(System.Collections.IList selections)
        {
            CutUsers.Clear();
            // ToArray materializes the selection before the loop, so it is not enumerated while
            // Users.Drop runs.
            foreach (var item in selections.OfType<UserEntity>().ToArray())
            {
                CutUsers.Add(item);
                Users.Drop(item);
            }
        }

        /// <summary>
        /// Pasting needs a saved target group whose Users are loaded and not loading. All cut users
        /// come from one group, so checking the first one's GroupId is enough to refuse pasting
        /// back into the source group.
        /// </summary>
        private bool PasteUsersCommand_CanExecute(object parameter)
        {
            if ((CutUsers.Count == 0) || (UserGroups.SelectedItem == null) || UserGroups.SelectedItem.IsNew
                || (UserGroups.SelectedItem.Users == null) || (UserGroups.SelectedItem.Users.AreLoading))
            {
                return false;
            }

            return (CutUsers[0].GroupId != UserGroups.SelectedItem.Id);
        }

        /// <summary>
        /// Each cut user missing from the target list is moved in: its entries are cleared, it
        /// takes the target GroupId, and it loses IsAdmin. A user already present by Id is instead
        /// dropped from its old group's list. The pasted users are then selected, the clipboard is
        /// emptied, and a reminder to save is shown if any user changed group.
        /// </summary>
        private void PasteUsersCommand_Execute(object parameter)
        {
            var pasted = false;
            foreach (var item in CutUsers)
            {
                if (Users.SingleOrDefault(x => x.Id == item.Id) == null)
                {
                    ((ObservableCollectionEx<EntryAuthorityEntity>)item.EntryAuthorities)?.Clear();
                    if (item.GroupId != UserGroups.SelectedItem.Id)
                    {
                        item.GroupId = UserGroups.SelectedItem.Id;
                        item.IsAdmin = false;
                        pasted = true;
                    }
                    Users.Add(item);
                }
                else
                {
                    var userGroup = UserGroups.SingleOrDefault(x => x.Id == item.GroupId);
                    if (userGroup != null)
                    {
                        userGroup.Users.Drop(item);
                    }
                }
            }

            SetUsersSelectedAction(CutUsers);
            CutUsers.Clear();

            if (pasted)
            {
                MessageBox.Show("在切换用户组前请记得保存。", "粘贴提醒",
                     MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Besides the base check, a non-empty selection is required and group Id 1 can never be
        /// removed.
        /// </summary>
        private bool RemoveSelectedUserGroupsCommand_CanExecute(System.Collections.IList selections)
        {
            if (!UserGroups.RemoveSelectionsCommand_CanExecute(selections)) { return false; }

            if (selections == null || selections.Count == 0) { return false; }

            return selections.Cast<UserGroupEntity>().All(x => x.Id != 1);
        }

        /// <summary>
        /// Neither user Id 1 nor the currently logged-in user (MainViewModel.User) can be removed.
        /// </summary>
        private bool RemoveSelectedUsersCommand_CanExecute(System.Collections.IList selections)
        {
            if (!Users.RemoveSelectionsCommand_CanExecute(selections)) { return false; }

            if (selections == null || selections.Count == 0) { return false; }

            return selections.Cast<UserEntity>().All(x => x.Id != 1 && x.Id != MainViewModel.User.Id);
        }

        private bool LoadEntryAuthoritiesCommand_CanExecute(object parameter)
        {
            // Disabled while no group or user entries are shown.
            return (EntryAuthorities != null) && (EntryAuthorities.CanLoad);
        }

        private async Task LoadEntryAuthoritiesCommand_Execute(object parameter)
        {
            await EntryAuthorities.LoadAsync();
        }

        private bool ClearClipboardCommand_CanExecute(object parameter)
        {
            return CutUsers.Count > 0;
        }

        /// <summary>
        /// Undoes a cut by reinserting the users only when the selected group is the one they were
        /// cut from. Otherwise the clipboard is just emptied.
        /// </summary>
        private void ClearClipboardCommand_Execute(object parameter)
        {
            /* 把数据放回原位置 */
            if (UserGroups.Count > 0)
            {
                // SelectedItem may be null, giving a null Id that never equals the cut group's Id,
                // so nothing is reinserted.
                var userGroupId = UserGroups.SelectedItem?.Id;
                var cutGroupId = CutUsers.First().GroupId;

                if (userGroupId == cutGroupId)
                {
                    // Auto ordering is paused so each insert lands where placed. A user goes
                    // before the first entry with a larger OrderNo: with OrderNos 1, 2 and 5 and a
                    // cut user of 3, it is inserted at index 2. Users already present by Id are
                    // skipped, and those past every entry are appended.
                    Users.UnregisterAutoOrdering();
                    foreach (var item in CutUsers)
                    {
                        var insertted = false;
                        for (var i = 0; i != Users.Count; i++)
                        {
                            var current = Users[i];
                            if (item.Id == current.Id)
                            {
                                insertted = true;
                                break;
                            }

                            if (item.OrderNo < current.OrderNo)
                            {
                                Users.Insert(i, item);
                                insertted = true;
                                break;
                            }
                        }

                        if (!insertted)
                        {
                            Users.Add(item);
                        }
                    }
                    Users.ReregisterAutoOrdering();
                }
            }

            CutUsers.Clear();
        }

        /// <summary>
        /// Load path for the user list. The clipboard is cleared first because it may hold items of
        /// the list being replaced. Handled faults may reconnect, a faulted channel always
        /// reconnects, and other exceptions propagate.
        /// </summary>
        private async Task LoadUsersCommand_Execute(object parameter)
        {
            CutUsers.Clear();

            try
            {
                await Users.LoadAsync();
            }
            catch (FaultException ex)
            {
                if (ex.ShowFaultException(HAssembly.Title))
                {
                    await MainViewModel.ReconnectAsync();
                }
            }
            catch (CommunicationObjectFaultedException)
            {
                await MainViewModel.ReconnectAsync();
            }
        }

        /// <summary>
        /// Load path for the groups, with the same fault and reconnect handling as
        /// LoadUsersCommand_Execute but without clearing the clipboard here.
        /// </summary>
        private async Task LoadUserGroupsCommand_Execute(object parameter)
        {
            try
            {
                await UserGroups.LoadAsync();
            }
            catch (FaultException ex)
            {
                if (ex.ShowFaultException(HAssembly.Title))
                {
                    await MainViewModel.ReconnectAsync();
                }
            }
            catch (CommunicationObjectFaultedException)
            {
                await MainViewModel.ReconnectAsync();
            }
        }


        #endregion
    }
}
