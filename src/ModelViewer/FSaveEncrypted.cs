using System;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class FSaveEncrypted : Form
	{
		public FSaveEncrypted()
		{
			InitializeComponent();
		}

		// Stay empty unless Save closes the form, so closing any other way saves nothing.
		public string OutputFile = "";
		public string Password = "";
		/// <summary>
		/// These stay at their defaults unless Save copies the dialog's values across.
		/// </summary>
		public bool ExportResources;

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog Dlg = new SaveFileDialog())
			{
				Dlg.FileName = OutputFileTextBox.Text;
				Dlg.Filter = "Model files (*.u3d)|*.u3d";
				// If the dialog is cancelled, FileName keeps the text set above, so the box is
				// left as it was.
				Dlg.ShowDialog();
				OutputFileTextBox.Text = Dlg.FileName;
			}
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			OutputFile = OutputFileTextBox.Text;
			Password = PasswordTextBox.Text;
			ExportResources = ExportResourcesCheckBox.Checked;
			Close();
		}
	}//public partial class FSaveEncrypted : Form
}//namespace ModelViewer
