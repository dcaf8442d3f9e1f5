using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class FChangeMaterialColor : Form
	{
		public FChangeMaterialColor(Color Diffuse, Color Emissive)
		{
			InitializeComponent();

			// Alpha is dropped here because the panels show only the colour; transparency lives in
			// the track bar.
			Color DiffuseWOA = System.Drawing.Color.FromArgb(Diffuse.R, Diffuse.G, Diffuse.B);
			DiffusePanel.BackColor = DiffuseWOA;

			Color EmissiveWOA = System.Drawing.Color.FromArgb(Emissive.R, Emissive.G, Emissive.B);
			EmissivePanel.BackColor = EmissiveWOA;

			// Alpha 0..255 maps inversely to transparency 0..100%: alpha 255 gives 0, alpha 0
			// gives 100, alpha 128 gives 100 - 50.2, truncated to 49.
			TransparencyTrackBar.Value = (int)(100 - Diffuse.A / (double)(float)2.55);

			// Stays false unless Apply closes the form, so closing any other way counts as cancel.
			ApplyClicked = false;
		}

		private bool ApplyClicked;

		/// <summary>
		/// Hands back the chosen colours, the transparency as the diffuse alpha (0% gives 255), and
		/// whether Apply was pressed.
		/// </summary>
		public bool GetCollectedData(ref Color Diffuse, ref Color Emissive)
		{
			// The inverse of the constructor's mapping, so the same transparency shows when the
			// dialog opens again; 0% is fully opaque.
			int Alpha = TransparencyTrackBar.Value == 0 ? 255 : (int)((100 - TransparencyTrackBar.Value) * (double)(float)2.55);
			Diffuse = System.Drawing.Color.FromArgb(Alpha, DiffusePanel.BackColor);
			Emissive = EmissivePanel.BackColor;
			return ApplyClicked;
		}

		private void TransparencyTrackBar_ValueChanged(object sender, EventArgs e)
		{
			TransparencyLabel.Text = "Transparency (currently " + TransparencyTrackBar.Value + "%):";
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			ApplyClicked = true;
			Close();
		}

		private void DiffuseButton_Click(object sender, EventArgs e)
		{
			using (ColorDialog Dlg = new ColorDialog())
			{
				Dlg.Color = DiffusePanel.BackColor;
				// The result is not checked, so cancelling the dialog writes back its initial
				// colour, leaving the panel unchanged.
				Dlg.ShowDialog();
				DiffusePanel.BackColor = Dlg.Color;
			}
		}

		private void EmissiveButton_Click(object sender, EventArgs e)
		{
			using (ColorDialog Dlg = new ColorDialog())
			{
				Dlg.Color = EmissivePanel.BackColor;
				Dlg.ShowDialog();
				EmissivePanel.BackColor = Dlg.Color;
			}
		}
	}//public partial class FChangeMaterialColor : Form
}//namespace ModelViewer
