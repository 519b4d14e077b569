namespace ZennoVex.Utility
{
    /// <summary>
    /// The texts of the Boolean values in instrument command maps.
    /// </summary>
    public static partial class TextUtility
    {
        /// <summary>
        /// The text of the value true, as command maps name it.
        /// </summary>
        public const string BoolTrueString = "True";

        /// <summary>
        /// The text of the value false, as command maps name it.
        /// </summary>
        public const string BoolFalseString = "False";
    }
}
