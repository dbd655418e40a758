/*
 * Custom setup-time steps for the client's installer. Before installing, it clears old install and
 * uninstall logs and refuses to continue once HApp.CheckDeadline rejects the fixed deadline.
 * During install, it rewrites the application's .config so the service endpoint uses the address
 * and port entered in the setup UI. On commit, it can start the client and open the install log.
 * Each phase first points the "logfile" parameter at Install.log or Uninstall.log in the installed
 * assembly's folder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;

using Lorrenia.BizComponents;

namespace C_Client
{
	[RunInstaller(true)]
	public class Installer : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Deadline passed to HApp.CheckDeadline in OnBeforeInstall. A false result aborts
		/// installation.
		/// </summary>
		private static readonly DateTime cDeadline = new DateTime(2023, 1, 11);

		private IContainer components;

		public Installer()
		{
		}

		/// <summary>
		/// Computed on first use from the "assemblypath" parameter and then cached. For example, an
		/// assembly path of C:\App\C_Client.exe gives C:\App.
		/// </summary>
		private string WorkingDirectory
		{
			get
			{
				if (_WorkingDirectory == null)
				{
					_WorkingDirectory = Path.GetDirectoryName(Context.Parameters["assemblypath"]);
				}
				return _WorkingDirectory;
			}
		}
		private string _WorkingDirectory;

		[SecurityPermission(SecurityAction.Demand)]
		protected override void OnBeforeInstall(IDictionary savedState)
		{
			// Old logs are deleted so each install starts with a fresh Install.log and no leftover
			// Uninstall.log.
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Install.log");
			if (File.Exists(Context.Parameters["logfile"]))
			{
				File.Delete(Context.Parameters["logfile"]);
			}
			string uninstallLogFile = Path.Combine(WorkingDirectory, "Uninstall.log");
			if (File.Exists(uninstallLogFile))
			{
				File.Delete(uninstallLogFile);
			}

			base.OnBeforeInstall(savedState);
			// The deadline check runs after base.OnBeforeInstall. Throwing InstallException here
			// stops the installation.
			if (HApp.CheckDeadline(cDeadline, null) == false)
			{
				throw new InstallException("安装程序已过期！");
			}
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Install.log");
			// The configuration file sits beside the assembly and is named after it plus
			// ".config".
			string configFile = Context.Parameters["assemblypath"] + ".config";
			string addr = Context.Parameters["SERVICE_ADDR".ToLower()];
			string portString = Context.Parameters["SERVICE_PORT".ToLower()];
			ushort port;
			// The port must parse as an unsigned 16-bit number (0 to 65535). For example, "70000"
			// or an empty string throws and aborts the install.
			if (ushort.TryParse(portString, out port) == false)
			{
				throw new SystemException("输入的服务端口号非法！");
			}
			string configFileContent;
			using (StreamReader reader = new StreamReader(configFile))
			{
				configFileContent = reader.ReadToEnd();
				configFileContent = configFileContent.Replace("//localhost:10102/", "//" + addr + ":" + portString + "/");
			}
			// The reader is closed before this writer reopens the same file, which overwrites it
			// with the edited content.
			using (StreamWriter writer = new StreamWriter(configFile))
			{
				writer.Write(configFileContent);
			}
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Commit(IDictionary savedState)
		{
			base.Commit(savedState);
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Install.log");

			// When START_CLIENT is "1", the client starts with "/wait 2000" in its own folder. A
			// start failure is only logged, so the commit still completes.
			if (Context.Parameters["START_CLIENT".ToLower()] == "1")
			{
				ProcessStartInfo info = new ProcessStartInfo(Context.Parameters["assemblypath"], "/wait 2000")
				{
					WorkingDirectory = WorkingDirectory
				};
				try
				{
					Process.Start(info);
				}
				catch (Exception ex)
				{
					Context.LogMessage("启动客户端程序失败：" + ex.Message);
				}
			}

			// When OPEN_LOG is "1", the log opens through its file association, and failures are
			// logged.
			if (Context.Parameters["OPEN_LOG".ToLower()] == "1")
			{
				try
				{
					if (File.Exists(Context.Parameters["logfile"]) == true)
					{
						Process.Start(Context.Parameters["logfile"]);
					}
				}
				catch (Exception ex)
				{
					Context.LogMessage("打开安装日志失败：" + ex.Message);
				}
			}
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Rollback(IDictionary savedState)
		{
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Install.log");
			base.Rollback(savedState);
		}

		[SecurityPermission(SecurityAction.Demand)]
		protected override void OnBeforeUninstall(IDictionary savedState)
		{
			// Uninstall logs to Uninstall.log. Both earlier logs are deleted first, and any error
			// is swallowed so the uninstall proceeds.
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Uninstall.log");
			try
			{
				string installLogFile = Path.Combine(WorkingDirectory, "Install.log");
				if (File.Exists(installLogFile) == true)
				{
					File.Delete(installLogFile);
				}
				if (File.Exists(Context.Parameters["logfile"]) == true)
				{
					File.Delete(Context.Parameters["logfile"]);
				}
			}
			catch
			{
			}
			base.OnBeforeUninstall(savedState);
		}

		[SecurityPermission(SecurityAction.Demand)]
		protected override void OnAfterUninstall(IDictionary savedState)
		{
			Context.Parameters["logfile"] = Path.Combine(WorkingDirectory, "Uninstall.log");
			// After the base uninstall finishes, the new Uninstall.log is opened if it exists.
			// Errors are ignored.
			base.OnAfterUninstall(savedState);
			try
			{
				if (File.Exists(Context.Parameters["logfile"]) == true)
				{
					Process.Start(Context.Parameters["logfile"]);
				}
			}
			catch
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		}
	}
}
