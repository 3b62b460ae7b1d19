using System;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared.Data
{
	public static class RtfUtils
	{
		/// <summary>
		/// Multiline makes ^ match at any line start, so an RTF header on a later line also counts.
		/// </summary>
		private static Regex _regex = new Regex(@"^{\\rtf[0-9]", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		public static bool StringIsRtf(string s)
		{
			return !string.IsNullOrEmpty(s) && _regex.IsMatch(s);
		}

		public static string RtfToText(string rtfString, bool stripReturns)
		{
			var ans = rtfString;
            // Only text containing "rtf1" is stripped; other input passes through unchanged apart
            // from return handling.
            if (!string.IsNullOrEmpty(rtfString) && rtfString.Contains("rtf1"))
            {
                ans = RtfFormatInfo.StripRtf(rtfString);
            }
                
			if (!string.IsNullOrEmpty(ans) && stripReturns)
			{
                // Only the first line-break style found is replaced, so mixed endings leave the
                // others in place; "\r\n" is checked before lone "\r" or "\n" so a pair becomes
                // one space, not two.
                if (ans.Contains("\r\n")) ans = ans.Replace("\r\n", " ");
                else if (ans.Contains("\n\r")) ans = ans.Replace("\n\r", " ");
                else if (ans.Contains("\r")) ans = ans.Replace("\r", " ");
                else if (ans.Contains("\n")) ans = ans.Replace("\n", " ");
			}

		    return ans;
		}
	}
}
