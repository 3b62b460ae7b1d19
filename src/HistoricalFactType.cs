/*
 * Describes a fixed, locked fact type for historical events, where only the label can be changed.
 * Its ID is always Unknown and its name is "_HIST". It always allows place, date and description.
 * The setters for info, short label, abbreviated label and sentence format ignore their values.
 * Every ToString variant delegates to the current FormatInfo, passing this object.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Represents an event that has happened in history.
    /// </summary>
    internal class HistoricalFactType : IFactType
    {
        string _label;
        /// <summary>
        /// Starts as the shared default formatter; the Formatter setter can replace it but never
        /// with null.
        /// </summary>
        FormatInfo _formatter = FactTypeFormatInfo.Default;

        /// <summary>
        /// Initializes the class with the given label.
        /// </summary>
        internal HistoricalFactType(string label)
        {
            _label = label;
        }

        /// <summary>
        /// This type cannot be updated from stored data; any call throws.
        /// </summary>
        public void Update(FactTypeData data)
        {
            throw new NotSupportedException();
        }

        FactTypeID IIdentifiable<FactTypeID>.ID
        {
            get { return FactTypeID.Unknown; }
        }

        FactTypeInfo IFactType.Info
        {
            get
            {
                // The same fixed flags are always returned, and the setter discards any
                // assignment.
                return FactTypeInfo.HasPlace | FactTypeInfo.HasDate | FactTypeInfo.HasDescription | FactTypeInfo.Locked;
            }
            set { }
        }

        string IFactType.Name
        {
            get { return "_HIST"; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string ShortLabel
        {
            // First six characters of the label, or the whole label if shorter: "Revolution" gives
            // "Revolu". A null label stays null.
            get { return _label == null ? null : _label.Substring(0, Math.Min(_label.Length, 6)); }
            set { }
        }

        public string AbbreviatedLabel
        {
            // First two characters of the label, so "Revolution" gives "Re".
            get { return _label == null ? null : _label.Substring(0, Math.Min(_label.Length, 2)); }
            set { }
        }

        public string SentenceFormat
        {
            get
            {
                return "{0:lf}:[ {0:d}][ in {0:p}][ ({0:t})]";
            }
            set { }
        }

        #region IFormattableEx Members

        string IFormattableEx.ToString()
        {
            return _formatter.Format(null, this, null);
        }

        string IFormattableEx.ToString(string format)
        {
            return _formatter.Format(format, this, null);
        }

        string IFormattableEx.ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        FormatInfo IFormattableEx.Formatter
        {
            get
            {
                return _formatter;
            }
            set
            {
                // A null assignment is ignored, so formatting always has a formatter to call.
                if (value != null)
                    _formatter = value;
            }
        }

        #endregion

        #region IFormattable Members

        string IFormattable.ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        #endregion
    }
}
