using System;
using System.Collections.Generic;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A media item: a file with its caption and thumbnail, or a folder of media.
    /// </summary>
    public interface IMedia : IIdentifiable<MediaID>
    {
        MediaID PID { get; }
        string Filename { get; set; }
        bool ShowThumbnailsNotOnFileSystem { get; set; }
        Image Thumbnail { get; set; }
        string Caption { get; set; }
        string Date { get; set; }
        string Description { get; set; }
        DateTime FileModifiedTime { get; set; }
        string Type { get; set; }
        bool IsPrivate { get; set; }
        long? WatermarkId { get; set; }
        string FileHash { get; set; }
        IList<IMedia> ChildMedia { get; }
        FileTypeEnum FileType { get; set; }
        bool IsValid { get; }
        bool IsFolder { get; }
        int ParentId { get; set; }
        IMedia Parent { get; }
        IMediaBackuper Backuper { get; }
        void MediaFileContentChanged();
        void MediaItemUpdateCreationDateToNowUtc();
    }

    /// <summary>
    /// Keeps copies of media files.
    /// </summary>
    public interface IMediaBackuper
    {
    }
}
