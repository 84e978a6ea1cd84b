namespace ChordEdit
{
	partial class FormEquiv
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lvwForms = new System.Windows.Forms.ListView();
			this.colLeft = new System.Windows.Forms.ColumnHeader();
			this.colRight = new System.Windows.Forms.ColumnHeader();
			this.colKind = new System.Windows.Forms.ColumnHeader();
			this.tbxLeft = new System.Windows.Forms.TextBox();
			this.lblEquals = new System.Windows.Forms.Label();
			this.tbxRight = new System.Windows.Forms.TextBox();
			this.ckbxPartial = new System.Windows.Forms.CheckBox();
			this.butnAdd = new System.Windows.Forms.Button();
			this.butnRemove = new System.Windows.Forms.Button();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvwForms
			// 
			this.lvwForms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvwForms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colLeft,
			this.colRight,
			this.colKind});
			this.lvwForms.FullRowSelect = true;
			this.lvwForms.HideSelection = false;
			this.lvwForms.Location = new System.Drawing.Point(12, 12);
			this.lvwForms.Name = "lvwForms";
			this.lvwForms.Size = new System.Drawing.Size(360, 220);
			this.lvwForms.TabIndex = 0;
			this.lvwForms.UseCompatibleStateImageBehavior = false;
			this.lvwForms.View = System.Windows.Forms.View.Details;
			this.lvwForms.SelectedIndexChanged += new System.EventHandler(this.lvwForms_SelectedIndexChanged);
			// 
			// colLeft
			// 
			this.colLeft.Text = "Spelling";
			this.colLeft.Width = 130;
			// 
			// colRight
			// 
			this.colRight.Text = "Equals";
			this.colRight.Width = 130;
			// 
			// colKind
			// 
			this.colKind.Text = "Kind";
			this.colKind.Width = 80;
			// 
			// tbxLeft
			// 
			this.tbxLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tbxLeft.Location = new System.Drawing.Point(12, 242);
			this.tbxLeft.Name = "tbxLeft";
			this.tbxLeft.Size = new System.Drawing.Size(90, 22);
			this.tbxLeft.TabIndex = 1;
			this.tbxLeft.TextChanged += new System.EventHandler(this.tbx_TextChanged);
			// 
			// lblEquals
			// 
			this.lblEquals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblEquals.AutoSize = true;
			this.lblEquals.Location = new System.Drawing.Point(106, 245);
			this.lblEquals.Name = "lblEquals";
			this.lblEquals.Size = new System.Drawing.Size(16, 17);
			this.lblEquals.TabIndex = 2;
			this.lblEquals.Text = "=";
			// 
			// tbxRight
			// 
			this.tbxRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tbxRight.Location = new System.Drawing.Point(126, 242);
			this.tbxRight.Name = "tbxRight";
			this.tbxRight.Size = new System.Drawing.Size(90, 22);
			this.tbxRight.TabIndex = 3;
			this.tbxRight.TextChanged += new System.EventHandler(this.tbx_TextChanged);
			// 
			// ckbxPartial
			// 
			this.ckbxPartial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ckbxPartial.AutoSize = true;
			this.ckbxPartial.Location = new System.Drawing.Point(224, 244);
			this.ckbxPartial.Name = "ckbxPartial";
			this.ckbxPartial.Size = new System.Drawing.Size(71, 21);
			this.ckbxPartial.TabIndex = 4;
			this.ckbxPartial.Text = "Partial";
			this.ckbxPartial.UseVisualStyleBackColor = true;
			// 
			// butnAdd
			// 
			this.butnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnAdd.Location = new System.Drawing.Point(302, 238);
			this.butnAdd.Name = "butnAdd";
			this.butnAdd.Size = new System.Drawing.Size(70, 30);
			this.butnAdd.TabIndex = 5;
			this.butnAdd.Text = "Add";
			this.butnAdd.UseVisualStyleBackColor = true;
			this.butnAdd.Click += new System.EventHandler(this.butnAdd_Click);
			// 
			// butnRemove
			// 
			this.butnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.butnRemove.Location = new System.Drawing.Point(12, 280);
			this.butnRemove.Name = "butnRemove";
			this.butnRemove.Size = new System.Drawing.Size(87, 30);
			this.butnRemove.TabIndex = 6;
			this.butnRemove.Text = "Remove";
			this.butnRemove.UseVisualStyleBackColor = true;
			this.butnRemove.Click += new System.EventHandler(this.butnRemove_Click);
			// 
			// butnOK
			// 
			this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnOK.Location = new System.Drawing.Point(191, 280);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 7;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(285, 280);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 8;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormEquiv
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(384, 322);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.butnRemove);
			this.Controls.Add(this.butnAdd);
			this.Controls.Add(this.ckbxPartial);
			this.Controls.Add(this.tbxRight);
			this.Controls.Add(this.lblEquals);
			this.Controls.Add(this.tbxLeft);
			this.Controls.Add(this.lvwForms);
			this.MinimizeBox = false;
			this.Name = "FormEquiv";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Equivalent Chord Names";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ListView lvwForms;
		private System.Windows.Forms.ColumnHeader colLeft;
		private System.Windows.Forms.ColumnHeader colRight;
		private System.Windows.Forms.ColumnHeader colKind;
		private System.Windows.Forms.TextBox tbxLeft;
		private System.Windows.Forms.Label lblEquals;
		private System.Windows.Forms.TextBox tbxRight;
		private System.Windows.Forms.CheckBox ckbxPartial;
		private System.Windows.Forms.Button butnAdd;
		private System.Windows.Forms.Button butnRemove;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
