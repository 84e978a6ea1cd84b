/*
 * Wraps a password and a chosen scheme, and turns strings into ciphertext and back by sending each
 * call to RijndaelStream (compressed or not), a 256-bit Aes, or a pass-through. Automatic encrypts
 * the same way as RijndaelCompressed. When decrypting, Automatic tries each concrete scheme in
 * turn and takes the first non-empty result that starts with the optional hint. It then stores
 * that scheme in the instance's eType, so later Encrypt and Decrypt calls on the same object use
 * it directly. Static helpers convert an EType to its name and back.
 */
namespace ZenraTra.Encryption
{
    using System;
    using ZenraTra;

    #region Encryptor exception

    /// <summary>
    /// Raised here only by the Encryptor constructor, when the password is null or shorter than
    /// four characters.
    /// </summary>
    public class EncryptorException : Exception
    {
        public EncryptorException(string smsg) : base(smsg) { }
        public EncryptorException(string smsg, Exception exInner) : base(smsg, exInner)
        {
        }
    }
    #endregion
    #region Encryptor class
    public class Encryptor
    {
        /// <summary>
        /// Automatic encrypts as RijndaelCompressed, but on decryption it probes every concrete
        /// scheme; None returns the input unchanged in both directions.
        /// </summary>
        public enum EType { Automatic=0, RijndaelCompressed=1, Rijndael=2, AES=3, None=4 }
        /// <summary>
        /// This field is not fixed after construction: a successful Automatic decrypt overwrites it
        /// with the scheme that worked.
        /// </summary>
        protected EType eType = EType.Automatic;
        protected string sPassword = null;

        public Encryptor(EType eType, string sPassword)
        {
            // For example, "abc" is rejected; the Password setter does not repeat this check.
            if ((null == sPassword) || (sPassword.Length < 4))
                throw new EncryptorException("password required for Encryptor ctor");
            this.eType = eType;
            this.sPassword = sPassword;
        }

        public EType Type { get { return this.eType; } }
        public string Password { get { return this.sPassword; } set { this.sPassword = value; } }

        public string Encrypt(string sClear)
        {
            string sReturn = null;
            switch (Type)
            {
                // Automatic shares the compressed Rijndael path, so its output is matched by the
                // first scheme DecryptAutomatic tries.
                case EType.Automatic:
                case EType.RijndaelCompressed:
                    sReturn = RijndaelStream.Encrypt(sClear, sPassword, true);
                    break;
                case EType.Rijndael:
                    sReturn = RijndaelStream.Encrypt(sClear, sPassword, false);
                    break;
                case EType.AES:
                    // Encrypt and both decrypt paths build Aes with the same fixed 256-bit key
                    // size, so the two sides agree.
                    Aes aes = new Aes(Aes.KeySize.Bits256, sPassword);
                    sReturn = aes.EncipherString(sClear);
                    break;
                case EType.None:
                    sReturn = sClear;
                    break;
            }

            return sReturn;
        }

        public string Decrypt(string sCipher)
        {
            return Decrypt(sCipher, null);
        }

        /// <summary>
        /// sHint is used only in Automatic mode; the other modes ignore it.
        /// </summary>
        public string Decrypt(string sCipher, string sHint)
        {
            string sReturn = null;
            switch (Type)
            {
                case EType.Automatic:
                    // Because this.eType is the out target, a successful probe switches this
                    // instance to that scheme for all later calls. If every probe fails, it stays
                    // Automatic and null is returned.
                    sReturn = DecryptAutomatic(sCipher, sHint, out this.eType);
                    break;

                case EType.Rijndael:
                    sReturn = RijndaelStream.Decrypt(sCipher, sPassword, false);
                    break;
                case EType.RijndaelCompressed:
                    sReturn = RijndaelStream.Decrypt(sCipher, this.sPassword, true);
                    break;
                case EType.AES:
                    Aes aes = new Aes(Aes.KeySize.Bits256, this.sPassword);
                    sReturn = aes.DecipherString(sCipher);
                    break;
                case EType.None:
                    sReturn = sCipher;
                    break;
            }

            return sReturn;
        }

        #region doautodecrypt
        /// <summary>
        /// Runs the three concrete decryptions in a fixed order and stops at the first one that
        /// passes the checks. A scheme that throws, returns null or empty text, or fails the hint
        /// test counts as a miss.
        /// </summary>
        string DecryptAutomatic(string sCipher, string sHint, out EType etOut)
        {
            etOut = EType.Automatic;
            // Order decides ties: if a ciphertext happened to decrypt cleanly under two schemes,
            // the earlier one in this array is reported.
            EType[] arType = {
                                EType.RijndaelCompressed, 
                                    EType.Rijndael,
                                    EType.AES
                            };
            string sDecrypted = null;
            foreach (EType e in arType)
            {
                try
                {
                    sDecrypted = Decrypt(sCipher, sHint, this.sPassword, e);
                    if (null != sDecrypted)
                    {
                        // The hint test is a case-insensitive prefix match. For example, hint
                        // "<xml" accepts "<XML version=..." but rejects "{...}".
                        if (sDecrypted.Length == 0)
                            sDecrypted = null;
                        else
                            if ((null != sHint) && (0 != String.Compare(sHint, 0, sDecrypted, 0, sHint.Length, true)))
                                sDecrypted = null;
                    }
                }
                catch
                {
                    // An exception from the wrong scheme is treated like a miss, so the loop moves
                    // on to the next one.
                    sDecrypted = null;
                }
                if (null != sDecrypted)
                {
                    etOut = e;
                    break;
                }
            }

            return sDecrypted;
        }

        /// <summary>
        /// Handles only the concrete schemes; Automatic and None throw, but DecryptAutomatic never
        /// passes them.
        /// </summary>
        static string Decrypt(string sCipher, string sHint, string sPassword, EType eType)
        {
            string sReturn = null;
            switch (eType)
            {
                case EType.Rijndael:
                    sReturn = RijndaelStream.Decrypt(sCipher, sPassword, false);
                    break;
                case EType.RijndaelCompressed:
                    sReturn = RijndaelStream.Decrypt(sCipher, sPassword, true);
                    break;
                case EType.AES:
                    Aes aes = new Aes(Aes.KeySize.Bits256, sPassword);
                    sReturn = aes.DecipherString(sCipher);
                    break;
                case EType.Automatic:
                case EType.None:
                default:
                    throw new System.ApplicationException("Encryptor: unknown decryption method");
            }

            return sReturn;   
        }
        #endregion
        #region typeconversion
        public static string StringFromType(EType eType)
        {
            return eType.ToString();
        }
        /// <summary>
        /// Matches case-insensitively against each enum name, so "aes" gives AES; null or unknown
        /// text falls back to Automatic. StringFromType output always round-trips through this
        /// method.
        /// </summary>
        public static EType TypeFromString(string sType)
        {
            EType[] arType = 
                    {
                        EType.Automatic,
                        EType.RijndaelCompressed, 
                        EType.Rijndael, 
                        EType.AES, 
                        EType.None
                    };
            EType eReturn = EType.Automatic;

            foreach (EType et in arType)
            {
                string sTest = et.ToString();
                if (String.Compare(sType, sTest, true) == 0)
                {
                    eReturn = et; break;
                }
            }
            return eReturn;
        }
        #endregion
    }
    #endregion
}
