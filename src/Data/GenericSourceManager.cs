/*
 * Keeps master sources in memory in a dictionary keyed by SourceID, supplying the storage hooks of
 * SourceManager. Create inflates a Source from MasterSourceData and stores it under the new
 * source's ID, Delete returns a MasterSourceData snapshot after removing it, and Attach and Detach
 * add or remove existing sources.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericSourceManager : SourceManager
    {
        private readonly Dictionary<SourceID, IMasterSource> _items = new Dictionary<SourceID, IMasterSource>();

        public GenericSourceManager() : base(null) { }

        protected override IMasterSource InnerInflate(SourceID id, object data)
        {
            // The as cast turns any other data type into null before it reaches Source.
            return new Source(data as MasterSourceData);
        }

        //Method is deprecated, but still in use
        [System.Obsolete]
        protected override IList<IMasterSource> InnerGetAll()
        {
            return new List<IMasterSource>(_items.Values);
        }

        protected override IMasterSource InnerCreate(MasterSourceData data)
        {
            var source = Inflate(data.ID, data);
            // Add throws if a source with the same ID already exists.
            _items.Add(source.ID, source);
            return source;
        }

        protected override MasterSourceData InnerDelete(IMasterSource item)
        {
            // The copy is taken before removal so it still describes the deleted source.
            var clone = new MasterSourceData(item);
            _items.Remove(item.ID);
            return clone;
        }

        public override IMasterSource Attach(IMasterSource item)
        {
            // A repeated ID throws rather than replacing the stored source.
            _items.Add(item.ID, item);
            return item;
        }

        public override IMasterSource Detach(IMasterSource item)
        {
            // Detaching an unknown ID does nothing, and the item is still returned.
            _items.Remove(item.ID);
            return item;
        }
        protected override IMasterSource InnerGet(SourceID id)
        {
            // Unknown IDs yield null.
            if (_items.ContainsKey(id))
            {
                return _items[id];
            }
            return null;
        }

        public override int Count => _items.Count;
    }
}
