namespace DorsaNo.EFieldVoltage {
  using System.Drawing;

  /// Summary description for CEVPoint.
  public class CEVPoint {
    private const float fDEFAULT_POTENTIAL = 1.0f;
    private const float fDEFAULT_ENERGY = 1.0f;
    private const int nDEFAULT_CONTOUR = 0;
    private const int nDEFAULT_RADIAL = 0;

    private PointF m_ptCoord = new PointF();  // x,y coordinates of point
    private float m_fAngle;     // parameterize the position of each point with Radial number and angle
    private int m_nContour;     // in case more than one contour is plotted
    private int m_nRadial;

    public PointF ptCoord {
      get {
        return this.m_ptCoord;
      }
      set {
        this.m_ptCoord = value;
      }
    }
    public float fAngle {
      get { return this.m_fAngle; }
      set { this.m_fAngle = value; }
    }

    public int nContour {
      get { return this.m_nContour; }
      set { this.m_nContour = value; }
    }

    public int nRadial {
      get { return this.m_nRadial; }
      set {
        this.m_nRadial = value;
        // The radial maximum is static and shared by every point and collection, and only grows.
        if (value > m_nMaxRadial) {
          m_nMaxRadial = value;
        }
      }
    }
    internal static int m_nMaxRadial = 0;

    // 7/27/04 returns voltages scaled to integral values
    // from range 0 to nMaxVoltageScale to add normalization capability
    public int nScaledVoltage {
      get {
        // For example with minimum 0, maximum 2, voltage 1 and scale 10 this gives 5, truncated;
        // equal maximum and minimum divide by zero.
        return (int)(m_nMaxVoltageScale * ((this.m_fVoltage - m_fMinVoltage) / (m_fMaxVoltage - m_fMinVoltage)));
      }
    }

    public float fVoltage {
      get { return this.m_fVoltage; }
      set {
        // The voltage range is static and shared by all points; starting at 0 means the range
        // always includes 0 and never narrows.
        if (CEVPoint.m_fMaxVoltage < value) {
          CEVPoint.m_fMaxVoltage = value;
        }
        if (CEVPoint.m_fMinVoltage > value) {
          CEVPoint.m_fMinVoltage = value;
        }
        this.m_fVoltage = value;
      }
    }
    internal static float m_fMaxVoltage = 0;
    internal static float m_fMinVoltage = 0;
    internal static int m_nMaxVoltageScale = 10;

    private float m_fVoltage;
    private float m_fExField;
    private float m_fEyField;
    private float m_fEField;

    public float fExField {
      get { return this.m_fExField; }
      set { this.m_fExField = value; }
    }
    public float fEyField {
      get { return this.m_fEyField; }
      set { this.m_fEyField = value; }
    }
    public float fEField {
      get {
        return this.m_fEField;
      }
      set {
        this.m_fEField = value;
      }
    }
  } // end of class CEVPoint
}
