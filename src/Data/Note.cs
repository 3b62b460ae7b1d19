using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// A note and the object it belongs to.
    /// </summary>
    public class Note : INote
    {
        private readonly NoteID _id;

        public Note(object owner, NoteData data)
        {
            Owner = owner;
            _id = data.ID;
            Text = data.Text;
        }

        public NoteID ID
        {
            get { return _id; }
        }

        public string Text { get; set; }

        public object Owner { get; set; }
    }
}
