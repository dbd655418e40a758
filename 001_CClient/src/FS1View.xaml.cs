/*
 * Code-behind for a WPF view that edits a grid of subjects, each holding a nested grid of
 * local/remote file pairs. Loading picks up the view model from DataContext, restores the saved
 * name-column width, and subscribes to theme switches, the subject add command and subject
 * selection changes; SaveSettings stores the width and drops the theme subscription. Button
 * handlers pick or open folders and files through Windows Forms dialogs, Explorer or the shell,
 * writing choices back into the bound SubjectEntity or FilePairEntity. Selection and load handlers
 * repaint path cells and re-query command availability, and add-command handlers move keyboard
 * focus into the new row.
 */
using System;
using System.IO;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using DateTime = System.DateTime;
using FileMode=System.IO.FileMode;
using Lorrenia.GUI;
using System.Windows.Input;
using MessageBox=System.Windows.MessageBox;
using Lorrenia.GUI.Dialogs;
using FolderBrowserDialog=System.Windows.Forms.FolderBrowserDialog;
using OpenFileDialog=System.Windows.Forms.OpenFileDialog;
using System.Windows.Media;
using MessageBoxButton=System.Windows.MessageBoxButton;
using MessageBoxImage=System.Windows.MessageBoxImage;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using Lorrenia.Helpers;
using Process=System.Diagnostics.Process;

namespace C_Client
{
    public partial class FS1View : UserControl
    {
        #region 属性
        /// <summary>
        /// Title of the tips dialog opened by btnOperatingIllustrations_Click.
        /// </summary>
        public const string cIllustrationCaption = "数据表格操作说明";

        /// <summary>
        /// Set once in UserControl_Loaded from DataContext; the event handlers rely on it.
        /// </summary>
        private FS1ViewModel ViewModel { get; set; }
        #endregion

        public FS1View()
        {
            InitializeComponent();
        }

        #region 事件处理

        #region UserControl
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when the control is re-attached to the visual tree;
            // unhooking here keeps the subscriptions below from being added twice.
            Loaded -= UserControl_Loaded;

            ViewModel=DataContext as FS1ViewModel;

            // 恢复列宽
            if (ProgramSettings.FS1NameColumnWidth != 0)
            {
                dgdSubjects.Columns[1].Width=ProgramSettings.FS1NameColumnWidth;
            }

            HTheme.SwitchedTheme+=HGUI_SwitchedTheme;
            ViewModel.AddCommand.Executed+=AddSubjectCommand_Executed;
            ViewModel.SelectionChanged+=SubjectCollection_SelectionChanged;
        }

        /// <summary>
        /// Must be called from outside before the view is discarded: it stores column 1's rendered
        /// width as a float and unhooks the static theme event so the handler no longer fires on
        /// this view.
        /// </summary>
        public void SaveSettings()
        {
            // 保存列宽
            ProgramSettings.FS1NameColumnWidth=(float)dgdSubjects.Columns[1].ActualWidth;

            HTheme.SwitchedTheme-=HGUI_SwitchedTheme;
        }

        /// <summary>
        /// The sender is the newly applied theme dictionary, so its TextBrush is passed to the
        /// converter to repaint the column 2 cells, which depend on DefaultLocalFolderPath, and
        /// HaveAnyErrors is re-raised so bindings on it are re-read.
        /// </summary>
        private void HGUI_SwitchedTheme(object sender, EventArgs e)
        {
            var appTheme=(ResourceDictionary)sender;

            // The Resources indexer looks only in this control's own dictionary, unlike
            // FindResource in dgdSubjects_SelectionChanged, which also searches ancestors.
            var converter=Resources["PathExistsOfFolderConverter"] as PathExists2DataGridCellForegroundConverter;
            var blackBrush=(SolidColorBrush)appTheme["TextBrush"];
            converter.UpdateForegroundOfDataGridCells(dgdSubjects,2,"DefaultLocalFolderPath",blackBrush);

            ViewModel.OnPropertyChanged("HaveAnyErrors");
        }
        #endregion

