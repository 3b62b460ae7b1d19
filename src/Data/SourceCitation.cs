/*
 * Holds one citation's fields and hands the making of its text to a formatter. The constructor
 * copies the fields from CitationData, and only ID and PID stay fixed afterwards. The media and
 * note managers are made on demand. Every ToString overload passes the citation itself to the
 * current formatter, along with the format and provider it received.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// A citation of a master source, with its media, notes and evidence. Its text comes from
    /// CitationFormatInfo.Default unless another formatter is set.
    /// </summary>
    public class SourceCitation : ICitation, IFormattableEx, IMasterSourceContainer, IMediaContainer, IEvidence, INoteContainer
    {
        private readonly SourceID _id;
        private readonly SourceID _pid;
        /// <summary>
        /// All citations start with the same shared default instance, and setting Formatter
        /// replaces it for this citation only.
        /// </summary>
        private FormatInfo _formatter = CitationFormatInfo.Default;
        private MediaManager _media;
        private NoteManager _notes;

        /// <summary>
        /// CitationData carries no evidence values, so those start at their defaults: Score 0,
        /// Calculated false, and Justification and the nullable flags null.
        /// </summary>
        public SourceCitation(CitationData data)
        {
            _id = data.ID;
            _pid = data.PID;
            Info = data.Info;
            Master = data.Master;
            Location = data.Location;
            CitationText = data.CitationText;
            Footnote = data.Footnote;
            Abbreviation = data.Abbreviation;
            Url = data.Url;
        }

        #region ICitation Members

        public SourceID ID
        {
            get { return _id; }
        }

        public SourceID PID
        {
            get { return _pid; }
        }

        public CitationInfo Info { get; set; }
        public IMasterSource Master { get; set; }
        public string Location { get; set; }
        public string CitationText { get; set; }
        public string Footnote { get; set; }
        public string Abbreviation { get; set; }
        public string Url { get; set; }

        #endregion

        #region IEvidence Members

        public int Score { get; set; }
        public bool Calculated { get; set; }
        public string Justification { get; set; }
        public bool? Original { get; set; }
        public bool? Clear { get; set; }
        public bool? Primary { get; set; }
        public bool? Direct { get; set; }

        #endregion

        #region IMasterSourceContainer Members

        /// <summary>
        /// Makes the master source from its data and sets it as this citation's Master.
        /// </summary>
        public IMasterSource Create(MasterSourceData data)
        {
            // Replaces any existing master and returns the new source.
            Master = new Source(data);
            return Master;
        }

        #endregion

        #region IMediaContainer, INoteContainer Members

        /// <summary>
        /// Created on first access.
        /// </summary>
        public MediaManager Media
        {
            get
            {
                // The manager is made once, and later accesses return that same instance.
                if (_media == null)
                    _media = new GenericMediaManager();
                return _media;
            }
        }

        /// <summary>
        /// Created on first access; its notes belong to this citation.
        /// </summary>
        public NoteManager Notes
        {
            get
            {
                if (_notes == null)
                    _notes = new GenericNoteManager(this);
                return _notes;
            }
        }

        #endregion

        #region IFormattableEx Members

        public override string ToString()
        {
            // FormatInfo.Format turns the null format into "G", so this returns the formatter's
            // general text. The null provider is passed on unchanged.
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

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _formatter.Format(format, this, formatProvider);
        }

        public FormatInfo Formatter
        {
            get { return _formatter; }
            set { _formatter = value; }
        }

        #endregion
    }
}
