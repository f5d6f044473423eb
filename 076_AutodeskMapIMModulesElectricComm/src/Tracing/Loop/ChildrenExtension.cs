using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
	public static class ChildrenExtension
	{
		#region Private Class Members for interface IEqualityComparer

		/// <summary>
		/// Treats two results as equal when they are the same object, share an item id, or are
		/// edges joining the same two nodes in either direction.
		/// </summary>
		private class TracingResultItemComparer : IEqualityComparer<TracingResult>
		{
			private static TracingResultItemComparer instance;

			public static TracingResultItemComparer Instance
			{
				get
				{
					if (instance == null)
						instance = new TracingResultItemComparer();

					return instance;
				}
			}

			#region Implementation of IEqualityComparer<TracingResult>

			public bool Equals(TracingResult x, TracingResult y)
			{
				// Only one side null gives false; when both are null the next line dereferences
				// them.
				if (x == null ^ y == null)
					return false;

				if (x.Item == null ^ y.Item == null)
					return false;

				return x == y || x.Item.Id == y.Item.Id || CompareEdges(x.Item, y.Item);
			}

			public bool CompareEdges(ITopologyItem x, ITopologyItem y)
			{
				if (x is IEdge && y is IEdge)
				{
					IEdge edge1 = (IEdge)x;
					IEdge edge2 = (IEdge)y;

					return (edge1.StartNode.Id == edge2.StartNode.Id && edge1.EndNode.Id == edge2.EndNode.Id) ||
							(edge1.StartNode.Id == edge2.EndNode.Id && edge1.EndNode.Id == edge2.StartNode.Id);
				}

				return false;
			}

			/// <summary>
			/// Hashes by item id alone, so results with different ids that compare equal as
			/// parallel edges can hash differently; a null item throws.
			/// </summary>
			public int GetHashCode([NotNull] TracingResult obj)
			{
				if (obj == null)
					throw new ArgumentNullException("obj");
				if (obj.Item != null)
					return obj.Item.Id.GetHashCode();
				throw new NotSupportedException();
			}

			#endregion

		}

		#endregion

		#region Class Fields

		private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		/// <summary>
		/// Removes identical children from the source array.
		/// <para>The implementation looks for duplicate edgeds. A duplicate edged is
		/// one that has the same start and end node or reverserd start and end node and the same ID</para>
		/// <para>If the two edges have different ID their duplication counts as a logic error. This situation
		/// can occur if the database disregards colinearity for multiple traces between the same two points.
		/// In this case we remove one item that does not have children. If both items have children there is no
		/// way to determine logically which edge should be removed. As such we will remove one of the edges.
		/// This will potentially cause orphaned edges or nodes so this functionality is not recommended. Magic numbers
		/// can be added to the data model to fix this behavior if needed.</para>
		/// </summary>
		/// <param name="source">The source children.</param>
		/// <returns>The array of children with identical children removed.</returns>
		[NotNull]
		public static TracingResult[] RemoveIdentical([NotNull] this TracingResult[] source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			List<TracingResult> result = new List<TracingResult>(source);
			TracingResultItemComparer comparer = TracingResultItemComparer.Instance;

			// Walks backwards so that removing index1 does not shift indexes still to be visited
			// by the outer loop.
			for (int index1 = result.Count - 1; index1 >= 0; index1--)
			{
				for (int index2 = 0; index2 < result.Count; index2++)
				{
					// Sanity check so we do not remove self or an already removed item.
					if (index1 != index2)
					{
						bool identicalEdge = result[index1].Item.IsIdenticalTo(result[index2].Item) ||
												comparer.Equals(result[index1], result[index2]);

						// A leaf duplicate is dropped without loss, because nothing hangs below
						// it.
						if (identicalEdge && !result[index1].Children.Any())
						{
							// Second edge has identical start and end node. Just remove the item.
							result.RemoveAt(index1);

							// break out of the inner loop.
							break;
						}

						if (identicalEdge && result[index1].Children.Any() && result[index2].Children.Any())
						{
							// Second edge has identical start and end node and both sides are connected, hence either could be erroneous.
							// There is no way logically to determine which edge should be removed.

							// Creates a log message indicating about seeing this condition.
							log.WarnFormat("Duplicate edges found {0} and {1}", result[index1].Item.Id, result[index2].Item.Id);

							// Both duplicates have subtrees, so the later one is dropped together
							// with everything below it.
							result.RemoveAt(index1);

							// break out of the inner loop.
							break;
						}
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// <para>Removes duplicate edges.</para>
		/// <para>Data that does not use magic numbers to define the loop direction can potentially
		/// return additional edges in the opposite direction as the source and or logical next node.
		/// We are only interested in returning a list of unique edges that make up a loop.</para>
		/// </summary>
		/// <param name="source">An enumerable of edges in the loop.</param>
		/// <remarks>
		/// Duplicate edges are defined as edges with the same start and end nodes.
		/// </remarks>
		[NotNull]
		public static IEnumerable<IEdge> RemoveIdentical([NotNull] this IEnumerable<IEdge> source)
		{
			if (source == null) throw new ArgumentNullException("source");

			List<IEdge> result = source.ToList();
			TracingResultItemComparer comparer = TracingResultItemComparer.Instance;

			// Keeps the first occurrence of each edge; the inner loop runs backwards so removing
			// index2 does not skip entries.
			for (int index1 = 0; index1 < result.Count; index1++)
			{
				for (int index2 = result.Count - 1; index2 >= index1 + 1; index2--)
				{
					// Sanity check so we do not remove self or an already removed item.
					if (index1 != index2)
					{
						bool identicalEdge = result[index1].IsIdenticalTo(result[index2]) ||
												comparer.CompareEdges(result[index1], result[index2]);
						if (identicalEdge)
						{
							// Second edge has identical start and end node. Just remove the item.
							result.RemoveAt(index2);
						}
					}
				}
			}

			return result;
		}
	}
}
