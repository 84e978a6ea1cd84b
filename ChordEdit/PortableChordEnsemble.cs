/*
 * Stores lists of note names and chord-type names, with a timestamp and file name, as an XML file.
 * Load and Save each run the serializer under the invariant culture and report failure through
 * sMsg instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using System.Threading;
using System.Globalization;

namespace ChordEdit
{
    public class PortableChordEnsemble
    {
        public DateTime TimeStamp { get; set; }
        public List<string> AllNotes { get; set; }
        public List<string> AllChordTypes { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// The serializer needs this parameterless constructor. FileName is only a default value
        /// here, since Load and Save take the path as an argument.
        /// </summary>
        public PortableChordEnsemble()
        {
            AllNotes = new List<string>();
            AllChordTypes = new List<string>();
            TimeStamp = DateTime.Now;
            FileName = "ChordEnsemble.xml";
        }

        public static PortableChordEnsemble Load(string sfn, out string sMsg)
        {
            sMsg = null;
            // Values such as TimeStamp are read under the invariant culture, so a file saved under
            // one regional setting still loads under another. The caller's culture is restored in
            // the finally block.
            CultureInfo ciSave = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            PortableChordEnsemble pse = null;
            try
            {
                using (TextReader reader = new StreamReader(sfn))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PortableChordEnsemble));
                    pse = (PortableChordEnsemble)serializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or malformed XML, returns null with the
                // exception message.
                sMsg = ex.Message;
                pse = null;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = ciSave;
            }
            return pse;
        }

        public bool Save(string sfn, out string sMsg)
        {
            sMsg = null;
            CultureInfo ciSave = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            // TimeStamp changes before writing, so it is updated even if the save then fails.
            TimeStamp = DateTime.Now;
            try
            {
                // An existing file is deleted first, so a failure after this point can leave no
                // file at all.
                if (File.Exists(sfn))
                    File.Delete(sfn);

                using (TextWriter writer = new StreamWriter(sfn))
                {
                    XmlSerializer serializer = new XmlSerializer(this.GetType());
                    serializer.Serialize(writer, this);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = ciSave;
            }
            // Success means no exception set sMsg.
            return sMsg == null;
        }
    }
}
