/*
 * Draws a cross-section of a trace on a layered board: a stack of planes and substrates, then one
 * or two trapezoidal traces with optional ground traces on either side. The Paint handler saves
 * the graphics state, calls the BeginPaint hook, paints the layer stack, paints the traces, calls
 * EndPaint and restores the state. Each painter saves and restores the state itself, so its
 * translations don't leak into the next. Y = 0 is the boundary between substrates A1 and B2, and
 * traces rise from there into negative y. PaintConstructionLines, BeginPaint and EndPaint do
 * nothing here; TGWithLines overrides them to draw dimension lines.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DorsaNo
{
    /// <summary>
    /// Summary description for TraceGraphic.
    /// </summary>
    public class TraceGraphic : ScalingGraphic
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Layer thicknesses in the order PaintSubstratesAndPlanes stacks them, top to bottom:
        /// plane A1, substrate A2, substrate A1, substrate B2, substrate B1, plane B1. Only
        /// substrate B1 starts non-zero, so by default only that layer is drawn.
        /// </summary>
        private float m_fPlaneA1 = 0;
        private float m_fSubstrateA2 = 0;
        private float m_fSubstrateA1 = 0;
        private float m_fSubstrateB2 = 0;
        private float m_fSubstrateB1 = 10;
        private float m_fPlaneB1 = 0;


        /// <summary>
        /// Gradient ends for the traces and the two planes, assigned in the constructor.
        /// </summary>
        Color colorTraceStart = new Color();
        Color colorTraceEnd = new Color();

        private float m_fTraceHt = 2;

        /// <summary>
        /// Width1 is a trace's bottom edge at y = 0 and Width2 its top edge. The defaults of 5 and
        /// 4 make a trapezoid 1 unit narrower on top. Trace 2 widths of zero mean there is no
        /// second trace.
        /// </summary>
        private float m_fTrace1Width1 = 5;
        private float m_fTrace1Width2 = 4;
        private float m_fTrace2Width1 = 0;
        private float m_fTrace2Width2 = 0;
        private float m_fTraceSeparation = 5;
        private float m_fCoatAboveTrace = 0;
        private float m_fCoatBetweenTraces = 0;
        private float m_fCoatAboveSubs = 0;
        /// <summary>
        /// Ground traces are drawn only when fCoplanarWidth truncates to at least 1.
        /// fCoplanarGndTraceSep is the gap between each ground trace and the signal traces.
        /// </summary>
        private float m_fCoplanarWidth = 0;
        private float m_fCoplanarGndTraceSep = 0;

        public string strComment = null;
        /// <summary>
        /// The defaults give 5 * 3 + 5 + 5 - 0 = 25 units across the unscaled view.
        /// </summary>
        protected override float GetXOfUnityView()
        {
            return (
                m_fTrace1Width1 * 3
                + this.m_fTraceSeparation
                + this.m_fTraceSeparation // May later have to widen for constr. lines.
                -this.m_fTrace2Width1);
        }
        /// <summary>
        /// Makes the view height follow the client's aspect ratio so units have the same size on
        /// both axes. For example, a client 400 wide and 200 tall with X = 25 gives 12.5.
        /// </summary>
        protected override float GetYOfUnityView()
        {
            float fRatio = (float)(ClientRectangle.Height) / (float)(ClientRectangle.Width);
            return (GetXOfUnityView() * fRatio);
        }
        public TraceGraphic()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The end color is yellow at alpha 200 of 255, so it partly shows what lies beneath;
            // the start color is opaque orange.
            this.colorTraceEnd = Color.FromArgb(200, Color.Yellow);
            this.colorTraceStart = Color.Orange;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Passed to PaintConstructionLines; TGWithLines draws its dimension line above the origin
        /// for Up and below it for any other value.
        /// </summary>
        protected enum eDirection {Up, Down, Left, Right};

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TraceGraphic_Paint);
        }
        #endregion

        private void TraceGraphic_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            GraphicsState gs = e.Graphics.Save();

            // The hook runs after Save, so a derived override may change pens or the transform;
            // the Restore below undoes any transform it leaves.
            BeginPaint(e);

            // Layers are painted first so the traces draw on top of them.
            PaintSubstratesAndPlanes(e);
            PaintTraces(e);

            EndPaint(e);

            e.Graphics.Restore(gs);
        }
        /// <summary>
        /// fXOffset is the length of the measured edge along x. Callers translate to the edge's
        /// left end before calling.
        /// </summary>
        protected virtual void PaintConstructionLines(PaintEventArgs e, eDirection eLineDirection, float fXOffset)
        {
            // Do nothing in base class.
        }
        protected virtual void BeginPaint(PaintEventArgs e)
        {
        }
        protected virtual void EndPaint(PaintEventArgs e)
        {
        }

        public float fPlaneA1
        {
            get{return m_fPlaneA1;}
            set {m_fPlaneA1 = value;}
        }
        public float fSubstrateA2
        {
            get{return m_fSubstrateA2;}
            set {m_fSubstrateA2 = value;}
        }
        public float fSubstrateA1
        {
            get{return m_fSubstrateA1;}
            set {m_fSubstrateA1 = value;}
        }
        public float fSubstrateB2
        {
            get{return m_fSubstrateB2;}
            set {m_fSubstrateB2 = value;}
        }
        public float fSubstrateB1
        {
            get{return m_fSubstrateB1;}
            set {m_fSubstrateB1 = value;}
        }
        public float fPlaneB1
        {
            get{return m_fPlaneB1;}
            set {m_fPlaneB1 = value;}
        }
        /// <summary>
        /// Total thickness above y = 0. PaintSubstratesAndPlanes starts this far up so that the
        /// A1/B2 boundary lands on y = 0.
        /// </summary>
        protected float fHtsAbove
        {
            get{return fPlaneA1 + fSubstrateA1 + fSubstrateA2;}
        }
        /// <summary>
        /// Total thickness below y = 0: substrates B1 and B2 plus plane B1.
        /// </summary>
        protected float fHtsBelow
        {
            get{return fPlaneB1 + fSubstrateB1 + fSubstrateB2;}
        }
        /// <summary>
        /// Sum of substrates B1 and B2 only, leaving out plane B1; the defaults give 10.
        /// </summary>
        protected float fAlansScaleFactor
        {
            get{return (fSubstrateB1 + fSubstrateB2);}
        }
        public float fTraceHt
        {
            get{return m_fTraceHt;}
            set {m_fTraceHt = value;}
        }
        public float fTrace1Width1
        {
            get{return m_fTrace1Width1;}
            set {m_fTrace1Width1 = value;}
        }
        public float fTrace1Width2
        {
            get{return m_fTrace1Width2;}
            set {m_fTrace1Width2 = value;}
        }
        public float fTrace2Width1
        {
            get{return m_fTrace2Width1;}
            set {m_fTrace2Width1 = value;}
        }
        public float fTrace2Width2
        {
            get{return m_fTrace2Width2;}
            set {m_fTrace2Width2 = value;}
        }
        public float fTraceSeparation
        {
            get{return m_fTraceSeparation;}
            set {m_fTraceSeparation = value;}
        }
        /// <summary>
        /// Both trace 2 widths must truncate to at least 1, so a width of 0.9 counts as no second
        /// trace. This test gates the trace 2 steps in PaintTraces and the ground-trace span.
        /// </summary>
        protected bool bSecondTrace
        {
            get{return (int)fTrace2Width1 > 0 && (int)fTrace2Width2 > 0;}
        }
        public float fCoatAboveTrace
        {
            get{return m_fCoatAboveTrace;}
            set {m_fCoatAboveTrace = value;}
        }
        public float fCoatBetweenTraces
        {
            get{return m_fCoatBetweenTraces;}
            set {m_fCoatBetweenTraces = value;}
        }
        public float fCoatAboveSubs
        {
            get{return m_fCoatAboveSubs;}
            set {m_fCoatAboveSubs = value;}
        }
        public float fCoplanarWidth
        {
            get{return m_fCoplanarWidth;}
            set {m_fCoplanarWidth = value;}
        }
        public float fCoplanarGndTraceSep
        {
            get{return m_fCoplanarGndTraceSep;}
            set {m_fCoplanarGndTraceSep = value;}
        }
    /// <summary>
    /// Fills the region traced from the origin left by half the client width, then to (-50, -50).
    /// FillPath closes the figure back to the origin, giving a triangle. Its vertical
    /// red-to-turquoise gradient spans a band 10 units tall and repeats beyond it.
    /// </summary>
    protected void PaintCoating(PaintEventArgs e)
    {
        //
        // Red = Dielectric at start of trace.
        // Turquoise (not Cyan) = Dielectric at end of trace.
        //
        Color colorStop = Color.Turquoise;
        Color colorStart = Color.Red;    // From edge of construction lines to initial dieletric thickness.

        LinearGradientBrush colorGrad1 = new LinearGradientBrush(
        new System.Drawing.Rectangle(new Point(0, 0), new Size(2 * this.ClientRectangle.Width, 10)),
        colorStart, colorStop, LinearGradientMode.Vertical);
        // Draw dialectric above trace.

        using (GraphicsPath path = new GraphicsPath())
        {

            path.AddLine(
            0,
            0,
            (-this.ClientRectangle.Width/2),
            0);
            path.AddLine(
              (-this.ClientRectangle.Width / 2),
              0,
              -50,
              -50);
            e.Graphics.FillPath(colorGrad1, path);
            colorGrad1.Dispose();
            path.Dispose();
        }
    }

            protected void PaintSubstratesAndPlanes(PaintEventArgs e)
    {
        // Save graphics state so we can restore it at end.
        GraphicsState gs = e.Graphics.Save();
        Color colorStop = Color.FromArgb(170, 196, 91);    // Outline color
        Color colorStart = Color.FromArgb(63, 145, 108);    // Fill color
        
        // Moves up by the thickness above the traces. For example, plane 1, A2 2 and A1 3 start at
        // y = -6; after the three downward steps, B2 starts at y = 0.
        e.Graphics.TranslateTransform (0, -fHtsAbove);
    // Start at the left, with view origin at the top middle
        // of the substrate. Effectively a strip line with GND at top and
        // bottom.
    e.Graphics.TranslateTransform(-fWidthOfInfinitePlane / 2, 0);

        // After the shift left by half of fWidthOfInfinitePlane, each layer spans that width
        // centred on x = 0. Each layer is drawn at the local origin, and the following translation
        // moves down by its thickness, so the calls must keep stack order.
        PaintSingleSubstrate(e, 
                                0,
                                0, 
                                (int)fWidthOfInfinitePlane, 
                                fPlaneA1, 
                                colorTraceStart,
                                colorTraceEnd);

        e.Graphics.TranslateTransform(0, fPlaneA1);

        PaintSingleSubstrate(e, 
                                0,
                                0, 
                                (int)fWidthOfInfinitePlane, 
                                fSubstrateA2, 
                                colorStart, 
                                colorStop );

        e.Graphics.TranslateTransform(0, fSubstrateA2);

        PaintSingleSubstrate(e, 
                                0, 
                                0, 
                                (int)fWidthOfInfinitePlane, 
                                fSubstrateA1, 
                                colorStart, 
                                colorStop );
        e.Graphics.TranslateTransform(0, fSubstrateA1);

        PaintSingleSubstrate(e, 
                                0,
                                0,
                                (int)fWidthOfInfinitePlane, 
                                fSubstrateB2, 
                                colorStart, 
                                colorStop 
                                );

        e.Graphics.TranslateTransform(0, fSubstrateB2);

        PaintSingleSubstrate(e, 
                                0,
                                0,
                                (int)fWidthOfInfinitePlane, 
                                fSubstrateB1, 
                                colorStart, 
                                colorStop);

        e.Graphics.TranslateTransform(0, fSubstrateB1);
        // A zero-thickness layer is skipped inside PaintSingleSubstrate, and its translation moves
        // by zero, so it takes no space.
        PaintSingleSubstrate(e, 
                                0, 
                                0, 
                                (int)fWidthOfInfinitePlane, 
                                fPlaneB1, 
                                colorTraceStart,
                                colorTraceEnd);

            // Restore graphics state.
            e.Graphics.Restore(gs);
        }

        /// <summary>
        /// Fills one rectangle with a vertical gradient from colorStart at the top to colorStop at
        /// the bottom.
        /// </summary>
        protected void PaintSingleSubstrate(PaintEventArgs e,
                                            float fX,
                                            float fY,
                                            float fWidth,
                                            float fHeight,
                                            Color colorStart,
                                            Color colorStop)
        {
            // A width or height that truncates to 0 draws nothing; for example, a layer 0.6 thick
            // is skipped.
            if ((int)fWidth == 0 || (int)fHeight == 0)
            {
                return;
            }
            // Designate area for a rectangle filled with the gradient.
            System.Drawing.Rectangle r = new Rectangle();
            // Adding 0.5 before the int cast rounds non-negative values to the nearest whole unit:
            // 2.5 becomes 3 and 2.4 becomes 2.
            r.Location = new Point((int)(fX + 0.5), (int)(fY + 0.5));
            r.Width = (int)(fWidth + 0.5);
            r.Height = (int)(fHeight + 0.5);

            // The brush rectangle is one unit larger on every side, so the filled area lies inside
            // the gradient's span. A layer 10 tall gets a brush from y = -1 to 11.
            r.Inflate(1, 1);
            LinearGradientBrush colorGrad1 = new LinearGradientBrush(r,
                                                       colorStart,
                                                       colorStop,
                                                       LinearGradientMode.Vertical);

            // Shrinks the rectangle back so the fill keeps the rounded size.
            r.Inflate(-1, -1);
            e.Graphics.FillRectangle(colorGrad1, r);
            colorGrad1.Dispose();
        }

        //==================================================================
        // Draw the signal trace, the second trace if any, and the coplanar ground traces if any.
        protected void PaintTraces(PaintEventArgs e)
        {
            GraphicsState gs = e.Graphics.Save();
            // Bottom width minus top width of trace 1. Half of it is how far the top edge is inset
            // from the bottom-left corner; the defaults 5 and 4 give 1, an inset of 0.5.
            float fTrace1WidthDiff = fTrace1Width1 - fTrace1Width2;
            // With one trace, its bottom is centred on x = 0 (by default from -2.5 to 2.5). With
            // two traces, trace 1 starts half the gap right of x = 0 and trace 2 ends half the gap
            // left of it, centring the gap.
            float fLeftDropDist = bSecondTrace ? (fTraceSeparation / 2) : (-fTrace1Width1 / 2);    // Distance drop is below centerline

            e.Graphics.TranslateTransform(fLeftDropDist, 0);
            PaintTrapizoid(e,
                            fTrace1Width1,
                            fTrace1Width2,
                            fTraceHt,
                            colorTraceStart,
                            colorTraceEnd);
            // Measures the bottom edge from the trace's bottom-left corner.
            PaintConstructionLines(e, eDirection.Down, fTrace1Width1);

            // Moves to the left end of the top edge to measure the top width. The next translate
            // returns to the bottom-left corner, which the later steps count from.
            e.Graphics.TranslateTransform(
            (fTrace1WidthDiff / 2),
            (-fTraceHt));
            PaintConstructionLines(e, eDirection.Up, fTrace1Width2);

            e.Graphics.TranslateTransform(-fTrace1WidthDiff / 2, fTraceHt);

            if (bSecondTrace)
            {
                // Moves to the left side of the gap between the traces, at x = -fTraceSeparation /
                // 2, and measures the gap to the right.
                e.Graphics.TranslateTransform(-fTraceSeparation, 0);
                PaintConstructionLines(e, eDirection.Up, fTraceSeparation);
                // Places trace 2's bottom-right corner at the gap's left side. The origin stays at
                // trace 2's bottom-left corner for the ground-trace block.
                e.Graphics.TranslateTransform(-fTrace2Width1, 0);

                PaintTrapizoid(e,
                                fTrace2Width1,
                                fTrace2Width2,
                                fTraceHt,
                                colorTraceStart,
                                colorTraceEnd);


                e.Graphics.TranslateTransform(
                (fTrace1WidthDiff / 2),
                (-fTraceHt));

                e.Graphics.TranslateTransform(-fTrace1WidthDiff / 2, fTraceHt);

            }
            // The origin here is the bottom-left corner of the leftmost signal trace. Ground
            // traces get a top width reduced by trace 1's width difference, so their edges slope
            // like trace 1's edges.
            if ((int)fCoplanarWidth > 0)
            {
                // Left side ground trace is drawn as mirror-image of signal trace.
                e.Graphics.TranslateTransform(-(fCoplanarGndTraceSep) - (fCoplanarWidth), 0);
                // Reverse colors to get mirror effect.
                PaintTrapizoid(e,
                                fCoplanarWidth,
                                fCoplanarWidth - fTrace1WidthDiff,
                                fTraceHt,
                                colorTraceEnd,
                                colorTraceStart);

                // Span from the left ground trace's left corner to the right ground trace's left
                // corner. With the defaults, ground width 4 and gap 2 give 4 + 4 + 5 = 13; from x
                // = -8.5 this reaches 4.5, which is trace 1's right edge at 2.5 plus the gap.
                float fTotalWidth = (fCoplanarWidth + (fCoplanarGndTraceSep * 2) + fTrace1Width1);
                e.Graphics.TranslateTransform(
                                (fTrace1WidthDiff / 2),
                                (-fTraceHt));

                // Measures the left ground trace's top edge, which is inset by the same half
                // difference as trace 1's top edge.
                PaintConstructionLines(e,
                                        eDirection.Up,
                                        fCoplanarWidth - fTrace1WidthDiff);

                e.Graphics.TranslateTransform(-fTrace1WidthDiff / 2, fTraceHt);

                if (bSecondTrace)
                {
                    // With trace 2, the span also covers trace 2's width and the gap between the
                    // traces.
                    fTotalWidth += fTrace2Width1 + (fTraceSeparation);
                }
                e.Graphics.TranslateTransform(fTotalWidth, 0);
                PaintTrapizoid(e,
                                fCoplanarWidth,
                                fCoplanarWidth - fTrace1WidthDiff,
                                fTraceHt,
                                colorTraceEnd,
                                colorTraceStart);
                e.Graphics.TranslateTransform(
                                (fTrace1WidthDiff / 2),
                                (-fTraceHt));

                e.Graphics.TranslateTransform(-fTrace1WidthDiff / 2, fTraceHt);
            }
            e.Graphics.Restore(gs);
        }
        /// <summary>
        /// Fills a symmetric trapezoid whose bottom edge runs from the origin to fWidth1 on y = 0.
        /// Its top edge, fWidth2 long and centred, lies at y = -fHeight. For example, 5, 4 and 2
        /// give corners (0,0), (0.5,-2), (4.5,-2) and (5,0).
        /// </summary>
        protected void PaintTrapizoid(PaintEventArgs e,
                                    float fWidth1,
                                    float fWidth2,
                                    float fHeight,
                                    Color colorStart,
                                    Color colorStop)
        {
            // Designate area for the gradient brush.
            RectangleF r = new RectangleF();
            // Any size that truncates to 0 draws nothing, so a top edge narrower than 1 unit hides
            // the whole trace.
            if ((int)fWidth1 == 0 || (int)fWidth2 == 0 || (int)fHeight == 0)
            {
                return;
            }
            r.Location = new Point(0, 0);
            r.Width = fWidth1;
            r.Height = fHeight;
            LinearGradientBrush colorGrad1 = new LinearGradientBrush(r,
                colorStart,
                colorStop,
                LinearGradientMode.Vertical);
            // draw the trapezoid directly INSIDE the rectangle.

            float fExtraWidth = fWidth1 - fWidth2;

            PointF[] points = new PointF[4];
            points[0] = new PointF(0, 0);
            points[1] = new PointF(fExtraWidth / 2, -fHeight);
            points[2] = new PointF((fExtraWidth / 2 + fWidth2), -fHeight);
            points[3] = new PointF(fWidth1, 0);
            e.Graphics.FillPolygon(colorGrad1, points, FillMode.Winding);
            colorGrad1.Dispose();
        }
        /// <summary>
        /// Fills two fixed triangles in the current transform; the coordinates don't depend on any
        /// property.
        /// </summary>
        protected void PaintTriangles(PaintEventArgs e)
        {
            PointF[] points = {
                new PointF(0,0),
                new PointF(100.0f,200.0f),
                new PointF(200.0f,0.0f)
                              };
            this.PaintTriangle(e, points);

            PointF[] points2 = {
                new PointF(-200.0f,-400.0f),
                new PointF(0.0f,-200.0f),
                new PointF(200.0f,-400.0f)
                               };
            this.PaintTriangle(e, points2);
        }
        /// <summary>
        /// Fills the polygon with a path gradient centred on its first vertex. The surround colors
        /// map to the vertices in order, so the first vertex is green like the centre, the second
        /// yellow and the third red.
        /// </summary>
        protected void PaintTriangle(PaintEventArgs e, PointF[] pointsOfTriangle)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(pointsOfTriangle);
                PathGradientBrush pthGrBrush =
                new PathGradientBrush(path);
                pthGrBrush.CenterPoint = pointsOfTriangle[0];
                pthGrBrush.CenterColor = Color.Green;
                pthGrBrush.SurroundColors = new Color[] {
                                                        Color.Green,
                                                        Color.Yellow,
                                                        Color.Red
                                                        };
                e.Graphics.FillPath(pthGrBrush, path);
                pthGrBrush.Dispose();
            }
        }
    }
}
