/*
 * Compares one chord's statistics from a database against an archive copy and builds a text report
 * across many chords. A caller fills in ChordName, the two indexes and the two ChordStatistics,
 * then calls Audit, which returns whether they matched and appends report text. Audit changes none
 * of the counters. Reset clears only the per-chord fields for the next chord, while Clear also
 * zeroes the tallies and starts a new report.
 */
using System;
using System.Text;
using System.Windows.Forms;
using FrettedInstrument;

namespace ChordEdit
{
	public class AuditHelper
	{
		public int Count { get; set; }

		public int Matched { get; set; }

		public int MissingFromHistory { get; set; }

		public int MissingFromDatabase { get; set; }

		public int ChordTypeIndex { get; set; }

		public int ChordIndex { get; set; }

		public string ChordName { get; set; }

		public ChordStatistics FromDatabase { get; set; }

		public ChordStatistics FromArchive { get; set; }

		public StringBuilder Text { get; private set; }
		


		/// <summary>
		/// Passed unchanged to DocumentComparison. The constructor defaults it to -1.
		/// </summary>
		public float QualityTolerance { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ChordEdit.AuditHelper"/> class.
		/// </summary>
		/// <param name="fQualityTolerance">Quality tolerance.</param>
		public AuditHelper(float fQualityTolerance = -1f)
		{
			// Clear does not touch QualityTolerance, so the tolerance survives every later Clear.
			Clear();
			QualityTolerance = fQualityTolerance;
		}

		/// <summary>
		/// Reset the helper for the next chord.
		/// </summary>
		public virtual void Reset()
		{
			ChordName = null;
			FromDatabase = FromArchive = null;
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public virtual void Clear()
		{
			Reset();
			Count = Matched = MissingFromHistory = MissingFromDatabase = 0;
			// -1 means no chord type or chord has been set yet.
			ChordTypeIndex = ChordIndex = -1;
			Text = new StringBuilder();
		}

		public virtual string GetTally()
		{
			return string.Format("Chord Count = {0}, Matched = {1}, Prior Missing = {2}, Current Missing = {3}.", Count,
			                     Matched, MissingFromHistory, MissingFromDatabase);
		}

		public virtual bool AuditSuccessful()
		{
			// An empty run fails: Count 0 gives false. Count 5 with Matched 5 and both missing
			// counts 0 gives true.
			return Count > 0 && Matched == Count && (MissingFromDatabase == 0 && MissingFromHistory == 0);
		}

		public virtual bool Audit()
		{
			bool bMatched = false;
			if (FromArchive == null)
			{
				// Only a pair where both sides are null is an error. One null side is reported as
				// a missing chord.
				if (FromDatabase == null) throw new ApplicationException("AuditHelper.Audit: both structures null.");

				Text.AppendFormat(
					"Chord name {0}, type #{1}, chord #{2}. Chord missing from archive. Chord is: {3}\r\n", ChordName,
					ChordTypeIndex, ChordIndex, FromDatabase);
				Text.Append(FromDatabase.Explain());
				Text.Append("\r\n\r\n");
			}
			else if (FromDatabase == null)
			{
				Text.AppendFormat(
					"Chord name {0}, type #{1}, chord #{2}. Chord missing from database. Chord is: {3}\r\n", ChordName,
					ChordTypeIndex, ChordIndex, FromArchive);
				Text.Append(FromArchive.Explain());
				Text.Append("\r\n\r\n");
			}
			else
			{
				string sTrace;
				// sTrace goes into the report only when the comparison fails.
				bMatched = FromDatabase.DocumentComparison(FromArchive, out sTrace, QualityTolerance);
				if (!bMatched)
				{
					Text.AppendFormat("Chord name {0}, type #{1}, chord #{2}. Comparison failed. Chord is: {3}\r\n", ChordName,
					                  ChordTypeIndex, ChordIndex, FromDatabase);
					Text.Append(sTrace);
					Text.Append("\r\n\r\n");
				}
			}
			// Stays false for a chord missing from either side, so such a chord never counts as a
			// match.
			return bMatched;
		}
	}
}
