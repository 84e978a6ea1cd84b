/*
 * A modal dialog that edits the MIDI settings of a ChordPlayer: input and output device, General
 * MIDI instrument, volume, note and finish intervals, and playing style. The constructor seeds the
 * public properties with defaults or from an existing player. On Load the combo boxes and numeric
 * boxes are filled from those properties, and on every close the control values are copied back.
 * GetNewPlayer then builds a fresh ChordPlayer from the properties.
 */
using System;
using System.Windows.Forms;
using ZenraTra.Config;
using ZenraTra.General;
using Sanford.Multimedia.Midi;

namespace ChordEdit
{
	public	class	FormMidi	:	Form
	{			
		#region	embedded classes
		/// <summary>
		/// Combo box entry for one instrument. ToString shows the split enum name followed by its
		/// numeric value in parentheses.
		/// </summary>
		private	class InstrumentChoice
		{
			public	GeneralMidiInstrument	Instrument	{	get;	private	set;	}
			public	string															Name				{	get;	private	set;	}
			public	InstrumentChoice(GeneralMidiInstrument gmi)
			{
				this.Instrument	=	gmi;
				this.Name				=	StandardHelpers.SplitPascalCase(this.Instrument.ToString(), false);
			}
			public	override	string	ToString()
			{
				return	string.Format("{0} ({1})", this.Name, (int)this.Instrument);
			}
		}

		/// <summary>
		/// Combo box entry for one playing style. It is shown by its enum name split by
		/// SplitPascalCase.
		/// </summary>
		private	class StyleItem
		{
			public	ChordPlayer.EPlayingStyle	Style	{	get;	private	set;	}

			public	StyleItem(ChordPlayer.EPlayingStyle	est)
			{
				this.Style	=	est;
			}
			public	override	string	ToString()
			{
				string	sRet	=	StandardHelpers.SplitPascalCase(Style.ToString(), false);

				return	sRet;
			}
		}
		#endregion
		
		#region	Attribs

		int	cFiddle;	//	Simple reentrancy locking...
		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbxInputDevices;
		private System.Windows.Forms.ComboBox cbxOutputDevices;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbxMidiInstrument;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudNoteInterval;
		private System.Windows.Forms.NumericUpDown nudFinishInterval;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudVolume;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbxPlayStyle;
		private System.Windows.Forms.Label label7;

		protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.butnOK = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxInputDevices = new System.Windows.Forms.ComboBox();
            this.cbxOutputDevices = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxMidiInstrument = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudNoteInterval = new System.Windows.Forms.NumericUpDown();
            this.nudFinishInterval = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudVolume = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxPlayStyle = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudNoteInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVolume)).BeginInit();
            this.SuspendLayout();
            // 
            // butnOK
            // 
            this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butnOK.Location = new System.Drawing.Point(446, 2);
            this.butnOK.Name = "butnOK";
            this.butnOK.Size = new System.Drawing.Size(113, 44);
            this.butnOK.TabIndex = 0;
            this.butnOK.Text = "OK";
            this.butnOK.UseVisualStyleBackColor = true;
            this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
            // 
            // butnCancel
            // 
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(446, 52);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(113, 44);
            this.butnCancel.TabIndex = 1;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 26);
            this.label1.TabIndex = 2;
            this.label1.Text = "Input Devices:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(167, 26);
            this.label2.TabIndex = 3;
            this.label2.Text = "Output Devices:";
            // 
            // cbxInputDevices
            // 
            this.cbxInputDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInputDevices.FormattingEnabled = true;
            this.cbxInputDevices.Location = new System.Drawing.Point(12, 40);
            this.cbxInputDevices.Name = "cbxInputDevices";
            this.cbxInputDevices.Size = new System.Drawing.Size(415, 34);
            this.cbxInputDevices.TabIndex = 4;
            this.cbxInputDevices.SelectedIndexChanged += new System.EventHandler(this.cbxInputDevices_SelectedIndexChanged);
            // 
            // cbxOutputDevices
            // 
            this.cbxOutputDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOutputDevices.FormattingEnabled = true;
            this.cbxOutputDevices.Location = new System.Drawing.Point(12, 117);
            this.cbxOutputDevices.Name = "cbxOutputDevices";
            this.cbxOutputDevices.Size = new System.Drawing.Size(415, 34);
            this.cbxOutputDevices.TabIndex = 5;
            this.cbxOutputDevices.SelectedIndexChanged += new System.EventHandler(this.cbxOutputDevices_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 165);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(173, 26);
            this.label3.TabIndex = 6;
            this.label3.Text = "MIDI Instrument:";
            // 
            // cbxMidiInstrument
            // 
            this.cbxMidiInstrument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMidiInstrument.FormattingEnabled = true;
            this.cbxMidiInstrument.Location = new System.Drawing.Point(12, 204);
            this.cbxMidiInstrument.Name = "cbxMidiInstrument";
            this.cbxMidiInstrument.Size = new System.Drawing.Size(415, 34);
            this.cbxMidiInstrument.TabIndex = 7;
            this.cbxMidiInstrument.SelectedIndexChanged += new System.EventHandler(this.cbxMidiInstrument_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 311);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(141, 26);
            this.label4.TabIndex = 8;
            this.label4.Text = "Note Interval:";
            // 
            // nudNoteInterval
            // 
            this.nudNoteInterval.Location = new System.Drawing.Point(185, 305);
            this.nudNoteInterval.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudNoteInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudNoteInterval.Name = "nudNoteInterval";
            this.nudNoteInterval.Size = new System.Drawing.Size(120, 32);
            this.nudNoteInterval.TabIndex = 9;
            this.nudNoteInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudNoteInterval.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudNoteInterval.ValueChanged += new System.EventHandler(this.nudNoteInterval_ValueChanged);
            // 
            // nudFinishInterval
            // 
            this.nudFinishInterval.Location = new System.Drawing.Point(185, 350);
            this.nudFinishInterval.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudFinishInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudFinishInterval.Name = "nudFinishInterval";
            this.nudFinishInterval.Size = new System.Drawing.Size(120, 32);
            this.nudFinishInterval.TabIndex = 11;
            this.nudFinishInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudFinishInterval.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudFinishInterval.ValueChanged += new System.EventHandler(this.nudFinishInterval_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 356);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(153, 26);
            this.label5.TabIndex = 10;
            this.label5.Text = "Finish Interval:";
            // 
            // nudVolume
            // 
            this.nudVolume.Location = new System.Drawing.Point(185, 261);
            this.nudVolume.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nudVolume.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVolume.Name = "nudVolume";
            this.nudVolume.Size = new System.Drawing.Size(120, 32);
            this.nudVolume.TabIndex = 14;
            this.nudVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudVolume.Value = new decimal(new int[] {
            127,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 267);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 26);
            this.label6.TabIndex = 13;
            this.label6.Text = "Volume:";
            // 
            // cbxPlayStyle
            // 
            this.cbxPlayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPlayStyle.FormattingEnabled = true;
            this.cbxPlayStyle.Location = new System.Drawing.Point(13, 432);
            this.cbxPlayStyle.Name = "cbxPlayStyle";
            this.cbxPlayStyle.Size = new System.Drawing.Size(292, 34);
            this.cbxPlayStyle.TabIndex = 15;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 403);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(145, 26);
            this.label7.TabIndex = 16;
            this.label7.Text = "Playing Style:";
            // 
            // FormMidi
            // 
            this.AcceptButton = this.butnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 26F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butnCancel;
            this.ClientSize = new System.Drawing.Size(571, 481);
            this.ControlBox = false;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbxPlayStyle);
            this.Controls.Add(this.nudVolume);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.nudFinishInterval);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.nudNoteInterval);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbxMidiInstrument);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbxOutputDevices);
            this.Controls.Add(this.cbxInputDevices);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butnCancel);
            this.Controls.Add(this.butnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormMidi";
            this.Text = "Configure MIDI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMidi_FormClosing);
            this.Load += new System.EventHandler(this.FormMidi_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudNoteInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVolume)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region	COnstruction

        /// <summary>
        /// Defaults are set first, and a non-null player overrides all of them except the input
        /// device. InitializeComponent runs after this, so the designer's initial numeric values
        /// (20 and 80) are replaced from these properties when the form loads.
        /// </summary>
        public	FormMidi(ChordPlayer chdply	=	null)
		{
			this.PlayingStyle	=	ChordPlayer.EPlayingStyle.ArpeggiateHighLow;
			this.MidiInputDevice	=	0;
			this.MidiOutputDevice	=	0;
			this.Volume						=	127;
			this.NoteInterval			=	25;
			this.FinishInterval		=	50;
			this.MidiInstrument	=	GeneralMidiInstrument.AcousticGuitarNylon;

			if	(chdply	!=	null)
			{
				this.MidiOutputDevice	=	chdply.OutputDeviceID;
				this.MidiInstrument		=	chdply.Instrument;
				this.NoteInterval			=	chdply.NoteInterval;
				this.FinishInterval		=	chdply.FinishInterval;
				this.PlayingStyle			=	chdply.PlayingStyle;
				this.Volume						=	chdply.Volume;
			}

			InitializeComponent();
		}
		#endregion

		#region	Properties

		public	int	MidiInputDevice	{	get;	set;	}
		public	int	MidiOutputDevice	{	get;	set;	}
		public	GeneralMidiInstrument	MidiInstrument	{	get;	set;	}
		public	int			NoteInterval			{	get;	set;	}
		public	int			FinishInterval		{	get;	set;	}
		public	int			Volume						{	get;	set;	}
		public	ChordPlayer.EPlayingStyle	PlayingStyle	{	get;	set;	}
		#endregion

		#region Behavioural

		/// <summary>
		/// Instruments are loaded before the device lists. Each numeric box throws if its property
		/// lies outside the designer range: 5 to 500 for both intervals, 1 to 127 for volume.
		/// </summary>
		private	void	HandleLoad()
		{
			this.LoadMidiInstruments();
			this.LoadInputs();
			this.LoadOutputs();
			this.cFiddle++;
			this.nudFinishInterval.Value			=	this.FinishInterval;
			this.nudNoteInterval.Value				=	this.NoteInterval;
			
			this.LoadStyles();

			this.nudVolume.Value							=	this.Volume;
			this.cFiddle--;
		}

		/// <summary>
		/// BeginUpdate and EndUpdate suppress redrawing while the list is rebuilt. If the current
		/// style is not among the enum values, nothing is selected, and SetStyle then leaves
		/// PlayingStyle unchanged.
		/// </summary>
		private	void	LoadStyles()
		{
			this.cbxPlayStyle.BeginUpdate();
			this.cbxPlayStyle.Items.Clear();

			ChordPlayer.EPlayingStyle	curStyle	=	this.GetStyle();
			int	savSelectedIndex	=	-1;
			int	index	=	0;

			foreach	(ChordPlayer.EPlayingStyle	est	in	Enum.GetValues(typeof(ChordPlayer.EPlayingStyle)))
			{
				this.cbxPlayStyle.Items.Add(new StyleItem(est));
				if	(curStyle	==	est)
				{
					savSelectedIndex	=	index;
				}
				index++;
			}

			if	(savSelectedIndex	>=	0)
			{
				this.cbxPlayStyle.SelectedIndex	=	savSelectedIndex;
			}

			this.cbxPlayStyle.EndUpdate();
		}

		private ChordPlayer.EPlayingStyle GetStyle()
		{
			return this.PlayingStyle;
		}

		/// <summary>
		/// Does nothing when no style item is selected, keeping the previous PlayingStyle.
		/// </summary>
		private void SetStyle()
		{
			StyleItem	si	=	this.cbxPlayStyle.SelectedItem as StyleItem;

			if	(si	==	null)	return;

			this.PlayingStyle	=	si.Style;
		}

		private	void	LoadInputs()
		{
			this.cFiddle++;

			this.cbxInputDevices.Items.Clear();
			for	(int	i	=	0;	i	<	InputDevice.DeviceCount;	++i)
			{
				this.cbxInputDevices.Items.Add(InputDevice.GetDeviceCapabilities(i).name);
			}
			// The assignment enables the box only when devices exist. The stored device number is
			// then used directly as the list index, so it must be below the device count or
			// setting SelectedIndex throws.
			if	(this.cbxInputDevices.Enabled	=	this.cbxInputDevices.Items.Count	>	0)
			{
				this.cbxInputDevices.SelectedIndex	=	this.MidiInputDevice;
			}
			this.cFiddle--;

		}

		private	void	LoadOutputs()
		{
			this.cFiddle++;
			this.cbxOutputDevices.Items.Clear();
			for	(int	i	=	0;	i	<	OutputDeviceBase.DeviceCount;	++i)
			{
				this.cbxOutputDevices.Items.Add(OutputDevice.GetDeviceCapabilities(i).name);
			}
		
			// Same pattern as the input list: the box is enabled only if devices exist, and
			// MidiOutputDevice must be a valid index into it.
			if	(this.cbxOutputDevices.Enabled	=	this.cbxOutputDevices.Items.Count	>	0)
			{
				this.cbxOutputDevices.SelectedIndex	=	this.MidiOutputDevice;
			}
			this.cFiddle--;
		}

		private	void	LoadMidiInstruments()
		{
			this.cFiddle++;
			int	savSelectedIndex	=	-1;
			this.cbxMidiInstrument.Items.Clear();
			int	index	=	0;
			// The list follows Enum.GetValues order, and the position of the current instrument is
			// remembered so it can be selected after the loop.
			foreach	(GeneralMidiInstrument	gmi	in	Enum.GetValues(typeof(GeneralMidiInstrument)))
			{
				if	(gmi	==	this.MidiInstrument)
				{
					savSelectedIndex	=	index;
				}
				this.cbxMidiInstrument.Items.Add(new InstrumentChoice(gmi));
				index++;
			}
			if	(savSelectedIndex	>=	0)
			{
				this.cbxMidiInstrument.SelectedIndex	=	savSelectedIndex;
			}

			this.cFiddle--;
		}

		/// <summary>
		/// Disposes the old player before trying to create the new one, so the caller is left
		/// without a working player if creation fails.
		/// </summary>
		public	ChordPlayer	GetNewPlayer(ChordPlayer chdplyOld	=	null)
		{
			if	(chdplyOld	!=	null)
			{
				chdplyOld.Dispose();
			}
			ChordPlayer	chdplyRet	=	null;

			try
			{
				chdplyRet	=	new ChordPlayer(this.MidiOutputDevice);

				chdplyRet.Instrument			=	this.MidiInstrument;
				chdplyRet.NoteInterval		=	this.NoteInterval;
				chdplyRet.FinishInterval	=	this.FinishInterval;
				chdplyRet.PlayingStyle		=	this.PlayingStyle;
				chdplyRet.Volume					=	this.Volume;
			}
			catch
			{
				chdplyRet	=	null;
			}

			// Returns null both when construction or configuration threw and when the player ended
			// up on a different output device than requested.
			if	(chdplyRet	==	null	||	chdplyRet.OutputDeviceID	!=	this.MidiOutputDevice)	return	null;
			
			return	chdplyRet;
		}

		/// <summary>
		/// Runs on every close, whatever the DialogResult, so the properties always reflect the
		/// controls after the dialog ends.
		/// </summary>
		private	void	HandleClosing()
		{
			this.SetStyle();

			this.MidiInputDevice		=	this.cbxInputDevices.SelectedIndex;
			this.MidiOutputDevice		=	this.cbxOutputDevices.SelectedIndex;
			// The list index is cast straight to the enum. This gives the right instrument only
			// while the enum values run 0, 1, 2 and so on in list order. With no selection, -1 is
			// stored.
			this.MidiInstrument			=	(GeneralMidiInstrument)this.cbxMidiInstrument.SelectedIndex;
			this.NoteInterval				=	Convert.ToInt32(this.nudNoteInterval.Value);
			this.FinishInterval			=	Convert.ToInt32(this.nudFinishInterval.Value);
			this.Volume							=	Convert.ToInt32(this.nudVolume.Value);
		}
		
		private void butnOK_Click(object sender, EventArgs e)
		{
		}

		private void butnCancel_Click(object sender, EventArgs e)
		{
		}

		private void cbxInputDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void cbxOutputDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void cbxMidiInstrument_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void FormMidi_Load(object sender, EventArgs e)
		{
			this.HandleLoad();
		}

		private void FormMidi_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.HandleClosing();
		}

		private void nudNoteInterval_ValueChanged(object sender, EventArgs e)
		{

		}

		private void nudFinishInterval_ValueChanged(object sender, EventArgs e)
		{

		}

		private void ckbxReversed_CheckedChanged(object sender, EventArgs e)
		{

		}
		#endregion
	}
}
