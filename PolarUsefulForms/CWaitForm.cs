/*
 * Lays out a small fixed dialog holding one centred message and no control box, so the user cannot
 * close it and the code that shows it must close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PolarUsefulForms
{
	// Shown while the field solver runs
	public class CWaitForm : Form
	{
		public CWaitForm()
		{
			Label labelWait = new Label();
			labelWait.Text = "The calculation is running, please wait...";
			labelWait.TextAlign = ContentAlignment.MiddleCenter;
			labelWait.Dock = DockStyle.Fill;
			Controls.Add(labelWait);

			ClientSize = new Size(280, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
		}
	}
}
