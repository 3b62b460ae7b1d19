/*
 * Formats fact types for display. One instance is shared per IFactType through GetDefault.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Formats fact types: "G" gives the label.
    /// </summary>
    public class FactTypeFormatInfo : FormatInfo
    {
        public static FactTypeFormatInfo Default
        {
            get { return GetDefault<IFactType, FactTypeFormatInfo>(); }
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            var type = arg as IFactType;
            // Only the bare "G" code is handled here. A template such as "{0:G}" still reaches the
            // label, because the base class calls this override again for each code.
            if (type != null && format == "G")
                return type.Label;
            return base.InnerFormat(format, arg, formatProvider);
        }
    }
}
