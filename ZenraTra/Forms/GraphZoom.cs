using System;

using ZenraTra.General;

namespace ZenraTra.Forms
  {
  /// <summary>
  /// The GraphZoom class maintains the domain, range and center of
  /// a zoomed perspective of a graph. It can also construct and maintain
  /// a dataset whose aspect matches the shape of the box in which it will
  /// be presented.
  /// </summary>
  public class GraphZoom
    {
    #region Fields
    protected static float fScaleMinDefault	=0;
    protected static float fScaleMaxDefault	=1000;
    protected static float fScalePowerDefault	=2;
    protected static float fInvalid			=float.NaN;

    /// <summary>
    /// Every setting starts as NaN and is only made valid by the constructor.
    /// </summary>
    protected float fScaleMidpoint			=fInvalid;
    protected float fScaleMin				=fInvalid;
    protected float fScaleMax				=fInvalid;

    protected float fRangeSet				=fInvalid;
    protected float fDomainSet				=fInvalid;
    protected float fXCtrSet				=fInvalid;
    protected float fYCtrSet				=fInvalid;
    protected float fScalePower				=fInvalid;

    #endregion
    #region Constructors
    /// <summary>
    /// Instantiate a graph zoomer with a value for the power
    /// to which the zoom factor will be raised. A power of 1 will produce
    /// a linear relation between the customer's view and the data set. 
    /// A number greater than 1 will produce an exponentially increasing 
    /// range on the dataset as a function of the customer's perspective of 
    /// the graph's domain, range and center.
    /// </summary>
    public GraphZoom(float fScaleMin,float fScaleMax,float fScalePower)
      {
      // The scale span must be positive, since it is used as a divisor. A power below 1 is
      // rejected.
      if(fScaleMax<=fScaleMin 
        || fScalePower<1) throw new System.ApplicationException("GraphZoomer: invalid construction");
      this.fScaleMax=fScaleMax;
      this.fScaleMin=fScaleMin;
      this.fScalePower=fScalePower;
      // With the defaults 0..1000 the midpoint is 500. Every setting starts there, which means no
      // zoom and no offset.
      fScaleMidpoint=fScaleMin+(fScaleMax-fScaleMin)/2;
      fRangeSet=fDomainSet=fScaleMidpoint;
      fYCtrSet=fXCtrSet=fScaleMidpoint;
      }
    public GraphZoom() : this(fScaleMinDefault,fScaleMaxDefault,fScalePowerDefault)
      {
      }
    #endregion
    #region Nested EScroll
    public enum EScroll
      {
      Range,
      Domain,
      XCtr,
      YCtr,
      Max
      }
    #endregion
    #region Methods
    public bool InRange(float fSet)
      {
      // Setting values outside this range are treated as invalid by Rescale.
      return(fSet>=fScaleMin && fSet<=fScaleMax);
      }
    public float ScaleMidpoint
      {
      get
        {
        return fScaleMidpoint;
        }
      }
    public float ScaleMin
      {
      get
        {
        return fScaleMin;
        }
      }
    public float ScaleMax
      {
      get
        {
        return fScaleMax;
        }
      }
    public float GetScroll(EScroll esc)
      {
      float fResult=fInvalid;
      switch(esc)
        {
        case EScroll.Domain	:fResult=fDomainSet;	break;
        case EScroll.Range	:fResult=fRangeSet;		break;
        case EScroll.XCtr	:fResult=fXCtrSet;		break;
        case EScroll.YCtr	:fResult=fYCtrSet;		break;
        }
      return fResult;
      }
    public bool Zoomed
      {
      get
        {
        for(int i=0;i<(int)EScroll.Max;i++)
          {
          float f=GetScroll((EScroll)i);
          // Any setting moved off the midpoint counts as zoomed.
          if(f!=fScaleMidpoint) return true;
          }
        return false;
        }
      }
    public void SetScroll(EScroll esc,float fSet)
      {
      // Out-of-range input is clamped rather than rejected.
      if(fSet<fScaleMin) fSet=fScaleMin;
      else if(fSet>fScaleMax) fSet=fScaleMax;
      switch(esc)
        {
        case EScroll.Domain	:fDomainSet=fSet;	break;
        case EScroll.Range	:fRangeSet=fSet;	break;
        case EScroll.XCtr	:fXCtrSet=fSet;		break;
        case EScroll.YCtr	:fYCtrSet=fSet;		break;
        }
      }
    protected float UnityScale(float fSet)
      {
      return (fSet-fScaleMin)/(fScaleMax-fScaleMin);
      }
    /// <summary>
    /// If you want to change the exponential function of the graph zoom,
    /// override this function. 
    /// </summary>
    protected virtual float ScaleSetting(float fSet)
      {
      // The midpoint maps to 1 and the minimum to 0. With the defaults and power 2, a setting of
      // 1000 gives (1000/500)^2 = 4 times the span.
      float fUnity=(fSet-fScaleMin)/(fScaleMidpoint-fScaleMin);
      return MathUtilities.ToPower(fUnity,fScalePower);
      }
    /// <summary>
    /// This is the inverse of ScaleSetting: a factor of 4 gives a root of 2, so 2*500 = 1000.
    /// </summary>
    protected virtual float ScaleSettingInvert(float fInverse)
      {
      float fUnity=MathUtilities.NthRoot(fInverse,fScalePower);
      return (fUnity*(fScaleMidpoint-fScaleMin))+fScaleMin;
      }
    public bool MaintainAspect(GraphHelper ghlp,float fAspect)
      {
      // Start from an unzoomed view, then stretch only the axis that is too short.
      fXCtrSet=fScaleMidpoint;
      fYCtrSet=fScaleMidpoint;
      fDomainSet=fScaleMidpoint;
      fRangeSet=fScaleMidpoint;

      // For example, a 400x200 box has aspect 2. Against a data aspect of 1 the ratio is 2, so the
      // domain setting becomes sqrt(2)*500, about 707.
      float fBoxAspect=(float)ghlp.BoxSize.Width/(float)ghlp.BoxSize.Height;
      float fRatio=fBoxAspect/fAspect;
      if(fRatio==1)return(true);

      if(fRatio<1)
        {
        fRangeSet=ScaleSettingInvert(1F/fRatio);
        }
      else if(fRatio>1)
        {
        fDomainSet=ScaleSettingInvert(fRatio);
        }
      return(Rescale(ghlp));
      }
    public bool Rescale(GraphHelper ghlp)
      {
      if(!InRange(fDomainSet)
        || !InRange(fRangeSet)
        || !InRange(fXCtrSet)
        || !InRange(fYCtrSet)) return false;
      float fDomainLow	=fInvalid;
      float fDomainHigh	=fInvalid;
      float fRangeLow	=fInvalid;
      float fRangeHigh	=fInvalid;


      GraphDataset gds=ghlp.Dataset;
      gds.MeasureDimensions(out fDomainLow,out fDomainHigh,out fRangeLow,out fRangeHigh);
      // Shifts are applied before scaling, so each shift uses the unzoomed span. Swapping the
      // order changes the result.
      RescaleCenter(fXCtrSet,ref fDomainLow,ref fDomainHigh);
      RescaleCenter(fYCtrSet,ref fRangeLow,ref fRangeHigh);
      RescaleDimension(fDomainSet,ref fDomainLow,ref fDomainHigh);
      RescaleDimension(fRangeSet,ref fRangeLow,ref fRangeHigh);

      // Buckets are rebuilt only after the dataset accepts the new bounds.
      if(!gds.RescaleDimensions(fDomainLow,fDomainHigh,fRangeLow,fRangeHigh)) return false;
      ghlp.Bucketize();
      return true;
      }
    protected virtual void RescaleCenter(float fSet,ref float fLow,ref float fHigh)
      {
      // The setting is mapped to -1..1. The midpoint gives no shift, and each end moves the window
      // by one full span.
      fSet=UnityScale(fSet);
      fSet*=2;
      fSet--;
      float f=fHigh-fLow;
      f*=fSet;
      fLow+=f;
      fHigh+=f;
      }
    protected virtual void RescaleDimension(float fSet,ref float fLow,ref float fHigh)
      {
      fSet=ScaleSetting(fSet);
      float f=fHigh-fLow;
      // The span is scaled about its own midpoint, so the center stays fixed.
      float fMidpoint=fLow+(f/2);
      f*=fSet;
      float fHalf=f/2;
      fLow=fMidpoint-fHalf;
      fHigh=fMidpoint+fHalf;
      }
    #endregion
    }
  }
