namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// The two platforms that the WiX fragments are written for.
    /// </summary>
    internal enum Bitness
    {
        Bit32,
        Bit64
    }
}
