/*
 * Plain data classes for repositories, master sources and citations, each copied from its live
 * interface by a constructor or filled by hand. MasterSourceData itself implements IMasterSource,
 * so one master source's data can be copied from another. TemplatizedSourceData builds on it by
 * adding a template ID and the template's values.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The stored values of a repository.
    /// </summary>
    public class RepositoryData
    {
        public RepositoryData()
        {
        }

        public RepositoryData(IRepository repository)
        {
            ID = repository.ID;
            Name = repository.Name;
            Address = repository.Address;
            Phone = repository.Phone;
            Email = repository.Email;
        }

        public RepositoryID ID { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// The stored values of a master source.
    /// </summary>
    public class MasterSourceData : IMasterSource
    {
        public MasterSourceData()
        {
        }

        public MasterSourceData(IMasterSource source)
        {
            ID = source.ID;
            PID = source.PID;
            Title = source.Title;
            Author = source.Author;
            PublisherName = source.PublisherName;
            PublisherLocation = source.PublisherLocation;
            PublishDate = source.PublishDate;
            CallNumber = source.CallNumber;
            Comments = source.Comment;
        }

        public SourceID ID { get; set; }
        public SourceID PID { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public string PublisherName { get; set; }
        public string PublisherLocation { get; set; }
        public string PublishDate { get; set; }
        public string CallNumber { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// This is explicit so that the interface's Comment reads and writes Comments: after
        /// ((IMasterSource)d).Comment is set to "x", d.Comments is "x".
        /// </summary>
        string IMasterSource.Comment
        {
            get { return Comments; }
            set { Comments = value; }
        }
    }

    /// <summary>
    /// A master source's values with the template that lays them out.
    /// </summary>
    public class TemplatizedSourceData : MasterSourceData, ICloneable
    {
        /// <summary>
        /// Takes the values of source, which may be null for an empty source.
        /// </summary>
        public TemplatizedSourceData(int? templateId, object[] data, MasterSourceData source)
            : base(source ?? new MasterSourceData())
        {
            // A null source was replaced by a new MasterSourceData, so every text is then null and
            // both IDs are 0. A null template ID becomes 0 here, so (null, values, null) gives
            // TemplateId 0.
            TemplateId = templateId ?? 0;
            // The caller's array is kept, not copied, so later changes to its elements show here.
            Data = data;
        }

        public int TemplateId { get; set; }
        public object[] Data { get; set; }

        /// <summary>
        /// A copy of these values; the template's values are shared.
        /// </summary>
        public object Clone()
        {
            // The IDs, texts and TemplateId are copied as they are, so changing one copy's
            // TemplateId or Title leaves the other unchanged.
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The stored values of a citation.
    /// </summary>
    public class CitationData
    {
        public CitationData()
        {
        }

        public CitationData(ICitation citation)
        {
            ID = citation.ID;
            PID = citation.PID;
            Info = citation.Info;
            // Master is kept by reference, so later changes to that source show through this data.
            Master = citation.Master;
            Location = citation.Location;
            CitationText = citation.CitationText;
            Footnote = citation.Footnote;
            Abbreviation = citation.Abbreviation;
            Url = citation.Url;
        }

        /// <summary>
        /// ID and PID share SourceID, which counts as valid only when positive. A CitationData made
        /// by the empty constructor has both at 0, so neither is valid.
        /// </summary>
        public SourceID ID { get; set; }
        public SourceID PID { get; set; }
        public CitationInfo Info { get; set; }
        public IMasterSource Master { get; set; }
        public string Location { get; set; }
        public string CitationText { get; set; }
        public string Footnote { get; set; }
        public string Abbreviation { get; set; }
        public string Url { get; set; }
    }
}
