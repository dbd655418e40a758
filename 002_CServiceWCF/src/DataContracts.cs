/*
 * Data contracts carry drive, file-entry and lookup-result data across the service boundary.
 * DriveDTO and FileEntryDTO extend DiskEntryDTO, and explicit Order values fix the sequence of
 * members in the serialized form.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace C_Service_WCF
{
    [DataContract(Namespace = "http://dataservice.example/2024")]
    public class DriveDTO : DiskEntryDTO
    {
        [DataMember(Order = 2)]
        public string VolumeLabel;

        [DataMember(Order = 3)]
        public long TotalSize;

        [DataMember(Order = 4)]
        public long TotalFreeSpace;
    }

    [DataContract(Namespace = "http://dataservice.example/2024")]
    public class FileEntryDTO : DiskEntryDTO
    {
        [DataMember(Order = 2)]
        public FileAttributes Attributes;

        /// <summary>
        /// Nullable, so an entry can be sent with no size at all.
        /// </summary>
        [DataMember(Order = 3)]
        public long? Size;

        [DataMember(Order = 3)]
        public DateTime CreationTime;

        [DataMember(Order = 4)]
        public DateTime LastWriteTime;

        [DataMember(Order = 5)]
        public DateTime LastAccessTime;
    }

    [DataContract(Namespace = "http://dataservice.example/2024")]
    public class FindEntryResult
    {
        [DataMember(Order = 1)]
        public string Path;

        [DataMember(Order = 2)]
        public bool Directory_File;
    }
}
