/*
 * Checks the drawing controls and the contour code directly, without Form1. MakeGraphic sets each
 * control up on a fixed structure, Helpers.Render paints it into a bitmap, and pictures are
 * compared pixel by pixel against a structure-only baseline or a repaint. The last test feeds
 * hand-built radials to CEVContourCollection and traces the interpolated, mirrored and smoothed
 * contours by number.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorsaNo;
using DorsaNo.EFieldVoltage;
using Xunit;

namespace FieldDrawForm.Tests
{
	public class DorsaNoTests
	{
		// A single trace 6 wide and 2 thick on a substrate 4 high, as Form1 sets the display up.
		static T MakeGraphic<T>() where T : TraceGraphic, new()
		{
			T graphic = new T();
			graphic.Size = new Size(400, 200);
			graphic.fMaxHorizScaling = 4;
			graphic.fMinHorizScaling = 1;
			graphic.fMaxVerticalScaling = 4;
			graphic.fMinVerticalScaling = 1;
			graphic.fHorizScaling = 1;
			graphic.fVerticalScaling = 1;
			graphic.fTrace1Width1 = 6;
			graphic.fTrace1Width2 = 5;
			graphic.fTraceHt = 2;
			graphic.fTraceSeparation = 0;
			graphic.fSubstrateB1 = 4;
			graphic.fPlaneB1 = 2;
			graphic.fWidthOfInfinitePlane = graphic.fMaxWidthOfView;
			return graphic;
		}

		[Fact]
		public void TraceGraphicDrawsTheTraceOnItsSubstrateAndTGWithLinesAddsConstructionLines()
		{
			using(TraceGraphic graphic = MakeGraphic<TraceGraphic>())
			using(TGWithLines withLines = MakeGraphic<TGWithLines>())
			{
				Bitmap bmp = Helpers.Render(graphic);
				// 18 units across 400 px, centred: the trace rises 2 units (44 px) above the centre.
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(200, 40).ToArgb());
				// Row 90 lies 10 px above the centre row, inside the 44 px of trace; row 130 lies
				// 30 px below it, in the substrate under the trace.
				Color colorTrace = bmp.GetPixel(200, 90);
				Assert.True(colorTrace.R > 200 && colorTrace.B < 100, "trace " + colorTrace);
				Color colorSubstrate = bmp.GetPixel(200, 130);
				Assert.True(colorSubstrate.G > colorSubstrate.R, "substrate " + colorSubstrate);

				Bitmap bmpLines = Helpers.Render(withLines);
				withLines.bShowLines = false;
				Assert.True(Helpers.CountDifferentPixels(bmpLines, Helpers.Render(withLines)) > 50);
				// This is compared before the triangle is painted into bmp below: with its lines
				// off, TGWithLines draws exactly what TraceGraphic draws.
				Assert.Equal(0, Helpers.CountDifferentPixels(bmp, Helpers.Render(withLines)));

				// Triangles are filled from their first corner out.
				using(Graphics g = Graphics.FromImage(bmp))
					Helpers.Call(graphic, "PaintTriangle", new PaintEventArgs(g, graphic.ClientRectangle),
						new[] {new PointF(10, 10), new PointF(60, 10), new PointF(10, 60)});
				// Point (20, 20) lies inside the triangle, since 20 + 20 is under the 70 of its
				// long side, x + y = 70.
				Assert.True(bmp.GetPixel(20, 20).G > 100, "triangle " + bmp.GetPixel(20, 20));
			}
		}

		[Theory]
		[InlineData(TGFieldDisplay.eDisplayMethod.Tones)]
		[InlineData(TGFieldDisplay.eDisplayMethod.Rainbow)]
		[InlineData(TGFieldDisplay.eDisplayMethod.SizedDots)]
		[InlineData(TGFieldDisplay.eDisplayMethod.ERainbow)]
		[InlineData(TGFieldDisplay.eDisplayMethod.VLines)]
		[InlineData(TGFieldDisplay.eDisplayMethod.VDots)]
		[InlineData(TGFieldDisplay.eDisplayMethod.Arrows1)]
		[InlineData(TGFieldDisplay.eDisplayMethod.Arrows2)]
		[InlineData(TGFieldDisplay.eDisplayMethod.EArrows3)]
		public void FieldDisplayDrawsTheFieldDataInEachMethod(TGFieldDisplay.eDisplayMethod eMethod)
		{
			using(TGFieldDisplay display = MakeGraphic<TGFieldDisplay>())
			{
				display.m_EVData = Helpers.MakeRadialData();
				// The points are pre-calculated after the data is set and before any paint.
				display.TGFieldDisplay_PreCalcPoints();
				// None draws the structure alone, the baseline that each method must differ from
				// by more than 20 pixels.
				display.ePotDisplay = TGFieldDisplay.eDisplayMethod.None;
				Bitmap bmpStructure = Helpers.Render(display);

				display.ePotDisplay = eMethod;
				Bitmap bmpField = Helpers.Render(display);
				Assert.True(Helpers.CountDifferentPixels(bmpStructure, bmpField) > 20);
				// A repaint draws the same picture.
				Assert.Equal(0, Helpers.CountDifferentPixels(bmpField, Helpers.Render(display)));
			}
		}

		[Fact]
		public void FieldDisplayDrawsTheStrongestFieldAndAWeakFieldsShortArrow()
		{
			using(TGFieldDisplay display = MakeGraphic<TGFieldDisplay>())
			{
				display.ePotDisplay = TGFieldDisplay.eDisplayMethod.None;
				Bitmap bmpStructure = Helpers.Render(display);

				// A field past the top of the rainbow takes its top colour.
				display.m_EVData.AddPoint(3, -7.5f, 1, 1e5f, 0, 1e5f);
				display.ePotDisplay = TGFieldDisplay.eDisplayMethod.ERainbow;
				// Only checks that a point this strong is drawn at all.
				Assert.True(Helpers.CountDifferentPixels(bmpStructure, Helpers.Render(display)) > 0);

				// A field below 100 gets the shortest arrow, a few pixels long.
				display.ClearEVData();
				int n = display.m_EVData.AddPoint(3, -7.5f, 1, 10, 0, 10);
				display.m_EVData[n].fAngle = 45;
				display.ePotDisplay = TGFieldDisplay.eDisplayMethod.Arrows2;
				int nPixels = Helpers.CountDifferentPixels(bmpStructure, Helpers.Render(display));
				Assert.True(nPixels > 0 && nPixels < 60, nPixels.ToString());
			}
		}

		[Fact]
		public void ClearEVDataLeavesTheStructureAlone()
		{
			using(TGFieldDisplay display = MakeGraphic<TGFieldDisplay>())
			{
				display.ePotDisplay = TGFieldDisplay.eDisplayMethod.VDots;
				Bitmap bmpStructure = Helpers.Render(display);
				display.m_EVData = Helpers.MakeRadialData();
				display.TGFieldDisplay_PreCalcPoints();

				// The baseline was painted with VDots and no data, so an identical picture shows
				// that clearing also drops the pre-calculated points.
				display.ClearEVData();
				Assert.Empty(display.m_EVData);
				Assert.Equal(0, Helpers.CountDifferentPixels(bmpStructure, Helpers.Render(display)));
			}
		}

		[Fact]
		public void ExtractContoursInterpolatesEachContourVoltageAlongTheRadials()
		{
			CEVCollection data = new CEVCollection();
			// Three radials; 0.5 lies 3/8 of the way from the 0.35 point back to the 0.75 point.
			float[] fVoltages = {1f, 0.75f, 0.35f, 0.05f};
			for(int nRadial = 1; nRadial <= 3; nRadial++)
			{
				for(int k = 0; k < 4; k++)
				{
					int n = data.AddPoint(nRadial * (k + 1), -10 * k, fVoltages[k], 0, 0, 10 + k);
					data[n].nRadial = nRadial;
				}
			}
			// Radial 3's last point is at x = 3 * 4 = 12; y starts at 0 and falls by 10 a point; E
			// runs from 10 to 13.
			Assert.Equal(12, data.fMaxX);
			Assert.Equal(0, data.fMaxY);
			Assert.Equal(13, data.dMaxE);

			CEVContourCollection contours = new CEVContourCollection();
			// Four levels sit at 1, 0.75, 0.5 and 0.25 V, level n at 1 - n/4.
			contours.ExtractContours(data, 4, false);

			CEVPoint[] points = contours.Cast<CEVPoint>().Where(p => p.nContour == 2).ToArray();
			Assert.Equal(3, points.Length);
			Assert.All(points, p => Assert.Equal(0.5f, p.fVoltage));
			// 0.5 lies (0.5 - 0.35) / (0.75 - 0.35) = 0.375 of the way back, so radial 1 moves
			// from x 3 toward 2 and from y -20 toward -10, and radial 2's E moves from 12 toward
			// 11.
			Assert.Equal(3 - 0.375f, points[0].ptCoord.X, 4);
			Assert.Equal(-20 + 3.75f, points[0].ptCoord.Y, 4);
			Assert.Equal(6 - 0.75f, points[1].ptCoord.X, 4);
			Assert.Equal(11.625f, points[1].fEField, 4);
			// A raw point at a contour voltage is taken as it is.
			Assert.Equal(new[] {2f, 4f, 6f}, contours.Cast<CEVPoint>().Where(p => p.nContour == 1).Select(p => p.ptCoord.X));

			// A single trace's contour runs out along the radials and back mirrored.
			PointF[] ptsContour = contours.pointsarrContours[2];
			Assert.Equal(4, ptsContour.Length);
			// Points 0 to 2 are radials 1 to 3; point 3 mirrors radial 2's x of 5.25, leaving out
			// the end radials.
			Assert.Equal(-5.25f, ptsContour[3].X, 4);

			// The boxcar smoothing averages each point with its neighbours, round the closed contour.
			contours.SmoothpointsarrContours();
			// Point 0's neighbours are the last point, -5.25, and point 1, 5.25, so it becomes
			// 2.625 / 3 = 0.875.
			Assert.Equal((-5.25f + 2.625f + 5.25f) / 3, contours.pointsarrContours[2][0].X, 4);

			contours.ExtractContours(data, 4, true);
			Assert.Equal(8, contours.pointsarrContours.Length);
			// With mirroring, levels 4 to 7 are levels 0 to 3 with x negated.
			Assert.Equal(-contours.pointsarrContours[3][0].X, contours.pointsarrContours[7][0].X);

			// Two radials that never reach 1 V, the second ending above 0.25 V: contours of no,
			// two and one point.
			data = new CEVCollection();
			float[][] fRadialVoltages = {new[] {0.9f, 0.75f, 0.35f, 0.05f}, new[] {0.9f, 0.6f, 0.3f}};
			for(int nRadial = 1; nRadial <= 2; nRadial++)
			{
				for(int k = 0; k < fRadialVoltages[nRadial - 1].Length; k++)
				{
					int n = data.AddPoint(nRadial * (k + 1), -10 * k, fRadialVoltages[nRadial - 1][k], 0, 0, 10);
					data[n].nRadial = nRadial;
				}
			}
			contours = new CEVContourCollection();
			contours.ExtractContours(data, 4, false);
			// 1 V is never reached; 0.75 and 0.5 are met on both radials; 0.25 is met only on
			// radial 1, since radial 2 stops at 0.3.
			Assert.Equal(new[] {0, 2, 2, 1}, contours.pointsarrContours.Select(pts => pts.Length));
			PointF[] ptsBefore = (PointF[])contours.pointsarrContours[1].Clone();
			contours.SmoothpointsarrContours();
			// On a two-point contour, both neighbours of point 0 are point 1.
			Assert.Equal((ptsBefore[0].X + 2 * ptsBefore[1].X) / 3, contours.pointsarrContours[1][0].X, 4);
			// A lone point's neighbours are itself, so it stays where 0.25 falls between 0.35 at x
			// 3 and 0.05 at x 4: 2/3 of the way back from 4.
			Assert.Equal(4 - 2 / 3f, contours.pointsarrContours[3][0].X, 4);
		}
	}
}
