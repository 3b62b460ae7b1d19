using System.IO;

namespace Augmentation.Shared.Utility
{
	/// <summary>
	/// Reads values in the forms that BinaryWriter writes.
	/// </summary>
	public static class Binary
	{
		/// <summary>
		/// Reads an int written seven bits a byte, low bits first, where a set high bit means that
		/// another byte follows.
		/// </summary>
		public static int Read7BitEncodedInt(BinaryReader reader)
		{
			int value = 0;
			int shift = 0;
			byte b;
			do
			{
				b = reader.ReadByte();
				value |= (b & 0x7F) << shift;
				shift += 7;
			} while ((b & 0x80) != 0);
			return value;
		}
	}
}
