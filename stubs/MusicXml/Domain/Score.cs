// A stand-in for the outside MusicXML library's score (namespace MusicXml.Domain), which no
// registry here serves. Only the members ChordEdit's MusicXMLConverter calls; filled by
// MusicXmlParser.GetScore.
using System.Collections.Generic;

namespace MusicXml.Domain
{
    public class Score
    {
        /// <summary>
        /// One measure element of one part, with the measure it stands in.
        /// </summary>
        public class Position
        {
            public int PartIndex { get; internal set; }
            public int MeasureIndex { get; internal set; }
            /// <summary>True for the first element of a measure.</summary>
            public bool IsNewMeasure { get; internal set; }
            public Measure Measure { get; internal set; }
            public MeasureElement Element { get; internal set; }
            /// <summary>A note's verse 1 lyric; null for other elements and notes without one.</summary>
            public Lyric Lyric { get; internal set; }
        }

        public string MovementTitle { get; internal set; }
        public Identification Identification { get; } = new Identification();
        internal List<List<Measure>> Parts { get; } = new List<List<Measure>>();

        /// <summary>
        /// Every element of the score, part by part, measure by measure, in file order.
        /// </summary>
        public IEnumerable<Position> Enumerate()
        {
            for (int iPart = 0; iPart < Parts.Count; iPart++)
            {
                for (int iMeasure = 0; iMeasure < Parts[iPart].Count; iMeasure++)
                {
                    Measure measure = Parts[iPart][iMeasure];
                    bool bNew = true;
                    foreach (MeasureElement me in measure.Elements)
                    {
                        Note note = me as Note;
                        yield return new Position
                        {
                            PartIndex = iPart,
                            MeasureIndex = iMeasure,
                            IsNewMeasure = bNew,
                            Measure = measure,
                            Element = me,
                            Lyric = note == null ? null : note.Lyrics.GetNumber(1),
                        };
                        bNew = false;
                    }
                }
            }
        }
    }

    public class Identification
    {
        public string Composer { get; internal set; }
    }
}
