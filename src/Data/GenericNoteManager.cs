/*
 * Keeps notes in memory in a dictionary keyed by NoteID and ties each note to one owner object
 * given at construction. Inflate and Attach stamp that owner onto the note, and Detach clears it
 * only when the note was actually stored. Create differs from the other generic managers by
 * bumping a clashing ID upward until it is free instead of failing on a duplicate.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericNoteManager : NoteManager
    {
        /// <summary>
        /// Owner handed to every Note this manager builds or attaches.
        /// </summary>
        private readonly object _owner;
        protected readonly Dictionary<NoteID, INote> _items = new Dictionary<NoteID, INote>();
        public GenericNoteManager(object owner) : base(null)
        {
            _owner = owner;
        }

        protected override INote InnerInflate(NoteID id, object data)
        {
            return new Note(_owner, data as NoteData);
        }

        [System.Obsolete]
        protected override IList<INote> InnerGetAll()
        {
            return new List<INote>(_items.Values);
        }

        protected override INote InnerCreate(NoteData data)
        {
            // The caller's data object is changed in place: with IDs 5 and 6 already stored, a
            // request for 5 ends up as 7 and data.ID reads 7 afterwards.
            while (_items.ContainsKey(data.ID))
                data.ID = (NoteID)(((int)data.ID) + 1);
            var note = Inflate(data.ID, data);
            _items.Add(note.ID, note);
            return note;
        }

        protected override NoteData InnerDelete(INote item)
        {
            // The snapshot is taken before removal, so it still reflects the note as it was
            // stored.
            var clone = new NoteData(item);
            _items.Remove(item.ID);
            return clone;
        }

        protected override INote InnerGet(NoteID id)
        {
            if (_items.ContainsKey(id))
            {
                return _items[id];
            }
            return null;
        }

        public override INote Attach(INote item)
        {
            (item as Note).Owner = _owner;
            // Attach needs a Note instance, since the as cast gives null for other INote types and
            // the owner assignment then throws; Add also throws on a repeated ID.
            _items.Add(item.ID, item);
            return item;
        }

        public override INote Detach(INote item)
        {
            //Only assign item the owner null if the item is successfully removed 
            if (_items.Remove(item.ID)) (item as Note).Owner = null;
            return item;
        }
        /// <summary>
        /// Number of notes currently in the dictionary.
        /// </summary>
        public override int Count => _items.Count;
    }
}
