using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Abstract <see cref="UITypeEditor"/> a structure node type <typeparamref name="T"/>.<br/>
    /// By default, this class provides an editor that returns 0..n objects of the type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of structure node that will be edited.</typeparam>
    public abstract partial class GenericStructureNodeEditor<T> : UITypeEditor where T : StructureNode
    {
        /// <summary>
        /// Wraps a <see cref="StructureNode"/> and provides a <see cref="Node"/> readonly property and a <see cref="DisplayString"/> public property.<br/>
        /// The <see cref="DisplayString"/> property will be used to give a string representation of the structureNode property given in the constructor.
        /// </summary>
        [DebuggerDisplay("Wraps {DisplayString}")]
        private partial class DifferentTypeWrapper
        {
            private static Dictionary<Type, PropertyInfo> displayMemberInfo;

            private PropertyInfo propertyInfo;

            /// <summary>
            /// Gets the wrapped node.
            /// </summary>
            [NotNull]
            public T Node { get; private set; }

            static DifferentTypeWrapper()
            {
                // The cache is shared across every wrapper of the same closed generic type and is
                // keyed by runtime node type. It has no locking, so it assumes UI-thread access.
                displayMemberInfo = new Dictionary<Type, PropertyInfo>();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="DifferentTypeWrapper"/> class.
            /// </summary>
            /// <param name="structureNode">The structure node to be wrapped. Since it can be any subclass of <see cref="StructureNode">StructureNode</see>, this parameter is of type <see cref="Object"/>. Must not be <c>null</c>.</param>
            /// <param name="displayMember">The property to be used as a <see cref="DisplayString">string representation</see> of the structure node (e.g. Name).</param>
            /// <exception cref="ArgumentException"> structureNode doesn't contain a public available property called as the value of displayMember.</exception>
            /// <exception cref="ArgumentNullException"> structureNode or displayMember is <cref langword="null"/>.</exception>
            /// <exception cref="ArgumentException">The <paramref name="structureNode"/> doesn't contain the displayMember property.</exception>
            internal DifferentTypeWrapper([NotNull] T structureNode, [NotNull] string displayMember)
            {
                if (structureNode == null)
                {
                    throw new ArgumentNullException(nameof(structureNode));
                }

                if (displayMember == null)
                {
                    throw new ArgumentNullException(nameof(displayMember));
                }

                Node = structureNode;
                propertyInfo = GetPropertyInfo(displayMember);

                // A property that does not exist is cached as null, so later wrappers for that
                // type fail here as well.
                if (null == propertyInfo)
                {
                    throw new ArgumentException("The structureNode doesn't contain a public available property called " + displayMember, nameof(displayMember));
                }
            }

            /// <summary>
            /// Gets the string representation of the <see cref="Node">structure node</see>.<br/>
            /// This is being published to the PropertyGrid.SelectedObject property.
            /// </summary>
            [UsedImplicitly]
            [Obfuscation(Exclude = true)]
            public string DisplayString
            {
                // Returns null when the property is not a string; it does not convert the value.
                get { return propertyInfo.GetValue(Node, null) as string; }
            }

            [CanBeNull]
            private PropertyInfo GetPropertyInfo([NotNull] string displayMember)
            {
                Type type = Node.GetType();
                if (!displayMemberInfo.TryGetValue(type, out PropertyInfo pInfo) || pInfo == null || pInfo.Name != displayMember)
                {
                    pInfo = type.GetProperty(displayMember, BindingFlags.Public | BindingFlags.Instance);
                    // The cache key is only the type, so an entry for a different DisplayMember
                    // is looked up again and replaced.
                    displayMemberInfo[type] = pInfo;
                }

                return pInfo;
            }
        }

        /// <summary>
        /// Gets the member that will be displayed in the <see cref="T:System.Windows.Forms.ListBox"/>.<br/>
        /// Override in subclasses to provide a different value.<br/>
        /// Defaults to <b>Name</b>.  Must not be null.
        /// </summary>
        [NotNull]
        protected virtual string DisplayMember
        {
            get { return "Name"; }
        }

        /// <summary>
        /// Returns <c>true</c> if the <see cref="T:System.Windows.Forms.ListBox"/> should be sorted by its <see cref="DisplayMember"/>.<br/>
        /// Defaults to <c>true</c>.  See also <see cref="Comparer"/> to customize the sorting.
        /// </summary>
        protected virtual bool ShowSorted
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the selection mode of the <see cref="T:System.Windows.Forms.ListBox"/>.<br/>
        /// Defaults to <see cref="SelectionMode.One"/> meaning that only one item is allowed to be selected at the same time.
        /// </summary>
        protected virtual SelectionMode SelectionMode
        {
            get { return SelectionMode.One; }
        }

        /// <summary>
        /// Gets the comparer that will sort the <see cref="T:System.Windows.Forms.ListBox"/>.  <see cref="ShowSorted"/> must be set to <c>true</c>.<br/> 
        /// Defaults to <c>null</c> signaling the list box items are to be sorted using the default comparer.
        /// </summary>
        [CanBeNull]
        protected virtual IComparer<T> Comparer
        {
            get { return null; }
        }

        #region Overrides of UITypeEditor

        /// <inheritdoc/>
        public override bool IsDropDownResizable
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <inheritdoc/>
        [CanBeNull]
        public override object EditValue([NotNull] ITypeDescriptorContext context, [NotNull] IServiceProvider provider, [CanBeNull] object value)
        {
            // The edited node must be a StructureNode that is part of an UpdateVersionNode tree.
            // Otherwise the value comes back unchanged.
            StructureNode selectedNode = (StructureNode)context.Instance;
            UpdateVersionNode rootNode = selectedNode.GetTopMost<UpdateVersionNode>();
            if (rootNode == null)
            {
                return value;
            }

            var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
            {
                return value;
            }

            ListBox lst = new ListBox();
            lst.Name = "lstItems";

            lst.SelectionMode = SelectionMode;
            lst.BorderStyle = BorderStyle.None;

            if (!string.IsNullOrEmpty(DisplayMember))
            {
                // The list binds to the wrapper properties, and these names must match
                // DisplayString and Node on DifferentTypeWrapper.
                lst.DisplayMember = "DisplayString";
                lst.ValueMember = "Node";
            }

            lst.DoubleClick += (_, _) => editorService.CloseDropDown();

            // Retrieve all structure nodes that the user can select.
            var structureNodes = GetAllStructureNodes(value, selectedNode, rootNode);

            if (ShowSorted)
            {
                // A custom comparer sorts the nodes before they are wrapped. Otherwise the ListBox
                // sorts by display text, because it cannot use a comparer of T.
                if (Comparer != null)
                {
                    structureNodes.Sort(Comparer);
                }
                else
                {
                    lst.Sorted = true;
                }
            }

            // Wrap each instance in an instance of the DifferentTypeWrapper class.
            foreach (DifferentTypeWrapper wrapper in WrapList(structureNodes))
            {
                lst.Items.Add(wrapper);
            }

            // A string is enumerable, so it is excluded here to keep it compared as a single value
            // rather than as characters.
            IEnumerable enumerable = value as string == null ? value as IEnumerable : null;
            for (int i = 0; i < lst.Items.Count; i++)
            {
                DifferentTypeWrapper currentItem = (DifferentTypeWrapper)lst.Items[i];

                // Items are matched by the transformed value, since that is what the property
                // stores, not by the node itself.
                object returnValue = TransformSelectedItemToReturnValue(currentItem.Node);
                if (enumerable == null)
                {
                    if (!Equals(returnValue, value))
                    {
                        continue;
                    }

                    lst.SetSelected(i, true);
                    break;
                }

                foreach (object currentElement in enumerable)
                {
                    if (Equals(returnValue, currentElement))
                    {
                        lst.SetSelected(i, true);
                    }
                }

                // In single-selection mode the scan stops at the first match, so only one item is
                // ever preselected.
                if (SelectionMode == SelectionMode.One && lst.SelectedIndices.Count > 0)
                {
                    break;
                }
            }

            // This blocks until the drop-down closes, by double-click or by losing focus.
            editorService.DropDownControl(lst);

            if (SelectionMode == SelectionMode.One)
            {
                T selectedNode2 = null;
                if (lst.SelectedItem != null)
                {
                    selectedNode2 = ((DifferentTypeWrapper)lst.SelectedItem).Node;
                }

                // Closing with nothing selected keeps the old value rather than clearing it.
                if (selectedNode2 == null)
                {
                    return value;
                }

                return TransformSelectedItemToReturnValue(selectedNode2);
            }
            else
            {
                // The property type must be a creatable collection with a public parameterless
                // constructor. The result replaces the old value, so only the items selected now
                // are kept.
                var returnValue = (IEnumerable)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
                MethodInfo addMethod = GetAddMethod(returnValue);
                foreach (DifferentTypeWrapper wrapper in lst.SelectedItems)
                {
                    addMethod.Invoke(returnValue, new[] { TransformSelectedItemToReturnValue(wrapper.Node) });
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Retrieves the AddMethod from an <see cref="IEnumerable"/> implemented class.
        /// </summary>
        /// <param name="enumerable">The <see cref="IEnumerable"/> implemented class.</param>
        /// <returns>The Add method.</returns>
        /// <exception cref="InvalidOperationException">There is no Add method available.</exception>
        [NotNull]
        private static MethodInfo GetAddMethod([NotNull] IEnumerable enumerable)
        {
            Type type = enumerable.GetType();
            MethodInfo addMethod = null;
            // For IList the public Add method is tried first. Generic collections fall back to
            // ICollection<>.Add found through their interfaces.
            if (enumerable is IList)
            {
                addMethod = type.GetMethod("Add", BindingFlags.Public | BindingFlags.Instance);
            }

            if (null == addMethod && type.IsGenericType)
            {
                foreach (Type interfaceType in type.GetInterfaces())
                {
                    if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(ICollection<>))
                    {
                        addMethod = interfaceType.GetMethod("Add");
                        break;
                    }
                }
            }

            if (null == addMethod)
            {
                throw new InvalidOperationException("Can't find a Add method for type " + type);
            }

            return addMethod;
        }

        /// <summary>
        /// Gets all nodes the user can choose from for the edited value.
        /// </summary>
        [NotNull]
        protected abstract List<T> GetAllStructureNodes([CanBeNull] object editingValue, [CanBeNull] StructureNode editingNode, [CanBeNull] UpdateVersionNode versionNode);

        /// <summary>
        /// Converts an output from the node editor into the actually value that is returned by the underlying selection-list.
        /// </summary>
        /// <param name="selectedNode">The output from the node editor.</param>
        /// <returns>The structure node that is returned by the selection-list.</returns>
        /// <remarks>
        /// Usually, this method doesn't need to be overridden, however, in some cases, this <see cref="UITypeEditor"/> only provides
        /// a structure node that is not directly connected from the property.
        /// </remarks>
        [NotNull]
        protected virtual object TransformSelectedItemToReturnValue([NotNull] T selectedNode)
        {
            return selectedNode;
        }

        #endregion

        [NotNull]
        private List<DifferentTypeWrapper> WrapList([NotNull] List<T> structureNodes)
        {
            return structureNodes.ConvertAll(input => new DifferentTypeWrapper(input, DisplayMember));
        }
    }
}
