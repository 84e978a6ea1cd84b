using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FrettedInstrument;
using ZenraTra.MT;
using ZenraTra.General;
using ZenraTra.Forms;

namespace ChordEdit
{
    /// <summary>
    /// Converts all chords in the user library to chord frames for the 
    /// current instrument, in the background.
    /// </summary>
    public partial class FormMakeFrames : Form
    {
		/// <summary>
		/// Used to to take some actions without causing an activation loop.
		/// </summary>
		private int cFiddle;

		private static readonly string sInfo =
				"This process will convert all chords in your user library " +
				"to chord frames for your current instrument.";

		#region States

		private delegate void Arity0();

		private enum EState
		{
			Loaded,
			Running,
			CancelationPending,
			Canceled,
			Complete
		}

		EState CurrentState { get; set; }
		EState TerminationState { get; set; }

		#endregion

		#region Parameters

		public FormMakeFrames( XChordDatabase xcdUser ) : base()
		{
			InitializeComponent();
			ChordsMadeCount = 0;
			UserDatabase = xcdUser;
			Config = ChordEdit.CurrentConfiguration;
			CurrentInstrument = Config.CurrentInstrument;
			Maker = null;

			if( CurrentInstrument == null )
			{
				throw new ApplicationException(
						"FormMakeFrames: missing instrument" );
			}
			// The count is taken once, here. It becomes the progress bar's maximum in OnLoad.
			ChordCount = UserDatabase.Tally();
		}

		/// <summary>
		/// The user chord database containing the chords to be added.
		/// </summary>
		private XChordDatabase UserDatabase { get; set; }

		/// <summary>
		/// This is the instrument for which frames are to be generated.
		/// It is known that CurrentInstrument is a valid reference, because 
		/// the constructor, above, throws an exception if it is not.
		/// </summary>
		private Instrument CurrentInstrument{ get; set; }
		
		private Configurator Config{ get; set; }
		private ChordMaker Maker{ get; set; }
		private int ChordCount{ get; set; }
		private int ChordsMadeCount{ get; set; }
		private bool OverwriteFramesPrior{ get; set; }


		#endregion

		#region Util

		private void HandleActivation()
		{
			string sCancelText = butnCancel.Text;
			bool bOkEnabled = butnOK.Enabled;
			bool bCancelEnabled = butnCancel.Enabled;

			switch( CurrentState )
			{
				case EState.Running:
					sCancelText = "Stop";
					bOkEnabled = false;
					bCancelEnabled = true;
					break;

				case EState.Canceled:
					bOkEnabled = false;
					bCancelEnabled = false;
					sCancelText = "Cancel";
					break;

				case EState.Complete:
					bOkEnabled = false;
					bCancelEnabled = true;
					sCancelText = "Close";
					break;

				case EState.Loaded:
					bOkEnabled = true;
					bCancelEnabled = true;
					sCancelText = "Cancel";
					break;

				case EState.CancelationPending:
					bOkEnabled = bCancelEnabled = false;
					sCancelText = "Cancel";
					break;
			}

			butnOK.Enabled = bOkEnabled;
			butnCancel.Enabled = bCancelEnabled;
			butnCancel.Text = sCancelText;

			// Now take care of the stuff the user can mess around with.
			cFiddle++;
			// b tells whether the Overwrite box was still enabled. Only then is its checked state
			// the user's own choice and worth saving before it is forced off.
			bool b = ckbxOverwrite.Enabled;
			if( ckbxClear.Checked )
			{
				if( b )
				{
					OverwriteFramesPrior = ckbxOverwrite.Checked;
				}
				ckbxOverwrite.Checked = false;
				ckbxOverwrite.Enabled = false;
			}
			else
			{
				if( !b )
				{
					ckbxOverwrite.Enabled = true;
					// Restores the choice saved when Clear was checked, so toggling Clear on and
					// off does not lose the user's Overwrite setting.
					ckbxOverwrite.Checked = OverwriteFramesPrior;
				}
			}

			cFiddle--;

		}


		#endregion

		#region HandleEvents

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			lblInfo.Text = sInfo;
			butnCancel.Text = "Cancel";
			CurrentState = TerminationState = EState.Loaded;
			progBar.Minimum = 0;
			progBar.Maximum = ChordCount;
			progBar.Value = 0;
			lbxResults.Items.Clear();
			// Seeds the remembered Overwrite choice before HandleActivation may clear the box.
			OverwriteFramesPrior = ckbxOverwrite.Checked;

