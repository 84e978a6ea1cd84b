namespace ZenraTra.Forms
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Resources;

	/// <summary>
	/// Reads the text resources embedded in this assembly.
	/// </summary>
	public class ResHelperForms
	{
		/// <summary>
		/// Return the text of the embedded resource with the given name (e.g. "eula.rtf").
		/// The manifest name carries a folder or namespace prefix, so the resource is the one
		/// whose manifest name is the name itself or ends in "." + the name.
		/// Throws MissingManifestResourceException when no such resource is embedded.
		/// </summary>
		public string GetResourceString(string sName)
		{
			Assembly asm = typeof(ResHelperForms).Assembly;
			foreach (string sManifest in asm.GetManifestResourceNames())
			{
				if (!sManifest.Equals(sName, StringComparison.OrdinalIgnoreCase)
					&& !sManifest.EndsWith("." + sName, StringComparison.OrdinalIgnoreCase))
					continue;

				using (Stream strm = asm.GetManifestResourceStream(sManifest))
				using (StreamReader rdr = new StreamReader(strm))
				{
					return rdr.ReadToEnd();
				}
			}

			throw new MissingManifestResourceException("No embedded resource named " + sName);
		}
	}
}
