using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Compares an object using a given ordered set of comparers.
    /// </summary>
    /// <typeparam name="T">The type of the object to compare.</typeparam>
	/// <remarks>
	/// This class serves the purpose of the OrderByClause of an IOrderedEnumerable.
	/// 
	/// The reason we might want to use something like this (when we have IOrderedEnumerable)
	/// is because of the attribute comparers that exist below that depend on IDisplayService.
	/// The DisplayService doesn't exist if we simless call an IPersonService.GetPeople.
	/// As a result we need to update the comparer in later versions so that when it is 
	/// needed it is replaced with an IDisplayService aware comparer that will return the
	/// same results as the first.
	/// </remarks>
    public class CompoundComparer<T> : IComparer<T>
    {
		private IComparer<T> _primaryKey;
		private IComparer<T>[] _alternateKeys;

        /// <summary>
        /// Initializes the class with the given primary comparer and optional list of
        /// alternate comparers.
        /// </summary>
        /// <param name="primaryKey">The comparer by which objects are primarily sorted.</param>
        /// <param name="alternateKeys">
        /// An ordered set of comparers by which objects are compared if the first is
        /// unable to sort them. May be null.
        /// </param>
		public CompoundComparer(IComparer<T> primaryKey, params IComparer<T>[] alternateKeys)
        {
			// Only the primary comparer is required; alternateKeys may be null.
			if (primaryKey == null)
				throw new ArgumentNullException();

			_primaryKey = primaryKey;
            _alternateKeys = alternateKeys;
        }

        /// <summary>
        /// Compares two objects of type T.
        /// </summary>
        /// <param name="x">The first object.</param>
        /// <param name="y">The second object.</param>
        /// <returns>
        /// Less than zero if x < y, 0 if x == y, greater than zero if x > y.
        /// </returns>
        public int Compare(T x, T y)
        {
			// Alternates are consulted only on a tie, in array order, and the first non-zero
			// result wins.
			var comparison = _primaryKey.Compare(x, y);
			if (comparison == 0 && _alternateKeys != null)
			{
				for (int i = 0; i < _alternateKeys.Length; i++)
				{
					comparison = _alternateKeys[i].Compare(x, y);
					if (comparison != 0)
						break;
				}
			}
			return comparison;
        }
    }

	/// <summary>
	/// Cache calls are forwarded only to the primary comparer, and only if it implements ICaching.
	/// Alternates never see them. Otherwise every call does nothing.
	/// </summary>
	public class CachableComparer<T> : CompoundComparer<T>, ICaching
	{
		private readonly ICaching _cachingCompare;

		public CachableComparer(IComparer<T> primaryKey, params IComparer<T>[] alternateKeys) : base(primaryKey, alternateKeys)
		{
			_cachingCompare = primaryKey as ICaching;
		}

		public void FlushCache(FlushOption option)
		{
			if (_cachingCompare != null) _cachingCompare.FlushCache(option);
		}

		public void EnableCache()
		{
			if (_cachingCompare != null) _cachingCompare.EnableCache();
		}

		public void DisableCache()
		{
			if (_cachingCompare != null) _cachingCompare.DisableCache();
		}
	}

    /// <summary>
    /// Compares two IDate objects.
    /// </summary>
    public class DateComparer : ReversibleComparer<IDate>
    {
        /// <summary>
        /// Initializes the class for normal comparison.
        /// </summary>
        public DateComparer() : base(false) { }

        /// <summary>
        /// Initializes the class with the specified sorting order.
        /// </summary>
        /// <param name="reverse">
        /// Sort normally if false, null dates before non-null dates. 
        /// </param>
        public DateComparer(bool reverse) : base(reverse) { }

        /// <summary>
        /// Gets the default, static comparer instance.
        /// </summary>
        public readonly static DateComparer Default = new DateComparer();
    }

	/// <summary>
	/// Compares two IFact objects by their dates.
	/// </summary>
	public class FactDateComparer : IComparer<IFact>
	{
		private DateComparer _dateComparer;

		/// <summary>
		/// Initializes the class for normal comparison.
		/// </summary>
		public FactDateComparer() : this(false) { }

		/// <summary>
		/// Initializes the class with the given sorting order.
		/// </summary>
		/// <param name="reverse">
		/// Compares normally if false, null objects before non-null objects. 
		/// </param>
		public FactDateComparer(bool reverse)
		{
			_dateComparer = new DateComparer(reverse);
		}

		/// <summary>
		/// Compares the dates of the facts.
		/// </summary>
		/// <param name="x">The first fact.</param>
		/// <param name="y">The second fact.</param>
		/// <returns>
		/// An integer indicating the sorting order of the two facts.
		/// </returns>
		public int Compare(IFact x, IFact y)
		{
			IDate a = x == null ? null : x.Date;
			IDate b = y == null ? null : y.Date;
			return _dateComparer.Compare(a, b);
		}
	}

	/// <summary>
	/// Compares two IFact objects by their places.
	/// </summary>
	public class FactPlaceComparer : IComparer<IFact>
	{
		private PlaceComparer _placeComparer;

		/// <summary>
		/// Initializes the class for normal comparison.
		/// </summary>
		public FactPlaceComparer() : this(false) { }

		/// <summary>
		/// Initializes the class with the given sorting order.
		/// </summary>
		/// <param name="reverse">
		/// Compares normally if false, null objects before non-null objects. 
		/// </param>
		public FactPlaceComparer(bool reverse)
		{
			_placeComparer = new PlaceComparer(reverse);
		}

		/// <summary>
		/// Compares the places of the facts.
		/// </summary>
		/// <param name="x">The first fact.</param>
		/// <param name="y">The second fact.</param>
		/// <returns>
		/// An integer indicating the sorting order of the two facts.
		/// </returns>
		public int Compare(IFact x, IFact y)
		{
			IPlace a = x == null ? null : x.Place;
			IPlace b = y == null ? null : y.Place;
			return _placeComparer.Compare(a, b);
		}
	}

    /// <summary>
    /// Orders fact types by a fixed life sequence. Types not in the table fall back to their enum
    /// value.
    /// </summary>
    public class ChronologicalFactTypeComparer : IComparer<FactTypeID>
    {
        static FactTypeID[] _order;
        static Dictionary<FactTypeID, int> _lookup;
        static ChronologicalFactTypeComparer()
        {
            _order = new FactTypeID[] 
            { 
                FactTypeID.BirthEvent,                FactTypeID.BirthNoTime,              FactTypeID.MarriageEvent,            FactTypeID.WithoutSurviving,
                FactTypeID.Christened,                 FactTypeID.MarriageBanns,            FactTypeID.Engaged,                  FactTypeID.WithSurviving,
                FactTypeID.ResidenceEvent,             FactTypeID.DeathNoDate,              FactTypeID.DeathNoPlace,             FactTypeID.DivorceEvent,
                FactTypeID.DeathEvent,                 FactTypeID.Custom,                   FactTypeID.ProductionOfDocuments,    FactTypeID.FamilyHistoryDetail
            };
            _lookup = new Dictionary<FactTypeID, int>(_order.Length);
            int i = 0;
            foreach (FactTypeID x in _order)
            {
                // Ranks restart at 9999 from DeathEvent onward, so death and the types listed
                // after it sort after most unlisted types. Example ranks: BirthEvent 0,
                // DivorceEvent 11, DeathEvent 9999, FamilyHistoryDetail 10002.
                if (x == FactTypeID.DeathEvent)
                    i = 9999;
                _lookup.Add(x, i++);
            }
        }

        int IComparer<FactTypeID>.Compare(FactTypeID x, FactTypeID y)
        {
            int a = _lookup.ContainsKey(x) ? _lookup[x] : (int)x;
            int b = _lookup.ContainsKey(y) ? _lookup[y] : (int)y;
            return a - b;
        }
    }

    public class MergeViewFactTypeComparer : IComparer<FactTypeID>
    {
        /// <summary>
        /// Negative ranks put birth, marriage, death and residence, in that order, ahead of every
        /// type whose enum value is non-negative.
        /// </summary>
        static readonly IDictionary<FactTypeID, int> Lookup = new Dictionary<FactTypeID, int>
        {
            {FactTypeID.BirthEvent, -4},
            {FactTypeID.MarriageEvent, -3},
            {FactTypeID.DeathEvent, -2},
            {FactTypeID.ResidenceEvent, -1}
        };
        int IComparer<FactTypeID>.Compare(FactTypeID x, FactTypeID y)
        {
            int a = Lookup.TryGetValue(x, out a) ? a : (int)x;
            int b = Lookup.TryGetValue(y, out b) ? b : (int)y;
            return a - b;
        }

        /// <summary>
        /// Gives the same rank that Compare uses, so callers can sort by this key and get the same
        /// order.
        /// </summary>
        public static int FactTypeIDToInt(FactTypeID x)
        {
            int rank;
            return Lookup.TryGetValue(x, out rank) ? rank : (int)x;
        }
    }

    /// <summary>
    /// Compares two IFact objects, first by their dates and then by their fact types.
    /// </summary>
    public class ChronologicalFactComparer : IComparer<IFact>
    {
		private IComparer<FactTypeID> _comparer = new ChronologicalFactTypeComparer();
		private IComparer<IFact> _dateComparer = new FactDateComparer();

		/// <summary>
		/// Null facts sort last.
		/// </summary>
		public int Compare(IFact x, IFact y)
		{
			// can be null in names view
			if (x == null && y == null)
				return 0;
			if (x == null) return 1;
			if (y == null) return -1;
			// If either fact is a birth, dates are ignored entirely. For example, a birth always
			// precedes a death, even when the dates say otherwise.
			if (x.Type.ID == FactTypeID.BirthEvent || x.Type.ID == FactTypeID.BirthNoTime || y.Type.ID == FactTypeID.BirthEvent || y.Type.ID == FactTypeID.BirthNoTime)
                return _comparer.Compare(x.Type.ID, y.Type.ID);
			var dateComp = _dateComparer.Compare(x, y);
			// Facts with equal dates fall back to the chronological type order.
			if (dateComp == 0) dateComp = _comparer.Compare(x.Type.ID, y.Type.ID);
			return dateComp;
		}
    }

    /// <summary>
    /// Compares two IPerson objects, ordering them by whether or not they are "stickynoted."
    /// </summary>
    public class StickyNoteComparer  : IComparer<IPerson>
    {
        /// <summary>
        /// People with at least one sticky note sort first. Two people on the same side tie, and so
        /// does anything that is not an IStickyNoteContainer.
        /// </summary>
        public int Compare(IPerson x, IPerson y)
        {
            IStickyNoteContainer a = x as IStickyNoteContainer;
            if (a != null)
            {
                IStickyNoteContainer b = y as IStickyNoteContainer;
                if (b != null)
                {
                    bool p = a.GetStickyNoteCount() > 0;
                    bool q = b.GetStickyNoteCount() > 0;
                    if (p ^ q) // xor
                        return p ? -1 : 1;
                    return 0;
                }
            }
            return 0;
        }
    }

    public class StickyNoteListComparer : IEqualityComparer<IStickyNote>
    {
        public bool Equals(IStickyNote x, IStickyNote y)
        {
            if (x == y)
                return true;
            if (x == null || y == null)
                return false;
            return x.ID == y.ID && x.IsDeleted == y.IsDeleted && x.IsLiked == y.IsLiked && x.Status == y.Status;
        }

        public int GetHashCode(IStickyNote obj)
        {
            // Hashes the same four fields that Equals compares, so notes that are equal always
            // share a hash.
            return obj.ID.GetHashCode() ^ obj.IsDeleted.GetHashCode() ^ obj.IsLiked.GetHashCode() ^ obj.Status.GetHashCode();
        }
    }
}
