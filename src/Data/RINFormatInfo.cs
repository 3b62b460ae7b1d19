namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Formats of reference numbers (RIN).
    /// </summary>
    public static class RINFormatInfo
    {
        /// <summary>
        /// The reference number a relationship gets from its ID: "U" and the ID.
        /// </summary>
        public const string AutoRINUnionFormat = "U{0}";
    }
}
