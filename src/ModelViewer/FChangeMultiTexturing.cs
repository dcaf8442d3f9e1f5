/*
 * A dialog for editing per-stage texturing: the constructor copies the caller's unmanaged buffers
 * into one grid row per stage, the user edits paths, coordinate sets and operations in the grid,
 * and GetCollectedData writes every row back into caller buffers and reports whether Apply was
 * pressed. Operations travel through the grid as display strings and are converted by the two
 * matching helpers, so their strings must stay identical apart from letter case. Cells are read by
 * column index: 1 texture path, 2 browse button, 3 coordinate set, 4 operation.
 */
using U3DMV;
using System;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class FChangeMultiTexturing : Form
	{
		/// <summary>
		/// Set only by Apply, so closing the form any other way makes GetCollectedData return
		/// false.
		/// </summary>
		private bool ApplyClicked;
		/// <summary>
		/// Row count; it bounds every loop over the grid and over the output buffers.
		/// </summary>
		private uint nTextureStage;

		/// <summary>
		/// Description|pattern pairs for the browse dialog; the first pair is the one selected when
		/// the dialog opens.
		/// </summary>
		internal const string TextureFilter =
						"All supported file formats (*.png, *.bmp, *.tga, *.jpg, *.dds, *.ppm, *dib)|*.png;*.bmp;*.tga;*.jpg;*.dds;*.ppm;*dib"
						+ "|Portable network graphics (*.png)|*.png"
						+ "|Microsoft Bitmaps (*.bmp)|*.bmp"
						+ "|Truevision Targa files (*.tga)|*.tga"
						+ "|JPEG image files (*.jpg)|*.jpg"
						+ "|Direct Draw surfaces (*.dds)|*.dds"
						+ "|Portable pixmap files (*.ppm)|*.ppm"
						+ "|Device independent bitmaps (*.dib)|*.dib"
						+ "|All files|*.*";

		/// <summary>
		/// One row per stage, filled from the buffers, which must hold nTextureStage items each. A
		/// row after the first is shown only when the row before has a texture.
		/// </summary>
		unsafe public FChangeMultiTexturing(uint nTextureStage, string[] pTextureFile, ushort* piTexCoordSet, U3DMV_TEXTURE_OPERATION* pTextureOperation)
		{
			InitializeComponent();
			this.nTextureStage = nTextureStage;
			// Offers coordinate sets 0 to 7 as the same strings GetCollectedData later matches
			// against.
			for (ushort k = 0; k < 8; ++k)
			{
				TextureCoordinate.Items.Add("" + k);
			}
			foreach (U3DMV_TEXTURE_OPERATION Operation in Enum.GetValues(typeof(U3DMV_TEXTURE_OPERATION)))
			{
				TextureOperation.Items.Add(TextureOperationEnumToString(Operation));
			}
			// All rows exist before any is filled, since a texture path reveals the row after it.
			TexturingDataGridView.Rows.Add((int)nTextureStage);
			for (int i = 0; i < nTextureStage; ++i)
			{
				// The first row is always shown; a later row needs a previous path longer than two
				// characters, e.g. paths "a.png", "", "x" show rows 0 and 1 and hide row 2.
				TexturingDataGridView.Rows[i].Visible = i == 0 || pTextureFile[i - 1].Length > 2;
				// Values follow the column order; the browse button column takes null.
				TexturingDataGridView.Rows[i].SetValues("" + i, pTextureFile[i], null, "" + piTexCoordSet[i], TextureOperationEnumToString(pTextureOperation[i]));
			}
			ApplyClicked = false;
		}

		/// <summary>
		/// Writes all nTextureStage items of each buffer, hidden rows included, from the grid's
		/// current cells.
		/// </summary>
		unsafe public bool GetCollectedData(string[] pTextureFile, ushort* piOutTexCoordSet, U3DMV_TEXTURE_OPERATION* pOutTextureOperation)
		{
			for (uint i = 0; i < nTextureStage; ++i)
			{
				if (TexturingDataGridView.Rows[(int)i].Cells[1].Value != null)
				{
					pTextureFile[i] = TexturingDataGridView.Rows[(int)i].Cells[1].Value.ToString();
				}
				else
				{
					// An empty texture cell is handed back as an empty path rather than null.
					pTextureFile[i] = "";
				}

				// Compares the cell text with "0" to "7"; text that matches none of them leaves
				// that output item unchanged.
				for (ushort k = 0; k < 8; ++k)
				{
					if (TexturingDataGridView.Rows[(int)i].Cells[3].Value != null)
					{
						if (TexturingDataGridView.Rows[(int)i].Cells[3].Value.ToString() == "" + k)
						{
							piOutTexCoordSet[i] = k;
						}
					}
					else
					{
						piOutTexCoordSet[i] = 0;
					}
				}
				if (TexturingDataGridView.Rows[(int)i].Cells[4].Value != null)
				{
					pOutTextureOperation[i] = TextureOperationStringToEnum(TexturingDataGridView.Rows[(int)i].Cells[4].Value.ToString());
				}
				else
				{
					// A row with no operation chosen is handed back as disabled.
					pOutTextureOperation[i] = U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DISABLE;
				}

			}//for (uint i = 0; i < nTextureStage; ++i)
			return ApplyClicked;
		}

		/// <summary>
		/// Any value outside the listed cases is shown as Disabled.
		/// </summary>
		private string TextureOperationEnumToString(U3DMV_TEXTURE_OPERATION TextureOperation)
		{
			switch (TextureOperation)
			{
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DISABLE:				return "Disabled";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION:		return "Multiplication";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_2:	return "Multiplication *2";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_4:	return "Multiplication *4";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION:				return "Addition";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128:	return "Addition -128";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128_2:	return "(Addition -128)*2";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_SUBTRACTION:			return "Subtraction";
				case U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DOT_PRODUCT:			return "Dot product";
				default:																	return "Disabled";
			}
		}

		private U3DMV_TEXTURE_OPERATION TextureOperationStringToEnum(string TextureOperation)
		{
			// Lower-casing lets the lower-case literals below match the capitalised display
			// strings; text that matches none falls through to DISABLE.
			TextureOperation = TextureOperation.ToLower();
			if (TextureOperation == "disabled")					return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DISABLE;
			if (TextureOperation == "multiplication")			return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION;
			if (TextureOperation == "multiplication *2")		return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_2;
			if (TextureOperation == "multiplication *4")		return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_MULTIPLICATION_BY_4;
			if (TextureOperation == "addition")					return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION;
			if (TextureOperation == "addition -128")			return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128;
			if (TextureOperation == "(addition -128)*2")		return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_ADDITION_MINUS_128_2;
			if (TextureOperation == "subtraction")				return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_SUBTRACTION;
			if (TextureOperation == "dot product")				return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DOT_PRODUCT;
			return U3DMV_TEXTURE_OPERATION.U3DMV_TEXTURE_OPERATION_DISABLE;
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			ApplyClicked = true;

			Close();
		}

		private void TexturingDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Column 2 is the browse button; RowIndex -1 is the header row, so header clicks are
			// ignored.
			if (e.ColumnIndex == 2 && e.RowIndex >= 0)
			{
				//the Browse Files window
				using (OpenFileDialog Dlg = new OpenFileDialog())
				{
					// Starts the file dialog at the cell's current path, if there is one.
					if (TexturingDataGridView.Rows[e.RowIndex].Cells[1].Value != null)
					{
						Dlg.FileName = TexturingDataGridView.Rows[e.RowIndex].Cells[1].Value.ToString();
					}
					else
					{
						Dlg.FileName = "";
					}

					Dlg.Filter = TextureFilter;
					Dlg.ShowDialog();
					// Setting the cell raises CellValueChanged, which may reveal the next row.
					TexturingDataGridView.Rows[e.RowIndex].Cells[1].Value = Dlg.FileName;
				}
			}//if (e.ColumnIndex == 2 && e.RowIndex >= 0)
		}

		private void TexturingDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Only a path in a row that has a following row matters here; rows are only ever
			// revealed, never hidden, so clearing a path leaves the next row shown.
			if (e.ColumnIndex == 1 && e.RowIndex >= 0 && e.RowIndex < nTextureStage && e.RowIndex + 1 < nTextureStage && TexturingDataGridView.Rows[e.RowIndex].Cells[1].Value != null)
			{
				if (TexturingDataGridView.Rows[e.RowIndex].Cells[1].Value.ToString().Length > 2)
				{
					TexturingDataGridView.Rows[e.RowIndex + 1].Visible = true;
				}
			}
		}
	}//public partial class FChangeMultiTexturing : Form
}//namespace ModelViewer