			HandleActivation();
		}

		private void HandleCancel()
		{
			// If the job has already completed, this is a close.
			if( ( TerminationState == EState.Canceled ) ||
					( TerminationState == EState.Complete ) )
			{
				DialogResult = ( TerminationState == EState.Complete ) ?
						DialogResult.OK : DialogResult.Cancel;
				Close();
				return;
			}

			// This is a user cancelation request.
			// It is known that the task has not started.
			if( CurrentState == EState.Loaded )
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			// This is the manual cancelation of a running process.
			if( CurrentState == EState.Running )
			{
				// Set before CancelAsync, so that HandleComplete sees CancelationPending and
				// records the run as canceled.
				CurrentState = EState.CancelationPending;
				Maker.CancelAsync();
				HandleActivation();
				return;
			}
		}

		private void HandleComplete()
		{
			// By the time we get here, the job is over. And, it
			// will be one of these two cases.
			TerminationState = ( CurrentState == EState.CancelationPending ) ?
					EState.Canceled : EState.Complete;

			CurrentState = EState.Complete;
			if( Maker != null )
			{
				if( Maker.Error != null )
				{
					MessageBox.Show( this, Maker.Error.Message,
							"Chord Frame Generation Error" );
				}
			}
			if( TerminationState == EState.Canceled )
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}

			HandleActivation();
		}

		
		private void HandleRun()
		{
			if( CurrentState != EState.Loaded )
			{
				return;
			}
			// Maker is never reset, so the dialog can run the job at most once.
			if( Maker != null )
			{
				return;
			}

			Maker = new ChordMaker( UserDatabase, CurrentInstrument );
			Maker.OverwriteExistingFrames = ckbxOverwrite.Checked;
			Maker.ClearFramesFolder = ckbxClear.Checked;
			Maker.ProgressChanged +=
					new ProgressChangedEventHandler( Maker_ProgressChanged );
			Maker.RunWorkerCompleted +=
					new RunWorkerCompletedEventHandler(
							Maker_RunWorkerCompleted );
			CurrentState = EState.Running;
			HandleActivation();

			Maker.RunWorkerAsync();
		}

		// *********** Event Handlers ***************

		/// <summary>
		/// Invoked when the background worker indicates that it has completed 
		/// all its work.
		/// THREAD SAFE
		/// </summary>
		/// <param name="sender">The background worker</param>
		/// <param name="e">Event arguments (not used).</param>
		void Maker_RunWorkerCompleted( object sender,
				RunWorkerCompletedEventArgs e )
		{
			// Queues HandleComplete on the form's thread instead of running it inside the worker's
			// completion event.
			BeginInvoke( new Arity0( HandleComplete ) );
		}

		private void Maker_ProgressChanged( object sender,
				ProgressChangedEventArgs e )
		{
			// Each progress report advances the bar by one, up to Maximum = ChordCount. More
			// reports than chords would push Value past Maximum, which the ProgressBar rejects.
			progBar.Value++;
			progBar.Invalidate( );
			// Reports without a Result still advance the bar but add no list entry and are not
			// counted as made.
			ChordMaker.Result cr = e.UserState as ChordMaker.Result;
			if( cr != null )
			{
				System.Text.StringBuilder sb =
						new System.Text.StringBuilder();
				string sName = Path.GetFileName( cr.Path );
				sb.AppendFormat( "chord name '{0}', file name '{1}'",
						cr.ChordName, sName );
				lbxResults.Items.Add( sb.ToString() );
				lbxResults.SelectedIndex = lbxResults.Items.Count - 1;
				ChordsMadeCount++;
				lblInfo.Text = string.Format(
						"{0} chord frames generated.", ChordsMadeCount );
			}
		}

		private void butnOK_Click( object sender, EventArgs e )
		{
			switch ( CurrentState )
			{
				case EState.Loaded :
					HandleRun();
					break;

				default:
					DialogResult = ( CurrentState == EState.Complete ) ?
								DialogResult.OK : DialogResult.Cancel;
					break;
			}
		}

		private void butnCancel_Click( object sender, EventArgs e )
		{
			HandleCancel();
		}

		private void ckbxClear_CheckedChanged( object sender, EventArgs e )
		{
			if( cFiddle > 0 ) { return; }

			HandleActivation();
		}

		private void ckbxOverwrite_CheckedChanged(object sender, EventArgs e)
		{
			if( cFiddle > 0 ) { return; }

			HandleActivation();
		}
		#endregion
	}
}
