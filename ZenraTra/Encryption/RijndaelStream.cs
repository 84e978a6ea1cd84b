/*
 * Password-based AES (Rijndael with 128-bit blocks and PKCS7 padding) encryption with optional
 * deflate compression, offered both as a Stream wrapper and as one-shot byte and string helpers.
 * Every path derives the key and IV the same way: GetSalt builds a salt from the password, and
 * GetTransform feeds both to PBKDF2 and creates the cipher transform. Encryption compresses first
 * and then encrypts, and decryption decrypts and then inflates, so the compress flag must match on
 * both sides. The string helpers add UTF-16 encoding and Base64 on top of the byte helpers, and
 * ProcessFiles copies a file through a RijndaelStream one byte at a time.
 */
using System;

using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ZenraTra.Encryption
{
    /// <summary>
    /// AES/Rijndael Exception class
    /// </summary>
    public class RijndaelException : Exception
    {
        public RijndaelException(string smsg) : base(smsg) { }
        /// <summary>
        /// Encrypt and Decrypt use this overload to keep the original failure as InnerException.
        /// </summary>
        public RijndaelException(string smsg, Exception exInner) : base(smsg, exInner) { }
    }

    /// <summary>
    /// AES/Rijndael stream class. A cryptographic stream supporting password encryption
    /// and decryption, built on the .NET FX Stream class.  When data read from the stream,
    /// the data is decrypted. When data is written to the stream, it implements encryption.
    /// </summary>
    public class RijndaelStream : Stream
    {
        /// <summary>
        /// Each call creates a fresh cipher object, and the block size and mode stay at the
        /// RijndaelManaged defaults; GetTransform supplies the key and IV later. With PKCS7
        /// padding, the ciphertext is the plaintext rounded up to the next multiple of 16 bytes,
        /// and an exact multiple gains a full block: 32 bytes encrypt to 48.
        /// </summary>
        private static RijndaelManaged GetBaseStream()
        {
            RijndaelManaged rm = new RijndaelManaged();
            rm.Padding = PaddingMode.PKCS7;
            
            return rm;
        }
        private RijndaelManaged rijndaelCipher = null;
        private ICryptoTransform cxform = null;
        private bool bCompress = false;
        private string sPassword = null;
        private bool bEncrypt = false;
        private CryptoStream cryptoStream = null;
        private MemoryStream mstrm = null;
        private InflaterInputStream zsin = null;
        private DeflaterOutputStream zsout = null;
        /// <summary>
        /// strmSource is the caller's stream. strmBase is the stream that every Stream override
        /// forwards to: the ciphertext MemoryStream when encrypting, or the CryptoStream or
        /// inflater when decrypting.
        /// </summary>
        private Stream strmSource = null;
        private Stream strmBase = null;

        /// <summary>
        /// In encrypt mode all the work happens here: the whole source is read, optionally
        /// compressed, encrypted and held in memory, so reading this stream then yields ciphertext
        /// from its start. In decrypt mode only the read chain is built, and decryption happens
        /// lazily as bytes are read.
        /// </summary>
        public RijndaelStream(Stream stream, bool bEncrypt, string sPassword, bool bCompress)
        {
            // first get the RijndaelManaged base stream
            rijndaelCipher = RijndaelStream.GetBaseStream();

            // set internal variables
            this.strmSource = stream;
            this.bEncrypt = bEncrypt;
            this.bCompress = bCompress;
            this.sPassword = sPassword;

            // The transform must exist before either Prepare method runs, because both wrap it in
            // a CryptoStream.
            this.cxform = GetTransform(this.rijndaelCipher, sPassword, this.bEncrypt);

            if (bEncrypt)
            {
                // build the encryption stream
                PrepareEncryptionStream();
            }
            else
            {
                // build the decryption stream
                PrepareDecryptionStream();
            }
        }
        /// <summary>
        /// Chains the source into a CryptoStream and, optionally, an inflater, so each read pulls
        /// ciphertext, decrypts it and then decompresses it, which reverses the order used by
        /// PrepareEncryptionStream.
        /// </summary>
        private void PrepareDecryptionStream()
        {
            strmBase = cryptoStream = new CryptoStream(strmSource, cxform, CryptoStreamMode.Read);

            // unzip the stream, if required
            if (bCompress)
            {
                // build the uncompress stream
                zsin = new InflaterInputStream(cryptoStream);
                strmBase = zsin;
            }
        }
        /// <summary>
        /// Reads the source to its end right away. With compression, a deflated copy is built in a
        /// temporary MemoryStream, and that copy is what gets encrypted. FlushFinalBlock writes the
        /// padded last block into mstrm, and mstrm is then rewound so that reads start at the first
        /// ciphertext byte.
        /// </summary>
        private void PrepareEncryptionStream()
        {
            strmBase = mstrm = new MemoryStream();
            Stream strmInput = strmSource;
            MemoryStream mstrmTemp = null;
            if (bCompress)
            {
                mstrmTemp = new MemoryStream();
                // build the compression stream and write to memory stream temp
                zsout = new DeflaterOutputStream(mstrmTemp);
                ZTempStream.PourStream(strmSource, zsout, false);
                // Finish writes the remaining deflate data without closing mstrmTemp, which is
                // rewound and read next.
                zsout.Finish();

                // now the input stream from memory is the compressed file
                // that will then be encrypted
                mstrmTemp.Seek(0, SeekOrigin.Begin);
                strmInput = mstrmTemp;
            }
            // create crypto stream pumping into the memory stream mstrm
            cryptoStream = new CryptoStream(mstrm, cxform, CryptoStreamMode.Write);
            // pour the source stream into the memory stream through the crypto stream
            ZTempStream.PourStream(strmInput, cryptoStream, false);
            // now complete the encryption
            cryptoStream.FlushFinalBlock();
            if (mstrmTemp != null)
            {
                mstrmTemp.Dispose();
                mstrmTemp = null;
            }
            // now create the output stream
            mstrm.Seek(0, SeekOrigin.Begin);
            // the output stream is an encrypted memory stream,
            //memory stream created above

        }
        /// <summary>
        /// The null check on cxform makes repeated calls do nothing. After disposal strmBase is
        /// null, so any further Stream member call throws NullReferenceException. Disposing the
        /// CryptoStream also closes the stream it wraps, which in decrypt mode is the caller's
        /// source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (cxform == null)
                return;

            cxform.Dispose();
            cxform = null;
            this.strmSource = this.strmBase = null;

            if (rijndaelCipher != null)
                rijndaelCipher.Clear();
            if (cryptoStream != null)
                cryptoStream.Dispose();
            if (mstrm != null)
                mstrm.Dispose();
            if (zsin != null)
                zsin.Dispose();
            if (zsout != null)
                zsout.Dispose();

            base.Dispose(disposing);
        }
        //Stream methods and properties, passed on to the base stream
        #region Stream methods and properties
        public override bool CanRead
        {
            get { return strmBase.CanRead; }
        }
        public override bool CanSeek
        {
            // Seeking works only in encrypt mode, where strmBase is a MemoryStream.
            get { return strmBase.CanSeek; }
        }
        public override bool CanWrite
        {
            get { return strmBase.CanWrite; ; }
        }
        public override void Flush()
        {
            strmBase.Flush();
        }
        public override long Length
        {
            // In encrypt mode this is the total ciphertext size: 48 bytes for 32 bytes of
            // uncompressed plaintext.
            get { return strmBase.Length; }
        }
        public override long Position
        {
            get
            {
                return strmBase.Position;
            }
            set
            {
                strmBase.Position = value;
            }
        }
        public override int ReadByte()
        {
            // Returns -1 at the end of the data, and ProcessFiles relies on that value to stop.
            return strmBase.ReadByte();
        }
        public override void WriteByte(byte  value)
        {
            strmBase.WriteByte(value);
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            return strmBase.Read(buffer,offset,count);
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            return strmBase.Seek(offset, origin);
        }
        public override void SetLength(long value)
        {
            strmBase.SetLength(value);
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            strmBase.Write(buffer, offset, count);
        }

        #endregion Stream methods and properties
        /// <summary>
        /// Encrypt/compress string using AES/Rijndael with KISS password support
        /// </summary>
        public static string Encrypt(string sPlaintext, string sPassword, bool bCompress)
        {
            string sCyphertext = null;
            try
            {
                // Any failure, including a null plaintext or password, surfaces as a
                // RijndaelException that holds the original exception as InnerException.
                sCyphertext = EncryptOnce(sPlaintext,sPassword, bCompress);

            }
            catch (Exception ex)
            {
                throw new RijndaelException("AES/Rijndael Encryption failed", ex);
            }

            return sCyphertext;
        }
        /// <summary>
        /// Decrypt/uncompress string using AES/Rijndael with KISS password support
        /// </summary>
        public static string Decrypt(string sCiphertext, string sPassword, bool bCompress)
        {
            string sPlainText = null;
            try
            {
                // Failures from the byte-level DecryptOnce arrive already wrapped in a
                // RijndaelException, while a malformed Base64 string arrives as a FormatException
                // inner exception.
                sPlainText = DecryptOnce(sCiphertext, sPassword, bCompress);
            }
            catch (Exception ex)
            {
                throw new RijndaelException("AES/Rijndael Decryption failed", ex);
            }

            return sPlainText;
        }
        /// <summary>
        /// Decrypts the whole ciphertext array in memory and then optionally inflates it. Any
        /// exception, such as the CryptographicException a wrong password usually causes during
        /// padding removal, is rethrown as a RijndaelException whose message embeds the original
        /// text, with no inner exception.
        /// </summary>
        public static byte[] DecryptOnce(byte[] abCypher, string password, bool bCompress)
        {
            byte[] abPlaintext = null;
            try
            {
                #region decrypt

                RijndaelManaged rijndael = GetBaseStream();
                ICryptoTransform xform = RijndaelStream.GetTransform(rijndael, password, false);

                MemoryStream mstrmCipher = new MemoryStream(abCypher);
                CryptoStream cryptoStream = new CryptoStream(mstrmCipher, xform, CryptoStreamMode.Read);

                // Since at this point we don't know what the size of decrypted data
                // will be, allocate the buffer long enough to hold ciphertext;
                // plaintext is never longer than ciphertext.

                Byte[] deciphertext = new Byte[abCypher.Length];
                // Start decrypting.
                int iRead = 0;
                int iChunk;
                // Read may return fewer bytes than requested, so the loop continues until the
                // buffer is full or Read returns 0. iRead ends as the plaintext length, for
                // example 32 for a 48-byte ciphertext, because the padding is stripped.
                while (iRead < deciphertext.Length &&
                       (iChunk = cryptoStream.Read(deciphertext, iRead, deciphertext.Length - iRead)) > 0)
                {
                    iRead += iChunk;
                }

                #endregion decrypt
                // The plaintext is already in deciphertext, so the cipher and the streams are
                // released before decompression.
                rijndael.Clear();
                mstrmCipher.Close();
                mstrmCipher.Dispose();

                cryptoStream.Close();
                cryptoStream.Dispose();

                // now decompress the string if need be                

                if (bCompress)
                {
                    MemoryStream msin = new MemoryStream();
                    msin.Write(deciphertext, 0, deciphertext.Length);
                    msin.Seek(0, SeekOrigin.Begin);

                    InflaterInputStream zsin = new InflaterInputStream(msin);
                    MemoryStream strmUncompressed = new MemoryStream();
                    ZTempStream.PourStream(zsin, strmUncompressed, true);

                    // now decompress the string now in the temp memory stream
                    deciphertext = strmUncompressed.ToArray();
                    // iRead is set to the decompressed length so that the trim step below keeps
                    // the whole array.
                    iRead = deciphertext.Length;
                }
                // Without compression the buffer is sized to the ciphertext, so padding leaves
                // unused bytes: 48 are allocated, 32 are filled, and those 32 are copied into an
                // exact-size array.
                if (iRead == deciphertext.Length)
                {
                    abPlaintext = deciphertext;
                }
                else
                {

                    abPlaintext = new Byte[iRead];
                    for(int i=0; i< iRead; i++)
                    {
                        abPlaintext[i] = deciphertext[i];
                    }
                }

            }
            catch (Exception ex)
            {
                throw new RijndaelException("[" + ex.ToString() + " : " + ex.Message + "]  Data corrupt");
            }

            return abPlaintext;
        }
        /// <summary>
        /// Encrypt byte array and return the encrypted bytes
        /// </summary>
        /// <param name="abPlain">data to encrypt</param>
        public static byte[] EncryptOnce(byte[] abPlain, string password, bool bCompress)
        {
            // create the base stream
            MemoryStream mstrmBase = new MemoryStream();
            // Compression happens entirely in memory before any byte reaches the CryptoStream, so
            // the cipher sees only the deflated form; DecryptOnce reverses this order.
            RijndaelManaged rijndael = GetBaseStream();

            ICryptoTransform xform = RijndaelStream.GetTransform(rijndael, password, true);

            CryptoStream cryptoStream = new CryptoStream(mstrmBase, xform, CryptoStreamMode.Write);
            MemoryStream msout;
            DeflaterOutputStream zsout;


            if (bCompress)
            {
                msout = new MemoryStream();
                zsout = new DeflaterOutputStream(msout);
                zsout.Write(abPlain, 0, abPlain.Length);
                // Finish completes the deflate data so that msout.ToArray returns a complete
                // compressed block.
                zsout.Finish();

                byte[] block = msout.ToArray();
                cryptoStream.Write(block, 0, block.Length);

                // now clean up compression stuff
                zsout.Close(); zsout.Dispose();
                msout.Close(); msout.Dispose();
            }
            else // not compress
            {
                cryptoStream.Write(abPlain, 0, abPlain.Length);
            }

            // FlushFinalBlock pads and writes the last block. Without it, that block would never
            // reach mstrmBase and the output could not be decrypted.
            cryptoStream.FlushFinalBlock();

            // Move encrypted data from memory to byte array
            byte[] abCipherOut = mstrmBase.ToArray();

            // close out both streams
            mstrmBase.Close(); mstrmBase.Dispose();
            
            cryptoStream.Close(); cryptoStream.Dispose();
            
            // cleanup crypto stuff
            xform.Dispose();
            rijndael.Clear();

            return abCipherOut;
        }
        /// <summary>
        /// Encoding.Unicode uses two bytes per character, so "abc" becomes 6 bytes, one 16-byte
        /// cipher block without compression, and 24 Base64 characters. Decryption must decode with
        /// the same encoding.
        /// </summary>
        protected static string EncryptOnce(string plaintext, string password, bool bCompress)
        {
            // first Unicode encode the plaintext
            byte[] abPlain = Encoding.Unicode.GetBytes(plaintext);
            // now get the encrypted array
            byte[] abCyphertext = EncryptOnce(abPlain,password,bCompress);
            // base encode the string and return it
            return Convert.ToBase64String(abCyphertext);
        }
        /// <summary>
        /// Reverses EncryptOnce: Base64 to bytes, then decryption, then UTF-16 decoding. The
        /// compress flag must match the one used to encrypt.
        /// </summary>
        protected static string DecryptOnce(string ciphertext, string password, bool bCompress)
        {
            byte[] abCypher = Convert.FromBase64String(ciphertext);
            byte[] abPlain = DecryptOnce(abCypher, password, bCompress);
            return Encoding.Unicode.GetString(abPlain,0,abPlain.Length);
        }
        
        /// <summary>
        /// Builds an 8-byte salt by adding the low byte of each of the first eight password
        /// characters to the starting values, wrapping modulo 256 in the default unchecked context.
        /// For "ab", 'a' (97) and 'b' (98) give 97 and 99 in the first two positions, and the other
        /// six stay unchanged. An empty password leaves the starting values, and a null password
        /// throws when it is enumerated.
        /// </summary>
        private static byte[] GetSalt(string sPassword)
        {
            byte[] abKISSSalt = { 0, 1, 2, 3, 4, 5, 6, 7 };
            int ins = 0;
            foreach (char ch in sPassword)
            {
                byte b = (byte)(ch & 0xff);
                abKISSSalt[ins++] += b;
                if (ins >= abKISSSalt.Length)
                    break;
            }            
            return abKISSSalt;
        }
        /// <summary>
        /// Runs PBKDF2 (Rfc2898DeriveBytes with its default iteration count) over the password and
        /// salt, taking the first 32 bytes as the AES-256 key and the next 16 as the IV. The same
        /// password therefore always gives the same key and IV, so changing GetSalt, the byte
        /// counts or their order makes existing ciphertext undecryptable.
        /// </summary>
        protected static ICryptoTransform GetTransform(RijndaelManaged rm, string sPassword, bool bEncrypt)
        {
            byte[] salt = GetSalt(sPassword);
            Rfc2898DeriveBytes rf = new Rfc2898DeriveBytes(sPassword, salt);
            byte[] key = rf.GetBytes(32);
            byte[] iv = rf.GetBytes(16);
            ICryptoTransform xform = bEncrypt ? rm.CreateEncryptor(key, iv) : rm.CreateDecryptor(key, iv);

            return xform;
        }
        /// <summary>
        /// Opens the source for reading and creates or truncates the target before streaming
        /// through the FileStream overload. The using blocks close both files even if processing
        /// throws.
        /// </summary>
        public static void ProcessFiles(string sfnSource, string sfnTarget, string sPassword, bool bCompress, bool bEncrypt)
        {
            using (FileStream fstrFrom = new FileStream(sfnSource, FileMode.Open, FileAccess.Read))
            {
                using (FileStream fstrTo = new FileStream(sfnTarget, FileMode.Create))
                {
                    ProcessFiles(fstrFrom, fstrTo, sPassword, bCompress, bEncrypt);
                    fstrTo.Flush();
                    fstrTo.Close();
                    fstrFrom.Close();
                }
            }
        }
        /// <summary>
        /// Only encryption requires a password here. In encrypt mode the RijndaelStream has already
        /// read all of fstrIn in its constructor, so this loop only copies the in-memory ciphertext
        /// and stops when ReadByte returns -1.
        /// </summary>
        public static void ProcessFiles(FileStream fstrIn, FileStream fstrOut, string sPassword, bool bCompress, bool bEncrypt)
        {
            if (bEncrypt && string.IsNullOrEmpty(sPassword))
                throw new ApplicationException("RijndaelStream: attempt to encrypt without password");
            using (RijndaelStream rdlst = new RijndaelStream(fstrIn, bEncrypt, sPassword, bCompress))
            {
                while (rdlst.CanRead)
                {
                    int iByte = rdlst.ReadByte();
                    if (iByte < 0 || iByte > 255)
                    {
                        break;
                    }
                    fstrOut.WriteByte((byte)iByte);
                }
                
            }
        }
    }
}
