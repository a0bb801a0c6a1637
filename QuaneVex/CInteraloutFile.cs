using System;
using System.IO;
using DorsaNo.EFieldVoltage;

namespace QuaneVex
{
	// Class to read the field solver's results file. Each line holds one point:
	// radial angle x y V Ex Ey E
	public class CInteraloutFile : CGenASFile
	{
		// Simple constructs
		public CInteraloutFile()
		{
		}


		// object methods
		public bool ReadForEVData(string sFileName, ref CEVCollection seData)
		{
			int nCountBefore = seData.Count;
			try
			{
				// Open file for reading
				using(StreamReader sr = new StreamReader(sFileName))
				{
					string sLine;

					// Read the file line by line.
					while ((sLine = sr.ReadLine()) != null)
					{
						int nRadial;
						float fAngle, fX, fY, fV, fEx, fEy, fE;

						// Every number must be found, or the whole file is refused
						if(!(RemoveIntFromString(ref sLine,out nRadial)
							&& RemoveFloatFromString(ref sLine,out fAngle)
							&& RemoveFloatFromString(ref sLine,out fX)
							&& RemoveFloatFromString(ref sLine,out fY)
							&& RemoveFloatFromString(ref sLine,out fV)
							&& RemoveFloatFromString(ref sLine,out fEx)
							&& RemoveFloatFromString(ref sLine,out fEy)
							&& RemoveFloatFromString(ref sLine,out fE)))
						{
							return false;
						}

						int nIndex = seData.AddPoint(fX,fY,fV,fEx,fEy,fE);
						seData[nIndex].nRadial = nRadial;
						seData[nIndex].fAngle = fAngle;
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

			return seData.Count>nCountBefore;
		}
	}
}
