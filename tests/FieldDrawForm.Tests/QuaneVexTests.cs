/*
 * Round-trip tests for the impedance input file kept by CBEMImpDatain, and a parse test for the
 * point file read by CInteraloutFile into a CEVCollection. Each file test writes to a temp file,
 * reads it back or rewrites single lines, and checks the parsed fields. The redistribution test
 * drives the config code alone and checks which derived A/B fields and flags follow from it.
 * Failure cases are checked by the false return of the write or read call.
 */
using System.IO;
using DorsaNo.EFieldVoltage;
using QuaneVex;
using Xunit;

namespace FieldDrawForm.Tests
{
	public class QuaneVexTests
	{
		[Fact]
		public void BEMImpDatainReadsBackWhatItWrote()
		{
			string strFile = Path.GetTempFileName();
			CBEMImpDatain cWritten = new CBEMImpDatain();
			cWritten.BEMCalcData.InitBEMCalcData();
			// Read back, this constant must come out as 111, and it must set bDifferential even
			// though that flag is never assigned here.
			cWritten.BEMCalcData.nTRConfig = CBEMCalcData.nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B;
			cWritten.BEMCalcData.nMode = 2;
			cWritten.BEMCalcData.dTRWidthL = 6;
			cWritten.BEMCalcData.dTRWidthU = 5.5;
			cWritten.BEMCalcData.dTRThickness = 2.1;
			cWritten.BEMCalcData.dTRSeparation = 8.25;
			cWritten.BEMCalcData.dCopGndSep = 1.5;
			cWritten.BEMCalcData.nSubstrates = 2;
			cWritten.BEMCalcData.SubstrateThArr[0] = 5.2;
			cWritten.BEMCalcData.SubstrateErArr[0] = 4.2;
			cWritten.BEMCalcData.SubstrateThArr[1] = 3.5;
			cWritten.BEMCalcData.SubstrateErArr[1] = 3.1;
			Assert.True(cWritten.CreateBEMImpDatain(strFile));

			CBEMImpDatain cRead = new CBEMImpDatain();
			Assert.True(cRead.ReadBEMImpDatain(strFile));
			File.Delete(strFile);

			CBEMCalcData data = cRead.BEMCalcData;
			Assert.Equal(111, data.nTRConfig);
			Assert.Equal(2, data.nMode);
			Assert.True(data.bDifferential);
			Assert.Equal(6, data.dTRWidthL, 5);
			Assert.Equal(5.5, data.dTRWidthU, 5);
			Assert.Equal(2.1, data.dTRThickness, 5);
			Assert.Equal(8.25, data.dTRSeparation, 5);
			Assert.Equal(1.5, data.dCopGndSep, 5);
			Assert.Equal(5.2, data.SubstrateThArr[0], 5);
			Assert.Equal(4.2, data.SubstrateErArr[0], 5);
			Assert.Equal(3.5, data.SubstrateThArr[1], 5);
			Assert.Equal(3.1, data.SubstrateErArr[1], 5);
			// The edge-coupled pair's substrate goes below the traces, on a plane as thick as them.
			Assert.Equal(5.2f, cRead.fSubB1, 5);
			Assert.Equal(2.1f, cRead.fPlaneB1, 5);
			Assert.Equal(0, cRead.fSubA1);

			// Each solder mask height has its own line.
			cWritten.BEMCalcData.dSMaskHtArr = new[] {0.1, 0.2, 0.3, 0, 0};
			Assert.True(cWritten.CreateBEMImpDatain(strFile));
			string[] strLines = File.ReadAllLines(strFile);
			Assert.Contains("Solder_mask....thick_above_track, 0.1", strLines);
			Assert.Contains("...........thick_above_substrate, 0.2", strLines);
			Assert.Contains("............thick_between_tracks, 0.3", strLines);
			File.Delete(strFile);
			// A file that can't be written is reported.
			Assert.False(cWritten.CreateBEMImpDatain(Path.Combine(strFile, "BEMImpDatain.txt")));
		}

