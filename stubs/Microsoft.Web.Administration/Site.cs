// Plain stand-in for IIS as Microsoft.Web.Administration reaches it (IIS is not served here):
// a site; its running state lives in process memory (shared by every ServerManager), its
// ServerAutoStart in the data file (written by ServerManager.CommitChanges).
namespace Microsoft.Web.Administration
{
    public sealed class Site
    {
        private bool serverAutoStart;

        internal Site(long id, string name, bool serverAutoStart)
        {
            Id = id;
            Name = name;
            this.serverAutoStart = serverAutoStart;
        }

        public long Id { get; }

        public string Name { get; }

        public bool ServerAutoStart
        {
            get => serverAutoStart;
            set
            {
                if (serverAutoStart != value)
                {
                    serverAutoStart = value;
                    Changed = true;
                }
            }
        }

        /// <summary>Whether ServerAutoStart was changed since the last CommitChanges.</summary>
        internal bool Changed { get; set; }

        public ObjectState State => SiteStore.GetState(Id);

        /// <summary>Starts the site; returns the new state (Started).</summary>
        public ObjectState Start() => SiteStore.SetState(Id, ObjectState.Started);

        /// <summary>Stops the site; returns the new state (Stopped).</summary>
        public ObjectState Stop() => SiteStore.SetState(Id, ObjectState.Stopped);
    }
}