        #region Subject
        private void btnChooseDefaultLocalFolderPath_Click(object sender, RoutedEventArgs e)
        {
            Button chooseFolderPathButton=sender as Button;
            // The button sits inside a subject row, so its DataContext is that row's
            // SubjectEntity.
            var subject=chooseFolderPathButton.DataContext as SubjectEntity;
            var folderDialog=new FolderBrowserDialog();
            folderDialog.ShowNewFolderButton=true;
            folderDialog.Description=(string)chooseFolderPathButton.ToolTip;
        
            // The dialog starts at the current folder only when that folder still exists;
            // otherwise it opens at its default location.
            if(Directory.Exists(subject.DefaultLocalFolderPath))
            {
                folderDialog.SelectedPath=subject.DefaultLocalFolderPath;
            }

            // Cancelling leaves DefaultLocalFolderPath unchanged.
            if(folderDialog.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                subject.DefaultLocalFolderPath=folderDialog.SelectedPath;
            }
        }

        private void btnOpenDefaultLocalFolderPath_Click(object sender, RoutedEventArgs e)
        {
            Button openFolderButton=sender as Button;
            var subject=openFolderButton.DataContext as SubjectEntity;
            string caption=(string)openFolderButton.ToolTip;

            if(Directory.Exists(subject.DefaultLocalFolderPath))
            {
                // The folder path is handed to Process.Start, which opens it through the shell.
                Process.Start(subject.DefaultLocalFolderPath);
            }
            else
            {
                MessageBox.Show("文件夹不存在！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
            }
        }
        #endregion

        #region FilePair
        private void btnSelectLocalFilePath_Click(object sender, RoutedEventArgs e)
        {
            Button selectPathButton=sender as Button;
            FilePairEntity pair=selectPathButton.DataContext as FilePairEntity;
            // The pair's Container is its collection, whose Container is the owning subject; its
            // default folder and FilePairs list are used below.
            var subject=pair.Container.Container as SubjectEntity;
            string caption=(string)selectPathButton.ToolTip;

            var fileDialog=new OpenFileDialog();
            fileDialog.Title=(string)selectPathButton.ToolTip;
            fileDialog.CheckFileExists=true;
            fileDialog.Filter=@"所有文件|*.*|配置文件|*.config|日志文件|*.log|可执行文件|*.dll;*.exe";

            // Initial folder: the folder of the current file if it exists, otherwise the subject's
            // default local folder, also used when no local path is set.
            if(!string.IsNullOrEmpty(pair.CompleteLocalPath))
            {
                string currFolderPath=Path.GetDirectoryName(pair.CompleteLocalPath);
                if(Directory.Exists(currFolderPath))
                {
                    fileDialog.InitialDirectory=currFolderPath;
                }
                else
                {
                    fileDialog.InitialDirectory=subject.DefaultLocalFolderPath;
                }
            }
            else
            {
                fileDialog.InitialDirectory=subject.DefaultLocalFolderPath;
            }

            if(fileDialog.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                // Kept for rolling back on a duplicate and for the remote-name rule further down.
                string oldLocalPath=pair.LocalPath;
                pair.LocalPath=fileDialog.FileName;
                try
                {
                    // The size is read by opening the file; if that fails the message is shown but
                    // the new LocalPath stays and the duplicate check still runs.
                    using(var fs=File.OpenRead(fileDialog.FileName))
                    {
                        pair.LocalFileSize=fs.Length;
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message,caption,MessageBoxButton.OK,MessageBoxImage.Exclamation);
                }

                // The duplicate check runs after LocalPath and LocalFileSize are already assigned.
                // On a clash LocalPath is rolled back, and setting it reads the old file's size and
                // attributes again.
                foreach(var otherPair in subject.FilePairs)
                {
                    // Paths are compared with string equality, so the same file written in
                    // different letter case is not treated as a duplicate.
                    if(otherPair!=pair&&otherPair.LocalPath==pair.LocalPath)
                    {
                        MessageBox.Show("已有相同路径的文件项！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
                        pair.LocalPath=oldLocalPath;
                        return;
                    }
                }

                // RemotePath is filled in only when the subject has a default remote folder and
                // the current RemotePath is empty, the bare "{0}\\" prefix, or still carries the
                // old local file's name. Example: old local "C:\a\app.config", remote
                // "{0}\app.config", new local "D:\b\web.config" gives remote "{0}\web.config"; a
                // remote name chosen by hand is left alone.
                if(!string.IsNullOrEmpty(subject.DefaultRemoteFolderPath))
                {
                    if(string.IsNullOrEmpty(pair.RemotePath)||pair.RemotePath=="{0}\\"||(!string.IsNullOrEmpty(oldLocalPath)&&Path.GetFileName(oldLocalPath)==Path.GetFileName(pair.RemotePath)))
                    {
                        pair.RemotePath="{0}\\"+Path.GetFileName(pair.LocalPath);
                    }
                }
            }
        }

        private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            Button openFolderButton=sender as Button;
            var pair=openFolderButton.DataContext as FilePairEntity;
            string caption=(string)openFolderButton.ToolTip;

            string folderPath=Path.GetDirectoryName(pair.CompleteLocalPath);
            // If the file exists, Explorer opens with it selected; the path is quoted so spaces
            // survive the /select argument.
            if(File.Exists(pair.CompleteLocalPath))
            {
                Process.Start("explorer.exe","/select," + $"\"{pair.CompleteLocalPath}\"");
            }
            else if(Directory.Exists(folderPath))
            {
                // If only the containing folder exists, it is opened without a selection.
                Process.Start(folderPath);
            }
            else
            {
                MessageBox.Show("文件夹不存在！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
            }
        }
        #endregion

        /// <summary>
        /// Switching subjects repaints the column 2 cells with the current theme brush and
        /// re-queries the subject move commands; ItemsSource is cast directly to FS1ViewModel here.
        /// </summary>
        private void dgdSubjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dgdSubjects=sender as DataGrid;

            var converter=FindResource("PathExistsOfFolderConverter") as PathExists2DataGridCellForegroundConverter;
            var blackBrush=(SolidColorBrush)HTheme.AppTheme["TextBrush"];
            converter.UpdateForegroundOfDataGridCells(dgdSubjects,2,"DefaultLocalFolderPath",blackBrush);

            var fs1=dgdSubjects.ItemsSource as FS1ViewModel;
            fs1.MoveForwardCommand.InvalidateCanExecute(false);
            fs1.MoveBackwardCommand.InvalidateCanExecute(true);
        }

        /// <summary>
        /// Runs when a subject's file-pair panel loads; only the last of these calls passes true.
        /// </summary>
        private void wpFilePairCollection_Loaded(object sender, RoutedEventArgs e)
        {
            var subject=(sender as WrapPanel).DataContext as SubjectEntity;
            subject.FilePairs.LocalUploadCommand.InvalidateCanExecute(false);
            subject.FilePairs.LocalDeleteCommand.InvalidateCanExecute(false);
            subject.FilePairs.LocalMoveCommand.InvalidateCanExecute(false);
            subject.FilePairs.LocalSetAttributesCommand.InvalidateCanExecute(false);
            subject.FilePairs.RemoteDownloadCommand.InvalidateCanExecute(false);
            subject.FilePairs.RemoteDeleteCommand.InvalidateCanExecute(false);
            subject.FilePairs.RemoteMoveCommand.InvalidateCanExecute(false);
            subject.FilePairs.RemoteSetAttributesCommand.InvalidateCanExecute(true);
        }

        private void dgdFilePairs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var filePairCollection=(sender as DataGrid).ItemsSource as FilePairCollection;
            // A nested grid whose ItemsSource is not a FilePairCollection is ignored.
            if(filePairCollection==null) return;

            filePairCollection.MoveForwardCommand.InvalidateCanExecute(false);
            filePairCollection.MoveBackwardCommand.InvalidateCanExecute(false);
            filePairCollection.LocalUploadCommand.InvalidateCanExecute(false);
            filePairCollection.LocalDeleteCommand.InvalidateCanExecute(false);
            filePairCollection.LocalMoveCommand.InvalidateCanExecute(false);
            filePairCollection.LocalSetAttributesCommand.InvalidateCanExecute(false);
            filePairCollection.RemoteDownloadCommand.InvalidateCanExecute(false);
            filePairCollection.RemoteDeleteCommand.InvalidateCanExecute(false);
            filePairCollection.RemoteMoveCommand.InvalidateCanExecute(false);
            filePairCollection.RemoteSetAttributesCommand.InvalidateCanExecute(true);

            // SelectionChanged bubbles, so without this the change in a nested file-pair grid
            // would also reach dgdSubjects_SelectionChanged.
            e.Handled=true;
        }

