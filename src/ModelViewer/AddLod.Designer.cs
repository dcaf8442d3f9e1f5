namespace ModelViewer
{
	public partial class AddLod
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
			this.CameraDistanceLabel = new System.Windows.Forms.Label();
			this.CameraDistanceUpDown = new System.Windows.Forms.NumericUpDown();
			this.DetailLabel = new System.Windows.Forms.Label();
			this.DetailUpDown = new System.Windows.Forms.NumericUpDown();
			this.AddButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.CameraDistanceUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DetailUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// CameraDistanceLabel
			// 
			this.CameraDistanceLabel.AutoSize = true;
			this.CameraDistanceLabel.Location = new System.Drawing.Point(12, 14);
			this.CameraDistanceLabel.Name = "CameraDistanceLabel";
			this.CameraDistanceLabel.TabIndex = 0;
			this.CameraDistanceLabel.Text = "Camera distance:";
			// 
			// CameraDistanceUpDown
			// 
			this.CameraDistanceUpDown.DecimalPlaces = 1;
			this.CameraDistanceUpDown.Location = new System.Drawing.Point(200, 12);
			this.CameraDistanceUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.CameraDistanceUpDown.Name = "CameraDistanceUpDown";
			this.CameraDistanceUpDown.Size = new System.Drawing.Size(90, 20);
			this.CameraDistanceUpDown.TabIndex = 1;
			// 
			// DetailLabel
			// 
			this.DetailLabel.AutoSize = true;
			this.DetailLabel.Location = new System.Drawing.Point(12, 44);
			this.DetailLabel.Name = "DetailLabel";
			this.DetailLabel.TabIndex = 2;
			this.DetailLabel.Text = "Detail kept at that distance (%):";
			// 
			// DetailUpDown
			// 
			this.DetailUpDown.Location = new System.Drawing.Point(200, 42);
			this.DetailUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.DetailUpDown.Name = "DetailUpDown";
			this.DetailUpDown.Size = new System.Drawing.Size(90, 20);
			this.DetailUpDown.TabIndex = 3;
			this.DetailUpDown.Value = new decimal(new int[] { 100, 0, 0, 0 });
			// 
			// AddButton
			// 
			this.AddButton.Location = new System.Drawing.Point(215, 75);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(75, 23);
			this.AddButton.TabIndex = 4;
			this.AddButton.Text = "Add";
			this.AddButton.UseVisualStyleBackColor = true;
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// AddLod
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(302, 110);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.DetailUpDown);
			this.Controls.Add(this.DetailLabel);
			this.Controls.Add(this.CameraDistanceUpDown);
			this.Controls.Add(this.CameraDistanceLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AddLod";
			this.Text = "Add level of detail";
			((System.ComponentModel.ISupportInitialize)(this.CameraDistanceUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DetailUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label CameraDistanceLabel;
		private System.Windows.Forms.NumericUpDown CameraDistanceUpDown;
		private System.Windows.Forms.Label DetailLabel;
		private System.Windows.Forms.NumericUpDown DetailUpDown;
		private System.Windows.Forms.Button AddButton;
	}//public partial class AddLod : Form
}//namespace ModelViewer
