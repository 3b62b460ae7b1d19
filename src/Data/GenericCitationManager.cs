/*
 * Keeps citations in memory in a dictionary keyed by SourceID, supplying the storage hooks that
 * CitationManager calls. Create inflates a SourceCitation from CitationData and stores it under
 * the new citation's ID, and Delete removes the entry and returns a CitationData snapshot of it.
 * Attach and Detach add or remove an already built citation without inflating anything.
 * GetAssociatedCitations and FindCitation are not available here and throw
 * NotImplementedException.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericCitationManager : CitationManager
    {
        private readonly Dictionary<SourceID, ICitation> _items = new Dictionary<SourceID, ICitation>();
        public GenericCitationManager() : base(null) { }
        protected override ICitation InnerInflate(SourceID id, object data)
        {
            // The as cast turns anything other than CitationData into null before it reaches
            // SourceCitation.
            return new SourceCitation(data as CitationData);
        }

        [System.Obsolete]
        protected override IList<ICitation> InnerGetAll()
        {
            return new List<ICitation>(_items.Values);
        }

        protected override ICitation InnerCreate(CitationData data)
        {
            var citation = Inflate(data.ID, data);
            // Dictionary.Add throws ArgumentException when a citation with the same ID is already
            // stored, so Create does not replace existing entries.
            _items.Add(citation.ID, citation);
            return citation;
        }

        protected override CitationData InnerDelete(ICitation item)
        {
            // The snapshot is taken before removal so the returned data still describes the
            // deleted citation.
            var clone = new CitationData(item);
            _items.Remove(item.ID);
            return clone;
        }

        public override ICitation Attach(ICitation item)
        {
            // Attaching an ID that is already present throws, unlike the media manager, which
            // skips duplicates.
            _items.Add(item.ID, item);
            return item;
        }

        public override ICitation Detach(ICitation item)
        {
            // Remove simply returns false for an unknown ID, so detaching twice is harmless and
            // the item is returned either way.
            _items.Remove(item.ID);
            return item;
        }
        protected override ICitation InnerGet(SourceID id)
        {
            // An unknown ID yields null rather than an exception.
            if (_items.ContainsKey(id))  return _items[id];
            return null;
        }

        public override int Count => _items.Count;

        //Diese Methode wird nicht unterstützt!
        public override IEnumerable<ICitation> GetAssociatedCitations()
        {
            throw new System.NotImplementedException("missing new implementation");
        }

        //Diese Methode wird im Moment nicht unterstützt
        public override ICitation FindCitation(ICitation testCitation)
        {
            throw new System.NotImplementedException("missing new implementation");
        }
    }
}
