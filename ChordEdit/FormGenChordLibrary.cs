/*
 * Runs multithreaded chord library generation for one instrument and reports its progress. The
 * user picks a chord cap per note and type and a thread count; Start builds a ChordGenMTNew with
 * those settings, and a WinForms timer polls its posted and done counts to drive the progress bar,
 * status text and time estimate. When the generator stops running or reports exhaustion, the timer
 * ends the run, keeps its database and saves it if SaveLibrary is set. Stop or an exception
 * notification cancels instead. The flags bClosePending and bMTStopped, together with whether
 * mtgen is null, decide which buttons are enabled, when Stop acts as Close, and whether the dialog
 * returns OK or Cancel.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using ZenraTra.General;
using ZenraTra.MT;
using FrettedInstrument;
using Fretboarder;
	
namespace ChordEdit
	{
	public partial class FormGenChordLibrary : Form
		{
		public FormGenChordLibrary( FrettedInstrument.Instrument instr )
			{
			InitializeComponent();
			// Database stays null until a run finishes without being stopped; SaveLibrary defaults
			// to true, so a finished run writes the library file unless the caller clears it
			// first.
			Database = null;
			SaveLibrary = true;
			this.currentInstrument = instr;
			}
			
		public XChordDatabase Database { get; set; }

		//--------------------------------------------------------------------------

		public Instrument CurrentInstrument { get { return currentInstrument; } }

		//--------------------------------------------------------------------------

		public int ExceptionCount { get { return cExceptions; } }

		//--------------------------------------------------------------------------

		public bool SaveLibrary { get; set; }

		//--------------------------------------------------------------------------

		ChordGenMTNew		mtgen;
		/// <summary>
		/// Nonzero while HandleTimer is running, so a tick that arrives during it returns at once,
		/// for example while a message box from a failed save is open.
		/// </summary>
		int					cTimerReentry=0;
		/// <summary>
		/// Starts at -1 so the first real count always differs from it and gets reported.
		/// </summary>
		int					cMTDoneLastReported = -1;
		int					cMTPendLastReported = -1;
		/// <summary>
		/// bMTStopped is set only by a cancel, whether from the user or from an exception;
		/// bClosePending is set once a run has ended either way, after which Stop means Close.
		/// </summary>
		bool				bMTStopped;
		bool				bClosePending;
		int					cExceptions = 0;
		Instrument			currentInstrument;
		/// <summary>
		/// Holds only the first exception reported by the generator; later notifications are
		/// ignored.
		/// </summary>
		Exception 			exTerminal;

		//--------------------------------------------------------------------------

		protected override void OnLoad( EventArgs e )
			{
			base.OnLoad(e);

			lblLarge.Text = "Click Start to begin.";
			butnStop.Text = "Close";

			LoadComboBoxMaxChords();
			LoadComboBoxMaxThreads();
			}

		//--------------------------------------------------------------------------

		void LoadComboBoxMaxChords()
			{
			// Int32.MaxValue is shown as "All"; 100 is selected by default.
			int[] ai = new int[] { 10, 50, 100, 200, 500, 1000, Int32.MaxValue };
			LoadComboBox(cbxMax, ai, 100);
			}

		//--------------------------------------------------------------------------

		void LoadComboBoxMaxThreads()
			{
			int[] ai = new int[] { 1, 2, 3, 4, 8, 16 };
			int iMaxDefault = System.Environment.ProcessorCount;
			// Picks the largest listed count not above ProcessorCount, but never less than 3. With
			// 6 processors, 1, 2, 3 and 4 pass, 8 breaks the loop, and 4 is selected. With 2
			// processors the result stays 3.
			int iSelected = 3;
			foreach( int i in ai )
				{
				if( i > iMaxDefault)
					break;
				iSelected = Math.Max(i, iSelected);
				}
			LoadComboBox(cbxThreads, ai, iSelected);
			}

		//--------------------------------------------------------------------------

		void LoadComboBox(ComboBox cbx, int[] aiMax, int iSelect)
			{
			cbx.BeginUpdate();
			// If iSelect is not in the list, the index stays -1 and nothing is selected.
			int iSelected = -1;
			int i = 0;
			foreach (int iMax in aiMax)
				{
				if(iMax == iSelect)
					iSelected = i;
				cbx.Items.Add(new MaxItem(iMax));
				i++;
				}

			cbx.EndUpdate();
			cbx.SelectedIndex = iSelected;
			}

		//--------------------------------------------------------------------------

		int GetSelectedValue(ComboBox cbx)
			{
			// With no selection, or an item that is not a MaxItem, the "All" value Int32.MaxValue
			// is returned.
			if( cbx.SelectedIndex < 0)
				return Int32.MaxValue;
			MaxItem item = cbx.SelectedItem as MaxItem;
			if( item == null)
				return Int32.MaxValue;
			return item.Value;
			}

		//--------------------------------------------------------------------------

		class MaxItem
			{
			public MaxItem(int val)
				{
				Value = val;
				}

			public int Value { get; set; }

			/// <summary>
			/// Supplies the text the combo box displays for each item.
			/// </summary>
			public override string ToString() 
				{
				string s = (Value == Int32.MaxValue) ? "All" : Value.ToString();
				return s;
				}
			}
		//--------------------------------------------------------------------------

		void ExceptionNotificationHandler(System.Exception ex, ZenraTra.MT.JobPendingItemBase pend, ZenraTra.MT.JobDoneItemBase done)
			{
			if( exTerminal != null)
				return;
			exTerminal = ex;		
			HandleStop();
			}

		//--------------------------------------------------------------------------

		void HandleStart()
			{
			mtgen = null;
			// Resets the reported counts so the first poll of the new run updates the display.
			cMTPendLastReported = cMTDoneLastReported = -1;
			bClosePending = false;
			if (mtgen != null)
				{
				MessageBox.Show(this, "Threading already running.", "Error");
				return;
				}

			bMTStopped = false;
			// Start time used by HandleElapsed for the elapsed and remaining estimate.
			dtStart = DateTime.Now;
			int iMaxThreads = GetSelectedValue(cbxThreads);
			mtgen = new ChordGenMTNew(CurrentInstrument, iMaxThreads);
			mtgen.MaximumChordListLength = GetSelectedValue(cbxMax);
			mtgen.PruneDeadSubsets = ckbxPruneDead.Checked;

			mtgen.SetNotificationDelegate(this, ExceptionNotificationHandler);
			if (mtgen.Start(null) == false)
				{
				MessageBox.Show(this, "Threading start failure.", "Error");
				return;
				}

			butnStop.Text = "Stop";
			timer1.Enabled = true;
			cbxMax.Enabled = false;
			cbxThreads.Enabled = false;

			HandleActivation();
			}

		//--------------------------------------------------------------------------

		void HandleEndMultiThreading()
			{
			if (mtgen == null)
				return;

			pbarMain.Value = pbarMain.Maximum;
			pbarMain.Refresh();

			mtgen.Stop();
			lblLarge.Text = "Completed.";

			// Only a run that was not cancelled and produced a database publishes Database and
			// saves it.
			if( bMTStopped == false && mtgen.Database != null)
				{
				Cursor.Current = Cursors.WaitCursor;
				int cchord = mtgen.Database.Tally();
				cExceptions = mtgen.TotalExceptions;
				Database = mtgen.Database;
				if (SaveLibrary)
					SaveChordDatabase(Database);
				lblLarge.Text = string.Format("Completed. Found and saved {0:n0} chords to new Master database.", cchord);
				Cursor.Current = Cursors.Default;
				}

			butnStop.Text = "Close";
			butnStop.Refresh();
			lblLarge.Refresh();
			lblTime.Text = null;

			// With the close pending, the next Stop click closes the form through
			// CheckCloseIfDone.
			bClosePending = true;
			cMTPendLastReported = cMTDoneLastReported = -1;
			mtgen = null;

			HandleActivation();

			if (ckbxAutoClose.Checked)
				CheckCloseIfDone();
			}		

		//--------------------------------------------------------------------------

		bool CheckCloseIfDone()
			{
			// Returns false only while a run is active and has neither ended nor been stopped.
			// Before any run mtgen is null, so the Close button closes at once with Cancel,
			// because Database is null.
			if (bClosePending == false && mtgen != null && !bMTStopped)
				return false;
			// OK only when a run completed without being cancelled and left a database.
			this.DialogResult = (bMTStopped || Database == null) ? DialogResult.Cancel : DialogResult.OK;
			Close();
			return true;
			}

		//--------------------------------------------------------------------------

		void HandleActivation()
			{
			// Start is enabled only while idle with no finished run, so each form instance runs at
			// most once.
			butnStart.Enabled = (mtgen == null && bClosePending == false);
			butnStop.Enabled = mtgen != null || bClosePending;
			ckbxAutoClose.Enabled = (mtgen == null);
			ckbxPruneDead.Enabled = (mtgen == null);
			}

		//--------------------------------------------------------------------------

		void HandleStop()
			{
			// When no run is active, or one has already ended, Stop simply closes the form.
			if (CheckCloseIfDone())
				return;
			Cursor.Current = Cursors.WaitCursor;
			pbarMain.Value = pbarMain.Minimum;
			pbarMain.Refresh();
			bClosePending = true;
			// Once stopped is set and mtgen is cleared, the next timer tick sees bClosePending and
			// bMTStopped and closes the form.
			bMTStopped = true;
			mtgen.Stop();
			mtgen = null;
			if(exTerminal != null)
				{
				string s = String.Format("Exception occurred: {0}", exTerminal.Message);
				MessageBox.Show(this, s, "Library Generation Error");
				}
			HandleActivation();
			}

		//--------------------------------------------------------------------------

		void HandleTimer()
			{
			if (cTimerReentry > 0)
				return;
			cTimerReentry++;

			// After a cancel, the form closes on the next tick.
			if (bClosePending == true && bMTStopped)
				Close();
			else if (mtgen != null)
				{
				bool bRunning = mtgen.Running;
				// The run ends when the generator is no longer running or reports itself
				// exhausted.
				if (mtgen == null || bRunning == false || mtgen.Exhausted())
					HandleEndMultiThreading();
				else
					{
					int iMaxValue = mtgen.ItemsPostedCount;
					int iValue = mtgen.ItemsDoneCount;

					// The posted count can grow during the run, so the bar's range is reset
					// whenever it changes.
					if (pbarMain.Maximum != iMaxValue)
						{
						pbarMain.Maximum = iMaxValue;
						pbarMain.Minimum = 0;
						}

					if (iValue >= 1)
						{
						// The value and label are written only when either count has changed since
						// the last report.
						if (cMTDoneLastReported != iValue || cMTPendLastReported != iMaxValue)
							{
							cMTPendLastReported = iMaxValue; ;
							pbarMain.Value = cMTDoneLastReported = iValue;
							string s = string.Format("Completed {0} of {1}.", iValue, iMaxValue);
							lblLarge.Text = s;
							}

						HandleElapsed();
						}
					else if (bRunning && iValue == 0)
						lblLarge.Text = "Processing started...";

					lblLarge.Refresh();
					}
				}

			cTimerReentry--;
			}
		//--------------------------------------------------------------------------

		void HandleElapsed()
			{
			int cDone = pbarMain.Value;
			int cTotal = pbarMain.Maximum;
			string s;
			// Needs at least 10 items done before estimating. Remaining time is elapsed × (total −
			// done) / done; for example, 20 s elapsed with 50 of 200 done gives 20 × 150 / 50 = 60
			// s.
			if (dtStart != FileHelpers.DateVoid && cDone >= 10)
				{
				TimeSpan ts = DateTime.Now - dtStart;
				TimeSpan tsRemaining = ts;
				Int64 cticks = tsRemaining.Ticks;
				cticks *= (cTotal - cDone);
				cticks /= cDone;
				tsRemaining = new TimeSpan(cticks);

				// 10*1000 ticks is 1 ms, so the remaining time is shown only when it is at least
				// that long.
				if (cticks < 10*1000)
					s = string.Format("Time elapsed {0}", ts.ToString("hh\\:mm\\:ss"));
				else
					s = string.Format("Time elapsed {0}, remaining {1}", ts.ToString("hh\\:mm\\:ss"), tsRemaining.ToString("hh\\:mm\\:ss"));
				}
			else
				s = null;

			lblTime.Text = s;
			}
		//--------------------------------------------------------------------------

		void SaveChordDatabase(XChordDatabase db)
			{
			string sMessage = null;
			try
				{
				// A save failure is caught and shown in a message box rather than thrown, so the
				// end-of-run handling still completes and Database stays set.
				db.Save(FormBrowseChords.LibraryFileName(true), true);
				}
			catch (Exception ex)
				{
				sMessage = ex.Message;
				}

			if (sMessage != null)
				MessageBox.Show(this, sMessage, "Save Chord Database failed.");
			}

		//--------------------------------------------------------------------------

		void butnStart_Click(object sender, EventArgs e)
			{
			HandleStart();
			}

		//--------------------------------------------------------------------------

		void butnStop_Click(object sender, EventArgs e)
			{
			HandleStop();
			}

		//--------------------------------------------------------------------------

		void timer1_Tick(object sender, EventArgs e)
			{
			HandleTimer();
			}

		//--------------------------------------------------------------------------
			
		DateTime dtStart = FileHelpers.DateVoid;
		}	// end of class FormGenChordLibrary definition
	}	// end of namespace ChordEdit definition
