using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A source as a whole: a book, a census, a register.
    /// </summary>
    public interface IMasterSource : IIdentifiable<SourceID>
    {
        SourceID PID { get; }
        string Title { get; set; }
        string Author { get; set; }
        string PublisherName { get; set; }
        string PublisherLocation { get; set; }
        string PublishDate { get; set; }
        string CallNumber { get; set; }
        string Comment { get; set; }
    }

    public interface ISource : IEquatable<ISource>
    {
        SourceID PID { get; }
        IRepository Repository { get; set; }
        string Title { get; set; }
        string CallNumber { get; set; }
        string Comments { get; set; }
    }

    /// <summary>
    /// A place that holds sources: an archive, a library.
    /// </summary>
    public interface IRepository : IIdentifiable<RepositoryID>
    {
        string Name { get; set; }
        string Address { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
    }

    /// <summary>
    /// A reference to a master source: where in it (Location), what it says (CitationText), and
    /// how to show it.
    /// </summary>
    public interface ICitation : IIdentifiable<SourceID>
    {
        SourceID PID { get; }
        CitationInfo Info { get; set; }
        IMasterSource Master { get; set; }
        string Location { get; set; }
        string CitationText { get; set; }
        string Footnote { get; set; }
        string Abbreviation { get; set; }
        string Url { get; set; }
    }

    /// <summary>
    /// How far a citation can be trusted.
    /// </summary>
    public interface IEvidence
    {
        int Score { get; set; }
        bool Calculated { get; set; }
        string Justification { get; set; }
        bool? Original { get; set; }
        bool? Clear { get; set; }
        bool? Primary { get; set; }
        bool? Direct { get; set; }
    }

    /// <summary>
    /// An object filled from a template: the template's ID and its values.
    /// </summary>
    public interface ITemplatized
    {
        int TemplateId { get; set; }
        object[] Data { get; set; }
    }

    public interface IMasterSourceContainer : IFactory<IMasterSource, MasterSourceData>
    {
    }
}
