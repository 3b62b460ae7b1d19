/*
 * Base for person stores: an ItemManager of IPerson, keyed by PersonID and made from PersonData,
 * that adds abstract Attach and Detach.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Migration
{
    /// <summary>
    /// The base of person stores.
    /// </summary>
    public abstract class MyCacheBasedPersonManager : ItemManager<IPerson, PersonID, PersonData>
    {
        protected MyCacheBasedPersonManager(object provider) : base(provider) { }

        public abstract IPerson Attach(IPerson item);
        public abstract IPerson Detach(IPerson item);
    }
}
