/*
 * Exception type carrying only a message string, with no inner exception.
 */
using System;


namespace ZenraTra.Encryption
{
    public class AesException : Exception
    {
        public AesException(string smsg) : base(smsg)
        {
        }
    }
}
