namespace ChordEdit
{
	using System.Collections.Generic;
	using System.IO;
	using System;
	using System.Text;

	using ZenraTra.General;

	public class Renderer : ConfigurationUser
	{
		protected RenderParameters outParams;

		/// <summary>
		/// Reading outParams.Configuration throws through ChordEdit.CurrentConfiguration when no
		/// configuration has been set.
		/// </summary>
		public Renderer(RenderParameters outParams)
			: base()
		{
			if (outParams.Configuration == null) {
				throw new ApplicationException("Renderer: missing configuration");
			}
			this.outParams = outParams;
		}

		#region properties
		public RenderParameters Parameters {
			get {
				return this.outParams;
			}
			set {
				this.outParams = value;
			}
		}
		#endregion

		public string Generate()
		{
			string sMsg = null;
			if (!this.outParams.Valid(out sMsg)) {
				string sFailMsg = string.Format("Output generation failed: {0}", sMsg);
				throw new ApplicationException(sFailMsg);
			}

			// The style sheet is expanded before Comment is set below, so it sees whatever Comment
			// value the table already held.
			this.ExpandCopyStyleSheet();
			this.CopyFramesFolder();

			string sfnHTMLOut = this.GetHTMLOutputName();
			if (File.Exists(sfnHTMLOut)) {
				File.Delete(sfnHTMLOut);
			}

			// put comments in to help diagnose what went wrong
			string sComment = this.GenerateComment();
			// This writes into the caller's table, replacing any existing Comment.
			this.outParams.Properties[EStringToken.Comment] = sComment;

			ExpandTemplate(this.outParams.Properties, this.Configuration.TemplateFile, sfnHTMLOut);
			return sfnHTMLOut;
		}


		#region style sheet handling
		private void ExpandCopyStyleSheet()
		{
			string sfnStyleSrc = this.Configuration.StyleSheet;
			string sfn = Path.GetFileName(sfnStyleSrc);
			string sPreviewFolder = Configuration.PreviewFolder;

			string sfnStyleDst = Path.Combine(sPreviewFolder, sfn);

			if (File.Exists(sfnStyleDst)) {
				File.Delete(sfnStyleDst);
			}

			ExpandTemplate(this.outParams.Properties, sfnStyleSrc, sfnStyleDst);
		}

		// ensure that frames are copied underneath the preview folder
		private void CopyFramesFolder(bool bOverwrite = false)
		{
			// A newly created destination folder forces every image to be copied. Otherwise a file
			// is copied again only when its size differs or the source is newer; for example,
			// equal sizes with an older source time leave the file alone.
			string sFramesFolderName = this.Configuration.GetFramesSubFolderName();
			string sPreviewFolder = this.Configuration.PreviewFolder;
			string sDestFramesFolder = Path.Combine(sPreviewFolder, Configurator.FramesPreviewFolderName);

			if (!Directory.Exists(sDestFramesFolder)) {
				Directory.CreateDirectory(sDestFramesFolder);
				bOverwrite = true;				
			}

			foreach (string sfnSrc in this.Configuration.EnumerateFrameImageFiles(null)) {
				string sfnName = Path.GetFileName(sfnSrc);
				string sfnDst = Path.Combine(sDestFramesFolder, sfnName);
				bool bCopyIt = true;

				if (File.Exists(sfnDst)) {
					if (!bOverwrite) {
						FileInfo finSrc = new FileInfo(sfnSrc);
						FileInfo finDst = new FileInfo(sfnDst);
						bCopyIt = finSrc.Length != finDst.Length || finSrc.LastWriteTime > finDst.LastWriteTime;
					}
					if (bCopyIt) {
						File.Delete(sfnDst);
					}
				}

				if (bCopyIt) {
					File.Copy(sfnSrc, sfnDst);
					FileHelpers.SetFileTime(sfnDst, sfnSrc);
				}
			}
		}
		#endregion

		#region html naming and generation 
		/// <summary>
		/// Example: LyricsFilePath C:\songs\MySong.txt gives MySong.htm in the preview folder. With
		/// no path, the base name of DefaultSongFileName is used.
		/// </summary>
		private string GetHTMLOutputName()
		{
			string sFolder = this.Configuration.PreviewFolder;
			string sFileIn = Configurator.DefaultSongFileName;
			string sPath = this.outParams.LyricsFilePath;
			if (sPath != null) {
				sFileIn = Path.GetFileName(sPath);
			}
			string sFileBase = Path.GetFileNameWithoutExtension(sFileIn);

			// get the output file name
			string sFile = string.Format("{0}.htm", sFileBase);
			string sfnHTMLOut = Path.Combine(sFolder, sFile);

			return sfnHTMLOut;
		}

