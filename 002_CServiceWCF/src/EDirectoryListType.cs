/*
 * Flags selecting directories, files, or both together (value 3) in a listing.
 */
namespace C_Service_WCF
{
    [System.Flags()]
    public enum EDirectoryListType : byte
    {
        Directory = 1,
        File = 2,
    }
}
