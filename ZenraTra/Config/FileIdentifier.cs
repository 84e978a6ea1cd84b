using ZenraTra.General;

using System;
using System.Xml.Serialization;

// ===============================================================================================================
// ZenraTra.Config namespace
// ---------------------------------------------------------------------------------------------------------------
// Contains files for:
// - Objects which configure all the input so they are in one place rather than being spread throughout the program,
//   and methods for resetting themselves or creating samples
// - Defining and saving XML configuration or similar settings
// ===============================================================================================================
namespace ZenraTra.Config {
    /// <summary>
    /// Object to assist in providing lists of identified files to GUI to populate OpenFileDialog and SaveFileDialog
    /// </summary>
    public class FileIdentifier : System.Collections.Generic.IEnumerable<FileIdentifier.Extension> {
        // ----------------------------------------------------------------------------------
        // Types of files to be processed
        //  - Both File.Extension and FileExtensions
        // ----------------------------------------------------------------------------------
        /// <summary>
        /// Extension identifies all file extensions
        /// </summary>
        public class Extension {
            /// <summary>Mode specifies if the file is to be loaded (Input), written (Output) or both</summary>
            public enum EMode {
                // EMode = mode of the file: Input: Load only, grey out in output; Output: Save only, do not appear in open; Both: can read and write
                /// <summary>File can be loaded</summary>
                Input = 0x1,
                /// <summary>File can be saved</summary>
                Output = 0x2,
                /// <summary>File can be loaded and saved</summary>
                Both = Input | Output
            }

            /// <summary>Store specifies the format for storing to the file</summary>
            public enum EStore {
                // EStore = the storage format for input/output
                /// <summary>Unknown has only the limited use required by FileIdentifier.ExtensionSet</summary>
                Unknown = 0, // for ExtensionSet use only
                /// <summary>Standard is a naked char stored file format</summary>
                Standard = 1,
                /// <summary>XML is an XML file format</summary>
                XML = 2,
                /// <summary>Compressed is an GZip XML file format</summary>
                Compressed = 3
            }

            /// <summary>File extension, it can be any except empty</summary>
            public string Text { get; private set; }   // file extension, must start with '.' and be more than that

            /// <summary>Check the file extension to open a file dialog</summary>
            public EMode Mode { get; private set; }

            /// <summary>Tells the storing mechanism how to store the file</summary>
            public EStore Store { get; private set; }  // the store format used for the files

            /// <summary>User level description of the file extension/type</summary>
            public string Description { get; private set; }    // optional description

            /// <summary>Indicates if this is the default file extension</summary>
            public bool IsDefault { get; private set; }    // true if this is the default file extension: only one for each TEXT

            /// <summary>Constructor overrides all</summary>
            /// <param name="md">Mode to open or save the file</param>
            /// <param name="str">EStore: the method to be used for loading and saving the file</param>
            /// <param name="sText">File extension</param>
            /// <param name="sDescription">optional description</param>
            /// <param name="bDefault"><c>true</c> if this is the default extension</param>
            /// <exception cref="System.ApplicationException"><paramref name="sText"/> is invalid</exception>
            public Extension(EMode md, EStore str, string sText, string sDescription, bool bDefault = false)
            {
                Mode = md;
                Store = str;

                // Accepts only a leading dot followed by at least one more character, so "." alone
                // and "txt" without the dot are rejected; null and empty fail the same way.
                if (string.IsNullOrEmpty(sText) || (sText.Length < 2) || (sText[0] != '.')) throw new ApplicationException("FileIdentifier.Extension: invalid extension");
                // Lower-cased once here so that ExtensionSet keys and Find lookups agree; ".TXT"
                // and ".txt" end up as the same key.
                Text = sText.ToLower(); // must be lower case for later comparison and storing in a dictionary

                // An empty or null description is replaced by one built from the lower-cased text,
                // for example ".mid" gives "Extension .mid".
                if (string.IsNullOrEmpty(sDescription)) sDescription = string.Format("Extension {0}", Text);
                Description = sDescription;

                IsDefault = bDefault;
            } // Constructor

