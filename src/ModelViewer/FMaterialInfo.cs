/*
 * Shows a read-only two-column grid describing a set of materials passed in as native arrays, with
 * a Close button under it. The constructor builds the controls, then adds three rows per material:
 * its name, its index, and its primary texture or "None". If anything in the constructor throws,
 * the finally block disposes the half-built form before the exception propagates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ModelViewer {
  public class FMaterialInfo: Form {
    /// <summary>
    /// Each array needs at least nMaterial entries, and each name and non-null texture must be a
    /// null-terminated string. If nMaterial is zero or less, the grid stays empty.
    /// </summary>
    public unsafe FMaterialInfo(int nMaterial, sbyte** pMaterialName, int* piMaterial, sbyte** pMaterialTexture): 
      base() {
      #region Block to dispose of the form if construction fails.
      // This stays false when any step before the end of construction throws, which makes the
      // finally block dispose the form.
      Boolean bSkipDispose = false;
      try {
      #endregion
      InitializeComponent();
      if (0 < nMaterial) { /// Require one material at least
        // nRow is the grid index of the third row in the current material's group, and nRow - 2
        // and nRow - 1 are its first two rows. For example, material 1 uses nRow 5, which fills
        // rows 3, 4 and 5.
        Int32 nRow = 2; /// Start rows at 2.
        Int32 i; /// Loop counter.
          for (i = 0; i < nMaterial; i++) {
            MaterialDataGridView.Rows.Add();
            MaterialDataGridView.Rows[nRow - 2].Cells[0].Value = "Material name: ";
            MaterialDataGridView.Rows[nRow - 2].Cells[1].Value = new String(pMaterialName[i]);
            MaterialDataGridView.Rows.Add();
            MaterialDataGridView.Rows[nRow - 1].Cells[0].Value = "Material index: ";
            MaterialDataGridView.Rows[nRow - 1].Cells[1].Value = "" + piMaterial[i];
            MaterialDataGridView.Rows.Add();
            MaterialDataGridView.Rows[nRow].Cells[0].Value = "Primary texture: ";
            // A null texture pointer is never read; "None" is shown instead.
            if (null != pMaterialTexture[i]) {
              MaterialDataGridView.Rows[nRow].Cells[1].Value = new String(pMaterialTexture[i]);
            } else {
              MaterialDataGridView.Rows[nRow].Cells[1].Value = "None";
            }
            nRow += 3;
          } /// for each material.
      } /// if we have materials
      #region Block to dispose of the form if construction fails.
      bSkipDispose = true;
      } finally {
        if (!bSkipDispose) {
          base.Dispose(true);
        }
      }
      #endregion
    }
    
    private System.Windows.Forms.DataGridView MaterialDataGridView;
    private System.Windows.Forms.SplitContainer SplitContainer;
    /// Required designer variable.
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Button CloseButton;
    private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn ValueColumn;

    /// Clean up any resources being used.
    private void DisposeComponents() {
      if (components != null) {
        components.Dispose();
      }
    }

    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    private void InitializeComponent() {
      this.MaterialDataGridView = new System.Windows.Forms.DataGridView();
      this.InfoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.SplitContainer = new System.Windows.Forms.SplitContainer();
      this.CloseButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.MaterialDataGridView)).BeginInit();
      this.SplitContainer.Panel1.SuspendLayout();
      this.SplitContainer.Panel2.SuspendLayout();
      this.SplitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // MaterialDataGridView
      // 
      this.MaterialDataGridView.AllowUserToResizeRows = false;
      this.MaterialDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.MaterialDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.MaterialDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InfoColumn,
            this.ValueColumn});
      this.MaterialDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MaterialDataGridView.Location = new System.Drawing.Point(0, 0);
      this.MaterialDataGridView.Name = "MaterialDataGridView";
      this.MaterialDataGridView.ReadOnly = true;
      this.MaterialDataGridView.RowHeadersVisible = false;
      this.MaterialDataGridView.Size = new System.Drawing.Size(504, 351);
      this.MaterialDataGridView.TabIndex = 0;
      // 
      // InfoColumn
      // 
      this.InfoColumn.HeaderText = "Info";
      this.InfoColumn.Name = "InfoColumn";
      this.InfoColumn.ReadOnly = true;
      // 
      // ValueColumn
      // 
      this.ValueColumn.HeaderText = "Value";
      this.ValueColumn.Name = "ValueColumn";
      this.ValueColumn.FillWeight = 150f;
      this.ValueColumn.ReadOnly = true;
      // 
      // SplitContainer
      // 
      this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SplitContainer.Location = new System.Drawing.Point(0, 0);
      this.SplitContainer.Name = "SplitContainer";
      this.SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // SplitContainer.Panel1
      // 
      this.SplitContainer.Panel1.Controls.Add(this.MaterialDataGridView);
      // 
      // SplitContainer.Panel2
      // 
      this.SplitContainer.Panel2.Controls.Add(this.CloseButton);
      this.SplitContainer.Size = new System.Drawing.Size(504, 396);
      this.SplitContainer.SplitterDistance = 351;
      this.SplitContainer.TabIndex = 1;
      // 
      // CloseButton
      // 
      this.CloseButton.Location = new System.Drawing.Point(417, 6);
      this.CloseButton.Name = "CloseButton";
      this.CloseButton.Size = new System.Drawing.Size(75, 23);
      this.CloseButton.TabIndex = 0;
      this.CloseButton.Text = "Close";
      this.CloseButton.UseVisualStyleBackColor = true;
      this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // FMaterialInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(504, 396);
      this.Controls.Add(this.SplitContainer);
      this.Name = "FMaterialInfo";
      this.Text = "Material information";
      ((System.ComponentModel.ISupportInitialize)(this.MaterialDataGridView)).EndInit();
      this.SplitContainer.Panel1.ResumeLayout(false);
      this.SplitContainer.Panel2.ResumeLayout(false);
      this.SplitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private void CloseButton_Click(Object sender, EventArgs e) {
      Close();
    }

    /// <summary>
    /// The finally block makes sure the base form is disposed even if disposing the components
    /// throws.
    /// </summary>
    protected override void Dispose(Boolean disposing) {
      if (disposing) {
        #region Block to ensure component disposal.
        try {
        #endregion
        DisposeComponents();
        #region Block to ensure base class resource disposal.
        } finally {
          base.Dispose(true);
        }
        #endregion
      } else {
        base.Dispose(false);
      }
    }
  } /// class
} /// namespace
