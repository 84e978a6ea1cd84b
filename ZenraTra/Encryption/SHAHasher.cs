/*
 * Computes hexadecimal SHA-1 or SHA-2 digests of files through ShaHash and compares two files by
 * digest. A missing file or a hashing failure yields null instead of an exception.
 */
using System.IO;

namespace ZenraTra.Encryption
{
    public static class SHAHasher
    {
        public enum EHash
        {
            SHA1,
            SHA2
        }
        /// <summary>
        /// Returns null for a null path, a missing file or any exception raised while hashing.
        /// </summary>
        public static string HashFile(string sPath, EHash ehsh = EHash.SHA2)
        {
            string sHash = null;

            if (sPath == null)
                return null;
            if (!File.Exists(sPath))
                return null;

            try
            {
                sHash = ehsh == EHash.SHA2 ?
                    ShaHash.SHA2HashEncode(sPath, ShaHash.EncodeStyle.Hex) :
                    ShaHash.SHA1HashEncode(sPath, ShaHash.EncodeStyle.Hex);
            }
            catch
            {
                sHash = null;
            }

            return sHash;
        }
        /// <summary>
        /// Returns false whenever either digest is null.
        /// </summary>
        public static bool AreIdentical(string sPathFrom, string sPathTo, EHash ehsh = EHash.SHA2)
        {
            string sHashFrom = HashFile(sPathTo, EHash.SHA2);
            string sHashTo = HashFile(sPathFrom, EHash.SHA2);

            return sHashFrom != null && sHashTo != null && sHashTo == sHashFrom;
        }
    }
}
