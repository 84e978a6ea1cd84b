using System.Collections.Generic;

namespace ChordEdit
{
    /// <summary>
    /// Frame substitutions of one or more renders, keyed by the chord as written.
    /// </summary>
    public class SubstitutionDictionary : Dictionary<string, FrameSubsitution>
    {
        /// <summary>Counts one more use of frame for the chord sKey.</summary>
        public void Record(string sKey, FrameID frame)
        {
            FrameSubsitution fs;
            if (!TryGetValue(sKey, out fs))
            {
                fs = new FrameSubsitution(sKey, frame);
                Add(sKey, fs);
            }
            fs.Count++;
        }
    }
}
