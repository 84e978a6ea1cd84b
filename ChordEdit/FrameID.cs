using System;
using System.IO;
using System.Linq;

namespace ChordEdit
{
    /// <summary>
    /// A chord frame image, named by its file. The file name is the chord name with its variant,
    /// e.g. "Am7!barE.png" for chord "Am7" and variant "barE". A '/' (not allowed in file names)
    /// is written as '_', so "C/G" is kept in "C_G.png".
    /// </summary>
    public class FrameID
    {
        private const char chSlashInFile = '_';
        /// <summary>Characters no file name may hold on any system the frames folder may be on.</summary>
        private static readonly char[] achInvalid = Path.GetInvalidFileNameChars().Union("\\/:*?\"<>|").ToArray();

        public static string VariantSeparatorAsString
        {
            get { return LexicalHelpers.Token(ECharToken.VariantMark).ToString(); }
        }

        #region Properties
        /// <summary>the full path of the image file</summary>
        public string PathFileName { get; private set; }
        /// <summary>the image file name, without folder</summary>
        public string FileName { get; private set; }
        /// <summary>the chord name with its variant, as written in lyrics ("Am7!barE")</summary>
        public string NameWithVariant { get; private set; }
        /// <summary>the chord name without its variant ("Am7")</summary>
        public string Root { get; private set; }
        /// <summary>the variant text, null when there is none ("barE")</summary>
        public string Variant { get; private set; }
        /// <summary>the chord name after its root note ("m7"); null when the root note is unknown</summary>
        public string MusicalChord { get; private set; }
        /// <summary>the key of this frame in the FrameDictionary</summary>
        public string Key { get { return NameWithVariant; } }
        /// <summary>position of this frame's image in the owner's image list; negative when none</summary>
        public int ImageIndex { get; set; }
        #endregion

        public FrameID(string sPathImage)
        {
            PathFileName = sPathImage;
            FileName = Path.GetFileName(sPathImage);
            NameWithVariant = DecodeChordFileName(Path.GetFileNameWithoutExtension(sPathImage));
            string sRoot, sVariant;
            ReplaceableGroup.SplitVariant(NameWithVariant, out sRoot, out sVariant);
            Root = sRoot;
            Variant = sVariant;
            string sNote, sMusical;
            if (ReplaceableGroup.SplitChordParts(Root, out sNote, out sMusical) != ENoteKey.Unknown)
                MusicalChord = sMusical;
            ImageIndex = -1;
        }

        /// <summary>
        /// The file name for a chord name with its variant; null when the name can't make a file
        /// name.
        /// </summary>
        public static string EncodeChordFileName(string sChord)
        {
            if (string.IsNullOrWhiteSpace(sChord))
                return null;
            string sName = sChord.Trim().Replace('/', chSlashInFile);
            if (sName.IndexOfAny(achInvalid) >= 0)
                return null;
            return sName + Configurator.FrameImageExtension;
        }

        /// <summary>
        /// True for a frame image file (path or file name) whose name is a chord name, with at most
        /// one variant.
        /// </summary>
        public static bool VerifyChordFileName(string sPathImage)
        {
            if (string.IsNullOrWhiteSpace(sPathImage))
                return false;
            if (!string.Equals(Path.GetExtension(sPathImage), Configurator.FrameImageExtension, StringComparison.OrdinalIgnoreCase))
                return false;
            string sName = DecodeChordFileName(Path.GetFileNameWithoutExtension(sPathImage));
            string sRoot, sVariant;
            return !string.IsNullOrWhiteSpace(sName) && ReplaceableGroup.SplitVariant(sName, out sRoot, out sVariant);
        }

        private static string DecodeChordFileName(string sName)
        {
            return sName.Replace(chSlashInFile, '/');
        }

        /// <summary>The file name as it may stand in a URI, e.g. "F#m.png" gives "F%23m.png".</summary>
        public string UriSafeName()
        {
            return Uri.EscapeDataString(FileName);
        }
    }
}
