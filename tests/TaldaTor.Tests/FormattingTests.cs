/*
 * Checks how facts, fact types, sources, citations and the RTF helpers turn into text. Each test
 * builds model objects, often through Make from ModelTests.cs, and compares ToString output for
 * the default format or a given one. Templates use {0:code} terms, and a bracketed part drops out
 * when its term is empty. Citation flags, format constants, casing spans and italic spans decide
 * which parts appear and how. The RTF tests go both ways: they build RTF from text, font and
 * color, and they reduce RTF back to plain text.
 */
using System;
using System.Drawing;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Xunit;

// Mono's Windows Forms and libgdiplus break their native heap when two threads start them at once,
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldaTor.Tests
{
    public class FactFormattingTests
    {
        /// <summary>
        /// Every part after the label is in brackets, so each one drops out when its date, place or
        /// text term is empty; with only a place set, the fact reads "Flood: in Boston".
        /// </summary>
        private const string OptionalSentence = "{0:lf}:[ {0:d}][ in {0:p}][ ({0:t})]";

        [Fact]
        public void AFactReadsAsItsTypesSentence()
        {
            // Make.Fact dates the fact 1 January of the given year and uses Make.Sentence, so the
            // default ToString fills the label, date, place and text terms of that sentence.
            var fact = Make.Fact(FactTypeID.BirthEvent, 1900, "Boston", "at home");
            Assert.Equal("Birth: 1 Jan 1900 in Boston (at home)", fact.ToString());
            // A lone code gives only its own part, here the place name.
            Assert.Equal("Boston", fact.ToString("p"));
            // The cast picks the fact type's IFormattableEx ToString, which is expected to give
            // the label alone.
            Assert.Equal("Birth", ((IFormattableEx)fact.Type).ToString());
        }

        [Fact]
        public void OptionalPartsDropWhenTheirCodesAreEmptyAndSettersChangeTheText()
        {
            // The fact starts with no date and no text, so the first check shows both of those
            // bracketed parts gone.
            var fact = new Fact(null, new FactData { Type = Make.Type(FactTypeID.Custom, "Flood", OptionalSentence), Place = new Place("Boston") });
            Assert.Equal("Flood: in Boston", fact.ToString());
            // Date and Text are set after construction, and the next ToString is expected to show
            // them.
            fact.Date = new Date(new DateTime(1900, 3, 2));
            fact.Text = "great";
            Assert.Equal("Flood: 2 Mar 1900 in Boston (great)", fact.ToString());
            // Clearing the place drops only the " in ..." part; the date and text stay.
            fact.Place = null;
            Assert.Equal("Flood: 2 Mar 1900 (great)", fact.ToString());
        }

        [Fact]
        public void AHistoricalFactTypeReadsAsItsLabel()
        {
            // The parameterless ToString and the general "G" format are both expected to give the
            // label passed to the constructor.
            IFactType type = new HistoricalFactType("Flood");
            Assert.Equal("Flood", type.ToString());
            Assert.Equal("Flood", type.ToString("G", null));
        }
    }

    public class SourceFormattingTests
    {
        [Fact]
        public void ASourceGivesEachOfItsFieldsByCode()
        {
            // Each source field holds a distinct value, so every format code below can be matched
            // to exactly one field.
            var source = new Source(new MasterSourceData { Title = "Census", Author = "Bureau", PublisherName = "GPO", PublisherLocation = "Washington", PublishDate = "1901", CallNumber = "C-1", Comments = "faded" });
            source.Repository = new Repository(new RepositoryData { Name = "Archive", Address = "Main St" });
            // The default text is "author, title"; the last check shows it falls back to the title
            // alone when there is no author.
            Assert.Equal("Bureau, Census", source.ToString());
            // The codes map in order: T title, A author, PN and PL publisher name and place, PD
            // publish date, CN call number, CM comments, RN and RL the repository's name and
            // address.
            Assert.Equal(new[] { "Census", "Bureau", "GPO", "Washington", "1901", "C-1", "faded", "Archive", "Main St" },
                Array.ConvertAll(new[] { "T", "A", "PN", "PL", "PD", "CN", "CM", "RN", "RL" }, source.ToString));
            Assert.Equal("Census", new Source(new MasterSourceData { Title = "Census" }).ToString());
        }
    }

    public class CitationFormattingTests
    {
        /// <summary>
        /// Every citation made here has the same source title, location, text and link, and only
        /// the flags and the footnote vary, so each check isolates what one flag or format constant
        /// changes.
        /// </summary>
        private static SourceCitation Citation(CitationInfo info = 0, string footnote = null)
        {
            return new SourceCitation(new CitationData { Master = new Source(new MasterSourceData { Title = "Census" }), Location = "p. 4", CitationText = "Smith", Url = "http://example.org/c", Info = info, Footnote = footnote });
        }

        [Fact]
        public void TheFullReferenceNoteIncludesTextAndLinkOnlyByTheirFlags()
        {
            // The default ToString and FRN give the same full note: title, location, then the
            // citation text because IncludeCitationText is set, ending with a period.
            Assert.Equal("Census, p. 4. Smith.", Citation(CitationInfo.IncludeCitationText).ToString());
            Assert.Equal("Census, p. 4. Smith.", Citation(CitationInfo.IncludeCitationText).ToString(CitationFormatInfo.FRN));
            // With no flags, the text and the link are left out even though both are stored.
            Assert.Equal("Census, p. 4.", Citation().ToString());
            // IncludeWebLink adds the link where the text would go.
            Assert.Equal("Census, p. 4. http://example.org/c.", Citation(CitationInfo.IncludeWebLink).ToString());
            // SRN leaves out the source title; SLE includes the citation text even without the
            // flag.
            Assert.Equal("p. 4. Smith.", Citation(CitationInfo.IncludeCitationText).ToString(CitationFormatInfo.SRN));
            Assert.Equal("p. 4.", Citation().ToString(CitationFormatInfo.SRN));
            Assert.Equal("p. 4. Smith.", Citation().ToString(CitationFormatInfo.SLE));
        }

        [Fact]
        public void AnRtfFootnoteOverridesEverythingAsPlainText()
        {
            // The footnote is RTF, so it replaces the built note and is reduced to plain text: the
            // line break becomes a space and the bold control words vanish.
            var citation = Citation(CitationInfo.IncludeCitationText, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Census of\line \b 1900\b0}");
            Assert.Equal("Census of 1900", citation.ToString());
        }

        [Fact]
        public void AnEmptyCitationIsTheUnknownCitation()
        {
            // With no source, location or text, every note format gives the same placeholder,
            // ending in a period.
            var empty = new SourceCitation(new CitationData());
            Assert.Equal("Unknown citation.", empty.ToString());
            Assert.Equal("Unknown citation.", empty.ToString(CitationFormatInfo.SRN));
            Assert.Equal("Unknown citation.", empty.ToString(CitationFormatInfo.SLE));
            // A raw "{0:C}" template gives the placeholder without its period.
            Assert.Equal("Unknown citation", empty.ToString("{0:C}"));
            // IsUnknownCitation accepts the placeholder with or without one final period, and
            // rejects two periods, other punctuation, other text and null.
            Assert.True(CitationFormatInfo.IsUnknownCitation("Unknown citation"));
            Assert.True(CitationFormatInfo.IsUnknownCitation(empty.ToString()));
            Assert.False(CitationFormatInfo.IsUnknownCitation("Unknown citation.."));
            Assert.False(CitationFormatInfo.IsUnknownCitation("Unknown citation!"));
            Assert.False(CitationFormatInfo.IsUnknownCitation("Census."));
            Assert.False(CitationFormatInfo.IsUnknownCitation(null));
        }

        [Fact]
        public void TemplateTermsFillFromTheCitationAndItsSource()
        {
            // Each term reads one value from the citation, its source or the source's repository;
            // ms is the source's "author, title" text, and C joins the location and the citation
            // text the way the full note does.
            var source = new Source(new MasterSourceData { Title = "Census", Author = "Bureau", PublisherName = "GPO", PublisherLocation = "Washington", PublishDate = "1901", CallNumber = "C-1", Comments = "faded" });
            source.Repository = new Repository(new RepositoryData { Name = "Archive", Address = "Main St" });
            var citation = new SourceCitation(new CitationData { Master = source, Location = "p. 4", CitationText = "Smith", Info = CitationInfo.IncludeCitationText });
            Assert.Equal("Bureau, Census|Census|Bureau|GPO|Washington|1901|C-1|faded|Archive|Main St|p. 4. Smith|p. 4|Smith",
                citation.ToString("{0:ms}|{0:T}|{0:A}|{0:PN}|{0:PL}|{0:PD}|{0:CN}|{0:CM}|{0:RN}|{0:RL}|{0:C}|{0:cd}|{0:ct}"));
            // With no publisher name, the bracketed " (PN)" part drops out while ", cd" stays.
            var bare = new SourceCitation(new CitationData { Master = new Source(new MasterSourceData { Title = "Census" }), Location = "p. 4" });
            Assert.Equal("Census, p. 4", bare.ToString("{0:T}[, {0:cd}][ ({0:PN})]"));
        }

        [Fact]
        public void CasingTermsChangeTheirSpan()
        {
            // The mixed-case input shows what each span does: SC..sc capitalizes the first letter
            // and lowers the rest, TC..tc capitalizes each word, and LC..lc lowers its span.
            var citation = new SourceCitation(new CitationData { CitationText = "the CENSUS of ohio", Location = "PAGE 4" });
            Assert.Equal("The census of ohio", citation.ToString("{0:SC}{0:ct}{0:sc}"));
            // In nested spans, the inner LC lowers the text and the outer TC then capitalizes each
            // word.
            Assert.Equal("The Census Of Ohio", citation.ToString("{0:TC}{0:LC}{0:ct}{0:lc}{0:tc}"));
            // A span changes only the terms inside it, so the citation text after it keeps its own
            // case.
            Assert.Equal("page 4: the CENSUS of ohio", citation.ToString("{0:LC}{0:cd}{0:lc}: {0:ct}"));
            Assert.Equal("page 4: the census of ohio", citation.ToString("{0:LC}{0:cd}{0:lc}: {0:LC}{0:ct}{0:lc}"));
            // SC inside LC gives the same result as SC alone.
            Assert.Equal("The census of ohio", citation.ToString("{0:LC}{0:SC}{0:ct}{0:sc}{0:lc}"));
        }

        [Fact]
        public void ItalicTermsMakeAnRtfDocumentOnlyWithTheRtfOption()
        {
            var citation = new SourceCitation(new CitationData { Master = new Source(new MasterSourceData { Title = "Census" }), Location = "p. 4" });
            // Italic terms turn the whole result into an RTF document, with the title between \i
            // and \i0.
            string rtf = citation.ToString("{0:I}{0:T}{0:i}, {0:cd}");
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(@"\i Census\i0 , p. 4", rtf);
            // With a formatter whose Options is set to NEWLINE alone, the same template gives
            // plain text without the italics.
            citation.Formatter = new TemplatizedCitationFormatInfo { Options = RtfFormatInfo.FormatOptions.NEWLINE };
            Assert.Equal("Census, p. 4", citation.ToString("{0:I}{0:T}{0:i}, {0:cd}"));
        }

        [Fact]
        public void TrailingPunctuationAndLineBreaksAreTidied()
        {
            // The location ends in " ,.", which is tidied to a single period, and a run of blank
            // lines in the text shrinks to one line break.
            var citation = new SourceCitation(new CitationData { Location = "p. 4 ,.", CitationText = "first\r\n\r\n\nsecond" });
            Assert.Equal("p. 4.", citation.ToString("{0:cd}"));
            Assert.Equal("first\r\nsecond", citation.ToString("{0:ct}"));
            // With Options set to None, the line break becomes a space instead.
            citation.Formatter = new TemplatizedCitationFormatInfo { Options = RtfFormatInfo.FormatOptions.None };
            Assert.Equal("first second", citation.ToString("{0:ct}"));
            // Citation text that is itself RTF comes out as its plain text.
            citation.CitationText = @"{\rtf1\ansi Smith}";
            Assert.Equal("Smith", citation.ToString("{0:ct}"));
        }
    }

    public class RtfTests
    {
        [Fact]
        public void TextToRtfSetsFontSizeStyleAndColor()
        {
            // The font sets every style flag, so each style's on and off control words can be
            // checked.
            var font = new Font(FontFamily.GenericSerif, 9, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout);
            // The 9-point size becomes \fs18 because RTF counts half points; the braces in the
            // text are escaped, and the line break becomes \par.
            string rtf = RtfUtils.TextToRtf("Dear {Ann}\r\nYours", font, Color.FromArgb(200, 10, 20));
            Assert.Contains(@"\fcharset0 " + font.FontFamily.Name + ";", rtf);
            // The color table has one entry, so \cf1 selects that color and \cf0 returns to the
            // default after the text.
            Assert.Contains(@"{\colortbl ;\red200\green10\blue20;}", rtf);
            Assert.Contains(@"\cf1\ul\b\i\strike\f0\fs18 Dear \{Ann\}\par", rtf);
            Assert.Contains(@"\cf0\ulnone\b0\i0\strike0", rtf);
            // The closing paragraph mark gives a last empty line.
            Assert.Equal("Dear {Ann}" + Environment.NewLine + "Yours", RtfUtils.RtfToText(rtf, false).TrimEnd());
            // With the flag true, line breaks turn into spaces.
            Assert.Equal("Dear {Ann} Yours", RtfUtils.RtfToText(rtf, true).TrimEnd());

            // A black color and a regular font leave out both the color table and the bold control
            // word.
            string plain = RtfUtils.TextToRtf("Hi", new Font(FontFamily.GenericSansSerif, 8), Color.Black);
            Assert.DoesNotContain("colortbl", plain);
            Assert.DoesNotContain(@"\b", plain);
            Assert.Contains(@"\fs16 Hi", plain);
            // 8.25 points doubles to 16.5 half points, which comes out as \fs16.
            Assert.Contains(@"\fs16 Hi", RtfUtils.TextToRtf("Hi", new Font(FontFamily.GenericSansSerif, 8.25f), Color.Black));
            // Empty text still gives an RTF document, and null text gives the same result as empty
            // text whatever the color.
            Assert.StartsWith(@"{\rtf1", RtfUtils.TextToRtf("", font, Color.Red));
            Assert.Equal(RtfUtils.TextToRtf(null, font, Color.Red), RtfUtils.TextToRtf("", font, Color.Blue));
            // A null font is expected to throw NullReferenceException.
            Assert.Throws<NullReferenceException>(() => RtfUtils.TextToRtf("Hi", null, Color.Black));
        }

        [Fact]
        public void RtfIsRecognizedAndTurnedIntoPlainText()
        {
            const string rtf = @"{\rtf1\ansi line one\par line two}";
            // The RtfFormatInfo check also finds RTF that starts after a first line of plain text;
            // the RtfUtils check rejects plain text that only contains the word.
            Assert.True(RtfUtils.StringIsRtf(rtf));
            Assert.True(RtfFormatInfo.StringIsRtf("note\n" + rtf));
            Assert.False(RtfUtils.StringIsRtf("plain rtf1"));
            Assert.False(RtfUtils.StringIsRtf(null));
            // FastRtfToText turns \par into Environment.NewLine, while the RTFToPlainText
            // extension with true joins the lines with a space.
            Assert.Equal("line one" + Environment.NewLine + "line two", RtfFormatInfo.FastRtfToText(rtf));
            Assert.Equal("line one line two", rtf.RTFToPlainText(true));
            // Plain text given to RTFToPlainText comes back unchanged, line breaks included, even
            // with the flag true.
            Assert.Equal("a\r\nb", "a\r\nb".RTFToPlainText(true));
            // RtfToText on plain text with true replaces the CRLF with a space but keeps the lone
            // LF.
            Assert.Equal("a b\nc", RtfUtils.RtfToText("a\r\nb\nc", true));
            Assert.Equal("plain", RtfFormatInfo.StripRtf("plain"));
            Assert.Null(RtfFormatInfo.FastRtfToText(null));
        }

        [Fact]
        public void ARelationshipsReferenceNumberIsItsID()
        {
            // The reference number is "U" followed by the numeric relationship ID.
            Assert.Equal("U5", new Relationship(new RelationshipData { ID = (RelationshipID)5 }).GetAutoReferenceNumber());
        }
    }
}
