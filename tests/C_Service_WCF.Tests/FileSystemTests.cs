using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using Xunit;

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// The file-system operations on a temporary folder, as the super admin, and the entry
    /// authorities that limit other users.
    /// </summary>
    public class FileSystemTests : IDisposable
    {
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "C_Service_FS_" + Guid.NewGuid().ToString("N"));

        public FileSystemTests()
        {
            ClientSession.ResetDatabase();
            Directory.CreateDirectory(Path.Combine(this._Root, "b_dir"));
            Directory.CreateDirectory(Path.Combine(this._Root, "a_dir", "deep"));
            File.WriteAllText(Path.Combine(this._Root, "a_dir", "deep", "needle.txt"), "x");
            File.WriteAllText(Path.Combine(this._Root, "z.txt"), "0123456789");
            File.WriteAllText(Path.Combine(this._Root, "c.log"), "log");
            File.WriteAllText(Path.Combine(this._Root, ".hidden"), "h");
        }

        public void Dispose()
        {
            Directory.Delete(this._Root, true);
        }

        private static ClientSession Admin()
        {
            ClientSession tSession = new ClientSession();
            tSession.Register("admin@a.com", "secret1");
            tSession.Login("admin@a.com", "secret1");
            return tSession;
        }

        private string P(params string[] parts) => Path.Combine(new[] { this._Root }.Concat(parts).ToArray());

        [Fact]
        public void CountAndListDirectory_ListDirectoriesThenFilesByNameAndPage()
        {
            ClientSession tSession = Admin();
            ListDirectoryBM tBM = new ListDirectoryBM { DirectoryPath = this._Root, ListType = EDirectoryListType.Directory | EDirectoryListType.File, StartIndex = 1, ListingNumber = 3 };

            int tCount = tSession.Service.CountDirectoryEntries(tSession.Encrypt(tBM));
            FileEntryDTO[] tPage = tSession.Decrypt<FileEntryDTO[]>(tSession.Service.ListDirectory(tSession.Encrypt(tBM)));
            tBM.ShowHiddenEntries = true;
            tBM.ListType = EDirectoryListType.File;
            int tFilesWithHidden = tSession.Service.CountDirectoryEntries(tSession.Encrypt(tBM));
            tBM.DirectoryPath = this.P("missing");

            Assert.Equal(4, tCount);
            Assert.Equal(new[] { "b_dir", "c.log", "z.txt" }, tPage.Select(x => x.Name));
            Assert.Null(tPage[0].Size);
            Assert.Equal(10, tPage[2].Size);
            Assert.Equal(3, tFilesWithHidden);
            Assert.Equal(-1, tSession.Service.CountDirectoryEntries(tSession.Encrypt(tBM)));
            Assert.Null(tSession.Service.ListDirectory(tSession.Encrypt(tBM)));
            Assert.Contains(tSession.Decrypt<DriveDTO[]>(tSession.Service.ListDrives(string.Empty)), x => this._Root.StartsWith(x.Name));
        }

        [Fact]
        public void UploadAndDownload_WriteAndReadBlocksAndCompareByMD5()
        {
            ClientSession tSession = Admin();
            string tPath = this.P("up.bin");

            tSession.Service.UploadFile(tSession.Encrypt(new UploadFileBM { FullPath = tPath, Create_Append = false }), new byte[] { 1, 2, 3 }).GetAwaiter().GetResult();
            tSession.Service.UploadFile(tSession.Encrypt(new UploadFileBM { FullPath = tPath, Create_Append = true }), new byte[] { 4, 5 }).GetAwaiter().GetResult();
            byte[] tBlock = tSession.Service.DownloadFile(tSession.Encrypt(new DownloadFileBM { FilePath = tPath, Offset = 1, Count = 10 })).GetAwaiter().GetResult();
            string tMD5 = tSession.Service.CalculateFileMD5(tSession.Encrypt(tPath)).GetAwaiter().GetResult();
            FileEntryDTO tAttributes = tSession.Decrypt<FileEntryDTO>(tSession.Service.GetFileAttributes(tSession.Encrypt(tPath)));

            Assert.Equal(new byte[] { 2, 3, 4, 5 }, tBlock);
            Assert.Equal(string.Concat(MD5.Create().ComputeHash(new byte[] { 1, 2, 3, 4, 5 }).Select(x => x.ToString("x2"))), tMD5);
            Assert.Equal(5, tAttributes.Size);
            Assert.Equal(5, tSession.Service.GetFileSize(tSession.Encrypt(tPath)));
            Assert.Equal(1 + 10 + 3 + 1 + 5, tSession.Service.GetDirectorySize(tSession.Encrypt(this._Root)));
            Assert.Null(tSession.Service.DownloadFile(tSession.Encrypt(new DownloadFileBM { FilePath = this.P("gone.bin"), Count = 1 })).GetAwaiter().GetResult());
            Assert.Null(tSession.Service.GetFileSize(tSession.Encrypt(this.P("gone.bin"))));
            Assert.Null(tSession.Service.GetFileAttributes(tSession.Encrypt(this.P("gone.bin"))));
        }

        [Fact]
        public void EditOperations_CreateRenameMoveCopyAndDelete()
        {
            ClientSession tSession = Admin();

            Assert.False(tSession.Service.CreateDirectory(tSession.Encrypt(this.P("new"))));
            Assert.True(tSession.Service.CreateDirectory(tSession.Encrypt(this.P("new"))));
            Assert.False(tSession.Service.CreateFile(tSession.Encrypt(this.P("new", "f.txt"))));
            Assert.True(tSession.Service.CreateFile(tSession.Encrypt(this.P("new", "f.txt"))));
            Assert.True(tSession.Service.RenameDirectory(tSession.Encrypt(new RenameDirectoryBM { FullPath = this.P("new"), NewName = "renamed" })));
            Assert.True(tSession.Service.Move_CopyFile(tSession.Encrypt(new Move_CopyBM { OldPath = this.P("z.txt"), NewPath = this.P("renamed", "z.txt"), Move_Copy = true })));
            Assert.Throws<FaultException<ExceptionDetail>>(() => tSession.Service.Move_CopyFile(tSession.Encrypt(new Move_CopyBM { OldPath = this.P("z.txt"), NewPath = this.P("renamed", "z.txt"), Move_Copy = false })));
            Assert.Null(tSession.Service.Move_CopyFile(tSession.Encrypt(new Move_CopyBM { OldPath = this.P("gone.txt"), NewPath = this.P("x.txt") })));
            Assert.True(tSession.Service.Move_CopyDirectory(tSession.Encrypt(new Move_CopyBM { OldPath = this.P("renamed"), NewPath = this.P("b_dir", "copy"), Move_Copy = true })));
            Assert.True(tSession.Service.Move_CopyDirectory(tSession.Encrypt(new Move_CopyBM { OldPath = this.P("renamed"), NewPath = this.P("moved"), Move_Copy = false })));

            Assert.True(File.Exists(this.P("b_dir", "copy", "z.txt")) && File.Exists(this.P("moved", "f.txt")) && File.Exists(this.P("z.txt")));
            Assert.False(Directory.Exists(this.P("renamed")));
            Assert.True(tSession.Service.CheckDirectoryExisted(tSession.Encrypt(this.P("moved"))));
            Assert.True(tSession.Service.DeleteFile(tSession.Encrypt(new DeleteFileEntryBM { FullPath = this.P("moved", "z.txt"), Remove_Delete = true })));
            Assert.False(tSession.Service.DeleteFile(tSession.Encrypt(new DeleteFileEntryBM { FullPath = this.P("moved", "z.txt"), Remove_Delete = true })));
            tSession.Service.DeleteDirectory(tSession.Encrypt(new DeleteFileEntryBM { FullPath = this.P("moved"), Remove_Delete = true }));
            Assert.False(tSession.Service.CheckDirectoryExisted(tSession.Encrypt(this.P("moved"))));
            Assert.False(tSession.Service.CheckFileExisted(tSession.Encrypt(this.P("moved", "f.txt"))));
        }

        [Fact]
        public void FindFileEntry_GoesOnAfterTheLastHitAndStaysInTheFolder()
        {
            ClientSession tSession = Admin();
            FindEntryBM tBM = new FindEntryBM { FindedDirectory = this.P("a_dir"), FindingContent = "NEE", FindingPosition = EFindingPosition.Start, FindFile = true, FindDirectory = true };

            FindEntryResult tFirst = tSession.Decrypt<FindEntryResult>(tSession.Service.FindFileEntry(tSession.Encrypt(tBM)));
            tBM.LastSubDirPath = Path.GetDirectoryName(tFirst.Path);
            tBM.LastEntryName = Path.GetFileName(tFirst.Path);
            FindEntryResult tNext = tSession.Decrypt<FindEntryResult>(tSession.Service.FindFileEntry(tSession.Encrypt(tBM)));
            tBM.CaseSensitive = true;
            tBM.LastSubDirPath = tBM.LastEntryName = null;
            FindEntryResult tCaseSensitive = tSession.Decrypt<FindEntryResult>(tSession.Service.FindFileEntry(tSession.Encrypt(tBM)));
            tBM.FindedDirectory = this.P("missing");

            Assert.Equal(this.P("a_dir", "deep", "needle.txt"), tFirst.Path);
            Assert.True(tFirst.Directory_File);
            Assert.Null(tNext.Path);
            Assert.Null(tCaseSensitive.Path);
            Assert.Null(tSession.Service.FindFileEntry(tSession.Encrypt(tBM)));
        }

        [Fact]
        public void EntryAuthorities_LimitWhatAnotherUserMayDo()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out ClientSession tUser);
            int tRootId = tAdmin.AddEntryAuthority(Path.GetPathRoot(this._Root), EAccessAuthority.None, null);
            int tParentId = tRootId;
            foreach (string tPart in this._Root.Substring(Path.GetPathRoot(this._Root).Length).Split(Path.DirectorySeparatorChar))
            {
                tParentId = tAdmin.AddEntryAuthority(tPart, EAccessAuthority.SingleEnter, tParentId);
            }
            tAdmin.AddEntryAuthority("a_dir", EAccessAuthority.SingleEnter | EAccessAuthority.CascadeEnter | EAccessAuthority.CascadeRead, tParentId);
            tUser.Login("user@a.com", "secret2");
            CountDirectoryEntriesBM tCount = new CountDirectoryEntriesBM { ListType = EDirectoryListType.Directory | EDirectoryListType.File };

            tCount.DirectoryPath = this.P("a_dir", "deep");
            int tCascadedEnter = tUser.Service.CountDirectoryEntries(tUser.Encrypt(tCount));
            tCount.DirectoryPath = this.P("b_dir");
            int tNoEnter = tUser.Service.CountDirectoryEntries(tUser.Encrypt(tCount));
            byte[] tCascadedRead = tUser.Service.DownloadFile(tUser.Encrypt(new DownloadFileBM { FilePath = this.P("a_dir", "deep", "needle.txt"), Count = 1 })).GetAwaiter().GetResult();
            byte[] tNoRead = tUser.Service.DownloadFile(tUser.Encrypt(new DownloadFileBM { FilePath = this.P("z.txt"), Count = 1 })).GetAwaiter().GetResult();
            FaultException tNoWrite = Assert.Throws<FaultException>(() => tUser.Service.UploadFile(tUser.Encrypt(new UploadFileBM { FullPath = this.P("a_dir", "u.bin") }), new byte[1]).GetAwaiter().GetResult());

            Assert.Equal(1, tCascadedEnter);
            Assert.Equal(-2, tNoEnter);
            Assert.Equal(new[] { (byte)'x' }, tCascadedRead);
            Assert.Empty(tNoRead);
            Assert.Equal("上传文件", tNoWrite.Code.Name);
            Assert.Null(tUser.Service.DeleteFile(tUser.Encrypt(new DeleteFileEntryBM { FullPath = this.P("z.txt"), Remove_Delete = true })));
            Assert.False(tUser.Service.Move_CopyFile(tUser.Encrypt(new Move_CopyBM { OldPath = this.P("z.txt"), NewPath = this.P("a_dir", "z.txt"), Move_Copy = true })));
            Assert.True(File.Exists(this.P("z.txt")));
        }

        [Fact]
        public void EntryAuthorities_OfABlacklistDenyWhatTheyName()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out ClientSession tUser, blacklist: true);
            int tParentId = tAdmin.AddEntryAuthority(Path.GetPathRoot(this._Root), EAccessAuthority.None, null);
            foreach (string tPart in this._Root.Substring(Path.GetPathRoot(this._Root).Length).Split(Path.DirectorySeparatorChar))
            {
                tParentId = tAdmin.AddEntryAuthority(tPart, EAccessAuthority.None, tParentId);
            }
            tAdmin.AddEntryAuthority("b_dir", EAccessAuthority.SingleEnter, tParentId);
            tUser.Login("user@a.com", "secret2");
            CountDirectoryEntriesBM tCount = new CountDirectoryEntriesBM { DirectoryPath = this.P("a_dir"), ListType = EDirectoryListType.Directory };

            int tNotNamed = tUser.Service.CountDirectoryEntries(tUser.Encrypt(tCount));
            tCount.DirectoryPath = this.P("b_dir");

            Assert.Equal(1, tNotNamed);
            Assert.Equal(-2, tUser.Service.CountDirectoryEntries(tUser.Encrypt(tCount)));
        }

        [Fact]
        public void StopFSOperation_LeavesTheNextOperationRunning()
        {
            ClientSession tSession = Admin();

            tSession.Service.StopFSOperation();

            Assert.Equal(1, tSession.Service.GetDirectorySize(tSession.Encrypt(this.P("a_dir"))));
        }
    }
}
