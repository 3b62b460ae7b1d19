using System;
using System.Collections.Generic;
using System.IO;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// One place of the index, read from its PlaceData: an Int32 place ID, an Int32 of PlaceLevel
	/// flags, the name as a string, an Int32 count of ancestors, then each ancestor's Int32 ID from
	/// the parent up. Places sort by name, then by ID.
	/// </summary>
	public class Place : IComparable<Place>
	{
		private readonly int _placeId;
		private readonly PlaceLevel _level;
		private readonly string _name;
		private readonly int[] _ancestorIds;

		/// <summary>
		/// The name shown is the one localizedNames holds for this place's ID, else the place's own.
		/// localizedNames may be null.
		/// </summary>
		public Place(BinaryReader reader, Dictionary<int, string> localizedNames)
		{
			_placeId = reader.ReadInt32();
			_level = (PlaceLevel)reader.ReadInt32();
			_name = reader.ReadString();
			_ancestorIds = new int[reader.ReadInt32()];
			for (int i = 0; i < _ancestorIds.Length; i++)
				_ancestorIds[i] = reader.ReadInt32();

			string localizedName;
			if (localizedNames != null && localizedNames.TryGetValue(_placeId, out localizedName))
				_name = localizedName;
		}

		public int PlaceId
		{
			get { return _placeId; }
		}

		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The IDs of the parent, its parent and so on up to the top.
		/// </summary>
		public int[] AncestorIds
		{
			get { return _ancestorIds; }
		}

		/// <summary>
		/// True when the place has any of the levels asked.
		/// </summary>
		public bool IsLevel(PlaceLevel level)
		{
			return (_level & level) != 0;
		}

		/// <summary>
		/// True when parent is an ancestor of this place at any depth.
		/// </summary>
		public bool HasParent(Place parent)
		{
			return Array.IndexOf(_ancestorIds, parent.PlaceId) >= 0;
		}

		public int CompareTo(Place other)
		{
			int result = string.Compare(_name, other._name, StringComparison.CurrentCulture);
			return result != 0 ? result : _placeId.CompareTo(other._placeId);
		}
	}
}
