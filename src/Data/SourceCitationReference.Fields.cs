/*
 * A citation reference's text is the text of the citation it wraps.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public partial class SourceCitationReference
    {
        private readonly SourceCitation _citation;
        private SourceID _pid;

        public override string ToString()
        {
            return _citation.ToString();
        }
    }
}
