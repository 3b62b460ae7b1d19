using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// A person, as the stores hold it.
    /// </summary>
    public class Person : IPerson
    {
        private readonly PersonID _id;

        public Person(PersonData data)
        {
            _id = data.ID;
        }

        public PersonID ID
        {
            get { return _id; }
        }
    }
}
