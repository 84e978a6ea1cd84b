using System;

using System.Linq;
using System.IO;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

using ZenraTra.General;

namespace ZenraTra.Encryption
{
    /// <summary>
    /// V11.12: renamed from ZipEncryptHandler
    /// </summary>
    public static class ZipEncrypter
    {
        /// <summary>
        /// file extension options: one is special extension
        /// </summary>
        [Flags]
        public enum EOptions
        {
            /// <summary>
            /// Flags values are None 0, Encrypted 1, Zipped 2 and ZippedEncrypted 3, which equals
            /// Encrypted | Zipped.
            /// </summary>
            None,
            Encrypted,
            Zipped,
            ZippedEncrypted       // added in V14.11
        }
        public static readonly string EncryptedExtension = ".zenc";
        public static readonly string ZippedExtension = ".zpenc";
        public static readonly string ZippedEncryptedExtension = ".zpzenc";   // added in V14.11

        /// <summary>
        /// Return special extension for specified copy options
        /// </summary>
        /// <returns>null if none specified, or no special options</returns>
        public static string SpecialExtension(EOptions fopt)
        {
            if (fopt == EOptions.None) return null;
            else if (fopt == EOptions.Encrypted) return EncryptedExtension;
            else if (fopt == EOptions.Zipped) return ZippedExtension;
            else if (fopt == EOptions.ZippedEncrypted) return ZippedEncryptedExtension;
            // Reached for any value outside 0 to 3.
            throw new ApplicationException("SpecialExtension: unknown options combination");
        }
        /// <summary>
        /// Returns options specified by special extension
        /// </summary>
        public static EOptions ExtensionOptions(string sFileName)
        {
            // Only the last extension counts and case is ignored, so "a.TXT.ZPZENC" gives
            // ZippedEncrypted. A null name throws.
            string sExtension = Path.GetExtension(sFileName.ToLower());
            EOptions eop = EOptions.None;
            if (sExtension == EncryptedExtension) eop = EOptions.Encrypted;
            else if (sExtension == ZippedExtension) eop = EOptions.Zipped;
            else if (sExtension == ZippedEncryptedExtension) eop = EOptions.ZippedEncrypted;
            return eop;
        }
        /// <summary>
        /// Returns true if the file has a special extension
        /// </summary>
        public static bool HasSpecialExtension(string sFileName)
        {
            return ExtensionOptions(sFileName) != EOptions.None;
        }
        /// <summary>
        /// Returns true if special extension has encryption
        /// </summary>
        public static bool IsEncrypted(string sFileName)
        {
            // Bit test, true for Encrypted 1 and ZippedEncrypted 3.
            return ((ExtensionOptions(sFileName) & EOptions.Encrypted) == EOptions.Encrypted);
        }
        /// <summary>
        /// Returns true if special extension has zipped compression
        /// </summary>
        public static bool IsZipped(string sFileName)
        {
            // Bit test, true for Zipped 2 and ZippedEncrypted 3.
            return ((ExtensionOptions(sFileName) & EOptions.Zipped) == EOptions.Zipped);
        }
        /// <summary>
        /// Returns true if special extension has zipped compression and encryption
        /// </summary>
        public static bool IsZippedEncrypted(string sFileName)
        {
            // Needs both bits, so it is true only for ZippedEncrypted.
            return ((ExtensionOptions(sFileName) & EOptions.ZippedEncrypted) == EOptions.ZippedEncrypted);
        }
        /// <summary>
        /// Returns path/filename with special extension removed. If no special extension to
        /// begin with, returns input string.
        /// </summary>
        public static string RemoveSpecialExtension(string sPathFileName)
        {
            // Strips one extension only: "dir\a.txt.zenc" becomes "dir\a.txt".
            if (ExtensionOptions(sPathFileName) == EOptions.None) return sPathFileName;

            string sPath = Path.GetDirectoryName(sPathFileName);
            string sStrip = Path.GetFileNameWithoutExtension(sPathFileName);

            return Path.Combine(sPath, sStrip);
        }
        /// <summary>
        /// Add special extension to specified file. returns unmodified filename if no
        /// special add extension is required.
        /// </summary>
        public static string AddSpecialExtension(string sPathFileName, EOptions fopt)
        {
            // ensure we're not adding an extra def if one (or some other
            // special extension) is already on the file
            // remember: this routine can also be used for extension change

            string sFileStrip = RemoveSpecialExtension(sPathFileName);

            // An existing special extension is replaced, not stacked. "a.txt.zenc" with Zipped
            // gives "a.txt.zpenc", and with None gives "a.txt".
            string sExt = SpecialExtension(fopt);

            if (sExt == null) return sFileStrip;

            return string.Format("{0}{1}", sFileStrip, sExt);
        }
        /// <summary>
        /// Uncompresses source file (already presumed compressed)
        /// </summary>
        private static void ExpandFromZipFile(string sfnSource, string sfnTarget)
        {
            FileStream fstrFrom = new FileStream(sfnSource, FileMode.Open, FileAccess.Read);
            FileStream fstrTo = new FileStream(sfnTarget, FileMode.Create);
            // InflaterInputStream reads the zlib-framed data DeflaterOutputStream writes, so this
            // reverses CompressToZipFile. Disposing it also closes fstrFrom as stream owner.
            using (InflaterInputStream zSIn = new InflaterInputStream(fstrFrom))
            {
                while (zSIn.CanRead)
                {
                    int iByte = zSIn.ReadByte();
                    if (iByte < 0 || iByte > 255) 
                    {
                        break;
                    }
                    fstrTo.WriteByte((byte)iByte);
                }
            }
            fstrTo.Flush();
            fstrTo.Close();
            fstrFrom.Close();
        }