        private void btnOperatingIllustrations_Click(object sender, RoutedEventArgs e)
        {
            // Owned by the main window so the dialog stays in front of it; OperationTips supplies
            // the lines.
            var dlg=new TipsDialog(App.Current.MainWindow,cIllustrationCaption,OperationTips);
            dlg.ShowDialog();
        }

        private void AddSubjectCommand_Executed(object sender, SingleEventArgs<object> e)
        {
            // After a subject is added, focus moves to column 1 of the new row.
            HDataGrid.FocusNewRowCell<SubjectEntity>(dgdSubjects,1);
        }

        private void SubjectCollection_SelectionChanged(object sender, DupleEventArgs<SubjectEntity, SubjectEntity> e)
        {
            // The handler is moved from First to Second so it stays attached to one subject's
            // AddCommand at a time and is not run by an unselected subject.
            if(e.First!=null)
            {
                e.First.FilePairs.AddCommand.Executed-=AddFilePairCommand_Executed;
            }

            if(e.Second!=null)
            {
                e.Second.FilePairs.AddCommand.Executed+=AddFilePairCommand_Executed;
            }
        }

        private void AddFilePairCommand_Executed(object sender, SingleEventArgs<object> e)
        {
            // The row container can be null when the row has not been generated, for example when
            // it is virtualized; in that case, or when no nested grid is found, focus is not
            // moved.
            var row=dgdSubjects.ItemContainerGenerator.ContainerFromItem(dgdSubjects.SelectedItem) as DataGridRow;
            if(row==null) return;

            var dgdFilePair=HVisualTree.GetChildByName<DataGrid>(row,"dgdFilePairs");
            if(dgdFilePair==null) return;

            // Column 2 of the new file pair row receives focus.
            HDataGrid.FocusNewRowCell<FilePairEntity>(dgdFilePair,2);
        }

