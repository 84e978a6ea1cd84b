namespace ChordEdit
{
	partial class FormChordAssessment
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
			this.lblGroup = new System.Windows.Forms.Label();
			this.cbxGroup = new System.Windows.Forms.ComboBox();
			this.dgvParams = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblStatus = new System.Windows.Forms.Label();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvParams)).BeginInit();
			this.SuspendLayout();
			// 
			// lblGroup
			// 
			this.lblGroup.AutoSize = true;
			this.lblGroup.Location = new System.Drawing.Point(12, 15);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(97, 17);
			this.lblGroup.TabIndex = 0;
			this.lblGroup.Text = "Parameter set:";
			// 
			// cbxGroup
			// 
			this.cbxGroup.FormattingEnabled = true;
			this.cbxGroup.Location = new System.Drawing.Point(115, 12);
			this.cbxGroup.Name = "cbxGroup";
			this.cbxGroup.Size = new System.Drawing.Size(220, 24);
			this.cbxGroup.TabIndex = 1;
			this.cbxGroup.SelectedIndexChanged += new System.EventHandler(this.cbxGroup_SelectedIndexChanged);
			// 
			// dgvParams
			// 
			this.dgvParams.AllowUserToAddRows = false;
			this.dgvParams.AllowUserToDeleteRows = false;
			this.dgvParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colName,
			this.colValue,
			this.colMin,
			this.colMax});
			this.dgvParams.Location = new System.Drawing.Point(12, 44);
			this.dgvParams.Name = "dgvParams";
			this.dgvParams.RowHeadersWidth = 30;
			this.dgvParams.Size = new System.Drawing.Size(600, 400);
			this.dgvParams.TabIndex = 2;
			this.dgvParams.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvParams_CellValidating);
			this.dgvParams.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvParams_CellValueChanged);
			// 
			// colName
			// 
			this.colName.HeaderText = "Parameter";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			this.colName.Width = 270;
			// 
			// colValue
			// 
			this.colValue.HeaderText = "Value";
			this.colValue.Name = "colValue";
			this.colValue.Width = 100;
			// 
			// colMin
			// 
			this.colMin.HeaderText = "Minimum";
			this.colMin.Name = "colMin";
			this.colMin.ReadOnly = true;
			this.colMin.Width = 90;
			// 
			// colMax
			// 
			this.colMax.HeaderText = "Maximum";
			this.colMax.Name = "colMax";
			this.colMax.ReadOnly = true;
			this.colMax.Width = 90;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.ForeColor = System.Drawing.Color.DarkRed;
			this.lblStatus.Location = new System.Drawing.Point(118, 456);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(300, 20);
			this.lblStatus.TabIndex = 4;
			// 
			// butnOK
			// 
			this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnOK.Location = new System.Drawing.Point(431, 452);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 5;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnCancel.CausesValidation = false;
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(525, 452);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 6;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormChordAssessment
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(624, 494);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.dgvParams);
			this.Controls.Add(this.cbxGroup);
			this.Controls.Add(this.lblGroup);
			this.MinimizeBox = false;
			this.Name = "FormChordAssessment";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chord Quality Assessment";
			((System.ComponentModel.ISupportInitialize)(this.dgvParams)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblGroup;
		private System.Windows.Forms.ComboBox cbxGroup;
		private System.Windows.Forms.DataGridView dgvParams;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMin;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMax;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
