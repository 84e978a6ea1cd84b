using System;
using System.Windows.Forms;

namespace ZenraTra.General
{
    /// <summary>
    /// Counts the nested operations that want the wait cursor: the cursor turns to wait on the
    /// first entry and back to default when the last one leaves.
    /// </summary>
    public class WaitCursorBarrier
    {
        private static readonly WaitCursorBarrier barInstance = new WaitCursorBarrier();
        private readonly object oLock = new object();
        private int cEntries = 0;

        /// <summary>The one barrier of the application</summary>
        public static WaitCursorBarrier Instance { get { return barInstance; } }

        private WaitCursorBarrier() { }

        internal void Enter()
        {
            lock (oLock)
            {
                if (cEntries++ == 0)
                    Cursor.Current = Cursors.WaitCursor;
            }
        }

        internal void Leave()
        {
            lock (oLock)
            {
                if (cEntries > 0 && --cEntries == 0)
                    Cursor.Current = Cursors.Default;
            }
        }
    } // WaitCursorBarrier

    /// <summary>
    /// Holds a <see cref="WaitCursorBarrier"/> for the life of a using block.
    /// </summary>
    public class BarrierGuard : IDisposable
    {
        private WaitCursorBarrier barHeld;

        public BarrierGuard(WaitCursorBarrier bar)
        {
            barHeld = bar;
            barHeld.Enter();
        }

        public void Dispose()
        {
            // A second Dispose leaves the barrier alone.
            if (barHeld != null)
            {
                barHeld.Leave();
                barHeld = null;
            }
        }
    } // BarrierGuard
}
