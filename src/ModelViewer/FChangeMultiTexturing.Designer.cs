namespace ModelViewer
{
	public partial class FChangeMultiTexturing
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			this.ApplyButton = new System.Windows.Forms.Button();
			this.TexturingDataGridView = new System.Windows.Forms.DataGridView();
			this.Stage = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Texture = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TextureChoiceButton = new System.Windows.Forms.DataGridViewButtonColumn();
			this.TextureCoordinate = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.TextureOperation = new System.Windows.Forms.DataGridViewComboBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.TexturingDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// ApplyButton
			// 
			this.ApplyButton.Location = new System.Drawing.Point(324, 255);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(75, 23);
			this.ApplyButton.TabIndex = 1;
			this.ApplyButton.Text = "Apply";
			this.ApplyButton.UseVisualStyleBackColor = true;
			this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// TexturingDataGridView
			// 
			this.TexturingDataGridView.AllowUserToAddRows = false;
			this.TexturingDataGridView.AllowUserToDeleteRows = false;
			this.TexturingDataGridView.AllowUserToResizeRows = false;
			this.TexturingDataGridView.BackgroundColor = System.Drawing.Color.White;
			this.TexturingDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.TexturingDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Stage,
            this.Texture,
            this.TextureChoiceButton,
            this.TextureCoordinate,
            this.TextureOperation});
			this.TexturingDataGridView.Location = new System.Drawing.Point(11, 11);
			this.TexturingDataGridView.Name = "TexturingDataGridView";
			this.TexturingDataGridView.RowHeadersVisible = false;
			this.TexturingDataGridView.Size = new System.Drawing.Size(388, 235);
			this.TexturingDataGridView.TabIndex = 2;
			this.TexturingDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.TexturingDataGridView_CellValueChanged);
			this.TexturingDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.TexturingDataGridView_CellContentClick);
			// 
			// Stage
			// 
			this.Stage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Stage.FillWeight = 55F;
			this.Stage.HeaderText = "Stage";
			this.Stage.Name = "Stage";
			this.Stage.ReadOnly = true;
			this.Stage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Stage.ToolTipText = "The texture stage. The number of available texture stages is graphics device dependent.";
			// 
			// Texture
			// 
			this.Texture.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Texture.FillWeight = 200F;
			this.Texture.HeaderText = "Texture";
			this.Texture.Name = "Texture";
			this.Texture.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Texture.ToolTipText = "The file the texture is to be loaded from.";
			// 
			// TextureChoiceButton
			// 
			this.TextureChoiceButton.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.TextureChoiceButton.FillWeight = 30F;
			this.TextureChoiceButton.HeaderText = "";
			this.TextureChoiceButton.Name = "TextureChoiceButton";
			this.TextureChoiceButton.ReadOnly = true;
			this.TextureChoiceButton.ToolTipText = "Brows for other texture files";
			// 
			// TextureCoordinate
			// 
			this.TextureCoordinate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.TextureCoordinate.FillWeight = 80F;
			this.TextureCoordinate.HeaderText = "Texture coordinate set";
			this.TextureCoordinate.Name = "TextureCoordinate";
			this.TextureCoordinate.ToolTipText = "The texture coordinate set that is to be used. The number of available texture co" +
				"ordinate sets depends on the model.";
			// 
			// TextureOperation
			// 
			this.TextureOperation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.TextureOperation.FillWeight = 140F;
			this.TextureOperation.HeaderText = "Texture operation";
			this.TextureOperation.Name = "TextureOperation";
			this.TextureOperation.ToolTipText = "The texture operation that is to be used. It defines how the color of the previou" +
				"s stage will be combined with the color of the texture.";
			// 
			// FChangeMultiTexturing
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(410, 284);
			this.Controls.Add(this.TexturingDataGridView);
			this.Controls.Add(this.ApplyButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FChangeMultiTexturing";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.Text = "Change multi texturing";
			((System.ComponentModel.ISupportInitialize)(this.TexturingDataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView TexturingDataGridView;
		private System.Windows.Forms.Button ApplyButton;
		private System.Windows.Forms.DataGridViewTextBoxColumn Stage;
		private System.Windows.Forms.DataGridViewTextBoxColumn Texture;
		private System.Windows.Forms.DataGridViewButtonColumn TextureChoiceButton;
		private System.Windows.Forms.DataGridViewComboBoxColumn TextureCoordinate;
		private System.Windows.Forms.DataGridViewComboBoxColumn TextureOperation;
	}
}
