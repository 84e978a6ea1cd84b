/*
 * Hashes the password's UTF-8 bytes with SHA-256 to make the AES key, then enciphers UTF-16 text
 * with a new random IV per call and returns base64 of the IV followed by the ciphertext.
 * DecipherString reverses this by splitting the leading IV from the decoded bytes, so both sides
 * need the same password and key size.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZenraTra.Encryption
{
    /// <summary>
    /// AES string cipher keyed by a password: the text is enciphered to base64, with its
    /// random initialization vector in front
    /// </summary>
    public class Aes
    {
        public enum KeySize { Bits256 = 256 }

        private readonly byte[] abKey;

        public Aes(KeySize ks, string sPassword)
        {
            if (string.IsNullOrEmpty(sPassword))
                throw new AesException("Aes: password required");
            using (SHA256 sha = SHA256.Create())
            {
                byte[] abHash = sha.ComputeHash(Encoding.UTF8.GetBytes(sPassword));
                // 256 bits gives 32 bytes, the full length of a SHA-256 hash, so the whole hash
                // becomes the key.
                abKey = new byte[(int)ks / 8];
                Array.Copy(abHash, abKey, abKey.Length);
            }
        }

        public string EncipherString(string sPlain)
        {
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = abKey;
                // A fresh IV makes the same text encipher differently on each call; DecipherString
                // reads it back from the front.
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    // The CryptoStream must be disposed before ms.ToArray so the final padded
                    // block is flushed into ms.
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // UTF-16 bytes, matching the decoding in DecipherString.
                        byte[] abPlain = Encoding.Unicode.GetBytes(sPlain);
                        cs.Write(abPlain, 0, abPlain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <exception cref="AesException">the text was not enciphered with this password</exception>
        public string DecipherString(string sCipher)
        {
            try
            {
                byte[] abCipher = Convert.FromBase64String(sCipher);
                using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
                {
                    aes.Key = abKey;
                    // The 128-bit AES block gives a 16-byte IV.
                    byte[] abIV = new byte[aes.BlockSize / 8];
                    Array.Copy(abCipher, abIV, abIV.Length);
                    aes.IV = abIV;
                    using (ICryptoTransform xform = aes.CreateDecryptor())
                    {
                        byte[] abPlain = xform.TransformFinalBlock(abCipher, abIV.Length, abCipher.Length - abIV.Length);
                        return Encoding.Unicode.GetString(abPlain);
                    }
                }
            }
            catch (Exception ex)
            {
                // Bad base64, input shorter than the IV or a wrong key all end here.
                throw new AesException("Aes: decipher failed: " + ex.Message);
            }
        }
    } // Aes
}
