using System;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class FAbout : Form
	{
		public FAbout()
		{
			InitializeComponent();
			// The designer leaves this label's text empty, so the version is filled in at run
			// time.
			VersionLabel.Text = "Version " + Application.ProductVersion;
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}
	}//public partial class FAbout : Form
}//namespace ModelViewer
