namespace ZenraTra.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using ZenraTra.Encryption;

	public class FormPassword : System.Windows.Forms.Form
	{
		#region Designer Generated Code

		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblNewPassword;
		private System.Windows.Forms.TextBox tbxPassword;
		private System.Windows.Forms.TextBox tbxNewPassword;
		private System.Windows.Forms.CheckBox ckbxDisplay;
		private System.Windows.Forms.Label lblMode;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblNewPassword = new System.Windows.Forms.Label();
			this.tbxPassword = new System.Windows.Forms.TextBox();
			this.tbxNewPassword = new System.Windows.Forms.TextBox();
			this.ckbxDisplay = new System.Windows.Forms.CheckBox();
			this.lblMode = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// butnOK
			// 
			this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butnOK.Location = new System.Drawing.Point(252, 8);
			this.butnOK.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(112, 30);
			this.butnOK.TabIndex = 0;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(252, 46);
			this.butnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(112, 30);
			this.butnCancel.TabIndex = 1;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(11, 9);
			this.lblPassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(94, 22);
			this.lblPassword.TabIndex = 2;
			this.lblPassword.Text = "Password:";
			// 
			// lblNewPassword
			// 
			this.lblNewPassword.AutoSize = true;
			this.lblNewPassword.Location = new System.Drawing.Point(11, 87);
			this.lblNewPassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new System.Drawing.Size(135, 22);
			this.lblNewPassword.TabIndex = 3;
			this.lblNewPassword.Text = "New Password:";
			// 
			// tbxPassword
			// 
			this.tbxPassword.Location = new System.Drawing.Point(11, 40);
			this.tbxPassword.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.tbxPassword.Name = "tbxPassword";
			this.tbxPassword.PasswordChar = '*';
			this.tbxPassword.Size = new System.Drawing.Size(156, 28);
			this.tbxPassword.TabIndex = 4;
			this.tbxPassword.TextChanged += new System.EventHandler(this.tbxPassword_TextChanged);
			// 
			// tbxNewPassword
			// 
			this.tbxNewPassword.Location = new System.Drawing.Point(11, 112);
			this.tbxNewPassword.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.tbxNewPassword.Name = "tbxNewPassword";
			this.tbxNewPassword.PasswordChar = '*';
			this.tbxNewPassword.Size = new System.Drawing.Size(156, 28);
			this.tbxNewPassword.TabIndex = 5;
			this.tbxNewPassword.TextChanged += new System.EventHandler(this.tbxNewPassword_TextChanged);
			// 
			// ckbxDisplay
			// 
			this.ckbxDisplay.AutoSize = true;
			this.ckbxDisplay.Location = new System.Drawing.Point(118, 8);
			this.ckbxDisplay.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.ckbxDisplay.Name = "ckbxDisplay";
			this.ckbxDisplay.Size = new System.Drawing.Size(81, 26);
			this.ckbxDisplay.TabIndex = 6;
			this.ckbxDisplay.Text = "Show";
			this.ckbxDisplay.UseVisualStyleBackColor = true;
			this.ckbxDisplay.CheckedChanged += new System.EventHandler(this.ckbxDisplay_CheckedChanged);
			// 
			// lblMode
			// 
			this.lblMode.AutoSize = true;
			this.lblMode.Location = new System.Drawing.Point(248, 87);
			this.lblMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblMode.Name = "lblMode";
			this.lblMode.Size = new System.Drawing.Size(122, 22);
			this.lblMode.TabIndex = 7;
			this.lblMode.Text = "****************";
			// 
			// FormPassword
			// 
			this.AcceptButton = this.butnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(385, 157);
			this.ControlBox = false;
			this.Controls.Add(this.lblMode);
			this.Controls.Add(this.ckbxDisplay);
			this.Controls.Add(this.tbxNewPassword);
			this.Controls.Add(this.tbxPassword);
			this.Controls.Add(this.lblNewPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
			this.Name = "FormPassword";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter Password";
			this.Load += new System.EventHandler(this.FormPassword_Load);
			this.Shown += new System.EventHandler(this.FormPassword_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region publicstatic functions

		/// <summary>
		/// enum list of mode in which to open existing jdb but decrypt the fsd data section using a new password.
		/// </summary>
		public enum EMode
		{
			/// <summary>
			/// an existing password is queried for in the script editor.
			/// </summary>
			QueryPassword,
			/// <summary>
			/// to 'Verify the current password' this is done by checking an existing password. the accepted password is also saved.
			/// </summary>
			VerifyPassword,
			/// <summary>
			/// Enter a new password this is for setting the existing password to being encrypted in the case of no previous password being set, or changing the password to a new password in the case of a previous password being set. the accepted password is saved.
			/// </summary>
			NewPassword
		};

		/// <summary>
		/// the hash implementaion in the encryption library.
		/// </summary>
		public enum EHash
		{
			SHA512,			// old hash option, crap
			SHA2			// new improved & simpler hash option.
		}

		/// <summary>
		/// Returns null for an EHash value not listed. SHA2 gives Base64 and SHA512 gives hex, so
		/// StoredPasswordHash must come from the same HashType, because the comparison is plain
		/// string equality.
		/// </summary>
		public static string HashPassword(string sPassword, EHash ehsh)
		{
			string shashP = null;

			switch (ehsh)
			{
				case EHash.SHA2:
					shashP = ShaHash.SHA2HashEncodeString(sPassword, ShaHash.EncodeStyle.Base64);
					break;
				case EHash.SHA512:
					shashP = ShaHash.SHA512HashStringToHex(sPassword);
					break;
			}

			return shashP;
		}

		/// <summary>
		/// Specifies the mode in which to open the dialog, it has 3 possible values described in EMode.
		/// </summary>
		public EMode Mode { get; private set; }

		/// <summary>
		/// Sets the minimum number of characters required for the password (to avoid an immediately empty aesKey.
		/// </summary>
		public int MinimumLength
		{
			set;
			get;
		}

		/// <summary>
		/// the accepted password after any selections or changes are made.
		/// </summary>
		public string Password { get; private set; }
		/// <summary>
		/// an exitsitng password to verify/check against the edited text inside the password field(s).
		/// </summary>
		public string OldPassword { get; private set; }
		/// <summary>
		/// the file whose name is shown in the title.
		/// </summary>
		public string FileNamePath { get; set; }
		/// <summary>
		/// hash of the current password for testing the validity of the dialog field password
		/// </summary>
		public string StoredPasswordHash { get; set; }
		/// <summary>
		/// can set to IGNORE any previous stored hash options and simply hang onto the password in a unencrypted hash.
		/// </summary>
		public bool IgnoreStoredPasswordHashes { get; set; }


		/// <summary>
		/// Sets the default HASH algorithm to use. Currently supports SHA512 or SHA2
		/// </summary>
		public EHash HashType { get; set; }

		/// <summary>
		/// default character to mask the password display value.
		/// </summary>
		private char PasswordMaskCharacter { get; set; }

		private int FullWindowHeight { get; set; }

		// set once the dialog has first been shown.
		bool HasBeenShown { get; set; }

		public FormPassword(EMode emd, string sOldPassword) {
			HashType = EHash.SHA2;


			Mode = emd;
			MinimumLength = 6;
			Password = null;
			OldPassword = sOldPassword;
			StoredPasswordHash = null;
			HasBeenShown = false;
			IgnoreStoredPasswordHashes = false;
			// Only QueryPassword may start without a current password. The check runs before
			// InitializeComponent, so a rejected call creates no controls.
			if (string.IsNullOrEmpty(sOldPassword)
				&& Mode != EMode.QueryPassword)
				throw new System.ApplicationException("Old/current password required not creating a password.");
			InitializeComponent();
		}

		private void FormPassword_Load(object sender, System.EventArgs e)
		{
			FullWindowHeight = this.Height;
			PasswordMaskCharacter = this.tbxPassword.PasswordChar;
			bool newPasswordMode = false;
			string title = "Enter Password";
			switch (Mode)
			{
				case EMode.VerifyPassword:
					title = "Enter Current Password";
					break;
				case EMode.QueryPassword:
					break;
				case EMode.NewPassword:
					title = "Enter a New Password";
					newPasswordMode = true;
					break;
				default:
					break;
			}
			this.Text = title;
			this.lblNewPassword.Visible =
				this.tbxNewPassword.Visible = newPasswordMode;

			FullWindowHeight = this.Height;
			if (!newPasswordMode)
			{
				// The height is cut to end just above lblMode, which hides the new-password row.
				// margin is the non-client border and title height, e.g. Height 196 with
				// ClientSize.Height 157 gives 39, so 87 + 39 = 126.
				int margin = this.Height - this.ClientSize.Height;
				FullWindowHeight = lblMode.Top + margin;
				lblNewPassword.Visible = false;
			}
			this.lblMode.Visible = false;

			string name = string.IsNullOrEmpty(FileNamePath) ? string.Empty : Path.GetFileName(FileNamePath);
			this.Text = string.Format("{0}: {1}", title, Path.GetFileName(name));

			HandleActivation();
		}

		private void FormPassword_Shown(object sender, System.EventArgs e)
		{
			if (!HasBeenShown)
			{
				HasBeenShown = true;
				// The height worked out in Load is applied only on the first Shown.
				this.Height = FullWindowHeight;
				this.tbxPassword.Focus();
			}
		}

		/// <summary>
		/// test for required mi.[pasword length
		/// </summary>
		/// <param name="stxt">string containing password</param>
		/// <returns></returns>
		private bool IsLengthOK(string stxt)
		{
			// Null, empty or shorter than MinimumLength fails. Empty still fails when
			// MinimumLength is 0.
			return !(string.IsNullOrEmpty(stxt) || stxt.Length < MinimumLength);
		}

		/// <summary>
		/// test for password length.
		/// </summary>
		/// <param name="tbx">textbox</param>
		/// <returns></returns>
		private bool IsLengthOK(TextBox tbx)
		{
			return IsLengthOK(tbx.Text);
		}

		/// <summary>
		/// for verification of an old password.
		/// </summary>
		/// <param name="tbx"></param>
		/// <returns></returns>
		private bool PasswordMatchesOldPassword(TextBox tbx)
		{
			// isOklength and == 
			return (IsLengthOK(tbx.Text)
				&& tbx.Text == OldPassword);
		}
		private bool PasswordHashMatches(TextBox tbx)
		{
			string sPromptedHash;
			bool bok = IsLengthOK(tbx.Text);
			if (!bok) return false;

			bok = !IgnoreStoredPasswordHashes;
			// When stored hashes are ignored, any entry long enough counts as a match.
			if (!bok)	// there may not be any stored hashes...
				return true;
			sPromptedHash = HashPassword(tbx.Text, HashType);

			// isOklength and hash matches stored hash.
			return (sPromptedHash == StoredPasswordHash);
		}

		private bool HavePasswordHash()
		{
			if (IgnoreStoredPasswordHashes)
				return false;

			return !string.IsNullOrEmpty(StoredPasswordHash);
		}

		/// <summary>
		/// used for verification of a previous password.
		/// </summary>
		/// <param name="tbx"></param>
		/// <returns></returns>
		private bool PasswordMatches(TextBox tbx)
		{
			// Without a plain current password, the entry is checked against the stored hash
			// instead.
			if (string.IsNullOrEmpty(OldPassword))
				return PasswordHashMatches(tbx);

			return PasswordMatchesOldPassword(tbx);
		}

		private void HandleActivation()
		{
			// '\0' turns masking off. The new-password box always follows the same setting.
			this.tbxPassword.PasswordChar = ckbxDisplay.Checked ? '\0' : PasswordMaskCharacter;
			this.tbxNewPassword.PasswordChar = tbxPassword.PasswordChar;
			bool bmatch = false;
			bool bOk = false;
			switch (Mode)
			{
				case EMode.VerifyPassword: // verify
					bOk = IsLengthOK(tbxPassword)
						&& PasswordMatchesOldPassword(this.tbxPassword);
					bmatch = bOk;
					break;
				case EMode.NewPassword:	// can be new in existing w hash.
					bOk = IsLengthOK(tbxNewPassword)
						&& IsLengthOK(tbxPassword)
						&& PasswordMatchesOldPassword(this.tbxPassword);
					break;
				case EMode.QueryPassword: // queried
					bOk = IsLengthOK(tbxPassword);
					// A hash match is required only when a usable stored hash exists. Otherwise
					// any entry of MinimumLength or more enables OK.
					if (bOk && HavePasswordHash())
					{
						bOk = bmatch = PasswordHashMatches(tbxPassword);
					}
					break;
				default:
					break;
			}
			// test len and for returned result!
			this.butnOK.Enabled = bOk;
			// A match sets Password and DialogResult to OK, which closes a modal dialog as soon as
			// the typed text matches, without a click. bmatch is never set in NewPassword mode, so
			// that mode always needs the OK button.
			if (bmatch)
			{
				Password = tbxPassword.Text;
				this.DialogResult = DialogResult.OK;
			}
		}

		private void butnOK_Click(object sender, System.EventArgs e)
		{
			// In NewPassword mode the value handed back is the new entry, not the confirmed
			// current one.
			bool bhm = EMode.NewPassword == Mode;
			if (bhm)
				Password = tbxNewPassword.Text;
			else
			{
				// With a usable stored hash, Password is not set here; in that case it was already set by
				// HandleActivation when the hash matched.
				bhm = EMode.QueryPassword == Mode && !HavePasswordHash();
				if (bhm)
					Password = tbxPassword.Text;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void ckbxDisplay_CheckedChanged(object sender, System.EventArgs e)
		{
			HandleActivation();
		}
		private void tbxPassword_TextChanged(object sender, System.EventArgs e)
		{
			HandleActivation();
		}

		private void tbxNewPassword_TextChanged(object sender, System.EventArgs e)
		{
			HandleActivation();
		}

		#endregion
	}
}
