namespace KeyMusic
{
    /// <summary>
    /// Enumeration of intervals, not to be 
    /// confused with notes.
    /// </summary>
    public enum EIntervals
    {
        Unison = 0,         // 0, Unison
        MinorSecond,
        Second,
        MinorThird,
        Third,
        Fourth,
        FlattedFifth,
        Fifth,
        SharpFifth,
        Sixth,
        FlattedSeventh,
        Seventh,
        Octave
    }

    // Chromatic note names
    //
    // Looks like C-Flat is ambiguous with a lot of scales, but
    // it's usually justifiable in context.

    // Note: enharmonic names map to the same value, for example E# and F
    // https://en.wikipedia.org/wiki/Note
    public enum EKeyNote
    {
        /// <summary>
        /// RomanBase equals A, so note values and ERoman values share the range 1 to 12.
        /// </summary>
        A = 1,  RomanBase=1,    // So make it easy to map into corresponding Roman numerals
        As = 2, Bb = 2, 
        B = 3, Cb = 3,
        C = 4, Cs = 5, Db = 5,
        D = 6, Ds = 7, Eb = 7,
        E = 8, Fb = 8,
        /// <summary>
        /// F is given as 9 like E#, so both names map to the same pitch.
        /// </summary>
        Es = 9, F = 9, Fs = 10, Gb = 10,
        G = 11, Gs = 12, Ab = 12, 
    }

    // relative pitch in scientific notation, should convert to an integer
    // https://newt.phys.unsw.edu.au/jw/notes.html
    // A4 := 440 Hz
    public enum EMidi 
    {     
        /// <summary>
        /// MIDI numbers; C0 = 12 and A4 = 69, which is 12 * 5 + 9.
        /// </summary>
        C0 = 12,
        A0 = 21,
        C4 = 60,
        MiddleC = EMidi.C4,
        A4 = 69,    // A440
    }
}
