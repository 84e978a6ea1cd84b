namespace ZenraTra.Encryption
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Security.Cryptography;

    #region MD5Hash routines
    public static class MD5Hash
    {
        /// <summary>
        /// Hashes the UTF-8 bytes of the input and returns 32 lowercase hex characters.
        /// </summary>
        public static string Get(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            StringBuilder sb = new StringBuilder();
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sb.ToString();
        }

        public static bool Verify(MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = null;
            hashOfInput = Get(md5Hash, input);

            // Create a StringComparer an comare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // The comparison ignores case, so a hash stored in uppercase hex still verifies.
            return 0 == comparer.Compare(hashOfInput, hash);
        }

        /// <summary>
        /// Creates and disposes its own MD5 instance on each call; the overloads taking an MD5 let
        /// a caller reuse one.
        /// </summary>
        public static string Get(string input)
        {
            string hashOfInput = null;
            // Create a new instance of the MD5CryptoServiceProvider object.
            using (MD5 md5Hash = MD5.Create())
            {
                // Hash the input.
                hashOfInput = Get(md5Hash, input);
            }
            return hashOfInput;
        }

        /// <summary>
        /// Verify with a fresh MD5 instance, disposed after the check.
        /// </summary>
        public static bool Verify(string input, string hash)
        {
            bool fResult = false;
            // Create a new instance of the MD5CryptoServiceProvider object.
            using (MD5 md5Hash = MD5.Create())
            {
                fResult = Verify(md5Hash, input, hash);
            }
            return fResult;
        }
    }

    #endregion
}