            /// <summary>Comparison despite the global/file setting: same case insensitive comparison as done in ExtensionSet.Find</summary>
            /// <param name="sText"><c>string</c> to compare</param>
            /// <returns><c>true</c> insensitive match</returns>
            public bool Compare(string sText)
            {
                // Case-insensitive, so this matches whether or not the caller lower-cased the
                // argument; a null argument simply does not match.
                return (string.Compare(sText, Text, true) == 0);
            } // Compare

            /// <summary>Returns the extension to be used as a filter in an OpenFileDialog or SaveFileDialog filter</summary>
            /// <returns>The string to be used in the Filter property</returns>
            public override string ToString()
            {
                // Produces one description/pattern pair for a dialog Filter, for example "Midi
                // (*.mid)|*.mid"; Filter joins several pairs with a further '|'.
                return string.Format("{0} (*{1})|*{1}", Description, Text);
            } // ToString

        } // File.Extension

        // ----------------------------------------------------------------------------------
        // Extension has no simple comparer
        // Files tend to be implied case sensitive
        // So we make it insensitive, and compare to lower case only
        // ----------------------------------------------------------------------------------
        /// <summary>
        /// ExtensionSet extends dictionary keyed by the file extension, selecting the file string against each extension
        /// </summary>
        public class ExtensionSet : System.Collections.Generic.Dictionary<string, Extension> {
            /// <summary>Elementary interface for adding an already existing file extension</summary>
            /// <param name="ext"><c>FileIdentifier.Extension</c> to add</param>
            public void Add(Extension ext) {
                // The indexer replaces any entry with the same lower-cased text instead of
                // throwing as Dictionary.Add would, so the last one added wins.
                this[ext.Text] = ext; // overrides any existing
            } // Add

            /// <summary>Add a new extension to the list</summary>
            /// <param name="md">Mode of the file type to be loaded/stored</param>
            /// <param name="str">Format of the file to be loaded/stored</param>
            /// <param name="sText">text of the extension, must start with a '.'</param>
            /// <param name="sDescription">Description of the file type</param>
            public void Add(Extension.EMode md, Extension.EStore str, string sText, string sDescription)
            {
                // Always adds a non-default extension, because the constructor's default flag is
                // left false here.
                Add(new Extension(md, str, sText, sDescription));
            } // Add

            /// <summary>Find the required extension for a given file path: allows input of a file path</summary>
            /// <param name="md">Mode of the file (not used for the lookup)</param>
            /// <param name="sText">Extension or file path. If file path, will extract the extension</param>
            /// <returns>The extension information: null if not found</returns>
            public Extension Find(Extension.EMode md, string sText) {
                // Null or empty input has no extension to look up.
                if (string.IsNullOrEmpty(sText)) return null;

                // Input that does not start with a dot is treated as a path, so "song.MID" yields
                // ".MID"; a path without an extension yields an empty string.
                if (sText[0] != '.') sText = System.IO.Path.GetExtension(sText);
                // A path with no extension (or null from GetExtension) ends the lookup here rather
                // than indexing an empty string.
                if (string.IsNullOrEmpty(sText) || sText[0] != '.') return null; // since established has a '.' in it or not possible

                Extension ext;
                // Keys were stored lower-case, so the probe must be lower-cased too, otherwise
                // ".MID" would miss ".mid".
                if (!TryGetValue(sText.ToLower(), out ext)) return null; // can't find whole extension

                return ext;
            } // Find

            /// <summary>Obtain the default extension of the format: perhaps should be the first in the list with the default set</summary>
            /// <param name="efmt">an <c>EStore</c> so we can match standard or XML for instance: <c>Unknown</c> = accept any</param>
            /// <returns>The first default extension found (more than one can be default): <c>null</c> if none can be found</returns>
            public Extension GetDefault(Extension.EStore efmt = Extension.EStore.Unknown)
            {
                // Stays null when no default matches the requested store.
                Extension xt = null;
                foreach (Extension ext in Values) {
                    // Unknown acts as a wildcard for the store; any other value must match
                    // exactly.
                    if (ext.IsDefault && ((efmt == Extension.EStore.Unknown) || (efmt == ext.Store))) {
                        xt = ext;
                        // Several entries may be default; which one comes first follows the
                        // dictionary's enumeration order, not any priority.
                        break; // exit on first default
                    } // if default
                } // foreach

                return xt;
            } // GetDefault
        } // FileIdentifier.ExtensionSet

