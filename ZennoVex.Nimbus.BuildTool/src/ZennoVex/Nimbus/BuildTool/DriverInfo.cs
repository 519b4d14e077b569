/*
 * Loads a driver assembly from a path and gathers what later steps read from it: all its types,
 * the well-known driver types found in it, its assembly-level attributes, and its driver class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ZennoVex.IviDriver.Serialization;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class DriverInfo
    {
        public DriverInfo (string assemblyPath)
        {
            DriverAssembly    = Assembly.LoadFrom (assemblyPath);
            WellKnownTypes    = new CLRNimbusDriverTypes (DriverAssembly);
            Types             = DriverAssembly.GetTypes();
            // Only a class whose direct base is the driver base class matches. If none exists
            // DriverClassType is null; if several exist, the first in GetTypes order is used.
            DriverClassType   = Types.Where (t => ReferenceEquals (t.BaseType, WellKnownTypes.DriverBaseClass)).FirstOrDefault();
            AssemblyAttributes = DriverAssembly.GetCustomAttributes (false).Cast<Attribute>();
        }

        internal Assembly DriverAssembly { get; set; }
        internal IEnumerable<Type> Types { get; set; }
        internal Type DriverClassType { get; set; }
        internal CLRNimbusDriverTypes WellKnownTypes { get; set; }
        internal IEnumerable<Attribute> AssemblyAttributes { get; set; }
    }
}
