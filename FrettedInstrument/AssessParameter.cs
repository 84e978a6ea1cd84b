/*
 * Holds the factory-default table of assessment parameters, each an AssessmentTriple (enum key,
 * current value, minimum, maximum) plus a readable description. The static DefaultAssessments
 * array is built first, by field initializers, and the static constructor then indexes it by
 * Assess into a private dictionary that GetDefault reads. Copies of these entries seed each set
 * made by QualityAssessmentParameters.DefaultParameters, and the same array backs
 * GlobalAssessmentParameters. The copy constructor carries all four triple values and the
 * description over to a new object.
 */
using System.Collections.Generic;
using System.Linq;

namespace FrettedInstrument
{
    /// <summary>
    /// A parameter that defines its modifier, but also includes a description and a bit more constraint
    /// information.
    /// </summary>
    /// <see cref="AssessmentTriple" />
    public class AssessParameter : AssessmentTriple
    {
        /// <summary>
        /// Bounds used by most default entries and by the main constructor's optional arguments, so
        /// an entry that gives no range gets 0.5 to 2.0.
        /// </summary>
        private const float DefaultMinimum = 0.5F;
        private const float DefaultMaximum = 2.0F;

        /// <summary>
        /// Filled only by the static constructor; field initializers, this null one included, run
        /// before the static constructor body, so its loop sees the whole DefaultAssessments array.
        /// In that array each Current must lie inside its own inclusive range, because
        /// DefaultParameters validates a copy and throws otherwise (PenaltyIndexedBase 0.02 sits
        /// within 0.005..0.5), and each EQualityAssess may appear once, since both dictionaries
        /// built from it use Add.
        /// </summary>
        private static Dictionary<EQualityAssess, AssessParameter> DefaultAssessParameterDictionary = null;
        /// <summary>
        /// Factory-default values for all AssessParameter objects.
        /// </summary>
        public static AssessParameter[] DefaultAssessments =
        {
            new AssessParameter(EQualityAssess.PenaltyLargeGap, 1.15F,
                "Multiplicative penalty assessed for presence of large gap between fingered frets.", 
                DefaultMinimum, 4.0F),

            new AssessParameter(EQualityAssess.PenaltyMissingRoot, 1.6F,
                "Multiplicative penalty assessed for absence of root voice in chord.",
                DefaultMinimum, DefaultMaximum),
            new AssessParameter(EQualityAssess.PenaltyMissingFifth, 1.1F,
                "Multiplicative penalty assessed for absence of fifth voice in chord.",
                DefaultMinimum, DefaultMaximum),

            new AssessParameter(EQualityAssess.CreditRootLowest, 0.9F, 
                "Multiplicative boost assessed for having root note as lowest voice in chord.",
                DefaultMinimum, DefaultMaximum),
            new AssessParameter(EQualityAssess.CreditFifthLowest, 0.95F, 
                "Multiplicative boost assessed for having fifth note as lowest voice in chord.",
                DefaultMinimum, DefaultMaximum),
            new AssessParameter(EQualityAssess.CreditFirstThird, 0.95F,
                "Multiplicative boost assessed for having first and third voices adjacent in chord.",
                DefaultMinimum, DefaultMaximum),
            new AssessParameter(EQualityAssess.CreditThirdFifth, 0.95F,
                "Multiplicative boost assessed for having third and fifth voices adjacent in chord.",
                DefaultMinimum, DefaultMaximum),
 
            new AssessParameter(EQualityAssess.PenaltyIndexedBase, 0.02F, 
                "Additive penalty for each finger required in chord.",
                0.005F, 0.5F),
            new AssessParameter(EQualityAssess.PenaltyBarreFinger, 1.05F, 
                "Multiplicative penalty for requiring a barre finger in chord.",
                0.005F, 4.0F),
            new AssessParameter(EQualityAssess.PenaltyFretGap, 0.2F, 
                "Multiplicative penalty for having a whole empty fret between fingered frets in chord.",
                0.005F, 0.5F),
            new AssessParameter(EQualityAssess.PenaltyPerHighVoiceLow, 0.25F, 
                "Multiplicative penalty assessed for each high voice voiced low.",
                0.0F, 0.7F),
            new AssessParameter(EQualityAssess.PenaltyStringGapTotal, 0.005F, 
                "Multiplicative penalty for gaps between strings.",
                0.0005F, 0.5F),

            new AssessParameter(EQualityAssess.PenaltyElevation, 0.02F, 
                "Multiplicative penalty for distance of chord above nut (open).",
                0.0005F, 0.1F),
            new AssessParameter(EQualityAssess.PenaltyDeadStringEasy, 0.15F, 
                "Multiplicative penalty for easy muted/dead string required in chord.",
                0.0004F, 0.9F),
            new AssessParameter(EQualityAssess.PenaltyDeadStringHard, 0.45F, 
                "Multiplicative penalty for hard muted/dead string required in chord.",
                0.0004F, 0.9F),

            new AssessParameter(EQualityAssess.PenaltyDuplicatedMusicalNote, 0.002F, 
                "Multiplicative penalty duplicated musical note values in chord.",
                -0.20F, 0.4F),
            new AssessParameter(EQualityAssess.PenaltyDuplicatedAbsoluteNote, 0.03F, 
                "Multiplicative penalty duplicated absolute note values in chord.",
                -0.20F, 0.4F),

            new AssessParameter(EQualityAssess.PenaltyPerShortBarreString, 0.005F, 
                "Multiplicative penalty for uncovered frets in a barre.",
                0.0F, 0.4F),

            new AssessParameter(EQualityAssess.PenaltyPerMissingOptionalNote, 0.001F, 
                "Multiplicative penalty for each optional note missing from chord.",
                0.0004F, 0.02F),
        };

        /// <summary>
        /// Leaves Description null; the triple values are whatever AssessmentTriple's parameterless
        /// constructor sets.
        /// </summary>
        public AssessParameter()
        {            
        }

        public AssessParameter(EQualityAssess ea, float fCurrent, string sDesc,
            float fMinimum = DefaultMinimum, float fMaximum = DefaultMaximum) :
            base (ea, fCurrent, fMinimum, fMaximum)
        {
            this.Description = sDesc;
        }

        /// <summary>
        /// Copies every value into a new object, so changing the copy leaves the original, such as
        /// a shared default, untouched.
        /// </summary>
        public AssessParameter(AssessParameter ap) :
            base(ap.Assess, ap.Current, ap.Minimum, ap.Maximum)
        {
            this.Description = ap.Description;
        }

        public string Description { get; set; }

        static AssessParameter()
        {
            DefaultAssessParameterDictionary = new Dictionary<EQualityAssess, AssessParameter>();

            foreach (AssessParameter ap in DefaultAssessments)
            {
                // A repeated Assess in DefaultAssessments would make Add throw here and fail type
                // initialization.
                DefaultAssessParameterDictionary.Add(ap.Assess, ap);
            }
        }

        /// <summary>
        /// Returns the shared default instance itself, not a copy, so a change a caller makes to it
        /// alters the factory default seen by every later caller; a key missing from the table
        /// gives null.
        /// </summary>
        public static AssessParameter GetDefault(EQualityAssess eqa)
        {
            AssessParameter ap;
            return (DefaultAssessParameterDictionary.TryGetValue(eqa, out ap)) ? ap : null;
        }
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
