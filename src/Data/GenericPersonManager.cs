/*
 * Keeps persons in memory in a dictionary keyed by PersonID, supplying the storage hooks of the
 * cache-based person manager it derives from. Create inflates a Person from PersonData and stores
 * it, Delete returns a PersonData snapshot after removing it, and Attach and Detach add or remove
 * existing objects without inflating them.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Migration;

namespace TaldaTor.Shared.Data
{
    public class GenericPersonManager : MyCacheBasedPersonManager
    {
        private readonly Dictionary<PersonID, IPerson> _items = new Dictionary<PersonID, IPerson>();
        public GenericPersonManager() : base(null) { }

        protected override IPerson InnerInflate(PersonID id, object data)
        {
            // Anything other than PersonData reaches the Person constructor as null because of the
            // as cast.
            return new Person(data as PersonData);
        }

        [System.Obsolete]
        protected override IList<IPerson> InnerGetAll()
        {
            return new List<IPerson>(_items.Values);
        }

        protected override IPerson InnerCreate(PersonData data)
        {
            var person = Inflate(data.ID, data);
            // Throws ArgumentException if a person with this ID is already stored.
            _items.Add(person.ID, person);
            return person;
        }

        protected override PersonData InnerDelete(IPerson item)
        {
            // The snapshot is built before removal so it still describes the deleted person.
            var clone = new PersonData(item);
            _items.Remove(item.ID);
            return clone;
        }

        protected override IPerson InnerGet(PersonID id)
        {
            if (_items.ContainsKey(id))
            {
                return _items[id];
            }
            return null;
        }
        public override IPerson Attach(IPerson item)
        {
            // A repeated ID throws here instead of replacing the stored person.
            _items.Add(item.ID, item);
            return item;
        }

        public override IPerson Detach(IPerson item)
        {
            // An unknown ID is ignored and the item is still returned.
            _items.Remove(item.ID);
            return item;
        }

        public override int Count => _items.Count;
    }
}
