using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Formats master sources by CitationFormatInfo's codes: "T" the title, "A" the author, "PN",
    /// "PL" and "PD" the publisher's name and location and the publish date, "CN" the call number,
    /// "CM" the comments, "RN" and "RL" the name and address of the source's repository. "G" is
    /// the author, a comma and the title, or the title alone.
    /// </summary>
    public class SourceFormatInfo : FormatInfo
    {
        private const string GeneralFormat = "[{0:A}, ]{0:T}";

        public static SourceFormatInfo Default
        {
            get { return GetDefault<IMasterSource, SourceFormatInfo>(); }
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            var source = arg as IMasterSource;
            if (source != null)
            {
                var repository = (arg as ISource)?.Repository;
                switch (format)
                {
                    case "G":
                        return base.InnerFormat(GeneralFormat, arg, formatProvider);
                    case CitationFormatInfo.Title:
                        return source.Title;
                    case CitationFormatInfo.Author:
                        return source.Author;
                    case CitationFormatInfo.PublisherName:
                        return source.PublisherName;
                    case CitationFormatInfo.PublisherLocation:
                        return source.PublisherLocation;
                    case CitationFormatInfo.PublishDate:
                        return source.PublishDate;
                    case CitationFormatInfo.CallNumber:
                        return source.CallNumber;
                    case CitationFormatInfo.Comments:
                        return source.Comment;
                    case CitationFormatInfo.RepositoryName:
                        return repository?.Name;
                    case CitationFormatInfo.RepositoryLocation:
                        return repository?.Address;
                }
            }
            return base.InnerFormat(format, arg, formatProvider);
        }
    }
}
