using System;
using System.Reflection;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Shows the program's name and version and the assemblies it references.
	/// </summary>
	public partial class FormAbout : Form
	{
		public FormAbout()
		{
			InitializeComponent();
			lblName.Text = ChordEdit.GetAssemblyName();
			lblVersion.Text = string.Format("Version {0}", ChordEdit.GetAssemblyVersion());
			foreach (AssemblyName an in ChordEdit.GetDependencyNames())
			{
				lbxAssemblies.Items.Add(string.Format("{0} {1}", an.Name, ChordEdit.GetVersion(an)));
			}
		}
	}
}
