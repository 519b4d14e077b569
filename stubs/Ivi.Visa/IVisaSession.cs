// Stand-in for the IVI VISA.NET shared component Ivi.Visa: only the types this project names, without
// members (nothing here calls any). The object model imports this assembly by reflection
// (IviNetDriverFactory: typeof(IVisaSession).Assembly).
namespace Ivi.Visa
{
    /// <summary>
    /// A VISA session to a resource.
    /// </summary>
    public interface IVisaSession
    {
    }
}
