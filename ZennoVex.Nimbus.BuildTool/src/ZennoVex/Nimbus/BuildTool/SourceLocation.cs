using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Encapsulates information about the source location of a code entity.
    /// </summary>
    internal class SourceLocation
    {
        /// <summary>
        /// Values are copied directly from the primary PDB source location without adjustment.
        /// </summary>
        public string SourceFile { get; set; }

        public int StartLine { get; set; }

        public int EndLine { get; set; }

        public int StartColumn { get; set; }

        public int EndColumn { get; set; }
    }

    /// <summary>
    /// Resolves members to source positions through debug symbols, and returns null whenever they
    /// are not available.
    /// </summary>
    internal class SourceLocationHelper
    {
        private PdbReader PdbReader { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceLocationHelper" /> class.
        /// </summary>
        /// <param name="pdbReader">The PDB reader.</param>
        internal SourceLocationHelper(PdbReader pdbReader)
        {
            PdbReader = pdbReader;
        }

        /// <summary>
        /// Gets the source location for <paramref name="memberDef"/>.
        /// </summary>
        /// <param name="memberDef">The member definition.</param>
        internal SourceLocation GetSourceLocation(TypeDefinitionMember memberDef)
        {
            // Assemblies without symbols have no PdbReader, so callers must handle a null
            // location.
            if (PdbReader == null)
            {
                return null;
            }

            SourceLocation sourceLocation = null;
            // Only the member's first location is used; any others are ignored.
            var loc = memberDef.Locations.FirstOrDefault();
            if (loc != null)
            {
                // Only the first primary source location is used.
                var pdbLoc = PdbReader.GetPrimarySourceLocationsFor(loc).FirstOrDefault();
                // A location without a document path is dropped, and the method returns null.
                if (pdbLoc != null && !string.IsNullOrEmpty(pdbLoc.Document.Location))
                {
                    sourceLocation = new SourceLocation
                    {
                        SourceFile = pdbLoc.Document.Location,
                        StartLine = pdbLoc.StartLine,
                        EndLine = pdbLoc.EndLine,
                        StartColumn = pdbLoc.StartColumn,
                        EndColumn = pdbLoc.EndColumn
                    };
                }
            }

            return sourceLocation;
        }
    }
}
