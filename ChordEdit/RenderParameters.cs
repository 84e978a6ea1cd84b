/*
 * Carries the lyrics path and the properties table used for HTML rendering, and checks that
 * rendering can proceed.
 */
namespace ChordEdit
{
	using System;
	using System.IO;

	public class RenderParameters : ConfigurationUser, ICloneable
	{
		#region properties
		protected string sfnLyrics;
		protected SongProperties dictProps;

		public string LyricsFilePath {
			get {
				return this.sfnLyrics;
			}
			set {
				this.sfnLyrics = value;
			}
		}

		public SongProperties Properties {
			get {
				return this.dictProps;
			}
			set {
				this.dictProps = value;
			}
		}
		#endregion

		public RenderParameters()
			: base()
		{
		}

		/// <summary>
		/// Each nested check sets sMsg before testing, so the text left names the first check that
		/// failed, with the file path added for the two file checks. For example, a missing style
		/// sheet gives 'Style sheet file does not exist: ' plus its path.
		/// </summary>
		public bool Valid(out string sMsgError)
		{
			sMsgError = null;
			string sMsg = null;
			string sFail = null;
			bool bHasPath = false;
			sMsg = "Properties table not set";
			if (this.dictProps != null) {
				sMsg = "Generated lyrics not available in properties";
				if (this.dictProps.ContainsKey(EStringToken.Lyrics)) {
					sMsg = "Default song file name missing";
					if (Configurator.DefaultSongFileName != null) {
						sMsg = "Template file does not exist";
						sFail = this.Configuration.TemplateFile;
						if (File.Exists(sFail)) {
							sMsg = "Style sheet file does not exist";
							sFail = this.Configuration.StyleSheet;
							if (File.Exists(sFail)) {
								bHasPath = true;
							}
						}
					}
				}
			}
			if (!bHasPath) {
				if (sFail == null) {
					sMsgError = sMsg;
				}
				else {
					sMsgError = string.Format("{0}: {1}", sMsg, sFail);
				}
			}
			return bHasPath;
		}

		public RenderParameters Clone()
		{
			return ((RenderParameters)((ICloneable)this).Clone());
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same SongProperties object.
		/// </summary>
		object ICloneable.Clone()
		{
			return ((RenderParameters)this.MemberwiseClone());
		}
	}
}
