/*
 * Wraps a SourceCitation so it can be passed wherever a citation, evidence, media, note or
 * master-source container is expected. Nearly every member forwards to that one stored citation:
 * getters read from it and setters write into it, so the wrapper holds no citation data of its
 * own. PID is the exception, since the wrapper can override it with its own value, while ID always
 * comes from the citation. Evidence and note members are implemented explicitly and reach the
 * citation through interface casts.
 */
using System;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public partial class SourceCitationReference : ICitation, IIdentifiable<SourceID>, IFormattableEx, IFormattable, IMasterSourceContainer, IFactory<IMasterSource, MasterSourceData>, IMediaContainer, IEvidence, INoteContainer
    {
        /// <summary>
        /// Every forwarding member below reads and writes this stored citation.
        /// </summary>
        public SourceCitationReference(SourceCitation citation)
        {
            _citation = citation;
        }

        #region ICitation Members

        public CitationInfo Info
        {
            get { return _citation.Info; }
            set { _citation.Info = value; }
        }

        public IMasterSource Master
        {
            get { return _citation.Master; }
            set { _citation.Master = value; }
        }

        public string Location
        {
            get { return _citation.Location; }
            set { _citation.Location = value; }
        }

        public string CitationText
        {
            get { return _citation.CitationText; }
            set { _citation.CitationText = value; }
        }

        public string Footnote
        {
            get { return _citation.Footnote; }
            set { _citation.Footnote = value; }
        }

        public string Abbreviation
        {
            get { return _citation.Abbreviation; }
            set { _citation.Abbreviation = value; }
        }

        public string Url
        {
            get { return _citation.Url; }
            set { _citation.Url = value; }
        }

        #endregion

        #region IIdentifiable<SourceID> Members

        /// <summary>
        /// Returns the wrapped citation itself rather than this wrapper, for callers that need the
        /// underlying object.
        /// </summary>
        public ICitation SourceCitation
        {
            get { return _citation; }
        }

        public SourceID ID
        {
            // ID has no override here, unlike PID, so it always matches the wrapped citation.
            get { return _citation.ID; }
        }

        public SourceID PID
        {
            // A parent ID set on the wrapper wins only while its IsValid is true. Assigning an
            // invalid ID makes the getter fall back to the citation's PID, and the setter never
            // changes the citation's PID.
            get { return _pid.IsValid ? _pid : _citation.PID; }
            set { _pid = value; }
        }

        #endregion

        #region IFormattableEx Members

        public string ToString(string format)
        {
            // The ToString overloads and Formatter all defer to the citation, so the output is
            // whatever the citation produces for the same arguments.
            return _citation.ToString(format);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return _citation.ToString(formatProvider);
        }

        public FormatInfo Formatter
        {
            get { return _citation.Formatter; }
            set { _citation.Formatter = value; }
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _citation.ToString(format, formatProvider);
        }

        #endregion

        #region IMasterSourceContainer Members

        /// <summary>Create a new proper container object from the serialized data.</summary>
        /// <param name="data">The serialized info container</param>
        /// <returns>The real object created from the serialized data</returns>
        public IMasterSource Create(MasterSourceData data)
        {
            // The wrapper adds nothing to creation, so the result is what the citation's own
            // Create returns for the same data.
            return _citation.Create(data);
        }

        #endregion

        #region IMediaContainer Members

        public MediaManager Media
        {
            // The cast reaches the citation's IMediaContainer member even if SourceCitation
            // implements it explicitly.
            get { return ((IMediaContainer) _citation).Media; }
        }

        #endregion

        #region IEvidence Members

        /// <summary>
        /// These evidence members are explicit, so they are visible only through an IEvidence
        /// reference to the wrapper. Each one reads or writes the same member on the citation, and
        /// nullable values, null included, pass through unchanged.
        /// </summary>
        int IEvidence.Score
        {
            get { return ((IEvidence) _citation).Score; }
            set { ((IEvidence) _citation).Score = value; }
        }

        bool IEvidence.Calculated
        {
            get { return ((IEvidence) _citation).Calculated; }
            set { ((IEvidence) _citation).Calculated = value; }
        }

        string IEvidence.Justification
        {
            get { return ((IEvidence) _citation).Justification; }
            set { ((IEvidence) _citation).Justification = value; }
        }

        bool? IEvidence.Original
        {
            get { return ((IEvidence) _citation).Original; }
            set { ((IEvidence) _citation).Original = value; }
        }

        bool? IEvidence.Clear
        {
            get { return ((IEvidence) _citation).Clear; }
            set { ((IEvidence) _citation).Clear = value; }
        }

        bool? IEvidence.Primary
        {
            get { return ((IEvidence) _citation).Primary; }
            set { ((IEvidence) _citation).Primary = value; }
        }

        bool? IEvidence.Direct
        {
            get { return ((IEvidence) _citation).Direct; }
            set { ((IEvidence) _citation).Direct = value; }
        }

        #endregion

        #region INoteContainer Members

        NoteManager INoteContainer.Notes
        {
            // Explicit like the evidence members, so the note manager returned is the wrapped
            // citation's own.
            get { return ((INoteContainer) _citation).Notes; }
        }

        #endregion
    }
}
