/*
 * Position choice for a search: arbitrary, start or end, stored as a byte.
 */
namespace C_Service_WCF
{
    public enum EFindingPosition : byte
    {
        Arbitrary = 0,
        Start = 1,
        End = 2,
    }
}
