/*
 * A graph node control that holds a link to its vertex; disposal drops that link before the base
 * control is disposed.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenraTra.Forms
{
	public class GNodeAuto : GNode
	{
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public IGraphVertex Vertex { get { return igVertex; } set { igVertex = value; } }

		protected override void Dispose(bool disposing)
		{
			igVertex = null;
			base.Dispose(disposing);
		}

		private IGraphVertex igVertex = null;
	}
}
