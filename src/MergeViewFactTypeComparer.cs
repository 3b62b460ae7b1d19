/*
 * Orders fact types for a merged view. Birth, Marriage, Death and Residence get fixed ranks from
 * -4 to -1, and every other type is ranked by its own numeric value.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class MergeViewFactTypeComparer : IComparer<FactTypeID>
    {
        #region IComparer<FactTypeID> Members

        int IComparer<FactTypeID>.Compare(FactTypeID x, FactTypeID y)
        {
            int xi;
            var xo = Lookup.TryGetValue(x, out xi) ? xi : (int) x;

            int yi;
            var yo = Lookup.TryGetValue(y, out yi) ? yi : (int) y;

            // A negative result puts x first. Birth against Death gives -4 - (-2) = -2, and
            // Residence against a type whose value is 3 gives -1 - 3 = -4.
            return xo - yo;
        }

        #endregion

        private static readonly IDictionary<FactTypeID, int> Lookup = new Dictionary<FactTypeID, int>
                                                                          {
                                                                              {FactTypeID.Birth, -4},
                                                                              {FactTypeID.Marriage, -3},
                                                                              {FactTypeID.Death, -2},
                                                                              {FactTypeID.Residence, -1}
                                                                          };
    }
}
