using System.ComponentModel;
using System.Windows.Forms;

namespace ZenraTra.Forms
{
	/// <summary>
	/// Graph arc that remembers the edge it draws, so panel and edge can point at each other.
	/// </summary>
	public class GArcAuto : GArc
	{
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public IGraphEdge Edge { get { return igEdge; } set { igEdge = value; } }

		protected override void Dispose(bool disposing)
		{
			igEdge = null;
			base.Dispose(disposing);
		}

		private IGraphEdge igEdge = null;
	}
}
