/*
 * A Windows Forms control that paints a black background and then sets up the Graphics transform.
 * The transform moves the origin to the client centre plus a scaled offset, rotates it, and scales
 * it so that the visible world extent fills the client area. That extent is the unity view size
 * (1.0 unless a subclass overrides it) times horizontal and vertical scaling factors, which the
 * property setters clamp to their own min and max. Mouse down records the button and position. A
 * click then halves or doubles both scalings and invalidates so that Paint reapplies the
 * transform.
 */
namespace DorsaNo {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;

	public class ScalingGraphic : System.Windows.Forms.Control {
		// Required designer variable
		private System.ComponentModel.Container components = null;
		private float m_fWidthOfInfinitePlane;	// Width of infinite plane at magnification of 1.0
		
		public int m_nXCentreOffset;	//offset of Origin from Centre of picture
		public int m_nYCentreOffset;
		private int m_nRotationAngle;
		public float fMaxHorizScaling;
		public float fMinHorizScaling;
		private float m_fHorizScaling;
		public float fMaxVerticalScaling;
		public float fMinVerticalScaling;
		private float m_fVerticalScaling;
		bool m_bDoubleClick;
		bool m_bMouseDown;
		bool m_bLeftMouse;
		Point m_ptMouseDown;

		public float fWidthOfInfinitePlane {
			set { m_fWidthOfInfinitePlane = value; }
			get { return m_fWidthOfInfinitePlane; }
		}
		
		public int nRotationAngle {
			set { m_nRotationAngle = value; }
			get { return m_nRotationAngle; }
		}
		public float fHorizScaling {
			set { 
				// Clamps to the range, checking max first. With min 0.1 and max 4, setting 6
				// stores 4 and setting 0.05 stores 0.1.
				m_fHorizScaling = value > fMaxHorizScaling ? fMaxHorizScaling : value < fMinHorizScaling ? fMinHorizScaling : value;
			}
			get { return m_fHorizScaling; }
		}
		public float fVerticalScaling {
			set { 
				m_fVerticalScaling = value > fMaxVerticalScaling ? fMaxVerticalScaling : value < fMinVerticalScaling ? fMinVerticalScaling : value;
			}
			get { return m_fVerticalScaling; }
		}

		//keep the variables seperate from derived ones
		protected float 
			fXOfUnityView {
			get { return GetXOfUnityView(); }
		}
		/// <summary>
		/// Subclasses override this to give the world width shown at a scaling of 1.0.
		/// </summary>
		protected virtual float GetXOfUnityView() {
			return 1.0f;
		}
		protected float fYOfUnityView {
			get { return GetYOfUnityView(); }
		}
		protected virtual float GetYOfUnityView() {
			return 1.0f;
		}

		public float fMaxWidthOfView {
			get { return fXOfUnityView * fMaxHorizScaling; }
		}
		
		public float fWidthOfView {
			get { return fXOfUnityView * fHorizScaling; }
		}
		protected float fHtOfView {
			get { return fYOfUnityView * fVerticalScaling; }
		}
	
		protected float fDotConstWidth {
			// World units per client pixel. For example, a view width of 2.0 on a 400-pixel client
			// gives 0.005.
			get { return fWidthOfView / ClientRectangle.Width; }
		}
		protected float fDotConstHt {
			get { return fHtOfView / ClientRectangle.Height;}
		}

