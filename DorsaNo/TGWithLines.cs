using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DorsaNo
{
	/// <summary>
	/// Summary description for TGWithLines.
	/// </summary>
	public class TGWithLines : TraceGraphic
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TGWithLines()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.bShowLines = true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_penSmall.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

        protected override void BeginPaint(PaintEventArgs e)
        {
            // Construction lines should look reasonable.
            this.penSmall.Width = fWidthOfView / 1000;
        }
        protected override void EndPaint(PaintEventArgs e)
        {
        }
        private Pen m_penSmall = new Pen(Color.White, 1);

        public bool bShowLines
        {
            get{return m_bShowLines;}
            set {m_bShowLines = value;}
        }
        protected Pen penSmall
        {
            get{return m_penSmall;}
        }
        private bool m_bShowLines;
        protected override void PaintConstructionLines(PaintEventArgs e, eDirection eLineDirection, float fXOffset)
        {
            // Sometimes we don't show construction lines!
            if (this.bShowLines == false)
            {
                return;
            }
            GraphicsState gs = e.Graphics.Save();

            // The pen is shared, so its dash style changes here and the final solid style carries
            // over into the next call.
            m_penSmall.DashStyle = DashStyle.Dot;

            // Extend construction
            float fValue = fHtOfView * 0.37f;
            if (eLineDirection == eDirection.Up)
            {
                fValue = -fValue;
            }
            // Tallish line outside of the trace.
            e.Graphics.DrawLine(m_penSmall, 0, 0,
                                            0, fValue);

            // Tallish line outside of the trace.
            e.Graphics.DrawLine(m_penSmall, fXOffset, 0,
                                            fXOffset, fValue);

            m_penSmall.DashStyle = DashStyle.Solid;

            // Shorty connector (actually horizontal measure).
            e.Graphics.DrawLine(m_penSmall, 0, fValue,
                                            fXOffset, fValue);

            // The two wings of the arrowhead at left.
            e.Graphics.DrawLine(m_penSmall, 0, fValue, 0.2f, fValue + 0.9f);
            e.Graphics.DrawLine(m_penSmall, 0, fValue, 0.2f, fValue - 0.9f);
            // Arrowhead at the right
            e.Graphics.DrawLine(m_penSmall, 0, fValue, fXOffset, fValue);

            // Moving the origin to the right end of the measure lets the right arrowhead use the
            // same offsets as the left one, with the x direction reversed.
            e.Graphics.TranslateTransform(fXOffset, fValue);
            e.Graphics.DrawLine(m_penSmall, 0, 0, -0.2f, 0.9f);
            e.Graphics.DrawLine(m_penSmall, 0, 0, -0.2f, -0.9f);

            e.Graphics.Restore(gs);
        }
    }
}
