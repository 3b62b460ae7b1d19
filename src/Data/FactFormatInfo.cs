using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Formats facts: "G" is the fact type's sentence; "lf" gives the type's label, "d" the date,
    /// "p" the place's name and "t" the text. A fact's text is kept under its ID until FlushCache,
    /// which Fact's setters call.
    /// </summary>
    public class FactFormatInfo : FormatInfo
    {
        public static FactFormatInfo Default
        {
            get { return GetDefault<IFact, FactFormatInfo>(); }
        }

        protected override string GetCacheKey(object obj)
        {
            var fact = obj as IFact;
            return fact == null ? null : fact.ID.Value;
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            var fact = arg as IFact;
            if (fact != null)
            {
                switch (format)
                {
                    case "G":
                        return base.InnerFormat(fact.Type.SentenceFormat ?? string.Empty, arg, formatProvider);
                    case "lf":
                        return fact.Type.Label;
                    case "d":
                        return fact.Date == null ? string.Empty : fact.Date.ToString();
                    case "p":
                        return fact.Place == null ? string.Empty : fact.Place.Name;
                    case "t":
                        return fact.Text;
                }
            }
            return base.InnerFormat(format, arg, formatProvider);
        }
    }
}