		public ScalingGraphic() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.Resize += new System.EventHandler(this.ScalingGraphic_Resize);
			this.Click += new System.EventHandler(this.ScalingGraphic_Click);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScalingGraphic_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScalingGraphic_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScalingGraphic_MouseDown);

		}

		private void ScalingGraphic_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			e.Graphics.FillRectangle(System.Drawing.Brushes.Black , ClientRectangle);

			e.Graphics.TranslateTransform(ClientRectangle.Width / 2, ClientRectangle.Height / 2);
			// Applied before ScaleTransform, so the offset is divided by the scaling here rather
			// than by the scale factor.
			e.Graphics.TranslateTransform(m_nXCentreOffset / fHorizScaling, m_nYCentreOffset / fVerticalScaling);
			e.Graphics.RotateTransform(nRotationAngle);

			// Pixels per world unit. For example, a 300-pixel client height with fHtOfView 1.5
			// gives 200.
			float fScaleHeight = ClientRectangle.Height / fHtOfView;
			float fScaleWidth = ClientRectangle.Width / fWidthOfView;

			e.Graphics.ScaleTransform(fScaleWidth, fScaleHeight);

			Trace.WriteLine("ScaleTransform "+fScaleWidth.ToString()+fScaleHeight.ToString());

		}

		private void ScalingGraphic_Resize(object sender, System.EventArgs e) {
			Invalidate();//redraw of window is needed
		}		

		/// <summary>
		/// Adds the pixel distance from the client centre to the given point, times the scaling, to
		/// the stored offset. For example, with width 400, nCentreX 150 and scaling 2, the X offset
		/// grows by 100; fractions are truncated by the int cast.
		/// </summary>
		private void SetPictureCentre(int nCentreX, int nCentreY) {
			float fDeltaX = (ClientRectangle.Width/2) - nCentreX;
			float fDeltaY = (ClientRectangle.Height/2) - nCentreY;
			fDeltaX *= fHorizScaling;
			fDeltaY *= fVerticalScaling;
			m_nXCentreOffset += (int)fDeltaX;
			m_nYCentreOffset += (int)fDeltaY;
		}

		private void ScalingGraphic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			m_bMouseDown = true;
			// Stored because the Click event's EventArgs carries no button, and the Click handler
			// reads this flag.
			m_bLeftMouse = e.Button == MouseButtons.Left;
			m_ptMouseDown = this.PointToClient(System.Windows.Forms.Control.MousePosition);
		}

		private void ScalingGraphic_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			m_bMouseDown = false;
		}

		private void CentreAndScale(object sender, System.Windows.Forms.MouseEventArgs e, bool bScale) {
			Point ptMouseUp = this.PointToClient(System.Windows.Forms.Control.MousePosition);
			int nMinX = (m_ptMouseDown.X > ptMouseUp.X) ? ptMouseUp.X : m_ptMouseDown.X;
			int nMinY = (m_ptMouseDown.Y > ptMouseUp.Y) ? ptMouseUp.Y : m_ptMouseDown.Y;

			int nMaxX = (m_ptMouseDown.X > ptMouseUp.X) ? m_ptMouseDown.X : ptMouseUp.X;
			int nMaxY = (m_ptMouseDown.Y > ptMouseUp.Y) ? m_ptMouseDown.Y : ptMouseUp.Y;

			float fMouseXDelta = (nMaxX - nMinX);
			float fMouseYDelta = (nMaxY - nMinY);

			// The fraction of the client area covered by the drag; a zero-width drag leaves that
			// axis unscaled. For example, a 100-pixel drag on a 400-pixel client gives 0.25.
			float fMouseXScaling = (nMaxX == nMinX) ? 1.0f : fMouseXDelta / ClientRectangle.Width;
			float fMouseYScaling = (nMaxY == nMinY) ? 1.0f : fMouseYDelta / ClientRectangle.Height;

			int nMouseCentreX = nMinX + (int)(fMouseXDelta/2.0f);
			int nMouseCentreY = nMinY + ((nMaxY - nMinY)/2);

			SetPictureCentre(nMouseCentreX, nMouseCentreY);

			if(bScale) {
				// Multiplying by the drag fraction shrinks the visible extent, so the dragged box
				// fills the view, subject to the clamp.
				fHorizScaling *= fMouseXScaling;
				fVerticalScaling *= fMouseYScaling;
			}

			Invalidate();//redraw of window is needed
		}

		private void ScalingGraphic_Click(object sender, System.EventArgs e) {
			// The left button halves the scalings, showing less of the world; any other button
			// doubles them.
			if(m_bLeftMouse) {
				fVerticalScaling *= 0.5f;
				fHorizScaling *= 0.5f;
			}
			else {
				fVerticalScaling *= 2.0f;
				fHorizScaling *= 2.0f;
			}
			Invalidate();
		}
	}
}
