/*
 * Checks the MIDI messages that ChordPlayer sends by adding a trace listener that records every
 * ChannelMessage the output device traces. PlayToTheEnd installs the listener, starts playback,
 * waits up to 10 seconds for it to finish and always removes the listener again. One test checks
 * the exact sequence for a D major chord. The other builds a player through FormMidi and checks
 * that the instrument, note order, velocity and message count survive that round trip.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using KeyMusic;
using Sanford.Multimedia.Midi;
using Xunit;

namespace ChordEdit.Tests
{
	public class MidiTests
	{
		// The stand-in output device traces each ChannelMessage it accepts; this listener keeps them.
		class DeviceLog : TraceListener
		{
			public List<string> Sent = new List<string>();
			/// <summary>
			/// Only this overload receives the message objects; the string overloads below are
			/// empty because the device traces nothing through them that the tests need.
			/// </summary>
			public override void WriteLine(object o, string sCategory)
			{
				var m = o as ChannelMessage;
				// Playback can run on another thread, so the list is locked on every add.
				if (m != null)
					lock (Sent) Sent.Add(string.Format("{0} ch{1} {2} {3}", m.Command, m.MidiChannel, m.Data1, m.Data2));
			}
			public override void Write(string s) { }
			public override void WriteLine(string s) { }
		}

		static List<string> PlayToTheEnd(ChordPlayer player)
		{
			var log = new DeviceLog();
			// Trace.Listeners is global, so the finally block removes the listener; otherwise it
			// would keep logging during later tests.
			Trace.Listeners.Add(log);
			try
			{
				string sError;
				Assert.True(player.Play(out sError), sError);
				var sw = Stopwatch.StartNew();
				while (player.IsPlaying && sw.ElapsedMilliseconds < 10000)
					Thread.Sleep(10);
				// Fails if playback has not finished within the 10-second limit.
				Assert.False(player.IsPlaying);
			}
			finally
			{
				Trace.Listeners.Remove(log);
			}
			return log.Sent;
		}

		[Fact]
		public void ChordPlaysOnTheDeviceAsAnArpeggio()
		{
			using (var player = new ChordPlayer())
			{
				// D major as absolute fret notes, converted as the chord browser's Play button does.
				player.SetNotes(Note.ConvertAbsoluteToMidi(new List<int> { 42, 49, 54, 58 }));
				var sent = PlayToTheEnd(player);

				// Each absolute fret value plus 8 gives the expected MIDI note, so 42, 49, 54 and
				// 58 become 50, 57, 62 and 66.
				int[] aMidi = { 50, 57, 62, 66 };
				var expected = new List<string> { "ProgramChange ch0 24 0" };
				expected.AddRange(aMidi.Select(n => "NoteOn ch0 " + n + " 127"));
				expected.AddRange(aMidi.Select(n => "NoteOff ch0 " + n + " 0"));
				expected.AddRange(aMidi.Select(n => "NoteOn ch0 " + n + " 127"));
				expected.AddRange(aMidi.Select(n => "NoteOff ch0 " + n + " 0"));
				// Controller 120 is the MIDI All Sound Off message, sent after the last note.
				expected.Add("Controller ch0 120 0");
				Assert.Equal(expected, sent);
			}
		}

		[Fact]
		public void MidiSetupGivesAPlayerThatPlaysItsSequenceToTheEnd()
		{
			var old = new ChordPlayer();
			old.Instrument = GeneralMidiInstrument.Banjo;
			old.Volume = 90;
			old.NoteInterval = 10;
			old.FinishInterval = 30;
			old.PlayingStyle = ChordPlayer.EPlayingStyle.ArpeggiateLowHigh;

			ChordPlayer player;
			using (var form = new FormMidi(old))
			{
				// Loading fills the controls from the old player; closing reads them back.
				form.Show();
				form.Close();
				player = form.GetNewPlayer(old);
			}

			using (player)
			{
				player.SetNotes(new List<int> { 60, 64, 67 });
				var sent = PlayToTheEnd(player);

				// The note-ons come in the order 67, 64, 60, and their velocity of 90 is the
				// volume set on the old player.
				Assert.Equal(new[] { "ProgramChange ch0 105 0", "NoteOn ch0 67 90", "NoteOn ch0 64 90", "NoteOn ch0 60 90" }, sent.Take(4));
				// One program change, four messages for each of the three notes, and the closing
				// controller make 14.
				Assert.Equal(1 + 4 * 3 + 1, sent.Count);
				Assert.Equal("Controller ch0 120 0", sent.Last());
			}
		}
	}
}
