using System;
using System.IO;

namespace QuaneVex
{
	// Class to interface with the 2D BEM impedance file
	public class CBEMImpDatain : CGenASFile
	{
		// This is the main object that holds all the details of
		// the BEM calculation
		public CBEMCalcData BEMCalcData=new CBEMCalcData();

		// Track width1 lower edge
		public float fTr1WL
		{
			get
			{
				return (float)BEMCalcData.dTRWidthL;
			}
		}


		// Track width1 upper edge
		public float fTr1WU
		{
			get
			{
				return (float)BEMCalcData.dTRWidthU;
			}
		}

		
		// Track width2 lower edge
		public float fTr2WL
		{
			get
			{
				// Single-ended configs report zero for the second track and the separation, so the
				// writer puts 0 in the separation line for them.
				if(!BEMCalcData.bDifferential)
					return 0;

				return fTr1WL;
			}
		}


		// Track width2 upper edge
		public float fTr2WU
		{
			get
			{
				if(!BEMCalcData.bDifferential)
					return 0;

				return fTr1WU;
			}
		}


		// Track separation
		public float fSeparation
		{
			get
			{
				if(!BEMCalcData.bDifferential)
					return 0;

				return (float)BEMCalcData.dTRSeparation;
					
			}
		}


		// Save as local variables
		public float fPlaneA1=0;		// metres
		public float fSubA2=0;		// metres
		public float fSubA1=0;		// metres
		public float fSubB2=0;		// metres
		public float fSubB1=0;		// metres
		public float fPlaneB1=0;		// metres
		public float fSubA2Er=0;		
		public float fSubA1Er=0;		
		public float fSubB2Er=0;		
		public float fSubB1Er=0;		


		// Line labels used in the file
		private string sTitlesStr="Title(max.60.chars)............., ";
		private string sTitle11 = "xxxx";
		private string sNumLinesStr="Number_of_text_lines_below_before_Numeric_data..., ";
		private string sNumDataHere="Numeric_data_starts_from_here..., Numeric_data";

		private string sConfigStr="Config_code....................., ";
		private string sModeStr="Single(0).Odd(1).or.Even(2)....., ";
		private string sTrackW1Str="Track...............lower_edge.., ";
		private string sTrackW2Str="........(see.prog)..upper_edge.., ";
		private	string sTrackThStr=".....................thickness.., ";
		private string sDiffSepStr="Diff_track_separation..........., ";
		private string sCopTGSepStr="Coplanar_track/ground_sep......., ";
		private string sNumSubs="No.of_Substrates_(in_list_below), ";
		private string sNumActSubs="No.of.actual.substrates........., ";
		private string sSub1ThStr="Substrate_1..........thickness.., ";
		private string sSub2ThStr="Substrate_2..........thickness.., ";
		private string sSub3ThStr="Substrate_3..........thickness.., ";
		private string sSub4ThStr="Substrate_4..........thickness.., ";
		private string sSubErStr="...........dielectric.constant.., ";
		private string sInsertSubsStr="Insert_more_substrates_above_this_line, ";
		private string sTrackseedStr="Trackseed......................., ";
		private string sSMThTrackStr="Solder_mask....thick_above_track, ";
		private string sSMThSubsStr="...........thick_above_substrate, ";
		private string SMThBetweenStr="............thick_between_tracks, ";
		private string sResinErStr="Resin_Puddle_Er................., ";
		private string sCopGndW1Str="Coplanar_gnd_lower-width........, ";
		private string sCopGndW2Str=".............upper-width........, ";
		private string sNumPotGradStr="No.of.pot.&.grad.functns........, ";
		private string sNumXDimsStr="No.of.extra.dim.terms..........., ";
		private string sDim1Str="First_dim_value................., ";
		private string sDim2SStr="Second_dim_value................, ";
		private string sCopAdjStr="Copl.adj.track.sep.(config.1811), ";


