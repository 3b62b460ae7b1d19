namespace TaldaTor.Shared.Data.Properties
{
    /// <summary>
    /// Texts the library shows.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The text of a citation that has nothing to show.
        /// </summary>
        internal static string UnknownCitation
        {
            get { return "Unknown citation"; }
        }
    }
}
