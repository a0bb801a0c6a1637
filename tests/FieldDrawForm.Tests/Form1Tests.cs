/*
 * Opens Form1 with Helpers.ShowForm1 and checks it through its private fields and handlers. The
 * tests cover the start-up state and the pair's extra controls, the click zoom limits, the layout
 * after a resize, the About and licence dialogs closed by Helpers.CloseDialogShownBy, and the web
 * link, caught by a script placed first on PATH.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DorsaNo;
using Xunit;

namespace FieldDrawForm.Tests
{
	public class Form1Tests
	{
		[Fact]
		public void WindowOpensOnTheSingleTraceAndShowsThePairsOptionsWhenChosen()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				Assert.Equal("Electric Field and Voltage Display - EPD100", form.Text);
				Assert.True(Helpers.Get<RadioButton>(form, "rbSurfaceMicrostrip").Checked);
				Assert.Equal("Press Calculate to see result", Helpers.Get<Label>(form, "labelStatus").Text);
				string[] strPairControls = {"labelS1", "textBoxS1", "radioButtonOdd", "radioButtonEven"};
				foreach(string strName in strPairControls)
					Assert.False(Helpers.Get<Control>(form, strName).Visible, strName);

				// The display's first paint draws the structure.
				TGFieldDisplay display = Helpers.Get<TGFieldDisplay>(form, "tgFieldDisplay1");
				Bitmap bmp = Helpers.Render(display);
				// A pixel in the centre column, three quarters down, is not background black once
				// the structure is drawn.
				Assert.NotEqual(Color.Black.ToArgb(), bmp.GetPixel(display.Width / 2, display.Height * 3 / 4).ToArgb());

				// Blanking the status first lets the check below show that choosing the pair puts
				// the prompt back.
				Helpers.Get<Label>(form, "labelStatus").Text = "";
				Helpers.Get<RadioButton>(form, "rbDiffSurfaceMicrostrip").Checked = true;
				foreach(string strName in strPairControls)
					Assert.True(Helpers.Get<Control>(form, strName).Visible, strName);
				// Odd mode is the pair's starting choice.
				Assert.True(Helpers.Get<RadioButton>(form, "radioButtonOdd").Checked);
				Assert.Equal("Press Calculate to see result", Helpers.Get<Label>(form, "labelStatus").Text);
			}
		}

		[Fact]
		public void LeftClickZoomsInAndRightClickZoomsOutWithinTheLimits()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				TGFieldDisplay display = Helpers.Get<TGFieldDisplay>(form, "tgFieldDisplay1");
				Assert.Equal(2, display.fHorizScaling);
				// Starting at 2, left clicks take both scalings to 1 and hold there, and right
				// clicks take them to 2, then 4, and hold there.
				float[] fExpected = {1, 1, 2, 4, 4};
				MouseButtons[] buttons = {MouseButtons.Left, MouseButtons.Left, MouseButtons.Right, MouseButtons.Right, MouseButtons.Right};
				for(int i = 0; i < buttons.Length; i++)
				{
					// The button reaches the display through OnMouseDown, then OnClick follows, as
					// in a real click.
					Helpers.Call(display, "OnMouseDown", new MouseEventArgs(buttons[i], 1, 100, 100, 0));
					Helpers.Call(display, "OnClick", EventArgs.Empty);
					Assert.Equal(fExpected[i], display.fHorizScaling);
					Assert.Equal(fExpected[i], display.fVerticalScaling);
				}
			}
		}

		[Fact]
		public void ResizingMovesTheDisplayWithTheBorder()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				PictureBox border = Helpers.Get<PictureBox>(form, "pictureBoxBorder");
				TGFieldDisplay display = Helpers.Get<TGFieldDisplay>(form, "tgFieldDisplay1");
				int nWidth = border.Width, nHeight = border.Height;
				form.Size = new Size(form.Width + 120, form.Height + 80);
				// Lets the resize handlers run before the layout is measured.
				Application.DoEvents();

				Assert.Equal(nWidth + 120, border.Width);
				Assert.Equal(nHeight + 80, border.Height);
				// The display keeps a 29 px margin on each side within the border, so 58 comes off
				// the width, and 92 comes off the height.
				Assert.Equal(border.Left + 29, display.Left);
				Assert.Equal(border.Width - 58, display.Width);
				Assert.Equal(border.Height - 92, display.Height);
				Assert.Equal(display.Left, Helpers.Get<Label>(form, "lblDorsaNoHelp").Left);
				LinkLabel link = Helpers.Get<LinkLabel>(form, "linkLabelwwwPolar");
				Assert.Equal(display.Right, link.Right);
				// The link's top is 14 px less than the border's height, and its right edge lines
				// up with the display.
				Assert.Equal(border.Height - 14, link.Top);
			}
		}

		[Fact]
		public void AboutShowsTheProgramTheLicenceAndTheAssemblies()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				string strAbout = Helpers.CloseDialogShownBy(() => Helpers.Call(form, "menuHelpAbout_Click", form, EventArgs.Empty));
				Assert.Contains("EPD100", strAbout);
				Assert.Contains("Electric Field and Voltage Display", strAbout);
				Assert.Contains("Evaluation Demo", strAbout);
				Assert.Contains("01 January 0001", strAbout);
				Assert.Contains("Days remaining: 0", strAbout);
				// Each assembly line reads as name, a space and version, as CAboutForm's
				// GetNameAndVersion builds it.
				Assert.Contains("DorsaNo " + typeof(TGFieldDisplay).Assembly.GetName().Version, strAbout);
				Assert.Contains("PolarUsefulForms " + typeof(PolarUsefulForms.CAboutForm).Assembly.GetName().Version, strAbout);
			}
		}

		[Fact]
		public void LicenceAgreementIsShownAsADialog()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				string strLicence = Helpers.CloseDialogShownBy(() => Helpers.Call(form, "menuHelpLicense_Click", form, EventArgs.Empty));
				Assert.Contains("Licence Agreement for EPD100", strLicence);
			}
		}

		[Fact]
		public void WebLinkOpensTheAddressInTheBrowser()
		{
			// A browser of the test's own on PATH records what it is asked to open.
			string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(strDir);
			string strOpened = Path.Combine(strDir, "opened");
			// The shell script writes the arguments it is started with into the file named opened.
			File.WriteAllText(Path.Combine(strDir, "IExplore"), "#!/bin/sh\necho \"$@\" > " + strOpened + "\n");
			// chmod makes the script runnable, so this test needs a Unix-like system.
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(strDir, "IExplore")).WaitForExit();
			string strPath = Environment.GetEnvironmentVariable("PATH");
			// Putting the folder first on PATH makes the script the program found under that name.
			Environment.SetEnvironmentVariable("PATH", strDir + ":" + strPath);
			try
			{
				using(Form1 form = Helpers.ShowForm1())
				{
					Helpers.Call(form, "linkLabelwwwPolar_LinkClicked", form, null);
					// Waits up to 50 × 100 ms, five seconds, for the script to create its file.
					for(int i = 0; i < 50 && !File.Exists(strOpened); i++)
						System.Threading.Thread.Sleep(100);
					// The file can exist before echo has written to it, so a last pause lets the
					// text land.
					System.Threading.Thread.Sleep(100);
					Assert.Equal("http://www.contosodesign.example", File.ReadAllText(strOpened).Trim());
				}
			}
			finally
			{
				// PATH is restored and the folder removed even if the wait or the assertion fails.
				Environment.SetEnvironmentVariable("PATH", strPath);
				Directory.Delete(strDir, true);
			}
		}
	}
}
