namespace ModelViewer
{
	public partial class FChangeMaterialColor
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
			if (disposing)
			{
				try
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DiffuseLabel = new System.Windows.Forms.Label();
			this.EmissiveLabel = new System.Windows.Forms.Label();
			this.DiffuseButton = new System.Windows.Forms.Button();
			this.EmissiveButton = new System.Windows.Forms.Button();
			this.DiffusePanel = new System.Windows.Forms.Panel();
			this.EmissivePanel = new System.Windows.Forms.Panel();
			this.TransparencyLabel = new System.Windows.Forms.Label();
			this.TransparencyTrackBar = new System.Windows.Forms.TrackBar();
			this.ApplyButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.TransparencyTrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// DiffuseLabel
			// 
			this.DiffuseLabel.AutoSize = true;
			this.DiffuseLabel.Location = new System.Drawing.Point(12, 9);
			this.DiffuseLabel.Name = "DiffuseLabel";
			this.DiffuseLabel.Size = new System.Drawing.Size(69, 13);
			this.DiffuseLabel.TabIndex = 0;
			this.DiffuseLabel.Text = "Diffuse color:";
			// 
			// EmissiveLabel
			// 
			this.EmissiveLabel.AutoSize = true;
			this.EmissiveLabel.Location = new System.Drawing.Point(195, 9);
			this.EmissiveLabel.Name = "EmissiveLabel";
			this.EmissiveLabel.Size = new System.Drawing.Size(77, 13);
			this.EmissiveLabel.TabIndex = 1;
			this.EmissiveLabel.Text = "Emissive color:";
			// 
			// DiffuseButton
			// 
			this.DiffuseButton.Location = new System.Drawing.Point(87, 4);
			this.DiffuseButton.Name = "DiffuseButton";
			this.DiffuseButton.Size = new System.Drawing.Size(75, 23);
			this.DiffuseButton.TabIndex = 2;
			this.DiffuseButton.Text = "Change";
			this.DiffuseButton.UseVisualStyleBackColor = true;
			this.DiffuseButton.Click += new System.EventHandler(this.DiffuseButton_Click);
			// 
			// EmissiveButton
			// 
			this.EmissiveButton.Location = new System.Drawing.Point(278, 4);
			this.EmissiveButton.Name = "EmissiveButton";
			this.EmissiveButton.Size = new System.Drawing.Size(75, 23);
			this.EmissiveButton.TabIndex = 3;
			this.EmissiveButton.Text = "Change";
			this.EmissiveButton.UseVisualStyleBackColor = true;
			this.EmissiveButton.Click += new System.EventHandler(this.EmissiveButton_Click);
			// 
			// DiffusePanel
			// 
			this.DiffusePanel.BackColor = System.Drawing.Color.Black;
			this.DiffusePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DiffusePanel.Location = new System.Drawing.Point(15, 33);
			this.DiffusePanel.Name = "DiffusePanel";
			this.DiffusePanel.Size = new System.Drawing.Size(100, 100);
			this.DiffusePanel.TabIndex = 4;
			this.DiffusePanel.Click += new System.EventHandler(this.DiffuseButton_Click);
			// 
			// EmissivePanel
			// 
			this.EmissivePanel.BackColor = System.Drawing.Color.Black;
			this.EmissivePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.EmissivePanel.Location = new System.Drawing.Point(198, 33);
			this.EmissivePanel.Name = "EmissivePanel";
			this.EmissivePanel.Size = new System.Drawing.Size(100, 100);
			this.EmissivePanel.TabIndex = 5;
			this.EmissivePanel.Click += new System.EventHandler(this.EmissiveButton_Click);
			// 
			// TransparencyLabel
			// 
			this.TransparencyLabel.AutoSize = true;
			this.TransparencyLabel.Location = new System.Drawing.Point(15, 162);
			this.TransparencyLabel.Name = "TransparencyLabel";
			this.TransparencyLabel.Size = new System.Drawing.Size(141, 13);
			this.TransparencyLabel.TabIndex = 6;
			this.TransparencyLabel.Text = "Transparency (currently 0%):";
			// 
			// TransparencyTrackBar
			// 
			this.TransparencyTrackBar.Location = new System.Drawing.Point(18, 179);
			this.TransparencyTrackBar.Maximum = 100;
			this.TransparencyTrackBar.Name = "TransparencyTrackBar";
			this.TransparencyTrackBar.Size = new System.Drawing.Size(339, 45);
			this.TransparencyTrackBar.TabIndex = 7;
			this.TransparencyTrackBar.TickFrequency = 10;
			this.TransparencyTrackBar.ValueChanged += new System.EventHandler(this.TransparencyTrackBar_ValueChanged);
			// 
			// ApplyButton
			// 
			this.ApplyButton.Location = new System.Drawing.Point(305, 233);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(52, 23);
			this.ApplyButton.TabIndex = 8;
			this.ApplyButton.Text = "Apply";
			this.ApplyButton.UseVisualStyleBackColor = true;
			this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// FChangeMaterialColor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(370, 268);
			this.Controls.Add(this.ApplyButton);
			this.Controls.Add(this.TransparencyTrackBar);
			this.Controls.Add(this.TransparencyLabel);
			this.Controls.Add(this.EmissivePanel);
			this.Controls.Add(this.DiffusePanel);
			this.Controls.Add(this.EmissiveButton);
			this.Controls.Add(this.DiffuseButton);
			this.Controls.Add(this.EmissiveLabel);
			this.Controls.Add(this.DiffuseLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FChangeMaterialColor";
			this.Text = "Change material color";
			((System.ComponentModel.ISupportInitialize)(this.TransparencyTrackBar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label DiffuseLabel;
		private System.Windows.Forms.Label EmissiveLabel;
		private System.Windows.Forms.Button DiffuseButton;
		private System.Windows.Forms.Button EmissiveButton;
		private System.Windows.Forms.Panel DiffusePanel;
		private System.Windows.Forms.Panel EmissivePanel;
		private System.Windows.Forms.Label TransparencyLabel;
		private System.Windows.Forms.TrackBar TransparencyTrackBar;
		private System.Windows.Forms.Button ApplyButton;
	}//public partial class FChangeMaterialColor : Form
}//namespace ModelViewer
