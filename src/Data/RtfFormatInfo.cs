using System;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
  public class RtfFormatInfo : FormatInfo
  {

    private const string TOKEN_BEGINITALIC = "##TOKEN_BEGINITALIC##";
    private const string TOKEN_ENDITALIC = "##TOKEN_ENDITALIC##";
    private const string RTF_BEGINITALIC = "\\i ";
    private const string RTF_ENDITALIC = "\\i0 ";
    private const string RTF_TEMPLATE = "{{\\rtf1\\ansi\\viewkind4\\uc1\\pard\\lang{1} {0}\\par}}";

    /// <summary>
    /// Matches a trailing run of two or more periods, spaces or commas that does not follow \i0
    /// directly. PostFormat replaces the run with one period, so "Smith, J. ," ends as "Smith, J.".
    /// </summary>
    private static readonly Regex s_dupPunctuation = new Regex(@"(?<!\\i0)[\. ,][\. ,]+$", RegexOptions.Compiled);
    /// <summary>
    /// Collapses any run of CR and LF characters into one CRLF, so "a\n\n\nb" becomes "a\r\nb", and
    /// a single LF also becomes CRLF.
    /// </summary>
    private static readonly Regex s_dupCRLF = new Regex(@"([\r\n][\r\n]?)+", RegexOptions.Compiled);
    /// <summary>
    /// Used only when NEWLINE is off, to turn each remaining line break into a space.
    /// </summary>
    private static readonly Regex s_CRLF = new Regex(@"([\r\n]+)", RegexOptions.Compiled);

    protected FormatOptions _options = FormatOptions.RTF | FormatOptions.NEWLINE;

    [Flags]
    public enum FormatOptions
    {
      None = 0,
      RTF = 0x01,
      NEWLINE = 0x02,
      All = 0x1FFF,
    }

    public FormatOptions Options
    {
      get { return _options; }
      set { _options = value; }
    }

    protected class MyCustomFormatter : FormatInfo.CustomFormatter
    {
      protected FormatOptions _options;

      public MyCustomFormatter( FormatOptions options )
      {
        _options = options;
      }

      public override string ReplaceTerm( string term )
      {
        if( term == "I" )
        {
          // With RTF off the italic terms vanish from the output; any other term passes through
          // unchanged.
          if( ( _options & FormatOptions.RTF ) <= 0 )
            return string.Empty;
          return TOKEN_BEGINITALIC;
        }
        else if( term == "i" )
        {
          if( ( _options & FormatOptions.RTF ) <= 0 )
            return string.Empty;
          return TOKEN_ENDITALIC;
        }
        return term;
      }
    }


    protected override string PostFormat(string s)
    {
      string result = s;
      result = s_dupPunctuation.Replace(result, ".");
      result = s_dupCRLF.Replace(result, "\r\n");
      if ((_options & FormatOptions.NEWLINE) == 0)
        result = s_CRLF.Replace(result, " ");

      // Input that already contains rtf1 is left as it is when RTF is on. Plain text is wrapped
      // only when it holds a begin-italic token, so text without italics stays plain.
      if ( ! IsRTF( result ) && (_options & FormatOptions.RTF) > 0)
      {
          if (result.Contains(TOKEN_BEGINITALIC))
          {
            // Escaping runs before the tokens are swapped, so the backslashes of the \i control
            // words are not escaped themselves. The tokens hold only # and ASCII letters, so
            // EscapeRTF leaves them unchanged. The UI culture's LCID fills \lang, for example
            // \lang1033.
            result = String.Format(RTF_TEMPLATE, EscapeRTF(result), CultureInfo.CurrentUICulture.LCID);
            result = result.Replace(TOKEN_BEGINITALIC, RTF_BEGINITALIC);
            result = result.Replace(TOKEN_ENDITALIC, RTF_ENDITALIC);
          }
      }
      else if( IsRTF( result ) && (_options & FormatOptions.RTF) == 0 )
      {
        // StripRtf converts only strings in which some line starts with {\rtf and a digit. Other
        // strings that merely contain rtf1 come back unchanged.
        result = StripRtf( result );
      }

      return result;
    }

    bool IsRTF(string s)
    {
      return s.Contains( "rtf1" );
    }

    string EscapeRTF(string s)
    {
      StringBuilder escaped = new StringBuilder();
      int max = s.Length;
      int i = 0;
      while (i < max)
      {
        char c = s[i];
        if ("\\{}".Contains(c))
        {
          escaped.Append('\\');
          escaped.Append(c);
          ++i;
        }
        else if (c == '\r' && i + 1 < max && s[i + 1] == '\n')
        {
          escaped.Append("\\line ");
          i += 2;
        }
        else if (c >= '\x0' && c <= '\x7f')
        {
          escaped.Append(c);
          ++i;
        }
        else if (Char.IsSurrogate(c))
        {
          if( Char.IsSurrogatePair( s, i ) )
          {
            escaped.Append( "\\u" + Convert.ToUInt32( s[i] ).ToString() + "?\\u" + Convert.ToUInt32( s[i + 1] ).ToString() + "?" );
            i += 2;
          }
          else
          {
            ++i;
          }
        }
        else
        {
          escaped.Append("\\u" + Convert.ToUInt32(c).ToString() + "?");
          ++i;
        }
      }
      return escaped.ToString();
    }

    /// <summary>
    /// Multiline lets ^ match at the start of any line, so a string counts as RTF if any of its
    /// lines begins with {\rtf and a digit, in any letter case.
    /// </summary>
    private static Regex _regex = new Regex(@"^{\\rtf[0-9]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
    public static bool StringIsRtf(string s)
    {
      return !String.IsNullOrEmpty(s) && _regex.IsMatch(s);
    }

    /// <summary>
    /// A ThreadStatic field starts null on every thread, so the getter creates the control on first
    /// use in each thread and reuses it after that.
    /// </summary>
    [ThreadStatic]
    private static RichTextBox _richTextBox;
    private static RichTextBox ThreadSafeRichTextBox
    {
      get
      {
        RichTextBox rtb = _richTextBox;
        if (rtb == null)
        {
          rtb = new BackgroundWorkerRichTextBox();
          rtb.HideSelection = true;
          _richTextBox = rtb;
        }
        return rtb;
      }
    }

    /// <summary>
    /// Input that is not RTF, including null and empty strings, is returned unchanged. Otherwise
    /// the control parses the RTF and its lines are joined with Environment.NewLine. The finally
    /// block clears the control, so the next call on the same thread starts empty even if parsing
    /// threw.
    /// </summary>
    public static string FastRtfToText(string rtfString)
    {
      if (!StringIsRtf(rtfString))
      {
        return rtfString;
      }

      RichTextBox rtb = ThreadSafeRichTextBox;

      try
      {
        rtb.Rtf = rtfString;
        return String.Join(Environment.NewLine, rtb.Lines);
      }
      finally
      {
        rtb.Clear();
      }
    }

    /// <summary>
    /// Same as FastRtfToText. PostFormat and RtfUtils both reach the conversion through this name.
    /// </summary>
    public static string StripRtf(string rtf)
    {
      return FastRtfToText(rtf);
    }

  }

}
