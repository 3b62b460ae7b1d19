using System.Collections.Generic;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// One place that a parse matched.
	/// </summary>
	public class PlaceMatch
	{
		public PlaceMatch(Place place)
		{
			Place = place;
		}

		public Place Place { get; }
	}

	/// <summary>
	/// The places a parse matched.
	/// </summary>
	public class PlaceMatchList : List<PlaceMatch>
	{
		private readonly PlaceAuthorityIndex _index;

		public PlaceMatchList(PlaceAuthorityIndex index)
		{
			_index = index;
		}

		/// <summary>
		/// Adds the ancestors of every match that the list does not hold yet.
		/// </summary>
		public void AddHierarchy()
		{
			foreach (var match in ToArray())
			{
				foreach (int id in match.Place.AncestorIds)
				{
					if (Exists(m => m.Place.PlaceId == id))
						continue;
					var ancestor = _index.GetPlace(id);
					if (ancestor != null)
						Add(new PlaceMatch(ancestor));
				}
			}
		}

		/// <summary>
		/// The matches that are no other match's ancestor: the deepest places matched.
		/// </summary>
		public List<PlaceMatch> GetMostSpecificPlaces()
		{
			return FindAll(m => !Exists(o => o.Place.HasParent(m.Place)));
		}
	}
}
