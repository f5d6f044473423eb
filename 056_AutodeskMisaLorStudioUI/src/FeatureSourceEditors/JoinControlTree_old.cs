/*
 * Shows a feature source's joins as a three-level tree: one root node, one node under it for each
 * extension, and one node under each extension for each attribute relate. The FeatureSource setter
 * subscribes to the source's change events and builds the tree, and
 * featureSource_FeatureSourceChanged then updates only the affected extension node as the model
 * changes. User actions from the toolbar, label edits and drag-and-drop never add or remove nodes
 * themselves: they build a command and pass it to the CommandHandler found from this control. The
 * code after AddCommand expects the change handler to have updated the tree by then. JoinControl
 * must be set before items are created or extensions renamed, because it supplies unique names and
 * the name check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [ToolboxItem(false)]
    public class JoinControlTree_old : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// Image indexes into imageListTree, whose keys in InitializeComponent are Root, Extension
		/// and Relate in that order. Nodes are told apart by these indexes in treeView_DragDrop, so
		/// every node must get a matching ImageIndex when it is created.
		/// </summary>
		const int RootImageIndex = 0;
		const int ExtensionImageIndex = 1;
		const int JoinImageIndex = 2;

        /// <summary>
        /// Owns both image lists, which are created with this container, so Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton toolBarButtonNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ImageList imageListTreeToolbar;
        private System.Windows.Forms.ImageList imageListTree;
		private const int IMAGEINDEX_ROOT = 0;
		private const int IMAGEINDEX_EXTENSION = 1;
		private const int IMAGEINDEX_JOIN = 2;

        /// <summary>
        /// The source being shown. Assign it through the FeatureSource property so that the event
        /// subscription and the tree stay in step.
        /// </summary>
        private FeatureSource featureSource = null;
        /// <summary>
        /// Supplies unique extension and relate names and the name check used during label edits.
        /// It is dereferenced without a null check.
        /// </summary>
        private JoinControl_old joinControl = null;
        
        /// <summary>
        /// Node currently painted with HighlightColor during a drag, and the back color it had
        /// before, so HighlightNode, DragLeave and DragDrop can restore it.
        /// </summary>
        TreeNode prevTreeNode = null;
        Color prevColor;
        /// <summary>
        /// Node the drag has hovered over and when that hover began, used by ProcessNodeExpansion
        /// to expand a collapsed node after about a second.
        /// </summary>
        TreeNode prevNode = null;
        DateTime hoverStart = DateTime.Now;
        static Color HighlightColor = Color.LightGray;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires every tree and toolbar event handler below. LabelEdit and AllowDrop are switched
        /// on here, which is what lets the rename and drop handlers run at all.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoinControlTree_old));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.imageListTreeToolbar = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.HideSelection = false;
            this.treeView.ImageList = this.imageListTree;
            this.treeView.LabelEdit = true;
            this.treeView.Name = "treeView";
            this.treeView.ShowRootLines = false;
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView_DrawNode);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "Root");
            this.imageListTree.Images.SetKeyName(1, "Extension");
            this.imageListTree.Images.SetKeyName(2, "Relate");
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
            this.toolBar.ImageList = this.imageListTreeToolbar;
            this.toolBar.Name = "toolBar";
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            // 
            // imageListTreeToolbar
            // 
            this.imageListTreeToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeToolbar.ImageStream")));
            this.imageListTreeToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeToolbar.Images.SetKeyName(0, "");
            this.imageListTreeToolbar.Images.SetKeyName(1, "");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolBar);
            this.Name = "JoinControlTree_old";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public JoinControlTree_old()
        {
            // This call is required by the Win Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The setter removes the handler from the old source before it adds it to the new one, so
        /// assigning the same source twice still leaves one subscription. A new delegate instance
        /// can unsubscribe because delegate equality compares target and method. A null value
        /// leaves a tree with only the root node.
        /// </summary>
        public FeatureSource FeatureSource
        {
            get { return featureSource; }
            set
            {
                if (featureSource != null)
                    featureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(featureSource_FeatureSourceChanged);
                featureSource = value;
                if (featureSource != null)
                    featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(featureSource_FeatureSourceChanged);
                // Rebuilds the whole tree from scratch. Until this runs there is no root node, and
                // RootNode cannot be used.
                GenerateTree();
            }
        }

        public JoinControl_old JoinControl
        {
            get { return joinControl; }
            set { joinControl = value; }
        }

        /// <summary>
        /// Maps each model change to the smallest tree update. Extension changes go straight to
        /// Add, Remove or UpdateExtension. Relate changes refresh the owning extension node,
        /// because UpdateExtension rebuilds that node's children whenever the relate set differs.
        /// For the relate cases Data must be a Relate, and for the property cases a RelateProperty,
        /// or the dereference throws.
        /// </summary>
        void featureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded:
                    AddExtension(arg.Data as Extension);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved:
                    RemoveExtension(arg.Data as Extension);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated:
                    UpdateExtension(arg.Data as Extension);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateUpdated:
                    // A Relate's node is a child of its Extension's node, so refreshing the
                    // extension covers relates that were added, removed or renamed.
                    Extension extension = (arg.Data as Relate).Extension;
                    UpdateExtension(extension);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyRemoved:
                    RelateProperty relateProperty = arg.Data as RelateProperty;
                    {
                        // Despite its name, this finds the extension node, since the lookup is by
                        // the relate's Extension.
                        TreeNode relateNode = FindNode(RootNode, relateProperty.Relate.Extension);
                        if (relateNode != null)
                        {
                            //This is a hack to make the tooltip update itself whenever it shows
                            string text = relateNode.Text;
                            // Nothing visible changes, because the text is set back right away.
                            relateNode.Text = text + " ";
                            relateNode.Text = text;
                        }
                    }
                    break;
            }
        }

        private void AddExtension(Extension extension)
        {
            // Appends at the end. Only GenerateTree sorts by name, so extensions that arrive later
            // through events are not placed in order.
            this.InsertExtension(RootNode.Nodes.Count, extension);
        }

        /// <summary>
        /// The child relate nodes are attached before the extension node enters the tree, and
        /// Expand is called after insertion so the new node shows its relates open.
        /// </summary>
        private void InsertExtension(int index, Extension extension)
        {
            TreeNode[] attributeRelateNodes = this.CreateAttributeRelateNodes(extension);
            TreeNode extensionNode = new TreeNode();
			extensionNode.Tag = extension;
            extensionNode.Text = extension.Name;
			extensionNode.SelectedImageIndex = extensionNode.ImageIndex = ExtensionImageIndex;
            extensionNode.Nodes.AddRange(attributeRelateNodes);
            RootNode.Nodes.Insert(index, extensionNode);
            extensionNode.Expand();
        }

        private void RemoveExtension(Extension extension)
        {
            // FindNode matches on Tag by reference, so this finds only the node built from this
            // same Extension object.
            TreeNode extensionNode = this.FindNode(RootNode, extension);
            if (extensionNode != null)
            {
                this.treeView.Nodes.Remove(extensionNode);
            }
        }

        /// <summary>
        /// Chooses between renaming in place and rebuilding. If every child's Relate is still in
        /// the extension's list and the counts match, only the texts are refreshed. Otherwise the
        /// node is removed and rebuilt at its old index. Example: children A and B with relates now
        /// A, B and C pass the membership loop, but 2 is not 3, so the node is rebuilt. A renamed B
        /// keeps the same object, so only its text changes.
        /// </summary>
        private void UpdateExtension(Extension extension)
        {
            TreeNode extensionNode = this.FindNode(RootNode, extension);
            if (extensionNode != null)
            {
                bool haveAllRelateNodes = true;
                List<Relate> attributeRelates = extension.GetAttributeRelates();
                foreach (TreeNode node in extensionNode.Nodes)
                {
                    if (!attributeRelates.Contains(node.Tag as Relate))
                    {
                        haveAllRelateNodes = false;
                        break;
                    }
                }
                // The count check catches relates that were added. The loop above catches relates
                // that were removed or replaced.
                if (haveAllRelateNodes && extensionNode.Nodes.Count == attributeRelates.Count)
                {
                    if (extensionNode.Text != extension.Name)
                        extensionNode.Text = extension.Name;
                    foreach (TreeNode node in extensionNode.Nodes)
                    {
                        Relate sr = node.Tag as Relate;
                        if (node.Text != sr.Name)
                            node.Text = sr.Name;
                    }
                }
                else
                {
                    // Index is read before removal so the rebuilt node returns to the same
                    // position among its siblings.
                    int index = extensionNode.Index;
                    this.treeView.Nodes.Remove(extensionNode);
                    this.InsertExtension(index, extension);
                }
            }
        }

        /// <summary>
        /// The first top-level node, which is always the one GenerateTree creates. It is valid only
        /// after FeatureSource has been assigned at least once.
        /// </summary>
        private TreeNode RootNode
        {
            get { return this.treeView.Nodes[0]; }
        }

        /// <summary>
        /// Uses string.CompareTo, which is culture-sensitive. A null Name on the left side throws.
        /// </summary>
        private int ExtensionComparer(Extension x, Extension y)
        {
            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Clears everything and rebuilds from the model. Extensions are sorted by name, then
        /// appended one by one. The root is added even when FeatureSource is null, so RootNode,
        /// selection and UpdateUI still have a node to work with.
        /// </summary>
        private void GenerateTree()
        {
            treeView.Nodes.Clear();
            TreeNode rootNode = new TreeNode();
			// A fresh object that no model item can equal, so FindNode never returns the root for
			// an Extension or Relate. It also sends the root to the final branch in UpdateUI.
			rootNode.Tag = new object();
			rootNode.SelectedImageIndex = rootNode.ImageIndex = RootImageIndex;
            treeView.Nodes.Add(rootNode);
            if (this.FeatureSource != null)
            {
                // If Name is null the placeholder is filled with an empty string. UpdateUI later
                // replaces that text with the editor's resource name.
                rootNode.Text = String.Format(LocalizedStrings.GetString("JoinControlTree.RootNodeText"), FeatureSource.Name);
                List<Extension> extensions = this.FeatureSource.GetExtensions();
                extensions.Sort(this.ExtensionComparer);
                foreach (Extension extension in extensions)
                {
                    this.AddExtension(extension);
                }
            }
            this.RootNode.ExpandAll();
            this.treeView.SelectedNode = this.RootNode;
        }

        private int AttributeComparer(Relate x, Relate y)
        {
            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Builds one Join-image node per attribute relate, tagged with the Relate, in the order
        /// GetAttributeRelates returns them. An empty list gives an empty array.
        /// </summary>
        private TreeNode[] CreateAttributeRelateNodes(Extension extension)
        {
            List<Relate> attributeRelates = extension.GetAttributeRelates();
            TreeNode[] attributeRelateNodes = new TreeNode[attributeRelates.Count];
            int index = 0;
            foreach (Relate attributeRelate in attributeRelates)
            {
                TreeNode attrRelNode = new TreeNode();
                attrRelNode.Text = attributeRelate.Name;
                attrRelNode.Tag = attributeRelate;
				attrRelNode.SelectedImageIndex = attrRelNode.ImageIndex = JoinImageIndex;
                attributeRelateNodes[index++] = attrRelNode;
            }
            return attributeRelateNodes;
        }

        #region Toolbar and Context Menu Handlers

        /// <summary>
        /// New at the root creates an extension. New on an extension or relate node adds a relate
        /// to that extension, or to the parent extension for a relate. Delete hands the selected
        /// node to RemoveNode, and UpdateUI disables Delete while the root is selected.
        /// </summary>
        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            TreeNode node = treeView.SelectedNode;
            if (e.Button == toolBarButtonNew)
            {
                if (node == RootNode)
                {
                    this.CreateNewExtension(null);
                }
                else
                {
                    Extension extension;
                    if (node.Tag is Relate)
                        extension = node.Parent.Tag as Extension;
                    else
                        extension = node.Tag as Extension;
                    this.CreateNewRelate(extension, null);                    
                }
            }
            else if (e.Button == toolBarButtonDelete)
            {
                this.RemoveNode(node);
            }
        }

        /// <summary>
        /// Picks the next selection before the node disappears: the next sibling, or the parent
        /// when the node is last. Deleting the last relate therefore selects its extension. For the
        /// root, neither tag test matches and both candidates are null, so nothing happens.
        /// </summary>
        private void RemoveNode(TreeNode node)
        {
            TreeNode newNode = node.NextNode == null ? node.Parent : node.NextNode;
            if (node.Tag is Extension)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new RemoveExtensionCommand(this.FeatureSource, node.Tag as Extension));
            }
            else if (node.Tag is Relate)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new RemoveRelateCommand(node.Parent.Tag as Extension, node.Tag as Relate));
            }
            if (newNode != null)
                this.treeView.SelectedNode = newNode;
        }
        #endregion
        #region Create or Update

        /// <summary>
        /// Reports success only when the current resource yields a usable primary class from
        /// GetDefaultableFeatureClass. A null list or no usable class shows the same message.
        /// joinClass is left null and resourceId is not changed here.
        /// </summary>
        private bool ValidateFeatureSources(out FeatureClass primaryClass, ref string resourceId, out FeatureClass joinClass)
        {
            bool isValid = false;
            primaryClass = null;
            joinClass = null;
            FeatureSourceEditor editor = FeatureSourceEditor.FindFeatureSourceEditor(this);
            List<FeatureClass> featureClasses = editor.GetCurrentResourceFeatureClasses(null, true);
            if (featureClasses != null)
            {
                primaryClass = this.GetDefaultableFeatureClass(featureClasses);
                if (primaryClass == null)
                    MessageBox.Show(this.ParentForm, LocalizedStrings.GetString("JoinControlTree.MissingFeatureClass"));
                else
                    isValid = true;
            }
            else
                MessageBox.Show(this.ParentForm, LocalizedStrings.GetString("JoinControlTree.MissingFeatureClass"));
            return isValid;
        }

        /// <summary>
        /// Builds an extension named from the primary class, gives it one placeholder relate, and
        /// adds it through CreateNewExtensionCommand. It then selects the new node and opens it for
        /// renaming.
        /// </summary>
        private void CreateNewExtension(string resourceId)
        {
            FeatureClass featureClass1;
            FeatureClass featureClass2;
            bool validation = false;
            if (FeatureSource.Name == null)
            {
                //this is a brand-new feature source, we ask the user if he wants to save it first 
                string message = String.Format(LocalizedStrings.GetString("JoinControl.SaveFeatureSource"));
                string title = String.Format(LocalizedStrings.GetString("JoinControlTree.NewJoin"));
                DialogResult result = MessageBox.Show(message, title, MessageBoxButtons.OKCancel);
                // With OK, validation takes SaveFeatureSource's result. Cancel sets it to true,
                // which stops creation at the test below, because creation needs validation to
                // still be false.
                if (result == DialogResult.OK)
                    validation = MisaLorStudio.GetInstance().SaveFeatureSource(FeatureSourceEditor.FindFeatureSourceEditor(this)); //no joins can be created unless we save first                
                else
                    validation = true;
            }
            if (!validation && this.ValidateFeatureSources(out featureClass1, ref resourceId, out featureClass2))
            {
                Extension extension = new Extension();
                // The localized pattern takes the primary class name, and
                // GenerateUniqueExtensionName then makes it unique among the existing extensions.
                String extensionName = String.Format(LocalizedStrings.GetString("JoinControlTree.JoinName"), featureClass1.Name);
                extension.Name = joinControl.GenerateUniqueExtensionName(extensionName);
                extension.FeatureClass = featureClass1.QualifiedName;
                Relate relate = new Relate();
                if (featureClass2 != null)
                {
                    relate.AttributeClass = featureClass2.QualifiedName;
                    relate.Name = joinControl.GenerateUniqueRelateName(extension, featureClass2.Name);
                    relate.ResourceId = resourceId;
                    RelateProperty relateProperty = new RelateProperty();
                    // Index 0 exists because GetDefaultableFeatureClass only returns classes with
                    // at least one property.
                    relateProperty.FeatureClassProperty = (featureClass1.FeatureProperties[0] as FeatureProperty).Name;
                    relateProperty.AttributeClassProperty = (featureClass2.FeatureProperties[0] as FeatureProperty).Name;
                    relate.InsertRelateProperty(relate.GetRelatePropertiesCount(), relateProperty);
                    extension.InsertAttributeRelate(extension.GetAttributeRelatesCount(), relate);
                }
                else
                {
                    relate.AttributeClass = string.Empty;
                    string relateName = String.Format(LocalizedStrings.GetString("JoinControlTree.NewJoin"));
                    relate.Name = joinControl.GenerateUniqueRelateName(extension, relateName);
                    relate.ResourceId = string.Empty;
                    extension.InsertAttributeRelate(extension.GetAttributeRelatesCount(), relate);
                }
                CreateNewExtensionCommand command = new CreateNewExtensionCommand(this.FeatureSource, extension);
                CommandHandler.FindCommandHandler(this).AddCommand(command);
                // The command is expected to have run by this point, with the change handler
                // having inserted the node. A null result would throw on EnsureVisible.
                TreeNode node = this.FindNode(RootNode, command.Extension);
                node.EnsureVisible();
                this.treeView.SelectedNode = node;
                // Starts a rename right away. treeView_AfterLabelEdit checks the new name and
                // turns it into a RenameExtensionCommand.
                node.BeginEdit();
            }
        }

        /// <summary>
        /// Returns the first class in list order that has at least one property and is not
        /// raster-only, or null when none qualifies, including for an empty list.
        /// </summary>
        private FeatureClass GetDefaultableFeatureClass(List<FeatureClass> classes)
        {
            FeatureClass featureClass = null;
            foreach (FeatureClass @class in classes)
            {
                if (@class.FeatureProperties.Count > 0 && !this.IsRasterFeatureClass(@class))
                {
                    featureClass = @class;
                    break;
                }
            }
            return featureClass;
        }

        /// <summary>
        /// A class is raster-only when it has exactly two properties and each one is either an
        /// identity property or of raster type. Example: an identity id plus a raster column gives
        /// true. An identity id plus a string column gives false. Three properties always give
        /// false.
        /// </summary>
        private bool IsRasterFeatureClass(FeatureClass featureClass)
        {
            bool isRasterFeatureClass = featureClass.FeatureProperties.Count == 2;
            if (isRasterFeatureClass)
            {
                foreach (FeatureProperty property in featureClass.FeatureProperties)
                {
                    if (!property.IsIdentity && property.DataType != FeatureDataType.DataType_Raster)
                    {
                        isRasterFeatureClass = false;
                        break;
                    }
                }
            }
            return isRasterFeatureClass;
        }

        /// <summary>
        /// Same flow as CreateNewExtension, but it adds one relate to an existing extension through
        /// CreateNewRelateCommand. It does not ask to save an unnamed source first.
        /// </summary>
        private void CreateNewRelate(Extension extension, string resourceId)
        {
            FeatureClass featureClass1;
            FeatureClass featureClass2;
            if (ValidateFeatureSources(out featureClass1, ref resourceId, out featureClass2))
            {
                Relate relate = new Relate();
                if (featureClass2 != null)
                {
                    relate.AttributeClass = featureClass2.QualifiedName;
                    relate.Name = joinControl.GenerateUniqueRelateName(extension, featureClass2.Name);
                    relate.ResourceId = resourceId;
                    RelateProperty relateProperty = new RelateProperty();
                    relateProperty.FeatureClassProperty = (featureClass1.FeatureProperties[0] as FeatureProperty).Name;
                    relateProperty.AttributeClassProperty = (featureClass2.FeatureProperties[0] as FeatureProperty).Name;
                    relate.InsertRelateProperty(relate.GetRelatePropertiesCount(), relateProperty);
                }
                else
                {
                    relate.AttributeClass = string.Empty;
                    string relateName = String.Format(LocalizedStrings.GetString("JoinControlTree.NewJoin"));
                    relate.Name = joinControl.GenerateUniqueRelateName(extension, relateName);
                    relate.ResourceId = string.Empty;
                    // Unlike the relate made in CreateNewExtension, this one gets a single empty
                    // property pair, so its properties count is 1 and treeView_DrawNode does not
                    // gray it.
                    RelateProperty relateProperty = new RelateProperty();
                    relateProperty.FeatureClassProperty = string.Empty;
                    relateProperty.AttributeClassProperty = string.Empty;
                    relate.InsertRelateProperty(relate.GetRelatePropertiesCount(), relateProperty);
                }                
                CreateNewRelateCommand command = new CreateNewRelateCommand(extension, relate);
                CommandHandler.FindCommandHandler(this).AddCommand(command);
                TreeNode node = this.FindNode(RootNode, relate);
                node.EnsureVisible();
                this.treeView.SelectedNode = node;
                node.BeginEdit();
            }
        }
        
        /// <summary>
        /// Depth-first search in pre-order. Tags are compared by reference because both sides are
        /// typed object. Returns the first match, or null if no node in this subtree carries the
        /// tag.
        /// </summary>
        private TreeNode FindNode(TreeNode node, object tag)
        {
            TreeNode result = null;
            if (node.Tag == tag)
            {
                result = node;
            }
            else
            {
                TreeNode found = null;
                foreach (TreeNode subnode in node.Nodes)
                {
                    found = FindNode(subnode, tag);
                    if (found != null)
                    {
                        result = found;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// e.Label is null when the edit ends without a new label, and then nothing happens.
        /// Extension names must be unique unless they are unchanged. Relate names go straight to
        /// RenameRelate.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                TreeNode node = e.Node;
                if (node.Tag is Extension)
                {
                    Extension extension = node.Tag as Extension;
					string label = e.Label;
					// Editing happens by default with the current name, so we only want to check
					// it if it's different than the current name.
					if ((label != null) && (!this.JoinControl.IsUniqueExtensionName(label)) &&
						(label != extension.Name))
					{
						string message = String.Format(LocalizedStrings.GetString("JoinControl.NameAreadyInUse"), label);
                        MessageBox.Show(this.ParentForm, message);
						// Cancelling makes the tree keep its old text, and no command is created.
						e.CancelEdit = true;
						return;
					}
                    // When the edit is not cancelled, the node takes the new label. The command
                    // then renames the model object to match.
                    this.RenameExtension(extension, e.Label);
                }
                else if (node.Tag is Relate)
                {
                    this.RenameRelate(node.Tag as Relate, e.Label);
                }
            }
        }
        #endregion
        #region Rename

        private void RenameExtension(Extension extension, string newName)
        {
            CommandHandler.FindCommandHandler(this).AddCommand(new RenameExtensionCommand(extension, newName));
        }

        private void RenameRelate(Relate relate, string newName)
        {
            CommandHandler.FindCommandHandler(this).AddCommand(new RenameRelateCommand(relate, newName));
        }
        #endregion
        #region Event handlers

        /// <summary>
        /// The root shows the source name and has no model object behind it, so it cannot be
        /// renamed.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node == RootNode)
                e.CancelEdit = true;
        }

        /// <summary>
        /// Subscribers to AfterSelect are called before the toolbar is refreshed.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (AfterSelect != null)
                AfterSelect(sender, e);
            this.UpdateUI();
        }

        /// <summary>
        /// Refreshes the root text for an unnamed source and sets the toolbar for the selected
        /// node's kind. New stays enabled for every kind, while Delete is off only for the root.
        /// SelectedNode must not be null here.
        /// </summary>
        private void UpdateUI()
        {
            string resourceId = string.Empty;
			if (FeatureSource != null && FeatureSource.Name == null)
			{
                FeatureSourceEditor editor = FeatureSourceEditor.FindFeatureSourceEditor(this);
                // For an unnamed source this leaves the text filled with an empty string unless
                // the hosting editor has ResourceInfo.
                if ((editor != null) && (editor.ResourceInfo != null))
                    resourceId = editor.ResourceInfo.Name;
                RootNode.Text = String.Format(LocalizedStrings.GetString("JoinControlTree.RootNodeText"), resourceId);
			}
            // Update toolbar
            if (treeView.SelectedNode.Tag is Extension)
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewSecondaryJoin");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteExtendedFeatureClass");
                this.toolBarButtonDelete.Enabled = true;
            }
            else if (treeView.SelectedNode.Tag is Relate)
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewSecondaryJoin");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteSecondaryJoin");
                this.toolBarButtonDelete.Enabled = true;
            }
            else
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewExtendedFeatureClass");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteExtendedFeatureClass");
                this.toolBarButtonDelete.Enabled = false;
            }
        }
		
        /// <summary>
        /// Extension and relate nodes that are not selected use default drawing, unless the
        /// extension cannot meet the source's schema or the relate has no properties. Those are
        /// drawn as gray text. Selected nodes are always painted by hand: highlight colors when the
        /// tree has focus, and control colors otherwise.
        /// </summary>
        private void treeView_DrawNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
            Font font = e.Node.NodeFont;
            if (font == null)
                font = treeView.Font;
            if ((e.State & TreeNodeStates.Selected) == 0)
            {
                if (e.Node.Tag is Extension)
                {
                    Extension extension = e.Node.Tag as Extension;
                    if (!this.FeatureSource.CanMeetSchema(extension))
                    {
                        e.DrawDefault = false;
                        // Each brush is disposed right after it is used, because a new one is
                        // created on every paint.
                        Brush b = new SolidBrush(SystemColors.GrayText);
                        // Inflate widens the bounds by 2 pixels on each side. Example: x 10 and
                        // width 50 become x 8 and width 54.
                        e.Graphics.DrawString(e.Node.Text, font, b, Rectangle.Inflate(e.Bounds, 2, 0));
                        b.Dispose();
                    }
                }
                else if (e.Node.Tag is Relate)
                {
                    Relate relate = e.Node.Tag as Relate;
                    if (relate.GetRelatePropertiesCount() == 0)
                    {
                        e.DrawDefault = false;
                        Brush b = new SolidBrush(SystemColors.GrayText);
                        e.Graphics.DrawString(e.Node.Text, font, b, Rectangle.Inflate(e.Bounds, 2, 0));
                        b.Dispose();
                    }
                }
            }
            else
            {
                e.DrawDefault = false;
                Rectangle r = Rectangle.Inflate(e.Bounds, 2, 0);
                if (treeView.Focused)
                {
                    Brush brush = new SolidBrush(SystemColors.Highlight);
                    e.Graphics.FillRectangle(brush, r);
                    brush.Dispose();
                    brush = new SolidBrush(SystemColors.HighlightText);
                    e.Graphics.DrawString(e.Node.Text, font, brush, r);
                    brush.Dispose();
                }
                else
                {
                    Brush brush = new SolidBrush(SystemColors.Control);
                    e.Graphics.FillRectangle(brush, r);
                    brush.Dispose();
                    brush = new SolidBrush(SystemColors.ControlText);
                    e.Graphics.DrawString(e.Node.Text, font, brush, r);
                    brush.Dispose();
                }
            }
        }
        /// <summary>
        /// Called on every DragOver. The same collapsed node that has children expands once the
        /// hover has lasted more than 1000 ms. Example: the node is entered at 0 ms, is still
        /// collapsed at 400 ms, and expands on the first DragOver after 1000 ms. A different, null,
        /// expanded or leaf node restarts the timer.
        /// </summary>
        void ProcessNodeExpansion(TreeNode node)
        {
            if (node != null && !node.IsExpanded && node.Nodes.Count > 0)
            {
                if (node == prevNode)
                {
                    TimeSpan hoverTime = DateTime.Now.Subtract(hoverStart);
                    if (hoverTime.TotalMilliseconds > 1000.0)
                        node.Expand();
                }
                else
                {
                    prevNode = node;
                    hoverStart = DateTime.Now;
                }
            }
            else
            {
                prevNode = node;
                hoverStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Restores the previous node before saving the new one's color. Hovering the same node
        /// twice first puts back its real color and then saves that again, so prevColor never
        /// becomes HighlightColor.
        /// </summary>
        void HighlightNode(TreeNode node)
        {
            //Restore the color of the Previous Node
            //If the mouse is all the way to the bottom we might have a null node.
            if (prevTreeNode != null)
                prevTreeNode.BackColor = prevColor;

            if (node != null)
            {
                //Change the color of the node under the mouse.
                prevColor = node.BackColor;
                node.BackColor = HighlightColor;
                prevTreeNode = node;
            }
        }
        
        /// <summary>
        /// One dropped resource is expected. A drop on empty space or on the root creates an
        /// extension. A drop on an extension adds a relate to it, and a drop on a relate adds one
        /// to that relate's parent extension. The resource id is FullName, a dot and the
        /// ResourceType name, so a FullName of A/B with a type whose ToString is T gives A/B.T.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            // Focus first, so the new node selected by the create methods is painted with the
            // focused highlight colors.
            treeView.Focus();
            TreeNode node = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            ArrayList list = ((Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData")).transferResources;
            if (list.Count > 1)
            {
                MessageBox.Show(LocalizedStrings.GetString("JoinControlTree.OnlyOneFeatureSource"));
            }
            else if ((node == null) || (node.ImageIndex == RootImageIndex))
            {
                Autodesk.MisaLor.Studio.Site.ResourceInfo ri = (Autodesk.MisaLor.Studio.Site.ResourceInfo)list[0];
                string resourceId = ri.FullName + "." + ri.ResourceType.ToString();
                this.CreateNewExtension(resourceId);
            }
            else
            {
                TreeNode parentNode = (node.ImageIndex == JoinImageIndex) ? node.Parent : node;
                Autodesk.MisaLor.Studio.Site.ResourceInfo ri = (Autodesk.MisaLor.Studio.Site.ResourceInfo)list[0];
                string resourceId = ri.FullName + "." + ri.ResourceType.ToString();
                this.CreateNewRelate(parentNode.Tag as Extension, resourceId);
            }
            // Clears the drag highlight whichever branch was taken, including the rejected
            // multi-resource case.
            if (prevTreeNode != null)
                prevTreeNode.BackColor = prevColor;
        }

        private void treeView_DragLeave(object sender, EventArgs e)
        {
            //Restore color for the last node the mouse passed over
            if (prevTreeNode != null)
                prevTreeNode.BackColor = prevColor;
        }

        /// <summary>
        /// Handles hover-to-expand and highlighting, and scrolls when the pointer is within 5
        /// pixels of the top or bottom edge. Example: with a client height of 200, Y at 196 is at
        /// least 195, so the next visible node is scrolled into view. The Link effect is granted
        /// only to data that JoinControl_old recognizes as a feature source resource, and with None
        /// the drop does not take place.
        /// </summary>
        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            Point pt = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = treeView.GetNodeAt(pt);
            //Restore color for the last node passed
            this.ProcessNodeExpansion(node);			
			this.HighlightNode(node);
            if (pt.Y <= 5 && node != null && node.PrevVisibleNode != null)
            {
                node.PrevVisibleNode.EnsureVisible();
            }
            if (pt.Y >= treeView.ClientSize.Height - 5 && node != null && node.NextVisibleNode != null)
            {
                node.NextVisibleNode.EnsureVisible();
            }
			if (JoinControl_old.ContainsFeatureSourceResource(e.Data))
				e.Effect = DragDropEffects.Link;
			else
				e.Effect = DragDropEffects.None;
        }
        #endregion
        #region AfterSelect

        /// <summary>
        /// Raised after each tree selection with the tree as sender, before the toolbar is
        /// refreshed.
        /// </summary>
        public event System.Windows.Forms.TreeViewEventHandler AfterSelect;
        #endregion
        #region Commands

        /// <summary>
        /// Removes an extension and can undo that. The index is captured when the command is built,
        /// before Execute removes the extension, so Undo puts it back at the same position.
        /// </summary>
        private class RemoveExtensionCommand : Command.Command
        {
            private FeatureSource featureSource;
            private Extension extension;
            private int position;

            public RemoveExtensionCommand(FeatureSource featureSource, Extension extension)
            {
                this.featureSource = featureSource;
                this.extension = extension;
                this.position = this.featureSource.GetExtensions().IndexOf(extension);
            }

            public override void Execute()
            {
                base.Execute();
                this.featureSource.RemoveExtension(extension);
            }

            public override void Undo()
            {
                base.Undo();
                this.featureSource.InsertExtension(position, extension);
            }
        }

        /// <summary>
        /// Removes a relate from its extension. The relate's index is recorded at construction so
        /// Undo can reinsert it where it was.
        /// </summary>
        private class RemoveRelateCommand : Command.Command
        {
            private Extension extension;
            private Relate relate;
            private int position;

            public RemoveRelateCommand(Extension extension, Relate relate)
                : base(LocalizedStrings.GetString("JoinControlTree.RemoveRelationship"))
            {
                this.extension = extension;
                this.relate = relate;
                this.position = extension.GetAttributeRelates().IndexOf(relate);
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.RemoveAttributeRelate(relate);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.InsertAttributeRelate(position, relate);
            }
        }

        /// <summary>
        /// Appends the extension at the end of the source on each Execute and removes it on Undo.
        /// The Extension getter lets the creator find the node that the change event produced.
        /// </summary>
        private class CreateNewExtensionCommand : Command.Command
        {
            private FeatureSource featureSource;
            private Extension extension;

            public Extension Extension
            {
                get { return extension; }
            }

            public CreateNewExtensionCommand(FeatureSource featureSource, Extension extension)
                : base(LocalizedStrings.GetString("JoinControlTree.CreateNewExtension"))
            {
                this.featureSource = featureSource;
                this.extension = extension;
            }

            public override void Execute()
            {
                base.Execute();
                this.featureSource.InsertExtension(this.featureSource.GetExtensionsCount(), this.extension);
            }

            public override void Undo()
            {
                base.Undo();
                this.featureSource.RemoveExtension(this.extension);
            }
        }

        /// <summary>
        /// Appends the relate to its extension on Execute and removes that same object on Undo.
        /// </summary>
        private class CreateNewRelateCommand : Command.Command
        {
            private Extension extension;
            private Relate relate;

            public CreateNewRelateCommand(Extension extension, Relate relate)
                : base(LocalizedStrings.GetString("JoinControlTree.CreateNewRelate"))
            {
                this.extension = extension;
                this.relate = relate;
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.InsertAttributeRelate(extension.GetAttributeRelatesCount(), relate);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.RemoveAttributeRelate(relate);
            }
        }

        /// <summary>
        /// The old name is read at construction, so Undo restores the name the extension had when
        /// the edit was committed.
        /// </summary>
        private class RenameExtensionCommand : Command.Command
        {
            private string newName;
            private string oldName;
            private Extension extension;

            public RenameExtensionCommand(Extension extension, string newName)
            {
                this.newName = newName;
                this.oldName = extension.Name;
                this.extension = extension;
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.Name = newName;
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.Name = oldName;
            }
        }

        /// <summary>
        /// Works like RenameExtensionCommand for a relate: the name is captured at construction,
        /// and Undo restores it.
        /// </summary>
        private class RenameRelateCommand : Command.Command
        {
            private string newName;
            private string oldName;
            private Relate relate;

            public RenameRelateCommand(Relate relate, string newName)
            {
                this.newName = newName;
                this.oldName = relate.Name;
                this.relate = relate;
            }

            public override void Execute()
            {
                base.Execute();
                this.relate.Name = newName;
            }

            public override void Undo()
            {
                base.Undo();
                this.relate.Name = oldName;
            }
        }
        #endregion
    }
}
