namespace DorsaNo.EFieldVoltage {
  using System.Diagnostics;
  using System.Drawing;

  public class CEVContourCollection : CEVCollection {

    public CEVContourCollection() {
    }

    public void ExtractContours(CEVCollection evcRawData, int nNUMVCONTOURS, bool bDoubleTrace) {
      // these two functions combined extract the contour points and build the arrays for plotting
      this.GenerateInfoPointsOnContours(evcRawData, nNUMVCONTOURS, bDoubleTrace);
      // Contour numbers must run from 0 to nNUMVCONTOURS - 1 for the arrays, so points on a capped
      // index nNUMVCONTOURS are left out.
      this.GeneratePointsArrayForContourPlotting(nNUMVCONTOURS, bDoubleTrace);
      // The extents are copied after the arrays are built, so the contours use the raw data
      // scaling rather than their own maxima.
      this.fXExtent = evcRawData.fXExtent;
      this.fYExtent = evcRawData.fYExtent;
    } // end of ExtractContours 

    // this function extracts coordinate and angle info for a single voltage on that contour
    private bool FillInNextPoint(CEVCollection evcRawData, int nContourIndex, float fX, float fY, float fV, float fEx, float fEy, float fE, float fAngle) {
      this.Add(new CEVPoint { ptCoord = new PointF(fX, fY) }, fV, fEx, fEy, fE);
      int index = this.Count - 1;
      this[index].fAngle = fAngle;
      // Every contour point gets radial 0 whatever radial it came from.
      this[index].nRadial = 0;
      this[index].nContour = nContourIndex;
      return true;
    } // end of FillInNextPoint

    // this function returns interpolated values of coordinate and angle info for a single voltage that lies between two values on a certain Radial
    private bool InterpolateFillInNextPoint(CEVCollection evcRawData, int indexRD, float fV, int nContourIndex) {
      // Fraction of the way from point indexRD to the earlier point indexRD - 1 where voltage fV
      // falls, for example 0.5 between 0.4 and 0.6 gives 0.5; equal voltages divide by zero.
      float fFraction = (fV - evcRawData[indexRD].fVoltage) / (evcRawData[indexRD - 1].fVoltage - evcRawData[indexRD].fVoltage);

      float fX = this.Interpolate(evcRawData[indexRD].ptCoord.X, evcRawData[indexRD - 1].ptCoord.X, fFraction);
      float fY = this.Interpolate(evcRawData[indexRD].ptCoord.Y, evcRawData[indexRD - 1].ptCoord.Y, fFraction);
      float fEx = this.Interpolate(evcRawData[indexRD].fExField, evcRawData[indexRD - 1].fExField, fFraction);
      float fEy = this.Interpolate(evcRawData[indexRD].fEyField, evcRawData[indexRD - 1].fEyField, fFraction);
      float fE = this.Interpolate(evcRawData[indexRD].fEField, evcRawData[indexRD - 1].fEField, fFraction);
      float fAngle = this.Interpolate(evcRawData[indexRD].fAngle, evcRawData[indexRD - 1].fAngle, fFraction);
      return this.FillInNextPoint(evcRawData, nContourIndex, fX, fY, fV, fEx, fEy, fE, fAngle);
    } // end of InterpolateFillInNextPoint

    private float Interpolate(float fUnderValue, float fOverValue, float fFraction) {
      return (fUnderValue + ((fFraction) * (fOverValue - fUnderValue)));
    } // end of Interpolate

