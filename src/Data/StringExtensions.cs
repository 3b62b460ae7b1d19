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

		/// <summary>
		/// Sentence case: the first letter upper case and every other lower case, so "the CENSUS"
		/// gives "The census".
		/// </summary>
		public static string ToProper(this string s)
		{
			s = s.ToLower();
			for (int i = 0; i < s.Length; i++)
			{
				if (char.IsLetter(s[i]))
					return s.Substring(0, i) + char.ToUpper(s[i]) + s.Substring(i + 1);
			}
			return s;
		}
	}
}
