using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
	/// <summary>
	/// A tracing edge.
	/// </summary>
	[DebuggerDisplay("{" + nameof(StartNode) + "." + nameof(Node.ID) + "}" + " -> " + "{" + nameof(EndNode) + "." + nameof(Node.ID) + "}")]
	internal class Edge : SeriesItem
	{
		internal Edge([CanBeNull] ITopologyItem payload,
						[NotNull] Node startNode,
						[CanBeNull] Node endNode)
			: base(payload)
		{
			if (startNode == null)
				throw new ArgumentNullException("startNode");

			StartNode = startNode;
			EndNode = endNode;
		}

		/// <summary>
		/// From node of the edge.
		/// </summary>
		public Node StartNode { get; private set; }

		/// <summary>
		/// To node of the edge.
		/// </summary>
		public Node EndNode { get; internal set; }

		public bool IsParallel([NotNull] Edge otherEdge)
		{
			if (otherEdge == null)
				throw new ArgumentNullException("otherEdge");

			// Uses reference equality on nodes, unlike the id comparison in ChildrenExtension, so
			// equal ids on different node objects do not count as parallel.
			return (StartNode == otherEdge.StartNode && EndNode == otherEdge.EndNode) ||
					(StartNode == otherEdge.EndNode && EndNode == otherEdge.StartNode);
		}

		/// <summary>
		/// Sets this instance <see cref="StartNode">from-</see> and <see cref="EndNode">to-node</see> according to
		/// <paramref name="baseNode"/>.
		/// </summary>
		/// <param name="baseNode">One of the nodes of this edge.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="baseNode"/> is null.</exception>
		/// <exception cref="ArgumentException">If <paramref name="baseNode"/> does not match either of the edge's nodes.</exception>
		public void SetFlow([NotNull] Node baseNode)
		{
			if (baseNode == null)
				throw new ArgumentNullException("baseNode");

			if (baseNode != StartNode && baseNode != EndNode)
				throw new ArgumentException("Base node is not start nor end node of this edge");

			// Swaps the nodes so that baseNode becomes StartNode and the edge points away from it.
			if (baseNode != StartNode)
			{
				var tmp = StartNode;
				StartNode = EndNode;
				EndNode = tmp;
			}

			// Called even when no swap happened, so overrides run on every SetFlow call.
			OnReverse(baseNode);
		}

		[NotNull]
		public override ICollection<TracingResult> GetResolvedChildTracingResult(
			[CanBeNull] out TracingResult endNodeTracingResult)
		{
			var edgeResult = GetTracingResult();
			// Dereferences EndNode, so this needs an end node even though the constructor accepts
			// null.
			endNodeTracingResult = EndNode.GetTracingResult();
			edgeResult.Children = new[] { endNodeTracingResult };
			return new[] { edgeResult };
		}

		protected virtual void OnReverse([NotNull] Node baseNode)
		{
			if (baseNode == null)
				throw new ArgumentNullException("baseNode");
		}

		/// <summary>
		/// Last nodes of this edge, which is the next as well only node in the sequence or not <paramref name="baseNode"/>.
		/// </summary>
		/// <param name="baseNode">Tracing starting point.</param>
		/// <returns>List of the Nodes that is last for this edge - Can be more than one node if this node is the destination Node.</returns>
		[NotNull]
		public virtual IEnumerable<Node> GetLastNodes([NotNull] Node baseNode)
		{
			if (baseNode == null)
				throw new ArgumentNullException("baseNode");

			// Returns EndNode whenever baseNode is not StartNode, even when baseNode is not on
			// this edge at all.
			return new[] { (StartNode == baseNode) ? EndNode : StartNode };
		}
	}
}
