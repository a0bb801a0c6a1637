/*
 * Draws a computed electric field and voltage set, held in m_EVData, onto a control in one of
 * several styles, picked by ePotDisplay when the control paints. The paint handler shifts the
 * drawing down, then hands off to one painter for the chosen style. The dot and tone styles colour
 * or size a dot for each data point. The arrow styles draw field direction as arrows. The contour
 * styles draw curves or dots from contours kept in m_EVContours, which
 * TGFieldDisplay_PreCalcPoints must build before they can show anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

using DorsaNo.EFieldVoltage;

namespace DorsaNo
{
	public class TGFieldDisplay : TGWithLines
	{

		#region Members
		/// <summary>
		/// Number of contour levels asked of ExtractContours, and the limit for the contour index
		/// loop in PaintArrows3.
		/// </summary>
		const int nNUMCONTOURLINES = 10;
		/// <summary>
		/// Size of the colour table; PaintERainbow clamps its index to 9 to stay inside it.
		/// </summary>
		const int nNUMRAINBOWCOLORS = 10;

		/// <summary>
		/// None, VLines and VDots have no painter of their own: None draws nothing, and the contour
		/// modes go through CreateContoursPaint.
		/// </summary>
		public enum eDisplayMethod {None, Tones, Rainbow, SizedDots, ERainbow, VLines, VDots, Arrows1, Arrows2,EArrows3};
		eDisplayMethod m_ePotDisplay;
		public eDisplayMethod ePotDisplay
		{
			get { return m_ePotDisplay; }
			set { m_ePotDisplay = value; }
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		Color [] m_arrayColors = new System.Drawing.Color[nNUMRAINBOWCOLORS];
		public CEVCollection m_EVData = new CEVCollection();
		CEVContourCollection m_EVContours = new CEVContourCollection();
		bool m_bContoursSmoothed = false;
		#endregion

		#region Constructor
		public TGFieldDisplay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Starts with the base class line display off and the Rainbow style chosen, and fills
			// the colour table before the first paint can read it.
			bShowLines = false;
			ePotDisplay = eDisplayMethod.Rainbow;
			InitColorArray();
		}
		#endregion

		/// <summary>
		/// Swaps in fresh empty collections for both the data and the contours, so stale contours
		/// are not drawn over new data.
		/// </summary>
		public virtual void ClearEVData()
		{
			m_EVData = new CEVCollection();
			m_EVContours = new CEVContourCollection();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

   
		#region Fuctions Paint+Resize
		private void InitializeComponent()
		{
            // 
            // TGFieldDisplay
            // 
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TGFieldDisplay_Paint);
        }
			

		/// <summary>
		/// The loop gives every slot a default, then each of the ten slots gets its own colour. The
		/// colours run from pale green and blues at the low end through green and yellow to red at
		/// index 9, and alpha mostly rises with the index.
		/// </summary>
		void InitColorArray()
		{
			
			for(int i =0;i<nNUMRAINBOWCOLORS;i++)
			{
				m_arrayColors[i] = Color.FromArgb(125,0,153,0);
			}
			m_arrayColors[0] = Color.FromArgb(210,100,200,150);
			m_arrayColors[1] = Color.FromArgb(175,0,0,180);
			m_arrayColors[2] = Color.FromArgb(185,0,0,210);
			
			m_arrayColors[3] = Color.FromArgb(195,30,190,230);

			m_arrayColors[4] = Color.FromArgb(250,20,220,130);
			m_arrayColors[5] = Color.FromArgb(225,0,255,0);
			m_arrayColors[6] = Color.FromArgb(225,255,255,0);
			m_arrayColors[7] = Color.FromArgb(235,255,204,0);
			m_arrayColors[8] = Color.FromArgb(245,255,102,0);
			m_arrayColors[9] = Color.FromArgb(255,255,0,0);
		}
		/// <summary>
		/// Call this after filling m_EVData and before painting in VLines or VDots, because those
		/// modes only draw stored contours.
		/// </summary>
		public void TGFieldDisplay_PreCalcPoints()
		{
			
			CreateContours();
		}
		private void TGFieldDisplay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The state is saved so the vertical shift applied here does not carry into later
			// drawing on the same Graphics.
			GraphicsState SaveGraphics = e.Graphics.Save();
			e.Graphics.TranslateTransform(0,fHtsBelow-fPlaneB1);
			m_EVData.fUnscaleFactor = 1.0f;
			switch(ePotDisplay)
			{
				case eDisplayMethod.Tones:
					PaintTones(e);
					break;
				
				case eDisplayMethod.SizedDots:
					PaintSizedDots(e);
					break;
				
				case eDisplayMethod.Rainbow:
					PaintRainbow(e);
					break;
				case eDisplayMethod.ERainbow:
					PaintERainbow(e);
					
					break;
				case eDisplayMethod.Arrows1:
					PaintArrows1(e);
					
					break;
				case eDisplayMethod.Arrows2:
					PaintArrows2(e);
					
					break;
				case eDisplayMethod.EArrows3:
					PaintArrows3(e);
					
					break;

				case eDisplayMethod.VLines:
					CreateContoursPaint(e,true);	
					break;
				case eDisplayMethod.VDots:
					CreateContoursPaint(e,false);	
					break;
			}	
			e.Graphics.Restore(SaveGraphics);
		}
		/// <summary>
		/// Draws a line centred on (fX1, fY1) with an arrowhead at its far end. The vector (200,
		/// -100) becomes (2, -1) and is halved to (1, -0.5), so the line runs from (fX1-1, fY1+0.5)
		/// to (fX1+1, fY1-0.5). The pen width grows with fStrength. Nothing is drawn when fX2 is
		/// zero.
		/// </summary>
		protected void PaintArrow1(PaintEventArgs e,float fX1,float fY1,Color colorArrow,float fX2,float fY2,float fStrength)
		{

			float fDotSize = fDotConstWidth<fDotConstHt?fDotConstWidth:fDotConstHt;
			
			
			Pen dotPen = new Pen(colorArrow,fDotSize*fStrength*8.0f);
			dotPen.EndCap = LineCap.ArrowAnchor;

		
			fX2/=100.0f;
			fY2/=100.0f;
			float fX1b = fX2/2.0f;
			float fY1b=fY2/2.0f;
			if(fX2!=0)
			{
				e.Graphics.DrawLine(dotPen,fX1-fX1b,fY1 - fY1b,fX1b + fX1,fY1b + fY1);
			}
			dotPen.Dispose();
		}
		protected void PaintArrowConstLength(PaintEventArgs e,float fX1,float fY1,Color colorArrow,float fX2,float fY2,float fStrength, bool bFrom)
		{

			float fDotSize = fDotConstWidth<fDotConstHt?fDotConstWidth:fDotConstHt;

			
			// Log10 of the field strength, shifted down by 2 and scaled by 5, sets both pen width
			// and arrow length. A strength of 1000 gives 5; 100 and below give 0.
			fStrength = Math.Max(0f, (float)(5 * (Math.Log10(fStrength) - 2))); 

			Pen dotPen = new Pen(colorArrow,fDotSize*fStrength);
			dotPen.StartCap = LineCap.ArrowAnchor;

			// The length is five dot widths plus the log strength. Atan gives an angle between -90
			// and 90 degrees, so cos is not negative. For the vector (3, 3) the angle is 45
			// degrees, and both offsets are dL times about 0.707. bFrom picks which of two line
			// layouts is drawn, and the arrowhead sits at the start point.
			double dL = 5.0f*fDotConstWidth + fStrength;
			double dA = Math.Atan(fY2/fX2);
			float fAdjX = (float)(dL*Math.Cos(dA));
			float fAdjY = (float)(dL * Math.Sin(dA));
			
			
			if(fX2!=0)
			{
				if(bFrom)
				{
					e.Graphics.DrawLine(dotPen,fX1 + fAdjX,fY1 -fAdjY,fX1 -fAdjX ,fY1 + fAdjY);
				}
				else
				{
					e.Graphics.DrawLine(dotPen,fX1 - fAdjX,fY1 -fAdjY,fX1 + fAdjX,fY1 + fAdjY);
				}
			
			}
			dotPen.Dispose();
		}
		/// <summary>
		/// Draws the same centred arrow as PaintArrow1, but rotated a quarter turn about (fX1, fY1)
		/// by moving the origin there first. The saved state is restored so the rotation does not
		/// leak to later arrows.
		/// </summary>
		protected void PaintArrow90Rotate(PaintEventArgs e,float fX1,float fY1,Color colorArrow,float fX2,float fY2,float fStrength)
		{

			GraphicsState SaveGraphics = e.Graphics.Save();

			float fDotSize = fDotConstWidth<fDotConstHt?fDotConstWidth:fDotConstHt;
			
			Pen dotPen = new Pen(colorArrow,fDotSize*fStrength*5.0f);
			dotPen.EndCap = LineCap.ArrowAnchor;

		
			fX2/=100.0f;
			fY2/=100.0f;
			float fX1b = fX2/2.0f;
			float fY1b=fY2/2.0f;
			if(fX2!=0)
			{
				e.Graphics.TranslateTransform(fX1, fY1);
				e.Graphics.RotateTransform(90.0f);
				e.Graphics.DrawLine(dotPen,-fX1b,-fY1b,fX1b,fY1b);

			}
			dotPen.Dispose();
			e.Graphics.Restore(SaveGraphics);
		}

		private void PaintArrows1(PaintEventArgs e)
		{
			// The log field is divided by a fifth of dMaxE to get the pen scale. The y field is
			// negated because GDI+ y grows downward.
			float fScale =(float)m_EVData.dMaxE/5.0f;
			
			for( int i=0;i<m_EVData.Count;i++)
			{
				float fStrength = (float)Math.Log10(m_EVData[i].fEField)/fScale;
				float fExField = m_EVData[i].fExField;
				float fEyField = -m_EVData[i].fEyField;

	
				// The angle is cut to an integer before Abs, so -20.7 becomes 20. Only angles from
				// 16 to 170 get an arrow.
				int nAngle = Math.Abs((int)m_EVData[i].fAngle);
			
				if(nAngle <171 && nAngle > 15)
				{
					PaintArrow1(	e, m_EVData[i].ptCoord.X, m_EVData[i].ptCoord.Y, 
						Color.Red,
						fExField , fEyField,
						fStrength);
				}
			}
		}
		private void PaintArrows2(PaintEventArgs e)
		{
			float fScale =(float)m_EVData.dMaxE/9.0f;
			m_EVData.nMaxVoltageScale = 10;
			for( int i=0;i<m_EVData.Count;i++)
			{
				
				int nAngle = Math.Abs((int)m_EVData[i].fAngle);
				if(nAngle <171 && nAngle > 15)
				{
					
					// The raw field goes in here, because PaintArrowConstLength applies its own
					// log scaling.
					float fStrength = m_EVData[i].fEField;
					float fExField = m_EVData[i].fExField;
					float fEyField = -m_EVData[i].fEyField;
				
					PaintArrowConstLength(	e, m_EVData[i].ptCoord.X, m_EVData[i].ptCoord.Y, 
						Color.Red,
						fExField , fEyField,
						fStrength,true);
				}
			}
		}
		/// <summary>
		/// Arrows are placed along contours, not at every data point. Contours are pulled into a
		/// temporary collection. For each level from 1 to 9, points with an angle of at most 1 are
		/// skipped. A point is kept when it lies more than 35 dot sizes from the last point kept on
		/// the same level, and the first point on a level is always kept. With a dot size of 0.2
		/// that spacing is 7. Each kept point is drawn along with its mirror across x = 0.
		/// </summary>
		private void PaintArrows3(PaintEventArgs e)
		{
			m_EVData.nMaxVoltageScale = 10;
			float fDotSize = fDotConstWidth<fDotConstHt?fDotConstWidth:fDotConstHt;

			CEVContourCollection tempArrowPoints = new CEVContourCollection();
			tempArrowPoints.ExtractContours(m_EVData,nNUMCONTOURLINES,bSecondTrace);


			CEVCollection useThesePoints = new CEVCollection();
			for(int nContour=1;nContour<nNUMCONTOURLINES;nContour++)
			{
				bool bFirstTime = true;
				float fLastX = 0f;
				float fLastY = 0f;
				for(int i=0;i<tempArrowPoints.Count;i++)
				{
					if(tempArrowPoints[i].nContour==nContour)
					{
						if(Math.Abs(tempArrowPoints[i].fAngle) >1)
						{
							float fX =tempArrowPoints[i].ptCoord.X;
							float fY =tempArrowPoints[i].ptCoord.Y;
							float fOffset = Offset(fX,fY,fLastX,fLastY);
							if(fOffset > fDotSize *35 || bFirstTime)
							{
								useThesePoints.AddPoint(fX,fY,0,tempArrowPoints[i].fExField,
									tempArrowPoints[i].fEyField,
									tempArrowPoints[i].fEField);
							
								fLastX = fX;
								fLastY = fY;
								bFirstTime = false;
							}
						}
					}
				}
			}
			for(int i=0;i<useThesePoints.Count;i++)
			{
				PaintArrowConstLength(	e, useThesePoints[i].ptCoord.X, useThesePoints[i].ptCoord.Y, 
					Color.Red,
					useThesePoints[i].fExField,
					useThesePoints[i].fEyField,
					useThesePoints[i].fEField,true);
				PaintArrowConstLength(	e, -useThesePoints[i].ptCoord.X, useThesePoints[i].ptCoord.Y, 
					Color.Red,
					-useThesePoints[i].fExField,
					-useThesePoints[i].fEyField,
					useThesePoints[i].fEField,false);
			}
			
		}

		/// <summary>
		/// Plain Euclidean distance between the two points.
		/// </summary>
		private float Offset(float fX1, float fY1, float fX2, float fY2)
		{
			float fdX = fX1 - fX2;
			float fdY = fY1 - fY2;

			return (float)Math.Sqrt(fdX * fdX + fdY * fdY);
		}


		/// <summary>
		/// Clears the flag so the next VLines paint smooths the new contours once.
		/// </summary>
		private void CreateContours()
		{
			if(m_EVContours.Count>0)
			{
				m_EVContours.Clear();
			}
			m_bContoursSmoothed = false;
			m_EVContours.ExtractContours(m_EVData,nNUMCONTOURLINES,bSecondTrace);

		}
		private void CreateContoursPaint(PaintEventArgs e,bool bLines)
		{
			

			float fDotSize = fDotConstWidth<fDotConstHt?fDotConstWidth:fDotConstHt;
			// Returns without drawing until contours exist.
			if(m_EVContours.pointsarrContours == null)
			{
				return;
			}

			if(bLines && !m_bContoursSmoothed)
			{
				
				// Smoothing changes the stored contour arrays in place, so it runs once for each
				// set of contours.
				m_EVContours.SmoothpointsarrContours();
				m_bContoursSmoothed = true;
			}
			PaintContours(e, m_EVContours.pointsarrContours, m_EVContours.pointsarrContours.Length,Color.White,fDotSize,bLines);
		}
		/// <summary>
		/// Lines mode draws each contour as a closed cardinal curve with tension 0.3. Dots mode
		/// draws every contour point as a dot twice the pen size.
		/// </summary>
		private void PaintContours(PaintEventArgs e,
			PointF [][] pointsContours,int nNumContours,Color colorDot, float fPensize,bool bLines)
		{
			
			Pen dotPen = new Pen(colorDot,fPensize);
			
			for(int i2=0;i2<nNumContours;i2++)
			{
				if(bLines)
				{
					e.Graphics.DrawClosedCurve(dotPen,pointsContours[i2],0.3f,FillMode.Winding);
				}
				else
				{
					for(int i=0;i<pointsContours[i2].Length;i++)
					{
						PaintSingleDot(e,pointsContours[i2][i].X,pointsContours[i2][i].Y,
							colorDot,fPensize*2,fPensize*2);

					}
				}
			}
			dotPen.Dispose();
		}

		protected void PaintSingleDot(PaintEventArgs e,float fX,float fY,Color colorDot,float fWidth,float fHeight)
		{
			// A filled ellipse centred on the point.
			SolidBrush dotBrush = new SolidBrush(colorDot);
			e.Graphics.FillEllipse(dotBrush,fX-fWidth/2,fY-fHeight/2,fWidth,fHeight);
			dotBrush.Dispose();
		}

		private void PaintERainbow(PaintEventArgs e)
		{
			m_EVData.nMaxVoltageScale = 9;
			float fHtdSize = fDotConstHt *2;
			float fWdtSize = fDotConstWidth *2;

			for(int i2=0;i2<m_EVData.Count;i2++)
			{
				// A field of 100 gives index 2, and 10 gives 0. Smaller fields also land near 0
				// because of Abs.
				int nIndex = Math.Abs((int)((Math.Log10(m_EVData[i2].fEField)-1)*2.8));
				// An index above 9 is clamped to 9, so points with very strong fields take the top
				// colour.
				if(nIndex > 9)
				{
					nIndex = 9;
				}
				PaintSingleDot(e,m_EVData[i2].ptCoord.X,m_EVData[i2].ptCoord.Y,
											m_arrayColors[nIndex],fWdtSize,fHtdSize);
				// Each point is also drawn mirrored across x = 0.
				PaintSingleDot(e,-m_EVData[i2].ptCoord.X,m_EVData[i2].ptCoord.Y,
					m_arrayColors[nIndex],fWdtSize,fHtdSize);

			}
		}

		/// <summary>
		/// Only radial 1 is handled. The first point on radial 1 and the point after it, plus the
		/// next point on radial 2, make one triangle. If no radial 2 point follows, no triangle is
		/// painted.
		/// </summary>
		private void PaintESolidRainbow(PaintEventArgs e)
		{
			PointF [] ptTriangle = new PointF[3];
			
			for(int i2=1;i2<2;i2++)
			{
				bool bGotThemAll = false;
				int nNextRadial = i2 + 1;
				int i,n3;
				for(i=0;i<m_EVData.Count;i++)
				{
					if(m_EVData[i].nRadial == i2)
					{
						ptTriangle[0] = m_EVData[i].ptCoord;
						ptTriangle[1] = m_EVData[i+1].ptCoord;
						break;
					}
				}
				for(n3=i;n3<m_EVData.Count;n3++)
				{
					if(m_EVData[n3].nRadial == nNextRadial)
					{
						ptTriangle[2] = m_EVData[n3].ptCoord;
						bGotThemAll = true;
						break;
					}
				}
				if(bGotThemAll)
				{
					PaintTriangle(e,ptTriangle);
				}
			}
		}
		private void PaintRainbow(PaintEventArgs e)
		{

			m_EVData.nMaxVoltageScale = 7;
			for(int i2=0;i2<m_EVData.Count;i2++)
			{
				// The scaled voltage is shifted by 2 into the colour table, so a scaled voltage of
				// 0 takes colour 2.
				int nIndex = m_EVData[i2].nScaledVoltage +2;

					PaintSingleDot(e,m_EVData[i2].ptCoord.X,m_EVData[i2].ptCoord.Y,
						m_arrayColors[nIndex],5.0f,5.0f);
				
			}
		}
		private void PaintSizedDots(PaintEventArgs e)
		{
			m_EVData.nMaxVoltageScale = 15;

			for(int i2=0;i2<m_EVData.Count;i2++)
			{
				// The size grows with the square of the scaled voltage. A scaled voltage of 10
				// with a dot width of 1 gives a dot 10 wide.
				float fSizeWidth = m_EVData[i2].nScaledVoltage *m_EVData[i2].nScaledVoltage *fDotConstWidth * 0.1f;
				float fSizeHt = m_EVData[i2].nScaledVoltage *m_EVData[i2].nScaledVoltage *fDotConstHt * 0.1f;
				
				PaintSingleDot(e,m_EVData[i2].ptCoord.X,m_EVData[i2].ptCoord.Y,
					Color.FromArgb(200,255,255,255),fSizeWidth,fSizeHt);
				
			}
		}
		private void PaintTones(PaintEventArgs e)
		{
			m_EVData.nMaxVoltageScale = 15;
			for(int i2=0;i2<m_EVData.Count;i2++)
			{
				// Alpha is the square of the scaled voltage. A scaled voltage of 10 gives alpha
				// 100, and 15 gives 225.
				int nColorAlpha = m_EVData[i2].nScaledVoltage * m_EVData[i2].nScaledVoltage;

				
				PaintSingleDot(e,m_EVData[i2].ptCoord.X,m_EVData[i2].ptCoord.Y,
					Color.FromArgb(nColorAlpha,255,0,0),fDotConstWidth*12,fDotConstHt*12);
				
			}
		}
		#endregion

	}
}
