using System.Collections.Generic;
using System.Linq;

namespace ChordEdit
{
    /// <summary>
    /// The chord frames of the current instrument, keyed by chord name with variant (FrameID.Key).
    /// Chord names are case sensitive ("CM7" is not "Cm7").
    /// </summary>
    public class FrameDictionary : Dictionary<string, FrameID>
    {
        /// <summary>
        /// Chords that were rendered with another chord's frame, or with none, since the last
        /// ResetSubsitutions.
        /// </summary>
        public SubstitutionDictionary Substitutions { get; private set; }

        public FrameDictionary()
        {
            Substitutions = new SubstitutionDictionary();
        }

        public void Add(FrameID frame)
        {
            Add(frame.Key, frame);
        }

        /// <summary>
        /// Later substitutions are counted in subs; with null, in a new empty dictionary.
        /// </summary>
        public void ResetSubsitutions(SubstitutionDictionary subs)
        {
            Substitutions = subs ?? new SubstitutionDictionary();
        }

        /// <summary>
        /// True when a frame exists for the chord (its variant ignored), with any variant.
        /// </summary>
        public bool AnyExist(string sChord)
        {
            string sRoot = ChordWithoutVariant(sChord);
            return sRoot != null && Values.Any(frid => frid.Root == sRoot);
        }

        /// <summary>
        /// The frame to show for a chord and its variant (null or empty for none). In order: the
        /// chord with its variant; an equivalent spelling with that variant; the chord without the
        /// variant; an equivalent spelling without it; the chord with any variant (first by name).
        /// Anything but the first is counted in Substitutions, a missing frame too (as null). The
        /// frames come from one folder per instrument, so the line number picks nothing.
        /// </summary>
        public FrameID FindBestMatch(string sChord, string sVariant, int iLine)
        {
            string sName = string.IsNullOrEmpty(sVariant) ? sChord : sChord + FrameID.VariantSeparatorAsString + sVariant;
            FrameID frid;
            if (TryGetValue(sName, out frid))
                return frid;

            frid = FindEquivalent(sName);
            if (frid == null && sName != sChord && !TryGetValue(sChord, out frid))
                frid = FindEquivalent(sChord);
            if (frid == null)
                frid = Values.Where(f => f.Root == sChord).OrderBy(f => f.Key, System.StringComparer.Ordinal).FirstOrDefault();

            Substitutions.Record(sName, frid);
            return frid;
        }

        private FrameID FindEquivalent(string sName)
        {
            FrameID frid = null;
            foreach (string sEquiv in EnumerateEquivalences(sName, true, true))
            {
                if (TryGetValue(sEquiv, out frid))
                    return frid;
            }
            return null;
        }

        /// <summary>
        /// The chord names equal to sChord by the current configuration's equivalent forms: its
        /// root note, then each equivalent of its chord type (full and/or partial forms), then its
        /// variant, if any. "Amin7" gives "Am7" with the default forms. Nothing for an unknown or
        /// Roman root.
        /// </summary>
        public static IEnumerable<string> EnumerateEquivalences(string sChord, bool bFull, bool bPartial)
        {
            string sChordName, sVariant, sNote, sType;
            if (string.IsNullOrWhiteSpace(sChord) || !ReplaceableGroup.SplitVariant(sChord.Trim(), out sChordName, out sVariant))
                yield break;
            if (ReplaceableGroup.SplitChordParts(sChordName, out sNote, out sType) == ENoteKey.Unknown)
                yield break;
            string sVariantPart = string.IsNullOrEmpty(sVariant) ? string.Empty : FrameID.VariantSeparatorAsString + sVariant;
            foreach (string sTypeEquiv in TypeEquivalences(sType, bFull, bPartial))
                yield return sNote + sTypeEquiv + sVariantPart;
        }

        /// <summary>
        /// The chord types equal to sType by full or partial equivalent forms, e.g. "m" for "min".
        /// </summary>
        public static IEnumerable<string> KnownEquivalences(string sType)
        {
            return TypeEquivalences(sType, true, true);
        }

        private static IEnumerable<string> TypeEquivalences(string sType, bool bFull, bool bPartial)
        {
            EquivalenceMap map = ChordEdit.CurrentConfiguration.EquivalenceMaps;
            if (map == null || sType == null)
                yield break;
            if (bFull)
            {
                foreach (EquivalentForm eqvf in map.EquivalentForms(sType))
                    yield return eqvf.Right;
            }
            if (bPartial)
            {
                foreach (string sPartial in map.EquivalentPartialForms(sType))
                    yield return sPartial;
            }
        }

        private static string ChordWithoutVariant(string sChord)
        {
            string sLeft, sRight;
            if (string.IsNullOrWhiteSpace(sChord) || !ReplaceableGroup.SplitVariant(sChord.Trim(), out sLeft, out sRight))
                return null;
            return sLeft;
        }
    }
}
