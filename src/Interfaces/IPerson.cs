/*
 * Interfaces for people, the couples that join them, and notes. A relationship holds a primary and
 * a secondary person, its nature and status, and its children. Each child wraps a person with its
 * own relationship to the father and to the mother. Children are added and removed by person, and
 * AddChild gives back an IChild for that person.
 */
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
    public interface IPerson : IIdentifiable<PersonID>
    {
    }

    public interface IChild
    {
        IPerson Person { get; }
        RelationshipInfo RelationshipWithFather { get; set; }
        RelationshipInfo RelationshipWithMother { get; set; }
    }

    /// <summary>
    /// Two people joined as a couple, with their children.
    /// </summary>
    public interface IRelationship : IIdentifiable<RelationshipID>
    {
        IPerson Primary { get; set; }
        IPerson Secondary { get; set; }
        RelationshipNature Nature { get; set; }
        RelationshipStatus Status { get; set; }
        bool IsLivingPersonInRelationship { get; }
        string GetAutoReferenceNumber();
        IChild AddChild(IPerson child);
        void AddPerson(string role, IPerson person);
        void RemoveChild(IPerson child);
        IList<IChild> GetChildren(bool sort);
    }

    public interface INote : IIdentifiable<NoteID>
    {
        string Text { get; set; }
    }
}
