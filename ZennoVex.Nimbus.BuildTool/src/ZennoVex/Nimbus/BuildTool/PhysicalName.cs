namespace ZennoVex.Nimbus.BuildTool
{
    internal class PhysicalName
    {
        internal int Id { get; set; }
        internal string Name { get; set; }
        internal string RepCapName { get; set; }
        internal bool UseQualifiedNames { get; set; }
    }
}
