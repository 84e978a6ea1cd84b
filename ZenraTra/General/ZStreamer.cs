/*
 * Writes an object of type T to a file as XML and reads it back, optionally through SharpZipLib
 * deflate compression. Load inflates only when told to, so a file must be loaded with the
 * compression flag it was saved with.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ZenraTra.General
{
    /// <summary>
    /// XML serialization of a document to and from a file, plain or deflate-compressed
    /// </summary>
    /// <typeparam name="T">document type, XML serializable</typeparam>
    public static class ZStreamer<T>
    {
        public static T Load(string sfn, bool bCompressed)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (Stream strm = new FileStream(sfn, FileMode.Open, FileAccess.Read))
            {
                if (!bCompressed)
                    return (T)ser.Deserialize(strm);
                using (InflaterInputStream zsin = new InflaterInputStream(strm))
                {
                    return (T)ser.Deserialize(zsin);
                }
            }
        }

        public static void Save(T t, string sfn, bool bCompressed)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            // FileMode.Create empties any existing file of that name before writing.
            using (Stream strm = new FileStream(sfn, FileMode.Create))
            {
                if (!bCompressed)
                {
                    ser.Serialize(strm, t);
                    return;
                }
                // Leaving this using block finishes the deflate stream, writing its last
                // compressed bytes before the file itself closes.
                using (DeflaterOutputStream zsout = new DeflaterOutputStream(strm))
                {
                    ser.Serialize(zsout, t);
                }
            }
        }
    } // ZStreamer
}
