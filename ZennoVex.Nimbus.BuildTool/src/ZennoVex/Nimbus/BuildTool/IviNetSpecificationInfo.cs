/*
 * Describes a specification by id, name and major and minor version. Its Type is always the fixed
 * string IVI.NET.
 */
using System;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class IviNetSpecificationInfo
    {
        internal int Id { get; set; }
        internal string Name { get; set; }
        internal int MajorVersion { get; set; }
        internal int MinorVersion { get; set; }

        internal string Type
        {
            get
            {
                return "IVI.NET";
            }
        }
    }
}
