// Stand-in for the maker's common library (namespace CommonLibrary): HBase64 turns Base64 text back into
// the UTF-8 text it encodes.
using System;
using System.Text;

namespace CommonLibrary
{
    public static class HBase64
    {
        /// <summary>
        /// The UTF-8 text that base64 encodes; throws FormatException for text that is not Base64.
        /// </summary>
        public static string DecodeBase64(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
