/*
 * Builds a read-only, scrolling licence text with the program name in its heading and body, above
 * a bottom-docked OK button. ShowLicenceAgreementForm shows it modally until OK or Enter closes
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PolarUsefulForms
{
	// Shows the licence agreement of a program as a dialog
	public class CLicenceAgreementForm : Form
	{
		public CLicenceAgreementForm(string strProgramName)
		{
			TextBox textBoxAgreement = new TextBox();
			textBoxAgreement.Multiline = true;
			textBoxAgreement.ReadOnly = true;
			textBoxAgreement.ScrollBars = ScrollBars.Vertical;
			textBoxAgreement.Dock = DockStyle.Fill;
			textBoxAgreement.Text = "Licence Agreement for " + strProgramName + "\r\n\r\n"
				+ strProgramName + " is licensed, not sold. The licensee may use it until the licence "
				+ "end date shown in Help > About, and may not copy, lend or pass it on to anyone else.\r\n\r\n"
				+ "It is supplied as it is, without warranty of any kind, and its maker is not liable "
				+ "for any loss that comes from its use or from the results it gives.";

			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Dock = DockStyle.Bottom;
			Controls.Add(textBoxAgreement);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			// Focus starts on OK rather than in the text box, so Enter or space closes the dialog
			// at once.
			ActiveControl = buttonOK;

			Text = strProgramName + " Licence Agreement";
			ClientSize = new Size(420, 240);
			StartPosition = FormStartPosition.CenterParent;
		}

		public void ShowLicenceAgreementForm()
		{
			// Blocks until the dialog closes; the result is discarded, and the caller still owns
			// the form.
			ShowDialog();
		}
	}
}
