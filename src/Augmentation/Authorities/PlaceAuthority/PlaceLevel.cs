using System;

namespace Augmentation.Authorities.PlaceAuthority
{
	/// <summary>
	/// The levels a place can have. A place may have several, and a query asks for any of a set.
	/// </summary>
	[Flags]
	public enum PlaceLevel
	{
		Country = 0x01,
		State = 0x02,
		County = 0x04,
		City = 0x08,
		LDSTemple = 0x10,
		LDSAncestralFileName = 0x20,
		MaxValue = 0x3F
	}
}
