/*
 * Declares the contracts that tie graph data to the panel controls, plus enums and settings used
 * for charts. Graph, vertex and edge wrappers expose the underlying Dgraph object through Self and
 * carry a settable link to their panel, node or arc, which GPanelAuto sets on creation and clears
 * on destruction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ZenraTra.General;
using Dgraph = ZenraTra.General.Dgraph;

namespace ZenraTra.Forms
{
	public enum EGraphDesign
	{
		Default = 0,
		FunctionSine,
		FunctionCircle,
		Generic,
		Logarithmic,
		Currency,
		Max
	};
	
	public interface IGraphBase
	{
		IGraphGraph Graph { get; }
		EGraphEntity EntityType { get; }
	};
	
	
	public interface IGraphGraph : IGraphBase
	{
		General.Dgraph Self { get; }
		
		GPanelAuto Panel { get; set; }			// Panel display of bubbles & arcs
	};
	
	public interface IGraphVertex : IGraphBase
	{
		Dgraph.Vertex Self { get; }
		/// <summary>
		/// Null means no node is shown, which also blocks arcs to this vertex.
		/// </summary>
		GNodeAuto Node { get; set; }
	};
	
	public interface IGraphEdge : IGraphBase
	{
		Dgraph.Edge Self { get; }
		/// <summary>
		/// Null lets the panel build an arc for this edge; a set arc is reused.
		/// </summary>
		GArcAuto Arc { get; set; }
		IGraphVertex VertexParent { get; }
		IGraphVertex VertexChild { get; }
	};
	
	public interface IGraphable
	{
		Color BackColor { get; set; }
		GraphDataset Dataset { get; set; }
		Size Size { get; set; }
		EGraphType GraphType { get; set; }
		bool Points { get; set; }
		String Title { get; set; }
		EGraphGrid GridLines { get; set; }

		Font LegendFont { get; set; }
		Font TitleFont { get; set; }

		Color LineColor { get; set; }
		Color LegendColor { get; set; }
		Color PointColor { get; set; }
		Color TitleColor { get; set; }
		Color GridColorHorz { get; set; }
		Color GridColorVert { get; set; }

		DashStyle GridStyleHorz { get; set; }
		DashStyle GridStyleVert { get; set; }
		DashStyle LineStyle { get; set; }

		float GraphWidth { get; set; }
		float PointSize { get; set; }
		float FixedAspect { get; set; }
	};

	public enum EGraphEntity
	{
		Graph = 0,
		Vertex,
		Edge
	};

	public interface GraphDatastreamGenerator<TH, TV, TI>
	{
		void Evaluate(TH th, out TH thOut, out TV tvOut);

		// Increment the given thIn value
		TH Increment(TH thIn, TI tiInc);

		int Compare(TH tha, TH thb);
	}
	
	public enum EGraphType
	{
		None,
		Line,
		Bar,
		Smooth
	};

	public enum EGraphGrid
	{
		None,
		Vertical,
		Horizontal,
		Both
	};
}
