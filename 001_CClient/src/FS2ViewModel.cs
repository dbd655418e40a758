/*
 * Holds the state behind a two-pane file view, one local and one remote, each with drives,
 * entries, navigation history, favorites, a clipboard, sort flags, size caches and busy
 * indicators, plus shared transfer progress. The constructor builds every collection, calls
 * SetupCommands and then subscribes to change events on itself and on both entry lists. The view
 * supplies the Action and Func callbacks, so the view model can read selection, scroll and focus
 * without knowing view types. Paths and several display options are stored in ProgramSettings
 * rather than in fields. Transfers use cSlotNumber parallel slots and pause on a shared wait
 * handle.
 */
using C_Client.ServerServiceReference;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Exception = System.Exception;
using FileNotFoundException = System.IO.FileNotFoundException;
using Path = System.IO.Path;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
	public partial class FS2ViewModel: ViewModelBase
	{
		/// <summary>
		/// Resolved lazily on first read from the application's main window DataContext. If that
		/// DataContext is not a MainViewModel, the `as` cast yields null, nothing is cached, and
		/// the lookup runs again on the next read.
		/// </summary>
		private MainViewModel _MainViewModel;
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
		/// Read through App.Proxy on every access rather than captured, so a proxy replaced on App
		/// is picked up by the next call.
		/// </summary>
		private ServerServiceClient Proxy => App.Proxy;

		#region 构造
		public FS2ViewModel()
		{
			// 历史记录从空开始，索引-1表示没有当前项
			LocalDirectoryHistory = new ObservableCollection<Tuple<string, List<string>>>();
			RemoteDirectoryHistory = new ObservableCollection<Tuple<string, List<string>>>();
			// The backing fields are assigned directly, so no PropertyChanged is raised while the
			// object is still being built.
			_LocalHistoryCurrentIndex = _RemoteHistoryCurrentIndex = -1;

			MoveOperations = new EditableCollection<MoveOperationEntity>();
			CreateOperations = new EditableCollection<CreateOperationEntity>();
			// 本地、远端收藏按外键Local_Remote（False为本地，True为远端）分别加载
			LocalFavorites = new EditableCommandCollection<FavoriteDirectoryEntity>();
			// The filter key is the property name taken with nameof, so renaming that property on
			// the entity keeps this load filter in step.
			LocalFavorites.LoadParameters.Add(nameof(FavoriteDirectoryEntity.Local_Remote), false);
			RemoteFavorites = new EditableCommandCollection<FavoriteDirectoryEntity>();
			RemoteFavorites.LoadParameters.Add(nameof(FavoriteDirectoryEntity.Local_Remote), true);
			// Both caches use the default string comparer, which is ordinal and case-sensitive, so
			// keys that differ only in letter case are stored as separate entries.
			LocalSizesCache = new Dictionary<string, long>();
			RemoteSizesCache = new Dictionary<string, long>();

			LocalDrives = new ObservableCollectionEx<DriveDTO>();
			LocalFileEntries = new ObservableCollectionEx<FileEntryDTO>();
			RemoteDrives = new ObservableCollectionEx<DriveDTO>();
			RemoteFileEntries = new ObservableCollectionEx<FileEntryDTO>();
			LocalClipboard = new ObservableCollectionEx<FileEntryDTO>();
			RemoteClipboard = new ObservableCollectionEx<FileEntryDTO>();

			// 有信号即未暂停
			ResumeTransferringSignal = new ManualResetEvent(true);
			LocalSortingColumns = new OrderedDictionary();
			RemoteSortingColumns = new OrderedDictionary();

			// 各槽位的信号量、任务和块大小在View_Loaded中填充
			_emptySlots = new Semaphore[cSlotNumber];
			_transferringTasks = new Task[cSlotNumber][];
			_maxBlockSizes = new int[cSlotNumber];

			SetupCommands();

			// The view model handles its own PropertyChanged. The casts on the next two lines are
			// needed because ObservableCollection exposes PropertyChanged publicly only through
			// the INotifyPropertyChanged interface.
			PropertyChanged += FS2ViewModel_PropertyChanged;
			((INotifyPropertyChanged)LocalFileEntries).PropertyChanged += LocalFileEntries_PropertyChanged;
			((INotifyPropertyChanged)RemoteFileEntries).PropertyChanged += RemoteFileEntries_PropertyChanged;
		}
		#endregion

		/// <summary>
		/// Callbacks assigned from outside by the view, so the view model can ask the view to act
		/// without referencing view types. They stay null until the view assigns them.
		/// </summary>
		public Action<bool> UpdateLocalDirectoryPath { get; set; }
		public Action<bool> UpdateRemoteDirectoryPath { get; set; }

		public Func<IList> GetLocalSelectedItems { get; set; }
		public Func<IList> GetRemoteSelectedItems { get; set; }

		public Action<bool> SynchronizeOppositeSelectedEntries { get; set; }

		public Action<bool, List<string>> SelectItemsByNames { get; set; }

		public Action<bool, FileEntryDTO> ScrollFileEntryIntoView { get; set; }
		public Action<bool> FocusDataGrid { get; set; }

		public Action LocalRefreshDrives { get; set; }
		/// <summary>
		/// The local drive refresh is a plain Action, but the remote one returns a Task, so callers
		/// can await its completion.
		/// </summary>
		public Func<Task> RemoteRefreshDrives { get; set; }

		/// <summary>
		/// Upper bound on the number of entries kept in each directory history list.
		/// </summary>
		private const byte cMaxHistoryNumber = 50;
		/// <summary>
		/// Position in LocalDirectoryHistory. The setter raises PropertyChanged only when the value
		/// actually changes.
		/// </summary>
		private int _LocalHistoryCurrentIndex;
		public int LocalHistoryCurrentIndex
		{
			get { return _LocalHistoryCurrentIndex; }
			set
			{
				if (_LocalHistoryCurrentIndex != value)
				{
					_LocalHistoryCurrentIndex = value;
					OnPropertyChanged(nameof(LocalHistoryCurrentIndex));
				}
			}
		}
		public ObservableCollection<Tuple<string, List<string>>> LocalDirectoryHistory { get; }
		private int _RemoteHistoryCurrentIndex;
		public int RemoteHistoryCurrentIndex
		{
			get { return _RemoteHistoryCurrentIndex; }
			set
			{
				if (_RemoteHistoryCurrentIndex != value)
				{
					_RemoteHistoryCurrentIndex = value;
					OnPropertyChanged(nameof(RemoteHistoryCurrentIndex));
				}
			}
		}
		public ObservableCollection<Tuple<string, List<string>>> RemoteDirectoryHistory { get; }

		private double _totalTransferringSize;
		private double _totalTransferredSize;

		private EditableCollection<MoveOperationEntity> MoveOperations { get; }
		private EditableCollection<CreateOperationEntity> CreateOperations { get; }

		public EditableCommandCollection<FavoriteDirectoryEntity> LocalFavorites { get; }
		public EditableCommandCollection<FavoriteDirectoryEntity> RemoteFavorites { get; }

		private Dictionary<string, long> LocalSizesCache { get; }
		private Dictionary<string, long> RemoteSizesCache { get; }

		public const int cEntryNumber = 100;

		public ObservableCollectionEx<DriveDTO> LocalDrives { get; }
		public ObservableCollectionEx<FileEntryDTO> LocalFileEntries { get; }

		public ObservableCollectionEx<DriveDTO> RemoteDrives { get; }
		public ObservableCollectionEx<FileEntryDTO> RemoteFileEntries { get; }

		private string _LocalCut_CopyDirPath;
		private string _RemoteCut_CopyDirPath;
		public ObservableCollectionEx<FileEntryDTO> LocalClipboard { get; }
		public ObservableCollectionEx<FileEntryDTO> RemoteClipboard { get; }

		private ManualResetEvent ResumeTransferringSignal { get; }

		private LastTransferringEntry LastTransferringEntry { get; set; }
		private bool TransferFromLastEntry { get; set; }

		private bool LocalCut_Copy { get; set; }
		private bool RemoteCut_Copy { get; set; }

		/// <summary>
		/// No equality check here, so every assignment raises notifications, even one that repeats
		/// the current value. It also notifies LocalClipboard, so bindings that depend on the
		/// clipboard are re-evaluated whenever the source directory is set.
		/// </summary>
		private string LocalCut_CopyDirPath
		{
			get { return _LocalCut_CopyDirPath; }
			set
			{
				_LocalCut_CopyDirPath = value;
				OnPropertyChanged(nameof(LocalCut_CopyDirPath));
				OnPropertyChanged(nameof(LocalClipboard));
			}
		}
		/// <summary>
		/// Same behaviour as LocalCut_CopyDirPath, applied to the remote clipboard.
		/// </summary>
		private string RemoteCut_CopyDirPath
		{
			get { return _RemoteCut_CopyDirPath; }
			set
			{
				_RemoteCut_CopyDirPath = value;
				OnPropertyChanged(nameof(RemoteCut_CopyDirPath));
				OnPropertyChanged(nameof(RemoteClipboard));
			}
		}

		private bool _IsLocalBusy;
		public bool IsLocalBusy
		{
			get { return _IsLocalBusy; }
			set
			{
				if (_IsLocalBusy != value)
				{
					_IsLocalBusy = value;
					OnPropertyChanged(nameof(IsLocalBusy));
				}
			}
		}
		private string _LocalBusyText;
		public string LocalBusyText
		{
			get { return _LocalBusyText; }
			set
			{
				if (_LocalBusyText != value)
				{
					_LocalBusyText = value;
					OnPropertyChanged(nameof(LocalBusyText));
				}
			}
		}

		private bool _IsRemoteBusy;
		public bool IsRemoteBusy
		{
			get { return _IsRemoteBusy; }
			set
			{
				if (_IsRemoteBusy != value)
				{
					_IsRemoteBusy = value;
					OnPropertyChanged(nameof(IsRemoteBusy));
				}
			}
		}
		private string _RemoteBusyText;
		public string RemoteBusyText
		{
			get { return _RemoteBusyText; }
			set
			{
				if (_RemoteBusyText != value)
				{
					_RemoteBusyText = value;
					OnPropertyChanged(nameof(RemoteBusyText));
				}
			}
		}

		private bool _IsTransferringFiles;
		public bool IsTransferringFiles
		{
			get { return _IsTransferringFiles; }
			set
			{
				if (_IsTransferringFiles != value)
				{
					_IsTransferringFiles = value;
					OnPropertyChanged(nameof(IsTransferringFiles));
				}
			}
		}
		private string _CurrentTransferingEntry;
		public string CurrentTransferingEntry
		{
			get { return _CurrentTransferingEntry; }
			set
			{
				if (_CurrentTransferingEntry != value)
				{
					_CurrentTransferingEntry = value;
					OnPropertyChanged(nameof(CurrentTransferingEntry));
				}
			}
		}
		private short _ProgressPermillage;
		public short ProgressPermillage
		{
			get { return _ProgressPermillage; }
			set
			{
				if (_ProgressPermillage != value)
				{
					_ProgressPermillage = value;
					OnPropertyChanged(nameof(ProgressPermillage));
				}
			}
		}

		/// <summary>
		/// The value lives only in ProgramSettings. Code that writes
		/// ProgramSettings.LocalDirectoryPath directly changes what this getter returns without
		/// raising PropertyChanged.
		/// </summary>
		public string LocalDirectoryPath
		{
			get { return ProgramSettings.LocalDirectoryPath; }
			set
			{
				if (ProgramSettings.LocalDirectoryPath != value)
				{
					ProgramSettings.LocalDirectoryPath = value;
					OnPropertyChanged(nameof(LocalDirectoryPath));
				}
			}
		}
		/// <summary>
		/// Same as LocalDirectoryPath, backed by ProgramSettings.RemoteDirectoryPath.
		/// </summary>
		public string RemoteDirectoryPath
		{
			get { return ProgramSettings.RemoteDirectoryPath; }
			set
			{
				if (ProgramSettings.RemoteDirectoryPath != value)
				{
					ProgramSettings.RemoteDirectoryPath = value;
					OnPropertyChanged(nameof(RemoteDirectoryPath));
				}
			}
		}

		/// <summary>
		/// Path length limits used elsewhere in the class. cVL_Prefix below is the Win32
		/// extended-length form, which is not bound by these limits.
		/// </summary>
		public const int cMaxDirPathLength = 248;
		public const int cMaxFilePathLength = 259;

		private bool CancelTransferring { get; set; }

		/// <summary>
		/// Backed by ProgramSettings. PropertyChanged is raised only when the stored flag changes.
		/// </summary>
		public bool LocalShowHiddenEntries
		{
			get { return ProgramSettings.LocalShowHiddenEntries; }
			set
			{
				if (ProgramSettings.LocalShowHiddenEntries != value)
				{
					ProgramSettings.LocalShowHiddenEntries = value;
					OnPropertyChanged(nameof(LocalShowHiddenEntries));
				}
			}
		}
		public bool RemoteShowHiddenEntries
		{
			get { return ProgramSettings.RemoteShowHiddenEntries; }
			set
			{
				if (ProgramSettings.RemoteShowHiddenEntries != value)
				{
					ProgramSettings.RemoteShowHiddenEntries = value;
					OnPropertyChanged(nameof(RemoteShowHiddenEntries));
				}
			}
		}

		private string _localLastEntryName;
		private string _LocalLastSubDirPath;
		public string LocalLastSubDirPath
		{
			// The getter is private and the setter is public, so outside code can write this value
			// but only the view model can read it back.
			private get { return _LocalLastSubDirPath; }
			set
			{
				if (_LocalLastSubDirPath != value)
				{
					_LocalLastSubDirPath = value;
					OnPropertyChanged(nameof(LocalLastSubDirPath));
				}
			}
		}

		private string LocalFindedDirectory { get; set; }

		private string _remoteLastEntryName;
		private string _RemoteLastSubDirPath;
		public string RemoteLastSubDirPath
		{
			private get { return _RemoteLastSubDirPath; }
			set
			{
				if (_RemoteLastSubDirPath != value)
				{
					_RemoteLastSubDirPath = value;
					OnPropertyChanged(nameof(RemoteLastSubDirPath));
				}
			}
		}
		private string RemoteFindedDirectory { get; set; }

		/// <summary>
		/// Verbatim string; at runtime its value is two backslashes, a question mark and one
		/// backslash.
		/// </summary>
		public const string cVL_Prefix = @"\\?\";

		private bool _IsLocalFavorite;
		public bool IsLocalFavorite
		{
			get { return _IsLocalFavorite; }
			set
			{
				if (_IsLocalFavorite != value)
				{
					_IsLocalFavorite = value;
					OnPropertyChanged(nameof(IsLocalFavorite));
				}
			}
		}
		private bool _IsRemoteFavorite;
		public bool IsRemoteFavorite
		{
			get { return _IsRemoteFavorite; }
			set
			{
				if (_IsRemoteFavorite != value)
				{
					_IsRemoteFavorite = value;
					OnPropertyChanged(nameof(IsRemoteFavorite));
				}
			}
		}

		/// <summary>
		/// Nullable, so null is a separate state from zero. Lifted comparison treats a change from
		/// null to 0 as a real change and raises PropertyChanged.
		/// </summary>
		private long? _LocalTotalSelectedSize;
		public long? LocalTotalSelectedSize
		{
			get { return _LocalTotalSelectedSize; }
			set
			{
				if (_LocalTotalSelectedSize != value)
				{
					_LocalTotalSelectedSize = value;
					OnPropertyChanged(nameof(LocalTotalSelectedSize));
				}
			}
		}
		private long? _RemoteTotalSelectedSize;
		public long? RemoteTotalSelectedSize
		{
			get { return _RemoteTotalSelectedSize; }
			set
			{
				if (_RemoteTotalSelectedSize != value)
				{
					_RemoteTotalSelectedSize = value;
					OnPropertyChanged(nameof(RemoteTotalSelectedSize));
				}
			}
		}

		/// <summary>
		/// Backed by ProgramSettings like the other persisted display options.
		/// </summary>
		public bool LocalAutoCalculateSizes
		{
			get { return ProgramSettings.LocalAutoCalculateSizes; }
			set
			{
				if (ProgramSettings.LocalAutoCalculateSizes != value)
				{
					ProgramSettings.LocalAutoCalculateSizes = value;
					OnPropertyChanged(nameof(LocalAutoCalculateSizes));
				}
			}
		}
		public bool RemoteAutoCalculateSizes
		{
			get { return ProgramSettings.RemoteAutoCalculateSizes; }
			set
			{
				if (ProgramSettings.RemoteAutoCalculateSizes != value)
				{
					ProgramSettings.RemoteAutoCalculateSizes = value;
					OnPropertyChanged(nameof(RemoteAutoCalculateSizes));
				}
			}
		}

		private bool _IsLocalOperating;
		private bool _IsRemoteOperating;

		/// <summary>
		/// There is no equality check and no PropertyChanged for this flag. Setting it to true also
		/// clears CurrentTransferingEntry, whose own setter raises a notification only if the entry
		/// was not already null.
		/// </summary>
		private bool IsLocalOperating
		{
			get { return _IsLocalOperating; }
			set
			{
				_IsLocalOperating = value;
				if (value)
				{
					CurrentTransferingEntry = null;
				}
			}
		}
		private bool IsRemoteOperating
		{
			get { return _IsRemoteOperating; }
			set
			{
				_IsRemoteOperating = value;
				if (value)
				{
					CurrentTransferingEntry = null;
				}
			}
		}
		/// <summary>
		/// Plain bool fields, with no volatile modifier and no lock.
		/// </summary>
		private bool _stopLocalOperation;
		private bool _stopRemoteOperation;

		/// <summary>
		/// OrderedDictionary keeps its entries in insertion order and also allows lookup by key.
		/// </summary>
		public OrderedDictionary LocalSortingColumns { get; }

		/// <summary>
		/// Only the order-number column starts with a sort value. Every other column's sort flag
		/// starts null.
		/// </summary>
		private bool? _LocalSortOrderNo = true;
		public bool? LocalSortOrderNo
		{
			get { return _LocalSortOrderNo; }
			set
			{
				if (_LocalSortOrderNo != value)
				{
					_LocalSortOrderNo = value;
					OnPropertyChanged(nameof(LocalSortOrderNo));
				}
			}
		}
		private bool? _LocalSortName;
		public bool? LocalSortName
		{
			get { return _LocalSortName; }
			set
			{
				if (_LocalSortName != value)
				{
					_LocalSortName = value;
					OnPropertyChanged(nameof(LocalSortName));
				}
			}
		}
		private bool? _LocalSortSize;
		public bool? LocalSortSize
		{
			get { return _LocalSortSize; }
			set
			{
				if (_LocalSortSize != value)
				{
					_LocalSortSize = value;
					OnPropertyChanged(nameof(LocalSortSize));
				}
			}
		}
		private bool? _LocalSortExtensionName;
		public bool? LocalSortExtensionName
		{
			get { return _LocalSortExtensionName; }
			set
			{
				if (_LocalSortExtensionName != value)
				{
					_LocalSortExtensionName = value;
					OnPropertyChanged(nameof(LocalSortExtensionName));
				}
			}
		}
		private bool? _LocalSortAttributes;
		public bool? LocalSortAttributes
		{
			get { return _LocalSortAttributes; }
			set
			{
				if (_LocalSortAttributes != value)
				{
					_LocalSortAttributes = value;
					OnPropertyChanged(nameof(LocalSortAttributes));
				}
			}
		}
		private bool? _LocalSortLastWriteTime;
		public bool? LocalSortLastWriteTime
		{
			get { return _LocalSortLastWriteTime; }
			set
			{
				if (_LocalSortLastWriteTime != value)
				{
					_LocalSortLastWriteTime = value;
					OnPropertyChanged(nameof(LocalSortLastWriteTime));
				}
			}
		}

		public OrderedDictionary RemoteSortingColumns { get; }

		/// <summary>
		/// Remote counterpart of the local sort flags, with the same initial values.
		/// </summary>
		private bool? _RemoteSortOrderNo = true;
		public bool? RemoteSortOrderNo
		{
			get { return _RemoteSortOrderNo; }
			set
			{
				if (_RemoteSortOrderNo != value)
				{
					_RemoteSortOrderNo = value;
					OnPropertyChanged(nameof(RemoteSortOrderNo));
				}
			}
		}
		private bool? _RemoteSortName;
		public bool? RemoteSortName
		{
			get { return _RemoteSortName; }
			set
			{
				if (_RemoteSortName != value)
				{
					_RemoteSortName = value;
					OnPropertyChanged(nameof(RemoteSortName));
				}
			}
		}
		private bool? _RemoteSortSize;
		public bool? RemoteSortSize
		{
			get { return _RemoteSortSize; }
			set
			{
				if (_RemoteSortSize != value)
				{
					_RemoteSortSize = value;
					OnPropertyChanged(nameof(RemoteSortSize));
				}
			}
		}
		private bool? _RemoteSortExtensionName;
		public bool? RemoteSortExtensionName
		{
			get { return _RemoteSortExtensionName; }
			set
			{
				if (_RemoteSortExtensionName != value)
				{
					_RemoteSortExtensionName = value;
					OnPropertyChanged(nameof(RemoteSortExtensionName));
				}
			}
		}
		private bool? _RemoteSortAttributes;
		public bool? RemoteSortAttributes
		{
			get { return _RemoteSortAttributes; }
			set
			{
				if (_RemoteSortAttributes != value)
				{
					_RemoteSortAttributes = value;
					OnPropertyChanged(nameof(RemoteSortAttributes));
				}
			}
		}
		private bool? _RemoteSortLastWriteTime;
		public bool? RemoteSortLastWriteTime
		{
			get { return _RemoteSortLastWriteTime; }
			set
			{
				if (_RemoteSortLastWriteTime != value)
				{
					_RemoteSortLastWriteTime = value;
					OnPropertyChanged(nameof(RemoteSortLastWriteTime));
				}
			}
		}

		/// <summary>
		/// This is only a bindable flag. Setting it does not reset or signal
		/// ResumeTransferringSignal, so code that pauses must change both.
		/// </summary>
		private bool _PausedTransferring;
		public bool PausedTransferring
		{
			get { return _PausedTransferring; }
			set
			{
				if (_PausedTransferring != value)
				{
					_PausedTransferring = value;
					OnPropertyChanged(nameof(PausedTransferring));
				}
			}
		}
		/// <summary>
		/// Setting this to true forces RemoteSynchronizeLocal to false; setting it to false leaves
		/// the other flag alone. Trace: with Remote true, setting Local to true raises Local's
		/// notification, then sets Remote to false. Remote's setter sees a change and raises its
		/// own notification, but because the new value is false it does not call back, so the
		/// recursion stops after one level.
		/// </summary>
		private bool _LocalSynchronizeRemote;
		public bool LocalSynchronizeRemote
		{
			get { return _LocalSynchronizeRemote; }
			set
			{
				if (_LocalSynchronizeRemote != value)
				{
					_LocalSynchronizeRemote = value;
					OnPropertyChanged(nameof(LocalSynchronizeRemote));
					if (value)
					{
						RemoteSynchronizeLocal = !value;
					}
				}
			}
		}
		/// <summary>
		/// Mirror of LocalSynchronizeRemote, so at most one of the two flags can be true at a time.
		/// </summary>
		private bool _RemoteSynchronizeLocal;
		public bool RemoteSynchronizeLocal
		{
			get { return _RemoteSynchronizeLocal; }
			set
			{
				if (_RemoteSynchronizeLocal != value)
				{
					_RemoteSynchronizeLocal = value;
					OnPropertyChanged(nameof(RemoteSynchronizeLocal));
					if (value)
					{
						LocalSynchronizeRemote = !value;
					}
				}
			}
		}

		/// <summary>
		/// Number of parallel transfer slots; it sizes the three per-slot arrays below.
		/// </summary>
		public const int cSlotNumber = 4;
		private Semaphore[] _emptySlots;
		private Task[][] _transferringTasks;
		private int[] _maxBlockSizes;

		public const int cParalledStartIndex = 1;
		/// <summary>
		/// Read from the settings view model on every access, so a settings change affects the next
		/// read. MainViewModel must be resolvable when this is read.
		/// </summary>
		private bool ParallelIntelligently { get { return MainViewModel.SettingsViewModel.ParallelIntelligently; } }
	}
}
