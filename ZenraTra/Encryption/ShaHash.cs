/*
 * Converts byte arrays to strings and back in several styles: three-digit decimal, uppercase hex,
 * Base64 (encoding only), and UTF-8 or UTF-16 text. It also hashes data, covering SHA-512 of a
 * string's UTF-16 bytes, SHA-1 or SHA-256 of a file's raw contents, and SHA-256 of a string's
 * UTF-8 bytes. Every hash except SHA-512 is formatted through ByteArrayToString in the caller's
 * chosen style, while SHA-512 always comes out as hex.
 */
namespace ZenraTra.Encryption
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Security.Cryptography;
    using System.IO;


    #region ShaHash general utiltiies
    public class ShaHash
    {
        /// <summary>
        /// The two enums give the same style names different numbers (Dig is 2 here and 0 in
        /// EncodeStyle), so casting one to the other changes the meaning.
        /// </summary>
        public enum DecodeStyle { Unicode = 0, UTF8 = 1, Dig = 2, Hex = 3, Base64 = 4 }
        public enum EncodeStyle { Dig = 0, Hex = 1, Base64 = 2, Unicode = 3, UTF8 = 4 }


        public static string ByteArrayToString(byte[] arrInput, EncodeStyle encode)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);

            switch (encode)
            {
                case EncodeStyle.Dig:
                case EncodeStyle.Hex:
                    for (i = 0; i < arrInput.Length; i++)
                    {
                        switch (encode)
                        {
                            // Dig writes each byte as three decimal digits (7 becomes "007", 200
                            // becomes "200"), so n bytes give 3n characters. Hex writes two
                            // uppercase digits per byte (10 becomes "0A").
                            case EncodeStyle.Dig: sOutput.Append(arrInput[i].ToString("D3")); break;
                            case EncodeStyle.Hex: sOutput.Append(arrInput[i].ToString("X2")); break;
                        }
                    }
                    break;
                case EncodeStyle.Base64:
                    sOutput.Append(Convert.ToBase64String(arrInput));
                    break;

                // These styles read the bytes as text rather than formatting them. Arbitrary bytes
                // such as a digest can contain invalid sequences, which the decoder replaces, so
                // the string may not convert back to the same bytes.
                case EncodeStyle.Unicode:
                    sOutput.Append(Encoding.Unicode.GetString(arrInput, 0, arrInput.Length));
                    break;
                case EncodeStyle.UTF8:
                    sOutput.Append(Encoding.UTF8.GetString(arrInput, 0, arrInput.Length));
                    break;

                default:
                    throw new System.ApplicationException("ByteArrayToString: invalid encoding style");
            }

            return sOutput.ToString();
        }

        /// <summary>
        /// Reverses ByteArrayToString for Hex, Dig, UTF8 and Unicode; any other style, Base64
        /// included, falls to the default branch and throws.
        /// </summary>
        public static byte[] StringToByteArray(string s, DecodeStyle decode)
        {
            byte[] arrBytes = null;
            int iLen, i;
            byte b;

            switch (decode)
            {
                case DecodeStyle.Hex:
                    // For example, "0AFF" has length 4 and gives two bytes {10, 255}, while "0AF"
                    // throws before anything is allocated. Base-16 parsing accepts lower-case
                    // digits too.
                    iLen = s.Length / 2;
                    if (iLen * 2 != s.Length)
                    {
                        throw new System.ApplicationException("StringToByteArray: string input not mod 2 length");
                    }
                    arrBytes = new byte[iLen];
                    for (i = 0; i < s.Length; i += 2)
                    {
                        b = System.Convert.ToByte(s.Substring(i, 2), 16);
                        arrBytes[i / 2] = b;
                    }
                    break;

                case DecodeStyle.Dig:
                    // For example, "007255" gives {7, 255}. A group above 255, such as "300",
                    // makes Convert.ToByte throw an OverflowException.
                    iLen = s.Length / 3;
                    if (iLen * 3 != s.Length)
                    {
                        throw new System.ApplicationException("StringToByteArray: string input not mod 3 length");
                    }
                    arrBytes = new byte[iLen];
                    for (i = 0; i < s.Length; i += 3)
                    {
                        b = System.Convert.ToByte(s.Substring(i, 3), 10);
                        arrBytes[i / 3] = b;
                    }

                    break;

                case DecodeStyle.UTF8:
                    arrBytes = Encoding.UTF8.GetBytes(s);
                    break;

                case DecodeStyle.Unicode:
                    arrBytes = Encoding.Unicode.GetBytes(s);
                    break;

                default:
                    throw new System.ApplicationException("StringToByteArray: decode style not supported");

            }
            return arrBytes;
        }

        public static string SHA512HashStringToHex(string s)
        {
            // Uses UTF-16 little-endian bytes, so the same text gives a different digest than
            // SHA2HashEncodeString, which hashes UTF-8. The 64-byte digest becomes 128 uppercase
            // hex characters.
            byte[] bytes = ShaHash.StringToByteArray(s, ShaHash.DecodeStyle.Unicode);
            string sResult = null;
            using (var sha512 = new SHA512Managed())
            {
                byte[] bytesSigned = sha512.ComputeHash(bytes);
                sResult = ShaHash.ByteArrayToString(bytesSigned, ShaHash.EncodeStyle.Hex);
            }
            return sResult;
        }

        public static string SHA1HashEncode(string filePath, ShaHash.EncodeStyle encode)
        {
            // Hashes the file's raw bytes through the reader's underlying stream. Nothing has been
            // read through the reader yet, so hashing starts at byte 0 and includes any byte order
            // mark. The 20-byte digest is 40 characters in Hex and 60 in Dig.
            SHA1 sha1Hasher = new SHA1CryptoServiceProvider();               // Create an instance of the SHA1 hashing class
            byte[] data = new byte[60];
            string sOut = "";
            using (StreamReader rdr = new StreamReader(filePath))
            {
                data = sha1Hasher.ComputeHash(rdr.BaseStream);               // Hash the file
                sOut = ByteArrayToString(data, encode);                   // Convert the byte array using the requested encoding
            }
            return sOut;
        }
        // Compute SHA256 hash (of the content of the file)
        public static string SHA2HashEncode(string sFilePath, ShaHash.EncodeStyle encode)
        {
            string sOut = null;
            using (SHA256 sha2Hasher = SHA256.Create())
            {
                // Opened read-only, so the file only has to be readable. The 32-byte SHA-256
                // digest is 64 characters in Hex.
                FileStream fs = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);
                fs.Position = 0;
                byte[] data = sha2Hasher.ComputeHash(fs);
                sOut = ByteArrayToString(data, encode);              // Convert the byte array using the requested encoding
                fs.Close();
                fs.Dispose();
            }
            return sOut;
        }

        public static string SHA2HashEncodeString(string sData, ShaHash.EncodeStyle encode)
        {
            string sOut = null;
            // Null and empty input both become the empty string, so they produce the same digest
            // instead of throwing.
            if (string.IsNullOrEmpty(sData)) sData = String.Empty;
            using (SHA256 sha2Hasher = SHA256.Create())
            {
                // The string is hashed as UTF-8 bytes through a memory stream, with the position
                // set to the start so every byte is read.
                using (MemoryStream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(sData)))
                {
                    stream.Position = 0;
                    byte[] data = sha2Hasher.ComputeHash(stream);
                    sOut = ByteArrayToString(data, encode);              // Convert the byte array using the requested encoding
                }
            }
            return sOut;
        }
    }
    #endregion
}
