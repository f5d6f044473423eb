/*
 * Drop-down property-grid editor that lists structure nodes taken from the UpdateVersionNode
 * enclosing the edited node, then returns the picked node or nodes. Subclasses choose the list
 * through GetAllStructureNodes, and each pick is converted through
 * TransformSelectedItemToReturnValue. CommonNodeEditor changes this to multi-select and returns
 * CommonNodeReference objects by name. Its RemoveChildren takes out nodes found by tracing the
 * reference graph from the node being edited. CommonClassNodeEditor and CommonTableNodeEditor feed
 * it the version node's common classes or common tables, depending on the type of the edited node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	public abstract partial class GenericStructureNodeEditor<T> : UITypeEditor where T : StructureNode
	{
		[NotNull]
		protected virtual string DisplayMember
		{
			get
			{
				return "Name";
			}
		}

		protected virtual bool ShowSorted
		{
			get
			{
				return true;
			}
		}

		protected virtual SelectionMode SelectionMode
		{
			get
			{
				return SelectionMode.One;
			}
		}

		[CanBeNull]
		protected virtual IComparer<T> Comparer
		{
			get
			{
				return null;
			}
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return true;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		[CanBeNull]
		public override object EditValue([NotNull] ITypeDescriptorContext context, [NotNull] IServiceProvider provider, [CanBeNull] object value)
		{
			// context.Instance must be a StructureNode, or the cast throws. If there is no
			// enclosing UpdateVersionNode or no editor service, the value is returned unchanged.
			StructureNode node = (StructureNode) context.Instance;
			UpdateVersionNode versionNode = node.GetTopMost<UpdateVersionNode>();
			if (versionNode == null)
			{
				return value;
			}
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
			{
				return value;
			}
			ListBox control = new ListBox();
			control.Name = "lstItems";
			control.SelectionMode = SelectionMode;
			control.BorderStyle = BorderStyle.None;
			// The list box binds to the wrapper rather than the node: it shows DisplayString,
			// which reads the property named by DisplayMember through reflection, and it uses Node
			// as the item value.
			if (!String.IsNullOrEmpty(DisplayMember))
			{
				control.DisplayMember = "DisplayString";
				control.ValueMember = "Node";
			}
			// Close the drop down on double click
			control.DoubleClick += (param0, param1) => editorService.CloseDropDown();
			// Bygg listan som visas
			List<T> allStructureNodes = GetAllStructureNodes(value, node, versionNode);
			// A custom Comparer orders the list before the items are added, so the list box keeps
			// that order; without one, the list box sorts items by their shown text.
			if (ShowSorted)
			{
				if (Comparer != null)
				{
					allStructureNodes.Sort(Comparer);
				}
				else
				{
					control.Sorted = true;
				}
			}
			foreach (DifferentTypeWrapper item in WrapList(allStructureNodes))
			{
				control.Items.Add(item);
			}
			// Markera alla valda element i listan
			IEnumerable valueAsEnumerable;
			// A string is an IEnumerable of chars, so it is forced down the single-value path.
			if (value is string)
			{
				valueAsEnumerable = null;
			}
			else
			{
				valueAsEnumerable = value as IEnumerable;
			}
			// Each item is converted exactly as a result would be, so it can be compared with the
			// current value by Equals. For a single value, the first match is selected and the
			// loop stops. For an enumerable, each matching item is selected, and in single mode
			// the loop stops at the first row that gained a selection.
			for (int i = 0; i < control.Items.Count; i++)
			{
				DifferentTypeWrapper comment = (DifferentTypeWrapper) control.Items[i];
				object transformedReturnvalue = TransformSelectedItemToReturnValue(comment.Node);
				if (null == valueAsEnumerable)
				{
					// Value is not an IEnumerable
					if (!Equals(transformedReturnvalue, value))
					{
						continue;
					}
					control.SetSelected(i, true);
					break;
				}
				// Value is an IEnumerable...
				foreach (object itemInEnumerable in valueAsEnumerable)
				{
					if (!Equals(transformedReturnvalue, itemInEnumerable))
					{
						continue;
					}
					control.SetSelected(i, true);
				}
				if (SelectionMode == SelectionMode.One && control.SelectedIndices.Count > 0)
				{
					break;
				}
			}
			// Blocks until the drop-down closes, for example after a double-click.
			editorService.DropDownControl(control);
			// Dropdown has finished, parse result
			if (SelectionMode == SelectionMode.One)
			{
				T result = null;
				if (control.SelectedItem != null)
				{
					result = ((DifferentTypeWrapper) control.SelectedItem).Node;
				}
				// Closing with nothing selected keeps the old value instead of clearing it.
				if (ReferenceEquals(null, result))
				{
					return value;
				}
				return TransformSelectedItemToReturnValue(result);
			}
			// Here we know we need an IEnumerable value...
			IEnumerable returnEnumeration = (IEnumerable) Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
			MethodInfo addMethod = GetAddMethod(returnEnumeration);
			foreach (DifferentTypeWrapper wrapper in control.SelectedItems)
			{
				addMethod.Invoke(returnEnumeration, new object[]
				{
					TransformSelectedItemToReturnValue(wrapper.Node)
				});
			}
			return returnEnumeration;
		}

		[NotNull]
		private static MethodInfo GetAddMethod([NotNull] IEnumerable enumerable)
		{
			// Tries a public Add on an IList first, then the Add of any closed ICollection<>
			// interface on a generic type. A non-generic, non-IList type ends in
			// InvalidOperationException.
			Type enumerableType = enumerable.GetType();
			MethodInfo resultMethod = null;
			if (enumerable is IList)
			{
				resultMethod = enumerableType.GetMethod("Add", BindingFlags.Instance | BindingFlags.Public);
			}
			if (null == resultMethod && enumerableType.IsGenericType)
			{
				foreach (Type interfaceType in enumerableType.GetInterfaces())
				{
					if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(ICollection<>))
					{
						resultMethod = interfaceType.GetMethod("Add");
						break;
					}
				}
			}
			if (null == resultMethod)
			{
				throw new InvalidOperationException("Can't find a Add method for type " + enumerableType);
			}
			return resultMethod;
		}

		[NotNull]
		protected virtual object TransformSelectedItemToReturnValue([NotNull] T selectedNode)
		{
			// By default the node itself is stored in the property.
			return selectedNode;
		}

		[NotNull]
		private List<DifferentTypeWrapper> WrapList([NotNull] List<T> structureNodes)
		{
			return structureNodes.ConvertAll(input => new DifferentTypeWrapper(input, DisplayMember));
		}

		[DebuggerDisplay("Wraps {DisplayString}")]
		private partial class DifferentTypeWrapper
		{
			static DifferentTypeWrapper()
			{
				// Static fields of a generic class exist once per T, so this cache of type to
				// display property is shared by every wrapper of the same T.
				displayMemberInfo = new Dictionary<Type, PropertyInfo>();
			}

			internal DifferentTypeWrapper([NotNull] T structureNode, [NotNull] string displayMember)
			{
				if (ReferenceEquals(null, structureNode))
				{
					throw new ArgumentNullException("structureNode");
				}
				if (displayMember == null)
				{
					throw new ArgumentNullException("displayMember");
				}
				Node = structureNode;
				// Fails with ArgumentException when the node's runtime type has no public instance
				// property with that name.
				propertyInfo = GetPropertyInfo(displayMember);
				if (null == propertyInfo)
				{
					throw new ArgumentException("The structureNode doesn't contain a public available property called " + displayMember, "displayMember");
				}
			}

			[UsedImplicitly]
			[Obfuscation(Exclude = true)]
			public string DisplayString
			{
				get
				{
					// A property whose value is not a string shows as null.
					return propertyInfo.GetValue(Node, null) as string;
				}
			}

			[CanBeNull]
			private PropertyInfo GetPropertyInfo([NotNull] string displayMember)
			{
				T o = Node;
				Type nodeType = o.GetType();
				PropertyInfo info;
				// The cache is keyed by the node's runtime type rather than T. A missing property
				// is cached as null, so later nodes of that type fail the same way without a new
				// lookup.
				if (!displayMemberInfo.TryGetValue(nodeType, out info))
				{
					// Store the property info for this type to improve speed the next time this encounters a node with a type
					// it has handled
					info = nodeType.GetProperty(displayMember, BindingFlags.Instance | BindingFlags.Public);
					displayMemberInfo.Add(nodeType, info);
				}
				return info;
			}
		}
	}

	/// <summary>
	/// Allows extended multi-selection and stores picks as references by name, with an empty name
	/// when the node has none.
	/// </summary>
	public abstract class CommonNodeEditor<TNode> : GenericStructureNodeEditor<TNode> where TNode : CommonNode
	{
		protected override string DisplayMember
		{
			get
			{
				return "Name";
			}
		}

		protected override SelectionMode SelectionMode
		{
			get
			{
				return SelectionMode.MultiExtended;
			}
		}

		protected override object TransformSelectedItemToReturnValue(TNode selectedNode)
		{
			return new CommonNodeReference
			{
				ReferencedNodeName = selectedNode.Name ?? String.Empty
			};
		}

		/// <summary>
		/// Edits allCommonNodes in place so that it keeps only nodes that may still be offered for
		/// the selected node.
		/// </summary>
		protected void RemoveChildren([NotNull] TNode selectedCommonNode, [NotNull] List<TNode> allCommonNodes, [NotNull] Func<TNode, ICollection<CommonNodeReference>> getParentNodeReferences)
		{
			// Avoiding selecting a child in the list, otherwise we will cause problems with circular references
			if (String.IsNullOrEmpty(selectedCommonNode.Name))
			{
				// An unnamed node cannot be traced, so nothing is offered at all.
				allCommonNodes.Clear();
				return;
			}
			// Create a graph
			var nodeGraph = new Tracing.Graph.Graph<TNode>();
			// Add all nodes for quick access later in the second step
			var allNodes = new HashMap<string, Tuple<TNode, Tracing.Graph.Node<TNode>>>(StringComparer.OrdinalIgnoreCase);
			foreach (TNode node in allCommonNodes)
			{
				// Nodes without a name can't be looked up
				if (node.Name == null)
				{
					continue;
				}
				// Name lookup is case-insensitive, and unnamed nodes stay out of both the map and
				// the graph.
				allNodes.Put(node.Name, Tuple.Create(node, nodeGraph.AddNode(node)));
			}
			// Add the edges
			foreach (var node in nodeGraph.Nodes)
			{
				// Adds an edge from each graph node to every node it references by name. Names
				// that match no entry are skipped.
				foreach (var childNode in getParentNodeReferences(node.Payload))
				{
					Tuple<TNode, Tracing.Graph.Node<TNode>> data;
					if (childNode.ReferencedNodeName != null && allNodes.TryGetValue(childNode.ReferencedNodeName, out data))
					{
						nodeGraph.AddEdge(node, data.Item2);
					}
				}
			}
			Tuple<TNode, Tracing.Graph.Node<TNode>> rootNode;
			// Look for root nodes
			if (allNodes.TryGetValue(selectedCommonNode.Name, out rootNode))
			{
				var tracingAlgoritms = new Tracing.TracingAlgorithms();
				tracingAlgoritms.RegisterDefaultAlgorithm(Tracing.TraceType.Custom);
				var algorithm = tracingAlgoritms.GetAlgorithm(Tracing.TraceType.Custom);
				Tracing.TracingResult result;
				// Only a successful Custom upstream trace from the selected node leads to pruning
				// by the result tree; otherwise the code falls through to removing just the
				// selected node.
				if (algorithm != null && algorithm.Trace(new[] { rootNode.Item2 }, null, Tracing.Direction.Upstream, true, out result))
				{
					// Walk the trace result, the nodes we encounter are reachable
					var queue = new Stack<Tracing.TracingResult>();
					queue.Push(result);
					// Depth-first walk of the trace result using the stack. Removal matches names
					// with the ordinal == operator, not the case-insensitive map comparer.
					do
					{
						// Next item to "visit"
						var tmpItem = queue.Pop();
						foreach (var childItem in tmpItem.Children)
						{
							queue.Push(childItem);
						}
						// If the item tracing is a Node, remove it from the list (it is indirectly reachable)
						if (tmpItem.Item is Tracing.Graph.Node<TNode>)
						{
							allCommonNodes.RemoveAll(node => node.Name == ((Tracing.Graph.Node<TNode>) tmpItem.Item).Payload.Name);
						}
						// As long as items are in queue and list not empty, continue
					} while (queue.Count > 0 && allCommonNodes.Count != 0);
					return;
				}
			}
			// At least remove the selected node itself
			allCommonNodes.RemoveAll(node => node.Name == selectedCommonNode.Name);
		}
	}

	public class CommonClassNodeEditor : CommonNodeEditor<CommonClassNode>
	{
		/// <summary>
		/// Editing a CommonClassNode offers all common classes minus those removed by
		/// RemoveChildren. A FeatureClassNode gets the full list, and any other node gets an empty
		/// list.
		/// </summary>
		protected override List<CommonClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
		{
			List<CommonClassNode> collection = new List<CommonClassNode>(versionNode.CommonClasses);
			CommonClassNode commonClassNode = editingNode as CommonClassNode;
			if (commonClassNode != null)
			{
				RemoveChildren(commonClassNode, collection, node => node.CommonClasses);
				return collection;
			}
			else if (editingNode is FeatureClassNode)
			{
				return collection;
			}
			else
			{
				return new List<CommonClassNode>(0);
			}
		}
	}

	public class CommonTableNodeEditor : CommonNodeEditor<CommonTableNode>
	{
		/// <summary>
		/// The same rule applies to tables: a CommonTableNode gets the pruned list, a TableNode
		/// gets every common table, and any other node gets none.
		/// </summary>
		protected override List<CommonTableNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
		{
			List<CommonTableNode> collection = new List<CommonTableNode>(versionNode.CommonTables);
			CommonTableNode commonTableNode = editingNode as CommonTableNode;
			if (commonTableNode != null)
			{
				RemoveChildren(commonTableNode, collection, node => node.CommonTables);
				return collection;
			}
			else if (editingNode is TableNode)
			{
				return collection;
			}
			else
			{
				return new List<CommonTableNode>(0);
			}
		}
	}
}
