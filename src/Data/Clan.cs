/*
 * Groups clan members, each a role plus a person ID, and owns a fact manager that is created on
 * first access. Facts attached to that manager get the clan as Owner, and detaching clears it.
 * Every clan takes the next number from a static counter. Facts created without a valid ID take
 * IDs counting down from Int32.MaxValue - 1000; that counter is shared by all clans.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class Clan : IFactContainer
    {
        #region Member Variables

        /// <summary>
        /// Shared by all clans: the first clan gets ID 1, the next 2.
        /// </summary>
        private static int nextID = 0;
        /// <summary>
        /// Decremented atomically before use, so the first generated fact ID is Int32.MaxValue -
        /// 1001.
        /// </summary>
        private static int nextFactID = Int32.MaxValue - 1000;

        private FactManager _facts;
        private int _id;
        private List<ClanMember> _members = new List<ClanMember>();

        #endregion // Member Variables

        #region Constructor

        public Clan()
        {
            _id = ++nextID;
        }

        private void InitializeFacts()
        {
            // The create delegate builds a Fact from FactData and attaches it. The delete delegate
            // captures the fact as FactData before detaching and returns that data.
            _facts = new MyFactManager(this,
                delegate (FactData fd)
                {
                    // Setting an ID here stops the Fact constructor from falling back to a
                    // GUID-based ID.
                    if (!fd.ID.IsValid)
                        fd.ID = (FactID)System.Threading.Interlocked.Decrement(ref nextFactID);

                    IFact f = new Fact(this, fd);
                    return _facts.Attach(f);
                },
                delegate (IFact f)
                {
                    FactData fd = new FactData(f);
                    _facts.Detach(f);
                    return fd;
                });
        }

        #endregion

        #region IFactContainer Members

        public FactManager Facts
        {
            get
            {
                // The manager is built on first access, so clans that never touch Facts never
                // create one.
                if (_facts == null)
                    InitializeFacts();

                return _facts;
            }
        }

        private class MyFactManager : FactManager
        {
            private Clan _clan;

            public MyFactManager(Clan clan, DelegateCreate createFunc, DelegateDelete deleteFunc)
                : base(createFunc, deleteFunc)
            {
                Initialize(clan);
            }

            private void Initialize(Clan clan)
            {
                _clan = clan;
                // An attached fact's Owner is the clan; a detached fact has none.
                _Attach = delegate (IFact f)
                {
                    (f as Fact).Owner = _clan;
                    _items.Add(f.ID, f);

                    return f;
                };

                _Detach = delegate (IFact f)
                {
                    (f as Fact).Owner = null;
                    _items.Remove(f.ID);

                    return f;
                };
            }
        }
        #endregion

        #region Properties

        public int ID
        {
            get { return _id; }
        }

        public ClanMember[] Members
        {
            // Returns a copy, so changing the array does not change the clan.
            get { return _members.ToArray(); }
        }
        #endregion // Properties

        #region Methods

        public void AddMember(ClanMember member)
        {
            // ClanMember does not override Equals, so this tests reference identity. Two separate
            // members with the same role and person are both kept.
            if (!_members.Contains(member))
                _members.Add(member);
        }

        public ClanMember FindMember(PersonID id)
        {
            foreach (ClanMember m in _members)
            {
                // Returns the first member whose person ID equals id, or null when none does.
                if (m.Person == id)
                    return m;
            }

            return null;
        }

        #endregion // Methods

        #region Helper Methods//Properties

        private ClanMember FindMember(string role)
        {
            foreach (ClanMember m in _members)
            {
                // Returns the first member whose role KinshipRole.Match accepts for the given
                // role.
                if (KinshipRole.Match(role, m.Role))
                    return m;
            }

            return null;
        }

        private ClanMember[] FindMembers(string role)
        {
            List<ClanMember> cms = new List<ClanMember>();
            foreach (ClanMember m in _members)
            {
                // Unlike the single-member lookup, this collects every matching member, and the
                // result is empty when none match.
                if (KinshipRole.Match(role, m.Role))
                    cms.Add(m);
            }

            return cms.ToArray();
        }

        #endregion // Helper Methods/Properties
    }
}
