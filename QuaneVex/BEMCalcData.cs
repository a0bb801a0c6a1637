namespace QuaneVex
{
	public class CBEMSubstrate
	{
		/// <summary>
		/// Thickness is in metres, matching the substrate arrays in CBEMCalcData.
		/// </summary>
		public double dThickness=0;		//m
		public double dEr=4;		

		/// <summary>
		/// The constructor overrides the field initialiser, so a new instance always starts with
		/// dEr at 0, not 4.
		/// </summary>
		public CBEMSubstrate()
		{
			dThickness=0;
			dEr=0;
		}
	}

	public class CBEMCalcData 
	{
		// public consts
		public const int nSURFACEMICROSTRIP1B=11;
		/// <summary>
		/// A config of this value plus 21 is also treated as differential by bDifferential and as
		/// the grounded-above form by the redistribution code.
		/// </summary>
		public const int nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B=111;

		// Private consts
		private const int nMAXNUMSUBSTRATES=5;
		private const int nMAXNUMEXTRADIMS=5;
		private const int nMAXNUMMASKDIMS=5;
		private const int nMAXNUMPOTNGRAD=4;
		private const double dDEFAULTSEED=0.001;
		// public variables
		public string strTitle;
		public int		nTRConfig;
		public int		nMode;
		public double	dTRWidthL;
		public double	dTRWidthU;
		public double dTRThickness;
		public double dTRSeparation;
		public double dCopGndSep;
		public int		nSubstrates;						// The number of substrates 
		/// <summary>
		/// Fixed capacity of five entries; the reader and writer only touch the first four, and
		/// nSubstrates is never checked against this size.
		/// </summary>
		public double [] SubstrateThArr = new double[nMAXNUMSUBSTRATES];	//m
		public double [] SubstrateErArr = new double[nMAXNUMSUBSTRATES];
		public double dBasicSeed;
		public double [] dSMaskHtArr = new double[nMAXNUMMASKDIMS];
		public double dSMaskEr;
		public double dResinPuddleEr;
		public double dCopGndTRWidthL;
		public double dCopGndTRWidthU;
		public int nNumPotAndGradFn;
		public int nExtraDimValues;
		public double [] dExtraDimValuesArr = new double[nMAXNUMEXTRADIMS];


		// public methods
		public CBEMCalcData()
		{
		}

		// Attrib to determine if the structure calc is differential
		public bool bDifferential
		{
			get
			{
				// Both the single-ground and the ground-above-and-below edge-coupled
				// configurations count as differential; every other config code is single-ended.
				if(nTRConfig==nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B || nTRConfig==nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B+21)
					return true;

				return false;
			}
		}


		// This initialises the file to a safe default.
		// No substrates
		// No conductors
		// No masks
		public void InitBEMCalcData()
		{
			strTitle="";
			nTRConfig=0;
			nMode=0;
			dTRWidthL=0;
			dTRWidthU=0;
			dTRThickness=0;
			dTRSeparation=0;
			dCopGndSep=0;
			nSubstrates=0;

			// Init all the substrates
			for(int k=0;k<nMAXNUMSUBSTRATES;k++)
			{
				// Unused substrates default to a dielectric constant of 4 with zero thickness.
				SubstrateErArr[k]=4;
				SubstrateThArr[k]=0;
			}

			dBasicSeed=dDEFAULTSEED;

			// init all the solder masks
			for(int m=0;m<nMAXNUMMASKDIMS;m++)
			{
				dSMaskHtArr[m]=0;
			}

			dSMaskEr=0;
			dResinPuddleEr=0;
			dCopGndTRWidthL=0;
			dCopGndTRWidthU=0;
			nNumPotAndGradFn=nMAXNUMPOTNGRAD;
			nExtraDimValues=0;

			// Init all the extra dims
			for(int m=0;m<nMAXNUMEXTRADIMS;m++)
			{
				// Each pass replaces the whole array with a new zero-filled one, so the end state
				// is five zeros.
				dExtraDimValuesArr=new double [nMAXNUMEXTRADIMS];
			}

		}

	}

}
