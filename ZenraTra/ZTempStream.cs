using System;
using System.IO;

namespace ZenraTra
{
    /// <summary>
    /// Stream helpers
    /// </summary>
    public static class ZTempStream
    {
        /// <summary>
        /// Copies what is left of one stream into another
        /// </summary>
        /// <param name="strmFrom">stream read to its end</param>
        /// <param name="strmTo">stream written</param>
        /// <param name="bClose">true to close both streams when done</param>
        public static void PourStream(Stream strmFrom, Stream strmTo, bool bClose)
        {
            strmFrom.CopyTo(strmTo);
            strmTo.Flush();
            if (bClose)
            {
                strmFrom.Close();
                strmTo.Close();
            }
        }
    } // ZTempStream
}
