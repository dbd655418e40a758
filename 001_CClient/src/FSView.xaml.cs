/*
 * Code-behind for a view that edits subjects and the files to upload for each subject. Folder and
 * file pickers write the chosen paths into the row entity bound to the clicked button. Open-folder
 * buttons open an existing folder in the shell, or warn that it does not exist. Grid selection
 * changes recolor path cells by whether each path exists. Each button handler finds its entity
 * through the button's DataContext, so it works only for buttons inside rows bound to
 * SubjectEntity or UploadingFileEntity.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Lorrenia.Windows.Controls;

namespace C_Client
{
    /// <summary>
    /// FSView.xaml 的交互逻辑
    /// </summary>
    public partial class FSView : UserControl
    {
        public FSView()
        {
            this.InitializeComponent();
        }
        SubjectCollection ViewModel { get; set; }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the view model load only once, even if the control is
            // loaded again after leaving and re-entering the visual tree.
            this.Loaded -= this.UserControl_Loaded;
            this.ViewModel = this.DataContext as SubjectCollection;
            // The returned task is not awaited, so loading continues while the view is already
            // shown.
            this.ViewModel.LoadAsync();
        }

        private void btnChooseDefaultSourceFolderPath_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            SubjectEntity entity = btn.DataContext as SubjectEntity;
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.ShowNewFolderButton = true;
            folderBrowser.Description = btn.ToolTip as string;
            // The dialog starts at the current default folder only while that folder exists.
            if (Directory.Exists(entity.DefaultSourceFolderPath)) folderBrowser.SelectedPath = entity.DefaultSourceFolderPath;

            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                entity.DefaultSourceFolderPath = folderBrowser.SelectedPath;
            }
        }
        private void btnOpenDefaultSourceFolderPath_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            SubjectEntity entity = btn.DataContext as SubjectEntity;
            string caption = btn.ToolTip as string;
            if (Directory.Exists(entity.DefaultSourceFolderPath))
            {
                System.Diagnostics.Process.Start(entity.DefaultSourceFolderPath);
            }
            else System.Windows.MessageBox.Show("目录不存在！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void btnSelectSourceFilePath_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            UploadingFileEntity entity = btn.DataContext as UploadingFileEntity;
            // An uploading file reaches its subject through two Container hops, the same route its
            // SourcePath and CompleteSourcePath members take.
            SubjectEntity subject = entity.Container.Container as SubjectEntity;
            System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();
            openFileDlg.Title = btn.ToolTip as string;
            openFileDlg.CheckFileExists = true;
            openFileDlg.Filter = "所有文件|*.*|配置文件|*.config|可执行文件|*.dll;*.exe";
            // Starts in the folder of the file's expanded path when that folder exists, else in
            // the subject's default source folder.
            if (!string.IsNullOrEmpty(entity.CompleteSourcePath))
            {
                string folder = System.IO.Path.GetDirectoryName(entity.CompleteSourcePath);
                if (Directory.Exists(folder)) openFileDlg.InitialDirectory = folder;
                else openFileDlg.InitialDirectory = subject.DefaultSourceFolderPath;
            }
            else openFileDlg.InitialDirectory = subject.DefaultSourceFolderPath;

            if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Assigning SourcePath lets the entity rewrite a path under the subject's default
                // folder into its {0} form; for example, C:\Src\bin\a.dll with default C:\Src
                // becomes {0}\bin\a.dll.
                entity.SourcePath = openFileDlg.FileName;
            }
        }
        private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            UploadingFileEntity entity = btn.DataContext as UploadingFileEntity;
            string caption = btn.ToolTip as string;
            // folder stays null for an empty path, and Directory.Exists(null) returns false, so
            // that case also shows the "directory does not exist" warning.
            string folder = string.IsNullOrEmpty(entity.CompleteSourcePath) ? null : System.IO.Path.GetDirectoryName(entity.CompleteSourcePath);
            if (Directory.Exists(folder))
            {
                System.Diagnostics.Process.Start(folder);
            }
            else System.Windows.MessageBox.Show("目录不存在！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
        private void dgSubjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Recolors the cells in column index 2 by whether each row's DefaultSourceFolderPath
            // exists, using the converter instance declared as a resource.
            DataGrid dg = sender as DataGrid;
            (this.FindResource("PathExistsOfFolderConverter") as PathExists2DataGridCellForegroundConverter)
                .UpdateForegroundOfDataGridCells(dg, 2, "DefaultSourceFolderPath");
        }

        private void dgUploadingFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            (this.FindResource("PathExistsOfFileConverter") as PathExists2DataGridCellForegroundConverter)
                .UpdateForegroundOfDataGridCells(dg, 2, "CompleteSourcePath");
        }

        private void wpUploadingFileCollection_Loaded(object sender, RoutedEventArgs e)
        {
            // When a subject's file panel appears, the upload and remote-delete commands of its
            // file collection are re-evaluated, with the flag false for upload and true for remote
            // delete.
            SubjectEntity entity = (sender as WrapPanel).DataContext as SubjectEntity;
            entity.UploadingFiles.UploadCommand.InvalidateCanExecute(on: false);
            entity.UploadingFiles.RemoteDeleteCommand.InvalidateCanExecute(on: true);
        }
    }
}
