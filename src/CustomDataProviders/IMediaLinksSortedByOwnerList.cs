namespace TaldaTor.Shared.CustomDataProviders
{
    /// <summary>
    /// The references to a media item, sorted by the title of their owners.
    /// </summary>
    public interface IMediaLinksSortedByOwnerList
    {
    }
}
