namespace Fretboarder
{
	/// <summary>
	/// Controls the form that shows tips
	/// </summary>
	public static class HelpFormController
	{
		public static FormHelp CommonForm { get; private set; }

		static HelpFormController()
		{
			CommonForm = null;
		}

		/// <summary>
		/// Show help and (optionally) add tips to show
		/// </summary>

		public static void ShowForm(string sText=null)
		{
			// If a form already exists, sText is ignored, so tips passed on later calls are not
			// applied to the open form.
			if (CommonForm == null)
			{
				CommonForm = new FormHelp(sText);
				CommonForm.FormClosing += CommonForm_FormClosing;
			}

			CommonForm.Show();
		}

		/// <summary>
		/// Hook in the form closing method to clean up our global vars
		/// </summary>

		static void CommonForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Unhooking and clearing lets the next ShowForm build a fresh form instead of showing
			// a closed one.
			CommonForm.FormClosing -= CommonForm_FormClosing;
			CommonForm = null;
		}

		public static void HideForm()
		{
			// only hide the help form if it's open
			if (CommonForm != null)
			{
				CommonForm.Hide();
				// Close raises FormClosing, whose handler already clears CommonForm.
				CommonForm.Close();
				CommonForm = null;
			}
		}
	}
}
