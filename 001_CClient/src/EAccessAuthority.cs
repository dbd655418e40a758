namespace C_Client
{
    [System.Flags()]
    public enum EAccessAuthority : byte
    {
        None = 0,
        SingleEnter = 0b00000001,
        SingleRead = 0b00000010,
        SingleWrite = 0b00000100,
        CascadeEnter = 0b00001000,
        CascadeRead = 0b00010000,
        CascadeWrite = 0b00100000,
    }
}