		// Simple constructs
		public CBEMImpDatain()
		{
		}

		
		// object methods
		public bool ReadBEMImpDatain(string sFileName)
		{
			// Initialise the calc data
			BEMCalcData.InitBEMCalcData();

			try
			{

				// Open file for reading
				using(StreamReader sr = new StreamReader(sFileName))
				{
					string sLine;
					// Starts at -1 so the first line read counts as 0.
					int nLineCount=-1;
					int nNumber=0;
					float fValue=0;
					bool bSub1=false,bSub2=false;
					// Stays -1 until the line-count label is found, so every line, including that
					// label line, is treated as numeric data until then.
					int nNumLinesBefore=-1;

					// Read the file line by line.
					while ((sLine = sr.ReadLine()) != null)
					{
						nLineCount++;

						// look for the line count first
						if(nNumLinesBefore<0 && GetIntParameterIfInString(ref sLine,sNumLinesStr,out nNumber))
							nNumLinesBefore=nNumber;


						// Deal with the numeric data
						if(nLineCount>nNumLinesBefore)
						{
							// Get the numbers
							if(GetIntParameterIfInString(ref sLine,sConfigStr,out nNumber))
								BEMCalcData.nTRConfig=nNumber;
							else if(GetIntParameterIfInString(ref sLine,sModeStr,out nNumber))
								BEMCalcData.nMode=nNumber;
							else if(GetFloatParameterIfInString(ref sLine,sTrackW1Str,out fValue))
								BEMCalcData.dTRWidthL=fValue;
							else if(GetFloatParameterIfInString(ref sLine,sTrackW2Str,out fValue))
								BEMCalcData.dTRWidthU=fValue;
							else if(GetFloatParameterIfInString(ref sLine,sTrackThStr,out fValue))
								BEMCalcData.dTRThickness=fValue;
							else if(GetFloatParameterIfInString(ref sLine,sDiffSepStr,out fValue))
								BEMCalcData.dTRSeparation=fValue;
							else if(GetFloatParameterIfInString(ref sLine,sCopTGSepStr,out fValue))
								BEMCalcData.dCopGndSep=fValue;
							else if(GetFloatParameterIfInString(ref sLine,sSub1ThStr,out fValue))
							{
								BEMCalcData.SubstrateThArr[0]=fValue;
								bSub1=true;
							}
							else if(bSub1)
							{
								float fNumber;
								// fNumber is 0 when the parse fails, so a non-matching line
								// overwrites the Er with 0 until the matching one arrives.
								bSub1=!GetFloatParameterIfInString(ref sLine,sSubErStr,out fNumber);
								BEMCalcData.SubstrateErArr[0]=fNumber;
							}
							else if(GetFloatParameterIfInString(ref sLine,sSub2ThStr,out fValue))
							{
								BEMCalcData.SubstrateThArr[1]=fValue;
								bSub2=true;
							}
							else if(bSub2)
							{
								float fNumber;
								bSub2=!GetFloatParameterIfInString(ref sLine,sSubErStr,out fNumber);
								BEMCalcData.SubstrateErArr[1]=fNumber;
							}

						}
					}// while
				}// using
			}
			// Deal with problems opening file
			catch(Exception ex)
			{
				Console.WriteLine("The file could not be read:");
				Console.WriteLine(ex.Message);
				return false;
			}

			// Redistribute data
			return RedistributeSubsDataIntoAB();
		}



