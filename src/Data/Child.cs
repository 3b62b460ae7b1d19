/*
 * Wraps one IPerson as a child entry. Only Person works; Order and both relationship properties
 * throw on every get and set, so callers may use nothing but Person.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Child : IChild, IOrdered
    {
        #region Member Variables

        private IPerson _person;

        #endregion // Member Variables

        #region Constructor

        public Child(IPerson person)
        {
            // The person is stored as given and null is not rejected, so Person may return null.
            _person = person;
        }

        #endregion // Constructor

        #region IChild Members

        public IPerson Person
        {
            get { return _person; }
        }

        public int Order
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public RelationshipInfo RelationshipWithFather
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public RelationshipInfo RelationshipWithMother
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion
    }
}
