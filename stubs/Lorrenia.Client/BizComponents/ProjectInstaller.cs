// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: the base of
// a program's installer. Before installing it checks that the SQL Server Compact 4.0 engine is
// there when the program needs it; installing writes the program's registry key
// (HKLM\<RegistrySubKeyPath>: Title, Version, InstallPath), uninstalling and rolling back remove it.
using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.Data.Common;
using System.IO;
using Lorrenia.Helpers;
using Microsoft.Win32;

namespace Lorrenia.BizComponents
{
    public abstract class ProjectInstaller : Installer
    {
        #region Private
        private const string cSQLCompactProvider = "System.Data.SqlServerCe.4.0";

        private string InstallPath
        {
            get
            {
                string tAssemblyPath = this.Context?.Parameters["assemblypath"];
                return string.IsNullOrEmpty(tAssemblyPath) ? HAssembly.FolderPath : Path.GetDirectoryName(tAssemblyPath);
            }
        }

        /// <summary>
        /// The engine is beside the program or registered as an ADO.NET provider.
        /// </summary>
        private bool IsSQLCompactAvailable()
        {
            if (this.InstallPath != null && File.Exists(Path.Combine(this.InstallPath, "System.Data.SqlServerCe.dll")))
            {
                return true;
            }
            try
            {
                DbProviderFactories.GetFactory(cSQLCompactProvider);
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is ConfigurationException)
            {
                return false;
            }
        }

        private void RemoveRegistryKey()
        {
            Registry.LocalMachine.DeleteSubKeyTree(this.RegistrySubKeyPath, false);
        }
        #endregion

        #region Protected
        protected ProjectInstaller() { }

        /// <summary>Whether the program needs SQL Server Compact 4.0.</summary>
        protected virtual bool RequireSQLCompact => false;

        /// <summary>The program's name in the installer's messages and in the registry.</summary>
        protected virtual string Title => HAssembly.Title;

        /// <summary>The program's key under HKEY_LOCAL_MACHINE.</summary>
        protected virtual string RegistrySubKeyPath => Path.Combine("SOFTWARE", "Lorrenia", HAssembly.Product);

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            base.OnBeforeInstall(savedState);
            if (this.RequireSQLCompact && !this.IsSQLCompactAvailable())
            {
                throw new InstallException($"{this.Title}需要 SQL Server Compact 4.0，请先安装它。");
            }
        }
        #endregion

        #region Public
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            using (RegistryKey tKey = Registry.LocalMachine.CreateSubKey(this.RegistrySubKeyPath))
            {
                tKey.SetValue("Title", this.Title);
                tKey.SetValue("Version", HAssembly.Version ?? string.Empty);
                tKey.SetValue("InstallPath", this.InstallPath ?? string.Empty);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            this.RemoveRegistryKey();
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            this.RemoveRegistryKey();
        }
        #endregion
    }
}
