// Stand-in for the maker's CRUD library (Lorrenia.CRUD): what an update check reads from the
// product's download page.
namespace Lorrenia.CRUD
{
    public class ServerVersionDTO
    {
        /// <summary>A notice to show, or null.</summary>
        public string Notification { get; set; }
        public string NewestVersion { get; set; }
        public string LowestVersion { get; set; }
        /// <summary>Null when the product page is to be opened instead.</summary>
        public string DownloadURL { get; set; }
    }
}
