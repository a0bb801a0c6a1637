namespace DorsaNo.EFieldVoltage {
  using System;
  using System.Collections;
  using System.Drawing;

  /// Summary description for CEVCollection.
  public class CEVCollection : CollectionBase {

    // 8/18/04 added to scale displayed contour plots to appropriate physical size
    private float m_fMaxX;    // maximum x-coordinate in regular mode
    /// <summary>
    /// The -1 starting values of the maxima act as "nothing seen yet" markers, so a real coordinate
    /// of exactly -1 is treated as unset and gets overwritten by the next point.
    /// </summary>
    private float m_fMaxY;    // maximum y-coordinate in regular mode
    private float m_fXExtent = 100F;
    private float m_fYExtent = 100F;

    // use these arrays for display of E-field and efield vector
    public PointF[][] pointsarrContours = null;
    public PointF[][] pointsarrContours2 = null;

    private double m_dMaxE = -1;

    /// Public methods
    public CEVCollection() {
      this.m_fMaxX = -1.0f; // these may be negative, positive, or zero
      this.m_fMaxY = -1.0f;
    } // end of constructor CEVCollection0

    /*
             * Adds a CEVPoint object to this object's collection
             * and sets its voltage and field values
             */
    public virtual int Add(CEVPoint EVPtPoint, float fV, float fEx, float fEy, float fE) {
      // Values are assigned after the point is in the list, so the voltage setter updates the
      // shared static voltage range and the inclusion tests see the field value.
      int nIndex = List.Add(EVPtPoint);
      this[nIndex].fVoltage = fV;
      this[nIndex].fExField = fEx;
      this[nIndex].fEyField = fEy;
      this[nIndex].fEField = fE;
      this.DoInclusionTests(EVPtPoint, nIndex);
      return nIndex;
    }

    public int AddPoint(float fX, float fY, float fV, float fEx, float fEy, float fE) {
      CEVPoint EVPoint = new CEVPoint { ptCoord = new PointF(fX, fY) };
      return this.Add(EVPoint, fV, fEx, fEy, fE);
    } // end of AddPoint

    /*
             * Determine if the given object exists in this collection
             */
    public virtual bool Contains(CEVPoint EVPtPoint) {
      return List.Contains(EVPtPoint);
    }

    /*
             * Copy this collection's contents to a given CEVPoint array
             * starting at a particular index
             */
    public virtual void CopyTo(CEVPoint[] array, int index) {
      List.CopyTo(array, index);
    }

    // returns the list array index of the last point on the requested Radial, returns - 1 if none found
    public int GetIndexOfLastPtOnRadial(int nReqdRadial) {
      // Scans backwards so the highest index with a match is returned.
      for (int i = (this.Count - 1); i > (-1); i--) {
        if (this[i].nRadial == nReqdRadial) {
          return i;
        }
      }
      return -1;
    } // end of GetIndexOfLastPtOnRadial

    public int GetIndexOfLastPtOnContour(int nReqdContour) {
      for (int i = (this.Count - 1); i > (-1); i--) {
        if (this[i].nContour == nReqdContour) {
          return i;
        }
      }
      return -1;
    } // end of GetIndexOfLastPtOnContour

    /*
             * Returns the index of the specified object in this
             * collection
             */
    public virtual int IndexOf(CEVPoint EVPtPoint) {
      return List.IndexOf(EVPtPoint);
    }

    /*
             * Insert into the collection at a position given
             * with a given CEVPoint
             */
    public virtual void Insert(int nIndex, CEVPoint EVPtPoint) {
      List.Insert(nIndex, EVPtPoint);
      // Insert does not set voltage or field values, so it only widens the extremes for the values
      // the point already carries.
      this.DoInclusionTests(EVPtPoint, nIndex);
    }
    public virtual bool IsFixedSize {
      get { return false; }
    }
    public virtual bool IsReadOnly {
      get { return false; }
    }

    // Is this collection synchonized (thread-safe)?
    public virtual bool IsSynchronized {
      get {
        return false;
      }
    }

    /*
             * Remove all objects from this collection
             */
    public virtual void RemoveAll() {
      // Clearing keeps the maxima and the static voltage range of CEVPoint, so they still reflect
      // earlier points.
      List.Clear();
    }

    /*
             * In a thread-safe collection, you'd lock this object
             * during critical sections
             */
    public virtual object SyncRoot {
      get {
        return List.SyncRoot;
      }
    }

    // this is the way to set specific elements within the collection, can also use
    // Add, to get access to existing elements must just use this way.
    public virtual CEVPoint this[int index] {
      // Get or set an object based on its position
      // within this collection
      get {
        return (CEVPoint)List[index];
      }
      set {
        List[index] = value;
      }
    }

    // 8/18/04 added to scale displayed contour plots to appropriate physical size
    //Determine factor by which to divide maxX and maxY to get a visually correct aspect ratio
    public float fUnscaleFactor {
      set {
        // This reads the current maxima, so it must be set after the points have been added or it
        // scales the -1 starting values.
        this.fXExtent = this.fMaxX * value;
        // The y extent is negated, so a positive fMaxY yields a negative extent and scaled Y
        // values change sign.
        this.fYExtent = -this.fMaxY * value;
      }
    }

    // Set the apparent extents of the contours, fXExtent fYExtent ensure that the displayed value
    // will match the physical dimensions
    public float fXExtent {
      get { return this.m_fXExtent; }
      set { this.m_fXExtent = value; }
    }


    public float fYExtent {
      get { return this.m_fYExtent; }
      set { this.m_fYExtent = value; }
    }


    // returns the coordinates of a point scaled to the apparent extents
    public float fScaledX(int index) {
      // Maps a raw coordinate onto the extent, for example X 4 with fMaxX 8 and extent 100 gives
      // 50; fMaxX of zero makes this an infinity or NaN.
      return this[index].ptCoord.X * this.m_fXExtent / fMaxX;
    }
    public float fScaledY(int index) {
      return this[index].ptCoord.Y * this.m_fYExtent / fMaxY;
    }
    public int nMaxRadialNum {
      get { return CEVPoint.m_nMaxRadial; }

    }
    public float fMaxX {
      get { return m_fMaxX; }
    }
    public float fMaxY {
      get { return m_fMaxY; }
    }
    // Returns maximum E Field magnitude
    public double dMaxE {
      get { return this.m_dMaxE; }
    }
    public float fMaxVoltage {
      get {
        return CEVPoint.m_fMaxVoltage;
      }
    }

    public float fMinVoltage {
      get {
        return CEVPoint.m_fMinVoltage;
      }
    }
    public int nMaxVoltageScale {
      set {
        // Values below 1 are clamped to 1 so the scaled range is never zero or negative.
        CEVPoint.m_nMaxVoltageScale = (value > 1) ? value : 1;
      }
    }    // end of property nMaxVoltageScale

    /*
     * This function uses the passed EVPtPoint and index nIndex to check
     * for max x, max y and max E for the collection
     */
    private void DoInclusionTests(CEVPoint EVPtPoint, int nIndex) {

      // check x values
      if (this.m_fMaxX == -1.0f || EVPtPoint.ptCoord.X > this.m_fMaxX) {
        this.m_fMaxX = EVPtPoint.ptCoord.X;
      }

      // check y values
      if (this.m_fMaxY == -1.0f || EVPtPoint.ptCoord.Y > this.m_fMaxY) {
        this.m_fMaxY = EVPtPoint.ptCoord.Y;
      }

      // check E values
      double dE = EVPtPoint.fEField;
      // The cast truncates, so any maximum between -2 and 0 exclusive, such as -1.5 or -0.3, also
      // counts as unset and is replaced by the next point.
      if ((int)this.m_dMaxE == -1 || this.m_dMaxE < dE) {
        this.m_dMaxE = dE;
      }
    }
  } // end of class CEVCollection}
}
