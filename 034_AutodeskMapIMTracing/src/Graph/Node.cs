/*
 * Stores a graph node with a payload, a cost and a sorted array of incident edges, and exposes it
 * through INode for the tracing algorithms. The sign of the stored id doubles as the stop-feature
 * flag, while Id, Equals and GetHashCode use its magnitude. AddEdge and RemoveEdge keep the edge
 * array ordered by edge Id, using the node itself as the comparer. They replace the array rather
 * than changing it in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Graph
{
	/// <summary>
	/// Describes a node in a <see cref="Graph" />
	/// </summary>
	[DebuggerDisplay("{Id}, Payload: {Payload==null?\"null\" : Payload.ToString(), nq}, Edges: {Edges.Count}, Cost: {Cost}, IsStopFeature: {IsStopFeature}")]
	public class Node<T> : INode, IComparer<Edge<T>>
	{
		private long id;
		/// <summary>
		/// Sorted by edge Id; it refers to the shared static empty array until the first edge is
		/// added.
		/// </summary>
		private Edge<T>[] edges;
		private double cost;
		private T payload;

		internal Node(long id, [CanBeNull] T payload, double cost)
		{
			this.id = id;
			edges = empty;
			this.payload = payload;
			this.cost = cost;
		}

		[CanBeNull]
		public T Payload
		{
			get { return payload; }
			set { payload = value; }
		}

		internal void AddEdge([NotNull] Edge<T> edge)
		{
			var edgeArray = edges;
			int length = edgeArray.Length;
			if (length == 0)
			{
				edges = new[] { edge };
				return;
			}
			// A duplicate Id yields a non-negative position, so the new edge is inserted beside
			// the existing one rather than rejected; otherwise ~pos is the insertion point that
			// keeps the order.
			int pos = Array.BinarySearch(edgeArray, edge, this);
			if (pos < 0)
			{
				pos = ~pos;
			}
			var newEdges = new Edge<T>[length + 1];
			for (int i = 0; i < pos; i++)
			{
				newEdges[i] = edgeArray[i];
			}
			newEdges[pos] = edge;
			for (int i = pos; i < length; i++)
			{
				newEdges[i + 1] = edgeArray[i];
			}
			edges = newEdges;
		}

		internal void RemoveEdge([NotNull] Edge<T> edge)
		{
			var edgeArray = edges;
			// Matches by edge Id, not by reference; an Id that is not present throws
			// ArgumentOutOfRangeException.
			var pos = Array.BinarySearch(edgeArray, edge, this);
			if (pos < 0)
			{
				throw new ArgumentOutOfRangeException("edge");
			}
			var length = edgeArray.Length;
			var newArray = new Edge<T>[length - 1];
			for (int i = 0; i < pos; i++)
			{
				newArray[i] = edgeArray[i];
			}
			for (int i = pos + 1; i < length; i++)
			{
				newArray[i - 1] = edgeArray[i];
			}
			edges = newArray;
		}

		[NotNull]
		public ICollection<Edge<T>> Edges
		{
			get { return new ReadOnlyCollection<Edge<T>, Edge<T>[]>(edges); }
		}

		ICollection<IEdge> INode.Edges
		{
			get
			{
				// Array covariance views the Edge<T>[] as IEdge[] without copying it.
				IEdge[] edgeArray = edges;
				return new ReadOnlyCollection<IEdge, IEdge[]>(edgeArray);
			}
		}

		public long Id
		{
			get { return Math.Abs(id); }
		}

		public bool IsStopFeature
		{
			get { return id < 0; }
			set
			{
				if (value)
				{
					// An id of 0 has no negative form, so such a node always reads as not a stop
					// feature.
					id = -Math.Abs(id);
				}
				else
				{
					id = Math.Abs(id);
				}
			}
		}

		public double Cost
		{
			get { return cost; }
			set { cost = value; }
		}

		public bool IsIdenticalTo(ITopologyItem item)
		{
			return item != null && item.Id == Id;
		}

		/// <summary>
		/// Orders by Id with null first; the binary searches in AddEdge and RemoveEdge depend on
		/// this order.
		/// </summary>
		int IComparer<Edge<T>>.Compare([CanBeNull] Edge<T> x, [CanBeNull] Edge<T> y)
		{
			if (x == null)
			{
				return y == null ? 0 : -1;
			}
			if (y == null)
			{
				return 1;
			}
			var x1 = x.Id;
			var x2 = y.Id;
			if (x1 < x2)
			{
				return -1;
			}
			return x1 > x2 ? 1 : 0;
		}

		/// <summary>
		/// Compares the id magnitude, so toggling IsStopFeature changes neither equality nor the
		/// hash code.
		/// </summary>
		public override bool Equals([CanBeNull] object obj)
		{
			var node = obj as Node<T>;
			return node != null && node.Id == Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		private static readonly Edge<T>[] empty = new Edge<T>[0];
	}

	/// <summary>
	/// Describes a node in a <see cref="Graph" />
	/// </summary>
	public class Node<TNode, TEdge> : Node<TNode>
	{
		internal Node(long id, TNode payload, double cost)
			: base(id, payload, cost)
		{
		}

		[NotNull]
		public new IEnumerable<Edge<TNode, TEdge>> Edges
		{
			// Cast throws InvalidCastException during enumeration if an edge is not an Edge<TNode,
			// TEdge>.
			get { return base.Edges.Cast<Edge<TNode, TEdge>>(); }
		}
	}
}
