/*
 * Holds one fact built from a FactData and an owner: its ID, type, text, date, place and privacy
 * flag. All string output goes through a FormatInfo. Each setter that changes content calls
 * FlushCache on it, so strings cached before the change are not reused. Citation, media and note
 * managers are created on first access. A deep media request also gathers media from each
 * citation.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Represents an event or fact about a <see cref="Person" />. Facts may have a <see cref="IFactType" />, date, and place.
    /// </summary>
    /// <postcondition>unique Fact ID</postcondition>
    /// <remarks>
    /// A Fact represents any event or state of a person, including birth and death information, residences, marriages, work history, and others.
    /// 
    /// The Fact can have one or more <see cref="IMedia" />, which allows, among other things, for a note to be linked to a Fact.
    /// </remarks>
    public class Fact : IFact
    {
        #region Member Variables

        /// <summary>
        /// Untyped. The clan's fact manager sets it to the clan on attach and to null on detach.
        /// </summary>
        private object _owner;

        private FactID _id;
        private IFactType _type;
        private string _text;
        private IDate _date;
        private IPlace _place;
        private bool _private;
        protected FormatInfo _formatter = FactFormatInfo.Default;

        private CitationManager _citations;
        private MediaManager _media;
        private NoteManager _notes;

        #endregion

        #region Constructors

        public Fact(object owner, FactData data)
        {
            _owner = owner;

            // Data without a valid ID gets a new GUID string, so every fact has an ID; a valid ID,
            // such as one a Clan assigned, is kept.
            _id = data.ID.IsValid ? data.ID : (FactID)Guid.NewGuid().ToString();
            _type = new FactType(data.Type);
            // The type is wrapped in a new FactType. The place is copied into a new Place, or
            // stays null. The date is stored as given.
            _text = data.Text != null ? data.Text.Text : null;
            _date = data.Date;
            _place = (data.Place == null) ? null : new Place(data.Place);
        }

        #endregion

        #region IFact Members

        public FactID ID
        {
            get { return _id; }
        }

        public IFactType Type
        {
            get { return _type; }
        }

        public IDate Date
        {
            get { return _date; }
            // The cast means any IDate that is not a Date throws InvalidCastException; null passes
            // through.
            set { _date = (Date)value; _formatter.FlushCache(); }
        }

        public IPlace Place
        {
            get { return _place; }
            set { _place = value; _formatter.FlushCache(); }
        }

        public bool IsPrivate
        {
            get { return _private; }
            set { _private = value; _formatter.FlushCache(); }
        }

        public bool IsPreferred
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public bool HasAttachments
        {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; _formatter.FlushCache(); }
        }


        #endregion

        #region IFormattable Members

        public override string ToString()
        {
            // A null format leaves the choice of output to the formatter.
            return _formatter.Format(null, this, null);
        }

        public string ToString(string format)
        {
            return _formatter.Format(format, this, null);
        }


        public string ToString(IFormatProvider formatProvider)
        {
            return _formatter.Format(null, this, formatProvider);
        }

        /// <summary>
        /// Retrieves the <see cref="FormatInfo" /> object that governs string generation of this object.
        /// </summary>
        public FormatInfo Formatter
        {
            // Replacing the formatter changes the output of all ToString overloads of this fact.
            get { return _formatter; }
            set { _formatter = value; }
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        #endregion

        #region IEquatable<IFact> Members

        public bool Equals(IFact other)
        {
            if (other == null)
                return false;

            // Only another Fact with the same ID is equal; other IFact implementations never are.
            return (other as Fact != null && other.ID == this.ID);
        }

        #endregion

        #region ICitationContainer Members

        public CitationManager Citations
        {
            get
            {
                // Created on first use and kept for the fact's lifetime.
                if (_citations == null)
                    _citations = new GenericCitationManager();
                return _citations;
            }
        }

        #endregion

        #region IFactContainer Members

        public object Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        #endregion

        #region IRelatableContainer Members

        /// <summary>
        /// Reachable only through IMediaContainer.
        /// </summary>
        MediaManager IMediaContainer.Media
        {
            get
            {
                if (_media == null)
                    _media = new MyMediaManager(this);
                return _media;
            }
        }

        private class MyMediaManager : GenericMediaManager
        {
            private Fact _fact;
            public MyMediaManager(Fact f)
            {
                _fact = f;
            }

            [Obsolete]
            protected override IList<IMedia> InnerGetAll(bool deep)
            {
                // Starts with the fact's own media. With deep set, it appends each citation's
                // media, also requested deep; every citation must be an IMediaContainer or the
                // foreach cast throws.
                List<IMedia> media = new List<IMedia>(_items.Values);
                if (deep)
                {
                    // citation media
                    foreach (IMediaContainer container in _fact.Citations.GetAll())
                    {
                        media.AddRange(container.Media.GetAll(deep));
                    }
                }

                return media;
            }
        }
        #endregion

        #region INoteContainer Members

        NoteManager INoteContainer.Notes
        {
            get
            {
                // The note manager is created with this fact passed in.
                if (_notes == null)
                    _notes = new GenericNoteManager(this);
                return _notes;
            }
        }

        #endregion       
    }
}
