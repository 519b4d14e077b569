/// <summary>
/// Restores the encoded string literals used by this assembly.
/// </summary>
internal static class StringDecoder
{
    private const int CharacterOffset = 5225;

    /// <summary>
    /// Decodes an encoded string literal and returns the interned result.
    /// </summary>
    internal static string Decode(string encoded)
    {
        char[] characters = encoded.ToCharArray();
        for (int index = characters.Length - 1; index >= 0; index--)
        {
            // Shifts each character down by a fixed offset; no range check is made, so lower
            // characters wrap around.
            characters[index] = (char)(characters[index] - CharacterOffset);
        }

        // Interning makes repeated decodes of the same literal return one shared string instance.
        return string.Intern(new string(characters));
    }
}
