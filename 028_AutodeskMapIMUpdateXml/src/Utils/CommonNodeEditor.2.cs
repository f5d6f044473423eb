using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Abstract base implementation of the <see cref="GenericStructureNodeEditor{TNode}"/> for all
    /// <see cref="CommonNode"/> based nodes. This implementation additionally removes all common nodes
    /// which would cause cyclic references with the selected <see cref="CommonNode"/> instance.
    /// </summary>
    /// <typeparam name="TNode">A concrete type derived from <see cref="CommonNode"/>.</typeparam>
    public abstract class CommonNodeEditor<TNode> : GenericStructureNodeEditor<TNode>
        where TNode : CommonNode
    {
        /// <summary>
        /// Gets the property of the <see cref="CommonNode"/> which should be displayed to the user
        /// for selecting common nodes.
        /// </summary>
        /// <value>A constant string <c>"Name"</c>.</value>
        protected override string DisplayMember
        {
            get { return "Name"; }
        }

        /// <summary>
        /// Gets the selection mode of the form which allows selection of common nodes.
        /// </summary>
        /// <value>A constant <see cref="SelectionMode">SelectionMode.MultiExtended</see></value>
        protected override SelectionMode SelectionMode
        {
            get { return SelectionMode.MultiExtended; }
        }

        /// <summary>
        /// Transforms a selected common node to a <see cref="CommonNodeReference"/> instance which is not null.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        /// <returns>A <see cref="CommonNodeReference"/> instance which is not null.</returns>
        protected override object TransformSelectedItemToReturnValue(TNode selectedNode)
        {
            // An unnamed selection becomes a reference with an empty name so the returned
            // reference is never null.
            return new CommonNodeReference { ReferencedNodeName = selectedNode.Name ?? string.Empty };
        }

        /// <summary>
        /// Removes all nodes which cause a cycle in the references with the given selected common node.
        /// </summary>
        /// <param name="selectedCommonNode">The selected common node.</param>
        /// <param name="allCommonNodes">All common nodes.</param>
        /// <param name="getParentNodeReferences">The delegate to retrieve all references of a node which the
        /// the <see cref="TNode"/> instance shall not refer to.</param>
        protected void RemoveChildren([NotNull] TNode selectedCommonNode, [NotNull] List<TNode> allCommonNodes, [NotNull] Func<TNode, ICollection<CommonNodeReference>> getParentNodeReferences)
        {
            // Without a name the selected node cannot be matched in the graph, so nothing is
            // offered.
            if (string.IsNullOrEmpty(selectedCommonNode.Name))
            {
                allCommonNodes.Clear();
                return;
            }

            Graph<TNode> graph = new Graph<TNode>();
            // Names are matched case-insensitively, so references differing only in case resolve
            // to the same node.
            HashMap<string, Tuple<TNode, Node<TNode>>> nodes = new HashMap<string, Tuple<TNode, Node<TNode>>>(StringComparer.OrdinalIgnoreCase);

            foreach (TNode commonNode in allCommonNodes)
            {
                // Unnamed nodes are left out of the graph and therefore stay in the list.
                if (commonNode.Name != null)
                {
                    nodes.Put(commonNode.Name, Tuple.Create(commonNode, graph.AddNode(commonNode)));
                }
            }

            foreach (Node<TNode> graphNode in graph.Nodes)
            {
                foreach (CommonNodeReference reference in getParentNodeReferences(graphNode.Payload))
                {
                    Tuple<TNode, Node<TNode>> tuple;

                    if (reference.ReferencedNodeName != null && nodes.TryGetValue(reference.ReferencedNodeName, out tuple))
                    {
                        // Edges point from a referenced node to the nodes referring to it, so a
                        // forward trace collects everything deriving from the selection.
                        graph.AddEdge(tuple.Item2, graphNode);
                    }
                }
            }

            Tuple<TNode, Node<TNode>> selectedGraphNodeTuple;

            if (nodes.TryGetValue(selectedCommonNode.Name, out selectedGraphNodeTuple))
            {
                TracingAlgorithms algorithms = new TracingAlgorithms();
                algorithms.RegisterDefaultAlgorithm(TraceType.TopDownTree);

                TracingAlgorithm algorithm = algorithms.GetAlgorithm(TraceType.TopDownTree);

                if (algorithm != null)
                {
                    TracingResult tracingResult;

                    // The trace starts at the selected node, so the selected node itself is also
                    // removed.
                    if (algorithm.Trace(new[] { selectedGraphNodeTuple.Item2 }, null, Direction.Forwards, true, out tracingResult))
                    {
                        Stack<TracingResult> itemsToProcess = new Stack<TracingResult>();
                        itemsToProcess.Push(tracingResult);

                        do
                        {
                            TracingResult tmpItem = itemsToProcess.Pop();

                            foreach (TracingResult child in tmpItem.Children)
                            {
                                itemsToProcess.Push(child);
                            }

                            if (tmpItem.Item is Node<TNode>)
                            {
                                allCommonNodes.RemoveAll(node => node.Name == ((Node<TNode>)tmpItem.Item).Payload.Name);
                            }
                        } while (itemsToProcess.Count > 0 && allCommonNodes.Count > 0);

                        return;
                    }
                }
            }

            // When the graph cannot be traced, only the selected node is removed so it cannot
            // reference itself.
            allCommonNodes.RemoveAll(node => node.Name == selectedCommonNode.Name);
        }
    }
}
