/*
 * Holds song file properties as a string dictionary whose keys are the text forms of EStringToken
 * values. Overloads that take a token convert it through LexicalHelpers.Token and then use the
 * ordinary string-keyed members. Repair rewrites each value except lyrics so that it contains none
 * of the characters in a shared, lazily built set of characters the file format cannot hold. That
 * set is built by the constructor, so RepairPropertyString depends on an instance having been
 * created first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ChordEdit
{
    public class SongProperties: Dictionary<string, string>
    {
        private static readonly char chPropOpen = LexicalHelpers.Token(ECharToken.FilePropertyOpen);
        private static readonly char chPropClose = LexicalHelpers.Token(ECharToken.FilePropertyClose);
        private static readonly char chPropSep = LexicalHelpers.Token(ECharToken.FilePropertySep);
        private static readonly char chPropNul = LexicalHelpers.Token(ECharToken.Nul);

        /// <summary>
        /// Shared by all instances and filled once by SetDefaults; it stays null until the first
        /// constructor call.
        /// </summary>
        static List<char> IllegalPropChars = null; 

        private static void SetDefaults()
        {
            if (null != IllegalPropChars)
            {
                return;
            }

            char[] IllegalCharSet = new char[]{chPropOpen, chPropClose, chPropNul, '\r', '\n' };
            IllegalPropChars = new List<char>(IllegalCharSet); 
        }

        public SongProperties()
        {
            SetDefaults(); 

        }

        /// <summary>
        /// Unlike Dictionary.Add, this overwrites an existing value instead of throwing.
        /// </summary>
        public void Add(EStringToken estok, string sValue)
        {
            string sm = LexicalHelpers.Token(estok); 
            this[sm] = sValue;
        }

        public bool ContainsKey(EStringToken estok)
        {
            string sm = LexicalHelpers.Token(estok); 
            return this.ContainsKey(sm); 
        }

        public bool TryGetValue(EStringToken estok, out string sValue)
        {
            string sm = LexicalHelpers.Token(estok); 
            return this.TryGetValue(sm, out sValue); 
        }

        public bool GetDateUpdated(out DateTime dt)
        {
            // If the key is missing, the result stays DateVoid. If parsing fails, TryParse sets dt
            // to DateTime.MinValue.
            dt = FileHelpers.DateVoid; 
            string sDate; 
            if(!TryGetValue(EStringToken.Updated, out sDate))
            {
                return false; 
            }

            return DateTime.TryParse(sDate, out dt); 
        }

        public void SetDateUpdated()
        {
            // Written with the current culture's format, which matches the culture TryParse uses
            // when reading it back.
            this[EStringToken.Updated] = DateTime.Now.ToString(); 
        }

        public bool Remove(EStringToken estok)
        {
            string sm = LexicalHelpers.Token(estok); 
            return this.Remove(sm); 
        }

        public string this[EStringToken estok]
        {
            get
            {
                string sm = LexicalHelpers.Token(estok); 
                // Throws KeyNotFoundException when the token is absent, as the base indexer does.
                return this[sm]; 
            }
            set
            {
                string sm = LexicalHelpers.Token(estok); 
                this[sm] = value; 
            }
        }

        public IEnumerable <EStringToken> Tokens()
        {
            foreach(string sKey in this.Keys)
            {
                EStringToken estok = LexicalHelpers.StringToken(sKey);
                yield return estok; 
            }
        }

        /// <summary>
        /// Eliminates those characters incompatible with the song file format. 
        /// </summary>
        public void Repair()
        {
            // The keys are copied first, because changing values while enumerating Keys may throw.
            List<string> keys = new List<string>( this.Keys ); 

            foreach(string sKey in keys)
            {
                EStringToken estok = LexicalHelpers.StringToken(sKey);
                switch (estok)
                {
                    case EStringToken.Unknown:
                    case EStringToken.Lyrics:
                        // Uninteresting keys. Unknown won't
                        // happen but no big deal
                        break;
                    default:
                        this[sKey] = RepairPropertyString(this[sKey]); 
                        break;
                }
            }
        }

        /// <summary>
        /// Example: "a\r\nb" becomes "a b", because the carriage return is dropped and the line
        /// feed becomes a space.
        /// </summary>
        private static string RepairPropertyString(string s)
        {
            if(string.IsNullOrEmpty(s))
            {
                return string.Empty; 
            }

            StringBuilder sb = new StringBuilder();

            foreach (
                char ch in s)
            {
                char chUse = ch;
                if (IllegalPropChars.Contains(chUse))
                {
                    if(chUse == '\r')
                    {
                        continue;  
                    }

                    // Illegal characters other than carriage return become spaces, so line breaks
                    // still separate words.
                    chUse = ' ';
                }
                // Other control characters, such as tabs, are removed entirely.
                if (char.IsControl(chUse))
                {
                    continue; 
                }
                else 
                {
                    sb.Append(chUse);
                }
                
            }
            return sb.ToString(); 
        }


    }
}
