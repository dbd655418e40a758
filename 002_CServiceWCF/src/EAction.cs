/*
 * Service control actions, start, stop or restart, stored as a byte.
 */
namespace C_Service_WCF
{
    public enum EAction : byte
    {
        Start = 0,
        Stop = 1,
        Restart = 2,
    }
}
