/*
 * Reads a song file into lyrics text and a SongProperties table, which callers then read through
 * Lyrics and Properties. Parse picks XML or plain text by the file's extension. The text path
 * moves property lines into the table and keeps every other line as lyrics. ParseMusicXML renders
 * a MusicXML file to an in-memory text stream and sends it through the same text path. Parse and
 * ParseMusicXML finish with Repair on the table, but ParseMemoryStream does not.
 */
namespace ChordEdit
{
	using System;
	using System.IO;
	using System.Text;

	using ZenraTra.General;

	public class InputChordFileParser
	{
		#region input file
		protected string sfnLyrics;
		#endregion

		#region static helpers
		/// <summary>
		/// Compared with ==, so the match is ordinal and case-sensitive against the string
		/// DocumentTypes.Extension returns.
		/// </summary>
		public static bool IsXml(string sfn)
		{
			string sExt = Path.GetExtension(sfn);
			return sExt == DocumentTypes.Extension(EDocumentType.XML);		
		}

		public static string ForceExtension(string sfn, bool bXml)
		{
			string sExt = bXml ? DocumentTypes.Extension(EDocumentType.XML) : DocumentTypes.Extension(EDocumentType.Text);
			string sfnOut = Path.ChangeExtension(sfn, sExt);
			return sfnOut;
		}
		#endregion

		#region properties, members and constructor
		protected SongProperties dictProps = new SongProperties();
		protected StringBuilder sbld = new StringBuilder();

		private char chPropOpen = LexicalHelpers.Token(ECharToken.FilePropertyOpen);
		private char chPropClose = LexicalHelpers.Token(ECharToken.FilePropertyClose);
		private char chPropSep = LexicalHelpers.Token(ECharToken.FilePropertySep);

		public InputChordFileParser(string sfnLyrics)
		{
			this.sfnLyrics = sfnLyrics;
		}

		public string Lyrics {
			get {
				return this.sbld.ToString();
			}
		}

		public SongProperties Properties {
			get {
				return this.dictProps;
			}
		}
		#endregion

		#region driver
		public void Parse()
		{
			if (IsXml(this.sfnLyrics)) {
				this.ParseXml();
			}
			else {
				this.ParseText();
			}
			this.dictProps.Repair();
		}

		/// <summary>
		/// Open can also report through sMsg, so any non-null message, whether from Open or from a
		/// caught exception, makes the result false.
		/// </summary>
		public bool ParseMusicXML(string sfnMusicXML, out string sMsg)
		{
			sMsg = null;
			try {
				MusicXMLConverter mxml = MusicXMLConverter.Open(sfnMusicXML, out sMsg);
				MemoryStream mstr = mxml.RenderToMemoryStream();
				this.ParseText(mstr);
				this.dictProps.Repair();
			}
			catch (Exception ecp) {
				sMsg = ecp.Message;
			}
			return sMsg==null;
		}

		public void ParseMemoryStream(MemoryStream mstr)
		{
			ParseText(mstr);
		}

		protected void ParseXml()
		{
			var sintf = SongFileXML.LoadXml(sfnLyrics);
			if (string.IsNullOrEmpty(sintf.Title)) {
				sintf.Title = this.DefaultTitle();
			}
			this.dictProps = sintf.GetProperties();
			this.sbld = new StringBuilder(sintf.Lyrics);
		}

		protected string DefaultTitle()
		{
			string sName = Path.GetFileNameWithoutExtension(this.sfnLyrics);
			return StandardHelpers.SplitPascalCase(sName, false);
		}

		/// <summary>
		/// Both buffers are cleared first so a second parse does not add to the first. The default
		/// title still comes from the constructor's path even when a stream is passed. Disposing
		/// the StreamReader also closes the stream, and every kept line, the last one included,
		/// ends in CRLF.
		/// </summary>
		protected void ParseText(MemoryStream mstr = null)
		{
			this.sbld.Length = 0;
			this.dictProps.Clear();
			Stream sinpText = mstr;
			
			if (sinpText == null) {
				sinpText = new FileStream(this.sfnLyrics, FileMode.Open, FileAccess.Read);
			}

			using (var srdr = new StreamReader(sinpText)) {
				string sLine = null;
				while ((sLine = srdr.ReadLine()) != null) {
					if (!this.IsPropLine(sLine)) {
						this.sbld.Append(sLine);
						this.sbld.Append("\r\n");
					}
				}
			}

			if (!this.dictProps.ContainsKey(EStringToken.Title)) {
				this.dictProps[EStringToken.Title] = this.DefaultTitle();
			}
		}

		private bool IsPropLine(string sLine)
		{
			if (sLine == null) sLine = string.Empty;
			sLine = sLine.Trim();
			int nLen = sLine.Length;

			// Example: a trimmed line of length 12 with the separator at index 5 gives the tag
			// from indices 1-4 and the value from indices 6-10 (length 12-2-5 = 5), dropping the
			// enclosing characters.
			if (sLine.Length == 0 || sLine[0] != chPropOpen || sLine[nLen-1] != chPropClose) {
				return false;
			}

			int nIndSep = sLine.IndexOf(chPropSep);
			if (nIndSep < 0) {
				return false;
			}

			string sTag = sLine.Substring(1, nIndSep-1).Trim();
			string sVal = sLine.Substring(nIndSep+1, nLen - 2 - nIndSep).Trim();
			// A repeated tag overwrites the earlier value.
			this.dictProps[sTag] = sVal;
			return true;
		}
		#endregion
	}
}
