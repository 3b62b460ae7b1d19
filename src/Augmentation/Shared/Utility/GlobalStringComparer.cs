using System.Text;

namespace Augmentation.Shared.Utility
{
	/// <summary>
	/// Turns names into the keys under which places are stored and looked up.
	/// </summary>
	public class GlobalStringComparer
	{
		public static readonly GlobalStringComparer Instance = new GlobalStringComparer();

		/// <summary>
		/// Keeps letters and digits in lower case and makes each run of anything else (spaces,
		/// punctuation, a trailing '*') one space between them, so "St. Louis*" gives "st louis".
		/// Text of only punctuation and spaces gives an empty key.
		/// </summary>
		public string Normalize(string text)
		{
			var key = new StringBuilder(text.Length);
			bool gap = false;
			foreach (char c in text)
			{
				if (char.IsLetterOrDigit(c))
				{
					if (gap && key.Length > 0)
						key.Append(' ');
					key.Append(char.ToLowerInvariant(c));
					gap = false;
				}
				else
					gap = true;
			}
			return key.ToString();
		}
	}
}
