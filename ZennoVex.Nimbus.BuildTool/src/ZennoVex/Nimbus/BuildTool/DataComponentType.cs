namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Data type of a configuration store data component; the name of each member other than
    /// Unknown is the type text written into the store file.
    /// </summary>
    internal enum DataComponentType
    {
        Unknown,
        Integer,
        Boolean,
        Real,
        String
    }
}
