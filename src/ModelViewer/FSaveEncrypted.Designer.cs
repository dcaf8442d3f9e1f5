namespace ModelViewer
{
	public partial class FSaveEncrypted
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OutputFileLabel = new System.Windows.Forms.Label();
			this.OutputFileTextBox = new System.Windows.Forms.TextBox();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.ExportResourcesCheckBox = new System.Windows.Forms.CheckBox();
			this.SaveButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// OutputFileLabel
			// 
			this.OutputFileLabel.AutoSize = true;
			this.OutputFileLabel.Location = new System.Drawing.Point(12, 15);
			this.OutputFileLabel.Name = "OutputFileLabel";
			this.OutputFileLabel.TabIndex = 0;
			this.OutputFileLabel.Text = "Output file:";
			// 
			// OutputFileTextBox
			// 
			this.OutputFileTextBox.Location = new System.Drawing.Point(80, 12);
			this.OutputFileTextBox.Name = "OutputFileTextBox";
			this.OutputFileTextBox.Size = new System.Drawing.Size(220, 20);
			this.OutputFileTextBox.TabIndex = 1;
			// 
			// BrowseButton
			// 
			this.BrowseButton.Location = new System.Drawing.Point(306, 10);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.Size = new System.Drawing.Size(75, 23);
			this.BrowseButton.TabIndex = 2;
			this.BrowseButton.Text = "Browse";
			this.BrowseButton.UseVisualStyleBackColor = true;
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// PasswordLabel
			// 
			this.PasswordLabel.AutoSize = true;
			this.PasswordLabel.Location = new System.Drawing.Point(12, 45);
			this.PasswordLabel.Name = "PasswordLabel";
			this.PasswordLabel.TabIndex = 3;
			this.PasswordLabel.Text = "Password:";
			// 
			// PasswordTextBox
			// 
			this.PasswordTextBox.Location = new System.Drawing.Point(80, 42);
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.PasswordChar = '*';
			this.PasswordTextBox.Size = new System.Drawing.Size(220, 20);
			this.PasswordTextBox.TabIndex = 4;
			// 
			// ExportResourcesCheckBox
			// 
			this.ExportResourcesCheckBox.AutoSize = true;
			this.ExportResourcesCheckBox.Location = new System.Drawing.Point(15, 75);
			this.ExportResourcesCheckBox.Name = "ExportResourcesCheckBox";
			this.ExportResourcesCheckBox.TabIndex = 5;
			this.ExportResourcesCheckBox.Text = "Export resources";
			this.ExportResourcesCheckBox.UseVisualStyleBackColor = true;
			// 
			// SaveButton
			// 
			this.SaveButton.Location = new System.Drawing.Point(306, 100);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Size = new System.Drawing.Size(75, 23);
			this.SaveButton.TabIndex = 6;
			this.SaveButton.Text = "Save";
			this.SaveButton.UseVisualStyleBackColor = true;
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// FSaveEncrypted
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(393, 135);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.ExportResourcesCheckBox);
			this.Controls.Add(this.PasswordTextBox);
			this.Controls.Add(this.PasswordLabel);
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.OutputFileTextBox);
			this.Controls.Add(this.OutputFileLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FSaveEncrypted";
			this.Text = "Save as";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label OutputFileLabel;
		private System.Windows.Forms.TextBox OutputFileTextBox;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.CheckBox ExportResourcesCheckBox;
		private System.Windows.Forms.Button SaveButton;
	}//public partial class FSaveEncrypted : Form
}//namespace ModelViewer
