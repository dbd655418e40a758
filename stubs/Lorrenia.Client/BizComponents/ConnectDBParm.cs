// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: what
// HApp.StartupApplication needs to open or create the program's local database.
using System;

namespace Lorrenia.BizComponents
{
    public class ConnectDBParm
    {
        /// <summary>What the database is called in the dialogs, e.g. "客户端设置库".</summary>
        public string DBCaption { get; set; }
        /// <summary>File name of the empty database shipped with the program.</summary>
        public string RawDBName { get; set; }
        /// <summary>Folder of RawDBName.</summary>
        public string RawDBDirPath { get; set; }
        /// <summary>Extension of the user's database files, without the dot.</summary>
        public string DBPostfix { get; set; }
        /// <summary>File name offered for a new database.</summary>
        public string SuggestedFileName { get; set; }
        /// <summary>The product page, named when the shipped database is missing.</summary>
        public string ProductURL { get; set; }
        /// <summary>Connects to the database (path, password); false when it failed (it tells the user why).</summary>
        public Func<string, string, bool> ConnectDBFunc { get; set; }
    }
}
