/*
 * Turns ICitation objects into text. InnerFormat sends citations to FormatCitation, which picks a
 * full reference note, a source list entry or a short reference note by format code; other codes
 * and arguments go to the base class. Templates are filled through MyCustomFormatter.ReplaceTerm,
 * which maps term codes to master-source fields, citation fields and casing markers. PostFormat
 * then replaces each marker pair with the text between the markers, cased.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data.Properties;

namespace TaldaTor.Shared.Data
{
    public class CitationFormatInfo : RtfFormatInfo
    {
        #region Constants

        /// <summary>
        /// Format codes handled by FormatCitation: FRN gives the full reference note, SRN the short
        /// reference note and SLE the source list entry.
        /// </summary>
        public const string FRN = "FRN";
        public const string SRN = "SRN";
        public const string SLE = "SLE";

        /// <summary>
        /// Template terms that ReplaceTerm answers by formatting the master source with the same
        /// code, except C, which builds text from the citation's location, text and link.
        /// </summary>
        public const string Title = "T";
        public const string Author = "A";
        public const string PublisherName = "PN";
        public const string PublisherLocation = "PL";
        public const string PublishDate = "PD";
        public const string CallNumber = "CN";
        public const string Comments = "CM";
        public const string RepositoryName = "RN";
        public const string RepositoryLocation = "RL";
        public const string Citation = "C";

        /// <summary>
        /// Terms for the master source's own string, the citation location and the citation text.
        /// </summary>
        public const string MasterSource = "ms";
        public const string CitationDetail = "cd";
        public const string CitationText = "ct";

        /// <summary>
        /// ReplaceTerm emits these for SC/sc, TC/tc and LC/lc, and PostFormat removes each begin
        /// and end pair.
        /// </summary>
        private const string TOKEN_BEGINSENTENCECASE = "##TOKEN_BSC##";
        private const string TOKEN_ENDSENTENCECASE = "##TOKEN_ESC##";
        private const string TOKEN_BEGINTITLECASE = "##TOKEN_BTC##";
        private const string TOKEN_ENDTITLECASE = "##TOKEN_ETC##";
        private const string TOKEN_BEGINLOWERCASE = "##TOKEN_BLC##";
        private const string TOKEN_ENDLOWERCASE = "##TOKEN_ELC##";

        #endregion

        #region Properties

        public static CitationFormatInfo Default
        {
            get { return GetDefault<ICitation, TemplatizedCitationFormatInfo>(); }
        }

        #endregion

        #region Override/Helper Methods

        protected override string GetCacheKey(object obj)
        {
            return null;
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            // Only ICitation arguments get the citation formats; any other object is formatted by
            // the base class.
            if (arg is ICitation)
            {
                return FormatCitation(format, (ICitation)arg, formatProvider);
            }

            return base.InnerFormat(format, arg, formatProvider);
        }

        /// <summary>
        /// Lowercase is applied first, then sentence case, then title case, so where spans nest the
        /// later transform sets the final casing. "(.*?)" does not cross line breaks, so a pair must
        /// sit on one line; each begin marker pairs with the next end marker of its kind. All
        /// markers are gone before base.PostFormat runs.
        /// </summary>
        protected override string PostFormat(string s)
        {
            // Lowercase
            s = Regex.Replace(s, TOKEN_BEGINLOWERCASE + "(.*?)" + TOKEN_ENDLOWERCASE,
                delegate(Match m)
                {
                    return RestoreTokens(m.Groups[1].Value.ToLower());
                });

            // Sentence case
            s = Regex.Replace(s, TOKEN_BEGINSENTENCECASE + "(.*?)" + TOKEN_ENDSENTENCECASE,
                delegate(Match m)
                {
                    return RestoreTokens(m.Groups[1].Value.ToProper());
                });

            // Title case
            s = Regex.Replace(s, TOKEN_BEGINTITLECASE + "(.*?)" + TOKEN_ENDTITLECASE,
                delegate(Match m)
                {
                    // Title case runs last, so the markers in its result need no restoring.
                    return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(m.Groups[1].Value);
                });

            return base.PostFormat(s);
        }

        /// <summary>
        /// Casing a span also changes the case of the markers nested in it; this gives them back
        /// their own form, so the later transforms still find them.
        /// </summary>
        private static string RestoreTokens(string s)
        {
            // IgnoreCase lets the pattern match a lowered marker, so "##token_esc##" becomes
            // "##TOKEN_ESC##" again.
            return Regex.Replace(s, "##TOKEN_[A-Z]+##",
                delegate(Match m)
                {
                    return m.Value.ToUpperInvariant();
                }, RegexOptions.IgnoreCase);
        }

        private string FormatCitation(string format, ICitation citation, IFormatProvider formatProvider)
        {
            string formattedCitation = string.Empty;

            switch (format)
            {
                // "G" produces the same output as FRN. A null or unknown code reaches default and
                // the base class formats it.
                case "G":
                case FRN:
                    formattedCitation = FormatFullReferenceNote(citation, formatProvider);
                    break;

                case SLE:
                    formattedCitation = FormatSourceListEntry(citation, formatProvider);
                    break;

                case SRN:
                    formattedCitation = FormatShortReferenceNote(citation, formatProvider);
                    break;

                default:
                    formattedCitation = base.InnerFormat(format, citation, formatProvider);
                    break;
            }

            return formattedCitation;
        }

        /// <summary>
        /// Joins location and citation text with the short-note rule, ignoring
        /// CitationInfo.IncludeCitationText. Trailing dots, spaces and commas are stripped and one
        /// period is added. Example: "p. 12" and "Entry" give "p. 12. Entry.". When both
        /// are empty it falls back to the full reference note.
        /// </summary>
        protected virtual string FormatSourceListEntry(ICitation citation, IFormatProvider formatProvider)
        {
            string s = PrepareShortReferenceNote(citation.Location, citation.CitationText);

            if (s != string.Empty)
            {
                return Regex.Replace(s, @"[\. ,]+$", string.Empty) + ".";
            }

            s = FormatFullReferenceNote(citation, formatProvider);

            return s;
        }

        protected virtual string FormatFullReferenceNote(ICitation citation, IFormatProvider formatProvider)
        {
            // A stored footnote, converted from RTF to plain text, takes precedence; when it is
            // non-empty, the Info flags and the master source are not read.
            string citationString = StringExtensions.RTFToPlainText(citation.Footnote, true);
            if (!string.IsNullOrEmpty(citationString))
                return citationString;

            // Info is a flag set. A part whose flag is off is passed as null, and the private
            // overload then leaves that part out.
            bool bIncludeText = ((citation.Info & CitationInfo.IncludeCitationText) > 0);
            bool bIncludeWebLink = ((citation.Info & CitationInfo.IncludeWebLink) > 0);

            return FormatFullReferenceNote(citation.Master, citation.Location, bIncludeText ? citation.CitationText : null,
                bIncludeWebLink ? citation.Url : null);
        }

        protected virtual string FormatShortReferenceNote(ICitation citation, IFormatProvider formatProvider)
        {
            bool bIncludeText = ((citation.Info & CitationInfo.IncludeCitationText) > 0);

            // The short note never includes the master source or the web link.
            return FormatShortReferenceNote(citation.Location, bIncludeText ? citation.CitationText : null);
        }

        /// <summary>
        /// Builds "master, detail. text. link." from the parts present. Example: master "Book",
        /// detail "p. 5" and text "Entry" give "Book, p. 5. ", then "Book, p. 5. Entry", and after
        /// the final period "Book, p. 5. Entry.".
        /// </summary>
        private string FormatFullReferenceNote(IMasterSource source, string citationDetail, string citationText, string webLink)
        {
            string citationString = string.Empty;

            if (source != null)
                citationString += source.ToString();

            if (!string.IsNullOrEmpty(citationDetail))
            {
                if (citationString != string.Empty)
                    citationString += ", ";

                citationString = citationString + citationDetail + ". ";
            }

            if (!string.IsNullOrEmpty(citationText))
            {
                // Trimming dots and spaces from both ends before each join leaves exactly one ". "
                // between parts, even when the earlier part ended with its own period.
                citationString = citationString.Trim(new char[] { '.', ' ' });
                if (citationString != string.Empty)
                    citationString += ". ";

                citationString += citationText;
            }

            if (!string.IsNullOrEmpty(webLink))
            {
                citationString = citationString.Trim(new char[] { '.', ' ' });
                if (citationString != string.Empty)
                    citationString += ". ";

                citationString += webLink;
            }

            citationString = citationString.Trim();
            // When every part is missing, the result is the unknown-citation resource text plus a
            // period, which IsUnknownCitation accepts.
            if (citationString == string.Empty)
                citationString = Resources.UnknownCitation;

            return citationString + ".";
        }

        private string FormatShortReferenceNote(string citationDetail, string citationText)
        {
            string s = PrepareShortReferenceNote(citationDetail, citationText);
            if (s == string.Empty)
                s = Resources.UnknownCitation;

            return s + ".";
        }

        /// <summary>
        /// Joins detail and text the same way as the full note, but without master or link and
        /// without a final period. It returns "" when both parts are empty, and both callers test
        /// for that.
        /// </summary>
        private string PrepareShortReferenceNote(string citationDetail, string citationText)
        {
            string citationString = string.Empty;

            if (!string.IsNullOrEmpty(citationDetail))
                citationString = citationString + citationDetail + ". ";

            if (!string.IsNullOrEmpty(citationText))
            {
                citationString = citationString.Trim(new char[] { '.', ' ' });
                if (citationString != string.Empty)
                    citationString += ". ";

                citationString += citationText;
            }

            return citationString.Trim();
        }

        #endregion // Override/Helper Methods

        #region Static Methods

        /// <summary>
        /// True only for the unknown-citation text alone or followed by exactly one period, which
        /// is the form the formatters above produce. The comparison is ordinal, so case must match.
        /// If the text is "U", then "U" and "U." pass, while "U.." fails the length test; null and
        /// empty give false.
        /// </summary>
        public static bool IsUnknownCitation(string citationString)
        {
            if (string.IsNullOrEmpty(citationString))
                return false;

            if (citationString.Length < Resources.UnknownCitation.Length ||
                citationString.Length > Resources.UnknownCitation.Length + 1)
                return false;
            
            if (!citationString.StartsWith(Resources.UnknownCitation, StringComparison.Ordinal))
                return false;

            if (citationString.Length == Resources.UnknownCitation.Length ||
                citationString[citationString.Length - 1] == '.')
                return true;

            return false;
        }

        #endregion // Static Methods

        #region Nested Types

        protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
        {
            // The unchecked cast throws InvalidCastException for a non-citation argument.
            ICitation citation = (ICitation)arg;
            return new MyCustomFormatter(citation, _options);
        }

        /// <summary>
        /// Hides the base formatter type with one that holds the citation, so template terms can
        /// read its fields.
        /// </summary>
        protected new class MyCustomFormatter : RtfFormatInfo.MyCustomFormatter
        {
            #region Protected Constructor

            protected ICitation _citation;

            public MyCustomFormatter(ICitation citation, FormatOptions options)
                : base(options)
            {
                _citation = citation;
            }

            #endregion

            #region Override/Helper Methods

            /// <summary>
            /// Each master-source term gives an empty string when the citation has no master.
            /// Otherwise the term asks the master to format itself with the same code.
            /// </summary>
            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    case MasterSource:
                        return (_citation.Master != null) ? _citation.Master.ToString() : string.Empty;
                    case Title:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(Title) : string.Empty;
                    case Author:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(Author) : string.Empty;
                    case PublisherName:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(PublisherName) : string.Empty;
                    case PublisherLocation:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(PublisherLocation) : string.Empty;
                    case PublishDate:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(PublishDate) : string.Empty;
                    case CallNumber:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(CallNumber) : string.Empty;
                    case Comments:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(Comments) : string.Empty;
                    case RepositoryName:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(RepositoryName) : string.Empty;
                    case RepositoryLocation:
                        return (_citation.Master != null) ? (_citation.Master as IFormattableEx).ToString(RepositoryLocation) : string.Empty;
                    case Citation:
                        return FormatCitation();
                    case CitationDetail:
                        return _citation.Location ?? string.Empty;
                    case CitationText:
                        return _citation.CitationText ?? string.Empty;
                    // An uppercase code opens a casing span and the matching lowercase code closes
                    // it. The markers travel through the rest of formatting until PostFormat turns
                    // them into cased text.
                    case "SC":
                        return TOKEN_BEGINSENTENCECASE;
                    case "sc":
                        return TOKEN_ENDSENTENCECASE;
                    case "TC":
                        return TOKEN_BEGINTITLECASE;
                    case "tc":
                        return TOKEN_ENDTITLECASE;
                    case "LC":
                        return TOKEN_BEGINLOWERCASE;
                    case "lc":
                        return TOKEN_ENDLOWERCASE;
                    default:
                        return base.ReplaceTerm(term);
                }
            }

            /// <summary>
            /// Starts from the location and adds text and link only when their Info flags are set,
            /// with no final period. For example, "p. 3" with included text "Entry" gives "p. 3.
            /// Entry". When all parts are missing, it returns the unknown-citation text without a
            /// period.
            /// </summary>
            private string FormatCitation()
            {
                string citationString = string.Empty;

                if (!string.IsNullOrEmpty(_citation.Location))
                    citationString += _citation.Location;

                if (((_citation.Info & CitationInfo.IncludeCitationText) > 0) && !string.IsNullOrEmpty(_citation.CitationText))
                {
                    citationString = citationString.Trim(new char[] { '.', ' ' });
                    if (citationString != string.Empty)
                        citationString += ". ";

                    citationString += _citation.CitationText;
                }

                if (((_citation.Info & CitationInfo.IncludeWebLink) > 0) && !string.IsNullOrEmpty(_citation.Url))
                {
                    citationString = citationString.Trim(new char[] { '.', ' ' });
                    if (citationString != string.Empty)
                        citationString += ". ";

                    citationString += _citation.Url;
                }

                citationString = citationString.Trim();
                if (citationString.Trim() == string.Empty)
                {
                    citationString = Resources.UnknownCitation;
                }

                return citationString;
            }

            #endregion
        }

        #endregion
    }
}
