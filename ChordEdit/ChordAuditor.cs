using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;

using FrettedInstrument;

namespace ChordEdit
{
	/// <summary>
	/// This class provides services to allow a user to analyze a chord database created in
	/// one software configuration to be compared to chords created from a different one.
	/// The chord database used as input won't be sorted in a logical order, but they will
	/// be compared for equivalence to a newly generated database. Ultimately any number
	/// of chord databases could be analyzed -- or just two.
	/// </summary>
	public class ChordAuditor
	{
		#region construction

		/// <summary>
		/// Create an instance of the backend Chord Editor analysis engine
		/// </summary>
		/// <param name="xchdb">The open chord database to analyze</param>
		/// <param name="frmParent">An owner form to make sure the dialogs look professional</param>
		/// <param name="fQualityTolerance">desired difference between qualities 
		/// before a warning is generated</param>
		public ChordAuditor(XChordDatabase xchdb, Form frmParent, float fQualityTolerance)
		{
			Database = xchdb;
			ParentForm = frmParent;
			QualityTolerance = fQualityTolerance;
			// Database and parent form are both required. The tolerance is not checked.
			if (Database == null || ParentForm == null)
				throw new ArgumentNullException("ChordAuditor: database and parent form required");
		}

		private XChordDatabase Database { get; set; }
		private Form ParentForm { get; set; }
		public float QualityTolerance { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// With the open database as current, archive its metrics to a
		/// StatisticsArchive, then save that to a file.
		/// </summary>
		public void CreateStatisticsArchive()
		{
			// get a file name to save the information in
			using (SaveFileDialog dlgSave = new SaveFileDialog())
			{
				dlgSave.AddExtension = true;
				dlgSave.Filter = StatisticsArchive.DialogFilter();
				DialogResult dlgrslt = dlgSave.ShowDialog(ParentForm);
				if (dlgrslt == DialogResult.OK)
				{
					string sfn = dlgSave.FileName;
					string sError = null;
					using (ChordEdit.CursorGuard())
					{
						if (!StatisticsArchive.SaveToFile(Database, sfn, out sError))
							MessageBox.Show(ParentForm, sError, "Archive Creation Failed");
					}
				}
			}
		}

		/// <summary>
		/// With the curren tchord database, select the underlying chord statistics archive
		/// to audit, then run an audit. In the end, a report is genrated outlining the
		/// archive's disposition
		/// </summary>
		public void StatisticsAudit(AuditHelper ah = null)
		{
			// Stays null when the dialog is cancelled, and the method then returns without any
			// message.
			string sfn = null;
			// ask them which stat archive to read
			using (OpenFileDialog dlgOpen = new OpenFileDialog())
			{
				dlgOpen.AddExtension = true;
				dlgOpen.Filter = StatisticsArchive.DialogFilter();
				DialogResult dlgrslt = dlgOpen.ShowDialog(ParentForm);
				if (dlgrslt == DialogResult.OK)
				{
					// now perform the audit
					sfn = dlgOpen.FileName;
				}
			}
			if (sfn == null)
				return;

			// A supplied helper is cleared first, so an earlier audit's tally doesn't carry over.
			if (ah == null)
				ah = new AuditHelper(QualityTolerance);
            ah.Clear();

			string sInform;
			bool bOK = false;
			string sOutputFile = null;
			using (ChordEdit.CursorGuard())
			{
				// Assignment inside the condition is intended. On success sInform is replaced; on
				// failure it keeps the error text from Audit.
				if (bOK = StatisticsArchive.Audit(Database, sfn, out sInform, ah))
					sInform = "Audit complete. ";
                Trace.WriteLine(ah.GetTally());
				// The report is written even when the audit fails, and its outcome is added to the
				// message.
				sOutputFile = StoreAuditResults(ah);
				if (sOutputFile != null)
					sInform += string.Format(" Results file '{0}' created.", sOutputFile);
				else
					sInform += ". Error generating output file.";
			}
			if (bOK)
			{
				StringBuilder sbAnnounce = new StringBuilder();
				sbAnnounce.Append(ah.GetTally());
				sbAnnounce.AppendFormat(" {0}", sInform);
				MessageBox.Show(ParentForm, sbAnnounce.ToString(), "Audit Complete");
				// The report opens only after an audit that ran but did not succeed, with the
				// program the desktop associates with it.
				if (!ah.AuditSuccessful() && sOutputFile != null)
				{
					// open the results file for the user to view
					ZenraTra.General.BrowserLauncher.BrowseFile(ZenraTra.General.BrowserLauncher.EBrowser.Default, sOutputFile);
				}
			}
			else
				MessageBox.Show(ParentForm, sInform, "Audit Failed");
		}

		/// <summary>
		/// Store the audit text in a text file the user can review.
		/// </summary>
		/// <param name="ah">The helper object holding the audit data</param>
		/// <returns>the file to which it was written, or null if there was an error</returns>
		private string StoreAuditResults(AuditHelper ah)
		{
			string sTempPath = Path.GetTempPath();
			// Fixed name in the temp folder, so each audit replaces the previous report.
			string sfullFile = Path.Combine(sTempPath, "ChordEdit_Audit_Output.txt");

			// Any failure while deleting or writing returns null, which the caller reports as an
			// output error.
			try
			{
				if (File.Exists(sfullFile))
					File.Delete(sfullFile);

				using (TextWriter w = new StreamWriter(sfullFile))
				{
					w.Write(string.Format("ChordEdit: Chord Statistics Audit on {0}.\r\n", DateTime.Now));
					w.Write(string.Format("\t{0}\r\n", ah.GetTally()));
					w.Write(ah.Text.ToString());
					w.Close();
				}

			}
			catch (Exception)
			{
				// indicats failure
				sfullFile = null;
			}

			return sfullFile;
		}

		#endregion
	}
}
