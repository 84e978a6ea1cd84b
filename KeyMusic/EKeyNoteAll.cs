using System.Linq;

namespace KeyMusic
{
    /// <summary>
    /// Also including Es and Bs semantically to make
    /// it easier to generate these for transpositions, not expecting
    /// to use them very much.
    /// 
    /// These are mapped to strings like "A#", "E#"
    /// 
    /// These enum values are not to be used for any comparison.  Their representation
    /// as a string is for use in dictionaries, maps and other forms to do with:
    /// 
    /// 1. UI (display) - look up the value keyed to the sort of target display size in user elements
    /// 2. Translation - from storage, for example configuration storage or save files.
    /// </summary>
    public enum EKeyNoteAll
    {
        /// <summary>
        /// The values start at 1000 so they cannot be mistaken for EKeyNote's values 1 to 12.
        /// </summary>
        A = 1000,
        As,
        Bb,
        B,
        Cb,
        /// <summary>
        /// Every name here must give a different string after 's' becomes '#', because Scales
        /// builds a reverse dictionary from them.
        /// </summary>
        Bs,
        C,
        Cs,
        Db,
        D,
        Ds,
        Eb,
        E,
        Fb,
        Es,
        F,
        Fs,
        Gb,
        G,
        Gs,
        Ab,
    }
}
