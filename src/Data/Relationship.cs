/*
 * Holds a relationship between a primary and a secondary person, together with its children,
 * nature and status, and gives it its own fact, note, citation and media managers. Both
 * constructors set their fields and then call Initialize, so the managers exist before any caller
 * can reach them. Children are kept in one list that AddChild, RemoveChild and GetChildren all
 * share. Two relationships are equal when their IDs match.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
  public class Relationship : IRelationship, IIdentifiable<RelationshipID>, IFactContainer, IEquatable<IRelationship>, INoteContainer, ICitationContainer, IMediaContainer
  {

    // statics

    private static int nextID = Int32.MaxValue;

    // constructors

    public Relationship( RelationshipData data )
    {
      // When the incoming ID is not valid, a temporary ID is taken from a counter shared by all
      // instances that counts down from Int32.MaxValue. The first two such relationships get
      // 2147483647 and 2147483646.
      _id = data.ID.IsValid ? data.ID : (RelationshipID)nextID--;
      _primary = data.Primary;
      _secondary = data.Secondary;
      _status = data.Status;
      _nature = data.Nature;
      _isLivingPersonInRelationship = data.IsLivingPersonInRelationship;
      Initialize();
    }

    private void Initialize()
    {
      // The fact and note managers receive this relationship as their owner; the media and
      // citation managers are created without one.
      _facts = new MyFactManager( this );
      _notes = new GenericNoteManager( this );
      _media = new GenericMediaManager();
      _citations = new GenericCitationManager();
    }

    public Relationship( RelationshipID ID, IPerson primary, IPerson secondary, IList<IChild> children )
    {
      _id = ID;
      _primary = primary;
      _secondary = secondary;
      // Keeps the caller's list object itself, so AddChild and RemoveChild change that same list.
      _children = children;
      Initialize();
    }
    
    // properties

    private IList<IChild> _children = new List<IChild>();
    
    private IPerson _primary;
    public IPerson Primary  { get { return _primary; } set { _primary = value; } }

    private IPerson _secondary;
    public IPerson Secondary  { get { return _secondary; } set { _secondary = value; } }

    private RelationshipNature _nature;
    public RelationshipNature Nature { get { return _nature; } set { _nature = value; } }

    private RelationshipStatus _status;
    public RelationshipStatus Status { get { return _status; } set { _status = value; } }

    private bool _isLivingPersonInRelationship;
    public bool IsLivingPersonInRelationship { get { return _isLivingPersonInRelationship; } }

    public string GetAutoReferenceNumber()
    {
      return String.Format( RINFormatInfo.AutoRINUnionFormat, ID );
    }

    // methods

    public IChild AddChild( IPerson child )
    {
      Child newChild = new Child(child);
      _children.Add(newChild);

      return newChild;
    }

    public void AddPerson(string role, IPerson person)
    {
      // Only the roles H, W and E are taken, compared case-sensitively, and any other role is
      // ignored. The first person fills Primary and each later one overwrites Secondary.
      if (role.Equals("H") || role.Equals("W") || role.Equals("E"))
      {
        if (this._primary == null)
          this._primary = person;
        else
          this._secondary = person;
      }
    }

    public void RemoveChild(IPerson child)
    {
      // Children are matched to the person by reference, and only the first match is removed. The
      // break ends the loop right after the removal, before the enumerator moves on over the
      // changed list.
      foreach (IChild c in this._children)
      {
        if (c.Person == child) {
          this._children.Remove(c);
          break;
        }
      }
    }

    /// <summary>
    /// Returns the same list that AddChild and RemoveChild change, whatever the sort argument.
    /// </summary>
    public IList<IChild> GetChildren(bool sort)
    {
      return _children;
    }


    RelationshipID _id;
    public RelationshipID ID { get { return _id; } }

    FactManager _facts;
    public FactManager Facts { get { return _facts; } }

    NoteManager _notes;
    MediaManager _media;
    CitationManager _citations;

    public bool Equals(IRelationship other)
    {
      // A null other is never equal. Otherwise only the IDs are compared, so two relationships
      // with different people but the same ID are equal.
      if( other == null ) return false;

      return this.ID == other.ID;
    }

    /// <summary>
    /// Notes, citations and media are reachable only through the explicit interface
    /// implementations, so callers must go through INoteContainer, ICitationContainer or
    /// IMediaContainer.
    /// </summary>
    NoteManager INoteContainer.Notes { get { return _notes; } }

    CitationManager ICitationContainer.Citations { get { return _citations; } }

    MediaManager IMediaContainer.Media { get { return _media; } }

  }

}
