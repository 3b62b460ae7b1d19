namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The citation formatter that CitationFormatInfo.Default gives: citations laid out by the
    /// reference-note codes or by templates of CitationFormatInfo's terms.
    /// </summary>
    public class TemplatizedCitationFormatInfo : CitationFormatInfo
    {
    }
}
