// Stand-in for ASFieldCalculation.exe, the boundary-element field solver that FieldDrawForm starts;
// the real solver can't be had. Started with no arguments, it reads BEMImpDatain.txt in the current
// folder with QuaneVex's CBEMImpDatain and writes Interalout.txt there, one point a line:
// radial angle x y V Ex Ey E, the format CInteraloutFile reads.
// Its model is a plain closed form, not a boundary-element solution: a line charge at the centre
// of each trace over the lower plane, with its image below the plane; the second trace of the
// edge-coupled pair has the opposite sign in odd mode and the same sign in even mode. It leaves
// out the dielectric constants, the solder mask and coplanar grounds. V is scaled along each
// radial so that it is 1 where the radial leaves the trace; the field is minus its gradient.
// Radials end near V = 0, at the plane, or for the pair at the centre line; in even mode those
// that head for the other trace end there above the lowest contour levels.
using System;
using System.Globalization;
using System.IO;
using QuaneVex;

namespace ASFieldCalculation
{
	class Program
	{
		const string strINPUTFILE = "BEMImpDatain.txt";
		const string strRESULTSFILE = "Interalout.txt";
		const double dANGLESTEP = 5;		// degrees between radials
		const double dGROWTH = 1.05;		// each point is this much further from the charge
		const double dNEARZERO = 0.05;		// a radial ends once V falls below this

		static double[] m_dChargeX;
		static double[] m_dChargeSign;
		static double m_dChargeY;

		static int Main()
		{
			CBEMImpDatain cBEMImpDatain = new CBEMImpDatain();
			if(!cBEMImpDatain.ReadBEMImpDatain(strINPUTFILE))
			{
				Console.Error.WriteLine("Cannot read " + strINPUTFILE);
				return 1;
			}

			// The frame that TGFieldDisplay draws in: y from the top of the lower plane, growing
			// downward; the pair has trace 1 right of the centre line.
			bool bPair = cBEMImpDatain.BEMCalcData.bDifferential;
			double dH = cBEMImpDatain.fSubB1;
			double dT = cBEMImpDatain.BEMCalcData.dTRThickness;
			double dWL = cBEMImpDatain.fTr1WL;
			double dWU = cBEMImpDatain.fTr1WU;
			double dLeft = bPair ? cBEMImpDatain.fSeparation / 2 : -dWL / 2;
			double[,] dTrace = {{dLeft, -dH}, {dLeft + dWL, -dH},
				{dLeft + (dWL + dWU) / 2, -dH - dT}, {dLeft + (dWL - dWU) / 2, -dH - dT}};

			double dCentreX = dLeft + dWL / 2;
			m_dChargeY = -dH - dT / 2;
			if(bPair)
			{
				m_dChargeX = new double[] {dCentreX, -dCentreX};
				m_dChargeSign = new double[] {1, cBEMImpDatain.BEMCalcData.nMode == 1 ? -1 : 1};
			}
			else
			{
				m_dChargeX = new double[] {dCentreX};
				m_dChargeSign = new double[] {1};
			}

			// The single trace needs only the right half, from straight down to straight up.
			double dLastAngle = bPair ? 270 - dANGLESTEP : 90;
			using(StreamWriter sw = new StreamWriter(strRESULTSFILE))
			{
				int nRadial = 1;
				for(double dAngle = -90; dAngle <= dLastAngle + 1e-9; dAngle += dANGLESTEP, nRadial++)
				{
					double dDirX = Math.Cos(dAngle * Math.PI / 180);
					double dDirY = -Math.Sin(dAngle * Math.PI / 180);
					double dFileAngle = dAngle > 180 ? dAngle - 360 : dAngle;

					// The radial ends where it meets the plane or, for the pair, the centre line.
					double dPlaneR = dDirY > 1e-9 ? -m_dChargeY / dDirY : double.MaxValue;
					double dLineR = bPair && dDirX < -1e-9 ? dCentreX / -dDirX : double.MaxValue;

					double dStart = GetExitDistance(dTrace, dCentreX, dDirX, dDirY);
					double dGradX, dGradY;
					double dPhiStart = GetPotential(dCentreX + dStart * dDirX, m_dChargeY + dStart * dDirY, out dGradX, out dGradY);
					double dLastV = double.MaxValue;
					for(double dR = dStart; ; dR *= dGROWTH)
					{
						bool bPlane = dR >= dPlaneR && dPlaneR <= dLineR;
						bool bLine = dR >= dLineR && dLineR < dPlaneR;
						if(bPlane)
							dR = dPlaneR;
						if(bLine)
							dR = dLineR;
						double dX = bLine ? 0 : dCentreX + dR * dDirX;
						double dY = bPlane ? 0 : m_dChargeY + dR * dDirY;

						double dPhi = GetPotential(dX, dY, out dGradX, out dGradY);
						double dV = dR == dStart ? 1 : dPhi / dPhiStart;
						if(dV >= dLastV)
							break;
						double dEx = -dGradX / dPhiStart;
						double dEy = -dGradY / dPhiStart;
						sw.WriteLine(nRadial.ToString(CultureInfo.InvariantCulture) + " " + ToText(dFileAngle) + " "
							+ ToText(dX) + " " + ToText(dY) + " " + ToText(dV) + " "
							+ ToText(dEx) + " " + ToText(dEy) + " " + ToText(Math.Sqrt(dEx * dEx + dEy * dEy)));
						dLastV = dV;
						if(bPlane || bLine || dV < dNEARZERO)
							break;
					}
				}
			}
			return 0;
		}