		// This method creates a .EIP file containing all the relevant
		// EIP input data that is not calculated- this makes it so
		// much easier to generate the file without specifying all the
		// the missing properties
		public bool CreateBEMImpDatain(string sFileName)
		{

			// Open file for writing
			try
			{
				using(StreamWriter sw = new StreamWriter(sFileName))
				{
					// Lines to overwrite with
					int nNumber=0;

					// The number of meta data lines before the data is used
					sw.WriteLine(sNumLinesStr + nNumber.ToString(m_myCInfo.NumberFormat));

					// Metadata section
					sw.WriteLine(sNumDataHere);
					sw.WriteLine(sTitlesStr +  sTitle11);
					sw.WriteLine(sConfigStr + BEMCalcData.nTRConfig.ToString(m_myCInfo.NumberFormat));


					// Calculation single/odd/even
					sw.WriteLine(sModeStr + BEMCalcData.nMode.ToString(m_myCInfo.NumberFormat));

					// Track1 widths. Can overwrite
					sw.WriteLine(sTrackW1Str + fTr1WL.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sTrackW2Str + fTr1WU.ToString(m_myCInfo.NumberFormat));

					// Track thickness
					sw.WriteLine(sTrackThStr + BEMCalcData.dTRThickness.ToString(m_myCInfo.NumberFormat));


					// Diff and Copl spacings
					sw.WriteLine(sDiffSepStr + fSeparation.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sCopTGSepStr + BEMCalcData.dCopGndSep.ToString(m_myCInfo.NumberFormat));

					// Write the number of substrates in list
					nNumber=4;
					sw.WriteLine(sNumSubs + nNumber.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sNumActSubs + BEMCalcData.nSubstrates.ToString(m_myCInfo.NumberFormat));

					// Substrate 1
					sw.WriteLine(sSub1ThStr + BEMCalcData.SubstrateThArr[0].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sSubErStr + BEMCalcData.SubstrateErArr[0].ToString(m_myCInfo.NumberFormat));

					// Substrate 2
					sw.WriteLine(sSub2ThStr + BEMCalcData.SubstrateThArr[1].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sSubErStr + BEMCalcData.SubstrateErArr[1].ToString(m_myCInfo.NumberFormat));

					// Substrate 3
					sw.WriteLine(sSub3ThStr + BEMCalcData.SubstrateThArr[2].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sSubErStr + BEMCalcData.SubstrateErArr[2].ToString(m_myCInfo.NumberFormat));

					// Substrate 4
					sw.WriteLine(sSub4ThStr + BEMCalcData.SubstrateThArr[3].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sSubErStr + BEMCalcData.SubstrateErArr[3].ToString(m_myCInfo.NumberFormat));

					// End substrate list
					sw.WriteLine(sInsertSubsStr);


					// Track seed for conformal mapping
					sw.WriteLine(sTrackseedStr + "1.0e-3");

					// Solder mask
					sw.WriteLine(sSMThTrackStr + BEMCalcData.dSMaskHtArr[0].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sSMThSubsStr + BEMCalcData.dSMaskHtArr[1].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(SMThBetweenStr + BEMCalcData.dSMaskHtArr[2].ToString(m_myCInfo.NumberFormat));
					// The mask Er reuses the substrate Er label, so the reader's Er matching can
					// pick it up.
					sw.WriteLine(sSubErStr + BEMCalcData.dSMaskEr.ToString(m_myCInfo.NumberFormat));

					sw.WriteLine(sResinErStr + BEMCalcData.dResinPuddleEr.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sCopGndW1Str + BEMCalcData.dCopGndTRWidthL.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sCopGndW2Str + BEMCalcData.dCopGndTRWidthU.ToString(m_myCInfo.NumberFormat));

					// Number of extra terms
					sw.WriteLine(sNumPotGradStr + BEMCalcData.nNumPotAndGradFn.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sNumXDimsStr + BEMCalcData.nExtraDimValues.ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sDim1Str + BEMCalcData.dExtraDimValuesArr[0].ToString(m_myCInfo.NumberFormat));
					sw.WriteLine(sDim2SStr + BEMCalcData.dExtraDimValuesArr[1].ToString(m_myCInfo.NumberFormat));

					// Write coplanar boundary offset
					nNumber=0;
					sw.WriteLine(sCopAdjStr + nNumber.ToString(m_myCInfo.NumberFormat));

					// The using block disposes the writer anyway; the explicit Close only flushes
					// earlier.
					sw.Close();
				}
			}
			catch
			{
				return false;
			}

			return true;
		}


		// Utility to redistrbute substrates
		public bool RedistributeSubsDataIntoAB()
		{
			// Initialise to zero
			fSubA2=0;  //m
			fSubA1=0;  //m
			fSubB2=0;  //m
			fSubB1=0;  //m
			fPlaneA1=0;//m	
			fPlaneB1=0;//m	
			fSubA2Er=0;		
			fSubA1Er=0;		
			fSubB2Er=0;		
			fSubB1Er=0;		
			

			// B values describe layers below the track and A values above; the config codes with
			// the +21 offset add the upper ground and second substrate.
			switch(BEMCalcData.nTRConfig)
			{
				// Microstrip  with ground plane below
				case CBEMCalcData.nSURFACEMICROSTRIP1B:
				case CBEMCalcData.nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B:

					// Distribute the single substrate
					fSubB1=(float)BEMCalcData.SubstrateThArr[0];
					fSubB1Er=(float)BEMCalcData.SubstrateErArr[0];
					// The plane field takes the track thickness; in the grounded-above case both
					// planes get that same value.
					fPlaneB1=(float)BEMCalcData.dTRThickness;

					break;

				// microstrip with ground plane above and below
				case CBEMCalcData.nSURFACEMICROSTRIP1B + 21:
				case CBEMCalcData.nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B + 21:

					// Distribute the two substrates
					fSubB1=(float)BEMCalcData.SubstrateThArr[0];
					fSubB1Er=(float)BEMCalcData.SubstrateErArr[0];
					fSubA1=(float)BEMCalcData.SubstrateThArr[1];
					fSubA1Er=(float)BEMCalcData.SubstrateErArr[1];

					// Ground planes
					fPlaneB1=(float)BEMCalcData.dTRThickness;
					fPlaneA1=fPlaneB1;

					break;

				default:
					return false;

			} // switch



			return true;
		}
	}
}