		[Fact]
		public void BEMImpDatainPassesOverAValueThatIsNoNumberOfItsKind()
		{
			string strFile = Path.GetTempFileName();
			CBEMImpDatain cWritten = new CBEMImpDatain();
			cWritten.BEMCalcData.InitBEMCalcData();
			cWritten.BEMCalcData.nTRConfig = CBEMCalcData.nSURFACEMICROSTRIP1B;
			cWritten.BEMCalcData.dTRWidthL = 6;
			cWritten.BEMCalcData.SubstrateThArr[0] = 5;
			Assert.True(cWritten.CreateBEMImpDatain(strFile));
			string[] strLines = File.ReadAllLines(strFile);
			// A mode with a decimal point, and a separation left blank but for spaces.
			strLines[4] = "Single(0).Odd(1).or.Even(2)....., 1.0";
			strLines[8] = "Diff_track_separation...........,    ";
			File.WriteAllLines(strFile, strLines);

			CBEMImpDatain cRead = new CBEMImpDatain();
			Assert.True(cRead.ReadBEMImpDatain(strFile));
			File.Delete(strFile);
			Assert.Equal(0, cRead.BEMCalcData.nMode);
			Assert.Equal(6, cRead.BEMCalcData.dTRWidthL, 5);
			Assert.Equal(5, cRead.BEMCalcData.SubstrateThArr[0], 5);
		}

		[Fact]
		public void RedistributionAndDifferentialFollowTheConfigCode()
		{
			CBEMImpDatain cData = new CBEMImpDatain();
			cData.BEMCalcData.InitBEMCalcData();
			cData.BEMCalcData.SubstrateThArr[0] = 5;
			cData.BEMCalcData.SubstrateThArr[1] = 3;
			cData.BEMCalcData.dTRSeparation = 8;

			// Code 12 makes redistribution return false and leaves bDifferential false.
			cData.BEMCalcData.nTRConfig = 12;
			Assert.False(cData.RedistributeSubsDataIntoAB());
			Assert.False(cData.BEMCalcData.bDifferential);

			cData.BEMCalcData.nTRConfig = CBEMCalcData.nSURFACEMICROSTRIP1B;
			Assert.True(cData.RedistributeSubsDataIntoAB());
			Assert.False(cData.BEMCalcData.bDifferential);
			// A single-ended config gives fSeparation 0 although dTRSeparation is 8; only the
			// differential case below carries the 8 across.
			Assert.Equal(0, cData.fSeparation);

			// Plus 21: the structure gains a plane and a substrate above.
			cData.BEMCalcData.nTRConfig = CBEMCalcData.nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B + 21;
			Assert.True(cData.RedistributeSubsDataIntoAB());
			Assert.True(cData.BEMCalcData.bDifferential);
			// The second substrate (3) becomes fSubA1 once the code gains the layer above.
			Assert.Equal(3, cData.fSubA1);
			Assert.Equal(8, cData.fSeparation);
		}

		[Fact]
		public void InteraloutFileReadsEachPointWithItsRadialAndAngle()
		{
			string strFile = Path.GetTempFileName();
			// Each line holds eight numbers: radial, angle, x, y, voltage, Ex, Ey and total field,
			// in that order, stored at indexes 0, 1 and 2.
			File.WriteAllLines(strFile, new[] {
				"1 -90 0 -5 1 0 0.44 0.44",
				"1 -90 0 -4.5 0.9 1.5e-05 0.4 0.4",
				"2 45.5 3.2 -7 1 0.3 -0.3 0.4242641"});
			CEVCollection data = new CEVCollection();
			Assert.True(new CInteraloutFile().ReadForEVData(strFile, ref data));

			Assert.Equal(3, data.Count);
			Assert.Equal(2, data[2].nRadial);
			Assert.Equal(45.5f, data[2].fAngle);
			Assert.Equal(new System.Drawing.PointF(3.2f, -7), data[2].ptCoord);
			Assert.Equal(0.9f, data[1].fVoltage);
			// A lowercase exponent such as 1.5e-05 is accepted here, while the uppercase 1E-3
			// below fails.
			Assert.Equal(1.5e-05f, data[1].fExField);
			Assert.Equal(-0.3f, data[2].fEyField);
			Assert.Equal(0.4242641f, data[2].fEField);

			// A line with a number missing or in another form, a file with no point, no file.
			foreach(string strBad in new[] {"1 -90 0 -5 1 0 0.44", "1 -90 0 -5 1 0 0.44 4,4", "1 -90 0 -5 1 0 0.44 1E-3"})
			{
				// A good first line does not save the file: one bad line makes the whole read
				// return false.
				File.WriteAllText(strFile, "1 -90 0 -5 1 0 0.44 0.44\n" + strBad);
				data = new CEVCollection();
				Assert.False(new CInteraloutFile().ReadForEVData(strFile, ref data), strBad);
			}
			// An empty file has no point and reads as false; after the delete, a missing file does
			// the same.
			File.WriteAllText(strFile, "");
			Assert.False(new CInteraloutFile().ReadForEVData(strFile, ref data));
			File.Delete(strFile);
			Assert.False(new CInteraloutFile().ReadForEVData(strFile, ref data));
		}
	}
}
