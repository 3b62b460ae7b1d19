/*
 * Keeps media items in memory in a dictionary keyed by MediaID, supplying the storage hooks of
 * MediaManager. Create inflates a Media from MediaData and stores it, Delete removes it and
 * returns a MediaData snapshot, and Attach and Detach add or remove existing items. Lookups by
 * file name, owner-sorted reference lists, folder creation and default-folder queries throw, so
 * callers of this manager can only use the ID-based and predicate-based operations.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TaldaTor.Shared.CustomDataProviders;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericMediaManager : MediaManager
    {
        /// <summary>
        /// Protected so subclasses can reach the same store directly.
        /// </summary>
        protected readonly Dictionary<MediaID, IMedia> _items = new Dictionary<MediaID, IMedia>();
        public GenericMediaManager() : base(null) { }
        protected override IMedia InnerInflate(MediaID id, object data)
        {
            // Media clones the data it receives, so the stored item does not share state with the
            // MediaData passed in.
            return new Media(data as MediaData);
        }

        //Method is deprecated, but still in use
        [System.Obsolete]
        protected override IList<IMedia> InnerGetAll()
        {
            return new List<IMedia>(_items.Values);
        }

        protected override IMedia InnerCreate(MediaData data)
        {
            var media = Inflate(data.ID, data);
            // Add throws if an item with this ID already exists.
            _items.Add(media.ID, media);
            return media;
        }

        protected override MediaData InnerDelete(IMedia item)
        {
            var clone = new MediaData(item);
            _items.Remove(item.ID);
            return clone;
        }

        public override IMedia Attach(IMedia item)
        {
            // Unlike the other generic managers, attaching a repeated ID is tolerated: the first
            // stored item stays, and the passed item is returned without replacing it, e.g.
            // attaching a second object with ID 7 leaves the original ID 7 entry in place.
            if (!_items.ContainsKey(item.ID))
            {
                _items.Add(item.ID, item);
            }
            return item;
        }

        public override IMedia Detach(IMedia item)
        {
            // Remove returns false for an unknown ID, so detaching an item that was never attached
            // does nothing.
            _items.Remove(item.ID);
            return item;
        }
        protected override IMedia InnerGet(MediaID id)
        {
            if (_items.ContainsKey(id)) return _items[id];
            return null;
        }

        protected override long GetMediaIdByFileName(string fileName, bool ignoreCase)
        {
            throw new System.NotSupportedException("GetMediaIdByFileName");
        }

        public override int Count => _items.Count;

        public override Task<IMediaLinksSortedByOwnerList> GetReferencesSortedByOwnerTitle(int mediaId, string personNameFormat, CancellationToken token = default)
        {
            throw new System.NotSupportedException("GetReferencesSortedByOwnerTitle");
        }

        public override IMedia CreateFolder(string caption, int parentFolderId)
        {
            throw new System.NotImplementedException();
        }

        public override HashSet<int> GetDefaultFoldersIdsFromDefaultName(string defaultName)
        {
            throw new System.NotImplementedException();
        }

        public override IMedia FindMedia(MediaID mediaID)
        {
            // Matches on PID rather than on the dictionary key, so it goes through the base class
            // Find with a predicate instead of a direct lookup.
            return Find(tempMedia => tempMedia.PID == mediaID);
        }
    }
}
