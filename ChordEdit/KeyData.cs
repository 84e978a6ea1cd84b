/*
 * Describes a musical key from an ENoteKey value: its KeyInfo, display name, and whether it is
 * special, chromatic or sharped. Keys with a pitch look up KeyInfo by their note value. Unknown
 * and Roman have no pitch, so they keep null Info, take the enum's name and get the Special type.
 */
using KeyMusic;

namespace ChordEdit
{
    public class KeyData
    {
        public KeyInfo Info { get; private set; }

        public ENoteKey NoteKey { get; private set; }
        public EKeyType KeyType { get; private set; }

        public string Name { get; private set; }

        public KeyData(ENoteKey ek)
        {
            Info = null;
            NoteKey = ek;
            switch (ek)
            {
                case ENoteKey.Unknown: // no pitch, so no key info
                case ENoteKey.Roman: // no pitch, so no key info
                    break; // do nothing, no key name
                default:
                    // The enum's integer value is used as the note number, and the Note's Value is
                    // the key into the root key-info table.
                    Note n = new Note((int)ek);
                    Info = Scales.DictKeyInfoRoot[n.Value];
                    break;
            }
            if (Info != null)
            {
                Name = Info.Name;
                // Relies on EKeyType's numeric values matching the comment: IsSharped selects 2,
                // otherwise 1.
                var iNameType = Info.IsSharped ? 2 : 1; // 0 = special, 1 = chromatic, 2 = sharped name
                KeyType = (EKeyType)iNameType;
            }
            else
            {
                Name = ek.ToString();
                KeyType = EKeyType.Special;
            }
        }

        public ENoteKey Key
        {
            get { return NoteKey; }
        }

        public string SharpedName
        {
            get
            {
                // Special keys have no note to look up, so their plain name is returned.
                if (KeyType == EKeyType.Special) return Name;

                string sName = Scales.DictNoteSharp[(int)NoteKey];
                return sName;
            }
        }

        public bool Chromatic
        {
            get { return KeyType == EKeyType.Chromatic; }
        }

        public bool Special
        {
            get { return KeyType == EKeyType.Special; }
        }

        public bool Sharped
        {
            get { return KeyType == EKeyType.Chromatic; }
        }

        public bool UseSharpedNoteNames
        {
            get { return KeyType == EKeyType.Chromatic; }
        }
    }
}
