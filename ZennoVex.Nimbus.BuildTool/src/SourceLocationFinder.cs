/*
 * Turns a member's first recorded location into a SourceLocation by asking the symbol reader for
 * its primary source span. Returns null when no reader was given, the member has no location, no
 * span maps to it, or the span's document path is null or empty.
 */
using System.Linq;
using Microsoft.Cci;

/// <summary>
/// Looks up the source location of a type member in the debug symbols.
/// </summary>
internal class SourceLocationFinder
{
    private PdbReader Reader { get; set; }

    internal SourceLocationFinder(PdbReader pdbReader)
    {
        Reader = pdbReader;
    }

    internal SourceLocation FindSourceLocation(Microsoft.Cci.MutableCodeModel.TypeDefinitionMember member)
    {
        if (Reader == null)
        {
            return null;
        }

        SourceLocation sourceLocation = null;
        // Only the first location is used; any others are ignored.
        ILocation location = member.Locations.FirstOrDefault();
        if (location != null)
        {
            // Likewise only the first primary span is kept if the reader maps the location to
            // several.
            IPrimarySourceLocation primaryLocation = Reader.GetPrimarySourceLocationsFor(location).FirstOrDefault();
            if (primaryLocation != null && !string.IsNullOrEmpty(primaryLocation.Document.Location))
            {
                SourceLocation found = new SourceLocation();
                found.SetDocumentPath(primaryLocation.Document.Location);
                found.SetStartLine(primaryLocation.StartLine);
                found.SetEndLine(primaryLocation.EndLine);
                found.SetStartColumn(primaryLocation.StartColumn);
                found.SetEndColumn(primaryLocation.EndColumn);
                sourceLocation = found;
            }
        }
        return sourceLocation;
    }
}
