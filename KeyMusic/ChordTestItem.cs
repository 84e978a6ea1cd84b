using System;
using System.Linq;
using System.Text;
using KeyMusic;

namespace KeyMusic
{
    /// <summary>
    /// A test item contains a list of notes, input to the ChordAnalyzer,
    /// and output from ChordAnalyzer with the output sorted by score, from
    /// best (lowest) to worse.
    /// </summary>
    public class ChordTestItem
    {
        /// <summary>
        /// When we score, don't go beyond this many items.
        /// Expect the best match to come before then.  
        /// </summary>
        public static int MaxItems { get; set; }

        /// <summary>
        /// Notes is a textual list of notes.
        /// </summary>
        public NoteList Notes { get; set; }

        /// <summary>
        /// Chord and score pairs produced by the analysis.
        /// </summary>
        public TestItemList ResultPairs { get; set; }

        // KeyInfo, may be null
        public KeyInfo KeyHint { get; set; }

        static ChordTestItem()
        {
            MaxItems = 4;
        }
        public ChordTestItem(string sNotes, TestItemList lstResults, KeyInfo keyHint = null)
        {
            Notes = new NoteList(sNotes);
            ResultPairs = lstResults;
            KeyHint = keyHint;  // optional KeyInfo
        }

        /// <summary>
        /// Calculate the score:
        ///   Walk through the generated list of N TestItem objects.  For each
        ///   that matches the corresponding (i-th) item from the other ordering of
        ///   N such items, score is 0.  But for any that don't match, parabolic
        ///   penalty means score is positive but dimininishing as we go through the
        ///   item list.  Finally, score is sum of scores divided by item-count.
        /// </summary>
        /// <param name="ctiOther"></param>
        /// <returns></returns>
        public int Score(ChordTestItem ctiOther, int cMaxItems = -1)
        {
            // A negative count means no limit was passed, so the static MaxItems (4 by default)
            // applies; zero is kept and scores nothing.
            if (cMaxItems < 0) { cMaxItems = MaxItems; }    // use default

            int iTotal = 0;
            int i = 0;

            // Only this item's list drives the walk; chords found only in the other list add
            // nothing, so Score(a, b) can differ from Score(b, a).
            for (; i  < this.ResultPairs.Count; i++)
            {
                // Entries past cMaxItems are ignored, so a reordering deep in a long list does not
                // change the score.
                if (i >= cMaxItems) { break; }
                
                // weight goes from maxItems down to zero
                int iWeight = cMaxItems - i;    

                // get i-th item in this list to find our its chord
                TestItem thisVersionNthTestItem = this.ResultPairs[i];

                // look for that chord in other's list
                int iFoundOther = ctiOther.ResultPairs.IndexOf(thisVersionNthTestItem.Chord);

                // A missing chord is treated as sitting at cMaxItems. Example with cMaxItems 4: a
                // missing chord at i = 1 costs weight 3 times (1 - 4) squared, so 27.
                if (iFoundOther < 0)    // not found
                {
                    // unfound back there in the list
                    iFoundOther = cMaxItems;  
                }

                // calculate score for thisVersionNthTestItem as the difference
                // in indices between theirs and ours multiplied by the weight.
                // Later items have less weight
                int iItemScore = Math.Abs(i - iFoundOther);

                // parabolic penalty for later items
                iItemScore = iItemScore * iItemScore;
                // Example with cMaxItems 4: a chord at our index 0 found at their index 2 adds 4 *
                // 2 * 2 = 16.
                iTotal += iWeight * iItemScore;
            }

            // The total is divided by the number of items walked, in integer arithmetic, so it
            // rounds down; with an empty list i stays 0 and the result is 0.
            if (i > 0) { iTotal /= i; }

            return iTotal;
        }

        /// <summary>
        /// Encode the current object into a text string.
        /// </summary>
        /// <returns></returns>
        public string Encode()
        {
            // The format is "notes[; key]:chord=score, chord=score". Decode splits on ':', ';',
            // ',' and '=', so none of these may appear in a note, key or chord name.
            StringBuilder sb = new StringBuilder();
            sb.Append(this.Notes.ToString());
            if (KeyHint != null)
            {
                sb.Append("; ");
                sb.Append(KeyHint.Name);
            }
            
            // The colon is written even when there are no results, but Decode rejects a line with
            // nothing after it.
            sb.Append(':');
            int i = 0;
            foreach(TestItem item in this.ResultPairs)
            {
                if (i++ > 0) { sb.Append(", "); }
                sb.AppendFormat("{0}={1}", item.Chord, item.Score);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create a ChordTestItem object from the encoded data: the list
        /// of input notes, an optional key hint, and the chord results
        /// with their scores.
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        public static ChordTestItem Decode(string sText)
        {
            if (string.IsNullOrWhiteSpace(sText)) { return null; }

            // Exactly one colon is allowed; a second colon anywhere in the line makes the item
            // undecodable.
            string[] sParts = sText.Split(':');
            if (sParts.Length != 2) { return null; }
            
            if (string.IsNullOrWhiteSpace(sParts[0])
                || string.IsNullOrWhiteSpace(sParts[1]))
                return null;

            // Use what's left on the left, the notelist
            string sLeft = sParts[0].Trim();
            // get value(s) telling chord and corresponding analysis score
            sParts = sParts[1].Split(',');

            // String.Split always returns at least one element, so this check never rejects a
            // line.
            if (sParts.Length < 1) { return null; }

            TestItemList lstResults = new TestItemList();
            KeyInfo ki = null;  // no knowing yet....
            
            // Splice out a key hint if available
            if (sLeft.Contains(';'))
            {
                // A key hint only survives when there is exactly one ';' on the left side.
                string[] parts = sLeft.Split(';');
                if (parts.Length != 2)
                {
                    return null;
                }

                // The note text before ';' is not trimmed, but NoteList parsing splits on spaces
                // and drops empty pieces.
                sLeft = parts[0];
                string sKeyHint = parts[1].Trim();
                // look up key hint and parse.
                if (!Scales.DictKeyInfoName.TryGetValue(sKeyHint, out ki))
                {
                    // bad.
                    return null;
                }
            }

            foreach (string s in sParts)
            {
                if(string.IsNullOrWhiteSpace(s))
                {
                    // skip empty string
                    continue;
                }

                // Every pair needs an '=' and an integer after it. Without them, the indexing or
                // Convert.ToInt32 throws instead of returning null.
                string[] kvp = s.Trim().Split('=');
                lstResults.Add(new TestItem(kvp[0], 
                    Convert.ToInt32(kvp[1]), null));
            }

            // NoteList throws on unknown note names, so a bad note list raises an exception
            // instead of returning null.
            return new ChordTestItem(sLeft, lstResults, ki);
        }
    }
}
