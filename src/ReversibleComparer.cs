using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Orders nulls before other items, and those by their own order; reversed, the whole order
    /// turns round.
    /// </summary>
    public class ReversibleComparer<T> : IComparer<T> where T : class, System.IComparable<T>
    {
        private readonly bool _reverse;

        public ReversibleComparer(bool reverse)
        {
            _reverse = reverse;
        }

        public int Compare(T x, T y)
        {
            int result;
            if (x == null)
                result = y == null ? 0 : -1;
            else
                result = y == null ? 1 : x.CompareTo(y);
            return _reverse ? -result : result;
        }
    }

    /// <summary>
    /// Compares two IPlace objects by name.
    /// </summary>
    public class PlaceComparer : ReversibleComparer<IPlace>
    {
        public PlaceComparer(bool reverse) : base(reverse) { }
    }
}
