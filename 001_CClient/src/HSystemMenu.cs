using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ServiceModel;

using Lorrenia.BizComponents;
using Lorrenia.Windows.Base;
using Lorrenia.Helpers;
using Lorrenia.GUI;
using Lorrenia.GUI.Controls;
using Lorrenia.GUI.Dialogs;


namespace C_Client
{
	/// <summary>取系统菜单的工具类。</summary>
	public static class HSystemMenu
	{
		/// <summary>“关于”菜单名。</summary>
		public const string cAboutTitle = "关于...";

		public static SystemMenu AppendCommonSystemMenuItems(this Window window, Tuple<string, string> tuple)
		{
			var result = new SystemMenu(window, OnFireMenuItem) { Tag = tuple, };
			// An item with an empty title is added before the About item.
			result.AppendMenuItem(string.Empty);
			result.AppendMenuItem(cAboutTitle);
			return result;
		}

		private static void OnFireMenuItem(object sender, DupleEventArgs<Window, object> e)
		{
			// The sender is the title of the clicked item, so only the About item reacts.
			if (((string)sender) == cAboutTitle)
			{
				var tuple = (Tuple<string, string>)e.Second;
				var website = tuple.Item2;
				// A website without "://" is treated as a path under the product website; for
				// example, "/download" becomes HAssembly.Website followed by "/download".
				if (!string.IsNullOrEmpty(website) && !website.Contains("://"))
				{
					website = HAssembly.Website + website;
				}
				var lines = new List<string>()
				{
					"客户端版本：" + HAssembly.Version + " (" + HAssembly.BitBase + ")",
					"服务端版本：" + tuple.Item1,
					"产品版权：" + HAssembly.Copyright,
					"产品主页：" + website,
					"联系邮箱：" + HAssembly.CompanyEmail,
					"联系ＱＱ：100000001",
				};
				if (string.IsNullOrEmpty(tuple.Item2))
				{
					lines.RemoveAt(3);
				}
				var dialog = new TipsDialog(e.First, "关于 " + HAssembly.Title, lines.ToArray());
				var linkTb = new TextBlock()
				{
					FontSize = 14,
					Foreground = new SolidColorBrush(HTheme.GetTextColor()),
					Margin = new Thickness(0, 5, 0, 0),
				};
				var gsIndex = lines[2].IndexOf(HAssembly.Company);
				var copyrightBefore = lines[2].Substring(0, gsIndex);
				var copyrightAfter = lines[2].Substring(gsIndex + HAssembly.Company.Length);
				var copRun1 = new Run(copyrightBefore);
				var copRun2 = new Run(copyrightAfter);
				var copLink = new Hyperlink();
				copLink.NavigateUri = new Uri(HAssembly.Website);
				copLink.ToolTip = "点击打开工作室主页";
				var copText = new Run(HAssembly.Company);
				copLink.Inlines.Add(copText);
				copLink.Click += (sender2, e2) => HApp.TryOpenURL(((Hyperlink)sender2).NavigateUri.ToString(), null);
				linkTb.Inlines.Add(copRun1);
				linkTb.Inlines.Add(copLink);
				linkTb.Inlines.Add(copRun2);
				dialog.Tips[2] = linkTb;
				dialog.ShowDialog();
			}
		}
	}
}
