/*
 * Edits either one object (SelectedObject) or a collection (SelectedCollection) as a tree of
 * nodes, with a property grid showing whatever nodes are selected. On Load, AnalyzeSelected wraps
 * a single object in a one-element array, or reads a generic collection's single type argument and
 * looks up its Add and Remove methods by reflection. LoadCollection then rebuilds the tree from
 * the items that pass itemFilter. Selection changes push the selected objects into the grid and
 * rebuild the context menu, and grid edits refresh the node labels. Add and Remove go through the
 * reflected methods, and observable collections reload the tree through their CollectionChanged
 * event. One of the two Selected properties must be set before the dialog loads, or
 * AnalyzeSelected throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

using JetBrains.Annotations;

using log4net;

using IWithParent = Autodesk.Map.IM.Update.Xml.IWithParent;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>Dialog for selecting collection items.</summary>
    public partial class ItemEditorDialog : Form, INodeFilterProvider
    {
        #region Private constants

        /// <summary>logger</summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Private fields

        /// <summary>Filter used to select only valid items.</summary>
        private readonly Func<object, bool> itemFilter;

        /// <summary>Collection item type.</summary>
        private Type newItemType;

        /// <summary>Property to use to retrieve a "default" textual representation for a node.</summary>
        private PropertyInfo defaultProperty;

        /// <summary>Methodinfo of Add method of the collection class.</summary>
        private MethodInfo addMethodInfo;

        /// <summary>Methodinfo of the Remove method of the collection class.</summary>
        private MethodInfo removeMethodInfo;
        /// <summary>
        /// Tracks multi-selection on treeData. It is created in the constructor, and its
        /// SelectionChanged event drives the property grid and the context menu.
        /// </summary>
        private readonly TreeViewMultiSelect treeViewMultiSelect;
        /// <summary>
        /// When true, AddItem asks custom tree nodes to build their child nodes.
        /// </summary>
        private bool showSubItems;
        private object selectedObject;
        private ICollection selectedCollection;
        /// <summary>
        /// Read on every idle cycle to collapse or show the tree panel.
        /// </summary>
        private bool showTeeView = true;

        #endregion

        /// <summary>
        /// AnalyzeSelected must run before LoadCollection: it sets defaultProperty, which
        /// GetTextForObject uses for node labels, and turns a single object into a collection.
        /// Application.Idle is a static event, so the handler is removed on Closed to keep the
        /// static event from holding the form.
        /// </summary>
        private void ItemEditorDialog_Load([NotNull] object sender, [NotNull] EventArgs e)
        {
            Application.Idle += new EventHandler(Application_Idle);

            Closed += (a, d) =>
            {
                Application.Idle -= Application_Idle;
            };

            AnalyzeSelected();

            LoadCollection();

            // Observable collections reload the tree themselves when they change; this
            // subscription is removed again in Dispose.
            if (SelectedCollection is INotifyCollectionChanged notifier)
            {
                notifier.CollectionChanged += ItemEditorDialog_CollectionChanged;
            }

            prgSelected.HidePropertyBag();
        }

        /// <summary>
        /// Runs on every idle cycle, so changes to DisableEdit or ShowTreeView after loading still
        /// reach the UI.
        /// </summary>
        private void Application_Idle([NotNull] object sender, [NotNull] EventArgs e)
        {
            if (DisableEdit)
            {
                prgSelected.Enabled = false;
                pnlControls.Visible = false;
            }
            else
            {
                // The &= means that once the button panel is hidden, it stays hidden. When a
                // single SelectedObject is being edited, the panel is hidden on the first idle
                // cycle.
                pnlControls.Visible &= SelectedObject == null;
            }

            // With the tree panel collapsed, the checkbox is hidden too, because it could
            // otherwise collapse the only visible panel.
            splitContainer1.Panel1Collapsed = !ShowTreeView;
            chkShowProperties.Visible = ShowTreeView;
        }

        /// <summary>The collection changed, which doesn't impact the nodes, but the nodes count.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="sender"/> is <see langword="null" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="e"/> is <see langword="null" />.
        /// </exception>
        private void ItemEditorDialog_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // Rebuilds the whole tree. Errors are shown to the user instead of being thrown back
            // into the collection's notifier.
            try
            {
                LoadCollection();
            }
            catch (System.Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>Handles selecting a node with a right mouse click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void treeData_MouseDown([NotNull] object sender, [NotNull] MouseEventArgs e)
        {
            // Works for any mouse button, so the node under the cursor is selected before the
            // context menu opens.
            TreeViewHitTestInfo info = treeData.HitTest(e.X, e.Y);

            if (info.Node != null)
            {
                // Clicking a node that is already part of a multi-selection keeps that selection,
                // so the menu acts on the whole selection.
                if (!treeViewMultiSelect.SelectedNodes.Contains(info.Node))
                {
                    treeData.SelectedNode = info.Node;
                }
            }
            else
            {
                // Clicking empty space clears the selection, which also empties the grid through
                // SelectionChanged.
                treeViewMultiSelect.Clear();
            }
        }

        /// <summary>Outputs stacktrace and logs</summary>
        /// <param name="exception">The exception.</param>
        private void ShowException([NotNull] System.Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // The reflected Add and Remove calls wrap their errors in TargetInvocationException,
            // so the inner exception is shown instead.
            if (exception is TargetInvocationException)
            {
                ShowException(exception.InnerException);

                return;
            }

            // Validation errors appear as a warning without details. Any other error appears as an
            // error with the full exception text.
            if (exception is ValidationException)
            {
                TaskDialog.Show(this, exception.Message, Properties.Resources.ApplicationTitleTopobaseStructureEditor + " - " + Properties.Resources.DialogTitleSuffixLoadCollection, TaskDialogButtons.Ok, TaskDialogIcons.Warning, null, false);
            }
            else
            {
                TaskDialog.Show(this, exception.Message, Properties.Resources.ApplicationTitleTopobaseStructureEditor + " - " + Properties.Resources.DialogTitleSuffixLoadCollection, TaskDialogButtons.Ok, TaskDialogIcons.Error, exception.ToString(), false);
            }
        }

        /// <summary>
        /// Passed to FillMenu as its error callback. Returning true marks the exception as handled
        /// after a warning titled with the menu item's caption; false leaves it to the caller. The
        /// sender is cast to MenuItemAttribute.
        /// </summary>
        private bool HandleTreeContextMenuException([NotNull] object sender, [NotNull] System.Exception ex)
        {
            if (ex is ValidationException)
            {
                MenuItemAttribute item = (MenuItemAttribute)sender;
                MainForm.ShowMessage(this, item.Caption, null, TaskDialogButtons.Ok, TaskDialogIcons.Warning, ex.Message);

                return true;
            }

            return false;
        }

        private void TreeViewMultiSelect_SelectionChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            try
            {
                // Toolbar and help are hidden first, and each is shown again only if some selected
                // object's properties carry the matching attribute.
                prgSelected.ToolbarVisible = prgSelected.HelpVisible = false;

                bool hasCategoryAttribute = false;
                bool hasDescriptionAttribute = false;
                List<object> listObjects = new List<object>();
                foreach (TreeNode treeNode in treeViewMultiSelect.SelectedNodes)
                {
                    // Custom nodes carry their model object in Object, plain nodes in Tag.
                    object selectedObject = treeNode is CustomTreeNode customTreeNode ? customTreeNode.Object : treeNode.Tag;

                    // if it's an children enumeration, show the parent object instead
                    if ((selectedObject is IEnumerable) && (selectedObject is IWithParent parentCatcher))
                    {
                        // A node that stands for a child enumeration shows its owning object in
                        // the grid.
                        selectedObject = parentCatcher.Parent;
                    }

                    if (selectedObject != null)
                    {
                        listObjects.Add(selectedObject);

                        // check if runtime type provides data for a category or description panel
                        PropertyInfo[] info = selectedObject.GetType().GetProperties();
                        // Scans the runtime type's public properties and stops early once both a
                        // Category and a Description attribute have been found.
                        foreach (PropertyInfo propertyInfo in info)
                        {
                            if (!hasCategoryAttribute && propertyInfo.IsDefinedCached(typeof(CategoryAttribute), true))
                            {
                                hasCategoryAttribute = true;
                            }

                            if (!hasDescriptionAttribute && propertyInfo.IsDefinedCached(typeof(DescriptionAttribute), true))
                            {
                                hasDescriptionAttribute = true;
                            }

                            if (hasCategoryAttribute && hasDescriptionAttribute)
                            {
                                break;
                            }
                        }
                    }
                }

                // Menu items get the node and this dialog only when exactly one node is selected
                // and editing is allowed; otherwise they get an empty parameter array.
                object[] parameter = DisableEdit || (treeViewMultiSelect.SelectedNodes.Count != 1)
                                         ? new object[0]
                                         : new object[] { treeViewMultiSelect.SelectedNodes[0], this };
                MenuItemAttribute.FillMenu<MenuItemAttribute>(cmnuTree, new Func<object, System.Exception, bool>(HandleTreeContextMenuException), parameter);
                prgSelected.ToolbarVisible = hasCategoryAttribute;
                prgSelected.HelpVisible = hasDescriptionAttribute;

                // All selected objects go to the grid together, so a multi-selection shows only
                // the properties they share.
                SetItemsToPropertyGrid(listObjects);
            }
            catch (System.Exception oex)
            {
                ShowException(oex);
            }
        }

        private void btnAdd_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            try
            {
                // all disabled components shouldn't do anything, check this
                if (newItemType == null)
                {
                    // newItemType stays null for a single SelectedObject and for collections that
                    // are not generic with one type argument, so the buttons do nothing then.
                    return;
                }

                if (SelectedCollection != null)
                {
                    // The true argument also accepts a non-public parameterless constructor.
                    var newItem = Activator.CreateInstance(newItemType, true);
                    if (newItem is XmlUpdateNode)
                    {
                        // hack: Initialize the Parameter with a new Guid to assure that no
                        // duplicate Guids exist 
                        ((XmlUpdateNode)newItem).InitWithValidatingValues();
                    }

                    // addMethodInfo is either Add(T) or Add(object), as found by AnalyzeSelected.
                    addMethodInfo.Invoke(SelectedCollection, new[] { newItem });
                    // An observable collection has already reloaded the tree through
                    // ItemEditorDialog_CollectionChanged; any other collection is reloaded here so
                    // the new item appears either way.
                    if (!(SelectedCollection is INotifyCollectionChanged))
                    {
                        LoadCollection();
                    }

                    // Looks for the new item among root nodes only, comparing Tag by reference; if
                    // no node matches, the selection stays as it was.
                    foreach (TreeNode node in treeData.Nodes)
                    {
                        if (node.Tag == newItem)
                        {
                            treeData.SelectedNode = node;

                            break;
                        }
                    }
                }
            }
            catch (System.Exception ox)
            {
                ShowException(ox);
            }
        }

        private void btnRemove_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            try
            {
                // all disabled components shouldn't do anything, check this
                if (newItemType == null)
                {
                    return;
                }

                if (SelectedCollection != null)
                {
                    // Walks the selection from last to first, so if removing a node drops it from
                    // SelectedNodes the remaining indices stay valid.
                    for (int i = treeViewMultiSelect.SelectedNodes.Count - 1; i >= 0; i--)
                    {
                        TreeNode removedNode = treeViewMultiSelect.SelectedNodes[i];
                        if (removedNode.Parent != null)
                        {
                            // Only top-level items belong to the collection. Items already removed
                            // earlier in this loop stay removed when this throws.
                            throw new InvalidOperationException("Only root nodes can be deleted");
                        }

                        object removedObject = removedNode is CustomTreeNode customTreeNode ? customTreeNode.Object : removedNode.Tag;

                        // The item is removed from the collection before its node is removed from
                        // the tree.
                        removeMethodInfo.Invoke(SelectedCollection, new[] { removedObject });
                        removedNode.Remove();
                    }

                    // Selects the first remaining root, so the grid keeps showing an item.
                    if (treeData.Nodes.Count > 0)
                    {
                        treeData.SelectedNode = treeData.Nodes[0];
                    }
                }
            }
            catch (System.Exception ox)
            {
                ShowException(ox);
            }
        }

        private void btnOK_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // The button's DialogResult is OK, set in the designer, so closing here returns OK to
            // ShowDialog callers.
            Close();
        }

        private void prgSelected_PropertyValueChanged([NotNull] object sender, [NotNull] PropertyValueChangedEventArgs e)
        {
            try
            {
                // refresh node selection
                foreach (TreeNode selectedNode in treeViewMultiSelect.SelectedNodes)
                {
                    if (selectedNode != null)
                    {
                        // Resets the italic font that an earlier empty label may have set.
                        if (selectedNode.NodeFont != null)
                        {
                            selectedNode.NodeFont = new Font(selectedNode.NodeFont, FontStyle.Regular);
                        }

                        // Custom tree nodes carry their model object in Object; plain nodes carry
                        // it in Tag.
                        string text = GetTextForObject(selectedNode is CustomTreeNode customTreeNode ? customTreeNode.Object : selectedNode.Tag);
                        if (selectedNode.Text != text)
                        {
                            selectedNode.Text = text;

                            // An empty or null label is shown as an italic "null", the same as in
                            // AddItem.
                            if (string.IsNullOrEmpty(text))
                            {
                                selectedNode.NodeFont = new Font(selectedNode.TreeView.Font, FontStyle.Italic);
                                selectedNode.Text = "null";
                            }
                        }
                    }
                }
            }
            catch (System.Exception ox)
            {
                ShowException(ox);
            }
        }

        private void chkShowProperties_CheckedChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Collapses the property grid panel when the box is unchecked.
            splitContainer1.Panel2Collapsed = !chkShowProperties.Checked;
        }

        private void ItemEditorDialog_FormClosed([NotNull] object sender, [NotNull] FormClosedEventArgs e)
        {
            // Saves the checkbox state as the user setting "ItemEditor_ShowProperties".
            new StandaloneSettingManager<User>().Set("ItemEditor_ShowProperties", chkShowProperties.Checked);
        }

        #region Private methods

        /// <summary>Cleans the nodes.</summary>
        /// <param name="nodes">The nodes.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="nodes"/> is <see langword="null" />.
        /// </exception>
        private void CleanTreeNodes([NotNull] TreeNodeCollection nodes)
        {
            // Works depth-first, children before parents. It undoes the PropertyChanged
            // subscriptions made in AddItem, so discarded nodes no longer react to model changes,
            // then disposes disposable nodes and empties the collection.
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            foreach (TreeNode childNode in nodes)
            {
                this.CleanTreeNodes(childNode.Nodes);
                if (childNode.Tag is INotifyPropertyChanged nodeTag)
                {
                    nodeTag.PropertyChanged -= ItemEditorDialog_PropertyChanged;
                }

                if (childNode is IDisposable childNodeDisposer)
                {
                    childNodeDisposer.Dispose();
                }
            }

            nodes.Clear();
        }

        /// <summary>Analyzes the selected object if any.</summary>
        private void AnalyzeSelected()
        {
            // in case we have already a selected object create
            // a dummy collection
            if (SelectedObject != null)
            {
                // The default property comes from DefaultPropertyAttribute on the object's runtime
                // type and is used for node labels.
                if (SelectedObject.GetType().IsDefinedCached(typeof(DefaultPropertyAttribute), true))
                {
                    DefaultPropertyAttribute[] defaultPropertyAttributes = (DefaultPropertyAttribute[])SelectedObject.GetType().GetCustomAttributes(typeof(DefaultPropertyAttribute), true);
                    this.defaultProperty = SelectedObject.GetType().GetProperty(defaultPropertyAttributes[0].Name);
                }

                // Wrapping the object lets LoadCollection handle both cases the same way.
                // newItemType stays null, so Add and Remove stay inert.
                this.SelectedCollection = new[] { SelectedObject };
            }
            else if (this.SelectedCollection != null)
            {
                // get selected type
                Type type = SelectedCollection.GetType();
                // Non-generic collections leave Add disabled and return early, so newItemType
                // stays null.
                btnAdd.Enabled = type.IsGenericType;

                if (type.IsGenericType)
                {
                    Type[] types = type.GetGenericArguments();

                    // as only collections with one argument are available
                    // try to add this dynamic method with the argument type
                    btnAdd.Enabled = types.Length == 1;

                    if (!btnAdd.Enabled)
                    {
                        return;
                    }

                    this.newItemType = types[0];
                }
                else
                {
                    return;
                }

                // A public parameterless constructor is needed before Add and Remove are enabled.
                if (this.newItemType.GetConstructor(Type.EmptyTypes) != null)
                {
                    // add method with type parameter or simple object
                    addMethodInfo = type.GetMethod("Add", new[] { newItemType });
                    if (addMethodInfo == null)
                    {
                        addMethodInfo = type.GetMethod("Add", new Type[] { typeof(object) });
                    }

                    btnAdd.Enabled = (this.addMethodInfo != null);

                    // remove method with type parameter or simple object
                    removeMethodInfo = type.GetMethod("Remove", new[] { newItemType });
                    if (removeMethodInfo == null)
                    {
                        removeMethodInfo = type.GetMethod("Remove", new Type[] { typeof(object) });
                    }

                    // Remove is enabled only if a Remove(T) or Remove(object) method exists.
                    btnRemove.Enabled = (this.removeMethodInfo != null);
                }
                else
                {
                    // cannot create new item so disable add button
                    btnRemove.Enabled = btnAdd.Enabled = false;
                }

                // Without a DefaultPropertyAttribute on the item type, defaultProperty stays null
                // and labels come from Name or ToString.
                if (!this.newItemType.IsDefinedCached(typeof(DefaultPropertyAttribute), true))
                {
                    return;
                }

                DefaultPropertyAttribute[] defaultPropertyAttributes = (DefaultPropertyAttribute[])this.newItemType.GetCustomAttributes(typeof(DefaultPropertyAttribute), true);
                // GetProperty returns null when the attribute's name matches no public property;
                // GetTextForObject copes with a null defaultProperty.
                this.defaultProperty = this.newItemType.GetProperty(defaultPropertyAttributes[0].Name);
            }
            else
            {
                // All ui components are actived by default, which means that
                // you have to select the object (or collection) first to use the 
                // ui correctly
                throw new InvalidOperationException("selected object not defined");
            }
        }

        /// <summary>Fills the tree view.</summary>
        private void LoadCollection()
        {
            // A CollectionChanged event may still arrive after the tree is disposed.
            if (treeData.IsDisposed)
            {
                return;
            }

            // The grid is cleared before the nodes that hold its objects are cleaned up.
            SetItemsToPropertyGrid(null);

            // The previously selected item is remembered by reference and selected again if it is
            // still in the collection.
            object previousSelectedObject = (treeData.SelectedNode != null) ? treeData.SelectedNode.Tag : null;

            CleanTreeNodes(treeData.Nodes);

            try
            {
                // BeginUpdate is inside the try, so the early return for a null collection still
                // reaches EndUpdate in the finally block.
                treeData.BeginUpdate();

                if (SelectedCollection == null)
                {
                    return;
                }

                foreach (object o in SelectedCollection)
                {
                    // Items rejected by itemFilter get no node.
                    if (itemFilter.Invoke(o))
                    {
                        TreeNode newNode = AddItem(treeData.Nodes, o);
                        if ((previousSelectedObject != null) && (previousSelectedObject == o))
                        {
                            treeData.SelectedNode = newNode;
                        }
                    }
                }
            }
            finally
            {
                // A single root node is expanded automatically.
                if (treeData.Nodes.Count == 1)
                {
                    treeData.Nodes[0].Expand();
                }

                treeData.EndUpdate();
            }
        }

        /// <summary>
        /// Detaches the refresh handlers before the grid's objects are replaced and attaches them
        /// again afterwards. Passing null clears the grid.
        /// </summary>
        private void SetItemsToPropertyGrid([CanBeNull] List<object> items)
        {
            prgSelected.DeregisterUpdateEventHandlers( SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);

            if (items == null)
            {
                prgSelected.SelectedObjects = null;
            }
            else
            {
                prgSelected.SelectedObjects = items.ToArray();
            }

            prgSelected.RegisterUpdateEventHandlers( SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
        }

        /// <summary>Handles property changed events from the property grid.</summary>
        private void SelectedObjectPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs args)
        {
            // Redraws the grid so it shows changes made to the selected objects outside the grid.
            prgSelected.Refresh();
        }

        /// <summary>Handles collection updated events from the property grid.</summary>
        private void SelectedObjectCollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs args)
        {
            prgSelected.Refresh();
        }

        /// <summary>Adds the item.</summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="o">The object.</param>
        /// <returns>The added node.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="nodes"/> is <see langword="null" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="o"/> is <see langword="null" />.
        /// </exception>
        [NotNull]
        private TreeNode AddItem([NotNull] TreeNodeCollection nodes, [NotNull] object o)
        {
            // Appends the node, because the insert index equals the current node count.
            return AddItem(nodes, o, nodes.Count);
        }

        /// <summary>Adds the item.</summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="o">The object.</param>
        /// <param name="index">The index.</param>
        /// <returns>The added node.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="nodes"/> is <see langword="null" />.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="o"/> is <see langword="null" />.
        /// </exception>
        [NotNull]
        private TreeNode AddItem([NotNull] TreeNodeCollection nodes, [NotNull] object o, int index)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            TreeNode node;

            // The factory returns a specialised node, or null; on null a plain node is built with
            // its label from GetTextForObject.
            CustomTreeNode customNode = CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(o, itemFilter);
            if (customNode == null)
            {
                node = new TreeNode();
                string text = GetTextForObject(o);

                node.Text = text;
                if (string.IsNullOrEmpty(text))
                {
                    node.NodeFont = new Font(treeData.Font, FontStyle.Italic);
                    node.Text = "null";
                }

                node.Tag = o;

                // Lets renames made elsewhere update the label. The subscription is removed in
                // CleanTreeNodes.
                if (o is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)o).PropertyChanged += ItemEditorDialog_PropertyChanged;
                }
            }
            else
            {
                node = customNode;
                // Child nodes of custom nodes are built only when ShowSubItems is true.
                if (ShowSubItems)
                {
                    customNode.RefreshChildren();
                }
            }

            nodes.Insert(index, node);

            return node;
        }

        /// <summary>Refreshes the name in the treeview when a selected object has been
        ///   changed via the property grid.</summary>
        private void ItemEditorDialog_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Searches the whole tree for the node whose Tag is the sender, by reference, and
            // relabels it.
            TreeNode node = GetNode(treeData.Nodes, sender);
            if ((node != null) && (node.Tag != null))
            {
                node.Text = GetTextForObject(node.Tag);
            }
        }

        /// <summary>Gets the node in a given collection using an depth-first approach.</summary>
        /// <param name="nodes">The nodes of a given tree or subtree.</param>
        /// <param name="item">The item to search for.</param>
        /// <returns>The corresponding tree node.</returns>
        [CanBeNull]
        private TreeNode GetNode([NotNull] TreeNodeCollection nodes, [NotNull] object item)
        {
            // Pre-order search that returns the first node whose Tag is the item by reference, or
            // null if none matches.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == item)
                {
                    return node;
                }

                TreeNode tmp = GetNode(node.Nodes, item);
                if (tmp != null)
                {
                    return tmp;
                }
            }

            return null;
        }

        /// <summary>Gets the text for a given object. If there is a Name property,
        ///   use this property for display in the treeview.</summary>
        /// <param name="o">The object.</param>
        /// <returns>The text for the node label.</returns>
        [CanBeNull]
        private string GetTextForObject([CanBeNull] object o)
        {
            // The Name property wins over the default property, and ToString is the last resort.
            // For example, a default property valued 5 with Name "Pipe" gives "Pipe"; a null Name
            // gives "5"; with both null, ToString() is used. A null object gives null.
            string text = null;

            if (o != null)
            {
                if (this.defaultProperty != null)
                {
                    object tmp = this.defaultProperty.GetValue(o, null);
                    if (tmp != null)
                    {
                        text = tmp.ToString();
                    }
                }

                PropertyInfo propertyInfo = o.GetType().GetProperty("Name");
                if (propertyInfo != null)
                {
                    object tmp = propertyInfo.GetValue(o, null);
                    if (tmp != null)
                    {
                        text = tmp.ToString();
                    }
                }
            }

            if (string.IsNullOrEmpty(text))
            {
                text = (o != null) ? o.ToString() : null;
            }

            return text;
        }

        #endregion

        /// <summary>Creates a new instance of <see cref="ItemEditorDialog"/></summary>
        /// <param name="itemFilter">A filter used to select only valid items.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="itemFilter"/> is <see langword="null" />.
        /// </exception>
        public ItemEditorDialog([NotNull] Func<object, bool> itemFilter)
        {
            // The filter is required because LoadCollection, AddItem and the custom node factory
            // all call it.
            if (itemFilter == null)
            {
                throw new ArgumentNullException("itemFilter");
            }

            this.itemFilter = itemFilter;

            // The designer controls must exist before treeData is wrapped in TreeViewMultiSelect.
            InitializeComponent();

            treeViewMultiSelect = new TreeViewMultiSelect(treeData);
            treeViewMultiSelect.SelectionChanged += TreeViewMultiSelect_SelectionChanged;

            Icon = Icons.GetWindowIcon(IconNames.ApplicationImportToplogy);

            this.prgSelected.AttachService(Properties.Resources.ApplicationTitleTopobaseStructureEditor);
        }

        /// <summary>Performs a Dispose.</summary>
        /// <param name="disposing"><c>true</c> if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Undoes the CollectionChanged subscription made in Load, clears the grid's handlers
            // and objects, and cleans and disposes the tree nodes.
            if (disposing && (components != null))
            {
                if (SelectedCollection is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)SelectedCollection).CollectionChanged -= ItemEditorDialog_CollectionChanged;
                }

                this.SetItemsToPropertyGrid(null);
                this.CleanTreeNodes(this.treeData.Nodes);
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Read on every idle cycle and every selection change. When true, it disables the grid,
        /// hides the buttons and passes no parameters to menu items.
        /// </summary>
        public bool DisableEdit { get; set; }

        /// <summary>
        /// Must be set before loading, because AddItem reads it when nodes are created. The setter
        /// also shows or hides root lines and plus/minus signs.
        /// </summary>
        public bool ShowSubItems
        {
            get => showSubItems;
            set
            {
                showSubItems = value;
                treeData.ShowRootLines = treeData.ShowPlusMinus = value;
            }
        }

        [CanBeNull]
        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                if (value == null)
                {
                    logger.DebugFormat($"Setting a null value for property \"{MethodBase.GetCurrentMethod()}\" which is probably not wanted.");
                }

                selectedObject = value;
                // Sets the backing field rather than ShowSubItems, so sub-items are built while
                // the tree's root lines and plus/minus settings are left as they are.
                showSubItems = true;
            }
        }

        [CanBeNull]
        public ICollection SelectedCollection
        {
            get => selectedCollection;
            set
            {
                if (value == null)
                {
                    logger.DebugFormat($"Setting a null value for property \"{MethodBase.GetCurrentMethod()}\" which is probably not wanted.");
                }

                selectedCollection = value;
            }
        }

        /// <summary>
        /// When false, Application_Idle collapses the tree panel and hides the show-properties
        /// checkbox.
        /// </summary>
        public bool ShowTreeView
        {
            get => showTeeView;
            set => showTeeView = value;
        }

        /// <summary>
        /// Passes straight through to the tree view's image list.
        /// </summary>
        [CanBeNull]
        public ImageList ImageList
        {
            get => this.treeData.ImageList;
            set => this.treeData.ImageList = value;
        }

        /// <summary>
        /// Exposes the same filter that is given to CustomTreeNodeFactory and applied in
        /// LoadCollection.
        /// </summary>
        Func<object, bool> INodeFilterProvider.NodeFilter => itemFilter;
    }
}
