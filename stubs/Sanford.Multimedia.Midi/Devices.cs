// A stand-in for the MIDI devices of the Sanford.Multimedia.Midi toolkit, which no registry here
// serves. These machines have no MIDI device: the stand-in lists one output device, which checks
// each message as a device would and writes it to System.Diagnostics.Trace (category "MIDI out",
// the ChannelMessage being the traced object) instead of sounding it. It lists no input device.

using System;
using System.Diagnostics;

namespace Sanford.Multimedia.Midi
{
	public struct MidiDeviceCapabilities
	{
		public string name;
	}

	public abstract class OutputDeviceBase
	{
		public static int DeviceCount
		{
			get { return 1; }
		}

		public static MidiDeviceCapabilities GetDeviceCapabilities(int iDeviceID)
		{
			if (iDeviceID < 0 || iDeviceID >= DeviceCount)
				throw new ArgumentOutOfRangeException("iDeviceID", "No MIDI output device " + iDeviceID);
			return new MidiDeviceCapabilities { name = "MIDI output stand-in (silent)" };
		}
	}

	public class OutputDevice : OutputDeviceBase, IDisposable
	{
		public bool IsDisposed { get; private set; }

		public OutputDevice(int iDeviceID)
		{
			if (iDeviceID < 0 || iDeviceID >= DeviceCount)
				throw new ArgumentOutOfRangeException("iDeviceID", "No MIDI output device " + iDeviceID);
		}

		public void Send(ChannelMessage message)
		{
			if (IsDisposed)
				throw new ObjectDisposedException("OutputDevice");
			if (!Enum.IsDefined(typeof(ChannelCommand), message.Command))
				throw new ArgumentException("Unknown channel command " + (int)message.Command, "message");
			if (message.MidiChannel < 0 || message.MidiChannel > 15)
				throw new ArgumentOutOfRangeException("message", "MIDI channel out of range: " + message.MidiChannel);
			if (message.Data1 < 0 || message.Data1 > 127 || message.Data2 < 0 || message.Data2 > 127)
				throw new ArgumentOutOfRangeException("message", "MIDI data out of range: " + message);

			Trace.WriteLine(message, "MIDI out");
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}

	public class InputDevice
	{
		public static int DeviceCount
		{
			get { return 0; }
		}

		public static MidiDeviceCapabilities GetDeviceCapabilities(int iDeviceID)
		{
			throw new ArgumentOutOfRangeException("iDeviceID", "No MIDI input device " + iDeviceID);
		}
	}
}
