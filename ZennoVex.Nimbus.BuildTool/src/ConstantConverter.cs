/// <summary>
/// Converts a constant value to the representation used for a specific type,
/// or returns null when the value does not fit that type.
/// </summary>
/// <param name="value">The constant value to convert</param>
/// <returns>The converted value, or null</returns>
internal delegate object ConstantConverter(double value);
