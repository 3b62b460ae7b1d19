using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TaldaTor.Shared.CustomDataProviders;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A store of items of type T, identified by TID and created from TData. The public calls
    /// hand on to the protected Inner* members that each store overrides.
    /// </summary>
    public abstract class ItemManager<T, TID, TData> where T : class
    {
        /// <summary>
        /// provider is where the store loads its items from; in-memory stores pass null.
        /// </summary>
        protected ItemManager(object provider)
        {
        }

        protected abstract T InnerInflate(TID id, object data);
        [Obsolete]
        protected abstract IList<T> InnerGetAll();
        protected abstract T InnerCreate(TData data);
        protected abstract TData InnerDelete(T item);
        protected abstract T InnerGet(TID id);

        public abstract int Count { get; }

        /// <summary>
        /// Makes an item from its data without storing it.
        /// </summary>
        public T Inflate(TID id, object data)
        {
            return InnerInflate(id, data);
        }

        public T Create(TData data)
        {
            return InnerCreate(data);
        }

        /// <summary>
        /// The item with this ID, or null.
        /// </summary>
        public T Get(TID id)
        {
            return InnerGet(id);
        }

        public IList<T> GetAll()
        {
#pragma warning disable 612 // InnerGetAll is deprecated, but still serves GetAll
            return InnerGetAll();
#pragma warning restore 612
        }

        /// <summary>
        /// Removes the item and gives back its data.
        /// </summary>
        public TData Delete(T item)
        {
            return InnerDelete(item);
        }

        /// <summary>
        /// The first item that match accepts, or null.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            foreach (T item in GetAll())
            {
                if (match(item))
                    return item;
            }
            return null;
        }
    }

    public abstract class NoteManager : ItemManager<INote, NoteID, NoteData>
    {
        protected NoteManager(object provider) : base(provider) { }

        public abstract INote Attach(INote item);
        public abstract INote Detach(INote item);
    }

    public abstract class RepositoryManager : ItemManager<IRepository, RepositoryID, RepositoryData>
    {
        protected RepositoryManager(object provider) : base(provider) { }

        public abstract IRepository Attach(IRepository item);
        public abstract IRepository Detach(IRepository item);
    }

    public abstract class SourceManager : ItemManager<IMasterSource, SourceID, MasterSourceData>
    {
        protected SourceManager(object provider) : base(provider) { }

        public abstract IMasterSource Attach(IMasterSource item);
        public abstract IMasterSource Detach(IMasterSource item);
    }

    public abstract class CitationManager : ItemManager<ICitation, SourceID, CitationData>
    {
        protected CitationManager(object provider) : base(provider) { }

        public abstract ICitation Attach(ICitation item);
        public abstract ICitation Detach(ICitation item);
        public abstract IEnumerable<ICitation> GetAssociatedCitations();
        public abstract ICitation FindCitation(ICitation testCitation);
    }

    public abstract class RelationshipManager : ItemManager<IRelationship, RelationshipID, RelationshipData>
    {
        protected RelationshipManager(object provider) : base(provider) { }

        /// <summary>
        /// The relationship between the two people, or null.
        /// </summary>
        public abstract IRelationship Get(PersonID p1, PersonID p2);
    }

    public abstract class MediaManager : ItemManager<IMedia, MediaID, MediaData>
    {
        protected MediaManager(object provider) : base(provider) { }

        public abstract IMedia Attach(IMedia item);
        public abstract IMedia Detach(IMedia item);
        public abstract IMedia FindMedia(MediaID mediaID);
        public abstract IMedia CreateFolder(string caption, int parentFolderId);
        public abstract HashSet<int> GetDefaultFoldersIdsFromDefaultName(string defaultName);
        public abstract Task<IMediaLinksSortedByOwnerList> GetReferencesSortedByOwnerTitle(int mediaId, string personNameFormat, CancellationToken token = default);
        protected abstract long GetMediaIdByFileName(string fileName, bool ignoreCase);

        /// <summary>
        /// A deep request may add the media of what the items hold; by default it gives the same
        /// as a shallow one.
        /// </summary>
        [Obsolete]
        protected virtual IList<IMedia> InnerGetAll(bool deep)
        {
            return InnerGetAll();
        }

        public IList<IMedia> GetAll(bool deep)
        {
#pragma warning disable 612 // InnerGetAll is deprecated, but still serves GetAll
            return InnerGetAll(deep);
#pragma warning restore 612
        }
    }

    /// <summary>
    /// The facts of one owner. Creating and deleting go through the delegates the owner gives;
    /// attaching and detaching through _Attach and _Detach, which by default add to and remove
    /// from _items.
    /// </summary>
    public abstract class FactManager
    {
        public delegate IFact DelegateCreate(FactData data);
        public delegate FactData DelegateDelete(IFact fact);

        protected readonly Dictionary<FactID, IFact> _items = new Dictionary<FactID, IFact>();
        protected DelegateCreate _Create;
        protected DelegateDelete _Delete;
        protected Func<IFact, IFact> _Attach;
        protected Func<IFact, IFact> _Detach;

        protected FactManager(DelegateCreate createFunc, DelegateDelete deleteFunc)
        {
            _Create = createFunc;
            _Delete = deleteFunc;
            _Attach = delegate (IFact f)
            {
                _items.Add(f.ID, f);
                return f;
            };
            _Detach = delegate (IFact f)
            {
                _items.Remove(f.ID);
                return f;
            };
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IFact Create(FactData data)
        {
            return _Create(data);
        }

        /// <summary>
        /// Removes the fact and gives back its data.
        /// </summary>
        public FactData Delete(IFact fact)
        {
            return _Delete(fact);
        }

        public IFact Attach(IFact fact)
        {
            return _Attach(fact);
        }

        public IFact Detach(IFact fact)
        {
            return _Detach(fact);
        }

        /// <summary>
        /// The fact with this ID, or null.
        /// </summary>
        public IFact Get(FactID id)
        {
            IFact fact;
            return _items.TryGetValue(id, out fact) ? fact : null;
        }

        public IList<IFact> GetAll()
        {
            return new List<IFact>(_items.Values);
        }
    }
}
