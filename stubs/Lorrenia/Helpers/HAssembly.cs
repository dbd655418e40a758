// Stand-in for the maker's helper library (Lorrenia.Helpers): HAssembly reads the attributes of
// the program's assembly (the one that calls InitAttributes: C_Service_WCF on the server, C_Client
// on the client; under mono-service the entry assembly is mono-service.exe, so it is not used) and
// splits version numbers.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Lorrenia.Helpers
{
    public static class HAssembly
    {
        #region Public
        public static string Title { get; private set; }
        public static string Product { get; private set; }
        /// <summary>
        /// File version of the assembly, or its version, as "a.b.c.d".
        /// </summary>
        public static string Version { get; private set; }
        /// <summary>
        /// "x64" in a 64-bit process, else "x86".
        /// </summary>
        public static string BitBase { get; private set; }
        public static string Company { get; private set; }
        public static string Copyright { get; private set; }
        /// <summary>
        /// [assembly: AssemblyMetadata("CompanyEmail", …)], or empty.
        /// </summary>
        public static string CompanyEmail { get; private set; }
        /// <summary>
        /// [assembly: AssemblyMetadata("Website", …)], or empty.
        /// </summary>
        public static string Website { get; private set; }
        /// <summary>
        /// Folder the assembly was loaded from (its code base, not a shadow copy).
        /// </summary>
        public static string FolderPath { get; private set; }

        /// <summary>
        /// Reads the attributes of the calling assembly into the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitAttributes()
        {
            Assembly tAssembly = Assembly.GetCallingAssembly();
            Title = tAssembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? String.Empty;
            Product = tAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? String.Empty;
            Version = tAssembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? tAssembly.GetName().Version.ToString();
            BitBase = Environment.Is64BitProcess ? "x64" : "x86";
            Company = tAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? String.Empty;
            Copyright = tAssembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? String.Empty;
            AssemblyMetadataAttribute[] tMetadata = tAssembly.GetCustomAttributes<AssemblyMetadataAttribute>().ToArray();
            CompanyEmail = tMetadata.FirstOrDefault(a => a.Key == "CompanyEmail")?.Value ?? String.Empty;
            Website = tMetadata.FirstOrDefault(a => a.Key == "Website")?.Value ?? String.Empty;
            FolderPath = Path.GetDirectoryName(new Uri(tAssembly.CodeBase).LocalPath);
        }

        /// <summary>
        /// Splits a version at its last dot: "4.0.0.830" gives ("4.0.0", 830). Throws
        /// FormatException or OverflowException when the last part is not a number up to 65535.
        /// </summary>
        public static Tuple<string, ushort> SplitVersion(string version)
        {
            int tLastDot = version.LastIndexOf('.');
            string tHead = tLastDot < 0 ? String.Empty : version.Substring(0, tLastDot);
            return Tuple.Create(tHead, UInt16.Parse(version.Substring(tLastDot + 1)));
        }
        #endregion
    }
}
