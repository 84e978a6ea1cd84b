/*
 * Manages named sets of assessment values in two shapes: NamedListAssessmentTriple, a list form
 * used for storage and comparison, and QualityAssessmentParameters, a dictionary keyed by
 * EQualityAssess where validation and repair happen. Repair on the list converts it to the
 * dictionary, adds or removes entries to match the factory defaults from AssessParameter, and
 * converts back to a sorted list. AssessmentGroup and AssessmentGroupDictionary gather many named
 * lists, as a plain list or keyed by name, and offer bulk repair, cloning and a one-line-per-set
 * text summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FrettedInstrument
{
    /// <summary>
    /// A saved name-list of assess-triples.
    /// 
    /// The names are used to manage assessment collections.
    /// </summary>
    public class NamedListAssessmentTriple         
    {
        /// <summary>
        /// The name of the default list.
        /// </summary>
        public static string DefaultCollectionName
        {
            // Also the name given by both parameterless constructors, so unnamed lists and
            // dictionaries share it.
            get { return "Default"; }
        }

        /// <summary>
        /// Name of the collection.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The date on which the parameter set was last updated.
        /// </summary>
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// The list of assessments defining the parameter set.
        /// </summary>
        public List<AssessmentTriple> Assessments { get; set; }

        public NamedListAssessmentTriple()
        {
            Name = DefaultCollectionName;
            Assessments = new List<AssessmentTriple>();
            // Local time of construction; Clone and ToList copy the timestamp across, and Repair
            // sets it.
            LastUpdated = DateTime.Now;
        }

        public NamedListAssessmentTriple(string sName):
            this()
        {
            Name = sName;
        }

        /// <summary>
        /// The clone holds new AssessmentTriple objects built from each entry, so editing the
        /// clone's values does not touch this list; name and timestamp are copied as they are.
        /// </summary>
        public NamedListAssessmentTriple Clone()
        {
            NamedListAssessmentTriple nlat = new NamedListAssessmentTriple();
            nlat.Name = Name;
            foreach (AssessmentTriple atv in Assessments)
            {
                nlat.Assessments.Add(new AssessmentTriple(atv));
            }
            nlat.LastUpdated = LastUpdated;

            return nlat;
        }

        /// <summary>
        /// Add any missing assessment values, remove any extraneous assessment values 
        /// beyond the current definition.
        /// 
        /// This permits the collection names to be saved and retained across new versions
        /// of the Quality application, including adding or subtracting assessment values to
        /// the set.
        /// </summary>
        /// <returns>True if any repairs were necessary.</returns>
        public bool Repair()
        {
            // Building the dictionary reuses this list's triple objects and throws
            // ArgumentException if two entries share an Assess value.
            QualityAssessmentParameters qap = new QualityAssessmentParameters(this);
            // When no entries were added or removed, nothing is replaced, so the list keeps its
            // order, objects and timestamp.
            if (!qap.Repair()) 
            {
                return false;
            }
            // ToList returns fresh, sorted copies, so after a repair this list holds new triple
            // objects and the timestamp of the repair.
            NamedListAssessmentTriple nlat = qap.ToList();
            this.LastUpdated = qap.LastUpdated;
            this.Assessments = nlat.Assessments;

            return true;
        }

        public void Sort()
        {
            Assessments.Sort();
        }

        public IEnumerable<AssessmentTriple> EnumerateInOrder()
        {
            foreach (AssessmentTriple atNext in AssessmentTriple.EnumerateInOrder(this.Assessments))
            {
                yield return atNext;
            }
        }

        /// <summary>
        /// Sorts both lists in place first, so calling this reorders the caller's data as well. The
        /// sets count as equivalent only with equal counts and a zero CompareTo for every pair at
        /// the same index; two empty lists are equivalent.
        /// </summary>
        public bool IsEquivalent(NamedListAssessmentTriple nlatOther)
        {
            Sort();
            nlatOther.Sort();

            bool bAreEqual = false;
            if (Assessments.Count == nlatOther.Assessments.Count)
            {
                int iNeq = 0;
                for (; iNeq < Assessments.Count; iNeq++)
                {
                    AssessmentTriple atThis = Assessments[iNeq];
                    AssessmentTriple atThat = nlatOther.Assessments[iNeq];

                    if (((IComparable<AssessmentTriple>)atThis).CompareTo(atThat) != 0)
                    {
                        break;
                    }
                }

                // The loop leaves iNeq at Count only when no pair broke out early; a mismatch at
                // index 3 leaves 3 and the result false.
                bAreEqual = iNeq == Assessments.Count;
            }

            return bAreEqual;
        }
    }

    /// <summary>
    /// Dictionary-object version of the NamedList and used to perform all of the 
    /// Assessment value manipulations.
    /// </summary>
    public class QualityAssessmentParameters : Dictionary<EQualityAssess, AssessmentTriple>
    {
        /// <summary>
        /// Name of the named collection.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The date on which the parameter set was last updated.
        /// </summary>
        public DateTime LastUpdated { get; set; }

        public QualityAssessmentParameters():
            base()
        {
            Name = NamedListAssessmentTriple.DefaultCollectionName;
            LastUpdated = DateTime.Now;
        }

        public QualityAssessmentParameters(string sName) :
            this()
        {
            this.Name = sName;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so Name and LastUpdated come from the
        /// list; copying the timestamp keeps a plain conversion from looking like an update.
        /// Triples are stored as the same objects, not copies, and a repeated Assess makes Add
        /// throw ArgumentException.
        /// </summary>
        public QualityAssessmentParameters(NamedListAssessmentTriple nlat)
        {
            this.Name = nlat.Name;
            foreach (AssessmentTriple atNext in nlat.Assessments)
            {
                this.Add(atNext.Assess, atNext);
            }

            LastUpdated = nlat.LastUpdated;
        }

        /// <summary>
        /// Create a full assess-parameter set based on the factory-default parameters.
        /// </summary>
        /// <returns></returns>
        public static QualityAssessmentParameters DefaultParameters()
        {
            QualityAssessmentParameters qapReturn = new QualityAssessmentParameters();
            foreach (AssessParameter ap in AssessParameter.DefaultAssessments)
            {
                // Each entry is a new AssessmentTriple built from a default, so edits to the
                // returned set never reach AssessParameter.DefaultAssessments.
                AssessmentTriple atNew = new AssessmentTriple(ap);
                qapReturn.Add(atNew.Assess, atNew);
            }

            // A default whose Current lies outside its own range makes this throw, and since
            // Repair calls this method, every repair would then fail too.
            if (!qapReturn.Validate())
            {
                throw new ApplicationException("QualityAssessmentParameters.DefaultParameters: " +
                    "invalid initial parameter values.");
            }

            return qapReturn;
        }

        /// <summary>
        /// Bounds are inclusive: a Current of 2.0 with Maximum 2.0 passes, 2.01 fails. An empty set
        /// is valid. Repair does not call this, so a repaired set may still hold out-of-range
        /// values.
        /// </summary>
        public bool Validate()
        {
            foreach (AssessmentTriple at in this.Values)
            {
                if (at.Current > at.Maximum || at.Current < at.Minimum)
                {
                    return false;
                }
            }

            return true;
        }

        public NamedListAssessmentTriple ToList()
        {
            NamedListAssessmentTriple nlat = new NamedListAssessmentTriple(this.Name);
            foreach (AssessmentTriple at in this.Values)
            {
                // New triples are built from the four values, so the list shares no objects with
                // this dictionary.
                nlat.Assessments.Add(new AssessmentTriple(at.Assess, at.Current, at.Minimum, at.Maximum));
            }
            nlat.Name = Name;
            nlat.LastUpdated = LastUpdated;

            // Dictionary enumeration order is not defined, so sorting gives lists built this way a
            // stable order for storage and comparison.
            nlat.Sort();

            return nlat;
        }

        /// <summary>
        /// Add any missing parameters, remove any extraneous parameters.
        /// </summary>
        /// <returns>True if the dictionary was changed, false if it was already valid.</returns>
        public bool Repair()
        {
            // A fresh default set decides which keys belong; its values are used only for the keys
            // being added.
            QualityAssessmentParameters qapDefault = QualityAssessmentParameters.DefaultParameters();

            // Keys are gathered first and changed afterwards because altering a Dictionary while
            // enumerating it throws InvalidOperationException.
            List<EQualityAssess> lstRemove = new List<EQualityAssess>();
            foreach (EQualityAssess eqa in this.Keys)
            {
                if (!qapDefault.ContainsKey(eqa))
                {
                    lstRemove.Add(eqa);
                }
            }

            List<EQualityAssess> lstAdd = new List<EQualityAssess>();
            foreach (EQualityAssess eqa in qapDefault.Keys)
            {
                if (!ContainsKey(eqa))
                {
                    lstAdd.Add(eqa);
                }
            }

            foreach (EQualityAssess eqaRemove in lstRemove)
            {
                Remove(eqaRemove);
            }

            foreach (EQualityAssess eqaAdd in lstAdd)
            {
                // Added entries take the factory current value and range; entries that already
                // exist keep their stored values.
                AssessmentTriple atAdd = qapDefault[eqaAdd];

                Add(eqaAdd, new AssessmentTriple(atAdd));
            }

            // Example: a stored set missing one current key and holding one retired key gets one
            // addition and one removal, a new timestamp, and a true result.
            if (lstAdd.Count + lstRemove.Count > 0)
            {
                LastUpdated = DateTime.Now;
                return true;
            }
            else
            {
                return false;
            }
        }

        public IEnumerable<AssessmentTriple> EnumerateInOrder()
        {
            foreach (AssessmentTriple atNext in AssessmentTriple.EnumerateInOrder(this.Values))
            {
                yield return atNext;
            }
        }
    }

    /// <summary>
    /// A "group" or "collection" of QualityAssessmentParameters.
    /// </summary>
    public class AssessmentGroup : List<NamedListAssessmentTriple>
    {
        public AssessmentGroup()
        {
        }

        /// <summary>
        /// One line per list, separated by '\n' with none trailing, giving name and timestamp in
        /// the current culture's default date format; an empty group yields an empty string.
        /// </summary>
        public string Document()
        {
            StringBuilder sb = new StringBuilder();

            foreach (NamedListAssessmentTriple list in this)
            {
                DateTime lastUpdated = list.LastUpdated;
                string sName = list.Name;

                if (sb.Length > 0)
                {
                    sb.Append('\n');
                }
                sb.AppendFormat("AssessmentGroup: Name '{0}', last updated {1}.", sName, lastUpdated);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every list is repaired even after one reports a change, since the loop never stops
        /// early; the result is true if any list changed.
        /// </summary>
        public bool RepairAll()
        {
            bool bRepaired = false;
            foreach (NamedListAssessmentTriple nlat in this)
            {
                if (nlat.Repair())
                {
                    bRepaired = true;
                }
            }

            return bRepaired;
        }
    }

    /// <summary>
    /// A group of named parameter sets, which allow for rapid switching between
    /// different parameter sets.
    /// </summary>
    public class AssessmentGroupDictionary : Dictionary<string, NamedListAssessmentTriple>
    {
        public AssessmentGroupDictionary() : base()
        {
        }

        /// <summary>
        /// Keys come from each clone's Name, so a list stored under a key different from its own
        /// name is re-keyed, and two lists with the same name make Add throw ArgumentException.
        /// </summary>
        public AssessmentGroupDictionary Clone()
        {
            AssessmentGroupDictionary agd = new AssessmentGroupDictionary();
            foreach (NamedListAssessmentTriple nlat in this.Values)
            {
                NamedListAssessmentTriple nlatClone = nlat.Clone();
                agd.Add(nlatClone.Name, nlatClone);
            }

            return agd;
        }

        /// <summary>
        /// Stores the group's own list objects, not copies, keyed by name; duplicate names throw
        /// ArgumentException.
        /// </summary>
        public AssessmentGroupDictionary(AssessmentGroup grp)
        {
            foreach (NamedListAssessmentTriple nlat in grp)
            {
                base.Add(nlat.Name, nlat);
            }
        }

        public void Add(QualityAssessmentParameters qap)
        {
            // Stores a sorted snapshot, so later changes to qap are not seen here.
            NamedListAssessmentTriple nlat = qap.ToList();

            base.Add(nlat.Name, nlat);
        }

        /// <summary>
        /// Sorts each stored list in place before adding it, and the returned group holds the same
        /// objects, so edits through it change this dictionary's lists.
        /// </summary>
        public AssessmentGroup GetGroupList()
        {
            AssessmentGroup lstReturn = new AssessmentGroup();

            foreach (NamedListAssessmentTriple nlat in this.Values)
            {
                nlat.Sort();
                lstReturn.Add(nlat);
            }

            return lstReturn;
        }

        /// <summary>
        /// Same format as AssessmentGroup.Document with its own prefix; lines follow the
        /// dictionary's enumeration order.
        /// </summary>
        public string Document()
        {
            StringBuilder sb = new StringBuilder();

            foreach (NamedListAssessmentTriple list in this.Values)
            {
                DateTime lastUpdated = list.LastUpdated;
                string sName = list.Name;

                if (sb.Length > 0)
                {
                    sb.Append('\n');
                }
                sb.AppendFormat("AssessmentGroupDictionary: Name '{0}', last updated {1}.", sName, lastUpdated);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Repairs every stored list without stopping at the first change; dictionary keys are left
        /// as they are.
        /// </summary>
        public bool RepairAll()
        {
            bool bRepaired = false;
            foreach (NamedListAssessmentTriple nlat in Values)
            {
                if (nlat.Repair())
                {
                    bRepaired = true;
                }
            }

            return bRepaired;
        }
    }
}
