using System.Collections.Generic;
using System.IO;
using KeyMusic;

namespace KeyMusic
{
    /// <summary>
    /// Regression test for changes to the ChordAnalyzer algorithm.
    /// </summary>
    public class ChordTester
    {
        public List<ChordTestItem> Items { get; set; }

        public ChordTester()
        {
            // Items stays null until Open is called or the caller sets it; Save and Regenerate use
            // it without checking.
            Items = null;
        }

        /// <summary>
        /// generate a filename to use if the caller doesn't have one.
        /// This is strictly temporary storage during preparation of
        /// regression testing, not for long-term storage of much value.
        /// </summary>
        /// <returns></returns>
        public static string DefaultFileName()
        {
            return Path.Combine(Path.GetTempPath(), "ChordTestTemp0.txt");
        }


        /// <summary>
        /// Read a file into the current ChordTester object.
        /// Allow a file name, but if that's not provided, default to the temp file
        /// that we've been using for our test runs.  The class exists to help us decide
        /// whether we're regressing.
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        public int Open(string sfn = null)
        {
            if (sfn == null)
            {
                sfn = DefaultFileName();
            }

            // A missing file throws here. The reader is not closed if a later line throws.
            TextReader r = new StreamReader(sfn);
            Items = new List<ChordTestItem>();

            int iErr = 0;

            while (true)
            {
                string sLine = r.ReadLine();
                // Reading stops at the first blank line, so anything after a blank line is never
                // loaded.
                if (string.IsNullOrWhiteSpace(sLine)) { break; }
                ChordTestItem cti = ChordTestItem.Decode(sLine);
                if (cti == null)
                {
                    // Lines that fail to decode are counted and skipped, so the return value is
                    // the number of lines rejected.
                    ++iErr;
                    continue;
                }

                Items.Add(cti);
            }

            r.Close();
            return iErr;
        }

        /// <summary>
        /// Save the data in this object to the configured 
        /// file or the default file.
        /// </summary>
        /// <param name="sFileName"></param>
        public void Save(string sFileName = null)
        {
            if (sFileName == null)
            {
                sFileName = DefaultFileName();
            }

            // StreamWriter overwrites any existing file.
            TextWriter w = new StreamWriter(sFileName);

            foreach (ChordTestItem cti in Items)
            {
                string sEncoded = cti.Encode();
                w.WriteLine(sEncoded);
            }

            w.Flush();
            w.Close();
        }

        /// <summary>
        /// With the changed algorithm, redo the 
        /// analysis of the notes to generate a new bunch of
        /// test items adhering to the latest algorithm.
        /// </summary>
        public List<ChordTestItem> Regenerate()
        {
            List<ChordTestItem> lstItemsNew = new List<ChordTestItem>();
            foreach (ChordTestItem item in Items)
            {
                // Only the notes and key hint are reused; the stored results are re-derived, so
                // the returned items can be scored against Items.
                List<ChordAnalyzer.ChordResult> lstAnalysis = ChordAnalyzer.AnalyzeAndScore(item.Notes, item.KeyHint);
                TestItemList lstTextItems = new TestItemList();

                foreach (ChordAnalyzer.ChordResult result in lstAnalysis)
                {
                    lstTextItems.Add(new TestItem(result));
                }

                ChordTestItem ctiNew = new ChordTestItem(item.Notes.ToString(), lstTextItems);
                // The key hint is copied so the regenerated item encodes the same way as the old
                // one.
                ctiNew.KeyHint = item.KeyHint;
                lstItemsNew.Add(ctiNew);
            }

            return lstItemsNew;
        }
    }
}
