/*
 * Plays a chord's MIDI notes on an output device through a sequencer. Play builds one track with a
 * program change, the notes struck one after another, all released together, then all struck
 * together again and released, and an all-sound-off at the end. The sequencer raises an event for
 * each channel message, and the handler forwards it to the device only while IsPlaying is set. If
 * no output device exists at construction, the sequencer is never created and IsValid makes Play
 * refuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sanford.Multimedia;
using Sanford.Multimedia.Midi;

namespace ChordEdit
{
	public class ChordPlayer : IDisposable
	{
		public enum EPlayingStyle { ArpeggiateLowHigh, ArpeggiateHighLow };

		public int OutputDeviceID { get; private set; }
		public string OutputDeviceName { get; private set; }
		public int NoteInterval { get; set; }
		public int FinishInterval { get; set; }
		public int Volume { get; set; }

		public List<int> MidiNotes { get; private set; }

		public bool IsPlaying { get; private set; }

		public GeneralMidiInstrument Instrument { get; set; }
		public static GeneralMidiInstrument DefaultMidiInstrument { get { return GeneralMidiInstrument.AcousticGuitarNylon; } }

		public EPlayingStyle PlayingStyle { get; set; }

		/// <summary>
		/// Null when no MIDI output existed at construction; IsValid tests only this field.
		/// </summary>
		private OutputDevice outDevice;

		private Sequence seq;
		private Sequencer sequncr;

		private int cMsgPlayed;

		public ChordPlayer(int iOutputDeviceID = 0)
		{
			Initialize(iOutputDeviceID);
		}

		public bool IsValid()
		{
			return outDevice != null;
		}

		public void SetNotes(List<int> lstMidiNotes)
		{
			// Negative numbers are dropped, so {-1, 60, 64} leaves 60 and 64.
			List<int> lstPositiveNotes = lstMidiNotes.FindAll(x => x>=0);
			MidiNotes = lstPositiveNotes;
		}

		public bool Play(out string sMsg)
		{
			sMsg = null;
			if (!IsValid())
			{
				sMsg = "No output MIDI devices available";
				return false;
			}

			try
			{
				// Stop returns at once when nothing is playing.
				Stop(); // in case the current one is still playing, let's stop him
				seq.Clear();
				seq.Format = 1;
				sequncr.Position = 0;

				Track trk = new Track();

				// With the defaults (NoteInterval 20, FinishInterval 80) and four notes, all notes
				// are released at tick 159, struck again together at 179, and released at 259,
				// where the all-sound-off is also placed.
				int iPlayingTime = (NoteInterval * MidiNotes.Count) - 1 + FinishInterval;
				int iDoubleUpPlayingTime = iPlayingTime + NoteInterval;
				int iEndMessageTime = iDoubleUpPlayingTime + FinishInterval;

				int iPosition = 0;

				// The program change on channel 0 at tick 0 selects the instrument before any note
				// sounds.
				ChannelMessage messSetVoice = new ChannelMessage(ChannelCommand.ProgramChange, 0, (int)Instrument);
				trk.Insert(iPosition, messSetVoice);
				ChannelMessage mess;

				foreach(int iMidiNote in IterateNotes() )
				{
					mess = new ChannelMessage(ChannelCommand.NoteOn, 0, iMidiNote, Volume);
					trk.Insert(iPosition, mess);
					mess = new ChannelMessage(ChannelCommand.NoteOff, 0, iMidiNote, 0);
					trk.Insert(iPlayingTime, mess);

					// Each note starts NoteInterval ticks after the one before it, so the defaults
					// give starts at 0, 20, 40 and 60.
					iPosition += NoteInterval;

					mess = new ChannelMessage(ChannelCommand.NoteOn, 0, iMidiNote, Volume);
					trk.Insert(iDoubleUpPlayingTime, mess);
					mess = new ChannelMessage(ChannelCommand.NoteOff, 0, iMidiNote, 0);
					trk.Insert(iEndMessageTime, mess);
				}

				trk.Insert(iEndMessageTime, GetAllSoundOffMessage());

				seq.Add(trk);
				// Must be set before Start, because the message handler drops everything while
				// IsPlaying is false.
				ChangePlayState(true);
				
				sequncr.Start();
			}
			catch (Exception ex)
			{
				sMsg = ex.Message;
			}
			return sMsg==null;
		}

		private ChannelMessage GetAllSoundOffMessage()
		{
			// MIDI controller 120 with value 0 is All Sound Off, here on channel 0.
			ChannelMessage messAllSoundOff = new ChannelMessage(ChannelCommand.Controller, 0, 120, 0);
			return messAllSoundOff;
		}

		private IEnumerable<int> IterateNotes()
		{
			List<int> lstNotes = new List<int>(MidiNotes);
			// The stored order plays for ArpeggiateHighLow and the reverse for ArpeggiateLowHigh;
			// working on a copy leaves MidiNotes unchanged.
			if (PlayingStyle == EPlayingStyle.ArpeggiateLowHigh)
			{
				lstNotes.Reverse();
			}
			foreach(int iNote in lstNotes)
			{
				yield return iNote;
			}
		}

		public static bool IsMidiOutputAvailable()
		{
			return OutputDeviceBase.DeviceCount > 0;
		}

		public void Stop()
		{
			if (!IsPlaying) return; // no sequense

			// Cleared first so the handler stops forwarding any messages the sequencer still
			// emits.
			IsPlaying = false;

			try
			{

				sequncr.Stop();
				seq.Clear();

				ChannelMessage messAllSoundOff = GetAllSoundOffMessage();

				// Sent straight to the device to silence notes already sounding; any exception in
				// these steps is ignored.
				outDevice.Send(messAllSoundOff);
			}
			catch
			{ }
		}

		private void ChangePlayState(bool bCurrentState)
		{
			IsPlaying = bCurrentState;
		}

		private void Initialize(int iOutputDeviceID)
		{
			Volume = 127;
			PlayingStyle = EPlayingStyle.ArpeggiateHighLow;
			Instrument = DefaultMidiInstrument;
			IsPlaying = false;
			NoteInterval = 20;
			FinishInterval = 80;

			// default notes: C major chord
			MidiNotes = new List<int> { 60, 64, 67, 72 };

			// Returning here leaves seq and sequncr null, which Play never reaches because IsValid
			// fails first.
			if (!IsMidiOutputAvailable())
			{
				outDevice = null;
				OutputDeviceName = "*none*";
				OutputDeviceID = -1;
				return;
			}

			OutputDeviceID = iOutputDeviceID;
			outDevice = new OutputDevice(OutputDeviceID);

			OutputDeviceName = GetOutputDeviceName(OutputDeviceID);

			seq = new Sequence();
			sequncr = new Sequencer();
			seq.Format = 1;
			sequncr.Position = 0;
			sequncr.Sequence = seq;

			sequncr.PlayingCompleted += new EventHandler(sequncr_PlayingCompleted);
			sequncr.ChannelMessagePlayed += new EventHandler<ChannelMessageEventArgs>(sequncr_ChannelMessagePlayed);
			sequncr.SysExMessagePlayed += new EventHandler<SysExMessageEventArgs>(sequncr_SysExMessagePlayed);
			sequncr.Chased += new EventHandler<ChasedEventArgs>(sequncr_Chased);
			sequncr.Stopped += new EventHandler<StoppedEventArgs>(sequncr_Stopped);

			seq.LoadProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(seq_LoadProgressChanged);
			seq.LoadCompleted += new EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(seq_LoadCompleted);
		}

		private string GetOutputDeviceName(int outDev)
		{
			// IDs out of range, including -1, give a placeholder name instead of querying device
			// capabilities.
			if (outDev >= OutputDeviceBase.DeviceCount || outDev<0)
				return "*no devices*";
			string strDeviceName = OutputDeviceBase.GetDeviceCapabilities(outDev).name;

			return strDeviceName;
		}

		public void Dispose()
		{
			try
			{
				IsPlaying = false;
				if (outDevice != null)
				{
					Stop();
					outDevice.Dispose();
					outDevice = null;
				}

				OutputDeviceID = -1;
				OutputDeviceName = null;
			}
			catch { }
		}

		#region sequencer events

		private void seq_LoadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
		}

		private void seq_LoadProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
		}

		private void sequncr_Stopped(object sender, StoppedEventArgs e)
		{
		}

		private void sequncr_Chased(object sender, ChasedEventArgs e)
		{
		}

		private void sequncr_SysExMessagePlayed(object sender, SysExMessageEventArgs e)
		{
		}

		private void sequncr_ChannelMessagePlayed(object sender, ChannelMessageEventArgs e)
		{
			// Messages that arrive after Stop, or after the device is disposed, are discarded.
			if (outDevice != null && !outDevice.IsDisposed && IsPlaying)
			{
				outDevice.Send(e.Message);
				cMsgPlayed++;
			}
		}

		private void sequncr_PlayingCompleted(object sender, System.EventArgs e)
		{
			// Runs when the sequence reaches its end; clearing IsPlaying makes a later Stop do
			// nothing.
			cMsgPlayed = 0;
			ChangePlayState(false);
		}

		#endregion sequencer events
	}
}
