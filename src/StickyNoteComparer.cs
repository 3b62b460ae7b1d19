/*
 * Sorts people who have at least one sticky note ahead of those who have none.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public class StickyNoteComparer : IComparer<IPerson>
	{
		public int Compare(IPerson x, IPerson y)
		{
			var xi = x as IStickyNoteContainer;
			if (xi != null)
			{
				var yi = y as IStickyNoteContainer;
				if (yi != null)
				{
					var xhasnotes = xi.GetStickyNoteCount() > 0;
					var yhasnotes = yi.GetStickyNoteCount() > 0;
					if (xhasnotes ^ yhasnotes)
					{
                        // When x has no notes and y has some, the result is 1, which places y
                        // first.
                        if (!xhasnotes) return 1;
					    return -1;
					}
                    return 0;
				    
				}
			}

			// The result is 0 when either person is not a sticky note container.
			return 0;
		}
	}
}