		/// <summary>
		/// The template is read completely before the output is opened for writing, which replaces
		/// any existing file.
		/// </summary>
		public static void ExpandTemplate(SongProperties dictProps, string sfnTemplate, string sfnOut)
		{
			// read the template lines
			List<string> lstTemplate = new List<string>();

			using (StreamReader tmpl = new StreamReader(sfnTemplate)) {
				string sLine = null;
				while ((sLine = tmpl.ReadLine()) != null) {
					lstTemplate.Add(sLine);
				}
			}

			string sfin = ExpandTemplate(dictProps, lstTemplate);
			using (StreamWriter strmOutput = new StreamWriter(sfnOut)) {
				strmOutput.Write(sfin);
				strmOutput.Flush();
			}
		}

		private static string ExpandTemplate(SongProperties dictProps, List<string> lstTemplate)
		{
			// local function variables
			char chPragma = LexicalHelpers.Token(ECharToken.TemplatePragma);
			char chOpen = LexicalHelpers.Token(ECharToken.TemplatePropOpen);
			char chClose = LexicalHelpers.Token(ECharToken.TemplatePropClose);
			StringBuilder sfout = new StringBuilder();
			StringBuilder sbld = new StringBuilder();
			Stack<bool> stkIfDepth = new Stack<bool>();

			stkIfDepth.Push(true);
			foreach (string sLine in lstTemplate) {
				bool bEchoTemplate = stkIfDepth.Peek();
				string sTrimmed = sLine.Trim(' ');
				if (sTrimmed.Length == 0) {
					continue;
				}

				if (sTrimmed[0] == chPragma) {
					sTrimmed = sTrimmed.Substring(1);
					string[] aToks = sTrimmed.Split(' ');
					if (aToks.Length < 1) {
						continue;
					}
					string sPragma = aToks[0];
					if (StandardHelpers.StringsEqual(sPragma, LexicalHelpers.Token(EStringToken.PragmaIf))) {
						string sProp = aToks[1];
						bool bNewEcho = bEchoTemplate && dictProps.ContainsKey(sProp);
						stkIfDepth.Push(bNewEcho);
					}
					else if (StandardHelpers.StringsEqual(sPragma, LexicalHelpers.Token(EStringToken.PragmaEndif))) {
						if (stkIfDepth.Count > 1) {
							stkIfDepth.Pop();
						}
					}
				}
				else if (bEchoTemplate) {
					sbld.Length = 0;
					bool bCollectingProp = false;
					for (int n = 0; n < sTrimmed.Length; n++) {
						char ch = sTrimmed[n];
						bool bConsumeChar = false;
						// An open character starts a placeholder only if a letter or digit
						// follows; otherwise it is copied as text. A new open character resets any
						// name collected so far.
						if (ch == chOpen) {
							if (n < sTrimmed.Length - 1 && Char.IsLetterOrDigit(sTrimmed[n + 1])) {
								sbld.Length = 0;
								bCollectingProp = true;
								bConsumeChar = true;
							}
						}
						else if (ch == chClose) {
							// A close with no collected name is copied as text. Otherwise the name
							// is trimmed and lower-cased before lookup, and an unknown name emits
							// nothing.
							bCollectingProp = false;
							bConsumeChar = sbld.Length > 0;
							if (bConsumeChar) {
								string sProp = sbld.ToString().Trim().ToLower();
								sbld.Length = 0;
								string sPropVal;

								if (dictProps.TryGetValue(sProp, out sPropVal)) {
									sfout.Append(sPropVal);
								}
							}
						}
						else if (bCollectingProp) {
							sbld.Append(ch);
							bConsumeChar = true;
						}
						if (!bConsumeChar) {
							sfout.Append(ch);
						}
					}
				}
				sfout.Append("\r\n");
			}

			return sfout.ToString();
		}

		/// <summary>
		/// Returns null when the key is absent, and AppendFormat then prints it as empty text.
		/// </summary>
		private string GetProperty(EStringToken est)
		{
			if (!this.outParams.Properties.ContainsKey(est)) {
				return null;
			}
			return this.outParams.Properties[est];
		}

		private string GenerateComment()
		{
			StringBuilder sbldr = new StringBuilder();
			// The version is taken from FormEdit's assembly, and the date is formatted with the
			// current culture.
			string sVer = ChordEdit.GetAssemblyVersion(typeof(FormEdit));
			string sOrigKey = this.GetProperty(EStringToken.KeyWritten);
			string sKey = this.GetProperty(EStringToken.KeyPlayed);
			string sfnTmpl = this.Configuration.TemplateFile;
			string sfnStyle = this.Configuration.StyleSheet;
			string sfnLyr = this.outParams.LyricsFilePath;

			sbldr.AppendFormat("Generated on {0} by ChordEdit version {1}\r\n", DateTime.Now, sVer);
			sbldr.AppendFormat("Input file was '{0}'\r\n", sfnLyr);
			sbldr.AppendFormat("Original key was {0}, rendered key was {1}\r\n", sOrigKey, sKey);
			sbldr.AppendFormat("Using template file: '{0}'\r\n", sfnTmpl);
			sbldr.AppendFormat("Using style sheet file: '{0}'\r\n", sfnStyle);
			return sbldr.ToString();
		}
		#endregion
	}
}
