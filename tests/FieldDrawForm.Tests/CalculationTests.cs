/*
 * Drives Form1's calculation through reflection rather than through its button, which stops at the
 * licence check. The helper writes the input file, deletes old results, runs the solver and reads
 * its results into the display, whose contours are then checked for a single trace and for an
 * edge-coupled pair. Other tests check what the input file records and that missing results fail.
 * Each test removes the files it makes, so a later test never reads a leftover.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorsaNo;
using DorsaNo.EFieldVoltage;
using QuaneVex;
using Xunit;

namespace FieldDrawForm.Tests
{
	public class CalculationTests
	{
		[Fact]
		public void CalculateIsRefusedByTheLicenceCheck()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				// The licence message is read from the modal box and the box is closed. The status
				// label keeping its prompt and no input file appearing show that the refusal comes
				// before any file is written.
				string strMessage = Helpers.CloseDialogShownBy(() => Helpers.Call(form, "buttonRun_Click", form, EventArgs.Empty));
				Assert.Contains("License is not valid", strMessage);
				Assert.Equal("Press Calculate to see result", Helpers.Get<Label>(form, "labelStatus").Text);
				Assert.False(File.Exists(Helpers.Get<string>(form, "m_strInputFile")));
			}
		}

		// Behind the licence check, run as buttonRun_Click runs it.
		static TGFieldDisplay Calculate(Form1 form)
		{
			string strInputFile = Helpers.Get<string>(form, "m_strInputFile");
			string strResultsFile = Helpers.Get<string>(form, "m_strResultsFile");
			try
			{
				Helpers.Call(form, "CreateImpFile", strInputFile);
				// Old results are deleted, so the read below can only pass on what this run wrote.
				File.Delete(strResultsFile);
				Helpers.Call(form, "ExecuteProgramAS");
				Assert.True((bool)Helpers.Call(form, "ReadInteraloutFileCalcEVData", strResultsFile));
			}
			finally
			{
				// Runs even when an assertion fails, so neither file is left for the next test.
				File.Delete(strInputFile);
				File.Delete(strResultsFile);
			}
			return Helpers.Get<TGFieldDisplay>(form, "tgFieldDisplay1");
		}

		[Fact]
		public void SingleTraceGivesClosedContoursAtEachLevelRoundTheTrace()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				TGFieldDisplay display = Calculate(form);
				Assert.Equal("Surface Microstrip 1B", display.strComment);

				CEVContourCollection contours = Helpers.Get<CEVContourCollection>(display, "m_EVContours");
				Assert.Equal(10, contours.pointsarrContours.Length);
				int nRadials = display.m_EVData.Cast<CEVPoint>().Select(p => p.nRadial).Distinct().Count();
				for(int nContour = 0; nContour < 10; nContour++)
				{
					CEVPoint[] points = contours.Cast<CEVPoint>().Where(p => p.nContour == nContour).ToArray();
					// Each level is met once on every radial, at its voltage, above the plane.
					Assert.Equal(nRadials, points.Length);
					// Level n sits at 1 - 0.1n volts, so level 3 is 0.7 V, checked to four
					// decimals.
					Assert.All(points, p => Assert.Equal(1 - 0.1f * nContour, p.fVoltage, 4));
					// The single trace's radials cover only the right half, so X may dip below
					// zero only by rounding on the vertical radials.
					Assert.All(points, p => Assert.True(p.ptCoord.Y <= 0 && p.ptCoord.X >= -1e-4));
					// Each contour runs out along the radials and back mirrored, with the two end
					// radials on the axis taken once: 37 radials give 72 points.
					Assert.Equal(2 * nRadials - 2, contours.pointsarrContours[nContour].Length);
				}
				// The 1 V contour lies on the trace: 6 wide at the bottom, 5 above a substrate 5 high.
				Assert.All(contours.Cast<CEVPoint>().Where(p => p.nContour == 0),
					p => Assert.True(p.ptCoord.X <= 3.001 && p.ptCoord.Y >= -7.101 && p.ptCoord.Y <= -4.999));
			}
		}

		[Fact]
		public void EdgeCoupledPairGivesContoursRoundTraceOneAndTheirMirror()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				Helpers.Get<RadioButton>(form, "rbDiffSurfaceMicrostrip").Checked = true;
				TGFieldDisplay display = Calculate(form);
				Assert.Equal("Edge-Coupled Surface Microstrip 1B", display.strComment);

				CEVContourCollection contours = Helpers.Get<CEVContourCollection>(display, "m_EVContours");
				// Twenty arrays: ten levels round trace one, then the same ten mirrored across the
				// centre line for the other trace.
				Assert.Equal(20, contours.pointsarrContours.Length);
				for(int nContour = 0; nContour < 10; nContour++)
				{
					Assert.NotEmpty(contours.pointsarrContours[nContour]);
					Assert.All(contours.pointsarrContours[nContour], pt => Assert.True(pt.X >= -1e-4));
					Assert.All(contours.pointsarrContours[nContour + 10], pt => Assert.True(pt.X <= 1e-4));
				}
				// In odd mode the centre line is at 0 V, so every radial crosses every level.
				int nRadials = display.m_EVData.Cast<CEVPoint>().Select(p => p.nRadial).Distinct().Count();
				// Level 9, at 0.1 V, holds one point per radial with no mirrored return, because
				// the pair's radials go all the way round trace one.
				Assert.Equal(nRadials, contours.pointsarrContours[9].Length);
			}
		}

		[Theory]
		[InlineData(false, false, 0)]
		[InlineData(true, true, 1)]
		[InlineData(true, false, 2)]
		public void InputFileRecordsTheStructureTheModeAndTheDimensions(bool bPair, bool bOdd, int nMode)
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				Helpers.Get<RadioButton>(form, bPair ? "rbDiffSurfaceMicrostrip" : "rbSurfaceMicrostrip").Checked = true;
				Helpers.Get<RadioButton>(form, bOdd ? "radioButtonOdd" : "radioButtonEven").Checked = true;
				Helpers.Get<TextBox>(form, "textBoxW1").Text = "7.25";
				Helpers.Get<TextBox>(form, "textBoxH1").Text = "4.5";
				string strInputFile = Helpers.Get<string>(form, "m_strInputFile");
				Helpers.Call(form, "CreateImpFile", strInputFile);

				CBEMImpDatain cRead = new CBEMImpDatain();
				Assert.True(cRead.ReadBEMImpDatain(strInputFile));
				File.Delete(strInputFile);
				// The single trace writes mode 0, while the pair writes 1 for odd and 2 for even;
				// only the pair records a separation.
				Assert.Equal(bPair ? 111 : 11, cRead.BEMCalcData.nTRConfig);
				Assert.Equal(nMode, cRead.BEMCalcData.nMode);
				Assert.Equal(7.25, cRead.BEMCalcData.dTRWidthL, 5);
				Assert.Equal(5.5, cRead.BEMCalcData.dTRWidthU, 5);
				Assert.Equal(4.5, cRead.BEMCalcData.SubstrateThArr[0], 5);
				Assert.Equal(bPair ? 8 : 0, cRead.BEMCalcData.dTRSeparation, 5);

				// A dimension cleared or no number writes no input file.
				Helpers.Get<TextBox>(form, bPair ? "textBoxS1" : "textBoxEr1").Text = bPair ? "" : "4.2x";
				Assert.False((bool)Helpers.Call(form, "CreateImpFile", strInputFile));
				// The earlier file was deleted above, so its absence shows the refused call wrote
				// nothing.
				Assert.False(File.Exists(strInputFile));
			}
		}

		[Fact]
		public void ResultsThatNeverComeCannotBeProcessed()
		{
			using(Form1 form = Helpers.ShowForm1())
			{
				string strResultsFile = Helpers.Get<string>(form, "m_strResultsFile");
				File.Delete(strResultsFile);
				// With the file gone, reading fails and returns false rather than throwing.
				Assert.False((bool)Helpers.Call(form, "ReadInteraloutFileCalcEVData", strResultsFile));
			}
		}
	}
}
