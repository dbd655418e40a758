/*
 * Declares the WCF request contracts for the file-system service: uploading, downloading,
 * attribute changes, renaming drives and directories, moving or copying, counting, listing,
 * finding and deleting entries. Each is a plain data-contract class whose Order values fix the
 * member sequence on the wire. Most override ToString to print their members as "Name=value" pairs
 * separated by semicolons. ListDirectoryBM extends CountDirectoryEntriesBM with paging members, so
 * both share the directory, hidden-entry and list-type members.
 */
using System.IO;
using System.Runtime.Serialization;

namespace C_Service_WCF
{
    #region 数据契约定义表
    /// <summary>
    /// 上传文件 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class UploadFileBM
    {
        /// <summary>
        /// No Name is set on these members, so each field name is also its wire name; renaming
        /// FullPath changes the contract the client has to match.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FullPath;

        /// <summary>
        /// Create文件覆盖原来的文件 OR Append附加比原来长的新内容
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public bool Create_Append;

        public override string ToString()
        {
            // Example: FullPath C:\a.txt with Create_Append true prints as "FullPath=C:\a.txt;
            // Create_Append=True".
            return $"FullPath={this.FullPath}; Create_Append={this.Create_Append}";
        }
    }

    /// <summary>
    /// 设置文件条目特性 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SetFileEntryAttributesBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FullPath;

        /// <summary>
        /// FileAttributes is a flags enum, so a combination such as Hidden | ReadOnly travels as
        /// one value and prints as "ReadOnly, Hidden" in ToString.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public FileAttributes Attributes;

        public override string ToString()
        {
            return $"FullPath={this.FullPath}; Attributes={this.Attributes}";
        }
    }

    /// <summary>
    /// 下载文件 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DownloadFileBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FilePath;

        /// <summary>
        /// Offset is a long, so it can hold positions beyond the int range, while Count is an int.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public long Offset;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public int Count;

        public override string ToString()
        {
            // Example: "FilePath=C:\a.bin; Offset=4096; Count=1024".
            return $"FilePath={this.FilePath}; Offset={this.Offset}; Count={this.Count}";
        }
    }

    /// <summary>
    /// 重命名磁盘 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class RenameDriveBM
    {
        /// <summary>
        /// Holds a drive name such as "C:", without a trailing backslash, which differs from the
        /// "C:\" form used by DiskEntryDTO.Name.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string Name; //"C:"

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string NewLabel;
    }

    /// <summary>
    /// 重命名目录 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class RenameDirectoryBM
    {
        /// <summary>
        /// "C:\Temp"
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FullPath;

        /// <summary>
        /// Carries only the new name, separate from the full path it applies to.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string NewName;
    }

    /// <summary>
    /// 移动/复制文件或目录 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class Move_CopyBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string OldPath;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string NewPath;

        /// <summary>
        /// Move移动 OR Copy复制。如果文件/目录存在，则会引发错误
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public bool Move_Copy;

        public override string ToString()
        {
            // Example: OldPath C:\a, NewPath D:\a and Move_Copy false print as "OldPath=C:\a;
            // NewPath=D:\a; Move_Copy=False".
            return $"OldPath={this.OldPath}; NewPath={this.NewPath}; Move_Copy={this.Move_Copy}";
        }
    }

    /// <summary>
    /// 统计目录条目数 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class CountDirectoryEntriesBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string DirectoryPath;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public bool ShowHiddenEntries;

        /// <summary>
        /// 是否只列出指定类型的条目
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public EDirectoryListType ListType;

        /// <summary>
        /// The enum prints by member name; a value with no named member prints as its number.
        /// </summary>
        public override string ToString()
        {
            return $"DirectoryPath={this.DirectoryPath}; ShowHiddenEntries={this.ShowHiddenEntries}; ListType={this.ListType}";
        }
    }

    /// <summary>
    /// 列出目录条目 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ListDirectoryBM : CountDirectoryEntriesBM
    {
        /// <summary>
        /// 起始索引和后续参数一起提供服务端分页
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 4)]
        public int StartIndex;

        /// <summary>
        /// 限制服务端加载的条目
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 5)]
        public int ListingNumber;

        /// <summary>
        /// Orders 4 and 5 continue from the base class's 1 to 3, and DataContractSerializer writes
        /// base members before derived ones. The text is the base output followed by, for example,
        /// "; StartIndex=100; ListingNumber=50".
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}; StartIndex={this.StartIndex}; ListingNumber={this.ListingNumber}";
        }
    }

    /// <summary>
    /// 查找条目 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class FindEntryBM
    {
        /// <summary>
        /// Takes a directory path, either a folder such as "C:\Windows" or a drive root such as
        /// "D:\".
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FindedDirectory; //"C:\Windows" "D:\"

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string FindingContent;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public EFindingPosition FindingPosition;

        /// <summary>
        /// 大小写敏感
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 4)]
        public bool CaseSensitive;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 5)]
        public bool FindFile;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 6)]
        public bool FindDirectory;

        /// <summary>
        /// 包含[D]Hidden &amp; System属性的文件或文件夹
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 7)]
        public bool FindHiddenItems;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 8)]
        public string LastSubDirPath;//查询最后的子目录

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 9)]
        public string LastEntryName;//查询最后的文件条目

        /// <summary>
        /// Prints every member except FindingPosition, in declaration order, split across three
        /// interpolated strings that are concatenated into one line.
        /// </summary>
        public override string ToString()
        {
            return $"FindedDirectory={FindedDirectory}; FindingContent={FindingContent}; CaseSensitive={CaseSensitive}; " +
                $"FindFile={FindFile}; FindDirectory={FindDirectory}; FindHiddenItems={FindHiddenItems}; " +
                $"LastSubDirPath={LastSubDirPath}; LastEntryName={LastEntryName}";
        }
    }

    /// <summary>
    /// 删除文件条目 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DeleteFileEntryBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string FullPath;

        /// <summary>
        /// Remove 移动到回收站OR Delete 永久删除
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public bool Remove_Delete;

        public override string ToString()
        {
            // Example: "FullPath=C:\Temp\old.log; Remove_Delete=True".
            return $"FullPath={this.FullPath}; Remove_Delete={this.Remove_Delete}";
        }
    }
    #endregion
}
