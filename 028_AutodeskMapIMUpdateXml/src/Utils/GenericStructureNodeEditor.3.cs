/*
 * Provides a property-grid drop-down editor that lists structure nodes in a ListBox and returns
 * the chosen node or nodes. EditValue finds the enclosing UpdateVersionNode and asks the subclass
 * for candidates through GetAllStructureNodes. It may sort them, then wraps each in
 * DifferentTypeWrapper so the list shows the property named by DisplayMember. It preselects
 * entries matching the current value and shows the drop-down. Both preselection and the result
 * pass through TransformSelectedItemToReturnValue, so an override changes what is compared and
 * what is returned together. In multi-select mode a new instance of the property's type is filled
 * through a reflected Add method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public abstract partial class GenericStructureNodeEditor<T> : UITypeEditor where T : StructureNode
    {
        [NotNull]
        protected virtual string DisplayMember
        {
            get { return "Name"; }
        }

        protected virtual bool ShowSorted
        {
            get { return true; }
        }

        protected virtual SelectionMode SelectionMode
        {
            get { return SelectionMode.One; }
        }

        [CanBeNull]
        protected virtual IComparer<T> Comparer
        {
            get { return null; }
        }

        public override bool IsDropDownResizable
        {
            get { return true; }
        }

        public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        [CanBeNull]
        public override object EditValue([NotNull] ITypeDescriptorContext context, [NotNull] IServiceProvider provider, [CanBeNull] object value)
        {

            // The cast throws if the edited object is not a StructureNode.
            StructureNode editingNode = (StructureNode) context.Instance;
            UpdateVersionNode versionNode = editingNode.GetTopMost<UpdateVersionNode>();
            // Without an enclosing version node there is nothing to list, so the value is returned
            // unchanged.
            if (versionNode == null)
            {
                return value;
            }

            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
            if (editorService == null)
            {
                return value;
            }

            ListBox listBox = new ListBox();
            listBox.Name = "lstItems";
            listBox.SelectionMode = SelectionMode;
            listBox.BorderStyle = BorderStyle.None;
            // The list binds to the wrapper's DisplayString and Node rather than to the node
            // itself, and the wrapper reads DisplayMember by reflection.
            if (!string.IsNullOrEmpty(DisplayMember))
            {
                listBox.DisplayMember = "DisplayString";
                listBox.ValueMember = "Node";
            }
            // Double-clicking closes the drop-down, which lets DropDownControl return with the
            // current selection.
            listBox.DoubleClick += delegate { editorService.CloseDropDown(); };

            List<T> structureNodes = GetAllStructureNodes(value, editingNode, versionNode);
            // A custom Comparer orders the list before it is added. Otherwise the list box sorts
            // by displayed text, and Sorted is set before any item is added.
            if (ShowSorted)
            {
                if (Comparer != null)
                {
                    structureNodes.Sort(Comparer);
                }
                else
                {
                    listBox.Sorted = true;
                }
            }

            foreach (DifferentTypeWrapper wrapped in WrapList(structureNodes))
            {
                listBox.Items.Add(wrapped);
            }

            // A string is itself IEnumerable of chars, so it is excluded here and matched as one
            // value.
            IEnumerable enumerable = (value is string) ? null : value as IEnumerable;
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                DifferentTypeWrapper wrapp = (DifferentTypeWrapper) listBox.Items[i];
                object returnV = TransformSelectedItemToReturnValue(wrapp.Node);

                // Single value: select the first item whose transformed value equals it and stop.
                if (enumerable == null)
                {
                    if (!Equals(returnV, value))
                    {
                        continue;
                    }
                    listBox.SetSelected(i, true);

                    break;
                }

                // Collection value: select every item equal to any element. In single-selection
                // mode the loop stops at the first item that got selected.
                foreach (object current in enumerable)
                {
                    if (Equals(returnV, current))
                    {
                        listBox.SetSelected(i, true);
                    }
                }

                if (SelectionMode == SelectionMode.One && listBox.SelectedIndices.Count > 0)
                {
                    break;
                }
            }
            // Blocks until the drop-down is closed.
            editorService.DropDownControl(listBox);

            if (SelectionMode == SelectionMode.One)
            {
                T selectedNode = default(T);
                if (listBox.SelectedItem != null)
                {
                    selectedNode = ((DifferentTypeWrapper) listBox.SelectedItem).Node;
                }

                // With nothing selected the original value is kept rather than replaced by null.
                if ((object) null == selectedNode)
                {
                    return value;
                }
                return TransformSelectedItemToReturnValue(selectedNode);
            }
            else
            {
                // Builds a fresh collection of the property's own type, which needs a public
                // parameterless constructor. An empty selection yields an empty collection.
                IEnumerable result = (IEnumerable)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);

                MethodInfo add = GetAddMethod(result);
                foreach (DifferentTypeWrapper wrapper in listBox.SelectedItems)
                {
                    add.Invoke(result, new[] {TransformSelectedItemToReturnValue(wrapper.Node)});
                }
                return result;
            }
        }

        /// <summary>
        /// Looks first for a public instance Add on IList types, then for the Add of an implemented
        /// ICollection&lt;&gt; on generic types, and throws if neither is found.
        /// </summary>
        [NotNull]
        private static MethodInfo GetAddMethod([NotNull] IEnumerable enumerable)
        {
            Type type = enumerable.GetType();
            MethodInfo add = null;
            if (enumerable is IList)
            {
                add = type.GetMethod("Add", BindingFlags.Public | BindingFlags.Instance);
            }
            if (null == add && type.IsGenericType)
            {
                foreach (Type interf in type.GetInterfaces())
                {
                    if (interf.IsGenericType && interf.GetGenericTypeDefinition() == typeof(ICollection<>))
                    {
                        // Invoking the interface method reaches the instance's implementation even
                        // when it is implemented explicitly.
                        add = interf.GetMethod("Add");
                        break;
                    }
                }
            }
            if (null == add)
            {
                throw new InvalidOperationException("Can't find a Add method for type " + type);
            }
            return add;
        }

        /// <summary>
        /// Returns the node itself by default. Subclasses may return another value, such as the
        /// node's name.
        /// </summary>
        [NotNull]
        protected virtual object TransformSelectedItemToReturnValue([NotNull] T selectedNode)
        {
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
            /// <summary>
            /// The cache maps a runtime node type to its display property. Being static in a nested
            /// type of a generic class, it is shared per closed type T.
            /// </summary>
            static DifferentTypeWrapper()
            {
                displayMemberInfo = new Dictionary<Type, PropertyInfo>();
            }

            /// <summary>
            /// Throws ArgumentException when the node's runtime type has no public instance
            /// property named displayMember.
            /// </summary>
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

                propertyInfo = GetPropertyInfo(displayMember);
                if (null == propertyInfo)
                {
                    throw new ArgumentException("The structureNode doesn't contain a public available property called " + displayMember, "displayMember");
                }
            }

            [CanBeNull, UsedImplicitly, Obfuscation(Exclude = true)]
            public string DisplayString
            {
                // Yields null when the property value is null or not a string.
                get { return propertyInfo.GetValue(Node, null) as string; }
            }

            [CanBeNull]
            private PropertyInfo GetPropertyInfo([NotNull] string displayMember)
            {
                Type nodeType = Node.GetType();

                PropertyInfo property;
                if (!displayMemberInfo.TryGetValue(nodeType, out property))
                {
                    // A missing property is cached as null as well.
                    property = nodeType.GetProperty(displayMember, BindingFlags.Public | BindingFlags.Instance);
                    // Add cannot meet a duplicate key here, because TryGetValue has just found
                    // none for this type.
                    displayMemberInfo.Add(nodeType, property);
                }
                else if (null == property || property.Name != displayMember)
                {
                    // The cached entry may have been made for another display member of this type.
                    property = nodeType.GetProperty(displayMember, BindingFlags.Public | BindingFlags.Instance);
                }
                // A property found in the else branch is returned but not written back to the
                // cache.
                return property;
            }
        }
    }
}
