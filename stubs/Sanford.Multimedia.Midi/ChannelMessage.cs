// A stand-in for the channel messages of the Sanford.Multimedia.Midi toolkit, which no registry
// here serves. Only the commands ChordPlayer uses; each carries its MIDI status value.

namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// A message that a Track holds and a Sequencer plays.
	/// </summary>
	public interface IMidiMessage
	{
	}

	public enum ChannelCommand
	{
		NoteOff = 0x80,
		NoteOn = 0x90,
		Controller = 0xB0,
		ProgramChange = 0xC0
	}

	public class ChannelMessage : IMidiMessage
	{
		public ChannelCommand Command { get; private set; }
		public int MidiChannel { get; private set; }
		public int Data1 { get; private set; }
		public int Data2 { get; private set; }

		/// <summary>
		/// For the one-data-byte commands (ProgramChange); Data2 is 0.
		/// </summary>
		public ChannelMessage(ChannelCommand command, int iMidiChannel, int iData1)
			: this(command, iMidiChannel, iData1, 0)
		{
		}

		public ChannelMessage(ChannelCommand command, int iMidiChannel, int iData1, int iData2)
		{
			Command = command;
			MidiChannel = iMidiChannel;
			Data1 = iData1;
			Data2 = iData2;
		}

		public override string ToString()
		{
			if (Command == ChannelCommand.ProgramChange)
				return string.Format("{0} channel {1}: {2}", Command, MidiChannel, Data1);
			return string.Format("{0} channel {1}: {2} {3}", Command, MidiChannel, Data1, Data2);
		}
	}
}
