namespace ZenraTra.Forms
{
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Text fitting for display controls.
	/// </summary>
	public static class DisplayHelpers
	{
		/// <summary>
		/// The path shortened to fit the label's width: the folders after the root are dropped,
		/// first to last, and shown as "...", the file name is always kept ("C:\...\Songs\Amazing.chl").
		/// A path that fits, or an empty one, is returned unchanged.
		/// </summary>
		public static string TruncatePathText(ToolStripStatusLabel tssl, string sPath)
		{
			if (string.IsNullOrEmpty(sPath))
				return sPath;
			int cxWidth = tssl.Width - tssl.Padding.Horizontal;
			Font font = tssl.Font;
			if (cxWidth <= 0 || TextRenderer.MeasureText(sPath, font).Width <= cxWidth)
				return sPath;

			string sFile = Path.GetFileName(sPath);
			string sFolder = Path.GetDirectoryName(sPath) ?? string.Empty;
			string sRoot = Path.GetPathRoot(sPath) ?? string.Empty;
			string sMiddle = sFolder.Substring(sRoot.Length);
			// Drop leading folders after the root until the text fits or only the root is left.
			while (sMiddle.Length > 0)
			{
				int iSep = sMiddle.IndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
				sMiddle = iSep < 0 ? string.Empty : sMiddle.Substring(iSep + 1);
				string sTry = Path.Combine(Path.Combine(sRoot, "..."), Path.Combine(sMiddle, sFile));
				if (TextRenderer.MeasureText(sTry, font).Width <= cxWidth)
					return sTry;
			}
			return Path.Combine(Path.Combine(sRoot, "..."), sFile);
		}
	}
}
