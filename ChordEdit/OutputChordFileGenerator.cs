/*
 * Writes a song's properties and lyrics to disk, either as XML or as property lines followed by
 * text, depending on the target's extension. The constructor and Generate call Repair and
 * SetDateUpdated on the caller's own SongProperties object, not a copy. Generate resolves a
 * relative file name against the folder before choosing the format.
 */
namespace ChordEdit
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using ZenraTra.General;

	public class OutputChordFileGenerator : ConfigurationUser
	{
		#region properties and members
		private string sfnLyrics;
		private string sFolderPath;
		private SongProperties dictProps;

		private static readonly char chPropOpen = LexicalHelpers.Token(ECharToken.FilePropertyOpen);
		private static readonly char chPropClose = LexicalHelpers.Token(ECharToken.FilePropertyClose);
		private static readonly char chPropSep = LexicalHelpers.Token(ECharToken.FilePropertySep);

		public OutputChordFileGenerator(SongProperties dictProps, string sFolderPath, string sfnLyrics)
		{
			this.dictProps = dictProps;
			this.sfnLyrics = sfnLyrics;
			this.sFolderPath = sFolderPath;
			this.dictProps.Repair();
		}
		#endregion

		public void Generate(string sLyrics)
		{
			this.dictProps.SetDateUpdated();

			// The resolved path is stored back in the field, so a later Generate reuses it.
			if (!Path.IsPathRooted(this.sfnLyrics)) {
				this.sfnLyrics = Path.Combine(this.sFolderPath, this.sfnLyrics);
			}
			if (InputChordFileParser.IsXml(this.sfnLyrics)) {
				this.GenerateXml(sLyrics);
			}
			else {
				this.GenerateText(sLyrics);
			}
		}

		private void GenerateText(string sLyrics)
		{
			// FileMode.Create truncates an existing file. The property lines use the same open,
			// separator and close characters in the form InputChordFileParser's property-line
			// check looks for.
			using (FileStream fstrm = new FileStream(this.sfnLyrics, FileMode.Create, FileAccess.Write)) {
				using (StreamWriter swrt = new StreamWriter(fstrm)) {
					var lstprops = new List<string>(this.dictProps.Keys);
					lstprops.Sort();
					foreach (string sTag in lstprops) {
						string sVal = this.dictProps[sTag];
						swrt.WriteLine("{0}{1}{2}{3}{4}", chPropOpen, sTag, chPropSep, sVal, chPropClose);
					}
					swrt.Write(sLyrics);
				}
			}
		}

		private void GenerateXml(string sLyrics)
		{
			var sintr = new SongFileXML();
			sintr.LoadProperties(this.dictProps, true);
			sintr.Lyrics = sLyrics;
			sintr.Save(this.sfnLyrics);
		}
	}
}