        /// <summary>
        /// Double-clicking a size cell opens that file; clicks on any other element return at once.
        /// </summary>
        private void dgdFilePairs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var textBlock=e.OriginalSource as TextBlock;

            if(textBlock==null) return;

            string location;
            if(textBlock.Name=="txbLocalFileSize")
            {
                location="本地";
            }
            else if(textBlock.Name=="txbRemoteFileSize")
            {
                if(App.Proxy.Endpoint.Address.Uri.Host!="localhost"&&App.Proxy.Endpoint.Address.Uri.Host!="127.0.0.1") return;
                location="远端";
            }
            else
            {
                return;
            }

            string caption="打开"+location+"文件";
            var filePair=(FilePairEntity)textBlock.DataContext;

            if(textBlock.Name=="txbLocalFileSize")
            {
                // A null size means no file was found on that side, so there is nothing to open.
                if(filePair.LocalFileSize==null)
                {
                    MessageBox.Show(location+"文件不存在，不能打开！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                if(filePair.RemoteFileSize==null)
                {
                    MessageBox.Show(location+"文件不存在，不能打开！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
                    return;
                }
            }

            // A pair with validation errors is not opened until it is corrected.
            if(filePair.HasError)
            {
                MessageBox.Show("文件有错，请先改正！",caption,MessageBoxButton.OK,MessageBoxImage.Warning);
                return;
            }

            try
            {
                string sFilePath;
                if(textBlock.Name=="txbLocalFileSize")
                {
                    sFilePath=filePair.CompleteLocalPath;
                }
                else
                {
                    sFilePath=filePair.GetCompleteRemotePath();
                }

                // Paths longer than FS2ViewModel.cMaxFilePathLength are rejected by throwing, so
                // the message goes through the same catch and display path as a Process.Start
                // failure.
                if(sFilePath.Length>FS2ViewModel.cMaxFilePathLength)
                {
                    throw new ArgumentOutOfRangeException(null,string.Format("{0}文件路径超过{1}个字符，无法打开！",location,FS2ViewModel.cMaxFilePathLength));
                }

                Process.Start(sFilePath);
            }
            catch(Exception ex)
            {
                // Every failure, including the length check, is reported through
                // HException.ShowInnestException with the caption built above.
                HException.ShowInnestException(ex,caption,MessageBoxImage.Warning);
            }
        }
        #endregion
        #region 辅助代码

        /// <summary>
        /// Keyboard and mouse hints for the data grids, shown in order by the tips dialog.
        /// </summary>
        public static string[] OperationTips {get;}=new[]
        {
            "1. [Tab]：切换到下一单元格",
            "2. [Shift + Tab]：切换到上一单元格",
            "3. [F2]或双击：进入单元格编辑状态；",
            "4. [Ctrl + Enter]或切换单元格：提交单元格编辑；",
            "5. [Enter]：提交行编辑；",
            "6. [Esc]：取消单元格编辑和行编辑；",
            "7. 点击表格左上角的小条块：全选表格；",
            "8. 点击每行最左侧的小条块：选中该行，此时小条块高亮；",
            "9. 单元格红框表示错误，鼠标悬浮其上可见错误提示。",
            "10. 所有ID列内部都藏有序号，鼠标停留在单元格上可以看见；点击ID列头排序时是按顺序号排列的。",
        };
        #endregion
    }
}
