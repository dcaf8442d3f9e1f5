using System;
using System.Windows.Forms;

namespace ModelViewer
{
	public partial class AddLod : Form
	{
		public AddLod()
		{
			InitializeComponent();
		}

		// Stays false unless Add closes the form, so closing any other way adds nothing.
		public bool AddLoD;
		public float CameraDistance;
		public int ChosenLoD;

		private void AddButton_Click(object sender, EventArgs e)
		{
			CameraDistance = (float)CameraDistanceUpDown.Value;
			ChosenLoD = (int)DetailUpDown.Value;
			AddLoD = true;
			Close();
		}
	}//public partial class AddLod : Form
}//namespace ModelViewer
