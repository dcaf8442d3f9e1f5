/*
 * Shows help: the form's resource named ModelViewer is turned into text and loaded as the
 * browser's document; Close dismisses the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class FHelpFile : Form
	{
		public FHelpFile()
		{
			InitializeComponent();

			HelpBrowser.DocumentText = new ComponentResourceManager(typeof(FHelpFile)).GetObject("ModelViewer").ToString();
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}
	}//public partial class FHelpFile : Form
}//namespace ModelViewer
