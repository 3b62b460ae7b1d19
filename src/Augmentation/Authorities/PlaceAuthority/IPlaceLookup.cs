namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// Finds places by name key or by ID; null when nothing is found.
	/// </summary>
	public interface IPlaceLookup
	{
		PlaceNode FindPlaces(string key);
		PlaceNode FindPlaceByPlaceId(int placeId);
	}
}
