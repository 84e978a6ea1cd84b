namespace ZenraTra.Forms
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using ZenraTra.General;

	/// <summary>
	/// Registers this program with the shell as the opener of its document types, and removes
	/// that registration. Writing the classes root needs administrator rights; registry errors
	/// are thrown to the caller.
	/// </summary>
	public class DocumentApplication
	{
		private readonly RegHandler.DocType[] aDocTypes;

		public DocumentApplication(RegHandler.DocType[] aDocTypes)
		{
			this.aDocTypes = aDocTypes;
		}

		/// <summary>
		/// Each extension points to its program id, which names the type, its icon (beside the
		/// program) and the command that opens a file with this program.
		/// </summary>
		public bool Register()
		{
			string sExe = Application.ExecutablePath;
			string sFolder = Path.GetDirectoryName(sExe);
			foreach (RegHandler.DocType dt in aDocTypes)
			{
				using (RegistryKey keyExt = Registry.ClassesRoot.CreateSubKey(dt.Extension))
				{
					keyExt.SetValue(null, dt.ProgId);
				}
				using (RegistryKey keyProg = Registry.ClassesRoot.CreateSubKey(dt.ProgId))
				{
					keyProg.SetValue(null, dt.Description);
					using (RegistryKey keyIcon = keyProg.CreateSubKey("DefaultIcon"))
					{
						keyIcon.SetValue(null, string.Format("\"{0}\",{1}", Path.Combine(sFolder, dt.IconPath), dt.IconIndex));
					}
					using (RegistryKey keyCmd = keyProg.CreateSubKey(@"shell\open\command"))
					{
						keyCmd.SetValue(null, string.Format("\"{0}\" \"%1\"", sExe));
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Removes the program ids and the extensions that still point to them.
		/// </summary>
		public bool Unregister()
		{
			foreach (RegHandler.DocType dt in aDocTypes)
			{
				bool bOurs;
				using (RegistryKey keyExt = Registry.ClassesRoot.OpenSubKey(dt.Extension))
				{
					bOurs = keyExt != null && dt.ProgId.Equals(keyExt.GetValue(null) as string, StringComparison.OrdinalIgnoreCase);
				}
				if (bOurs)
					Registry.ClassesRoot.DeleteSubKeyTree(dt.Extension, false);
				Registry.ClassesRoot.DeleteSubKeyTree(dt.ProgId, false);
			}
			return true;
		}
	}
}
