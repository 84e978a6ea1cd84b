// A stand-in for the tracks, sequences and sequencer of the Sanford.Multimedia.Midi toolkit, which
// no registry here serves. A Track keeps messages at their ticks; the Sequencer plays a Sequence's
// messages in tick order on a timer, a tick being a 96th of a quarter note at 120 beats a minute.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Sanford.Multimedia.Midi
{
	public class ChannelMessageEventArgs : EventArgs
	{
		public ChannelMessage Message { get; private set; }

		public ChannelMessageEventArgs(ChannelMessage message)
		{
			Message = message;
		}
	}

	public class SysExMessageEventArgs : EventArgs
	{
	}

	public class ChasedEventArgs : EventArgs
	{
	}

	public class StoppedEventArgs : EventArgs
	{
	}

	public class Track
	{
		private List<KeyValuePair<int, IMidiMessage>> lstEvents = new List<KeyValuePair<int, IMidiMessage>>();

		/// <summary>
		/// Puts the message at tick iPosition, after any message already at that tick.
		/// </summary>
		public void Insert(int iPosition, IMidiMessage message)
		{
			int iIndex = lstEvents.FindLastIndex(kv => kv.Key <= iPosition) + 1;
			lstEvents.Insert(iIndex, new KeyValuePair<int, IMidiMessage>(iPosition, message));
		}

		internal IEnumerable<KeyValuePair<int, IMidiMessage>> Events
		{
			get { return lstEvents; }
		}
	}

	public class Sequence
	{
		private List<Track> lstTracks = new List<Track>();

		/// <summary>
		/// The MIDI file format (0, 1 or 2). Kept only; playing does not depend on it.
		/// </summary>
		public int Format { get; set; }

#pragma warning disable 0067 // This stand-in loads no files, so these are never raised.
		public event ProgressChangedEventHandler LoadProgressChanged;
		public event EventHandler<AsyncCompletedEventArgs> LoadCompleted;
#pragma warning restore 0067

		public void Add(Track trk)
		{
			lstTracks.Add(trk);
		}

		public void Clear()
		{
			lstTracks.Clear();
		}

		/// <summary>
		/// All tracks' messages by tick. The sort is stable, so at one tick the earlier track
		/// comes first and each track keeps its own order.
		/// </summary>
		internal List<KeyValuePair<int, IMidiMessage>> GetMessagesInTickOrder()
		{
			return lstTracks.SelectMany(trk => trk.Events).OrderBy(kv => kv.Key).ToList();
		}
	}

	/// <summary>
	/// Start takes a copy of the sequence's messages and plays them from Position on a timer
	/// thread, raising ChannelMessagePlayed for each, then PlayingCompleted. Stop halts it and
	/// raises Stopped. Events are raised under the sequencer's lock, so none comes after Stop
	/// returns.
	/// </summary>
	public class Sequencer
	{
		private const double dMillisecondsPerTick = 500.0 / 96;
		private const int iTimerPeriod = 5;

		private readonly object oLock = new object();
		private Timer timer;
		private Stopwatch swPlaying = new Stopwatch();
		private List<KeyValuePair<int, IMidiMessage>> lstPlaying;
		private int iNext;
		private int iStartTick;
		private int iPosition;
		private bool bPlaying;

		public Sequence Sequence { get; set; }

		public event EventHandler PlayingCompleted;
		public event EventHandler<ChannelMessageEventArgs> ChannelMessagePlayed;
		public event EventHandler<ChasedEventArgs> Chased;
		public event EventHandler<StoppedEventArgs> Stopped;
#pragma warning disable 0067 // Only channel messages exist in this stand-in, so this is never raised.
		public event EventHandler<SysExMessageEventArgs> SysExMessagePlayed;
#pragma warning restore 0067

		/// <summary>
		/// The tick playing has reached, or will start from. Setting it while playing moves
		/// playing there.
		/// </summary>
		public int Position
		{
			get
			{
				lock (oLock)
				{
					return bPlaying ? CurrentTick() : iPosition;
				}
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", "Negative position");
				lock (oLock)
				{
					iPosition = value;
					if (bPlaying)
						MoveTo(value);
				}
			}
		}

		public void Start()
		{
			lock (oLock)
			{
				if (Sequence == null)
					throw new InvalidOperationException("Sequencer: no sequence to play");

				lstPlaying = Sequence.GetMessagesInTickOrder();
				MoveTo(iPosition);
				bPlaying = true;

				// Messages before the start position are skipped; once there, the sequencer has
				// caught up with the sequence.
				if (Chased != null)
					Chased(this, new ChasedEventArgs());

				if (timer == null)
					timer = new Timer(OnTimer, null, 0, iTimerPeriod);
				else
					timer.Change(0, iTimerPeriod);
			}
		}

		public void Stop()
		{
			lock (oLock)
			{
				if (!bPlaying)
					return;

				iPosition = CurrentTick();
				Halt();

				if (Stopped != null)
					Stopped(this, new StoppedEventArgs());
			}
		}

		private void MoveTo(int iTick)
		{
			iStartTick = iTick;
			iNext = lstPlaying.FindIndex(kv => kv.Key >= iTick);
			if (iNext < 0)
				iNext = lstPlaying.Count;
			swPlaying.Restart();
		}

		private int CurrentTick()
		{
			return iStartTick + (int)(swPlaying.Elapsed.TotalMilliseconds / dMillisecondsPerTick);
		}

		private void Halt()
		{
			bPlaying = false;
			swPlaying.Stop();
			timer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		private void OnTimer(object state)
		{
			lock (oLock)
			{
				if (!bPlaying)
					return;

				int iTick = CurrentTick();
				while (iNext < lstPlaying.Count && lstPlaying[iNext].Key <= iTick)
				{
					ChannelMessage msg = lstPlaying[iNext].Value as ChannelMessage;
					iNext++;
					if (msg != null && ChannelMessagePlayed != null)
						ChannelMessagePlayed(this, new ChannelMessageEventArgs(msg));

					// A handler may have stopped or moved playing.
					if (!bPlaying)
						return;
				}

				if (iNext >= lstPlaying.Count)
				{
					iPosition = iTick;
					Halt();

					if (PlayingCompleted != null)
						PlayingCompleted(this, EventArgs.Empty);
				}
			}
		}
	}
}
