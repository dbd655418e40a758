// Plain stand-in for IIS as Microsoft.Web.Administration reaches it (IIS is not served here):
// the state enum of Microsoft.Web.Administration, with the same names and values.
namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4,
    }
}
