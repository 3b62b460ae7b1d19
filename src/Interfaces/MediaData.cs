/*
 * Holds a media item's values as a plain copy, which can be filled by hand, taken from an IMedia,
 * or cloned.
 */
using System;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The stored values of a media item.
    /// </summary>
    public class MediaData : ICloneable
    {
        public MediaData()
        {
        }

        /// <summary>
        /// Copies only the values this class stores, leaving out the item's file time, child media,
        /// parent object, thumbnail-display flag and backuper, so ParentMediaData stays null.
        /// </summary>
        public MediaData(IMedia media)
        {
            ID = media.ID;
            PID = media.PID;
            Filename = media.Filename;
            // Image is a reference type, so the copy and the item share one thumbnail object.
            Thumbnail = media.Thumbnail;
            Caption = media.Caption;
            Date = media.Date;
            Description = media.Description;
            Type = media.Type;
            IsPrivate = media.IsPrivate;
            WatermarkId = media.WatermarkId;
            FileHash = media.FileHash;
            FileType = media.FileType;
            ParentID = media.ParentId;
        }

        public MediaID ID { get; set; }
        public MediaID PID { get; set; }
        public string Filename { get; set; }
        public Image Thumbnail { get; set; }
        public string Caption { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool IsPrivate { get; set; }
        public long? WatermarkId { get; set; }
        public string FileHash { get; set; }
        public FileTypeEnum FileType { get; set; }
        public int ParentID { get; set; }
        /// <summary>
        /// No constructor here sets it, so it is null until it is set by hand.
        /// </summary>
        public MediaData ParentMediaData { get; set; }

        /// <summary>
        /// A copy of these values; the thumbnail and the parent's data are shared.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
