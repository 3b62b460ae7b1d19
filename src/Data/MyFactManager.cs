using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The facts of one owner: a created fact belongs to the owner and is attached; a deleted one
    /// is detached and its data given back.
    /// </summary>
    internal class MyFactManager : FactManager
    {
        public MyFactManager(object owner) : base(null, null)
        {
            _Create = data => Attach(new Fact(owner, data));
            _Delete = delegate (IFact f)
            {
                FactData data = new FactData(f);
                Detach(f);
                return data;
            };
        }
    }
}
