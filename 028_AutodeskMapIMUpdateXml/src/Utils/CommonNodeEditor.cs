/*
 * Base editor for choosing common nodes by name, allowing several selections and returning each
 * one as a CommonNodeReference. RemoveChildren builds a graph of the candidate nodes, keyed
 * case-insensitively by name. It adds an edge from each node to every node named by the supplied
 * reference accessor, then runs a forward topological-sort trace from the edited node and removes
 * every node the trace reaches. Subclasses call it from GetAllStructureNodes to narrow the list
 * they offer.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Graph;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public abstract class CommonNodeEditor<TNode> : GenericStructureNodeEditor<TNode> where TNode : CommonNode
    {
        protected override String DisplayMember
        {
            get { return "Name"; }
        }

        protected override SelectionMode SelectionMode
        {
            get { return SelectionMode.MultiExtended; }
        }

        protected override Object TransformSelectedItemToReturnValue(TNode selectedNode)
        {
            return new CommonNodeReference { ReferencedNodeName = selectedNode.Name ?? String.Empty };
        }

        protected void RemoveChildren([NotNull] TNode selectedCommonNode, [NotNull] List<TNode> allCommonNodes, [NotNull] Func<TNode, ICollection<CommonNodeReference>> getParentNodeReferences)
        {
            // An unnamed node cannot be located by name, so the whole list is cleared and nothing
            // is offered.
            if (String.IsNullOrEmpty(selectedCommonNode.Name))
            {
                allCommonNodes.Clear();
                return;
            }
            Graph<TNode> graph = new Graph<TNode>();
            // Name lookup ignores case, so "Pipe" and "PIPE" reach the same entry. Nodes with null
            // names stay out of the graph.
            HashMap<String, Tuple<TNode, Node<TNode>>> mapping = new HashMap<String, Tuple<TNode, Node<TNode>>>(StringComparer.OrdinalIgnoreCase);
            foreach (TNode commonNode in allCommonNodes)
            {
                if (commonNode.Name != null)
                {
                    mapping.Put(commonNode.Name, Tuple.Create(commonNode, graph.AddNode(commonNode)));
                }
            }
            foreach (Node<TNode> node in graph.Nodes)
            {
                foreach (CommonNodeReference commonNodeRef in getParentNodeReferences(node.Payload))
                {
                    Tuple<TNode, Node<TNode>> commonNode;
                    // References with null names or names not in the list add no edge.
                    if (commonNodeRef.ReferencedNodeName != null && mapping.TryGetValue(commonNodeRef.ReferencedNodeName, out commonNode))
                    {
                        graph.AddEdge(node, commonNode.Item2);
                    }
                }
            }
            Tuple<TNode, Node<TNode>> selectedCommonNodeAlgorithmNode;
            if (mapping.TryGetValue(selectedCommonNode.Name, out selectedCommonNodeAlgorithmNode))
            {
                TracingAlgorithms algos = new TracingAlgorithms();
                algos.RegisterDefaultAlgorithm(TraceType.TopologicalSort);
                TracingAlgorithm algo = algos.GetAlgorithm(TraceType.TopologicalSort);
                if (algo != null)
                {
                    TracingResult traceResult;
                    if (algo.Trace(new[] { selectedCommonNodeAlgorithmNode.Item2 }, null, Direction.Forward, true, out traceResult))
                    {
                        // The trace result is a tree, walked depth-first with an explicit stack.
                        // Each graph node reached is removed by payload name, and the walk stops
                        // early once the list is empty.
                        Stack<TracingResult> stack = new Stack<TracingResult>();
                        stack.Push(traceResult);
                        do
                        {
                            TracingResult tmpItem = stack.Pop();
                            foreach (TracingResult child in tmpItem.Children)
                            {
                                stack.Push(child);
                            }
                            if (tmpItem.Item is Node<TNode>)
                            {
                                allCommonNodes.RemoveAll(node => node.Name == ((Node<TNode>)tmpItem.Item).Payload.Name);
                            }
                        } while (stack.Count > 0 && allCommonNodes.Count != 0);
                        return;
                    }
                }
            }
            // Fallback when the name is not mapped, no algorithm is available, or the trace fails:
            // only the edited node itself is removed.
            allCommonNodes.RemoveAll(node => node.Name == selectedCommonNode.Name);
        }
    }
}
