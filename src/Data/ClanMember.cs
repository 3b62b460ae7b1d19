/*
 * Pairs a role string with a person ID for use as a clan member. Both values are set once in the
 * constructor and only read afterwards.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class ClanMember
    {
        #region Member Variables

        private string _role;
        private PersonID _personId;

        #endregion // Member Variables

        #region Constructor

        public ClanMember(string role, PersonID person)
        {
            _role = role;
            _personId = person;
        }

        #endregion // Constructor

        #region Properties

        public string Role
        {
            get { return _role; }
        }

        public PersonID Person
        {
            get { return _personId; }
        }

        #endregion // Properties
    }
}
