/*
 * Shows a collapsible panel holding a tree of topics and feature classes, from which the user adds
 * a class's features to the feature selection. InitializeTreeView builds the tree from the
 * document connection's topics and keeps only branches that lead to a class in the supplied set.
 * Each node's Tag holds either the FeatureClass or a TreeNodeTypes marker, and the right-click and
 * menu handlers branch on that Tag. The two load commands run GetFeaturesInBackground in a
 * continuous StatusForm and pass it a four-slot array: a cancel-disabling delegate, the classes,
 * optional fids, and a result slot the worker fills. FeatureSelectionController has to be set
 * before the tree is built or a command runs, because the document is read through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    using TreeView = System.Windows.Forms.TreeView;
    using TreeNode = System.Windows.Forms.TreeNode;
    using Label = System.Windows.Forms.Label;
    /// <summary>
    /// Implements IFeatureSelectionControl through ID, FeatureSelectionController,
    /// IsSelectionControlPresentable and Execute, and IThemeChange through Register, Unregister and
    /// OnThemeChanged; theme subscription is active only when the control was built with theme
    /// support.
    /// </summary>
    public class SelectFromFeatureClassControl : UserControl, IFeatureSelectionControl, AcMapThemeUtilMgd.IThemeChange
    {
        // TreeView related stuff
        private enum TreeNodeTypes
        {
            /// <summary>
            /// These markers go into TreeNode.Tag for nodes that are not selectable feature
            /// classes; a node whose Tag is a FeatureClass is the only kind that gets the form
            /// commands in the context menu.
            /// </summary>
            TopicRootTreeNode,
            TopicTreeNode,
            /// <summary>
            /// Marks a feature class outside allFeatureClasses that stays in the tree only because
            /// at least one descendant class is in it.
            /// </summary>
            UnusableFeatureClassTreeNode
        }

        #region Fields

        /// <summary>
        /// Backing field of FeatureSelectionController; the setter rejects null, but it is null
        /// until a caller assigns it, and AvailableLoadFeatureClasses is read from it by both load
        /// commands.
        /// </summary>
        private AbstractFeatureSelectionController selectionController;

        private string id;
        /// <summary>
        /// Copy of the collection given to InitializeTreeView, held as a HashSet so the Contains
        /// check made for every feature class node while building the tree is a hash lookup.
        /// </summary>
        private HashSet<FeatureClass> allFeatureClasses;
        /// <summary>
        /// Height captured at the end of the constructor; it stays 0 when the constructor returns
        /// early in design mode.
        /// </summary>
        private readonly int originalHeight;
        // Theme-related fields
        private bool _isThemeSupportable;

        private IContainer components;
        private ExpandablePanel.ExpandablePanel expandablePanelSelectFromFeatureClass;
        private Label lblFeatureSelection;
        private TreeView treeViewFeatureClasses;
        private ContextMenuStrip contextMenuFeatureClassesTreeView;
        private ToolStripMenuItem openFormToolStripMenuItem;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem getFeaturesFormToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        #endregion

        #region Constructors

        public SelectFromFeatureClassControl(bool isThemeSupportable)
        {
            // Must be set before InitializeComponent, which reads the flag to choose between the
            // plain and the themed tree view and to set the panel back color.
            _isThemeSupportable = isThemeSupportable;
            InitializeComponent();
            
            // The image list is attached right after the tree exists so the image indices given to
            // nodes later resolve against it.
            LoadImageList();
            
            // When DesignMode reports true, the panel images and the expand/collapse handlers are
            // not wired and originalHeight keeps its default of 0.
            if (DesignMode)
            {
                return;
            }
            
            InitializeExpandablePanel();
            originalHeight = Height;
        }

        ///<summary>
        /// This constructor is a 'mandatory-for-WinForms-design-experience' constructor,
        /// since it allows Visual Studio and other design tools to work properly with
        /// the IM AcMapThemedControls.
        /// Programmers are encouraged to use the theme-capable version of the constructor,
        /// in order to support Autodesk's unified look.
        ///</summary>
        public SelectFromFeatureClassControl() : this(false)
        {
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Collapses the panel and, for theme-capable instances, subscribes to theme changes;
        /// subscription waits until load, and Dispose undoes it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }

            // The panel starts collapsed; clicking the title label toggles it afterwards.
            expandablePanelSelectFromFeatureClass.Expanded = false;
            if (_isThemeSupportable)
            {
                Register();
            }
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Loads the expand/collapse glyphs before hooking the handlers that adjust docking and
        /// anchoring when the panel changes state.
        /// </summary>
        private void InitializeExpandablePanel()
        {
            LoadImages();
            expandablePanelSelectFromFeatureClass.AfterCollapse += ExpandablePanelSelectFromFeatureClass_AfterCollapse;
            expandablePanelSelectFromFeatureClass.AfterExpand += ExpandablePanelSelectFromFeatureClass_AfterExpand;
        }
        #endregion

        #region GUI Manipulation

        private void LoadImageList()
        {
            // The list variant follows the theme flag, while GetImageIndex looks indices up by
            // image name through the same provider, so node icons keep pointing at the matching
            // entries.
            treeViewFeatureClasses.ImageList = TiffImageListProvider.GetImageList(_isThemeSupportable);
        }

        private void LoadImages()
        {
            expandablePanelSelectFromFeatureClass.ExpandImage = TiffFactory.GetImage(TiffNames.BuiltIn_Expand_24, true, _isThemeSupportable);
            expandablePanelSelectFromFeatureClass.CollapseImage = TiffFactory.GetImage(TiffNames.BuiltIn_Collapse_24, true, _isThemeSupportable);
        }

        /// <summary>
        /// Runs on each theme change notification and reloads both the tree image list and the
        /// panel glyphs, since both depend on the theme flag passed to the image providers.
        /// </summary>
        private void RefreshTheme()
        {
            LoadImageList();
            LoadImages();
        }
        #endregion

        #region TreeView related methods

        /// <summary>
        /// Throws on null; an empty collection returns before anything is cleared, so the previous
        /// tree and allFeatureClasses are kept.
        /// </summary>
        public void InitializeTreeView(ICollection<FeatureClass> allFeatureClasses)
        {
            if (allFeatureClasses == null)
            {
                throw new ArgumentNullException("allFeatureClasses");
            }
            if (allFeatureClasses.Count == 0)
            {
                return;
            }

            treeViewFeatureClasses.Nodes.Clear();
            this.allFeatureClasses = new HashSet<FeatureClass>(allFeatureClasses);
            // The root and topic nodes have no feature class, so GetImageIndex(null) gives them
            // the query icon.
            TreeNode rootNode = new TreeNode(Properties.Resources.FSTreeViewRootNode, GetImageIndex(null), GetImageIndex(null));
            rootNode.Tag = TreeNodeTypes.TopicRootTreeNode;
            treeViewFeatureClasses.Nodes.Add(rootNode);

            // The topics are copied into a list so they can be sorted by caption,
            // case-insensitively in the current culture; a null entry makes the comparison throw.
            var topics = new List<Topic>(FeatureSelectionController.Document.Connection.Topics);
            topics.Sort((x, y) => {
                if (x == null || y == null)
                {
                    throw new ArgumentNullException();
                }
                return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
            });
            foreach (Topic topic in topics)
            {
                // Only top-level topics start a branch here; nested topics are added by
                // CreateTopicNode's recursion, so a topic never appears twice.
                if (!topic.HasParentTopic)
                {
                    TreeNode topicNode = CreateTopicNode(this.allFeatureClasses, topic);
                    // A null node means the topic's whole subtree held no usable feature class, so
                    // the topic is left out.
                    if (topicNode != null)
                    {
                        rootNode.Nodes.Add(topicNode);
                    }
                }
            }

            treeViewFeatureClasses.ExpandAll();
        }

        /// <summary>
        /// Builds a topic node bottom-up: child topic nodes first (in ChildTopics order, unsorted),
        /// then the topic's root feature classes sorted by caption, so within a topic subtopics
        /// appear above classes. Returns null when neither produced a node; for example, a topic
        /// whose only child topic was pruned and whose classes are all unusable leaves its parent
        /// with nothing to add.
        /// </summary>
        private TreeNode CreateTopicNode(ICollection<FeatureClass> allFeatureClasses, Topic topic)
        {
            TreeNode topicNode = new TreeNode(topic.Caption, GetImageIndex(null), GetImageIndex(null));
            topicNode.Tag = TreeNodeTypes.TopicTreeNode;

            foreach (Topic childTopic in topic.ChildTopics)
            {
                TreeNode childTopicNode = CreateTopicNode(allFeatureClasses, childTopic);
                if (childTopicNode != null)
                {
                    topicNode.Nodes.Add(childTopicNode);
                }
            }

            var featureClasses = new List<FeatureClass>(topic.FeatureClasses);
            featureClasses.Sort((x, y)=>
            {
                if (x == null || y == null)
                {
                    throw new ArgumentNullException();
                }
                return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
            });
            foreach (FeatureClass featureClass in featureClasses)
            {
                // Classes that have a parent class are skipped here because
                // CreateNodeForFeatureClass nests them under their parent.
                if (!featureClass.HasParentFeatureClass)
                {
                    TreeNode featureClassNode = CreateNodeForFeatureClass(allFeatureClasses, featureClass);
                    if (featureClassNode != null)
                    {
                        topicNode.Nodes.Add(featureClassNode);
                    }
                }
            }

            //If there aren't any child topics or featureclasses for this node,
            //no sense in adding it to the tree.
            if (topicNode.Nodes.Count == 0)
            {
                return null;
            }

            return topicNode;
        }

        /// <summary>
        /// Recurses into child classes before deciding about this class, so whether an unusable
        /// class is kept depends on whether any descendant survived. Example: A is not in
        /// allFeatureClasses but its child B is, so A stays with its Tag switched to
        /// UnusableFeatureClassTreeNode and B beneath it; if B were also absent and had no
        /// children, both would return null.
        /// </summary>
        private TreeNode CreateNodeForFeatureClass(ICollection<FeatureClass> allFeatureClasses, FeatureClass featureClass)
        {
            TreeNode node = new TreeNode(featureClass.Caption, GetImageIndex(featureClass), GetImageIndex(featureClass));
            node.Tag = featureClass;

            foreach (FeatureClass childFeatureClass in featureClass.ChildFeatureClasses)
            {
                TreeNode childNode = CreateNodeForFeatureClass(allFeatureClasses, childFeatureClass);
                if (childNode != null)
                {
                    node.Nodes.Add(childNode);
                }
            }

            //If a featureclass is not contained in this collection the user can't select it and it's marked as unusable.
            //It makes no sense to add featureclasses that are not contained in this collection if they don't have child featureclasses,
            //because there is absolutely no information for the user in this situation, so we only add the featureclass
            //if there are child featureclasses for this featureclass and change the tag of the associated node to a fixed number
            //so we can disable this featreuclass on the GUI and change the text to italic.
            if (!allFeatureClasses.Contains(featureClass))
            {
                if (node.Nodes.Count > 0)
                {
                    // Replacing the FeatureClass Tag with the marker makes the right-click handler
                    // hide the form commands for this node and keeps GetChildFeatureClasses from
                    // collecting it.
                    node.Tag = TreeNodeTypes.UnusableFeatureClassTreeNode;
                }
                else
                {
                    return null;
                }
            }

            return node;
        }

        /// <summary>
        /// Starts from the query icon, which stays the result for topic nodes (null) and for any
        /// class type the switch does not list; each listed geometry type maps to its own icon
        /// name.
        /// </summary>
        private int GetImageIndex(FeatureClass featureClass)
        {
            int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_Query_16);
            if (featureClass != null)
            {
                switch (featureClass.Type)
                {
                    case FeatureClassType.Collection:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_MultiGeometry_16);
                        break;
                    case FeatureClassType.Point:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_Point_V16);
                        break;
                    case FeatureClassType.LineString:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_LINE_16);
                        break;
                    case FeatureClassType.Polygon:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_Polygon_16);
                        break;
                    case FeatureClassType.Label:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_Text_16);
                        break;
                    case FeatureClassType.PointCloud:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_PointCloud_16);
                        break;
                    case FeatureClassType.Polyhedron:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_TIN_16);
                        break;
                    case FeatureClassType.CadPolyhedron:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_SolidObject_16);
                        break;
                    case FeatureClassType.SimpleFile:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_DWF_16);
                        break;
                    case FeatureClassType.ImagesCollection:
                        imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.BuiltIn_Raster_16);
                        break;
                }
            }
            return imageIndex;
        }

        #endregion

        #region Event GUI MouseUp
        /// <summary>
        /// Handles right-clicks only: picks the node under the cursor, sets the visibility of the
        /// form commands for that node, selects it, and opens the context menu there. Nothing
        /// happens when the click is on empty space. The select-all item is never changed here, so
        /// it keeps its initial state for every node type.
        /// </summary>
        private void treeViewFeatureClasses_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button (context menu button) is relevant here.
            if (e.Button == MouseButtons.Right)
            {
                //Find out which node is located under the cursor and only activate
                //the contextmenu for a certain node of this node is under the cursor.
                Point location = new Point(e.X, e.Y);
                TreeNode node = treeViewFeatureClasses.GetNodeAt(location);
                if (node != null)
                {
                    if (node.Tag is FeatureClass)
                    {
                        //FeatureClass is the type of the selected node so make "Open Form" visible
                        //and disable it if there's no associated form.
                        EnableDisableContextMenuItem("openFormToolStripMenuItem", true);
                        //Also make the separator visible so the options are grouped.
                        EnableDisableContextMenuItem("toolStripSeparator", true);

                        //Find out if there's an associated dialog for this featureclass.
                        //Only activate "Get features form" if there's an associated dialog, and it is
                        //already opened. This is needed to make sure the order of loading features is correct.
                        FeatureClass featureClass = (FeatureClass)node.Tag;
                        // A dialog is looked up by the class name; "Get features form" is enabled
                        // only when such a dialog exists and is currently visible.
                        bool contains = FeatureSelectionController.Document.Dialogs.Contains(featureClass.Name);
                        if (contains)
                        {
                            Dialog dialog = FeatureSelectionController.Document.Dialogs.Item(featureClass.Name);
                            contains = dialog.Visible;
                        }
                        if (contains)
                        {
                            EnableDisableContextMenuItem("getFeaturesFormToolStripMenuItem", true);
                        }
                        else
                        {
                            // The item is still shown but disabled, so the user sees the command
                            // without being able to use it.
                            EnableDisableContextMenuItem("getFeaturesFormToolStripMenuItem", true, false);
                        }
                    }
                    else if ((int)node.Tag == (int)TreeNodeTypes.TopicRootTreeNode || (TreeNodeTypes)node.Tag == TreeNodeTypes.TopicTreeNode
                        || (TreeNodeTypes)node.Tag == TreeNodeTypes.UnusableFeatureClassTreeNode)
                    {
                        //Deactivate the whole menu if a node is right-clicked which does not correspond to a featureclass.
                        EnableDisableContextMenuItem("openFormToolStripMenuItem", false);
                        EnableDisableContextMenuItem("getFeaturesFormToolStripMenuItem", false);
                        EnableDisableContextMenuItem("toolStripSeparator", false);
                    }

                    // Selecting the node is what lets the menu click handlers, which read
                    // SelectedNode, act on the right-clicked node.
                    treeViewFeatureClasses.SelectedNode = node;
                    //Show contextmenu on the position of the cursor.
                    contextMenuFeatureClassesTreeView.Show(treeViewFeatureClasses, location);
                }
            }
        }

        /// <summary>
        /// Shorthand that always leaves the item enabled; only visibility varies.
        /// </summary>
        private void EnableDisableContextMenuItem(string key, bool visible)
        {
            EnableDisableContextMenuItem(key, visible, true);
        }

        private void EnableDisableContextMenuItem(string key, bool visible, bool enable)
        {
            // Items are found by their Name, which InitializeComponent sets to the same strings
            // used as keys; an unknown key is silently ignored.
            ToolStripItem item = contextMenuFeatureClassesTreeView.Items[key];
            if (item != null)
            {
                item.Visible = visible;
                item.Enabled = enable;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens or focuses the form for the selected feature class: a visible dialog is activated,
        /// a hidden one is shown. Nothing happens unless the node carries a FeatureClass and the
        /// document and its dialogs are available. Only IndustryModelException is caught and shown
        /// in a message box; other exceptions leave the handler.
        /// </summary>
        private void openFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = treeViewFeatureClasses.SelectedNode;
            if (node != null && node.Tag != null && node.Tag is FeatureClass &&
                FeatureSelectionController.Document != null && FeatureSelectionController.Document.Dialogs != null)
            {
                FeatureClass featureClass = (FeatureClass)node.Tag;
                try
                {
                    //Create a dialog, so it's possible to delegate behavior to this dialog.
                    Dialog dialog = FeatureSelectionController.Document.Dialogs.Item(featureClass);
                    if (dialog != null)
                    {
                        if (dialog.Visible)
                        {
                            dialog.Activate();
                        }
                        else
                        {
                            dialog.Show();
                        }
                    }
                }
                catch (IndustryModelException imex)
                {
                    MessageBox.Show(
                        imex.Message,
                        Properties.Resources.FSMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Loads into the selection the features currently held by the class's form, restricted to
        /// the fids in the dialog record, and only when that record is available. If the class is
        /// not offered by AvailableLoadFeatureClasses, nothing is loaded and the "no features
        /// found" message appears because allFeaturesSelected stays false. Any exception ends up in
        /// the exception dialog.
        /// </summary>
        private void getFeaturesFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewFeatureClasses.SelectedNode;
                if (node != null && node.Tag != null && node.Tag is FeatureClass &&
                    FeatureSelectionController.Document != null && FeatureSelectionController.Document.Dialogs != null)
                {
                    FeatureClass featureClass = (FeatureClass)node.Tag;
                    //Create a dialog, so it's possible to delegate behavior to this dialog.
                    Dialog dialog = FeatureSelectionController.Document.Dialogs.Item(featureClass);
                    if (dialog != null && dialog.Record.Available)
                    {
                        //Get the loaded features from the dialog. If these have not been loaded yet,
                        //get all features (not linked to a dialog).
                        long[] fids = dialog.Record.Fids;
                        bool allFeaturesSelected = false;
                        if (selectionController.AvailableLoadFeatureClasses().Contains(featureClass))
                        {
                            StatusForm<object> form = StatusForm<object>.CreateContinuousForm(GetFeaturesInBackground);
                            form.Status = Properties.Resources.FSStatusFormLoadFeatures;
                            form.CancelButtonEnabled = true;
                            form.AbortThreadOnCancel = false;
                            // Slot 0 is the delegate later handed to AddSelectedFeatures, slot 1
                            // the classes (one here), slot 2 the fids, slot 3 the result the
                            // worker writes.
                            form.SetParameters(
                                new GenericDelegate(() => { AbstractFeatureSelectionController.DisableCancelOnStatusForm(form); }),
                                new FeatureClass[] { featureClass },
                                fids,
                                null);
                            form.ShowDialog();
                            // Slot 3 is still null when the worker returned on cancel before
                            // writing a result; the handler then ends without a message.
                            if (form.Parameters[3] == null)
                            {
                                return;
                            }
                            allFeaturesSelected = (bool)form.Parameters[3];
                        }
                        
                        if (!allFeaturesSelected)
                        {
                            MessageBox.Show(Properties.Resources.FSSelectAllNoFeaturesFound,
                                Properties.Resources.FSMessageBoxTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }            
        }

        /// <summary>
        /// Loads all features of the classes under the selected node. For a class, topic or
        /// unusable node, every FeatureClass in the subtree is gathered and then reduced to those
        /// in AvailableLoadFeatureClasses; for example, a topic holding classes A and B where only
        /// A is available loads A alone. For the root, the list comes from
        /// AvailableLoadFeatureClasses instead of the tree, keeping only classes without a utility.
        /// An empty list does nothing and shows no message.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewFeatureClasses.SelectedNode;
                if (node != null && node.Tag != null)
                {
                    List<FeatureClass> featureClasses = new List<FeatureClass>();

                    if (node.Tag is FeatureClass || (TreeNodeTypes)node.Tag == TreeNodeTypes.TopicTreeNode
                        || (TreeNodeTypes)node.Tag == TreeNodeTypes.UnusableFeatureClassTreeNode)
                    {
                        //We've right-clicked on a particular featureclass but a featureclass
                        //can have child featureclasses so get these too.
                        GetChildFeatureClasses(node, featureClasses);

                        //Remove all featureclasses here which cannot be loaded.
                        List<FeatureClass> removeFeatureClasses = new List<FeatureClass>();
                        // Removal goes through a second list because removing items from a List
                        // while enumerating it with foreach throws.
                        ICollection<FeatureClass> availableFeatureClassForAllFeaturesLoad = selectionController.AvailableLoadFeatureClasses();
                        foreach (FeatureClass featureClass in featureClasses)
                        {
                            if (!availableFeatureClassForAllFeaturesLoad.Contains(featureClass))
                            {
                                removeFeatureClasses.Add(featureClass);
                            }
                        }
                        foreach (FeatureClass featureClass in removeFeatureClasses)
                        {
                            featureClasses.Remove(featureClass);
                        }
                    }
                    else if ((int)node.Tag == (int)TreeNodeTypes.TopicRootTreeNode)
                    {
                        //Root node is selected so get all featureclasses which are not already linked to
                        //an utility and which are available for all features load.
                        foreach (FeatureClass featureClass in selectionController.AvailableLoadFeatureClasses())
                        {
                            if (FeatureSelectionController.Document.Connection.Utilities.GetUtility(featureClass) == null)
                            {
                                featureClasses.Add(featureClass);
                            }
                        }
                    }


                    if (featureClasses.Count > 0)
                    {
                        StatusForm<object> form = StatusForm<object>.CreateContinuousForm(GetFeaturesInBackground);
                        form.Status = Properties.Resources.FSStatusFormGetAllFeatures;
                        form.CancelButtonEnabled = true;
                        form.AbortThreadOnCancel = false;
                        // Slot 2 is null, so the worker loads every feature of each class instead
                        // of a fid subset.
                        form.SetParameters(
                            new GenericDelegate(() => { AbstractFeatureSelectionController.DisableCancelOnStatusForm(form); }),
                            featureClasses,
                            null,
                            null);
                        form.ShowDialog();
                        if (form.Parameters[3] == null)
                        {
                            return;
                        }
                        bool allFeaturesSelected = (bool)form.Parameters[3];

                        if (!allFeaturesSelected)
                        {
                            MessageBox.Show(Properties.Resources.FSSelectAllNoFeaturesFound,
                                            Properties.Resources.FSMessageBoxTitle, MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Walks the subtree depth-first, adding each FeatureClass Tag once in visiting order;
        /// marker-tagged nodes add nothing themselves, but their children are still visited. The
        /// Contains check is a linear scan of the list.
        /// </summary>
        private void GetChildFeatureClasses(TreeNode selectedNode, List<FeatureClass> featureClasses)
        {
            if (featureClasses == null)
            {
                featureClasses = new List<FeatureClass>();
            }
            if (selectedNode.Tag is FeatureClass)
            {
                FeatureClass featureClass = (FeatureClass)selectedNode.Tag;
                if (!featureClasses.Contains(featureClass))
                {
                    featureClasses.Add(featureClass);
                }
            }
            foreach (TreeNode node in selectedNode.Nodes)
            {
                GetChildFeatureClasses(node, featureClasses);
            }
        }

        /// <summary>
        /// Runs on the status form's worker and reads its inputs from the shared parameter array.
        /// Cancellation is checked only between classes, so a class whose GetFeatures call has
        /// started finishes before the cancel takes effect. Slot 3 becomes true when any features
        /// were found across all classes, even if FeatureSelectionData is null and nothing is
        /// added, and false when none were found.
        /// </summary>
        private void GetFeaturesInBackground(IStatusDisplay form, params object[] parameters)
        {
            ICollection<FeatureClass> featureClasses = (ICollection<FeatureClass>)parameters[1];
            long [] fids = (long [])parameters[2];
            List<Feature> features = new List<Feature>();
            foreach (FeatureClass featureClass in featureClasses)
            {
                if (form.CancelRequested)
                {
                    //This is a continuous form and we don't abort the thread on cancel;
                    //because of this we need to manually return.
                    return;
                }

                if (fids == null)
                {
                    // Without fids every feature of the class is fetched; with fids the same array
                    // is passed for each class in the list.
                    features.AddRange(featureClass.GetFeatures(FeatureSelectionController.LoadFeatureGeometrie));
                }
                else
                {
                    features.AddRange(featureClass.GetFeatures(FeatureSelectionController.LoadFeatureGeometrie, fids));
                }
            }

            if (features.Count > 0)
            {
                if (FeatureSelectionController != null && FeatureSelectionController.FeatureSelectionData != null) {
                    FeatureSelectionController.AddSelectedFeatures(features, parameters[0] as GenericDelegate);
                }
                parameters[3] = true;
            }
            else
            {
                parameters[3] = false;
            }
        }

        /// <summary>
        /// Counts up to 100 pass without asking; a larger count asks the user through the
        /// application's confirm box, with the count formatted into the message, for example 250,
        /// and returns the user's answer.
        /// </summary>
        private bool ShowCountWarning(long count)
        {
            const long maxBeforeWarning = 100;
            if (count <= maxBeforeWarning)
            {
                return true;
            }

            return selectionController.Document.ApplicationObject.ConfirmBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ManyFeaturesWarningWhenSelecting, count),
                                                    Properties.Resources.FSMessageBoxTitle);
        }                

        #endregion


        #region IFeatureSelectionControl Membres
        
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        
        /// <summary>
        /// The getter can return null until a controller is assigned; assigning null throws
        /// InvalidOperationException.
        /// </summary>
        public AbstractFeatureSelectionController FeatureSelectionController
        {
            get
            {
                return selectionController;
            }
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("The AbstractSelectionController is null.");
                }
                selectionController = value;
            }
        }

        /// <summary>
        /// Always true; subclasses may override it.
        /// </summary>
        public virtual bool IsSelectionControlPresentable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This control acts only through its tree menu handlers; calling Execute always throws
        /// NotSupportedException.
        /// </summary>
        public virtual void Execute()
        {
            throw new NotSupportedException("This method is not supported.");
        }

        #endregion

        #region IThemeChange Membres

        public void Register()
        {
            // Adds this control to the shared theme reactor so OnThemeChanged is called; OnLoad
            // calls it for theme-capable instances.
            AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        public void Unregister()
        {
            // Removes the subscription; Dispose calls it for theme-capable instances so the
            // reactor drops its reference to this control.
            AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        public void OnThemeChanged()
        {
            RefreshTheme();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The text of the label in the panel title, which is also the control that toggles the
        /// panel.
        /// </summary>
        public string Title
        {
            get { return lblFeatureSelection.Text; }
            set { lblFeatureSelection.Text = value; }
        }

        public bool IsThemeSupportable
        {
            get { return _isThemeSupportable; }
        }

        #endregion

        #region GUI Event Handlers
        private void lblFeatureSelection_Click(object sender, EventArgs e)
        {
            // Flips the panel state, which in turn raises the panel's AfterCollapse or AfterExpand
            // handler below.
            expandablePanelSelectFromFeatureClass.Expanded = !expandablePanelSelectFromFeatureClass.Expanded;
        }

        private void ExpandablePanelSelectFromFeatureClass_AfterCollapse(object sender, EventArgs e)
        {
            // Collapsed, the panel docks to fill the control.
            expandablePanelSelectFromFeatureClass.Dock = DockStyle.Fill;
        }

        private void ExpandablePanelSelectFromFeatureClass_AfterExpand(object sender, EventArgs e)
        {
            // Expanded, the panel is anchored on all sides and widened to the control's current
            // width.
            expandablePanelSelectFromFeatureClass.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            expandablePanelSelectFromFeatureClass.Width = Width;
        }
        #endregion

        #region Dispose Method
        /// <summary>
        /// On disposing, detaches the provider's image list from the tree, unsubscribes from theme
        /// changes when subscribed, and disposes the container that owns the context menu, before
        /// the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                treeViewFeatureClasses.ImageList = null;

                if (_isThemeSupportable)
                {
                    Unregister();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Reads _isThemeSupportable to create either a plain TreeView or a themed one and to set
        /// the panel back color, which is why the constructor stores the flag first. Layout is
        /// suspended while the panel, tree, title label and context menu are assembled and
        /// resources applied, then resumed. Menu items get Names matching the keys used by
        /// EnableDisableContextMenuItem, and the tree's MouseUp, the label's Click and each menu
        /// item's Click are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectFromFeatureClassControl));
            this.expandablePanelSelectFromFeatureClass = new ExpandablePanel.ExpandablePanel();
            if (!_isThemeSupportable)
            {
                this.treeViewFeatureClasses = new TreeView();
            }
            else
            {
                AcMapThemedTreeViewMgd themedTreeView = new AcMapThemedTreeViewMgd();
                themedTreeView.IsThemeSupportable = true;
                this.treeViewFeatureClasses = themedTreeView;
            }
            this.lblFeatureSelection = new Label();
            this.contextMenuFeatureClassesTreeView = new ContextMenuStrip(this.components);
            this.openFormToolStripMenuItem = new ToolStripMenuItem();
            this.getFeaturesFormToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator = new ToolStripSeparator();
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.expandablePanelSelectFromFeatureClass.PanelContent.SuspendLayout();
            this.expandablePanelSelectFromFeatureClass.PanelTitle.SuspendLayout();
            this.expandablePanelSelectFromFeatureClass.SuspendLayout();
            this.contextMenuFeatureClassesTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // expandablePanelSelectFromFeatureClass
            // 
            resources.ApplyResources(this.expandablePanelSelectFromFeatureClass, "expandablePanelSelectFromFeatureClass");
            if (_isThemeSupportable)
            {
                this.expandablePanelSelectFromFeatureClass.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabBackgroundColor;
            }
            this.expandablePanelSelectFromFeatureClass.MinimumSize = new Size(0, 0);
            this.expandablePanelSelectFromFeatureClass.Name = "expandablePanelSelectFromFeatureClass";
            // 
            // expandablePanelSelectFromFeatureClass.PanelContent
            // 
            this.expandablePanelSelectFromFeatureClass.PanelContent.Controls.Add(this.treeViewFeatureClasses);
            resources.ApplyResources(this.expandablePanelSelectFromFeatureClass.PanelContent, "expandablePanelSelectFromFeatureClass.PanelContent");
            this.expandablePanelSelectFromFeatureClass.PanelContent.Name = "PanelContent";
            // 
            // expandablePanelSelectFromFeatureClass.PanelTitle
            // 
            resources.ApplyResources(this.expandablePanelSelectFromFeatureClass.PanelTitle, "expandablePanelSelectFromFeatureClass.PanelTitle");
            this.expandablePanelSelectFromFeatureClass.PanelTitle.Controls.Add(this.lblFeatureSelection);
            this.expandablePanelSelectFromFeatureClass.PanelTitle.Name = "PanelTitle";
            // 
            // treeViewFeatureClasses
            // 
            resources.ApplyResources(this.treeViewFeatureClasses, "treeViewFeatureClasses");
            this.treeViewFeatureClasses.Name = "treeViewFeatureClasses";
            this.treeViewFeatureClasses.MouseUp += new MouseEventHandler(this.treeViewFeatureClasses_MouseUp);
            // 
            // lblFeatureSelection
            // 
            resources.ApplyResources(this.lblFeatureSelection, "lblFeatureSelection");
            this.lblFeatureSelection.Cursor = Cursors.Hand;
            this.lblFeatureSelection.Name = "lblFeatureSelection";
            this.lblFeatureSelection.Click += new EventHandler(this.lblFeatureSelection_Click);
            // 
            // contextMenuFeatureClassesTreeView
            // 
            this.contextMenuFeatureClassesTreeView.Items.AddRange(new ToolStripItem[] {
                this.openFormToolStripMenuItem,
                this.getFeaturesFormToolStripMenuItem,
                this.toolStripSeparator,
                this.selectAllToolStripMenuItem});
            this.contextMenuFeatureClassesTreeView.Name = "contextMenuFeatureClassesTreeView";
            resources.ApplyResources(this.contextMenuFeatureClassesTreeView, "contextMenuFeatureClassesTreeView");
            // 
            // openFormToolStripMenuItem
            // 
            this.openFormToolStripMenuItem.Name = "openFormToolStripMenuItem";
            resources.ApplyResources(this.openFormToolStripMenuItem, "openFormToolStripMenuItem");
            this.openFormToolStripMenuItem.Click += new EventHandler(this.openFormToolStripMenuItem_Click);
            // 
            // getFeaturesFormToolStripMenuItem
            // 
            this.getFeaturesFormToolStripMenuItem.Name = "getFeaturesFormToolStripMenuItem";
            resources.ApplyResources(this.getFeaturesFormToolStripMenuItem, "getFeaturesFormToolStripMenuItem");
            this.getFeaturesFormToolStripMenuItem.Click += new EventHandler(this.getFeaturesFormToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // SelectFromFeatureClassControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.expandablePanelSelectFromFeatureClass);
            this.Name = "SelectFromFeatureClassControl";
            this.expandablePanelSelectFromFeatureClass.PanelContent.ResumeLayout(false);
            this.expandablePanelSelectFromFeatureClass.PanelTitle.ResumeLayout(false);
            this.expandablePanelSelectFromFeatureClass.PanelTitle.PerformLayout();
            this.expandablePanelSelectFromFeatureClass.ResumeLayout(false);
            this.expandablePanelSelectFromFeatureClass.PerformLayout();
            this.contextMenuFeatureClassesTreeView.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
