using System;
using System.Collections.Generic;

namespace ChordEdit
{
    /// <summary>
    /// The frames that fit one chord, or one root note, for the lyrics' context menu. Collections
    /// sort by their chord (or note) name.
    /// </summary>
    public class ChordFramesCollection : IComparable<ChordFramesCollection>
    {
        private readonly string sChord;
        public List<FrameID> Frames { get; private set; }

        /// <summary>An empty collection for a note name; the caller adds the frames.</summary>
        public ChordFramesCollection(string sNote)
        {
            sChord = sNote;
            Frames = new List<FrameID>();
        }

        /// <summary>
        /// The frames of the chord (its variant ignored), with any variant, then those of its
        /// equivalent spellings.
        /// </summary>
        public ChordFramesCollection(FrameDictionary dictFrames, string sChord)
            : this(sChord)
        {
            List<string> lstRoots = new List<string>();
            lstRoots.Add(ChordWithoutVariant());
            lstRoots.AddRange(FrameDictionary.EnumerateEquivalences(lstRoots[0], true, true));
            foreach (string sRoot in lstRoots)
            {
                foreach (FrameID frid in dictFrames.Values)
                {
                    if (frid.Root == sRoot && !Frames.Contains(frid))
                        Frames.Add(frid);
                }
            }
        }

        public string ChordWithoutVariant()
        {
            string sLeft, sRight;
            ReplaceableGroup.SplitVariant(sChord, out sLeft, out sRight);
            return sLeft;
        }

        public int CompareTo(ChordFramesCollection other)
        {
            return string.CompareOrdinal(ChordWithoutVariant(), other.ChordWithoutVariant());
        }
    }
}
