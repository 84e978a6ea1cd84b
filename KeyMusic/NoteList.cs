/*
 * NoteList is a List<Note> that builds its notes from Roman numerals, note names, existing notes
 * or a delimited string, and joins their names back into text. The string constructor relies on
 * Scales.ParseNoteNames and throws when that gives null, while FromList returns null for an
 * unknown name instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace KeyMusic
{
    /// <summary>
    /// Like a NoteSet, it's just a list of notes.
    /// </summary>
    public class NoteList : List<Note>
    {
        public NoteList()
            : base()    // list class really needs no guidance from us
        {
        }

        public NoteList(IEnumerable<Note> lst)
            : base(lst)
        {
        }

        /// <summary>
        /// Assign a list of roman numerals, mapping to modulus-12 notes.
        /// </summary>
        /// <param name="lst"></param>
        public NoteList(IEnumerable<ERoman> lst)
        {
            foreach (ERoman r in lst)
            {
                Add(new Note(r));
            }
        }

        public NoteList(IEnumerable<string> lstNoteNames)
        {
            foreach (string s in lstNoteNames)
            {
                Add(new Note(s, false));
            }
        }

        /// <summary>
        /// Passing a NoteList picks this overload over the IEnumerable&lt;Note&gt; one, so each
        /// note is built anew with new Note(nt) rather than added by reference.
        /// </summary>
        public NoteList(NoteList ntlst) : base()
        {
            foreach (Note nt in ntlst)
            {
                Add(new Note(nt));
            }
        }
        public NoteList(string sNotes)
        {
            List<string> noteNameList = Scales.ParseNoteNames(sNotes);
            // ParseNoteNames gives null for blank input and when any name fails
            // Scales.ValidateNotes, so "C E H" throws here instead of making a partial list.
            if (noteNameList == null)
            {
                throw new ApplicationException("NoteList: invalid note name string");
            }

            AddAll(noteNameList);
        }

        private void AddAll(IEnumerable<string> notes)
        {
            foreach (string s in notes)
            {
                Add(new Note(s, false));
            }
        }

        /// <summary>
        /// Create a NoteList out of a lst of string note names.
        /// </summary>
        /// <param name="lstNoteName"></param>
        /// <returns></returns>
        public static NoteList FromList(List<string> lstNoteName)
        {
            List<Note> notes = new List<Note>();

            foreach (string s in lstNoteName)
            {
                Note nt = Scales.NamedNote(s, false);
                // Roman names are not allowed here (false), and the first unknown name ends the
                // loop with null.
                if (nt == null)
                {
                    return null;
                }
                notes.Add(nt);
            }

            return new NoteList(notes);
        }

        public override string ToString()
        {
            return this.ToString(Scales.ENoteNames.Common);
        }
        
        public string ToString(Scales.ENoteNames enm)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Note nt in this)
            {
                // The separator comes before every note but the first, so C, E, G encodes as "C E
                // G" with no trailing space.
                if (sb.Length > 0) { sb.Append(" "); }
                sb.Append(nt.ToString(enm));
            }

            return sb.ToString();
        }
    }
}