    // smooth the points array using a two-dimensional boxcar filter with nNumberToAverage points
    private void BoxCarFilter(PointF[] pointsContour, int nMaxPt, int nNumberToAverage) {
      // New PointF values start at zero, so the sums build up from nothing.
      PointF[] ptsTemp = new PointF[nMaxPt];
      // The sum for a window starting at i is written at its centre, so with 3 points it lands one
      // place later; indexes wrap around, treating the contour as closed.
      int nMidPointStart = (nNumberToAverage - 1) / 2;
      for (int i = 0; i < nNumberToAverage; i++) {
        int indexReading = i;
        int indexWriting = nMidPointStart;
        for (int j = 0; j < nMaxPt; j++) {
          // A contour of fewer points than the filter wraps its starting indexes more than once.
          indexWriting %= nMaxPt;
          indexReading %= nMaxPt;
          ptsTemp[indexWriting].X += pointsContour[indexReading].X;
          ptsTemp[indexWriting].Y += pointsContour[indexReading].Y;
          if ((++indexWriting) >= nMaxPt) {
            indexWriting = 0;
          }
          if ((++indexReading) >= nMaxPt) {
            indexReading = 0;
          }
        }
      }
      for (int k = 0; k < nMaxPt; k++) {
        pointsContour[k].X = ptsTemp[k].X / nNumberToAverage;
        pointsContour[k].Y = ptsTemp[k].Y / nNumberToAverage;
      }
    } // end of boxcarfilter

    public bool GeneratePointsArrayForContourPlotting(int nNUMVCONTOURS, bool bDoubleTrace) {
      int nArrayDimension = bDoubleTrace ? (nNUMVCONTOURS * 2) : nNUMVCONTOURS;
      pointsarrContours = new PointF[nArrayDimension][];

      // find how many points are on each contour
      for (int nContour = 0; nContour < nNUMVCONTOURS; nContour++) {
        int numPtsThisContour = 0;
        for (int i = 0; i < this.Count; i++) {
          if (this[i].nContour == nContour) {
            numPtsThisContour++;
          }
        }
        // extract contour points
        if (bDoubleTrace) {
          // With a double trace the mirrored copy, X negated, goes to the second half of the array
          // at index nContour + nNUMVCONTOURS.
          pointsarrContours[nContour] = new PointF[numPtsThisContour];
          pointsarrContours[nContour + nNUMVCONTOURS] = new PointF[numPtsThisContour];
          int j = 0;
          for (int i = 0; i < this.Count; i++) {
            if (this[i].nContour == nContour) {
              pointsarrContours[nContour][j] = this[i].ptCoord;
              pointsarrContours[nContour + nNUMVCONTOURS][j].X = -this[i].ptCoord.X;
              pointsarrContours[nContour + nNUMVCONTOURS][j].Y = this[i].ptCoord.Y;
              j++;
            }
          }
        } else {
          // The single trace holds the contour forward then mirrored backwards, without repeating
          // the last point; 5 points give 8 entries, while one or two points, or none, are held as
          // they are.
          int numPointsArray = System.Math.Max(numPtsThisContour, (numPtsThisContour - 1) * 2);   // each PointsArray is one spatial contour, but needs to contain coordinates for double direction of travel
          pointsarrContours[nContour] = new PointF[numPointsArray];
          int j = 0;
          for (int i = 0; i < this.Count; i++) {
            if (this[i].nContour == nContour) {
              pointsarrContours[nContour][j].X = this[i].ptCoord.X;
              pointsarrContours[nContour][j].Y = this[i].ptCoord.Y;
              j++;
            }
          }
          // Starts one before the last point so the turning point is not duplicated in the
          // mirrored half.
          int nCopyPointer = numPtsThisContour - 2;
          for (int m = numPtsThisContour; m < numPointsArray; m++) {
            pointsarrContours[nContour][m].X = -pointsarrContours[nContour][nCopyPointer].X;
            pointsarrContours[nContour][m].Y = pointsarrContours[nContour][nCopyPointer].Y;
            nCopyPointer--;
          }
        }
      }
      return true;
    } // end of GeneratePointsArrayForContourPlotting

    public void SmoothpointsarrContours() {
      int nNumOfSpatialContours = pointsarrContours.Length;
      for (int nContour = 0; nContour < nNumOfSpatialContours; nContour++) {
        // smooth the points for each spatial contour
        // 12/17/04 begin data smoothing for boxcar filter with filtersize 3
        this.BoxCarFilter(pointsarrContours[nContour], pointsarrContours[nContour].Length, 3);
        // end data smoothing
      }
    } // end of SmoothpointsarrContours

