/*
 * Interfaces for a fact, its type, and the containers that hand out an owner's managers. A fact
 * pairs a type with a date, place and text, and through the container interfaces it carries its
 * own media, notes and citations. A type's Info flags tell whether it has a place, a date or a
 * description, and whether it is locked.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    public interface IFact : IIdentifiable<FactID>, IEquatable<IFact>, IMediaContainer, INoteContainer, ICitationContainer, IFormattableEx
    {
        IFactType Type { get; }
        IDate Date { get; set; }
        IPlace Place { get; set; }
        bool IsPrivate { get; set; }
        bool IsPreferred { get; }
        bool HasAttachments { get; }
        string Text { get; set; }
    }

    public interface IFactType : IIdentifiable<FactTypeID>, IFormattableEx
    {
        FactTypeInfo Info { get; set; }
        string Name { get; }
        string Label { get; set; }
        string ShortLabel { get; set; }
        string AbbreviatedLabel { get; set; }
        string SentenceFormat { get; set; }
        /// <summary>
        /// A FactTypeData made from a type holds SentenceFormat under the name DefaultSentence.
        /// </summary>
        void Update(FactTypeData data);
    }

    public interface IFactContainer
    {
        FactManager Facts { get; }
    }

    public interface IMediaContainer
    {
        MediaManager Media { get; }
    }

    public interface INoteContainer
    {
        NoteManager Notes { get; }
    }

    public interface ICitationContainer
    {
        CitationManager Citations { get; }
    }
}
