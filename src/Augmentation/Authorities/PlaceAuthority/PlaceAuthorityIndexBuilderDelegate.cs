namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// Hears the progress of PlaceAuthorityIndexBuilder.CreateDatabase: a step and its count.
	/// </summary>
	public delegate void PlaceAuthorityIndexBuilderDelegate(string message, int count);
}
