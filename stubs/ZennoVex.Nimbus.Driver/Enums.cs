// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver and the
// configuration store generator read.
namespace ZennoVex.Nimbus
{
    /// <summary>
    /// How a discrete range check coerces a value before testing it; the weaver maps the members
    /// by name (None, Up, Down).
    /// </summary>
    public enum CoercionStyle
    {
        None,
        Up,
        Down
    }

    /// <summary>
    /// How a property behaves in a simulated session; the weaver maps the members by name.
    /// </summary>
    public enum SimulationMode
    {
        /// <summary>The accessor runs its own code.</summary>
        Manual,
        /// <summary>The getter returns the attribute's default value.</summary>
        ConstantValue,
        /// <summary>The setter stores the value and the getter returns the last value stored.</summary>
        LastValue
    }

    /// <summary>
    /// Whether a configurable initial setting is used in a driver session; written as text into
    /// the configuration store.
    /// </summary>
    public enum UsedInSession
    {
        Required,
        Optional,
        None
    }
}
