// Plain stand-in for IIS as Microsoft.Web.Administration reaches it (IIS is not served here):
// ServerManager reads the sites from IISSites.xml beside this assembly (as the real one reads
// applicationHost.config) and writes ServerAutoStart changes back only on CommitChanges.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        private SiteCollection sites;

        /// <summary>The sites, read from the data file on first use.</summary>
        public SiteCollection Sites
        {
            get
            {
                if (sites == null)
                    sites = new SiteCollection(SiteStore.ReadSites().Select(r => new Site(r.Id, r.Name, r.ServerAutoStart)));
                return sites;
            }
        }

        /// <summary>Writes the ServerAutoStart values changed on this manager's sites to the data file.</summary>
        public void CommitChanges()
        {
            if (sites == null)
                return;
            List<Site> changed = sites.Where(s => s.Changed).ToList();
            if (changed.Count == 0)
                return;
            SiteStore.WriteServerAutoStart(changed.ToDictionary(s => s.Id, s => s.ServerAutoStart));
            foreach (Site site in changed)
                site.Changed = false;
        }

        public void Dispose()
        {
            sites = null;
        }
    }

    /// <summary>The sites of a ServerManager (enumerable, as the real collection).</summary>
    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> items;

        internal SiteCollection(IEnumerable<Site> sites)
        {
            items = sites.ToList();
        }

        public int Count => items.Count;

        public IEnumerator<Site> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
