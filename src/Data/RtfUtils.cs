/*
 * Static helpers that detect RTF, turn RTF into plain text and build a small RTF document from
 * plain text. The conversion to text goes through RtfFormatInfo.StripRtf. TextToRtf writes the
 * font and color tables, opens the font style, escapes each line with RtfEscape and then closes
 * the style again.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Linq;
using System.Drawing;
using System.Globalization;
using Augmentation;

namespace TaldaTor.Shared.Data
{
  public static class RtfUtils
  {
    /// <summary>
    /// Multiline lets any line that starts with {\rtf and a digit qualify, in any letter case.
    /// </summary>
    private static Regex _regex = new Regex(@"^{\\rtf[0-9]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);

    public static bool StringIsRtf(string s)
    {
      return !String.IsNullOrEmpty(s) && _regex.IsMatch(s);
    }

    public static string RtfToText(string rtfString, bool stripReturns)
    {
      string retVal = rtfString;
      // Stripping is tried on any string that contains rtf1, but StripRtf returns a string
      // unchanged unless one of its lines starts with {\rtf and a digit.
      if (!String.IsNullOrEmpty(rtfString) && rtfString.Contains("rtf1"))
      {
          retVal = RtfFormatInfo.StripRtf(rtfString);
      }
      // Only the first line-break form found is replaced with a space, checked in the order CRLF,
      // LFCR, CR, LF. So "a\r\nb\nc" becomes "a b\nc".
      if (!String.IsNullOrEmpty(retVal) & stripReturns)
      {
          if (retVal.Contains("\r\n"))
              retVal = retVal.Replace("\r\n", " ");
          else if (retVal.Contains("\n\r"))
              retVal = retVal.Replace("\n\r", " ");
          else if (retVal.Contains("\r"))
              retVal = retVal.Replace("\r", " ");
          else if (retVal.Contains("\n"))
              retVal = retVal.Replace("\n", " ");
      }
      return retVal;
    }

    public static string TextToRtf(string text, Font font, Color color)
    {
      if( font == null )
        throw new NullReferenceException();

      // Black text gets no color table and no \cf commands.
      bool colorBlack = color == Color.Black;

      // Null or empty text yields a fixed empty document in Microsoft Sans Serif at \fs17,
      // whatever font and color were passed.
      if( String.IsNullOrEmpty( text ) )
      {
        return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
      }

      string name = font.FontFamily.Name;

      // CRLF comes first in the separator list so it splits as one break. A lone CR or LF also
      // splits, and empty lines are kept as empty paragraphs.
      string[] lines = text.Split( new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None );

      StringBuilder sb = new StringBuilder();

      // Font f0 is the requested family. Font f1, Microsoft Sans Serif, is added only when that
      // family is not the generic sans serif one, which is the same test that writes \f1 near the
      // end.
      sb.Append( "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 " );
      sb.Append( name );
      sb.Append( ";}" );
      if (name != GenericSansSerifName )
        sb.Append( "{\\f1\\fnil\\fcharset0 Microsoft Sans Serif;}" );
      sb.Append( "}");
      sb.Append( Environment.NewLine );

      // The color table's first entry is empty, so \cf1 selects the given color and \cf0 later
      // returns to the default.
      if( colorBlack == false ) sb.Append( String.Format( "{{\\colortbl ;\\red{0}\\green{1}\\blue{2};}}\r\n", color.R, color.G, color.B ) );

      sb.Append( @"\viewkind4\uc1\pard" );

      if( colorBlack == false ) sb.Append( @"\cf1" );

      ApplyFontStyle( sb, font.Style );

      // \f0 is written only for the three generic family names. For any other name, f0 is still
      // the default through \deff0.
      if( name == GenericSansSerifName ||
        name == GenericMonospaceName ||
        name == GenericSerifName )
        sb.Append( @"\f0" );

      sb.Append( @"\fs" );
      // \fs counts whole half-points, so 9pt gives \fs18 and 8.25pt rounds to \fs16.
      sb.Append( ( (int)Math.Round( font.Size * 2 ) ).ToString( CultureInfo.InvariantCulture ) );
      sb.Append( " " );

      // Each line is escaped on its own and the lines are joined with \par, so three input lines
      // give three paragraphs.
      sb.Append( string.Join(@"\par" + Environment.NewLine, lines.Select( RtfEscape ) ) );

      if( colorBlack == false ) sb.Append( @"\cf0" );

      CloseFontStyle( sb, font.Style );

      if( name != GenericSansSerifName )
        sb.Append( @"\f1" );

      // The closing paragraph is set at \fs17, the same size as the empty document.
      sb.Append( @"\fs17\par" );
      sb.Append( Environment.NewLine );

      sb.Append( "}" );
      sb.Append( Environment.NewLine );

      return sb.ToString();
    }

    /// <summary>
    /// Each style flag opened here has its matching off word in CloseFontStyle, so the two methods
    /// must stay in step.
    /// </summary>
    private static void ApplyFontStyle( StringBuilder sb, FontStyle style )
    {
      if( style.HasFlag( FontStyle.Underline ) )
        sb.Append( @"\ul" );
      if( style.HasFlag( FontStyle.Bold ) )
        sb.Append( @"\b" );
      if( style.HasFlag( FontStyle.Italic ) )
        sb.Append( @"\i" );
      if( style.HasFlag( FontStyle.Strikeout ) )
        sb.Append( @"\strike" );
    }

    private static void CloseFontStyle( StringBuilder sb, FontStyle style )
    {
      if( style.HasFlag( FontStyle.Underline ) )
        sb.Append( @"\ulnone" );
      if( style.HasFlag( FontStyle.Bold ) )
        sb.Append( @"\b0" );
      if( style.HasFlag( FontStyle.Italic ) )
        sb.Append( @"\i0" );
      if( style.HasFlag( FontStyle.Strikeout ) )
        sb.Append( @"\strike0" );
    }


    private static string RtfEscape( string s )
    {
      if( s == null ) return null;

      StringBuilder sb = new StringBuilder();
      //For each character :
      foreach( char c in s )
      {
        if( c >= 0x20 && c < 0x80 )
        {
          switch( c )
          {
          case '\\':
          case '{':
          case '}':
            sb.Append( '\\' );
            break;
          } //switch
          sb.Append( c );
        } //if
        else if( c < 0x20 || ( c >= 0x80 && c <= 0xFF ) )
        {
          // Values between 128 and 255 will be represented as \'XX
          // This is the same for values below 32 (space)
          //
          sb.Append( String.Format( "\\\'{0:x2}", (byte)c ) );
        }
        else
        {
          // Values above 255 will be represented as \uXXXX?
          // Appending '?' is due to RTF uses two bytes chars, we need to
          // state how to display 1 byte chars (the ? is replaced by 0x00)
          sb.Append( String.Format( "\\u{0}?", (short)c ) );
        } //else
      } //foreach
      return sb.ToString();
    } //end Escape

    // Fonts to be substituted by "f0" rtf command
    private static string GenericSansSerifName = FontFamily.GenericSansSerif.Name;
    private static string GenericMonospaceName = FontFamily.GenericMonospace.Name;
    private static string GenericSerifName = FontFamily.GenericSerif.Name;
  }


}
