namespace ChordEdit
{
    /// <summary>
    /// A chord rendered with another chord's frame, or with none: the chord as written (Key), the
    /// frame that stood in for it (null for none) and how often that happened.
    /// </summary>
    public class FrameSubsitution
    {
        public string Key { get; private set; }
        public FrameID Frame { get; private set; }
        public int Count { get; set; }

        public FrameSubsitution(string sKey, FrameID frame)
        {
            Key = sKey;
            Frame = frame;
            Count = 0;
        }
    }
}
