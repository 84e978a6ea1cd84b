/*
 * Tests FormPassword by typing into its controls while the dialog is shown. In query mode, only
 * text whose hash matches the stored hash sets Password and closes the dialog with OK. Once stored
 * hashes are ignored, the OK button accepts the entry instead. A second test checks the window
 * title in each of the three modes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZenraTra.Forms;

namespace ChordEdit.Tests
{
	public class PasswordTests
	{
		[Fact]
		public void QueryAcceptsOnlyThePasswordWhoseHashIsStored()
		{
			using (var frm = new FormPassword(FormPassword.EMode.QueryPassword, null))
			{
				// The hash is made with the form's own HashType, so it is comparable with the hash
				// the form computes from typed text.
				frm.StoredPasswordHash = FormPassword.HashPassword("Sesame42", frm.HashType);
				frm.Show();
				// The controls are looked up by name among the form's direct children.
				Control tbx = frm.Controls["tbxPassword"], butnOK = frm.Controls["butnOK"];

				tbx.Text = "Sesame43";
				Assert.Null(frm.Password);
				Assert.False(butnOK.Enabled);

				tbx.Text = "Sesame42";
				// The matching text is accepted as it is typed, without OK being clicked.
				Assert.Equal("Sesame42", frm.Password);
				Assert.Equal(DialogResult.OK, frm.DialogResult);

				// With stored hashes ignored, OK takes any entry that is long enough.
				frm.IgnoreStoredPasswordHashes = true;
				tbx.Text = "Anything9";
				((Button)butnOK).PerformClick();
				Assert.Equal("Anything9", frm.Password);
			}
		}

		// The title names the dialog's mode before the file name.
		[Fact]
		public void TitleShowsTheModeBeforeTheFileName()
		{
			var titles = new Dictionary<FormPassword.EMode, string> {
				{ FormPassword.EMode.QueryPassword, "Enter Password" },
				{ FormPassword.EMode.VerifyPassword, "Enter Current Password" },
				{ FormPassword.EMode.NewPassword, "Enter a New Password" } };
			foreach (var kv in titles)
				using (var frm = new FormPassword(kv.Key, "Sesame42") { FileNamePath = "/tmp/Song.chlx" })
				{
					frm.Show();
					// Only the file name follows the mode text; the directory part of the path is
					// dropped.
					Assert.Equal(kv.Value + ": Song.chlx", frm.Text);
				}
		}
	}
}