        /// <summary>
        /// Compresses source file to target file
        /// </summary>
        private static void CompressToZipFile(string sfnSource, string sfnTarget)
        {
            FileStream fstrFrom = new FileStream(sfnSource, FileMode.Open, FileAccess.Read);
            FileStream fstrTo = new FileStream(sfnTarget, FileMode.Create);
            // Disposing the deflater finishes the compressed data and, as stream owner by default,
            // closes fstrTo.
            using (DeflaterOutputStream zSOut = new DeflaterOutputStream(fstrTo))
            {
                while (fstrFrom.CanRead)
                {
                    int iByte = fstrFrom.ReadByte();
                    if (iByte < 0 || iByte > 255)
                    {
                        break;
                    }
                    zSOut.WriteByte((byte)iByte);
                }
            }
            fstrFrom.Flush();
            fstrFrom.Close();
        }
        /// <summary>
        /// Sets the encrypted option when a password is given, and clears it otherwise.
        /// </summary>
        /// <param name="sPassword">if given, the password used for encryption</param>
        public static EOptions ToggleEncryption(EOptions eopt, string sPassword = null)
        {
            //a little hack: the password is presumed given if only the encrypted flag
            // is set. this is saving then to require the encrypted flag to be set at all times
            // the password is given.  this routine allows legacy code to work (where encryption
            // flag did not exist before) and allows new code to work.

            if (!string.IsNullOrEmpty(sPassword)) eopt |= EOptions.Encrypted;  // add encrypt if pw given
            else eopt = (eopt | EOptions.Encrypted) ^ EOptions.Encrypted; // unset encrypt if no pw (strips or ignores it)

            // Clearing forces the bit on, then XORs it off. ZippedEncrypted 3 becomes Zipped 2,
            // and Zipped 2 stays 2. With a password, Zipped 2 becomes ZippedEncrypted 3.
            return eopt;
        }
        public static void ZipEncryptFile(EOptions eopt, bool bAddSpecialExtension, string sPathFile, string sResultFile = null, string sPassword = null)
        {
            if (string.IsNullOrEmpty(sPathFile)) throw new ArgumentNullException("sPathFile");

            if (!File.Exists(sPathFile)) throw new ApplicationException("ZipEncryptHandler: input file does not exist");

            if (string.IsNullOrEmpty(sResultFile)) sResultFile = sPathFile; //overwrite on null result file


            // Runs before the extension is chosen, so the extension reflects whether encryption
            // really happens. Encrypted survives only with a non-empty password, which
            // ProcessFiles requires.
            eopt = ToggleEncryption(eopt, sPassword);

            // update target file to contain the special extension now ensured to be there
            if (bAddSpecialExtension) sResultFile = AddSpecialExtension(sResultFile, eopt);

            // insure the file specs are NOT the same, otherwise the following
            // logic will destroy the input file...
            sPathFile = System.IO.Path.GetFullPath(sPathFile);
            sResultFile = System.IO.Path.GetFullPath(sResultFile);
            // Both paths are made absolute and compared case-insensitively after the extension
            // change. With no result file and no extension added, source equals target and this
            // throws.
            if (string.Compare(sPathFile, sResultFile, true) == 0)
                throw new ApplicationException("ZipEncryptHandler: file source and target are the same");

            //just delete because we want to be sure the result file attributes are set correctly
            if (File.Exists(sResultFile))
                File.Delete(sResultFile);

            // apply requested cryptography/compression modes
            
            switch (eopt)
            {
                case EOptions.None:  // no cryptograhy, no compression
                    File.Copy(sPathFile, sResultFile);
                    break;

                case EOptions.Encrypted:
                case EOptions.ZippedEncrypted:
                    // The Zipped bit is set only for ZippedEncrypted, so that case compresses
                    // before encrypting.
                    RijndaelStream.ProcessFiles(sPathFile, sResultFile, sPassword, (eopt & EOptions.Zipped) == EOptions.Zipped, true);
                    break;

                case EOptions.Zipped:
                    CompressToZipFile(sPathFile, sResultFile);
                    break;

                default:
                    throw new ApplicationException("ZipEncryptHandler: unknown copy options during copy");
            }
            // match source/target file creation timestamps
            DateTime dt = FileUtilities.MostRecentModification(sPathFile);

            // Delete and FileMode.Create make a new target file, so its creation time is set only
            // after it is fully written.
            File.SetCreationTime(sResultFile, dt);
        }
        public static void UnzipUnencryptFile(EOptions eopt, bool bRemoveSpecialExtension, string sPathFile, string sResultFile=null, string sPassword=null)
        {
            if (string.IsNullOrEmpty(sPathFile)) throw new ArgumentNullException("sPathFile");
            
            if (!File.Exists(sPathFile)) throw new ApplicationException("ZipEncryptHandler: input file does not exist");

            if (string.IsNullOrEmpty(sResultFile)) sResultFile = sPathFile; //overwrite on null result file

            // eopt comes from the caller, not from the file's extension. Without a password,
            // Encrypted is dropped, leaving None or Zipped.
            eopt = ToggleEncryption(eopt, sPassword);

            // remove the special extension from the target file
            if (bRemoveSpecialExtension) sResultFile = ZipEncrypter.RemoveSpecialExtension(sResultFile);

            // insure the file specs are NOT the same, otherwise the following
            // logic will destroy the input file...
            sPathFile = System.IO.Path.GetFullPath(sPathFile);
            sResultFile = System.IO.Path.GetFullPath(sResultFile);
            // Same rule as on encryption: a result path equal to the source ignoring case is
            // refused before anything is deleted.
            if (string.Compare(sPathFile, sResultFile, true) == 0)
                throw new ApplicationException("ZipEncryptHandler: file source and target are the same");

            if (File.Exists(sResultFile))
                File.Delete(sResultFile);

            // apply requested cryptography/compression modes

            switch (eopt)
            {
                case EOptions.None:  // no cryptograhy, no compression
                    File.Copy(sPathFile, sResultFile);
                    break;

                case EOptions.Encrypted:
                case EOptions.ZippedEncrypted:  //V14.11 added this
                    if (string.IsNullOrEmpty(sPassword)) throw new ApplicationException("ZipEncryptHandler: missing password");
                    // Decrypts first, then inflates when the Zipped bit is set, reversing
                    // ZipEncryptFile.
                    RijndaelStream.ProcessFiles(sPathFile, sResultFile, sPassword, (eopt & EOptions.Zipped) == EOptions.Zipped, false);
                    break;

                case EOptions.Zipped:
                    ExpandFromZipFile(sPathFile, sResultFile);
                    break;

                default:
                    throw new ApplicationException("ZipEncryptHandler: unknown copy options during copy");
            }
            // match source/target file creation timestamps
            DateTime dt = FileUtilities.MostRecentModification(sPathFile);

            File.SetCreationTime(sResultFile, dt);
        }
    }
}
