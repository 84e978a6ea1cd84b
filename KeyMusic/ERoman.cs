using System.Linq;

namespace KeyMusic
{
    /// <summary>
    /// Exposing a representation of Roman numerals allows us to define
    /// something independent of how it's eventually drawn, in plain text, with a
    /// Greek font, or ASCII.  The separates our analysis engine from the
    /// UI implementation of something as simple as a row of "I"s.
    /// 
    /// However ridiculous this seems for 12 digits, it gets us the flexibility
    /// we'll need to do more before we're through.  
    /// 
    /// </summary>
    public enum ERoman    // use modulus 12 on Midi numbers 
    {
        /// <summary>
        /// The values are semitones above the tonic plus one, from 1 to 12, matching EKeyNote
        /// numbering.
        /// </summary>
        I=1, Is=2, IIb=2, II=3, IIs=4, IIIb=4, III=5, IV=6, IVs=7, Vb=7, V=8, Vs=9, VIb=9, VI=10, VIs=11, VIIb=11, VII=12,
        /// <summary>
        /// Compound numerals wrap around modulo 12, so IX has the same value as II.
        /// </summary>
        VIII = 1, IXb=2, IX=3, IXs=4, X=5, XI=6, XIs=7, XII=8, XIIIb=9, XIII=10
    }
}
