using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The place of a fact. Places order by name.
    /// </summary>
    public class Place : IPlace
    {
        private readonly string _name;

        public Place(string name)
        {
            _name = name;
        }

        /// <summary>
        /// A copy of place.
        /// </summary>
        public Place(IPlace place) : this(place.Name)
        {
        }

        public string Name
        {
            get { return _name; }
        }

        public int CompareTo(IPlace other)
        {
            return string.Compare(_name, other.Name, StringComparison.CurrentCulture);
        }
    }
}