		// Distance from the trace's centre to where the radial leaves the trace's outline.
		static double GetExitDistance(double[,] dTrace, double dCentreX, double dDirX, double dDirY)
		{
			double dExit = double.MaxValue;
			for(int i = 0; i < 4; i++)
			{
				int j = (i + 1) % 4;
				double dNormX = dTrace[j, 1] - dTrace[i, 1];
				double dNormY = dTrace[i, 0] - dTrace[j, 0];
				double dToEdge = dNormX * (dTrace[i, 0] - dCentreX) + dNormY * (dTrace[i, 1] - m_dChargeY);
				// The normal is turned to point out of the trace.
				if(dToEdge < 0)
				{
					dNormX = -dNormX;
					dNormY = -dNormY;
					dToEdge = -dToEdge;
				}
				double dAlong = dNormX * dDirX + dNormY * dDirY;
				if(dAlong > 1e-12)
					dExit = Math.Min(dExit, dToEdge / dAlong);
			}
			return dExit;
		}

		// Sum over the charges of sign * ln(distance to image / distance to charge), 0 on the plane,
		// and its gradient.
		static double GetPotential(double dX, double dY, out double dGradX, out double dGradY)
		{
			double dPhi = 0;
			dGradX = 0;
			dGradY = 0;
			for(int k = 0; k < m_dChargeX.Length; k++)
			{
				double dDX = dX - m_dChargeX[k];
				double dToCharge = dDX * dDX + (dY - m_dChargeY) * (dY - m_dChargeY);
				double dToImage = dDX * dDX + (dY + m_dChargeY) * (dY + m_dChargeY);
				dPhi += m_dChargeSign[k] * 0.5 * Math.Log(dToImage / dToCharge);
				dGradX += m_dChargeSign[k] * (dDX / dToImage - dDX / dToCharge);
				dGradY += m_dChargeSign[k] * ((dY + m_dChargeY) / dToImage - (dY - m_dChargeY) / dToCharge);
			}
			return dPhi;
		}

		// '.' decimals and a lower-case 'e', as CGenASFile.IsNumber wants them.
		static string ToText(double dValue)
		{
			return ((float)dValue).ToString("R", CultureInfo.InvariantCulture).ToLowerInvariant();
		}
	}
}
