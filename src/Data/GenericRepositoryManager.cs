/*
 * Keeps repositories in memory in a dictionary keyed by RepositoryID, supplying the storage hooks
 * of RepositoryManager. Create inflates a Repository from RepositoryData and stores it, Delete
 * removes it and returns a RepositoryData snapshot, and Attach and Detach add or remove existing
 * items.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericRepositoryManager : RepositoryManager
    {
        private readonly Dictionary<RepositoryID, IRepository> _items = new Dictionary<RepositoryID, IRepository>();
        public GenericRepositoryManager() : base(null) { }
        protected override IRepository InnerInflate(RepositoryID id, object data)
        {
            // Non-RepositoryData input reaches Repository as null because of the as cast.
            return new Repository(data as RepositoryData);
        }

        [System.Obsolete]
        protected override IList<IRepository> InnerGetAll()
        {
            return new List<IRepository>(_items.Values);
        }

        protected override IRepository InnerCreate(RepositoryData data)
        {
            var repository = Inflate(data.ID, data);
            // A duplicate ID makes Dictionary.Add throw, so Create never overwrites.
            _items.Add(repository.ID, repository);
            return repository;
        }

        protected override RepositoryData InnerDelete(IRepository item)
        {
            // Snapshot first, then removal, so the returned data still describes the deleted
            // repository.
            var clone = new RepositoryData(item);
            _items.Remove(item.ID);
            return clone;
        }
        public override IRepository Attach(IRepository item)
        {
            // Attaching an ID that is already stored throws ArgumentException.
            _items.Add(item.ID, item);
            return item;
        }

        public override IRepository Detach(IRepository item)
        {
            // Remove ignores unknown IDs, and the item is returned either way.
            _items.Remove(item.ID);
            return item;
        }
        protected override IRepository InnerGet(RepositoryID id)
        {
            // Missing IDs give null instead of an exception.
            if (_items.ContainsKey(id))
            {
                return _items[id];
            }
            return null;
        }

        public override int Count => _items.Count;
    }
}
