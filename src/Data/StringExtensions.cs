namespace TaldaTor.Shared.Data
{
	public static class StringExtensions
	{
		public static string RTFToPlainText(this string s, bool stripReturns)
		{
			// Non-RTF text, including null or empty, is returned as is, with returns kept even
			// when stripReturns is true.
			return RtfUtils.StringIsRtf(s) ? RtfUtils.RtfToText(s, stripReturns) : s;
		}
	}
}
