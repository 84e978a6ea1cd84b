// A stand-in for the outside MusicXML library's measure elements (namespace MusicXml.Domain),
// which no registry here serves. Only the members ChordEdit's MusicXMLConverter calls.
using System.Collections.Generic;

namespace MusicXml.Domain
{
    public enum MeasureElementType
    {
        Note,
        Harmony,
        Barline,
        Backup,
        Forward,
    }

    public class MeasureElement
    {
        internal MeasureElement(MeasureElementType type)
        {
            GetElementType = type;
        }

        public MeasureElementType GetElementType { get; private set; }
    }

    public class Note : MeasureElement
    {
        internal Note()
            : base(MeasureElementType.Note)
        {
        }

        public LyricCollection Lyrics { get; } = new LyricCollection();
    }

    public class Harmony : MeasureElement
    {
        // MusicXML kind values, as the chord type names ChordEdit's chord parser reads.
        private static readonly Dictionary<string, string> DictKindNames = new Dictionary<string, string>()
        {
            { "major", "" }, { "minor", "m" }, { "augmented", "aug" }, { "diminished", "dim" },
            { "dominant", "7" }, { "major-seventh", "Maj7" }, { "minor-seventh", "m7" },
            { "diminished-seventh", "dim7" }, { "augmented-seventh", "7#5" }, { "half-diminished", "m7b5" },
            { "major-minor", "mMaj7" }, { "major-sixth", "6" }, { "minor-sixth", "m6" },
            { "dominant-ninth", "9" }, { "major-ninth", "Maj9" }, { "minor-ninth", "m9" },
            { "dominant-11th", "11" }, { "major-11th", "Maj11" }, { "minor-11th", "m11" },
            { "dominant-13th", "13" }, { "major-13th", "Maj13" }, { "minor-13th", "m13" },
            { "suspended-second", "sus2" }, { "suspended-fourth", "sus4" }, { "power", "5" }, { "pedal", "" },
        };

        private readonly string sKind, sKindText;

        internal Harmony(string sRoot, string sKind, string sKindText)
            : base(MeasureElementType.Harmony)
        {
            ChordRoot = sRoot;
            this.sKind = sKind;
            this.sKindText = sKindText;
        }

        /// <summary>Root step with its alteration, e.g. "C", "F#" or "Bb".</summary>
        public string ChordRoot { get; private set; }

        /// <summary>
        /// The chord type suffix for the kind; a kind with no such name gives the kind's own
        /// display text, or nothing.
        /// </summary>
        public string ConvertedKind()
        {
            string sName;
            if (sKind != null && DictKindNames.TryGetValue(sKind, out sName))
                return sName;
            return sKindText ?? string.Empty;
        }

        public string ChordName()
        {
            return ChordRoot + ConvertedKind();
        }
    }

    public class Barline : MeasureElement
    {
        private readonly string sLocation, sBarStyle;

        internal Barline(string sLocation, string sBarStyle)
            : base(MeasureElementType.Barline)
        {
            this.sLocation = sLocation;
            this.sBarStyle = sBarStyle;
        }

        public override string ToString()
        {
            return string.Format("barline {0} {1}", sLocation, sBarStyle ?? "regular");
        }
    }
}
