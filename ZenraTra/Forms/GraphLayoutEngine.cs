/*
 * Places graph vertices on a panel level by level. Prepare topologically sorts the graph and keeps
 * the vertices that implement IGraphVertex and pass SelectVertex. It then counts the vertices on
 * each level and sizes the panel from the widest level and the number of levels. LayoutVertex is
 * then called once per vertex of that returned list, in order; it returns each position and grows
 * the panel to fit. The last point, last level and per-level counts are shared between calls, so
 * Prepare must run before the first LayoutVertex.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using ZenraTra.Forms;
using ZenraTra.General;

namespace ZenraTra.Forms
  {
  /// <summary>
  /// The GraphLayoutEngine is a strategy common to the ArrangeVertex,
  /// ArrangeEdge, and ArrangeNode verbs. The strategies represented by
  /// the algorithms attempt to perform layout intelligently on the assumption
  /// that there is a fairly strong relationship between the graph and the 
  /// underlying tree.
  /// </summary>
  public abstract class GraphLayoutEngineBase
    {
    #region Initialize
    public abstract void Initialize();
    #endregion
    #region Prepare
    public abstract List<Dgraph.Vertex> Prepare(Dgraph dg);
    #endregion
    #region LayoutVertex
    public abstract Point LayoutVertex(Dgraph.Vertex vtx);
    #endregion
    #region Properties
    public abstract Size PanelSize{get;}
    public abstract Size NodeSize{get;set;}
    public abstract Size NodeGap{get;set;}
    public abstract Size PanelMaximum{get;set;}
    public abstract bool ArrangeUpwards{get;set;}
    public abstract bool MinimizeLevels{get;set;}
    #endregion
    #region ArrangeVertex
    public abstract Point ArrangeVertex(Dgraph.Vertex vtx,Size szContainer);
    #endregion
    #region ArrangeEdge
    /// <summary>
    /// Filter hooks that accept everything by default; GraphLayoutEngine.Prepare drops any vertex
    /// for which SelectVertex returns false.
    /// </summary>
    public virtual bool SelectVertex(Dgraph.Vertex vtx)
      {
      return true;
      }
    public virtual bool SelectEdge(Dgraph.Edge egd)
      {
      return true;
      }
    #endregion
    #region ScaleFactor
    /// <summary>
    /// The LayoutEngine can be used to scale the graph and its nodes.
    /// </summary>
    public abstract SizeF ScaleFactor
      {
      get;set;
      }
    #endregion
    }
  public class GraphLayoutEngine:GraphLayoutEngineBase
    {
    #region Locals
    /// <summary>
    /// Highest TopLevel among the prepared vertices; aiLevelCount is indexed by TopLevel and holds
    /// the vertex count of each level.
    /// </summary>
    protected int iTopMax;
    protected int[] aiLevelCount;
    protected int iTopWidest;
    /// <summary>
    /// Level of the vertex last placed; -1 means none since Prepare, which makes the first vertical
    /// step a gap rather than a block.
    /// </summary>
    protected int iLevelLast;
    protected Size szNodeGap;
    protected Size szNodeSize;
    protected Size szNodeBlock;
    protected Size szPanelSize;
    protected Size szPanelMaximum;
    /// <summary>
    /// Whole blocks fitting across the panel; a level with no more vertices than this is laid out
    /// as one row.
    /// </summary>
    protected int cNodePerRow;
    protected Point ptNodeLast;
    protected Random rnd;
    protected bool bArrangeUpwards=true;
    protected bool bMinimizeLevels=true;
    protected SizeF szfScaleFactor=new SizeF(1F,1F);
    #endregion
    #region Constructor
    public GraphLayoutEngine()
      {
      Initialize();
      }
    #endregion
    #region Initialize
    /// <summary>
    /// Zeroes sizes and layout state, sets the scale to 1 and reseeds Random with a constant, so
    /// the same sequence of calls repeats the same layout; PanelMaximum, ArrangeUpwards and
    /// MinimizeLevels keep their values.
    /// </summary>
    public override void Initialize()
      {
      iTopMax=-1;
      aiLevelCount=null;
      iTopWidest=0;
      iLevelLast=-1;
      szPanelSize=szNodeGap=szNodeSize=szNodeBlock=new Size(0,0);
      szfScaleFactor=new SizeF(1F,1F);
      cNodePerRow=0;
      ptNodeLast=new Point(-1,-1);
      rnd=new Random(234);
      }
    #endregion
    #region ScaleFactor
    public override SizeF ScaleFactor
      {
      get
        {
        return szfScaleFactor;
        }
      set
        {
        Rescale(value);
        }
      }
    public Size Scale(Size sz)
      {
      return GPanelAuto.Scale(sz,szfScaleFactor);
      }
    internal Size Unscale(Size sz)
      {
      return GPanelAuto.Unscale(sz,szfScaleFactor);
      }
    /// <summary>
    /// Converts the current sizes by the ratio of old to new factor (going from 1 to 2 passes 0.5
    /// per axis), so each component of the new factor must be nonzero; NodeBlock is then recomputed
    /// to stay NodeSize+NodeGap.
    /// </summary>
    private void Rescale(SizeF szfValue)
      {
      SizeF szfOld=szfScaleFactor;
      szfScaleFactor=szfValue;
      SizeF szf=new SizeF(szfOld.Width/szfValue.Width,szfOld.Height/szfValue.Height);
      SetPanelSize(GPanelAuto.Unscale(PanelSize,szf));
      NodeSize=GPanelAuto.Unscale(NodeSize,szf);
      NodeGap=GPanelAuto.Unscale(NodeGap,szf);
      NodeBlock=NodeSize+NodeGap;
      }
    #endregion
    #region Properties
    public override Size PanelSize
      {
      get
        {
        return szPanelSize;
        }
      }
    private void SetPanelSize(Size sz)
      {
      szPanelSize=sz;
      }
    public override Size NodeSize
      {
      get
        {
        return szNodeSize;
        }
      set
        {
        szNodeSize=value;
        }
      }
    public override Size NodeGap
      {
      get 
        {
        return szNodeGap;
        }
      set
        {
        szNodeGap=value;
        }
      }
    public Size NodeBlock
      {
      get
        {
        return szNodeBlock;
        }
      private set 
        {
        szNodeBlock=value;
        }
      }
    public override Size PanelMaximum
      {
      get
        {
        return szPanelMaximum;
        }
      set
        {
        szPanelMaximum=value;
        }
      }
    public override bool ArrangeUpwards
      {
      get 
        {
        return bArrangeUpwards;
        }
      set
        {
        bArrangeUpwards=value;
        }
      }
    public override bool MinimizeLevels
      {
      get 
        {
        return bMinimizeLevels;
        }
      set
        {
        bMinimizeLevels=value;
        }
      }
    #endregion
    #region Prepare
    /// <summary>
    /// Gathers information, such as graph height and width, from the graph. Also, a 
    /// topologically sorted list of the vertices is produced. Once prepared, nodes
    /// can be laid out one by one.
    /// </summary>
    public override List<Dgraph.Vertex> Prepare(Dgraph dg)
      {
      // Upward arrangement sorts along child relations, otherwise along parent relations.
      Dgraph.ERelation er=ArrangeUpwards?Dgraph.ERelation.child:Dgraph.ERelation.parent;
      dg.TopologicalSort(er,MinimizeLevels);

      Dgraph.EntityEnumeration<Dgraph.Vertex> vnum=new Dgraph.EntityEnumeration<Dgraph.Vertex>(dg);
      List<Dgraph.Vertex> lvtx=new List<Dgraph.Vertex>();
      foreach(Dgraph.Vertex vtx in vnum)
        {
        if(!(vtx is IGraphVertex))
          { 
          continue;
          }
        if(!SelectVertex(vtx))
          {
          continue;
          }
        lvtx.Add(vtx);
        } // rof every vertex
      // The level sort is what gives LayoutVertex levels in nondecreasing order.
      lvtx.Sort(new Dgraph.TopologicalComparer());
      iTopMax=-1;
      foreach(Dgraph.Vertex vtx in lvtx)
        {
        if(vtx.TopLevel>iTopMax) iTopMax=vtx.TopLevel;
        } // rof every vertex
      // Example: levels 0,1,1,2 give iTopMax 2, counts [1,2,1] and iTopWidest 2.
      aiLevelCount=new int[iTopMax+1]; // array of counts per level
      iTopWidest=0;
      foreach(Dgraph.Vertex vtx in lvtx)
        {
        Debug.Assert(vtx.TopLevel<aiLevelCount.Length);
        int iCount=++aiLevelCount[vtx.TopLevel];
        if(iCount>iTopWidest) iTopWidest=iCount;
        } // rof every vertex

      NodeBlock=NodeSize+NodeGap;
      // One block beyond the widest level leaves slack for the random row offset; the height is
      // iTopMax blocks. With a 50x30 block the example gives 150x60. Only the width is clamped to
      // PanelMaximum.
      int cWidth=(iTopWidest+1); // span of blocks in graph
      int cHeight=iTopMax; // span of blocks in graph
      SetPanelSize(new Size(NodeBlock.Width*cWidth,NodeBlock.Height*cHeight));
      if(PanelSize.Width>PanelMaximum.Width)
        SetPanelSize(new Size(PanelMaximum.Width,PanelSize.Height));
      cNodePerRow=PanelSize.Width/NodeBlock.Width;
      ptNodeLast=new Point(NodeGap.Width,NodeGap.Height);
      iLevelLast=-1;

      return lvtx;
      }
    #endregion
    #region LayoutVertex
    public override Point LayoutVertex(Dgraph.Vertex vtx)
      {
      // Requires the nondecreasing TopLevel order of Prepare's list.
      Debug.Assert(iLevelLast<=vtx.TopLevel);
      // A new level moves down by NodeGap.Height for the first level (starting it at twice the
      // gap) or by one block otherwise.
      if(iLevelLast<vtx.TopLevel)
        {
        ptNodeLast.Y+=iLevelLast<0?NodeGap.Height:NodeBlock.Height;
        iLevelLast=vtx.TopLevel;
        int c=aiLevelCount[vtx.TopLevel];
        // A level that fits on one row starts at a random X inside the slack: panel width 200,
        // block width 50 and 2 vertices leave 100, so X is 0..99. Otherwise it starts within one
        // block.
        if(c<=cNodePerRow)
          {
          int cLocs=NodeBlock.Width*c;
          int cBlanks=PanelSize.Width-cLocs;
          int cOffset=rnd.Next(cBlanks);
          ptNodeLast.X=cOffset;
          }
        else
          {
          ptNodeLast.X=rnd.Next(NodeBlock.Width);
          }
        }
      else
        {
        // Same level: step one block right, and when the next block would pass the right edge wrap
        // to a new row indented by NodeGap.Width times level mod 4.
        ptNodeLast.X+=NodeBlock.Width;
        if(ptNodeLast.X+NodeBlock.Width>PanelSize.Width)
          {
          ptNodeLast.Y+=NodeBlock.Height;
          int cOffset=NodeGap.Width*(iLevelLast%4);
          ptNodeLast.X=cOffset;
          }
        }

      // The panel only grows here, enough to hold the block at the returned point.
      Point ptExtent=new Point(ptNodeLast.X+NodeBlock.Width,ptNodeLast.Y+NodeBlock.Height);
      Size szPanel=PanelSize;
      if(ptExtent.X>PanelSize.Width) szPanel.Width=ptExtent.X;
      if(ptExtent.Y>PanelSize.Height) szPanel.Height=ptExtent.Y;
      SetPanelSize(szPanel);

      return ptNodeLast;
      }
    #endregion
    #region ArrangeVertex
    /// <summary>
    /// Random.Next throws on a negative bound, so the container must be at least NodeSize in each
    /// dimension.
    /// </summary>
    public override Point ArrangeVertex(Dgraph.Vertex vtx,Size szContainer)
      {
      return new Point(rnd.Next(szContainer.Width-NodeSize.Width),
        rnd.Next(szContainer.Height-NodeSize.Height));
      }
    #endregion
    }
  }
