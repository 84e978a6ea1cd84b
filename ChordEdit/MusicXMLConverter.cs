using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MusicXml;
using MusicXml.Domain;
using ZenraTra.General;

using KeyMusic;

namespace ChordEdit
{
    public class MusicXMLConverter
    {
        protected System.Collections.Generic.Dictionary<int, string> KeySignatures = new System.Collections.Generic.Dictionary<int, string>()
            { { 0, "C" }, { 1, "G" }, { 2, "D" }, { 3, "A" }, { 4, "E" }, { 5, "B" }, { 6, "F#" },
            { -1, "F" }, { -2, "Bb" }, { -3, "Eb" }, { -4, "Ab" }, { -5, "Db" }, { -6, "Gb" },
        };
        protected StringBuilder ResultString;
        protected MusicXml.Domain.Score TheScore;
        protected string sKeySignature = string.Empty;
        protected bool bChordOpen;
        protected int cchLine, cchLineLengthOld;
        public static int StandardLineLength { get { return 60; } }

        #region INTERFACE
        public static MusicXMLConverter Open(string sfn, out string sMsg)
        {
            Score score = LoadXml(sfn, out sMsg);
            if (score == null)
                return null;
            MusicXMLConverter mxlconv = new MusicXMLConverter()
            {
                TheScore = score,
            };
            return mxlconv;
        }

        public string ConvertedText()
        {
            if (TheScore == null)
            {
#if DEBUG
                Debugger.Break();
#endif
                return null;
            }
            if (!Converted())
                Convert();

            return ResultString.ToString();
        }

        public string Convert()
        {
            if (TheScore == null)
            {
#if DEBUG
                Debugger.Break();
#endif
                return null;
            }

            ConvertScore();

            return ResultString.ToString();
        }

        public bool Converted()
        {
            return TheScore != null && ResultString != null && ResultString.Length > 0;
        }

        public string Composer()
        {
            if (!Converted())
                return null;

            return TheScore.Identification.Composer;
        }

        public string Title()
        {
            if (!Converted())
                return null;

            return TheScore.MovementTitle;
        }

        public string KeySignature()
        {
            if (!Converted())
                return null;
            return this.sKeySignature;
        }

        public MemoryStream RenderToMemoryStream()
        {
            Convert();

            StringBuilder sbHdr = new StringBuilder();

            sbHdr.AppendLine("[breath:V]");
            sbHdr.AppendLine("[beat:&#x25AA;]");
            sbHdr.AppendLine("[css:ChordDefault.css]");
            sbHdr.AppendLine("[fontsize:14]");
            sbHdr.AppendLine("[measure:|]");

            string sKeySig = KeySignature();
            if (!string.IsNullOrEmpty(sKeySig))
            {
                sbHdr.AppendFormat(@"[keyplayed:{0}]" + "\r\n", sKeySig);
                sbHdr.AppendFormat(@"[keywritten:{0}]" + "\r\n", sKeySig);
            }

            sbHdr.AppendFormat(@"[updated:{0}]" + "\r\n", DateTime.Now);
            if (!string.IsNullOrEmpty(Title()))
            {
                sbHdr.AppendFormat(@"[title:{0}]" + "\r\n", Title());
            }
            string sComposer = Composer();
            if (!string.IsNullOrEmpty(sComposer))
            {
                sbHdr.AppendFormat(@"[composer:{0}]" + "\r\n", sComposer);
            }

            sbHdr.Append(ConvertedText());
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(sbHdr.ToString()));
            return ms;
        }
        #endregion // INTERFACE

        #region IMPLEMENTATION
        protected void Reset()
        {
            sKeySignature = string.Empty;
            bChordOpen = false;
            cchLine = cchLineLengthOld = 0;
            ResultString = new StringBuilder();
        }

