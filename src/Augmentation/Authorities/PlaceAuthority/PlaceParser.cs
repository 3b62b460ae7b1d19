using System.Collections.Generic;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// Matches comma-separated place text against a place index.
	/// </summary>
	public class PlaceParser
	{
		private readonly PlaceAuthorityIndex _index;

		public PlaceParser(PlaceAuthorityIndex index)
		{
			_index = index;
		}

		/// <summary>
		/// Looks the parts up from the right, the broadest first, each under the places matched
		/// for the parts to its right; since a lookup under a parent also covers grandchildren, a
		/// skipped level still matches. A part that matches nothing is passed over, so the result
		/// holds the places matched by the leftmost part that matched anything.
		/// </summary>
		public PlaceMatchList ParseRightToLeft(string text)
		{
			var parts = text.Split(',');
			List<Place> parents = null;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				var found = new List<Place>();
				PlaceNode node;
				if (parents == null)
				{
					if (_index.TryGetValue(parts[i], out node))
						found.AddRange(node.Places);
				}
				else
				{
					foreach (var parent in parents)
					{
						if (_index.TryGetValue(parts[i], parent, PlaceLevel.MaxValue, out node))
						{
							foreach (var place in node.Places)
							{
								if (!found.Exists(p => p.PlaceId == place.PlaceId))
									found.Add(place);
							}
						}
					}
				}
				if (found.Count > 0)
					parents = found;
			}

			var matches = new PlaceMatchList(_index);
			if (parents != null)
			{
				foreach (var place in parents)
					matches.Add(new PlaceMatch(place));
			}
			return matches;
		}
	}
}
