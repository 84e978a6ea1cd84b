namespace ZenraTra.Forms
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Asks the user for the file a graph image is saved to.
	/// </summary>
	public static class GraphSaver
	{
		/// <summary>
		/// Show a save dialog for an image file, starting at the prior path when one is given.
		/// The extension chosen gives the image format. Returns null when the user cancels.
		/// </summary>
		public static string GetGraphFileName(string sPriorPath)
		{
			using (SaveFileDialog dlgSave = new SaveFileDialog())
			{
				dlgSave.Title = "Save Image As";
				dlgSave.Filter = "PNG (*.png)|*.png|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff";
				dlgSave.DefaultExt = "png";
				dlgSave.AddExtension = true;
				dlgSave.OverwritePrompt = true;
				if (!string.IsNullOrEmpty(sPriorPath))
				{
					string sFolder = Path.GetDirectoryName(sPriorPath);
					if (!string.IsNullOrEmpty(sFolder) && Directory.Exists(sFolder))
						dlgSave.InitialDirectory = sFolder;
					dlgSave.FileName = Path.GetFileName(sPriorPath);
				}

				if (dlgSave.ShowDialog() != DialogResult.OK)
					return null;

				return dlgSave.FileName;
			}
		}
	}
}
