using System;
using System.Collections.Generic;
using ZenraTra.Config;
using ZenraTra.General;
using KMNoteList = KeyMusic.NoteList;

namespace FrettedInstrument
{
    #region Class AssessmentTriple

    /// <summary>
    /// Create an individual assessment parameter, containing
    ///    current value 
    ///    minimum value
    ///    maximum value
    ///    
    /// Every criterion assessed should have a unique name and therefore only 
    /// one instance of this structure.
    /// </summary>
    public class AssessmentTriple : IComparable<AssessmentTriple>
    {
        // enum specifically for quality assessments.

        /// <summary>
        /// Qulaity Assessment item.
        /// </summary>
        public EQualityAssess Assess { get; set; }

        /// <summary>
        /// Current value of this assessable property
        /// </summary>
        public float Current { get; set; }

        /// <summary>
        /// Minimum value of assessable property - Mostly same min for every instace and class...
        /// </summary>
        public float Minimum { get; set; }

        /// <summary>
        /// Maximum value of assessable property- Mostly same max for every instace and class...
        /// </summary>
        public float Maximum { get; set; }

        /// <summary>
        /// Create fully specified assess pair, using the defaults of ChordMac...
        /// </summary>
        /// <param name="fValue">Starting value for assignment</param>
        public AssessmentTriple(EQualityAssess eqa, float fValue, float fMin, float fMax)
        {
            // Stored as given; nothing here checks that Current lies between Minimum and Maximum.
            Assess = eqa;
            Current = fValue;
            Minimum = fMin;
            Maximum = fMax;
        }

        /// <summary>
        /// Used for deserialization and duplicating from another AssessmentTriple.
        /// </summary>
        public AssessmentTriple()
        {
            Assess = EQualityAssess.None;
            // float.MaxValue marks every field as unset until a deserializer or caller assigns it.
            Current = float.MaxValue;
            Minimum = float.MaxValue;
            Maximum = float.MaxValue;
        }

        /// <summary>
        ///  Copy constructor
        /// </summary>
        /// <param name="ap"></param>
        public AssessmentTriple(AssessmentTriple ap)
        {
            Assess = ap.Assess;
            Current = ap.Current;
            Minimum = ap.Minimum;
            Maximum = ap.Maximum;
        }

        #region Convenience Properties

        /// <summary>
        /// Name of this assessment pair, usefule when there are a lot of them...
        /// </summary>
        public string Name
        {
            get { return Assess.ToString().SplitPascalCase(false); }
        }
        #endregion

        #region Object Overrides

        /// <summary>
        /// Show all three values in the atom
        /// </summary>
        /// <returns>At most, four lines giving values, range and description</returns>
        public override string ToString()
        {
            string sReturn = string.Format("Parameter '{0}':\r\n\t\tValue {1}, Minimum {2}, Maximum {3}.\r\n", Name, Current, Minimum, Maximum);
            return sReturn;
        }

        #endregion

        public bool IsUnitary { get { return IsUnitaryAssessment(this.Assess); } }

        static public bool IsUnitaryAssessment(EQualityAssess ea)
        {
            // This is the same bit-32 rule the scoring code uses to choose between simple and
            // indexed application.
            bool bResult = (((ulong)ea) < 1UL << 32);
            return bResult;
        }

        /// <summary>
        ///  Convenence generator to order parameters in an enumerable of them.
        /// </summary>
        /// <param name="enumr"></param>
        /// <returns></returns>
        static public IEnumerable<AssessmentTriple> EnumerateInOrder(IEnumerable<AssessmentTriple> enumr)
        {
            List<AssessmentTriple> lstat = new List<AssessmentTriple>();
            foreach (AssessmentTriple at in enumr)
            {
                lstat.Add(at);
            }
            // Sorts a private copy, so the caller's sequence is left unordered.
            lstat.Sort();

            foreach (AssessmentTriple atSorted in lstat)
            {
                yield return atSorted;
            }
        }

        int IComparable<AssessmentTriple>.CompareTo(AssessmentTriple other)
        {
            // Subtracting in long and returning only the sign keeps the order correct where
            // casting the difference to int could overflow.
            long lResult = (long) (Assess) - (long)(other.Assess);

            if (lResult != 0L)
                return (lResult >= 0L ? 1 : -1);

            return 0;
        }
    }
    #endregion
}