    // generate the points of the contours at voltage intervals = 1/nNUMVCONTOURS along each Radial
    // points lying between two raw values on the same Radial are interpolated
    public bool GenerateInfoPointsOnContours(CEVCollection evcRawData, int nNUMVCONTOURS, bool bDoubleTrace) {
      int nContourIndex = 0;  // indexes contours on each Radial
      float possibleVoltsOnContour = 1.0f;  // possible voltages on this contour
      // Contour voltages are 1, 1 - 1/n, 1 - 2/n and so on, assuming voltages normalised to the
      // range 0 to 1; n = 4 gives 1, 0.75, 0.5, 0.25, 0.
      float fContourVSpacing = 1.0f / nNUMVCONTOURS;  // spacing between voltage contours
      for (int i = 0; i < evcRawData.Count; i++) {
        bool bVoltageLargerThanpossibleVoltsOnContour = false;
        // at the beginning of every radial where voltage is larger than the contour voltage, reset nContourIndex to 0
        do {
          // Restart the contour index only on a new radial whose first voltage is above the
          // current contour voltage.
          if (i - 1 >= 0 && evcRawData[i - 1].nRadial != evcRawData[i].nRadial && evcRawData[i].fVoltage > possibleVoltsOnContour) {
            Trace.WriteLine("Reset contour to 0 - starting radial " + evcRawData[i].nRadial.ToString());
            // reset voltage setting to its maximum value again
            nContourIndex = 0;
          }
          // set new voltage on contour
          possibleVoltsOnContour = (1.0f - (fContourVSpacing * nContourIndex)); // index starts at zero

          // only one points here.
          if (evcRawData[i].fVoltage == possibleVoltsOnContour) {
            this.FillInNextPoint(evcRawData, nContourIndex, evcRawData[i].ptCoord.X, evcRawData[i].ptCoord.Y, possibleVoltsOnContour, evcRawData[i].fExField, evcRawData[i].fEyField, evcRawData[i].fEField, evcRawData[i].fAngle);
            // if curr voltage is larger than fVinContour, don't advance nContourIndex
          } else if (evcRawData[i].fVoltage > possibleVoltsOnContour) {
            // Ends the inner loop and keeps the index, so the next raw point is tested against the
            // same contour voltage.
            bVoltageLargerThanpossibleVoltsOnContour = true;
          } else if (evcRawData[i].fVoltage < possibleVoltsOnContour && i - 1 >= 0
                      && evcRawData[i - 1].fVoltage > possibleVoltsOnContour && evcRawData[i - 1].nRadial == evcRawData[i].nRadial) {
            // Interpolates only when the previous point on the same radial was above the contour
            // voltage and this one is below it.
            this.InterpolateFillInNextPoint(evcRawData, i, possibleVoltsOnContour, nContourIndex);
          }
          if (!bVoltageLargerThanpossibleVoltsOnContour) {
            nContourIndex++;
          }
          // Caps the index at nNUMVCONTOURS and ends the inner loop so it cannot run through
          // contour voltages that will never match.
          if (nContourIndex > nNUMVCONTOURS) {
            // This reads i - 1, which fails on the first raw point if the index passes the cap
            // there.
            Trace.WriteLine("On radial " + evcRawData[i - 1].nRadial.ToString() + " looking for contour " +
                            nContourIndex.ToString());
            nContourIndex = nNUMVCONTOURS;
            bVoltageLargerThanpossibleVoltsOnContour = true;  // failsafe break while looping if incrementing though non-needed values
          }
        } while (!bVoltageLargerThanpossibleVoltsOnContour); // while loop for determining contours per average value = i - 1 in this loop
      } // end for
      return true;
    } // end of GenerateInfoPointsOnContours
  } // end of CEVContourCollection
}
