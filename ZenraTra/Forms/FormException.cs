namespace ZenraTra.Forms
{
	using System;
	using System.Windows.Forms;
	using ZenraTra.General;

	/// <summary>
	/// Shows an exception that reached the application's top level: its messages, inner ones
	/// included, and the full details below them.
	/// </summary>
	public partial class FormException : Form
	{
		public FormException(string sAppName, Exception ex)
		{
			InitializeComponent();
			this.Text = string.Format("{0}: Error", sAppName);
			this.lblMessage.Text = string.Format("{0} has met an error it could not handle:\r\n{1}", sAppName, Delegator.ExtractMessages(ex));
			this.tbxDetails.Text = ex.ToString();
		}
	}
}
