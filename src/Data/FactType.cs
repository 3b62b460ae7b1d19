/*
 * Holds a fact type's ID, name, labels, info and sentence format, all copied from a FactTypeData
 * object by Update, which the constructor calls and which can be called again later to refresh
 * every field at once. The interface members are implemented explicitly, so callers reach them
 * through IFactType, IIdentifiable or IFormattableEx rather than through the class itself. Every
 * ToString overload hands this object, plus whatever format string and provider it received, to
 * the one _formatter, so replacing Formatter changes the rendering of all of them together.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class FactType : IFactType
    {
        private FactTypeID _id ;
        private string _name;
        private string _label;
        private string _shortLabel;
        private string _abbLabel;
        private FactTypeInfo _info;
        private string _sentence = "{0:lf}: {0:d} in {0:p} ({0:t})";
        /// <summary>
        /// Starts as the shared default formatter; it is protected and settable so a subclass or a
        /// caller can switch how this instance renders.
        /// </summary>
        protected FormatInfo _formatter = FactTypeFormatInfo.Default;

        public FactType(FactTypeData data)
        {
            Update(data);
        }

        /// <summary>
        /// Overwrites every field, including label, info and sentence format, so values set earlier
        /// through the IFactType setters are replaced by the incoming data.
        /// </summary>
        public void Update(FactTypeData data)
        {
            _id = data.ID;
            _name = data.Name;
            _label = data.Label;
            _info = data.Info;
            _shortLabel = data.ShortLabel;
            _abbLabel = data.AbbreviatedLabel;
            _sentence = data.DefaultSentence;
        }

        #region IIdentifiable implementation
        FactTypeID IIdentifiable<FactTypeID>.ID => _id;

        #endregion

        #region IFactType Members
        FactTypeInfo IFactType.Info { get => _info; set => _info = value; }
        /// <summary>
        /// Name has no interface setter, so after construction only Update can change it.
        /// </summary>
        string IFactType.Name => _name;
        string IFactType.Label { get => _label; set => _label = value; }
        string IFactType.ShortLabel { get => _shortLabel; set => _shortLabel = value; }
        string IFactType.AbbreviatedLabel { get => _abbLabel; set => _abbLabel = value; }
        string IFactType.SentenceFormat { get => _sentence; set => _sentence = value; }

        #endregion

        /// <summary>
        /// Null format and null provider leave the choice of default output entirely to the
        /// formatter.
        /// </summary>
        string IFormattableEx.ToString() => _formatter.Format(null, this, null);
        string IFormattableEx.ToString(string format) => _formatter.Format(format, this, null);
        string IFormattableEx.ToString(IFormatProvider formatProvider) => _formatter.Format(null, this, formatProvider);

        #region IFormattableEx -- extends system's IFormattable
        public FormatInfo Formatter
        {
            get => _formatter;
            set => _formatter = value;
        }

        //IFormattable.ToString(string, IFormatProvider) has been implemented
        string IFormattable.ToString(string format, IFormatProvider formatProvider) => _formatter.Format(format, this, formatProvider);
        #endregion
    }
}
