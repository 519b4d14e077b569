// Stand-in for the IVI VISA.NET shared component Ivi.Visa.FormattedIO: only the types this project names,
// without members (nothing here calls any). The object model imports its assembly by reflection
// (IviNetDriverFactory: typeof(MessageBasedFormattedIOHelper).Assembly).
namespace Ivi.Visa.FormattedIO
{
    /// <summary>
    /// Formatted I/O on a message-based session.
    /// </summary>
    public class MessageBasedFormattedIOHelper
    {
    }
}
