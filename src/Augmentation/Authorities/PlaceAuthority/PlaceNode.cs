using System;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// The places found for one lookup. Places is empty at start and grows with SetCapacity.
	/// </summary>
	public class PlaceNode
	{
		private Place[] _places = new Place[0];

		public PlaceNode()
		{
		}

		public PlaceNode(Place place)
		{
			_places = new Place[] { place };
		}

		public Place[] Places
		{
			get { return _places; }
		}

		/// <summary>
		/// Resizes Places, keeping the places that still fit.
		/// </summary>
		public void SetCapacity(int capacity)
		{
			Array.Resize(ref _places, capacity);
		}

		public void Add(Place place, int index)
		{
			_places[index] = place;
		}
	}
}
