/*
 * Keeps relationships in memory in a dictionary keyed by RelationshipID, supplying the storage
 * hooks of RelationshipManager. Create, Delete and ID lookup follow the same add,
 * snapshot-then-remove and null-on-miss pattern as the other generic managers. It also finds a
 * relationship between two persons by scanning every stored relationship and comparing the person
 * IDs at both of its ends.
 */
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace TaldaTor.Shared.Data
{
    internal class GenericRelationshipManager : RelationshipManager
    {
        private readonly Dictionary<RelationshipID, IRelationship> _items = new Dictionary<RelationshipID, IRelationship>();
        public GenericRelationshipManager() : base(null)
        {
        }

        protected override IRelationship InnerInflate(RelationshipID id, object data)
        {
            // The as cast hands null to Relationship for any data that is not RelationshipData.
            return new Relationship(data as RelationshipData);
        }

        [System.Obsolete]
        protected override IList<IRelationship> InnerGetAll()
        {
            return new List<IRelationship>(_items.Values);
        }

        protected override IRelationship InnerCreate(RelationshipData data)
        {
            var relationship = Inflate(data.ID, data);
            // Add throws on an ID that is already stored.
            _items.Add(relationship.ID, relationship);
            return relationship;
        }

        protected override RelationshipData InnerDelete(IRelationship item)
        {
            // The data copy is taken before removal so the returned value still reflects the
            // deleted relationship.
            var clone = new RelationshipData(item);
            _items.Remove(item.ID);
            return clone;
        }

        protected override IRelationship InnerGet(RelationshipID id)
        {
            if (_items.ContainsKey(id))
            {
                return _items[id];
            }
            return null;
        }

        public override IRelationship Get(PersonID p1, PersonID p2)
        {
            // Linear scan in dictionary order; the first relationship that passes both checks is
            // returned, and null means none matched.
            foreach (var relationship in _items.Values)
            {
                // The casts throw InvalidCastException if an end is not IIdentifiable<PersonID>,
                // while a null end gives default(PersonID) through ID.Get.
                var primary = ID.Get<PersonID>((IIdentifiable<PersonID>)relationship.Primary);
                var secondary = ID.Get<PersonID>((IIdentifiable<PersonID>)relationship.Secondary);
                // Argument order does not matter: a relationship with Primary A and Secondary B is
                // found by both Get(A, B) and Get(B, A), because each end only has to equal one of
                // the two IDs.
                if (primary != p1 && primary != p2) continue;
                if (secondary != p1 && secondary != p2) continue;
                return relationship;
            }
            return null;
        }

        public override int Count => _items.Count;
    }
}
