/*
 * Plain data classes for a person, a note and a relationship. Each has an empty constructor for
 * filling by hand and one that copies the values of the live object.
 */
namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The stored values of a person.
    /// </summary>
    public class PersonData
    {
        public PersonData()
        {
        }

        public PersonData(IPerson person)
        {
            // IPerson exposes only its ID, so that is all a PersonData holds.
            ID = person.ID;
        }

        public PersonID ID { get; set; }
    }

    /// <summary>
    /// The stored values of a note.
    /// </summary>
    public class NoteData
    {
        public NoteData()
        {
        }

        public NoteData(INote note)
        {
            ID = note.ID;
            Text = note.Text;
        }

        public NoteID ID { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// The stored values of a relationship.
    /// </summary>
    public class RelationshipData
    {
        public RelationshipData()
        {
        }

        /// <summary>
        /// Primary and Secondary keep references to the same person objects rather than copies, and
        /// the children are not taken. IsLivingPersonInRelationship, read-only on the interface, is
        /// stored here as a snapshot that can be set.
        /// </summary>
        public RelationshipData(IRelationship relationship)
        {
            ID = relationship.ID;
            Primary = relationship.Primary;
            Secondary = relationship.Secondary;
            Status = relationship.Status;
            Nature = relationship.Nature;
            IsLivingPersonInRelationship = relationship.IsLivingPersonInRelationship;
        }

        public RelationshipID ID { get; set; }
        public IPerson Primary { get; set; }
        public IPerson Secondary { get; set; }
        public RelationshipStatus Status { get; set; }
        public RelationshipNature Nature { get; set; }
        public bool IsLivingPersonInRelationship { get; set; }
    }
}
