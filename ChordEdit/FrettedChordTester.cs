/*
 * Checks a fretted chord by copying it and by round-tripping it through XFrettedChord, requiring
 * each result to match the original exactly. The adapter and Fretboarder overloads turn their
 * input into a FrettedChord and pass it to the core check, which reports failure through the out
 * message instead of throwing.
 */
using System;
using FrettedInstrument;
using Fretboarder;

namespace ChordEdit
{
    public static class FrettedChordTester
    {
        public static bool Test(FrettedChord fchdTest, out string sMsg)
        {
            sMsg = null;
            // A null chord counts as a pass, with a null message.
            if (fchdTest == null)
            {
                return true;
            }

            try
            {
                // Copy and compare to original
                FrettedChord fchdCopy = new FrettedChord(fchdTest);
                if (!fchdTest.IsExactMatch(fchdCopy))
                {
                    throw new ApplicationException("FrettedChordTester: FrettedChord copy ctor failed.");
                }

                // Round trip through XFrettedChord
                XFrettedChord xChd = new XFrettedChord(fchdTest);
                FrettedChord fchdRT = xChd.GetChord();
                if (!fchdTest.IsExactMatch(fchdRT))
                {
                    throw new ApplicationException("FrettedChordTester: Passing thru XFrettedChord failed.");
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message;
            }

            // The result is true only when no message was set, so any exception from copying,
            // converting or comparing yields false.
            return sMsg == null;
        }

        public static bool Test(FrettedChordAdapter adptr, out string sMsg)
        {
            FrettedChord fchdTest = adptr.GetChord();
            return Test(fchdTest, out sMsg);
        }


        public static bool Test(Fretboarder.Fretboarder fb, out string sMsg)
        {
            // The adapter pairs the configuration's current instrument with the fretboard, so the
            // outcome depends on which instrument is selected.
            FrettedChordAdapter fcadp = new FrettedChordAdapter(ChordEdit.CurrentConfiguration.CurrentInstrument, fb);
            return Test(fcadp, out sMsg);
        }

    }
}
