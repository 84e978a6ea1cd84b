using System.Windows.Forms;
using ZenraTra.General;

namespace ZenraTra.Forms
  {
  /// <summary>
  /// The VisualGraph extends the Dgraph to support visual allocations. Its child nodes 
  /// and arcs can know about the visual containers and representations in which they have 
  /// been placed.
  /// </summary>
  public class VisualGraph:Dgraph, IGraphGraph
    {
    #region Fields
    /// <summary>
    /// The panel that currently shows this graph; null while the graph is not on screen.
    /// </summary>
    protected GPanelAuto gpnlAuto=null;
    #endregion
    #region Constructor
    public VisualGraph() {}
    #endregion
    #region Properties
    public Dgraph Self
      {
      get
        {
        return this;
        }
      }
    public GPanelAuto Panel
      {
      get 
        {
        return gpnlAuto;
        }
      set 
        {
        // Reassigning the same panel is a no-op, so the old panel is not detached from itself.
        if(gpnlAuto==value) return;
        // Clear the old panel's back-reference to this graph before replacing it. Otherwise that
        // panel would still point here after it stops being this graph's panel.
        if(gpnlAuto!=null)
          {
          // This setter only clears the old link; it does not assign the new panel's
          // DirectedGraph.
          if(gpnlAuto.DirectedGraph!=null)
            {
            System.Diagnostics.Debug.Assert(gpnlAuto.DirectedGraph==this);
            gpnlAuto.DirectedGraph=null;
            }
          }
        gpnlAuto=value;
        }
      }
    #endregion
    #region IGraphGraph Members
    public IGraphGraph Graph
      {
      get
        {
        return this;
        }
      }
    public EGraphEntity EntityType
      {
      get
        {
        return EGraphEntity.Graph;
        }
      }
    #endregion
    }
  /// <summary>
  /// The VisualVertex represents a point on a Dgraph.
  /// </summary>
  public class VisualVertex:Dgraph.Vertex,IGraphVertex
    {
    /// <summary>
    /// The node that draws this vertex; its Vertex property should point back here.
    /// </summary>
    protected GNodeAuto gnd=null;
    #region Constructor
    public VisualVertex(VisualGraph graph):base(graph){}
    #endregion
    #region Properties
    /// <summary>
    /// In the topmost class in the hierarchy which has Edges--
    /// Vertex--return the base class Dgraph.Vertex
    /// </summary>
    public Dgraph.Vertex Self
      {
      get
        {
        return this;
        }
      }
    public GNodeAuto Node
      {
      get
        {
        return gnd;
        }
      set
        {
        // Setting the same node again must not clear that node's own back-reference.
        if(gnd==value) return;
        if(gnd!=null)
          {
          // The old node should still point at this vertex. Clear its link so it no longer claims
          // this vertex once replaced.
          System.Diagnostics.Debug.Assert(gnd.Vertex==this);
          gnd.Vertex=null;
          }
        gnd=value;
        }
      }
    #endregion
    #region IGraphEntity Members
    public IGraphGraph Graph
      {
      get
        {
        // Owner is cast directly, so this vertex must belong to a graph that implements
        // IGraphGraph, such as VisualGraph.
        return (IGraphGraph)Owner;
        }
      }
    public EGraphEntity EntityType
      {
      get
        {
        return EGraphEntity.Vertex;
        }
      }
    #endregion
    }
  /// <summary>
  /// The VisualEdge represents a relation (from parent to child) on a Dgraph
  /// </summary>
  public abstract class VisualEdge:Dgraph.Edge,IGraphEdge
    {
    /// <summary>
    /// The arc that draws this edge; its Edge property should point back here.
    /// </summary>
    protected GArcAuto garc=null;
    #region Constructor
    public VisualEdge(VisualVertex vtxParent,VisualVertex vtxChild)
     :base((Dgraph.Vertex)vtxParent,(Dgraph.Vertex)vtxChild)
      {
      }
    #endregion
    #region Properties
    public Dgraph.Edge Self
      {
      get
        {
        return this;
        }
      }
    public GArcAuto Arc
      {
      get
        {
        return garc;
        }
      set
        {
        // Setting the same arc again must not clear that arc's own back-reference.
        if(garc==value) return;
        if(garc!=null)
          {
          // Detach the old arc so it stops referring to this edge once replaced.
          System.Diagnostics.Debug.Assert(garc.Edge==this);
          garc.Edge=null;
          }
        garc=value;
        }
      }
    #endregion
    #region IGraphEdge Members
    public IGraphVertex VertexParent
      {
      get
        {
        // A missing end gives null rather than a failed cast.
        if(Parent==null) return null;else return (IGraphVertex)Parent;
        }
      }
    public IGraphVertex VertexChild
      {
      get
        {
        if(Child==null) return null;else return (IGraphVertex)Child;
        }
      }
    public IGraphGraph Graph
      {
      get
        {
        return (IGraphGraph)Owner;
        }
      }
    public EGraphEntity EntityType
      {
      get
        {
        return EGraphEntity.Edge;
        }
      }
    #endregion
    }
  }
