/*
 * Keeps the list of local and remote file pairs for one subject and offers commands that upload,
 * download, delete, move or rename, and set attributes of the files on either side. Each command
 * works on the selected pairs, or on the whole list when nothing is selected. Every command
 * follows the same path: it asks the user through a message box or dialog, sets IsBusy and turns
 * off subject editing, then walks the pairs in order, setting BusyText and the FileStatus of each
 * pair it touches, and restores the flags in a finally block. Remote requests go through App.Proxy
 * with parameters passed through HSSL.EncryptBM, and a FaultException can lead to a reconnect.
 * Command enabled states are re-evaluated whenever IsBusy, Count or a pair's error, status, path
 * or size changes. InitMainViewModel must run before any command, because every command reaches
 * subject editing through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using C_Client.ServerServiceReference;

namespace C_Client
{
    /// <summary>
    /// The base collection supplies the list commands (load, add, remove, move, refresh, revert).
    /// This subclass adds eight file commands and blocks the inherited commands while IsBusy is
    /// set.
    /// </summary>
    public class FilePairCollection : EditableCommandCollection<FilePairEntity>
    {
        /// <summary>
        /// 主界面视图模型
        /// </summary>
        MainViewModel _mainViewModel;

        /// <summary>
        /// This is null until InitMainViewModel runs. CanEditSubjects dereferences it, so any
        /// command run before that throws a NullReferenceException.
        /// </summary>
        public MainViewModel MainViewModel { get { return _mainViewModel; } }

        public void InitMainViewModel(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        /// <summary>
        /// The property can only be written. Each file command sets it to false before its loop and
        /// back to true in its finally block, so subject editing in the first file view model is
        /// locked for exactly the length of the operation.
        /// </summary>
        bool CanEditSubjects { set { MainViewModel.FS1ViewModel.CanEditSubjects = value; } }

        /// <summary>
        /// The proxy is read from App on every access, so each call uses whatever proxy App holds
        /// at that moment rather than one captured earlier.
        /// </summary>
        internal ServerServiceClient Proxy { get { return App.Proxy; } }

        bool _IsBusy;

        /// <summary>
        /// PropertyChanged is raised only when the value actually changes. The constructor's
        /// handler reacts to that event by re-evaluating command states, so setting this flag is
        /// what disables the commands while a file operation runs.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        /// <summary>
        /// Four events are wired here. Changes to the collection's own properties refresh the
        /// commands, collection changes keep per-item subscriptions in step, Cleared detaches the
        /// removed items, and AllLoaded starts reading file information.
        /// </summary>
        public FilePairCollection()
        {
            PropertyChanged += FilePairCollection_PropertyChanged;
            CollectionChanged += FilePairCollection_CollectionChanged;
            Cleared += FilePairCollection_Cleared;
            AllLoaded += FilePairCollection_AllLoaded;
        }

        /// <summary>
        /// An IsBusy change refreshes the inherited Load, Add, RemoveSelections and move commands
        /// as well as all eight file commands, because each of their checks tests IsBusy. A Count
        /// change refreshes only the file commands, whose checks return false when the collection
        /// is empty.
        /// </summary>
        private void FilePairCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsBusy))
            {
                ((RelayAsyncCommand<object>)LoadCommand).InvalidateCanExecute();
                ((RelayCommand<object>)AddCommand).InvalidateCanExecute();
                RemoveSelectionsCommand.InvalidateCanExecute();
                MoveForwardCommand.InvalidateCanExecute();
                MoveBackwardCommand.InvalidateCanExecute();

                LocalUploadCommand.InvalidateCanExecute();
                LocalDeleteCommand.InvalidateCanExecute();
                LocalMoveCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute();
                RemoteDownloadCommand.InvalidateCanExecute();
                RemoteDeleteCommand.InvalidateCanExecute();
                RemoteMoveCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(Count))
            {
                LocalUploadCommand.InvalidateCanExecute();
                LocalDeleteCommand.InvalidateCanExecute();
                LocalMoveCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute();
                RemoteDownloadCommand.InvalidateCanExecute();
                RemoteDeleteCommand.InvalidateCanExecute();
                RemoteMoveCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute(true);
            }
        }

        /// <summary>
        /// Each added pair is subscribed and each removed pair is unsubscribed. A replace carries
        /// both lists and is handled by the two branches together. As a result, only pairs
        /// currently in the collection can refresh the command states.
        /// </summary>
        private void FilePairCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (var item in e.NewItems)
                    ((FilePairEntity)item).PropertyChanged += FilePair_PropertyChanged;
            if (e.OldItems != null)
                foreach (var item in e.OldItems)
                    ((FilePairEntity)item).PropertyChanged -= FilePair_PropertyChanged;
        }

        /// <summary>
        /// Clearing reports the removed pairs in e.Content. Without detaching them here, those
        /// pairs would keep refreshing this collection's commands after they have left it.
        /// </summary>
        private void FilePairCollection_Cleared(object sender, SingleEventArgs<List<FilePairEntity>> e)
        {
            foreach (var item in e.Content)
                item.PropertyChanged -= FilePair_PropertyChanged;
        }

        /// <summary>
        /// Only the paths are stored, so after loading each pair reads its local and remote file
        /// sizes, attributes and times; the file commands are enabled by them.
        /// </summary>
        private async void FilePairCollection_AllLoaded(object sender, EventArgs e)
        {
            // Any exception ends the loop, so pairs after the failing one keep their previous file
            // information.
            try
            {
                // A copy is enumerated because each refresh awaits the proxy, and the live
                // collection may change during that wait.
                foreach (var filePair in new List<FilePairEntity>(this))
                    await filePair.RefreshFileInfoAsync(Proxy);
            }
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))        // 如果用户要求重连
                    await _mainViewModel.ReconnectAsync();
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "读取文件信息");
            }
        }

        /// <summary>
        /// Each pair property is mapped to the commands whose checks read it. HasError and
        /// FileStatus affect both groups; LocalPath and LocalFileSize affect only the local group;
        /// RemoteFileSize affects only the remote group. Other properties, such as attributes and
        /// times, refresh nothing.
        /// </summary>
        private void FilePair_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FilePairEntity.HasError) ||
                e.PropertyName == nameof(FilePairEntity.FileStatus))
            {
                LocalUploadCommand.InvalidateCanExecute();
                LocalDeleteCommand.InvalidateCanExecute();
                LocalMoveCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute();
                RemoteDownloadCommand.InvalidateCanExecute();
                RemoteDeleteCommand.InvalidateCanExecute();
                RemoteMoveCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(FilePairEntity.LocalPath))
            {
                LocalUploadCommand.InvalidateCanExecute();
                LocalDeleteCommand.InvalidateCanExecute();
                LocalMoveCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(FilePairEntity.RemoteFileSize))
            {
                RemoteDownloadCommand.InvalidateCanExecute();
                RemoteDeleteCommand.InvalidateCanExecute();
                RemoteMoveCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(FilePairEntity.LocalFileSize))
            {
                LocalUploadCommand.InvalidateCanExecute();
                LocalDeleteCommand.InvalidateCanExecute();
                LocalMoveCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute(true);
            }
        }

        /// <summary>
        /// The base command setup is extended with the eight file commands. Upload and the four
        /// remote commands are async. The other three local commands run synchronously on the
        /// calling thread.
        /// </summary>
        protected override void SetupCommands()
        {
            base.SetupCommands();
            LocalUploadCommand = new RelayAsyncCommand<IList>(LocalUploadCommand_Execute, LocalOperationCommands_CanExecute);
            LocalDeleteCommand = new RelayCommand<IList>(LocalDeleteCommand_Execute, LocalOperationCommands_CanExecute);
            LocalMoveCommand = new RelayCommand<IList>(LocalMoveCommand_Execute, LocalOperationCommands_CanExecute);
            LocalSetAttributesCommand = new RelayCommand<IList>(LocalSetAttributesCommand_Execute, LocalOperationCommands_CanExecute);
            RemoteDownloadCommand = new RelayAsyncCommand<IList>(RemoteDownloadCommand_Execute, RemoteOperationCommands_CanExecute);
            RemoteDeleteCommand = new RelayAsyncCommand<IList>(RemoteDeleteCommand_Execute, RemoteOperationCommands_CanExecute);
            RemoteMoveCommand = new RelayAsyncCommand<IList>(RemoteMoveCommand_Execute, RemoteOperationCommands_CanExecute);
            RemoteSetAttributesCommand = new RelayAsyncCommand<IList>(RemoteSetAttributesCommand_Execute, RemoteOperationCommands_CanExecute);

            // The three companion commands of each group are attached to that group's first
            // command. All four commands in a group use the same check:
            // LocalOperationCommands_CanExecute or RemoteOperationCommands_CanExecute.
            LocalUploadCommand.SameCommands = new ISameRelayCommand[]
            {
                LocalDeleteCommand,
                LocalMoveCommand,
                LocalSetAttributesCommand
            };
            RemoteDownloadCommand.SameCommands = new ISameRelayCommand[]
            {
                RemoteDeleteCommand,
                RemoteMoveCommand,
                RemoteSetAttributesCommand
            };
        }

        /// <summary>
        /// The command parameter is the list of selected items. An empty list means the whole
        /// collection, both in the Execute methods and in the two group checks.
        /// </summary>
        public RelayAsyncCommand<IList> LocalUploadCommand { get; private set; }

        public RelayCommand<IList> LocalDeleteCommand { get; private set; }

        public RelayCommand<IList> LocalMoveCommand { get; private set; }

        public RelayCommand<IList> LocalSetAttributesCommand { get; private set; }

        public RelayAsyncCommand<IList> RemoteDownloadCommand { get; private set; }

        public RelayAsyncCommand<IList> RemoteDeleteCommand { get; private set; }

        public RelayAsyncCommand<IList> RemoteMoveCommand { get; private set; }

        public RelayAsyncCommand<IList> RemoteSetAttributesCommand { get; private set; }

        /// <summary>
        /// 上传文件的异步命令
        /// </summary>
        /// <param name="selections">所选文件条目</param>
        private async Task LocalUploadCommand_Execute(IList selections)
        {
            // The prompt counts the selected pairs. Pairs without a local file are skipped later,
            // so fewer files may actually be uploaded than the prompt states.
            if (MessageBox.Show((selections.Count == 0 ? "即将上传本主题下的全部文件" : $"即将上传所选的{selections.Count}个文件") + "，确定继续？",
                "上传文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            IList filePairs = selections.Count == 0 ? this : selections;
            // The chained assignment sets the settings view model's IsTransferringFiles flag and
            // IsBusy together, and the finally block clears both together.
            IsBusy = MainViewModel.SettingsViewModel.IsTransferringFiles = true;
            BusyText = "正在上传文件";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                for (int i = 0; i != filePairs.Count; i++)
                {
                    // Substring(2, 4) keeps the four characters after the two-character prefix, so
                    // the text stays stable on every pass. 正在上传文件 gives 上传文件, and the third of
                    // five items shows 正在上传文件（3/5）.
                    BusyText = $"正在{BusyText.Substring(2, 4)}（{i + 1}/{filePairs.Count}）";
                    var filePair = (FilePairEntity)filePairs[i];
                    // Existence is checked on disk at this moment rather than through the cached
                    // LocalFileSize. A pair whose file has gone is skipped, and its status is left
                    // unchanged.
                    if (File.Exists(filePair.CompleteLocalPath))
                    {
                        filePair.FileStatus = EFileStatus.InProgress;
                        // UploadFileAsync returns one of three results. True means success. False
                        // means a failure for this pair only, and the loop continues. Null means
                        // an error that stops the whole batch.
                        switch (await filePair.UploadFileAsync(Proxy))
                        {
                            case true:
                                filePair.FileStatus = EFileStatus.Success;
                                break;
                            case false:
                                filePair.FileStatus = EFileStatus.Failed;
                                break;
                            // The return leaves the loop immediately. The remaining pairs are not
                            // tried and keep their statuses, while the finally block still clears
                            // the busy state and re-enables subject editing.
                            case null:
                                filePair.FileStatus = EFileStatus.Exception;
                                return;
                        }

                    }
                }
            }
            finally
            {
                IsBusy = MainViewModel.SettingsViewModel.IsTransferringFiles = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// 判断远端诸操作命令能否执行
        /// </summary>
        /// <param name="selections">所选文件条目</param>
        /// <returns></returns>
        private bool RemoteOperationCommands_CanExecute(IList selections)
        {
            // The command is disabled while busy or when the list is empty. Example with no
            // selection and three pairs, one without a remote file: the counter ends at 1, and 1 <
            // 3 enables the command. If none of the three has a remote file, 3 < 3 is false and
            // the command is disabled.
            if (IsBusy || Count == 0)
                return false;
            IList filePairs = selections == null || selections.Count == 0 ? this : selections;
            int noneRemoteFileEntryCounter = 0;
            foreach (FilePairEntity filePair in filePairs)
            {
                // A single target that has an error or is still in progress disables the command
                // for the whole target set, even if every other target is fine.
                if (filePair.HasError || filePair.FileStatus == EFileStatus.InProgress)
                    return false;
                // A null RemoteFileSize marks a pair as having no remote file. The command needs
                // at least one target that has one.
                if (filePair.RemoteFileSize == null)
                    noneRemoteFileEntryCounter++;
            }
            return noneRemoteFileEntryCounter < filePairs.Count;
        }

        /// <summary>
        /// This mirrors the remote check using LocalFileSize. The command is enabled only when the
        /// collection is not busy and not empty, no target has an error or is in progress, and at
        /// least one target has a local file.
        /// </summary>
        private bool LocalOperationCommands_CanExecute(IList selections)
        {
            if (IsBusy || Count == 0)
                return false;
            IList filePairs = selections == null || selections.Count == 0 ? this : selections;
            int noneFileEntryCounter = 0;
            foreach (FilePairEntity filePair in filePairs)
            {
                if (filePair.HasError || filePair.FileStatus == EFileStatus.InProgress)
                    return false;
                if (filePair.LocalFileSize == null)
                    noneFileEntryCounter++;
            }
            return noneFileEntryCounter < filePairs.Count;
        }

        /// <summary>
        /// 远程删除的异步命令。
        /// </summary>
        private async Task RemoteDeleteCommand_Execute(IList selections)
        {
            // The user confirms before any server call. Cancelling leaves every pair and flag
            // untouched.
            if (MessageBox.Show((selections.Count == 0 ? "即将删除本主题下的全部文件" : $"即将删除所选的{selections.Count}个文件") + "，确定继续？",
                "远程删除文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            IList deletingFiles = selections.Count == 0 ? this : selections;
            // Unlike upload and download, this command leaves the settings view model's
            // IsTransferringFiles flag alone.
            IsBusy = true;
            BusyText = "正在远程删除文件";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                for (int i = 0; i != deletingFiles.Count; i++)
                {
                    // Substring(2, 6) keeps 远程删除文件 from 正在远程删除文件, so each pass replaces the
                    // counter suffix instead of appending another one.
                    BusyText = $"正在{BusyText.Substring(2, 6)}（{i + 1}/{deletingFiles.Count}）";
                    var filePair = (FilePairEntity)deletingFiles[i];
                    // Every target is sent to the server, including pairs whose RemoteFileSize is
                    // already null.
                    filePair.FileStatus = EFileStatus.InProgress;
                    // The value stays null if the call throws. The finally block below turns that
                    // into the Exception status before the exception leaves the loop.
                    bool? existed = null;
                    try
                    {
                        var parm = HSSL.EncryptBM(new DeleteFileEntryBM
                        {
                            Remove_Delete = true,
                            FullPath = filePair.GetCompleteRemotePath()
                        });
                        existed = await Proxy.DeleteFileAsync(parm);        // 异步删除
                        // Any non-null answer clears the cached remote size, attributes and times.
                        // With RemoteFileSize null, the remote check then counts this pair as
                        // having no remote file.
                        if (existed != null)
                        {
                            filePair.RemoteFileSize = null;
                            filePair.RemoteAttributes = null;
                            filePair.RemoteCreationTime = null;
                            filePair.RemoteLastAccessTime = null;
                            filePair.RemoteLastWriteTime = null;
                        }
                    }
                    finally
                    {
                        // True maps to Success and false maps to Failed. Null, which means no
                        // answer or a call that threw, maps to Exception.
                        if (existed == true)
                            filePair.FileStatus = EFileStatus.Success;
                        else if (existed == false)
                            filePair.FileStatus = EFileStatus.Failed;
                        else
                            filePair.FileStatus = EFileStatus.Exception;
                    }
                }
            }
            catch (FaultException ex)
            {
                // A fault ends the whole batch. Pairs the loop has not reached keep their previous
                // status.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))        // 如果用户要求重连
                    await _mainViewModel.ReconnectAsync();                  // 重连服务端并尝试重新登录（登录受主界面视图模型的属性IsLogined控制）
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "远程删除文件");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// Each inherited check is narrowed by !IsBusy, so list editing is blocked while a file
        /// operation runs.
        /// </summary>
        public override bool LoadCommand_CanExecute(object parameter)
        {
            return !IsBusy && base.LoadCommand_CanExecute(parameter);
        }

        public override bool AddCommand_CanExecute(object parameter)
        {
            return !IsBusy && base.AddCommand_CanExecute(parameter);
        }

        public override bool RefreshSelectionsCommand_CanExecute(IList list)
        {
            return !IsBusy && base.RefreshSelectionsCommand_CanExecute(list);
        }

        public override bool RemoveSelectionsCommand_CanExecute(IList list)
        {
            return !IsBusy && base.RemoveSelectionsCommand_CanExecute(list);
        }

        public override bool RevertSelectionsCommand_CanExecute(IList list)
        {
            return !IsBusy && base.RevertSelectionsCommand_CanExecute(list);
        }

        protected override bool MoveForwardCommand_CanExecute(IList selections)
        {
            return !IsBusy && base.MoveForwardCommand_CanExecute(selections);
        }

        protected override bool MoveBackwardCommand_CanExecute(IList selections)
        {
            return !IsBusy && base.MoveBackwardCommand_CanExecute(selections);
        }

        /// <summary>
        /// 远程下载文件的异步命令。
        /// </summary>
        private async Task RemoteDownloadCommand_Execute(IList selections)
        {
            if (MessageBox.Show((selections.Count == 0 ? "即将下载本主题下的全部文件" : $"即将下载所选的{selections.Count}个文件") + "，确定继续？",
                "下载文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            // Nothing selected means every pair in this collection, walked by index in list order.
            IList filePairs = selections.Count == 0 ? this : selections;
            IsBusy = MainViewModel.SettingsViewModel.IsTransferringFiles = true;
            BusyText = "正在下载文件";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {

                for (int i = 0; i != filePairs.Count; i++)
                {
                    var filePair = (FilePairEntity)filePairs[i];
                    BusyText = $"正在{BusyText.Substring(2, 4)}（{i + 1}/{filePairs.Count}）";
                    // Pairs with no known remote file are skipped. This is judged by the cached
                    // RemoteFileSize, not by asking the server.
                    if (filePair.RemoteFileSize != null)
                    {
                        filePair.FileStatus = EFileStatus.InProgress;
                        // The result is read the same three ways as in upload. Null marks the pair
                        // as Exception and ends the batch.
                        switch (await filePair.DownloadFileAsync(Proxy))
                        {
                            case true:
                                filePair.FileStatus = EFileStatus.Success;
                                break;
                            case false:
                                filePair.FileStatus = EFileStatus.Failed;
                                break;
                            case null:
                                filePair.FileStatus = EFileStatus.Exception;
                                return;
                        }
                    }
                }
            }
            finally
            {
                IsBusy = MainViewModel.SettingsViewModel.IsTransferringFiles = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// 远程移动和重命名文件的异步命令
        /// </summary>
        private async Task RemoteMoveCommand_Execute(IList selections)
        {
            // The user enters a path template in a dialog. The template is validated, and then
            // each target is moved on the server in order. RemotePath is updated only after the
            // server reports success for that pair.
            App app = Application.Current as App;
            IList list = selections.Count == 0 ? this : selections;
            var inputDialog = new InputDialog
            {
                Owner = app.MainWindow,
                Width = 400,
                Title = "远程移动或重命名文件",
                Question = "请输入新的远端文件路径，文件名应包含后缀名；默认远端文件夹的占位符为“{0}”，多个条目以“{1}”占位符为序号；在“1”后补0可设置序号最小位数，如“{1:000}”为最小3位数字：",
                MinLength = 3,
                AcceptDefaultAnswer = false
            };
            // For a single pair, the current path is filled in with only the file title selected.
            // For example, RemotePath {0}\report.pdf selects report, starting at index 4 with
            // length 6.
            if (list.Count == 1)
            {
                var filePair = (FilePairEntity)list[0];
                var fileTitle = Path.GetFileNameWithoutExtension(filePair.RemotePath);
                var idx = filePair.RemotePath.IndexOf(fileTitle);
                inputDialog.Answer = filePair.RemotePath;
                inputDialog.SelectStart = idx;
                inputDialog.SelectLength = fileTitle.Length;
            }
            if (inputDialog.ShowDialog() != true)
                return;
            // The title is validated with {1: collapsed to {1, so a sequence format such as
            // {1:000} is checked as {1000} and its colon is not rejected. A non-empty result is
            // the error text shown to the user.
            string res = HFile.IsFileTitleValid(Path.GetFileNameWithoutExtension(inputDialog.Answer.Replace("{1:", "{1")), "文件标题");
            if (!string.IsNullOrEmpty(res))
            {
                MessageBox.Show(res, "远程移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Both flags are taken from the text as the user typed it, before the renumbering
            // below.
            bool useRelativePath = inputDialog.Answer.Contains("{0}");              // 是否使用相对路径
            bool useSeqNo = inputDialog.Answer.Contains("{1}") || inputDialog.Answer.Contains("{1:");   // 是否使用序号（用 {1} 或 {1:) 
            // Without a folder placeholder, the sequence number is the only format argument, so
            // {1} is renumbered to {0}. For example, photo_{1:000}.jpg becomes photo_{0:000}.jpg,
            // and item 2 formats to photo_002.jpg.
            if (!inputDialog.Answer.Contains("{0}"))
                inputDialog.Answer = inputDialog.Answer.Replace("{1}", "{0}").Replace("{1:", "{0:");
            // Several targets without a sequence number would all receive the same path, so the
            // batch is refused before any server call.
            if (list.Count > 1 && !useSeqNo)
            {
                MessageBox.Show("重命名多个文件时，名称应包含序号占位符！", "远程移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The check looks for a dot anywhere in the path, not only in the file name, so a dot
            // in a folder name also passes.
            if (!inputDialog.Answer.Contains(".") && MessageBox.Show("您没有输入文件后缀名，确定继续？", "远程移动或重命名文件",
                MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            IsBusy = true;

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                // The owning subject supplies DefaultRemoteFolderPath, which fills {0} and is also
                // used to turn the new path back into a relative form.
                var subject = Container as SubjectEntity;
                bool hasFailed = false;
                for (int i = 0; i != list.Count; ++i)
                {
                    BusyText = $"正在远程移动或重命名文件（{i + 1}/{list.Count}）";
                    var filePair = (FilePairEntity)list[i];
                    filePair.FileStatus = EFileStatus.InProgress;
                    var oldRemotePath = filePair.GetCompleteRemotePath();
                    string tNewRemotePath;
                    // Example with the answer {0}\img{1}.png, a default folder of D:\data and the
                    // third item: the path becomes D:\data\img3.png. When both placeholders are
                    // present, {1} keeps its number, so the folder is argument 0 and i + 1 is
                    // argument 1.
                    if (useRelativePath && useSeqNo)
                        tNewRemotePath = string.Format(inputDialog.Answer, subject.DefaultRemoteFolderPath, i + 1);
                    else if (useRelativePath)
                        tNewRemotePath = string.Format(inputDialog.Answer, subject.DefaultRemoteFolderPath);
                    else if (useSeqNo)
                        tNewRemotePath = string.Format(inputDialog.Answer, i + 1);
                    else
                        tNewRemotePath = inputDialog.Answer;
                    var parm = HSSL.EncryptBM(new Move_CopyBM
                    {
                        OldPath = oldRemotePath,
                        NewPath = tNewRemotePath
                    });
                    bool? success = null;
                    try
                    {
                        // A null result means the source file is missing, and ?? false counts it
                        // as a failure. The value stays null only when the call throws.
                        success = await Proxy.Move_CopyFileAsync(parm) ?? false;     // null：源文件不存在
                        if (success == true)
                        {
                            // The stored RemotePath replaces the default folder plus a backslash
                            // with {0}\. For example, D:\data\img3.png is saved as {0}\img3.png
                            // and keeps following the subject's folder. If there is no default
                            // folder, the full path is stored.
                            filePair.RemotePath = string.IsNullOrEmpty(subject.DefaultRemoteFolderPath) ? tNewRemotePath
                                : tNewRemotePath.Replace(subject.DefaultRemoteFolderPath + "\\", "{0}\\");
                            // The continue still runs the finally block, which marks the pair
                            // Success.
                            continue;
                        }
                        else
                            hasFailed = true;
                    }
                    finally
                    {
                        if (success == true)
                            filePair.FileStatus = EFileStatus.Success;
                        else if (success == false)
                            filePair.FileStatus = EFileStatus.Failed;
                        else
                            filePair.FileStatus = EFileStatus.Exception;
                    }
                }
                // This message is reached only if no exception ended the loop. The new paths exist
                // only in the collection's entities, hence the reminder to save.
                MessageBox.Show((!hasFailed ? "全部" : "部分") + "重命名完成，请记得保存！", "远程移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            catch (FaultException ex)
            {
                // Here the main view model is taken from the main window's DataContext instead of
                // the stored field.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))        // 如果用户要求重连
                    await (app.MainWindow.DataContext as MainViewModel).ReconnectAsync();   // 重连服务端并尝试重新登录（登录受主界面视图模型的属性IsLogined控制）
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "远程移动或重命名文件");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// 本地删除的操作命令
        /// </summary>
        private void LocalDeleteCommand_Execute(IList selections)
        {
            if (MessageBox.Show((selections.Count == 0 ? "即将删除本主题下的全部本地文件" : $"即将删除所选的{selections.Count}个本地文件") + "，确定继续？",
                "本地删除文件", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            // Nothing selected means every pair. Pairs without a local file are skipped inside the
            // loop.
            IList deletingFiles = selections.Count == 0 ? this : selections;
            IsBusy = true;
            BusyText = "正在本地删除文件";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                for (int i = 0; i != deletingFiles.Count; i++)
                {
                    // Substring(2, 6) keeps 本地删除文件 from 正在本地删除文件, so each pass replaces the
                    // counter suffix instead of growing the text.
                    BusyText = $"正在{BusyText.Substring(2, 6)}（{i + 1}/{deletingFiles.Count}）";
                    var filePair = (FilePairEntity)deletingFiles[i];
                    // Pairs without a cached local size are skipped, and their status is left
                    // unchanged.
                    if (filePair.LocalFileSize != null)
                    {
                        filePair.FileStatus = EFileStatus.InProgress;
                        string fullPath = filePair.CompleteLocalPath;
                        // The prefix is added only to the local copy passed to File.Delete. The
                        // pair's CompleteLocalPath is not changed.
                        if (fullPath.Length > FS2ViewModel.cMaxFilePathLength)      // 长度大于259，添加长路径归一化前缀
                            fullPath = FS2ViewModel.cVL_Prefix + fullPath;
                        try
                        {
                            File.Delete(fullPath);
                            // After a successful delete, the cached local size, attributes and
                            // times are cleared, so the local check stops counting this pair as
                            // having a file.
                            filePair.LocalFileSize = null;
                            filePair.LocalAttributes = null;
                            filePair.LocalCreationTime = null;
                            filePair.LocalLastAccessTime = null;
                            filePair.LocalLastWriteTime = null;
                            filePair.FileStatus = EFileStatus.Success;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Access denied fails only this pair, and the loop goes on. Any other
                            // exception marks the pair Exception and is rethrown to the outer
                            // catch, which ends the batch.
                            filePair.FileStatus = EFileStatus.Failed;
                        }
                        catch (Exception)
                        {
                            filePair.FileStatus = EFileStatus.Exception;
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "本地删除文件");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        private bool LocalSingleEntityCommand_CanExecute(FilePairEntity selection)
        {
            if (IsBusy || selection == null)
                return false;
            return !selection.HasError && selection.LocalFileSize != null;
        }

        /// <summary>
        /// 本地移动和重命名文件的操作命令
        /// </summary>
        private void LocalMoveCommand_Execute(IList selections)
        {
            // The target list and the placeholder rules match the remote move. Here {0} stands for
            // the subject's DefaultLocalFolderPath, and the answer is limited to 1 to 255
            // characters.
            IList list = selections.Count == 0 ? this : selections;
            App app = Application.Current as App;
            var inputDialog = new InputDialog
            {
                Owner = app.MainWindow,
                Width = 400,
                Title = "本地移动或重命名文件",
                Question = "请输入新的本地文件路径，文件名应包含后缀名；默认本地文件夹的占位符为“{0}”，多个条目以“{1}”占位符为序号；在“1”后补0可设置序号最小位数，如“{1:000}”为最小3位数字：",
                MinLength = 1,
                MaxLength = 255,
                AcceptDefaultAnswer = false
            };
            // A single pair gets its current LocalPath filled in with only the file title
            // selected.
            if (list.Count == 1)
            {
                var filePair = (FilePairEntity)list[0];
                var fileTitle = Path.GetFileNameWithoutExtension(filePair.LocalPath);
                var idx = filePair.LocalPath.IndexOf(fileTitle);
                inputDialog.Answer = filePair.LocalPath;
                inputDialog.SelectStart = idx;
                inputDialog.SelectLength = fileTitle.Length;
            }
            inputDialog.SetIcon("../icons/common/rename.png");  // 设置对话框的图标
            if (inputDialog.ShowDialog() != true)
                return;
            // The same title validation as the remote move, with {1: collapsed so a sequence
            // format passes the check.
            string res = HFile.IsFileTitleValid(Path.GetFileNameWithoutExtension(inputDialog.Answer.Replace("{1:", "{1")), "文件标题");
            if (!string.IsNullOrEmpty(res))
            {
                MessageBox.Show(res, "本地移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            bool useRelativePath = inputDialog.Answer.Contains("{0}");              // 是否使用相对路径
            bool useSeqNo = inputDialog.Answer.Contains("{1}") || inputDialog.Answer.Contains("{1:");   // 是否使用序号（用 {1} 或 {1:) 
            // Without {0}, the sequence placeholder becomes format argument 0, as in the remote
            // move.
            if (!inputDialog.Answer.Contains("{0}"))
                inputDialog.Answer = inputDialog.Answer.Replace("{1}", "{0}").Replace("{1:", "{0:");
            if (list.Count > 1 && !useSeqNo)
            {
                MessageBox.Show("重命名多个文件时，名称应包含序号占位符！", "本地移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (!inputDialog.Answer.Contains(".") && MessageBox.Show("您没有输入文件后缀名，确定继续？", "本地移动或重命名文件",
                MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                return;
            IsBusy = true;

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                var subject = Container as SubjectEntity;
                bool hasFailed = false;
                for (int i = 0; i != list.Count; ++i)
                {
                    var filePair = (FilePairEntity)list[i];
                    BusyText = $"正在本地移动或重命名文件（{i + 1}/{list.Count}）";
                    filePair.FileStatus = EFileStatus.InProgress;
                    string oldFullPath = filePair.CompleteLocalPath;
                    string tNewFullPath;
                    // Formatting follows the remote move, with DefaultLocalFolderPath as argument
                    // 0 and the 1-based item number as argument 1.
                    if (useRelativePath && useSeqNo)
                        tNewFullPath = string.Format(inputDialog.Answer, subject.DefaultLocalFolderPath, i + 1);
                    else if (useRelativePath)
                        tNewFullPath = string.Format(inputDialog.Answer, subject.DefaultLocalFolderPath);
                    else if (useSeqNo)
                        tNewFullPath = string.Format(inputDialog.Answer, i + 1);
                    else
                        tNewFullPath = inputDialog.Answer;
                    // Both paths get the prefix when either one is long, so File.Move receives the
                    // source and destination in the same form.
                    if (oldFullPath.Length > FS2ViewModel.cMaxFilePathLength || tNewFullPath.Length > FS2ViewModel.cMaxFilePathLength)      // 长度大于259，添加长路径归一化前缀
                    {
                        oldFullPath = FS2ViewModel.cVL_Prefix + oldFullPath;
                        tNewFullPath = FS2ViewModel.cVL_Prefix + tNewFullPath;
                    }
                    // The value stays null when File.Move throws anything other than
                    // UnauthorizedAccessException. The finally block then marks Exception, and the
                    // exception reaches the outer catch, ending the batch without the summary
                    // message.
                    bool? success = null;
                    try
                    {
                        try
                        {
                            File.Move(oldFullPath, tNewFullPath);
                            // Same folder-to-"{0}" mapping as remote rename. The long-path prefix
                            // is only for the move, so it is taken off before the path is stored.
                            if (tNewFullPath.StartsWith(FS2ViewModel.cVL_Prefix))
                                tNewFullPath = tNewFullPath.Substring(4);
                            filePair.LocalPath = string.IsNullOrEmpty(subject.DefaultLocalFolderPath) ? tNewFullPath
                                : tNewFullPath.Replace(subject.DefaultLocalFolderPath + "\\", "{0}\\");
                            success = true;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Access denied fails this pair, marks the summary as partial and
                            // moves on to the next pair.
                            success = false;
                            hasFailed = true;
                        }
                    }
                    finally
                    {
                        if (success == true)
                            filePair.FileStatus = EFileStatus.Success;
                        else if (success == false)
                            filePair.FileStatus = EFileStatus.Failed;
                        else
                            filePair.FileStatus = EFileStatus.Exception;
                    }
                }
                MessageBox.Show((!hasFailed ? "全部" : "部分") + "重命名完成，请记得保存！", "本地移动或重命名文件", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "本地移动或重命名文件");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// 本地设置文件属性的操作命令
        /// </summary>
        private void LocalSetAttributesCommand_Execute(IList selections)
        {
            // The dialog's three flags are applied to every target that has a local file. All
            // other attribute bits of each file are kept.
            IList list = selections.Count == 0 ? this : selections;
            var mw = (MainWindow)Application.Current.MainWindow;
            var dlg = new SetAttributesDlg
            {
                Owner = mw
            };
            // The dialog is filled in from the pair's cached local attributes only when exactly
            // one pair is targeted.
            if (list.Count == 1)
            {
                var filePair = list[0] as FilePairEntity;
                dlg.IsReadonly = filePair.LocalAttributes.Value.HasFlag(FileAttributes.ReadOnly);
                dlg.IsHidden = filePair.LocalAttributes.Value.HasFlag(FileAttributes.Hidden);
                dlg.IsArchive = filePair.LocalAttributes.Value.HasFlag(FileAttributes.Archive);
            }
            if (dlg.ShowDialog() != true)
                return;
            IsBusy = true;
            BusyText = "正在设置本地文件属性";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;

            try
            {
                for (int i = 0; i != list.Count; i++)
                {
                    BusyText = $"正在设置本地文件属性（{i + 1}/{list.Count}）";
                    var filePair = (FilePairEntity)list[i];
                    // A null LocalFileSize is treated as no local file, so the pair is skipped
                    // with its status unchanged.
                    if (filePair.LocalFileSize == null)     // 本地文件不存在
                        continue;
                    filePair.FileStatus = EFileStatus.InProgress;
                    try
                    {
                        // Each |= or &= on fInfo.Attributes reads the current attributes and
                        // writes them back, so up to three writes reach the file. A failure
                        // part-way leaves the earlier changes in place.
                        var fInfo = new FileInfo(filePair.CompleteLocalPath);
                        // Each dialog answer forces its flag on or off, whatever the file had
                        // before.
                        if (dlg.IsReadonly.Value)
                            fInfo.Attributes |= FileAttributes.ReadOnly;
                        else
                            fInfo.Attributes &= ~FileAttributes.ReadOnly;
                        if (dlg.IsHidden.Value)
                            fInfo.Attributes |= FileAttributes.Hidden;
                        else
                            fInfo.Attributes &= ~FileAttributes.Hidden;
                        if (dlg.IsArchive.Value)
                            fInfo.Attributes |= FileAttributes.Archive;
                        else
                            fInfo.Attributes &= ~FileAttributes.Archive;
                        // The cache is refreshed from FileInfo after the writes, so it reflects
                        // the file rather than the dialog alone.
                        filePair.LocalAttributes = fInfo.Attributes;
                        filePair.FileStatus = EFileStatus.Success;
                    }
                    catch (Exception)
                    {
                        // The pair is marked Exception and the exception is rethrown, so the outer
                        // catch logs it and the remaining pairs are not processed.
                        filePair.FileStatus = EFileStatus.Exception;
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "设置本地文件属性");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }

        /// <summary>
        /// 远程设置文件属性操作命令
        /// </summary>
        private async Task RemoteSetAttributesCommand_Execute(IList selections)
        {
            // This mirrors the local attribute command, but the new flags are sent to the server
            // instead of written to disk.
            IList list = selections.Count == 0 ? this : selections;
            var mw = (MainWindow)Application.Current.MainWindow;
            var dlg = new SetAttributesDlg
            {
                Owner = mw
            };
            // The dialog is filled in from the pair's cached remote attributes only when exactly
            // one pair is targeted.
            if (list.Count == 1)
            {
                var filePair = list[0] as FilePairEntity;
                dlg.IsReadonly = filePair.RemoteAttributes.Value.HasFlag(FileAttributes.ReadOnly);
                dlg.IsHidden = filePair.RemoteAttributes.Value.HasFlag(FileAttributes.Hidden);
                dlg.IsArchive = filePair.RemoteAttributes.Value.HasFlag(FileAttributes.Archive);
            }
            if (dlg.ShowDialog() != true)
                return;
            IsBusy = true;
            BusyText = "正在设置远端文件属性";

            //禁止修改数据库主题的分组，防止因缺少OSS数据导致无法远程下载
            CanEditSubjects = false;



            try
            {
                for (int i = 0; i != list.Count; i++)
                {
                    BusyText = $"正在设置远端文件属性（{i + 1}/{list.Count}）";
                    var filePair = list[i] as FilePairEntity;
                    // Here existence is judged by the cached RemoteAttributes, while the remote
                    // check uses RemoteFileSize.
                    if (filePair.RemoteAttributes == null)  // 远端文件不存在
                        continue;
                    filePair.FileStatus = EFileStatus.InProgress;
                    // The new flags are computed from the cached remote attributes, not read fresh
                    // from the server, and all three are sent in a single request.
                    var fileAttributes = filePair.RemoteAttributes.Value;
                    if (dlg.IsReadonly.Value)
                        fileAttributes |= FileAttributes.ReadOnly;
                    else
                        fileAttributes &= ~FileAttributes.ReadOnly;
                    if (dlg.IsHidden.Value)
                        fileAttributes |= FileAttributes.Hidden;
                    else
                        fileAttributes &= ~FileAttributes.Hidden;
                    if (dlg.IsArchive.Value)
                        fileAttributes |= FileAttributes.Archive;
                    else
                        fileAttributes &= ~FileAttributes.Archive;
                    var parm = HSSL.EncryptBM(new SetFileEntryAttributesBM
                    {
                        FullPath = filePair.GetCompleteRemotePath(),
                        Attributes = fileAttributes
                    });
                    try
                    {
                        // Any result of the call is not used here. Only a thrown exception counts
                        // as a failure.
                        await Proxy.SetFileEntryAttributesAsync(parm);
                        filePair.FileStatus = EFileStatus.Success;
                    }
                    catch (Exception)
                    {
                        filePair.FileStatus = EFileStatus.Exception;
                        throw;
                    }
                    // The cache is updated only after the call succeeds, because a failure leaves
                    // through the rethrow above.
                    filePair.RemoteAttributes = fileAttributes;
                }
            }
            catch (FaultException ex)
            {
                // A fault ends the batch. Pairs already sent keep their Success status and updated
                // cache.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))        // 如果用户要求重连
                    await (mw.DataContext as MainViewModel).ReconnectAsync();   // 重连服务端并尝试重新登录（登录受主界面视图模型的属性IsLogined控制）
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "设置远端文件属性");
            }
            finally
            {
                IsBusy = false;
                BusyText = null;

                CanEditSubjects = true;
            }
        }
    }
}
