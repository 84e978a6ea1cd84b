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
				frm.StoredPasswordHash = FormPassword.HashPassword("Sesame42", frm.HashType);
				frm.Show();
				Control tbx = frm.Controls["tbxPassword"], butnOK = frm.Controls["butnOK"];

				tbx.Text = "Sesame43";
				Assert.Null(frm.Password);
				Assert.False(butnOK.Enabled);

				tbx.Text = "Sesame42";
				Assert.Equal("Sesame42", frm.Password);
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
		}
	}
}
