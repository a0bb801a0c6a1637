using System;
using System.Globalization;

namespace QuaneVex
{
	// General base class utilities
	public class CGenASFile
	{
		// Local variables
		protected CultureInfo m_myCInfo=null;

		// public methods
		public CGenASFile()
		{
			// A fixed culture with user overrides off keeps '.' as the decimal separator whatever
			// the machine's regional settings, so written files read back the same.
			m_myCInfo=new CultureInfo("en-GB",false);
		}
	
		///////////////////////////////////////////////////////////////////////
		// protected methods

		// This extracts the float found at the start of the string
		protected bool RemoveFloatFromString(ref string sString, out float fValue)
		{
			fValue=0;
			string sStr;

			if(!ExtractFirstSubstring(ref sString,out sStr))
			{
				return false;
			}

			if(!IsNumber(sStr))
			{
				return false;
			}

			// Convert the string to float; a sign, point or exponent alone is no number
			return float.TryParse(sStr,NumberStyles.Float,m_myCInfo.NumberFormat,out fValue);
		}


		// This extracts the integer found at the start of the string
		protected bool RemoveIntFromString(ref string sString, out int nValue)
		{
			nValue=0;
			string sStr;

			if(!ExtractFirstSubstring(ref sString,out sStr))
			{
				return false;
			}

			if(!IsNumber(sStr))
			{
				return false;
			}

			// Convert the string to int; a decimal point or exponent makes it no int
			return int.TryParse(sStr,out nValue);
		}


		// This extracts the first substring and returns the rest of the string
		protected bool ExtractFirstSubstring(ref string sString, out string sSubstring)
		{
			sSubstring="";

			// deal with empty string, or one of blanks only
			if(sString.TrimStart(new char[]{' '}).Length<=0)
			{
				return false;
			}

			// Firstly remove any leading blanks
			sString=sString.TrimStart(new char[]{' '});

			// Locate the first space. If it does not exists, use the whole string length
			int nIndex = sString.IndexOf(" ",1);
			if(nIndex==-1)
			{
				nIndex = sString.Length;
			}

			// Extract the substring
			sSubstring = nIndex>0 ? sString.Substring(0,nIndex) : sString ;

			// deal with empty sSubstring
			if(sSubstring.Length<=0)
				return false;

			// only delete if appropriate 
			if(nIndex>0)
				sString=sString.Remove(0,nIndex);

			return true;
		}


		// This method tests for an existing reference and if present extracts an integer
		protected bool GetIntParameterIfInString(ref string sString, string sReference, out int nNumber)
		{
			nNumber=0;

			// Get parameter and return true if successful
			if(LineStartsWith(ref sString,sReference) && RemoveIntFromString(ref sString,out nNumber))
			{
					return true;
			}

			return false;
		}


		// This method tests for an existing reference and if present extracts a float
		protected bool GetFloatParameterIfInString(ref string sString, string sReference, out float fNumber)
		{

			fNumber=0;

			// Get parameter and return true if successful
			if(LineStartsWith(ref sString,sReference) && RemoveFloatFromString(ref sString,out fNumber))
			{
				return true;
			}

			return false;
		}



		// This checks the line for the specified substring and removes it
		protected bool LineStartsWith(ref string sString, string sReference)
		{
			// StartsWith without a comparison argument uses the current culture.
			if(!sString.StartsWith(sReference))
			{
				return false;
			}

			// Remove the substring from the start only
			sString= sString.Remove(0,sReference.Length);
			return true;
		}


		// This method checks whether the string represents a number.
		protected bool IsNumber(string sString)
		{
			// First test the whole string for a number pattern first

			for(int n=0; n<sString.Length; n++)
			{
				switch (sString[n])
				{
					// The accepted set covers signs, '.', digits and lower-case 'e' only; a comma
					// always rejects, so a comma-decimal value fails here rather than parsing
					// under another culture.
					case '+':
						continue;
					case ',':	
						return false;
					case '-':
						continue;
					case '.':	// decimal point
						continue;
					case '0':
						continue;
					case '1':
						continue;
					case '2':
						continue;
					case '3':
						continue;
					case '4':
						continue;
					case '5':
						continue;
					case '6':
						continue;
					case '7':
						continue;
					case '8':
						continue;
					case '9':
						continue;
					case 'e':	// exponent in scientific notation
						continue;
					default :
						return false;
				} // switch
									
			} // for

			// An empty string passes as a number.
			return true;
		}
	}
}
