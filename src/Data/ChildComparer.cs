using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Two children are equal only when both have a Person and the IDs are equal. A null child, or
    /// a null Person, is never equal, even to itself.
    /// </summary>
    public sealed class ChildComparer : EqualityComparer<IChild>
    {
        #region IEqualityComparer<IChild> Members

        public override bool Equals(IChild x, IChild y)
        {
            bool equal = false;

            if ((x != null) && (y != null) && (x.Person != null) && (y.Person != null))
            {
                if (x.Person.ID.Equals(y.Person.ID))
                    equal = true;
            }

            return equal;
        }

        /// <summary>
        /// obj must be non-null; a null Person hashes to 0. Equal IDs give equal hash codes, which
        /// keeps this consistent with Equals.
        /// </summary>
        public override int GetHashCode(IChild obj)
        {
            return obj.Person?.ID.GetHashCode() ?? 0;
        }
        #endregion
    }
}
