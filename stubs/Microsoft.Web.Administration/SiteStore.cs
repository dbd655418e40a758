// Plain stand-in for IIS as Microsoft.Web.Administration reaches it (IIS is not served here):
// the data file IISSites.xml beside this assembly (the sites' id, name, serverAutoStart and the
// state they have when the process first reads it) and the running states kept in process memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    internal sealed class SiteRecord
    {
        public long Id;
        public string Name;
        public bool ServerAutoStart;
    }

    internal static class SiteStore
    {
        private const string FileName = "IISSites.xml";
        private static readonly object Sync = new object();
        private static readonly Dictionary<long, ObjectState> States = new Dictionary<long, ObjectState>();

        /// <summary>IISSites.xml in the folder this assembly was loaded from (its original folder
        /// when the loader shadow-copies it).</summary>
        internal static string DataFilePath
        {
            get
            {
                Assembly assembly = typeof(SiteStore).Assembly;
                string location = assembly.Location;
                try
                {
                    Uri codeBase = new Uri(assembly.CodeBase);
                    if (codeBase.IsFile)
                        location = codeBase.LocalPath;
                }
                catch (Exception) { }
                return Path.Combine(Path.GetDirectoryName(location), FileName);
            }
        }

        internal static List<SiteRecord> ReadSites()
        {
            lock (Sync)
            {
                var result = new List<SiteRecord>();
                foreach (XElement e in Load().Root.Elements("site"))
                {
                    var site = new SiteRecord
                    {
                        Id = (long)e.Attribute("id"),
                        Name = (string)e.Attribute("name"),
                        ServerAutoStart = (bool?)e.Attribute("serverAutoStart") ?? true,
                    };
                    if (!States.ContainsKey(site.Id))
                    {
                        string state = (string)e.Attribute("state");
                        States[site.Id] = state == null ? ObjectState.Stopped
                            : (ObjectState)Enum.Parse(typeof(ObjectState), state, true);
                    }
                    result.Add(site);
                }
                return result;
            }
        }

        internal static ObjectState GetState(long id)
        {
            lock (Sync)
                return States.TryGetValue(id, out ObjectState state) ? state : ObjectState.Unknown;
        }

        internal static ObjectState SetState(long id, ObjectState state)
        {
            lock (Sync)
            {
                if (!States.ContainsKey(id))
                    throw new InvalidOperationException($"The site {id} does not exist.");
                States[id] = state;
                return state;
            }
        }

        internal static void WriteServerAutoStart(IDictionary<long, bool> values)
        {
            lock (Sync)
            {
                XDocument doc = Load();
                foreach (XElement e in doc.Root.Elements("site"))
                {
                    if (values.TryGetValue((long)e.Attribute("id"), out bool autoStart))
                        e.SetAttributeValue("serverAutoStart", autoStart ? "true" : "false");
                }
                var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) };
                using (XmlWriter writer = XmlWriter.Create(DataFilePath, settings))
                    doc.Save(writer);
            }
        }

        private static XDocument Load() => XDocument.Load(DataFilePath, LoadOptions.PreserveWhitespace);
    }
}