        private void ConvertScore()
        {
            this.Reset();

            foreach (MusicXml.Domain.Score.Position position in TheScore.Enumerate())
            {
                if (position.IsNewMeasure && position.Measure.Attributes != null)
                {
                    sKeySignature = KeySignatures[position.Measure.Attributes.Key.Fifths];
                }
                switch (position.Element.GetElementType)
                {
                    case MeasureElementType.Note:
                        MusicXml.Domain.Lyric lyric = position.Lyric;
                        if (lyric != null)
                        {
                            bool bConsecutive = false, bEndConsecutive = false, bElisionFollows = false;
                            switch (lyric.Syllabic)
                            {
                                case Syllabic.End:
                                case Syllabic.Single:
                                    bConsecutive = true;
                                    bEndConsecutive = true;
                                    break;
                                case Syllabic.Beginning:
                                    bElisionFollows = true;
                                    bEndConsecutive = false;
                                    break;
                                case Syllabic.Middle:
                                    bElisionFollows = true;
                                    break;
                            }
                            ResultString.Append(lyric.Text);
                            if (!bConsecutive)
                            {
                                if (bElisionFollows && ChordStarted())
                                    ResultString.Append("-");
                            }
                            else
                                FinishChord();
                            if (bConsecutive || bEndConsecutive)
                                ResultString.Append(" ");
                        }
                        break;
                    case MeasureElementType.Harmony:    // May have two chords in per syllable
                        FinishChord();	// possibly open (sustains beyond end of sentence/line)
                        FinishLineIf();
                        MusicXml.Domain.Harmony hrm = (MusicXml.Domain.Harmony)position.Element;
                        StartChord(hrm);
                        break;
                    case MeasureElementType.Barline:
                        MusicXml.Domain.Barline brl = (MusicXml.Domain.Barline)position.Element;
                        StringBuilder sb = new StringBuilder();
                        sb.Append(string.Format("Part #{0}, measure #{1}: {2}",
                                                        position.PartIndex, position.MeasureIndex, brl.ToString()));
                        Trace.WriteLine(sb.ToString());
                        break;
                    case MeasureElementType.Backup:
                    case MeasureElementType.Forward:
                        break;
                    default:
                        throw new ApplicationException("MusicXMLConverter: unknown measure element type.");
                }
                if (!this.ChordStarted())
                    FinishLineIf();
            }
            FinishChord();	// possibly open (sustains to end of composition)
        }

        // End current line if current content exceeds one line in length.
        private void FinishLineIf()
        {
            if ((ResultString.Length - cchLineLengthOld) >= StandardLineLength) // long line; definitely ready for line break
            {
                ResultString.Append("\r\n");
                this.cchLineLengthOld = ResultString.Length;
            }
        }

        private Lyric FindLyricVerse(MusicXml.Domain.Note nt, int iVerse)
        {
            return nt.Lyrics.GetNumber(iVerse);
        }

        private char LastPushed()
        {
            if (ResultString.Length <= 0)
                return '\0';
            return ResultString[ResultString.Length - 1];
        }

        private bool ChordStarted()  // against current line
        {
            int ichr = ResultString.Length;
            while (--ichr >= 0)
            {
                char ch = ResultString[ichr];
                if (ch == ')')	// found enclosing end chord marker?
                    return false;
                if (ch == '|')	// found enclosing start chord marker?
                    return true;
            }
            return false;
        }

        private void StartChord(Harmony hrm)
        {
            // NOTE: typical harmony node: 
            //<harmony>
            //	<root>
            //		<root-step>C</root-step>
            //		<root-alter>1</root-alter>
            //	</root>
            //	<kind>major-seventh</kind>
            //</harmony>

            if (ResultString.Length > 0 && LastPushed() > ' ')
                ResultString.Append("-");
            ResultString.Append("(");   // start chord
            string ch = null;
            string sKeySignature = KeySignature();
            if (sKeySignature != null)
            {
                KeyInfo ki = Scales.DictKeyInfoName[sKeySignature];
                // Get root note and convert for transposition (e.g., Bb -> A#) for enharmonic names
                KeyMusic.Note noteRoot = new KeyMusic.Note(hrm.ChordRoot, false);
                string sRoot = ki.NoteName(noteRoot);
                ch = sRoot + hrm.ConvertedKind();
            }
            else
            {
                ch = hrm.ChordName();
            }
            ResultString.Append(ch);
            ResultString.Append("|");   // leads actual onscreen chord(s)
        }

        private void FinishChord()
        {
            if (!ChordStarted())
                return;
            // check for undesired char's at end of this chord
            if (LastPushed() == '|')
                ResultString.Length = ResultString.Length - 1;
            ResultString.Append(") ");
            bChordOpen = false;
        }

        private static MusicXml.Domain.Score LoadXml(string sfn, out string sMsg)
        {
            sMsg = null;
            Score score = null;
            try
            {
                score = MusicXmlParser.GetScore(sfn);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                score = null;
            }
            return score;
        }
        #endregion // IMPLEMENTATION
    }
}
