using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenraTra.General
{
	/// <summary>
	/// A directed graph of vertices joined by edges that run from a parent to a child. A vertex or
	/// edge joins its graph when it is constructed; listeners hear of births, deaths and changes.
	/// </summary>
	public class Dgraph
	{
		public delegate void EntityBirth(object sender, Anchor anc);
		public delegate void EntityDeath(object sender, Anchor anc);
		public delegate void EntityChange(object sender, Anchor anc);

		public event EntityBirth EntityBirthEvent;
		public event EntityDeath EntityDeathEvent;
		public event EntityChange EntityChangeEvent;

		/// <summary>
		/// Which neighbours of a vertex to follow: None means the edges of both kinds.
		/// </summary>
		public enum ERelation
		{
			None,
			parent,
			child
		}

		private List<Anchor> lstEntities = new List<Anchor>();
		private int iSerialNext = 0;

		/// <summary>
		/// Common part of vertices and edges: the owning graph and a serial number unique in it.
		/// </summary>
		public abstract class Anchor
		{
			private Dgraph dgOwner;
			private int iSerial;

			protected Anchor(Dgraph dg)
			{
				dgOwner = dg;
				iSerial = dg.iSerialNext++;
			}

			public Dgraph Owner { get { return dgOwner; } }
			public int Serial { get { return iSerial; } }

			/// <summary>
			/// Takes the entity out of its graph; a vertex takes its edges with it.
			/// </summary>
			public virtual void Remove()
			{
				if (dgOwner.lstEntities.Remove(this) && dgOwner.EntityDeathEvent != null)
					dgOwner.EntityDeathEvent(dgOwner, this);
			}

			protected void Changed()
			{
				if (dgOwner.EntityChangeEvent != null)
					dgOwner.EntityChangeEvent(dgOwner, this);
			}

			protected void Born()
			{
				dgOwner.lstEntities.Add(this);
				if (dgOwner.EntityBirthEvent != null)
					dgOwner.EntityBirthEvent(dgOwner, this);
			}
		}

		public class Vertex : Anchor
		{
			internal List<Edge> lstToParents = new List<Edge>();
			internal List<Edge> lstToChildren = new List<Edge>();
			private string sDisplayName = null;

			public Vertex(Dgraph dg) : base(dg)
			{
				Born();
			}

			/// <summary>
			/// Level given by the last TopologicalSort; -1 until the vertex has been sorted.
			/// </summary>
			public int TopLevel { get; internal set; } = -1;

			public virtual string DisplayName
			{
				get { return sDisplayName ?? String.Format("Vertex {0}", Serial); }
				set
				{
					sDisplayName = value;
					Changed();
				}
			}

			public override void Remove()
			{
				List<Edge> lstEdges = new List<Edge>(lstToParents);
				lstEdges.AddRange(lstToChildren);
				foreach (Edge edg in lstEdges)
					edg.Remove();
				base.Remove();
			}
		}

		public class Edge : Anchor
		{
			private Vertex vtxParent;
			private Vertex vtxChild;

			public Edge(Vertex vtxParent, Vertex vtxChild) : base(vtxParent.Owner)
			{
				if (vtxChild.Owner != vtxParent.Owner)
					throw new ArgumentException("Edge ends belong to different graphs");
				this.vtxParent = vtxParent;
				this.vtxChild = vtxChild;
				vtxParent.lstToChildren.Add(this);
				vtxChild.lstToParents.Add(this);
				Born();
			}

			public Vertex Parent { get { return vtxParent; } }
			public Vertex Child { get { return vtxChild; } }

			public override void Remove()
			{
				vtxParent.lstToChildren.Remove(this);
				vtxChild.lstToParents.Remove(this);
				base.Remove();
			}
		}

		/// <summary>
		/// Walks the edges that join a vertex to its parents, its children, or both (None).
		/// </summary>
		public class RelationEnumerator<TV, TE> where TV : Vertex where TE : Edge
		{
			private List<Edge> lstEdges = new List<Edge>();
			private int iNext = 0;

			public RelationEnumerator(Vertex vtx, ERelation er)
			{
				if (er != ERelation.child)
					lstEdges.AddRange(vtx.lstToParents);
				if (er != ERelation.parent)
					lstEdges.AddRange(vtx.lstToChildren);
			}

			/// <summary>
			/// Returns null when no edge of type TE is left.
			/// </summary>
			public TE GetNextEdge()
			{
				while (iNext < lstEdges.Count)
				{
					TE te = lstEdges[iNext++] as TE;
					if (te != null)
						return te;
				}
				return null;
			}
		}

		/// <summary>
		/// The entities of the graph that are of type T, in order of birth.
		/// </summary>
		public class EntityEnumeration<T> : IEnumerable<T>
		{
			private Dgraph dg;

			public EntityEnumeration(Dgraph dg)
			{
				this.dg = dg;
			}

			public IEnumerator<T> GetEnumerator()
			{
				foreach (Anchor anc in dg.lstEntities.ToArray())
					if (anc is T)
						yield return (T)(object)anc;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		/// <summary>
		/// Orders vertices by TopLevel, then by serial number.
		/// </summary>
		public class TopologicalComparer : IComparer<Vertex>
		{
			public int Compare(Vertex vtxA, Vertex vtxB)
			{
				int i = vtxA.TopLevel.CompareTo(vtxB.TopLevel);
				return i != 0 ? i : vtxA.Serial.CompareTo(vtxB.Serial);
			}
		}

		/// <summary>
		/// Gives every vertex a TopLevel so that each vertex lies below the vertices it reaches
		/// through er (a vertex with none of them is on level 0). With bMinimize the levels are as
		/// few as possible, each vertex one above the highest of those it reaches; otherwise each
		/// vertex has a level of its own, in topological order. Vertices on a cycle are taken in
		/// serial order once nothing else is ready.
		/// </summary>
		public void TopologicalSort(ERelation er, bool bMinimize)
		{
			List<Vertex> lstVtx = new List<Vertex>(new EntityEnumeration<Vertex>(this));
			Dictionary<Vertex, int> dctPending = new Dictionary<Vertex, int>();
			foreach (Vertex vtx in lstVtx)
			{
				vtx.TopLevel = -1;
				dctPending[vtx] = Reached(vtx, er).Count;
			}
			int iOrder = 0;
			while (dctPending.Count > 0)
			{
				Vertex vtxReady = null;
				foreach (Vertex vtx in lstVtx)
				{
					int c;
					if (dctPending.TryGetValue(vtx, out c) && (vtxReady == null || c < dctPending[vtxReady]))
						vtxReady = vtx;
				}
				dctPending.Remove(vtxReady);
				int iLevel = 0;
				foreach (Vertex vtx in Reached(vtxReady, er))
					if (vtx.TopLevel >= iLevel)
						iLevel = vtx.TopLevel + 1;
				vtxReady.TopLevel = bMinimize ? iLevel : iOrder++;
				ERelation erBack = er == ERelation.child ? ERelation.parent : ERelation.child;
				foreach (Vertex vtx in Reached(vtxReady, erBack))
					if (dctPending.ContainsKey(vtx))
						dctPending[vtx]--;
			}
		}

		private static List<Vertex> Reached(Vertex vtx, ERelation er)
		{
			List<Vertex> lst = new List<Vertex>();
			if (er != ERelation.child)
				foreach (Edge edg in vtx.lstToParents)
					lst.Add(edg.Parent);
			if (er != ERelation.parent)
				foreach (Edge edg in vtx.lstToChildren)
					lst.Add(edg.Child);
			return lst;
		}
	}
}
