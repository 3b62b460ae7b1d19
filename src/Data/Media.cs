/*
 * Wraps a private clone of MediaData and exposes its fields as properties that read and write that
 * copy, so edits never reach the caller's data object. The cached thumbnail is dropped when the
 * file changes or cannot be found on disk, unless ShowThumbnailsNotOnFileSystem is set.
 * FileModifiedTime reads and writes the real file's timestamp through FileInfo rather than stored
 * data. Categories and Order are kept on the wrapper itself and not in MediaData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Media : IMedia, ICategorized<string>, IOrdered
    {
        private MediaData _data;

        /// <summary>
        /// The caption wins when it is non-empty; otherwise only the file name part of the path is
        /// shown, e.g. a Filename of C:\pics\a.jpg with no caption gives a.jpg.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_data.Caption))
            {
                return _data.Caption;
            }
            return Path.GetFileName(_data.Filename);
        }
        private readonly List<string> _categories = new List<string>();
        public Media(MediaData md)
        {
            //Clone the media data object to ensure that we have an independent copy
            Initialize((MediaData)md.Clone());
        }

        private void Initialize(MediaData data)
        {
            _data = data;
        }

        public MediaID PID => _data.PID;

        public string Filename
        {
            get => _data.Filename;
            set
            {
                _data.Filename = value;
                // A new path drops the stored thumbnail so that an image from the previous file is
                // not kept, unless thumbnails are meant to survive without a file.
                if (!ShowThumbnailsNotOnFileSystem)
                {
                    _data.Thumbnail = null;
                }
            }
        }
        public bool ShowThumbnailsNotOnFileSystem { get; set; }
        public Image Thumbnail
        {
            get {
                // Reading the thumbnail has a side effect: for a missing file with the flag off,
                // the stored image is cleared in the data, and turning the flag on afterwards does
                // not bring it back.
                if (!File.Exists(_data.Filename) && !ShowThumbnailsNotOnFileSystem)
                {
                    _data.Thumbnail = null;
                }
                return _data.Thumbnail;
            }
            set => _data.Thumbnail = value;
        }
        public string Caption
        {
            get => _data.Caption;
            set => _data.Caption = value;
        }
        public string Date
        {
            get => _data.Date;
            set => _data.Date = value;
        }
        public string Description
        {
            get => _data.Description;
            set => _data.Description = value;
        }
        public DateTime FileModifiedTime
        {
            get {
                // Each read queries the file system afresh, so the value follows changes made to
                // the file outside this object.
                var fileInfo = new FileInfo(_data.Filename);
                return fileInfo.LastWriteTime;
            }
            set
            {
                var fileInfo = new FileInfo(_data.Filename);
                //Only set the last write time, if the file is not marked as read only
                if (!fileInfo.IsReadOnly) fileInfo.LastWriteTime = value;
            }
        }

        public string Type
        {
            get => _data.Type;
            set => _data.Type = value;
        }
        public bool IsPrivate
        {
            get => _data.IsPrivate;
            set => _data.IsPrivate = value;
        }
        public long?  WatermarkId { get => _data.WatermarkId;
            set => _data.WatermarkId = value;
        }
        public string FileHash
        {
            get => _data.FileHash;
            set => _data.FileHash = value;
        }
        public IList<IMedia> ChildMedia { get; }

        public FileTypeEnum FileType {
            get => _data.FileType;
            set => _data.FileType = value;
        }

        bool IMedia.IsValid => true;
        bool IMedia.IsFolder { get; }

        int IMedia.ParentId
        {
            get => _data.ParentID;
            set => _data.ParentID = value;
        }

        /// <summary>
        /// Each read builds a new Media that clones the parent data, so two reads give different
        /// objects and edits made through either one are not kept by this item.
        /// </summary>
        public IMedia Parent
        {
            get
            {
                if (_data.ParentMediaData == null) return null;
                return new Media(_data.ParentMediaData);
            }
        }
        public IMediaBackuper Backuper
        {
            get
            {
                return null;
            }
        }
        void IMedia.MediaFileContentChanged()
        {
        }
        void IMedia.MediaItemUpdateCreationDateToNowUtc()
        {
        }

        #region IIdentifiable implementation
        public MediaID ID => _data.ID;

        #endregion

        #region ICategorized<string> implementation

        /// <summary>
        /// The live list is returned, so callers add and remove categories on it directly.
        /// </summary>
        public IList<string> Categories => _categories;

        #endregion

        /// <summary>
        /// Stored on the wrapper only, so it is not part of MediaData and is lost when a new Media
        /// is built from the same data.
        /// </summary>
        public int Order { get; set; }
    }
}
