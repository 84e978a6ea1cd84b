// A stand-in for the outside MusicXML library's measure, attributes and key (namespace
// MusicXml.Domain), which no registry here serves. Only the members ChordEdit's MusicXMLConverter
// calls.
using System.Collections.Generic;

namespace MusicXml.Domain
{
    public class Measure
    {
        /// <summary>Null when the measure has no attributes element.</summary>
        public Attributes Attributes { get; internal set; }
        internal List<MeasureElement> Elements { get; } = new List<MeasureElement>();
    }

    public class Attributes
    {
        /// <summary>The key in force after the measure's attributes.</summary>
        public Key Key { get; internal set; }
    }

    public class Key
    {
        /// <summary>Sharps (positive) or flats (negative) of the key signature.</summary>
        public int Fifths { get; internal set; }
    }
}
