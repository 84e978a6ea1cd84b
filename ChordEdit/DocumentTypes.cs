/*
 * Maps the editor's document kinds to registration entries, file-dialog filters and extensions.
 * Plain text (".chl") and XML (".chlx") are the named kinds, and any other value is treated as
 * plain text. DefaultType controls which extension SetDefaultExtension applies and which filter
 * FilterAll lists first.
 */
using System;
using System.Text;
using System.IO;
using ZenraTra.General;

namespace ChordEdit
{
    #region DocumentTypes
    public static class DocumentTypes
    {
        /// <summary>
        /// One registration entry per file kind, holding its extension, identifier, description and
        /// icon path. The same array backs both RegistrationTypes and ApplicationTypes.
        /// </summary>
        private static RegHandler.DocType[] aDocTypes =
            {	new RegHandler.DocType(".chl", @"ChordEdit.ChordLyricsFile", "Lyrics and Chords", 0, @"Images\ChordDoc.ico"),
            new RegHandler.DocType(".chlx", @"ChordEdit.ChordLyricsFileXML", "Lyrics and Chords (XML)", 0, @"Images\ChordDocX.ico")
        };
        public static RegHandler.DocType[] RegistrationTypes { get { return aDocTypes; } }

        public static EDocumentType DefaultType { get; set; }

        static DocumentTypes()
        {
            // The default stays plain text unless a caller assigns DefaultType.
            DefaultType = EDocumentType.Text;
        }

        public static ZenraTra.Forms.DocumentApplication ApplicationTypes()
        {
            return new ZenraTra.Forms.DocumentApplication(aDocTypes);
        }

        /// <summary>
        /// Returns a "description|pattern" pair in the format file dialogs expect. Any value other
        /// than XML, including unknown enum values, gets the text filter.
        /// </summary>
        static public string Filter(EDocumentType etyp)
        {
            string sfltr = null;
            switch (etyp)
            {
                case EDocumentType.XML:
                    sfltr = "XML Lyrics files (*.chlx)|*.chlx";
                    break;
                case EDocumentType.Text:
                default:
                    sfltr = "Lyrics files (*.chl)|*.chl";
                    break;
            }
            return sfltr;
        }

        static public string DefaultExtension { get { return Extension(DefaultType); } }

        static public string Extension(EDocumentType etyp)
        {
            string sext = null;
            switch (etyp)
            {
                case EDocumentType.XML:
                    sext = ".chlx";
                    break;
                case EDocumentType.Text:
                default:
                    sext = ".chl";
                    break;
            }
            return sext;
        }

        /// <summary>
        /// Replaces or appends the extension for the current DefaultType. For example, "song.txt"
        /// becomes "song.chl" while the default is Text.
        /// </summary>
        static public string SetDefaultExtension(string sfn)
        {
            string sfl = Path.ChangeExtension(sfn, DefaultExtension);
            return sfl;
        }

        /// <summary>
        /// The default type's pair comes first so dialogs preselect it. Each remaining enum value
        /// is appended after a "|". With XML as the default, the result starts with the ".chlx"
        /// pair.
        /// </summary>
        static public string FilterAll()
        {
            StringBuilder sbFilter = new StringBuilder();
            sbFilter.Append(Filter(DefaultType));
            foreach (EDocumentType etyp in Enum.GetValues(typeof(EDocumentType)))
            {
                if (etyp != DefaultType)
                {
                    if (sbFilter.Length > 0)
                        sbFilter.Append("|");
                    sbFilter.Append(Filter(etyp));
                }
            }
            return sbFilter.ToString();
        }

        static public string FindAll()
        {
            // The wildcard matches both ".chl" and ".chlx".
            return @"*.chl*";
        }

        static public string OpenAllFilter()
        {
            return @"Lyrics files (*.chl*)|*.chl*";
        }
    }
    #endregion // DocumentTypes
}
