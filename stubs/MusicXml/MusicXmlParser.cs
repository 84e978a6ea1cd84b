// A stand-in for the outside MusicXML library's parser (namespace MusicXml), which no registry
// here serves. Written from ChordEdit's MusicXMLConverter calls and the MusicXML format: it reads a
// partwise score (.musicxml) with System.Xml into the MusicXml.Domain classes.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using MusicXml.Domain;

namespace MusicXml
{
    public static class MusicXmlParser
    {
        /// <summary>
        /// Reads the partwise score in file sfn; throws on a file that isn't one.
        /// </summary>
        public static Score GetScore(string sfn)
        {
            // The DOCTYPE that MusicXML files carry names a DTD on the web: it is not fetched.
            XmlReaderSettings xrs = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XDocument xdoc;
            using (XmlReader xrdr = XmlReader.Create(sfn, xrs))
            {
                xdoc = XDocument.Load(xrdr);
            }
            XElement xeScore = xdoc.Root;
            if (xeScore.Name.LocalName != "score-partwise")
                throw new FormatException(string.Format("MusicXmlParser: {0} is not a partwise MusicXML score.", sfn));

            Score score = new Score();
            score.MovementTitle = (string)xeScore.Element("movement-title")
                                  ?? (string)xeScore.Element("work")?.Element("work-title");
            foreach (XElement xeCreator in xeScore.Element("identification")?.Elements("creator") ?? new XElement[0])
            {
                if ((string)xeCreator.Attribute("type") == "composer")
                {
                    score.Identification.Composer = xeCreator.Value;
                    break;
                }
            }

            foreach (XElement xePart in xeScore.Elements("part"))
            {
                var lstMeasures = new System.Collections.Generic.List<Measure>();
                // Attributes change only what they name, so the key stays in force until another
                // one is given; a part that gives none is in C (no sharps or flats).
                Key keyInForce = new Key();
                foreach (XElement xeMeasure in xePart.Elements("measure"))
                {
                    Measure measure = new Measure();
                    foreach (XElement xe in xeMeasure.Elements())
                    {
                        switch (xe.Name.LocalName)
                        {
                            case "attributes":
                                XElement xeFifths = xe.Element("key")?.Element("fifths");
                                if (xeFifths != null)
                                    keyInForce = new Key { Fifths = int.Parse(xeFifths.Value.Trim(), CultureInfo.InvariantCulture) };
                                measure.Attributes = new Attributes { Key = keyInForce };
                                break;
                            case "note":
                                measure.Elements.Add(ReadNote(xe));
                                break;
                            case "harmony":
                                measure.Elements.Add(ReadHarmony(xe));
                                break;
                            case "barline":
                                measure.Elements.Add(new Barline((string)xe.Attribute("location") ?? "right", (string)xe.Element("bar-style")));
                                break;
                            case "backup":
                                measure.Elements.Add(new MeasureElement(MeasureElementType.Backup));
                                break;
                            case "forward":
                                measure.Elements.Add(new MeasureElement(MeasureElementType.Forward));
                                break;
                        }
                    }
                    lstMeasures.Add(measure);
                }
                score.Parts.Add(lstMeasures);
            }
            return score;
        }

        private static Note ReadNote(XElement xeNote)
        {
            Note note = new Note();
            int iLyric = 0;
            foreach (XElement xeLyric in xeNote.Elements("lyric"))
            {
                // A lyric without a numeric verse number counts by its place among the note's lyrics.
                int iNumber;
                ++iLyric;
                if (!int.TryParse((string)xeLyric.Attribute("number"), NumberStyles.Integer, CultureInfo.InvariantCulture, out iNumber))
                    iNumber = iLyric;
                Syllabic syl = Syllabic.Single;
                switch ((string)xeLyric.Element("syllabic"))
                {
                    case "begin": syl = Syllabic.Beginning; break;
                    case "middle": syl = Syllabic.Middle; break;
                    case "end": syl = Syllabic.End; break;
                }
                // Syllables joined on one note (elision) are kept with a space between them.
                var lstText = new System.Collections.Generic.List<string>();
                foreach (XElement xeText in xeLyric.Elements("text"))
                    lstText.Add(xeText.Value);
                note.Lyrics.Add(new Lyric(iNumber, syl, string.Join(" ", lstText)));
            }
            return note;
        }

        private static Harmony ReadHarmony(XElement xeHarmony)
        {
            string sRoot = null;
            XElement xeRoot = xeHarmony.Element("root");
            if (xeRoot != null)
            {
                sRoot = ((string)xeRoot.Element("root-step") ?? string.Empty).Trim();
                XElement xeAlter = xeRoot.Element("root-alter");
                int iAlter = xeAlter == null ? 0 : (int)decimal.Parse(xeAlter.Value.Trim(), CultureInfo.InvariantCulture);
                sRoot += iAlter > 0 ? new string('#', iAlter) : new string('b', -iAlter);
            }
            XElement xeKind = xeHarmony.Element("kind");
            return new Harmony(sRoot, xeKind?.Value.Trim(), (string)xeKind?.Attribute("text"));
        }
    }
}
