/*
 * Tests a plotted graph saved as PNG, the levels a topological sort gives to vertices in and out
 * of a cycle, and the layout of a directed graph on an auto-arranging panel. The image tests judge
 * drawings by counting pixels of exactly one colour.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenraTra.Forms;
using ZenraTra.General;

namespace ChordEdit.Tests
{
	public class GraphTests
	{
		/// <summary>
		/// Creating an edge is enough to link its two vertices; the tests never keep the edge
		/// objects they create.
		/// </summary>
		class Edge : VisualEdge
		{
			public Edge(VisualVertex vtxParent, VisualVertex vtxChild) : base(vtxParent, vtxChild) { }
		}

		static string TempPng()
		{
			return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
		}

		static int CountPixels(string sPng, Color clr)
		{
			int c = 0;
			using (var bmp = new Bitmap(sPng))
				for (int x = 0; x < bmp.Width; x++)
					for (int y = 0; y < bmp.Height; y++)
						if (bmp.GetPixel(x, y).ToArgb() == clr.ToArgb())
							c++;
			return c;
		}

		[Fact]
		public void GraphablePlotIsSavedAsPng()
		{
			var grph = new GraphableTest(EGraphDesign.FunctionSine, new Size(300, 200), 2, 60) { GraphWidth = 3 };
			string sPng = TempPng();
			grph.Save(sPng);

			using (var img = Image.FromFile(sPng))
			{
				Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, img.RawFormat.Guid);
				Assert.Equal(new Size(300, 200), img.Size);
			}
			// More than 300 pixels in the line colour show that the curve was actually drawn at
			// width 3.
			Assert.True(CountPixels(sPng, grph.LineColor) > 300);
		}

		[Fact]
		public void TopologicalSortLevelsEveryVertexOfACycle()
		{
			var vg = new VisualGraph();
			var a = new VisualVertex(vg);
			var b = new VisualVertex(vg);
			var c = new VisualVertex(vg);
			new Edge(a, b);
			new Edge(b, a);
			// a and b form a cycle, and c points into it.
			new Edge(c, a);

			vg.TopologicalSort(Dgraph.ERelation.child, true);
			Assert.True(a.TopLevel >= 0 && b.TopLevel >= 0);
			// With true, the cycle still gets levels, and c, the parent of a, is placed above it.
			Assert.True(c.TopLevel > a.TopLevel);

			vg.TopologicalSort(Dgraph.ERelation.child, false);
			// With false, the three vertices get the distinct levels 0, 1 and 2, in some order.
			Assert.Equal(new[] { 0, 1, 2 }, new[] { a, b, c }.Select(v => v.TopLevel).OrderBy(i => i));
		}

		[Fact]
		public void VisualGraphIsLaidOutOnPanelAndSavedAsImage()
		{
			var vg = new VisualGraph();
			var a = new VisualVertex(vg) { DisplayName = "A" };
			var b = new VisualVertex(vg) { DisplayName = "B" };
			var c = new VisualVertex(vg) { DisplayName = "C" };
			new Edge(a, b);
			new Edge(b, c);
			new Edge(a, c);

			using (var frm = new Form { ClientSize = new Size(600, 600) })
			{
				// A zero delay lets the arcs be worked out at once, so DoEvents below is enough to
				// finish the layout.
				var pnl = new GPanelAuto { ArcRecalculateDelay = TimeSpan.Zero, NodeGap = new Size(40, 40) };
				frm.Controls.Add(pnl);
				frm.Show();
				pnl.DirectedGraph = vg;
				Application.DoEvents();

				Assert.Equal(3, pnl.Collect<GNodeAuto>().Count);
				Assert.Equal(3, pnl.Collect<GArcAuto>().Count);
				// Arranged upwards: children sit above their parents.
				Assert.True(c.Node.Bottom <= b.Node.Top && b.Node.Bottom <= a.Node.Top);
				foreach (GArcAuto garc in pnl.Collect<GArcAuto>())
				{
					Assert.Same(garc.Edge.VertexParent.Node, garc.NodeParent);
					Assert.Same(garc.Edge.VertexChild.Node, garc.NodeChild);
					Assert.True(garc.Visible);
				}

				string sPng = TempPng();
				pnl.SaveImage(sPng);
				Assert.True(CountPixels(sPng, pnl.DefaultNodeColor) > 1000);
				// Node colour covers over 1000 pixels and arc colour over 20, so both nodes and
				// arcs were drawn.
				Assert.True(CountPixels(sPng, pnl.DefaultArcColor) > 20);
			}
		}
	}
}
