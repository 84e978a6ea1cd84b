// A stand-in for the outside MusicXML library's lyric (namespace MusicXml.Domain), which no
// registry here serves. Only the members ChordEdit's MusicXMLConverter calls.
using System.Collections.Generic;

namespace MusicXml.Domain
{
    public enum Syllabic
    {
        Single,
        Beginning,
        Middle,
        End,
    }

    public class Lyric
    {
        internal Lyric(int iNumber, Syllabic syllabic, string sText)
        {
            Number = iNumber;
            Syllabic = syllabic;
            Text = sText;
        }

        internal int Number { get; private set; }
        public Syllabic Syllabic { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>The lyrics of one note, one per verse.</summary>
    public class LyricCollection
    {
        private readonly List<Lyric> lstLyrics = new List<Lyric>();

        internal void Add(Lyric lyric)
        {
            lstLyrics.Add(lyric);
        }

        /// <summary>The lyric of verse iVerse, or null if the note has none.</summary>
        public Lyric GetNumber(int iVerse)
        {
            return lstLyrics.Find(lyric => lyric.Number == iVerse);
        }
    }
}
