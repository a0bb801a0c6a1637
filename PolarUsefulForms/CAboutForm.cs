/*
 * Builds a fixed-size About dialog whose text is put together only in OnLoad, from the public
 * program and licence fields and from two name-and-version strings taken from the assemblies of
 * objects passed in. The caller fills the fields and calls the two Show methods after construction
 * and before showing the form. A field or object left unset shows as an empty line, and the day
 * count as 0.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PolarUsefulForms
{
	// Shows the program, its licence and the assemblies of two objects
	public class CAboutForm : Form
	{
		public int nLicenseDaysRemaining;
		public string strLicenseEndDate;
		public string m_strLicenseeName;
		public string strProgramDescription;
		public string strProgramName;

		string m_strObject1;
		string m_strObject2;
		Label m_labelAbout = new Label();

		public CAboutForm()
		{
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Dock = DockStyle.Bottom;
			// The label fills whatever the bottom-docked button leaves, because docking is laid
			// out from the last-added control back to the first.
			m_labelAbout.Dock = DockStyle.Fill;
			Controls.Add(m_labelAbout);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;

			ClientSize = new Size(360, 200);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		public void ShowNameAndVersionOfObject1(object obj)
		{
			m_strObject1 = GetNameAndVersion(obj);
		}

		public void ShowNameAndVersionOfObject2(object obj)
		{
			m_strObject2 = GetNameAndVersion(obj);
		}

		string GetNameAndVersion(object obj)
		{
			// A null object throws here; the text is the assembly's simple name, a space and its
			// version.
			AssemblyName assemblyName = obj.GetType().Assembly.GetName();
			return assemblyName.Name + " " + assemblyName.Version.ToString();
		}

		// The fields are set after construction, so the text is built when the form is shown
		protected override void OnLoad(EventArgs e)
		{
			Text = "About " + strProgramName;
			m_labelAbout.Text = strProgramName + "\n" + strProgramDescription + "\n\n"
				+ "Licensee: " + m_strLicenseeName + "\n"
				+ "Licence end date: " + strLicenseEndDate + "\n"
				+ "Days remaining: " + nLicenseDaysRemaining.ToString() + "\n\n"
				+ m_strObject1 + "\n" + m_strObject2;
			base.OnLoad(e);
		}
	}
}
