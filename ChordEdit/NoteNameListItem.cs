using KeyMusic;

namespace ChordEdit
{
    /// <summary>
    /// A note in a list, shown with both its names where it has two ("A#/Bb").
    /// </summary>
    public class NoteNameListItem
    {
        public Note Note { get; private set; }

        /// <summary>The note is copied, so the caller may go on changing its own.</summary>
        public NoteNameListItem(Note nt)
        {
            Note = new Note(nt);
        }

        public override string ToString()
        {
            return Note.Name(Scales.ENoteNames.CombineFlatAndSharp);
        }
    }
}
