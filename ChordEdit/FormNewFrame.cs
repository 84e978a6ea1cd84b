using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Names a chord frame and stores it in the current instrument's frames folder: a new frame
	/// taken from the clipboard or from an image file, or a clone or a rename of a frame already
	/// there. The name must make a frame file name, and no frame may have it yet.
	/// </summary>
	public partial class FormNewFrame : Form
	{
		public enum EMode { Clone, Rename }

		/// <summary>
		/// A new frame from the image on the clipboard.
		/// </summary>
		public FormNewFrame()
		{
			InitializeComponent();
			Config = ChordEdit.CurrentConfiguration;
			Text = "New Frame from Clipboard";
			if (Clipboard.ContainsImage())
			{
				ShowImage(Clipboard.GetImage());
			}
			else
			{
				ShowImage(null, "The clipboard holds no image.");
			}
		}

		/// <summary>
		/// A new frame from an image file.
		/// </summary>
		public FormNewFrame(string sPathImage)
		{
			InitializeComponent();
			Config = ChordEdit.CurrentConfiguration;
			Text = "New Frame from File";
			NewFrameName = Path.GetFileNameWithoutExtension(sPathImage);
			Image img = null;
			string sMsg = null;
			try
			{
				img = Configurator.LoadImageSafely(sPathImage);
			}
			catch (Exception ex)
			{
				sMsg = string.Format("The file can't be read as an image: {0}", ex.Message);
			}
			ShowImage(img, sMsg);
		}

		/// <summary>
		/// A clone or a rename of a frame in the frames folder.
		/// </summary>
		public FormNewFrame(FrameID frmid, EMode emd)
		{
			InitializeComponent();
			Config = ChordEdit.CurrentConfiguration;
			SourceFrame = frmid;
			Mode = emd;
			Text = emd == EMode.Clone ? "Clone Frame" : "Rename Frame";
			NewFrameName = frmid.NameWithVariant;
			Image img = Config.LoadFrameImage(frmid);
			ShowImage(img, img == null ? "The frame's image can't be read." : null);
		}

		private Configurator Config { get; set; }
		private FrameID SourceFrame { get; set; }
		/// <summary>
		/// Null for a new frame.
		/// </summary>
		private EMode? Mode { get; set; }

		/// <summary>
		/// The chord name with its variant; may be set before the dialog opens.
		/// </summary>
		public string NewFrameName
		{
			get { return tbxName.Text.Trim(); }
			set { tbxName.Text = value ?? string.Empty; }
		}

		/// <summary>
		/// Without an image (sMsg then tells why) nothing can be stored.
		/// </summary>
		private void ShowImage(Image img, string sMsg = null)
		{
			pbxFrame.Image = img;
			lblStatus.Text = sMsg ?? string.Empty;
			butnOK.Enabled = img != null;
		}

		private void HandleOK()
		{
			string sName = NewFrameName;
			string sFile = FrameID.EncodeChordFileName(sName);
			if (sFile == null || !FrameID.VerifyChordFileName(sFile))
			{
				lblStatus.Text = string.Format("'{0}' is not a frame name: a chord name with at most one variant, and no characters a file name can't hold.", sName);
				return;
			}

			string sFolder = Config.GetFramesSubFolderName();
			string sPath = Path.Combine(sFolder, sFile);
			if (File.Exists(sPath))
			{
				lblStatus.Text = string.Format("A frame named '{0}' exists already.", sName);
				return;
			}

			try
			{
				Directory.CreateDirectory(sFolder);
				if (Mode == EMode.Rename)
				{
					File.Move(Path.Combine(sFolder, SourceFrame.FileName), sPath);
				}
				else if (Mode == EMode.Clone)
				{
					File.Copy(Path.Combine(sFolder, SourceFrame.FileName), sPath);
				}
				else
				{
					pbxFrame.Image.Save(sPath, ImageFormat.Png);
				}
			}
			catch (Exception ex)
			{
				lblStatus.Text = ex.Message;
				return;
			}

			// The frames form and the editor follow the folder through the reload event.
			Config.ReloadFramesDictionary();
			DialogResult = DialogResult.OK;
		}

		private void tbxName_TextChanged(object sender, EventArgs e)
		{
			if (pbxFrame.Image != null)
			{
				lblStatus.Text = string.Empty;
			}
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			HandleOK();
		}
	}
}