        // ----------------------------------------------------------------------------------
        // Details below here
        //  - class 
        //  - local variables + property, presenting immutable Extensions
        //  - constructor from an enumeration of Extension
        //  - default constructor
        //  - filter extension to build and OpenFileDialog/SaveFileDialog filter from a file type
        //  - Add extra file extension
        //  - Find file extension
        //  - GetEnumerator
        // ----------------------------------------------------------------------------------
        /// <summary>Property holds all the extensions (types) of file supported: we rely on this information to present to the user, also for reference files</summary>
        public ExtensionSet Extensions { get; private set; }

        /// <summary>Constructor</summary>
        public FileIdentifier() {
            Extensions = new ExtensionSet();
        } // constructor

        /// <summary>Construct from an Enumerator</summary>
        /// <param name="enumExt">An Enumerator, often an <c>FileIdentifier</c></param>
        public FileIdentifier(System.Collections.Generic.IEnumerable<Extension> enumExt)
            : this() {
            // Goes through ExtensionSet.Add, so a later extension with the same text replaces an
            // earlier one.
            foreach (Extension ext in enumExt) {
                Extensions.Add(ext);
            }
        } // constructor

        /// <summary>Generate a file open dialog filter: list off all file types that comply with the load/save</summary>
        /// <param name="md">mode of the dialog: file->open: <c>EMode.Input</c>; file->save: <c>EMode.Output</c>; other: per option</param>
        /// <returns>The filter string</returns>
        public string Filter(Extension.EMode md) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (Extension ext in Extensions.Values) {
                // The flag test lets Both (Input|Output) show in open and save dialogs alike,
                // while an Input-only entry is left out of a save filter.
                if ((ext.Mode & md) == 0) continue;

                // Separator only between pairs; an empty set yields an empty filter string.
                if (sb.Length > 0) sb.Append('|');
                sb.Append(ext.ToString());
            }
            return sb.ToString();
        } // Filter

        /// <summary>Add an extension to those identified</summary>
        /// <param name="ext">The file extension to add</param>
        public void Add(Extension ext) {
            Extensions.Add(ext);
        } // Add

        /// <summary>Find the required extension for a given file path: allows input of a file path</summary>
        /// <param name="md">Mode of the file (not used for the lookup)</param>
        /// <param name="sText">Extension or file path. If file path, will extract the extension</param>
        /// <returns>The extension information: null if not found</returns>
        public Extension Find(Extension.EMode md, string sText) {
            return Extensions.Find(md, sText);
        } // Find

        /// <summary>Satisfy the Enumerator: to allow for instance 'foreach (FileIdentifier.Extension ext in fi)'</summary>
        /// <returns>Enumerator</returns>
        System.Collections.Generic.IEnumerator<Extension> System.Collections.Generic.IEnumerable<Extension>.GetEnumerator() {
            return getEnumerator();
        } // GetEnumerator

        /// <summary>Satisfy the Enumerator: to allow for instance 'foreach (FileIdentifier.Extension ext in fi)'</summary>
        /// <returns>Enumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return getEnumerator();
        } // GetEnumerator

        /// <summary>Local helper to implement the Enumerators</summary>
        /// <returns>Enumerator</returns>
        System.Collections.Generic.IEnumerator<Extension> getEnumerator() {
            // Deferred iteration over the live dictionary, so changing Extensions while
            // enumerating will throw.
            foreach (Extension ext in this.Extensions.Values) {
                yield return ext;
            }
        } // getEnumerator
    } // FileIdentifier
}
