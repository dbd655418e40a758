/*
 * Exposes program settings to the settings view, forwarding most properties straight to the static
 * ProgramSettings, so a change is stored there and then announced. Deadline is forwarded to the
 * main view model instead, whose own Deadline notifications are relayed once its setter has been
 * used. The constructor listens to its own PropertyChanged so that an AppTheme change reapplies
 * the theme, then builds the reconnect and disconnect commands. Both commands ask for confirmation
 * with a message box and then await the matching async method on the main view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Lorrenia.Windows.Base;
using Lorrenia.GUI;

namespace C_Client
{
    public class SettingsViewModel : ViewModelBase
    {
        private MainViewModel          _MainViewModel;
        private bool                   _IsTransferringFiles;

        /// <summary>
        /// Options for choosing when a destination file is overwritten: each entry pairs a label,
        /// an EFileOverwriteComparison value and a tooltip-style description (size differs; target
        /// older and size differs; MD5 differs; always).
        /// </summary>
        public List<ListItem> FileOverwriteComparisons { get; } = new List<ListItem>
        {
            new ListItem("文件大小",                   EFileOverwriteComparison.FileSize,             "如果目标文件与源文件大小不一致，就覆盖"),
            new ListItem("文件大小和修改时间",         EFileOverwriteComparison.FileSizeAndModifiedTime, "如果目标文件的" +
                                                                                                      "修改时间早于源文件的修改时间且目标文件与源文件" +
                                                                                                      "大小不一致，则覆盖"),
            new ListItem("文件MD5散列码",              EFileOverwriteComparison.MD5Code,              "仅当目标文件与源文件的" +
                                                                                                      "MD5散列码不一致（即内容不一致），才覆盖"),
            new ListItem("无条件覆盖",                 EFileOverwriteComparison.Unconditional,        "无论如何都覆盖")
        };

        public SettingsViewModel()
        {
            // The handler must be attached here so that even the first AppTheme change reapplies
            // the theme.
            PropertyChanged += SettingsViewModel_PropertyChanged;
            SetupCommands();
        }

        public MainViewModel MainViewModel
        {
            get
            {
                // Resolved lazily from the main window's DataContext when the setter was never
                // used; this path does not attach the Deadline relay, and Deadline needs the main
                // window to exist with a MainViewModel as DataContext.
                if (_MainViewModel == null)
                {
                    App app = Application.Current as App;
                    _MainViewModel = app.MainWindow.DataContext as MainViewModel;
                }

                return _MainViewModel;
            }
            set
            {
                // 主界面视图模型创建本视图模型时设置；其期限变化时本视图模型的Deadline随之通知
                _MainViewModel = value;
                _MainViewModel.PropertyChanged += (sender, e) => { if (e.PropertyName == "Deadline") OnPropertyChanged("Deadline"); };
            }
        }

        public string AppTheme
        {
            get
            {
                return ProgramSettings.AppTheme;
            }
            set
            {
                // Raising AppTheme here also runs SettingsViewModel_PropertyChanged, which calls
                // App.ApplyTheme.
                if (ProgramSettings.AppTheme != value)
                {
                    ProgramSettings.AppTheme = value;
                    OnPropertyChanged("AppTheme");
                }
            }
        }

        public DateTime? Deadline
        {
            get
            {
                return MainViewModel.Deadline;
            }
            set
            {
                // Both sides are nullable, so clearing the deadline (null) counts as a change when
                // one was set.
                if (MainViewModel.Deadline != value)
                {
                    MainViewModel.Deadline = value;
                    OnPropertyChanged("Deadline");
                }
            }
        }

        public int MaxFileBlockSize
        {
            get
            {
                return ProgramSettings.MaxFileBlockSize;
            }
            set
            {
                if (ProgramSettings.MaxFileBlockSize != value)
                {
                    // Stored at once in ProgramSettings; no range check is made here.
                    ProgramSettings.MaxFileBlockSize = value;
                    OnPropertyChanged("MaxFileBlockSize");
                }
            }
        }

        public byte MaxFileBlockSizeUnit
        {
            get
            {
                return ProgramSettings.MaxFileBlockSizeUnit;
            }
            set
            {
                if (ProgramSettings.MaxFileBlockSizeUnit != value)
                {
                    ProgramSettings.MaxFileBlockSizeUnit = value;
                    OnPropertyChanged("MaxFileBlockSizeUnit");
                }
            }
        }

        /// <summary>
        /// Held as a byte, so values run 0–255; the setter does not clamp to MaxRecentDays.
        /// </summary>
        public byte RecentMappingDays
        {
            get
            {
                return ProgramSettings.RecentMappingDays;
            }
            set
            {
                if (ProgramSettings.RecentMappingDays != value)
                {
                    ProgramSettings.RecentMappingDays = value;
                    OnPropertyChanged("RecentMappingDays");
                }
            }
        }

        public bool FilenameContainsTimestamp
        {
            get
            {
                return ProgramSettings.FilenameContainsTimestamp;
            }
            set
            {
                if (ProgramSettings.FilenameContainsTimestamp != value)
                {
                    ProgramSettings.FilenameContainsTimestamp = value;
                    OnPropertyChanged("FilenameContainsTimestamp");
                }
            }
        }

        /// <summary>
        /// Unlike the other settings, this flag lives only in this instance and is not written to
        /// ProgramSettings.
        /// </summary>
        public bool IsTransferringFiles
        {
            get
            {
                return _IsTransferringFiles;
            }
            set
            {
                if (_IsTransferringFiles != value)
                {
                    _IsTransferringFiles = value;
                    OnPropertyChanged("IsTransferringFiles");
                }
            }
        }

        public bool ParallelIntelligently
        {
            get
            {
                return ProgramSettings.ParallelIntelligently;
            }
            set
            {
                if (ProgramSettings.ParallelIntelligently != value)
                {
                    ProgramSettings.ParallelIntelligently = value;
                    OnPropertyChanged("ParallelIntelligently");
                }
            }
        }

        /// <summary>
        /// Fixed upper limit of 31, read-only and never announced.
        /// </summary>
        public int MaxRecentDays
        {
            get
            {
                return 31;
            }
        }

        public EFileOverwriteComparison FileOverwriteComparison
        {
            get
            {
                // ProgramSettings keeps the choice as a byte, so it is cast to the enum on read
                // and back to byte on write; enum values must fit in 0–255.
                return (EFileOverwriteComparison)ProgramSettings.FileOverwriteComparison;
            }
            set
            {
                if ((EFileOverwriteComparison)ProgramSettings.FileOverwriteComparison != value)
                {
                    ProgramSettings.FileOverwriteComparison = (byte)value;
                    OnPropertyChanged("FileOverwriteComparison");
                }
            }
        }

        private void SettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Theme application is driven by the notification rather than the setter, so anything
            // raising "AppTheme" reapplies it.
            if (e.PropertyName == "AppTheme")
            {
                (Application.Current as App).ApplyTheme();
            }
        }

        #region 命令处理
        private void SetupCommands()
        {
            // Reconnect has no CanExecute and is always enabled; Disconnect is gated by
            // DisconnectCommand_CanExecute.
            ReconnectCommand = new DelegateAsyncCommand<string>(ReconnectCommand_Execute);
            DisconnectCommand = new DelegateAsyncCommand<string>(DisconnectCommand_Execute, DisconnectCommand_CanExecute);
        }

        public DelegateAsyncCommand<string> ReconnectCommand { get; private set; }
        public DelegateAsyncCommand<string> DisconnectCommand { get; private set; }

        private async Task ReconnectCommand_Execute(string caption)
        {
            // The command parameter serves as both the question text ("Do you really want to
            // <caption>?") and the dialog title; only an explicit No cancels.
            if (MessageBox.Show("您真的要" + caption + "吗？", caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            await MainViewModel.ReconnectAsync();
        }

        private bool DisconnectCommand_CanExecute(string caption)
        {
            // Comparing with true turns a null view model or timer into false, so Disconnect stays
            // disabled until the timer exists and is running.
            return MainViewModel?.ConnectTimer?.IsEnabled == true;    // 主窗口加载前定时器尚未创建
        }

        private async Task DisconnectCommand_Execute(string caption)
        {
            if (MessageBox.Show("您真的要" + caption + "吗？", caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // Runs only after the user confirms with Yes.
            await MainViewModel.DisconnectAsync();
        }
        #endregion
    }
}
