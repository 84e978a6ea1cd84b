/*
 * Holds a graph's display settings and the GraphHelper that binds it to a dataset. Every property
 * setter except FixedAspect stores its value and then calls the abstract Invalidate, so a subclass
 * is told of each change. FixedAspect is passed to the abstract HandleFixedAspect instead.
 * GraphableTest builds a design-time dataset, fits it to a fixed aspect through GraphZoom and
 * saves the graph as an image, with an empty Invalidate.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenraTra.Forms
  {
  public abstract class GraphableBase:IGraphable
    {
    #region Locals
    protected Color	clrBg		=Color.Maroon;
    protected Color	clrLine		=Color.Yellow;
    protected Color	clrLegend	=Color.Wheat;
    protected Color	clrPoint	=Color.Cyan;
    protected Color	clrTitle	=Color.Wheat;
    protected Color	clrGridVert	=Color.Turquoise;
    protected Color	clrGridHorz	=Color.Turquoise;

    /// <summary>
    /// Null means unset; the LegendFont and TitleFont getters then return fntBase.
    /// </summary>
    protected Font fntLegend=null;
    protected Font fntTitle=null;
    protected Font fntBase=new Font("Tahoma",9F);

    protected DashStyle dstylHorz=DashStyle.Solid;
    protected DashStyle dstylVert=DashStyle.Solid;
    protected DashStyle dstylLine=DashStyle.Solid;

    protected EGraphGrid eGrid		=EGraphGrid.None;
    protected EGraphType eType		=EGraphType.Line;
    protected bool bPoints			=false;
    protected float fGraphWidth		=1;
    protected float fPointSize		=1;
    protected string sTitle			="Title";
    protected float fFixedAspect	=-1;
    protected Size sz				=new Size(-1,-1);
    /// <summary>
    /// Set through Helper, Dataset or a subclass constructor; Dataset reads null while this is
    /// null.
    /// </summary>
    protected GraphHelper ghlp		=null;
    protected GraphZoom gzm			=null;
    #endregion
    #region Methods
    protected abstract void Invalidate();
    protected abstract void HandleFixedAspect(float fAspect);
    #endregion
    #region IGraphableBase Members
    /// <summary>
    /// Copies generic display properties from the passed object into this one.
    /// </summary>
    public void CloneProperties(IGraphable grph)
      {
      // Each line goes through a setter, so Invalidate runs once per property and FixedAspect, set
      // last, runs HandleFixedAspect. Fonts are read through the getters, so a source without its
      // own font passes on its fntBase as an explicit font. Helper and Dataset are not copied.
      BackColor		=grph.BackColor;
      Size			=grph.Size;
      GraphType		=grph.GraphType;
      Points		=grph.Points;
      Title			=grph.Title;
      GridLines		=grph.GridLines;
      LegendFont	=grph.LegendFont;
      TitleFont		=grph.TitleFont;
      LineColor		=grph.LineColor;
      LegendColor	=grph.LegendColor;
      PointColor	=grph.PointColor;
      TitleColor	=grph.TitleColor;
      GridColorHorz	=grph.GridColorHorz;
      GridColorVert	=grph.GridColorVert;
      GridStyleHorz	=grph.GridStyleHorz;
      GridStyleVert	=grph.GridStyleVert;
      LineStyle		=grph.LineStyle;
      GraphWidth	=grph.GraphWidth;
      PointSize		=grph.PointSize;
      FixedAspect	=grph.FixedAspect;
      }
    #endregion
    #region IGraph Members

    public GraphHelper Helper
      {
      get
        {
        return ghlp;
        }
      set
        {
        ghlp=value;
        Invalidate();
        }
      }
    public GraphDataset Dataset
      {
      get
        {
        return ghlp!=null?ghlp.Dataset:null;
        }
      set
        {
        // Unlike Helper, which keeps the helper it is given, this wraps the dataset in a new
        // GraphHelper bound to this object.
        ghlp=new GraphHelper(this,value);
        Invalidate();
        }
      }
    public Color BackColor
      {
      get
        {
        return clrBg;
        }
      set
        {
        clrBg=value;
        Invalidate();
        }
      }
    public Size Size
      {
      get
        {
        return sz;
        }
      set
        {
        sz=value;
        Invalidate();
        }
      }
    public EGraphType GraphType
      {
      get
        {
        return eType;
        }
      set
        {
        eType=value;
        Invalidate();
        }
      }
    public bool Points
      {
      get
        {
        return bPoints;
        }
      set
        {
        bPoints=value;
        Invalidate();
        }
      }
    public string Title
      {
      get
        {
        return sTitle;
        }
      set
        {
        sTitle=value;
        Invalidate();
        }
      }
    public EGraphGrid GridLines
      {
      get
        {
        return eGrid;
        }
      set
        {
        eGrid=value;
        Invalidate();
        }
      }
    public Font LegendFont
      {
      get
        {
        return fntLegend==null?fntBase:fntLegend;
        }
      set
        {
        fntLegend=value;
        Invalidate();
        }
      }
    public Font TitleFont
      {
      get
        {
        return fntTitle==null?fntBase:fntTitle;
        }
      set
        {
        fntTitle=value;
        Invalidate();
        }
      }
    public Color LineColor
      {
      get
        {
        return clrLine;
        }
      set
        {
        clrLine=value;
        Invalidate();
        }
      }
    public Color LegendColor
      {
      get
        {
        return clrLegend;
        }
      set
        {
        clrLegend=value;
        Invalidate();
        }
      }
    public Color PointColor
      {
      get
        {
        return clrPoint;
        }
      set
        {
        clrPoint=value;
        Invalidate();
        }
      }
    public Color TitleColor
      {
      get
        {
        return clrTitle;
        }
      set
        {
        clrTitle=value;
        Invalidate();
        }
      }
    public Color GridColorHorz
      {
      get
        {
        return clrGridHorz;
        }
      set
        {
        clrGridHorz=value;
        Invalidate();
        }
      }
    public Color GridColorVert
      {
      get
        {
        return clrGridVert;
        }
      set
        {
        clrGridVert=value;
        Invalidate();
        }
      }
    public DashStyle GridStyleHorz
      {
      get
        {
        return dstylHorz;
        }
      set
        {
        dstylHorz=value;
        Invalidate();
        }
      }
    public DashStyle GridStyleVert
      {
      get
        {
        return dstylVert;
        }
      set
        {
        dstylVert=value;
        Invalidate();
        }
      }
    public DashStyle LineStyle
      {
      get
        {
        return dstylLine;
        }
      set
        {
        dstylLine=value;
        Invalidate();
        }
      }
    public float GraphWidth
      {
      get
        {
        return fGraphWidth;
        }
      set
        {
        fGraphWidth=value;
        Invalidate();
        }
      }
    public float PointSize
      {
      get
        {
        return fPointSize;
        }
      set
        {
        fPointSize=value;
        Invalidate();
        }
      }
    public float FixedAspect
      {
      get
        {
        return fFixedAspect;
        }
      set
        {
        // The value goes to HandleFixedAspect rather than into fFixedAspect, and no Invalidate
        // follows here.
        HandleFixedAspect(value);
        }
      }
    #endregion
    }
  public class GraphableTest:GraphableBase
    {
    /// <summary>
    /// Fields are assigned directly, so no setter and no Invalidate run during construction; ghlp
    /// is non-null from here on, which HandleFixedAspect and Save rely on.
    /// </summary>
    public GraphableTest(EGraphDesign ed,Size sz,int cStream,int cPoint)
      {
      this.sz=sz;
      GraphDataset gds=GraphHelper.CreateDesignTimeDataset(ed,cStream,cPoint);
      ghlp=new GraphHelper(this,gds);
      }
    protected override void HandleFixedAspect(float fAspect)
      {
      // A fresh GraphZoom per call discards any earlier zoom. MaintainAspect resets the zoom to
      // its midpoints and then divides the box's width/height aspect by fAspect. A ratio above 1
      // widens the domain, and below 1 widens the range by its inverse. For example, a 400x200 box
      // with fAspect 1 gives ratio 2 and doubles the domain span. Its bool result is ignored.
      gzm=new GraphZoom();
      gzm.MaintainAspect(ghlp,fAspect);
      }
    public void Save(string sImagePath)
      {
      // Image output is left entirely to the helper built in the constructor.
      ghlp.SaveGraphImage(sImagePath);
      }
    /// <summary>
    /// Left empty, so property changes here only update fields.
    /// </summary>
    protected override void Invalidate()
      {
      }
    }
  }
