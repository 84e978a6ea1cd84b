using System;

using Microsoft.Win32;

namespace ZenraTra.General
{
    /// <summary>
    /// Document types for shell registration, and look-ups of the programs registered in the classes root
    /// </summary>
    public static class RegHandler
    {
        /// <summary>
        /// What the shell needs to register a document type
        /// </summary>
        public class DocType
        {
            /// <summary>File extension, with its dot: ".chl"</summary>
            public string Extension { get; private set; }
            /// <summary>Programmatic identifier the extension points to</summary>
            public string ProgId { get; private set; }
            /// <summary>Description the shell shows for the type</summary>
            public string Description { get; private set; }
            /// <summary>Index of the icon in <see cref="IconPath"/></summary>
            public int IconIndex { get; private set; }
            /// <summary>Icon file, relative to the program folder</summary>
            public string IconPath { get; private set; }

            public DocType(string sExtension, string sProgId, string sDescription, int iIconIndex, string sIconPath)
            {
                Extension = sExtension;
                ProgId = sProgId;
                Description = sDescription;
                IconIndex = iIconIndex;
                IconPath = sIconPath;
            }
        } // DocType

        /// <summary>
        /// True if some program is registered to open files of the extension: its class has an open
        /// command, or the extension lists programs to open it with
        /// </summary>
        public static bool OpenWithAvailable(string sExtension)
        {
            using (RegistryKey keyExt = Registry.ClassesRoot.OpenSubKey(sExtension))
            {
                if (keyExt == null)
                    return false;
                string sProgId = keyExt.GetValue(null) as string;
                if (!string.IsNullOrEmpty(sProgId))
                {
                    using (RegistryKey keyCmd = Registry.ClassesRoot.OpenSubKey(sProgId + @"\shell\open\command"))
                    {
                        if (keyCmd != null)
                            return true;
                    }
                }
                using (RegistryKey keyWith = keyExt.OpenSubKey("OpenWithProgids"))
                {
                    return keyWith != null && keyWith.ValueCount > 0;
                }
            }
        }
    } // RegHandler
}
