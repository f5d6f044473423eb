/*
 * Shows a feature source as a tree with one root node, one child per extension, and under each
 * extension its relates followed by its calculations; each node's Tag holds the object it stands
 * for. Apart from the full rebuild when FeatureSource is set, nodes are added, rebuilt and removed
 * only by featureSource_FeatureSourceChanged. User actions (toolbar New and Delete, the New
 * drop-down menu, label edits, and dropping a resource) queue undoable commands through the
 * CommandHandler found for this control, and those commands change the feature source, which
 * raises the event. Code that looks up a node right after adding a command therefore relies on the
 * event having already updated the tree. Image indices 0 to 3 mark root, extension, relate and
 * calculation, and drops use them to tell nodes apart.
 */
namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Gis.UI.ExpressionEditor;
    using Autodesk.MisaLor.Studio.UI.Command;
    using Autodesk.MisaLor.Studio.Fdo;
    using Autodesk.MisaLor.Studio.Feature;
    using Autodesk.MisaLor.Studio.Site;
    using Autodesk.MisaLor.Studio.Site.UI;

    /// <summary>
    /// Kept out of the designer toolbox. The control hosts the tree view and a two-button toolbar,
    /// and it needs FeatureSource and JoinControl set before users act on it.
    /// </summary>
    [ToolboxItem(false)]
    public class JoinControlTree : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Indices into imageListTree, whose images are keyed Root, Extension, Relate and
        /// Calculation at positions 0 to 3. treeView_DragDrop tests ImageIndex against the same
        /// values to tell a node's kind.
        /// </summary>
        private const int RootImageIndex = 0;
        private const int ExtensionImageIndex = 1;
        private const int JoinImageIndex = 2;
        /// <summary>
        /// Back colour for the node under the pointer during a drag. HighlightNode saves the node's
        /// own colour first so that it can be put back.
        /// </summary>
        private static Color HighlightColor = Color.LightGray;

        /// <summary>
        /// Source whose extensions are shown; its FeatureSourceChanged event drives every
        /// incremental change to the tree.
        /// </summary>
        FeatureSource featureSource;
        /// <summary>
        /// Provides unique-name generation, name checks and the drag-data test used by the create,
        /// rename and drag handlers.
        /// </summary>
        JoinControl joinControl;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton toolBarButtonNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ImageList imageListTreeToolbar;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.ContextMenu menuBarButtonNew;
        private System.Windows.Forms.MenuItem menuItemNewJoin;
        private System.Windows.Forms.MenuItem menuItemNewCalculation;

        public JoinControlTree()
        {
            InitializeComponent();
        }

        public FeatureSource FeatureSource
        {
            get
            {
                return this.featureSource;
            }
            // Moves the change subscription from the old source to the new one before rebuilding,
            // so a replaced source no longer updates this tree. A null value leaves no
            // subscription and a tree holding only the untitled root.
            set
            {
                if (this.featureSource != null)
                    this.featureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(this.featureSource_FeatureSourceChanged);

                this.featureSource = value;

                if (this.featureSource != null)
                    this.featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(this.featureSource_FeatureSourceChanged);

                this.GenerateTree();
            }
        }

        /// <summary>
        /// Must be set before any create, rename or drag action, since those handlers call into it
        /// without checking for null.
        /// </summary>
        public JoinControl JoinControl
        {
            get
            {
                return this.joinControl;
            }
            set
            {
                this.joinControl = value;
            }
        }

        /// <summary>
        /// Keeps the tree in step with the feature source. Extension events map directly to add,
        /// remove or update, and changes to relates and calculations are turned into an update of
        /// the owning extension node.
        /// </summary>
        private void featureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded:
                    this.AddExtension(arg.Data as Extension);
                    break;

                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved:
                    this.RemoveExtension(arg.Data as Extension);
                    break;
                
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated:
                    this.UpdateExtension(arg.Data as Extension);
                    break;

                // Adding or changing a relate or calculation only affects its own extension, so
                // that extension node is relabelled or rebuilt rather than the whole tree.
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateUpdated:
                    this.UpdateExtension((arg.Data as Relate).Extension);
                    break;
               
                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationUpdated:
                    this.UpdateExtension((arg.Data as CalculatedProperty).Extension);
                    break;

                // Dependents are removed first, each through its own command, and only then is the
                // owning extension node brought in line with what is left.
                case FeatureSourceEventArgs.ChangeTypeEnum.RelateRemoved:
                    Relate relateToRemove = arg.Data as Relate;
                    if (relateToRemove != null)
                    {
                        this.RemoveDependentRelates(relateToRemove);
                        this.UpdateExtension(relateToRemove.Extension);
                    }
                    break;

                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationRemoved:
                    CalculatedProperty calculationToRemove = arg.Data as CalculatedProperty;
                    if (calculationToRemove != null)
                    {
                        this.RemoveDependentCalculations(calculationToRemove);
                        this.UpdateExtension(calculationToRemove.Extension);
                    }
                    break;

                // Adding or removing a relate property changes whether the relate is drawn greyed,
                // but it does not change the tree's structure.
                case FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyRemoved:
                    TreeNode updateNode = this.FindNode(this.RootNode, (arg.Data as RelateProperty).Relate.Extension);
                    if (updateNode != null)
                    {
                        // Sets the label to a different value and back, so the extension node is
                        // refreshed and treeView_DrawNode runs again for it without the label
                        // changing.
                        string text = updateNode.Text;
                        updateNode.Text = text + " ";
                        updateNode.Text = text;
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends after the root's last child, so extensions added after the initial build are not
        /// kept in name order.
        /// </summary>
        private void AddExtension(Extension extension)
        {
            this.InsertExtension(this.RootNode.Nodes.Count, extension);
        }

        /// <summary>
        /// Builds the extension node with all its relate and calculation children before inserting
        /// it, then expands it so that they show. The index must be from 0 to the root's current
        /// child count.
        /// </summary>
        private void InsertExtension(int index, Extension extension)
        {
            TreeNode[] relates = this.CreateExtensionNodes(extension);

            TreeNode node = new TreeNode();
            node.Tag = extension;
            node.Text = extension.Name;
            node.SelectedImageIndex = node.ImageIndex = ExtensionImageIndex;
            node.Nodes.AddRange(relates);
            this.RootNode.Nodes.Insert(index, node);

            node.Expand();
        }

        /// <summary>
        /// Does nothing when no node carries this extension.
        /// </summary>
        private void RemoveExtension(Extension extension)
        {
            TreeNode node = this.FindNode(this.RootNode, extension);

            if (node != null)
                this.treeView.Nodes.Remove(node);
        }

        /// <summary>
        /// Brings an extension node in line with its extension. If any child's Tag is no longer
        /// among the extension's relates or calculations, or the child count differs, the node is
        /// rebuilt in place. Otherwise only labels that differ are reassigned. Example: two relates
        /// and one calculation are shown as three children; after a relate is added the counts are
        /// 3 against 4, so the node is rebuilt.
        /// </summary>
        private void UpdateExtension(Extension extension)
        {
            TreeNode node = this.FindNode(this.RootNode, extension);

            if (node != null)
            {
                List<Relate> relates = extension.GetAttributeRelates();
                List<CalculatedProperty> calculations = extension.GetCalculations();

                bool nodeTypesMatch = true;
                // Contains uses the objects' equality. A child tagged with something that is
                // neither a relate nor a calculation also forces a rebuild.
                foreach (TreeNode childNode in node.Nodes)
                {
                    Relate relate = childNode.Tag as Relate;
                    if (relate != null)
                    {
                        if (!relates.Contains(relate))
                        {
                            nodeTypesMatch = false;
                            break;
                        }
                    }
                    else
                    {
                        CalculatedProperty calculatedProperty = childNode.Tag as CalculatedProperty;
                        if (calculatedProperty == null || !calculations.Contains(calculatedProperty))
                        {
                            nodeTypesMatch = false;
                            break;
                        }
                    }
                }

                if (!nodeTypesMatch || node.Nodes.Count != relates.Count + calculations.Count)
                {
                    // The index is read before removal so the rebuilt node takes the same place
                    // among the extension nodes.
                    int index = node.Index;
                    this.treeView.Nodes.Remove(node);
                    this.InsertExtension(index, extension);
                }
                else
                {
                    // Counts and membership match, so the children are kept and only names that
                    // differ are copied into labels.
                    if (node.Text != extension.Name)
                        node.Text = extension.Name;

                    foreach (TreeNode childNode in node.Nodes)
                    {
                        Relate relate = childNode.Tag as Relate;
                        if (relate != null)
                        {
                            if (childNode.Text != relate.Name)
                                childNode.Text = relate.Name;
                        }
                        else
                        {
                            CalculatedProperty calculatedProperty = childNode.Tag as CalculatedProperty;
                            if (calculatedProperty != null && childNode.Text != calculatedProperty.Name)
                                childNode.Text = calculatedProperty.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the relates in the same extension that FindChainJoinDependencies reports as
        /// depending on the removed relate. Each one goes through RemoveNode as its own command, so
        /// each raises its own RelateRemoved event, and that event looks for its dependents in
        /// turn.
        /// </summary>
        private void RemoveDependentRelates( Relate theRelate)
        {
            ArrayList aStack = new ArrayList();
            aStack = RelateProperties.FindChainJoinDependencies(theRelate.Extension, theRelate.Name, aStack);
            if (aStack.Count > 0)
            {
                string listReferences = "";
                // Joins the names into one readable list. For A, B and C this gives A, then Comma
                // plus " B", then CommaAnd plus " C". For two names it gives A, then CommaAnd plus
                // " B".
                for (int i = 0; i < aStack.Count; i++)
                {
                    if (i == 0)
                        listReferences = listReferences + aStack[i];
                    else if (i > 0 && i < aStack.Count - 1)
                        listReferences = listReferences + LocalizedStrings.GetString("JoinControlTree.Comma") + " " + aStack[i];
                    else if (i == aStack.Count - 1)
                        listReferences = listReferences + LocalizedStrings.GetString("JoinControlTree.CommaAnd") + " " + aStack[i];
                }

                string message = string.Format(LocalizedStrings.GetString("JoinControlTree.DeleteDependentJoins"), listReferences);
                // Starts as OK, so dependents are deleted without asking unless the selected
                // node's label equals the removed relate's name.
                DialogResult result = DialogResult.OK;
                if (this.treeView.SelectedNode.Text == theRelate.Name)
                {
                    ConfirmationDialog dlg = new ConfirmationDialog();
                    dlg.DescriptionText = message;
                    result = dlg.ShowDialog();
                }

                // Yes or OK counts as consent. Any other dialog result leaves the dependents in
                // place.
                if (result == DialogResult.Yes || result == DialogResult.OK)
                {
                    foreach (string reference in aStack)
                    {
                        // Every relate of the extension whose name equals a listed reference is
                        // removed if its node is still in the tree.
                        foreach (Relate rel in theRelate.Extension.GetAttributeRelates())
                        {
                            string relName = rel.Name;
                            if (reference == relName)
                            {
                                TreeNode delNode = FindNode(RootNode, rel);
                                if (delNode != null)
                                    RemoveNode(delNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the calculations in the same extension whose expressions depend, directly or
        /// through others, on the removed calculation. Each one is removed through RemoveNode, so
        /// each raises its own CalculationRemoved event.
        /// </summary>
        private void RemoveDependentCalculations(CalculatedProperty calculation)
        {
            if (calculation != null)
            {
                // The removed calculation's expression is added by hand, so the dependency check
                // can still see it. Hashtable.Add throws on a duplicate key, so its name must not
                // also come back from GetCalculations.
                Hashtable calcExpressions = new Hashtable();
                calcExpressions.Add(calculation.Name, calculation.Expression);
                foreach (CalculatedProperty calc in calculation.Extension.GetCalculations())
                {
                    calcExpressions.Add(calc.Name, calc.Expression);
                }

                ArrayList dependentNames = CalculationUtil.CheckForDependencies(calculation.Name, calcExpressions);
                // A count of one or less means nothing beyond the calculation itself was found.
                // Otherwise its own name is dropped and each remaining name is matched to the
                // first calculation bearing it.
                if (dependentNames.Count > 1)
                {
                    dependentNames.Remove(calculation.Name);
                    List<CalculatedProperty> calcs = calculation.Extension.GetCalculations();
                    foreach (string name in dependentNames)
                    {
                        foreach (CalculatedProperty calc in calcs)
                        {
                            if (name == calc.Name)
                            {
                                TreeNode deleteNode = FindNode(RootNode, calc);
                                if (deleteNode != null)
                                    RemoveNode(deleteNode);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Valid only after GenerateTree has run, which leaves exactly one top-level node; every
        /// lookup and insertion here starts from it.
        /// </summary>
        private TreeNode RootNode
        {
            get { return this.treeView.Nodes[0]; }
        }

        /// <summary>
        /// Orders extensions by name with String.CompareTo, which compares using the current
        /// culture; used only to sort the initial list.
        /// </summary>
        private int ExtensionComparer(Extension x, Extension y)
        {
            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Rebuilds the tree from scratch: a root node, then one node per extension in name order,
        /// all expanded, with the root selected.
        /// </summary>
        private void GenerateTree()
        {
            this.treeView.Nodes.Clear();

            TreeNode rootNode = new TreeNode();
            // A fresh object as Tag means FindNode never matches the root against a feature-source
            // object, and the root fails every Extension, Relate and CalculatedProperty type test.
            rootNode.Tag = new object(); // to make it unique
            rootNode.SelectedImageIndex = rootNode.ImageIndex = RootImageIndex;
            this.treeView.Nodes.Add(rootNode);

            if (this.FeatureSource != null)
            {
                rootNode.Text = String.Format(LocalizedStrings.GetString("JoinControlTree.RootNodeText"), this.FeatureSource.Name);

                List<Extension> extensions = this.FeatureSource.GetExtensions();
                // Sorting the list here puts the extensions in name order once; later additions
                // are appended unsorted.
                extensions.Sort(this.ExtensionComparer);
                foreach (Extension extension in extensions)
                {
                    this.AddExtension(extension);
                }
            }

            this.RootNode.ExpandAll();
            // Selecting the root raises AfterSelect, which refreshes the root label and the
            // toolbar through UpdateUI.
            this.treeView.SelectedNode = this.RootNode;
        }

        /// <summary>
        /// Name comparisons for calculations and relates, in the same manner as ExtensionComparer.
        /// </summary>
        private int AttributeComparer(CalculatedProperty x, CalculatedProperty y)
        {
            return x.Name.CompareTo(y.Name);
        }

        private int AttributeComparer(Relate x, Relate y)
        {
            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Makes one node per relate and then one per calculation, each in the extension's own
        /// order. Example: two relates and one calculation give an array of three, with the relates
        /// at 0 and 1.
        /// </summary>
        private TreeNode[] CreateExtensionNodes(Extension extension)
        {
            List<Relate> relates = extension.GetAttributeRelates();
            List<CalculatedProperty> calculations = extension.GetCalculations();

            TreeNode[] nodes = new TreeNode[relates.Count + calculations.Count];
            int index = 0;

            foreach (Relate relate in relates)
            {
                TreeNode node = new TreeNode();
                node.Text = relate.Name;
                node.Tag = relate;
                node.SelectedImageIndex = node.ImageIndex = JoinImageIndex;
                nodes[index++] = node;
            }

            foreach (CalculatedProperty calc in calculations)
            {
                TreeNode node = new TreeNode();
                node.Text = calc.Name;
                node.Tag = calc;
                // 3 is the Calculation entry of imageListTree.
                node.SelectedImageIndex = node.ImageIndex = 3;//Calculation image
                nodes[index++] = node;
            }

            return nodes;
        }
       
        /// <summary>
        /// New opens the drop-down menu of join and calculation choices. Delete removes the
        /// selected node, asking first only when it is a calculation.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            TreeNode node = this.treeView.SelectedNode;
       
            if (e.Button == this.toolBarButtonNew)
            {
                // Shows the New menu at the lower-left corner of the button.
                this.menuBarButtonNew.Show(this, new Point(this.toolBarButtonNew.Rectangle.Left, this.toolBarButtonNew.Rectangle.Bottom));               
            }

            if (e.Button == this.toolBarButtonDelete)
            {
                //If it's a Calculation, we should check for dependents
                CalculatedProperty calc = node.Tag as CalculatedProperty;
                // The check covers every calculation of the extension, the selected one included,
                // so the result always holds at least its own name.
                if (calc != null)
                {
                    Hashtable calcExpressions = new Hashtable();
                    foreach (CalculatedProperty calc2 in calc.Extension.GetCalculations())
                    {
                        calcExpressions.Add(calc2.Name, calc2.Expression);
                    }

                    ArrayList dependentNames = CalculationUtil.CheckForDependencies(calc.Name, calcExpressions);

                    string message = "";
                    string folders = "";
                    string withTheseCalculations = "";

                    ArrayList deleteList = new ArrayList();
                    deleteList.Add(calc.Name);

                    // Fewer than two names means nothing depends on it, so the shorter message is
                    // used and the second list stays empty.
                    if (dependentNames.Count < 2)
                    {
                        message = LocalizedStrings.GetString("JoinControlTree.DeleteCalculation.Message.WithoutDependentCalculations");
                        folders = ComputedPropertyUI.HumanReadableEnumeration(deleteList, "BulletList");
                    }
                    else
                    {
                        dependentNames.Remove(calc.Name);
                        message = LocalizedStrings.GetString("JoinControlTree.DeleteCalculation.Message.WithtDependentCalculations");

                        folders = ComputedPropertyUI.HumanReadableEnumeration(deleteList, "BulletList");
                        withTheseCalculations = ComputedPropertyUI.HumanReadableEnumeration(dependentNames, "BulletList");
                    }

                    string title = LocalizedStrings.GetString("JoinControlTree.DeleteCalculation.Title");
                    // The message gets the bullet list holding the calculation's name as its first
                    // argument and the bullet list of dependents as its second.
                    string msg = string.Format(message, folders, withTheseCalculations);

                    // Anything but Yes cancels. Dependents are not removed here; that happens in
                    // RemoveDependentCalculations once the removal event arrives.
                    if (MessageBox.Show(msg, title, MessageBoxButtons.YesNo) != DialogResult.Yes)
                        return;
                }

                //It is safe to delete
                this.RemoveNode(node);
            }
        }

        /// <summary>
        /// Picks the node to select next, then issues the removal command matching the node's Tag.
        /// The node itself leaves the tree through the change event that the command causes.
        /// </summary>
        private void RemoveNode(TreeNode node)
        {
            // if it's the last node under its parent, move up to deleted node's parent
            // otherwise move down to deleted node's next sibling
            TreeNode newNode = ((node.NextNode == null) ? node.Parent : node.NextNode);

            // A node whose Tag is none of the three kinds, such as the root, gets no command.
            Extension extension = node.Tag as Extension;
            if (extension != null)
            {
                // remove the extension from the feature source
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new RemoveExtensionCommand(this.FeatureSource, extension));
            }
            else
            {
                Relate relate = node.Tag as Relate;
                if (relate != null)
                {
                    // remove the relate from the extension
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    // Relate and calculation nodes are always direct children of an extension
                    // node, so the parent's Tag is their owning extension.
                    commandHandler.AddCommand(new RemoveRelateCommand((Extension)node.Parent.Tag, relate));
                }
                else
                {
                    CalculatedProperty calculation = node.Tag as CalculatedProperty;

                    if (calculation != null)
                    {
                        // remove the calculation from the extension
                        CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                        commandHandler.AddCommand(new RemoveCalculationCommand((Extension)node.Parent.Tag, calculation));
                    }
                }
            }

            // move to next sibling after the deleted node or to its parent
            if (newNode != null)
                this.treeView.SelectedNode = newNode;
        }

        /// <summary>
        /// Returns true only when the current editor lists feature classes and one of them can
        /// serve as the primary class. That class is returned in primaryClass, and in every other
        /// case a missing-class message is shown.
        /// </summary>
        private bool ValidateFeatureSources(out FeatureClass primaryClass,
            ref string resourceId)
        {
            bool allSourceClassesValid = false;
            primaryClass = null;

            FeatureSourceEditor currentEditor = FeatureSourceEditor.FindFeatureSourceEditor(this);

            List<FeatureClass> classes = currentEditor.GetCurrentResourceFeatureClasses(null, true);
            if (classes != null)
            {
                primaryClass = this.GetDefaultableFeatureClass(classes);
                if (primaryClass == null)
                    MessageBox.Show(this.ParentForm, LocalizedStrings.GetString("JoinControlTree.MissingFeatureClass"));
                else
                    allSourceClassesValid = true;
            }
            else
            {
                MessageBox.Show(this.ParentForm, LocalizedStrings.GetString("JoinControlTree.MissingFeatureClass"));
            }

            return allSourceClassesValid;
        }

        /// <summary>
        /// Creates a new extension on the first usable feature class, holding either one empty join
        /// or one empty calculation, and starts editing its name. An unsaved source has to be saved
        /// first.
        /// </summary>
        private void CreateNewExtension( string resourceId, bool addJoin)
        {
            FeatureClass primaryClass;
            bool abortedSave = false;

            // A null Name marks a source that has not been saved yet; the user is asked to save
            // before creating.
            if (this.FeatureSource.Name == null)
            {
                string saveMessage;
                string title;

                if (addJoin)
                {
                    saveMessage = LocalizedStrings.GetString("JoinControl.SaveFeatureSource");
                    title = LocalizedStrings.GetString("JoinControlTree.NewJoin");
                }
                else
                {
                    saveMessage = LocalizedStrings.GetString("JoinControl.SaveFeatureSourceCalculation");
                    title = LocalizedStrings.GetString("JoinControlTree.NewCalculation");
                }

                DialogResult result = MessageBox.Show(saveMessage, title,
                        MessageBoxButtons.OKCancel);
                if (result == DialogResult.OK)
                {
                    // SaveFeatureSource's result is stored as abortedSave, so a true result stops
                    // creation, as Cancel does.
                    abortedSave = MisaLorStudio.GetInstance().SaveFeatureSource(FeatureSourceEditor.FindFeatureSourceEditor(this));
                }
                else
                {
                    abortedSave = true;
                }
            }

            if (!abortedSave && this.ValidateFeatureSources(out primaryClass, ref resourceId))
            {
                Extension extension = new Extension();
                // The default name comes from the JoinName format filled with the primary class
                // name, then is made unique among existing extensions.
                string extensionName = string.Format(LocalizedStrings.GetString("JoinControlTree.JoinName"), 
                    primaryClass.Name);
                extension.Name = joinControl.GenerateUniqueExtensionName(extensionName);
                extension.FeatureClass = primaryClass.QualifiedName;

                if (addJoin)
                {
                    Relate relate = new Relate();
                    relate.AttributeClass = string.Empty;

                    string newName = LocalizedStrings.GetString("JoinControlTree.NewJoin");
                    relate.Name = joinControl.GenerateUniqueRelateName(extension, newName);
                    relate.ResourceId = string.Empty;

                    // The relate is put into the extension before the command runs, so the node
                    // built from the change event already holds it.
                    extension.InsertAttributeRelate(extension.GetAttributeRelatesCount(), relate);

                    CreateNewExtensionCommand command = new CreateNewExtensionCommand(this.FeatureSource, extension);
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    commandHandler.AddCommand(command);

                    // Relies on the command having run and the change event having added the node;
                    // FindNode returns null otherwise.
                    TreeNode newNode = this.FindNode(this.RootNode, command.Extension);

                    newNode.EnsureVisible();
                    this.treeView.SelectedNode = newNode;
                    // Editing starts on the extension node, not on its new join, so the user names
                    // the extension first.
                    newNode.BeginEdit();

                    return;
                }

                else  //Should be Calculation
                {
                    string newName = LocalizedStrings.GetString("JoinControlTree.NewCalculation");
                    CalculatedProperty calculation = new CalculatedProperty();
                    calculation.Name = joinControl.GenerateUniqueCalculationName(extension, newName);
                    calculation.Expression = "";

                    // The calculation is placed at the end of the extension before the command, so
                    // the built node already has the calculation child.
                    extension.InsertCalculation(extension.GetCalculationsCount(), calculation);

                    CreateNewExtensionCommand command = new CreateNewExtensionCommand(this.FeatureSource, extension);
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    commandHandler.AddCommand(command);

                    TreeNode newNode = this.FindNode(this.RootNode, command.Extension);

                    newNode.EnsureVisible();
                    this.treeView.SelectedNode = newNode;
                    newNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Returns the first class that has at least one property and is not raster, or null when
        /// none qualifies, including for an empty list.
        /// </summary>
        private FeatureClass GetDefaultableFeatureClass(
            List<FeatureClass> classes)
        {
            FeatureClass defaultableClass = null;
            foreach (FeatureClass possibleDefault in classes)
            {
                if (possibleDefault.FeatureProperties.Count > 0 && !this.IsRasterFeatureClass(possibleDefault))
                {
                    defaultableClass = possibleDefault;
                    break;
                }
            }

            return defaultableClass;
        }

        /// <summary>
        /// Treats a class as raster when it has exactly two properties and each is either an
        /// identity property or a BLOB. Example: an identity ID plus a BLOB image is raster; an
        /// identity ID plus a string name is not.
        /// </summary>
        private bool IsRasterFeatureClass(FeatureClass featureClass)
        {
            bool rasterFeatureClass = (featureClass.FeatureProperties.Count == 2);

            if (rasterFeatureClass)
            {
                foreach (FeatureProperty property in featureClass.FeatureProperties)
                {
                    if (!property.IsIdentity && (property.DataType
                        != FeatureDataType.DataType_BLOB))
                    {
                        rasterFeatureClass = false;
                        break;
                    }
                }
            }

            return rasterFeatureClass;
        }        
        
        /// <summary>
        /// Appends an empty join to an existing extension through a command, then selects its node
        /// and starts editing the name. Nothing happens unless ValidateFeatureSources succeeds.
        /// </summary>
        private void CreateNewRelate(Extension extension, string resourceId)
        {
            FeatureClass primaryClass;

            if (this.ValidateFeatureSources(out primaryClass, ref resourceId))
            {
                Relate relate = new Relate();
                relate.AttributeClass = string.Empty;

                string newName = LocalizedStrings.GetString("JoinControlTree.NewJoin");
                relate.Name =joinControl.GenerateUniqueRelateName(extension, newName);
                relate.ResourceId = string.Empty;
                
                CreateNewRelateCommand command = new CreateNewRelateCommand(extension, relate);
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(command);
                
                // The relate's node is expected to exist once the command has run; FindNode
                // returns null otherwise.
                TreeNode newNode = this.FindNode(this.RootNode, relate);

                newNode.EnsureVisible();
                this.treeView.SelectedNode = newNode;
                newNode.BeginEdit();
            }
        }

        /// <summary>
        /// Same steps as CreateNewRelate, for a calculation with an empty expression, which
        /// treatment by treeView_DrawNode shows greyed until an expression is given.
        /// </summary>
        private void CreateNewCalculation(Extension extension, string resourceId)
        {
            FeatureClass primaryClass;

            if (this.ValidateFeatureSources(out primaryClass, ref resourceId))
            {
                string newName = LocalizedStrings.GetString("JoinControlTree.NewCalculation");
                CalculatedProperty calculation = new CalculatedProperty();
                calculation.Name = joinControl.GenerateUniqueCalculationName(extension, newName);
                calculation.Expression = "";

                CreateNewCalculationCommand command = new CreateNewCalculationCommand(extension, calculation);
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(command);

                TreeNode newNode = this.FindNode(this.RootNode, calculation);

                newNode.EnsureVisible();
                this.treeView.SelectedNode = newNode;
                newNode.BeginEdit();
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose Tag is the same object
        /// reference as tag, or null. Object == compares references, so an equal but distinct
        /// object is not found.
        /// </summary>
        private TreeNode FindNode(TreeNode node, object tag)
        {
            TreeNode matchingNode = null;

            if (node.Tag == tag)
            {
                matchingNode = node;
            }
            else
            {
                TreeNode foundNode = null;

                foreach (TreeNode subnode in node.Nodes)
                {
                    foundNode = this.FindNode(subnode, tag);

                    if (foundNode != null)
                    {
                        matchingNode = foundNode;
                        break;
                    }
                }
            }
            return matchingNode;
        }

        /// <summary>
        /// Validates a finished label edit and, if it is accepted, renames the tagged object
        /// through a command. A rejected edit shows a message and sets CancelEdit so the old label
        /// stays.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender,
            NodeLabelEditEventArgs e)
        {
            // Label is null when the edit ended without a change, so nothing is checked or
            // renamed.
            if (e.Label != null)
            {
                TreeNode node = e.Node;
                Extension extension = node.Tag as Extension;

                if (extension != null)
                {
                    // A name already in use is rejected unless it is the node's current name, so
                    // keeping the same name passes.
                    if ((e.Label != null) && (!this.JoinControl.IsUniqueExtensionName(e.Label))
                        && (e.Label != extension.Name))
                    {
                        string nameExistsMsg = string.Format(LocalizedStrings.GetString("JoinControl.NameAreadyInUse"), e.Label);
                        MessageBox.Show(this.ParentForm, nameExistsMsg);
                        e.CancelEdit = true;
                    }
                    else
                    {
                        this.RenameExtension(extension, e.Label);
                    }
                }
                else
                {
                    Relate relate = node.Tag as Relate;

                    if (relate != null)
                    {
                        if ((e.Label != null) && (!this.JoinControl.IsUniqueRelateName(relate.Extension, e.Label))
                            && (e.Label != relate.Name))
                        {
                            string nameExistsMsg = string.Format(LocalizedStrings.GetString("JoinControl.RelateNameAreadyInUse"), e.Label);
                            MessageBox.Show(this.ParentForm, nameExistsMsg);
                            e.CancelEdit = true;
                        }
                        else
                        {
                            this.RenameRelate(relate, e.Label);
                        }
                    }
                    else
                    {
                        CalculatedProperty calculation = node.Tag as CalculatedProperty;
                        if (calculation != null)
                        {
                            // Calculations get the most checks, in this order: non-empty, unique
                            // within the extension, at most 30 characters, and no colon or dot.
                            if ((e.Label == null) || (e.Label.Length == 0))
                            {
                                string nameExistsMsg = LocalizedStrings.GetString("JoinControl.CalculationNameEmpty");
                                MessageBox.Show(this.ParentForm, nameExistsMsg);
                                e.CancelEdit = true;
                            }
                            else if ((e.Label != null) && (!this.JoinControl.IsUniqueCalculationName(calculation.Extension, e.Label)) && (e.Label != calculation.Name))
                            {
                                string nameExistsMsg = string.Format(LocalizedStrings.GetString("JoinControl.CalculationNameAreadyInUse"), e.Label);
                                MessageBox.Show(this.ParentForm, nameExistsMsg);
                                e.CancelEdit = true;
                            }
                            else if(e.Label.Length > 30)
                            {
                                string nameExistsMsg = LocalizedStrings.GetString("JoinControl.TooLongCalculationName");
                                MessageBox.Show(this.ParentForm, nameExistsMsg);
                                e.CancelEdit = true;
                            }
                            else if (e.Label.Contains(":") || e.Label.Contains(".")) //cannot contains : or .
                            {
                                string nameExistsMsg = LocalizedStrings.GetString("JoinControl.InvalidCalculationName");
                                MessageBox.Show(this.ParentForm, nameExistsMsg);
                                e.CancelEdit = true;
                            }
                            else
                            {
                                this.RenameCalculation(calculation, e.Label);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The three rename helpers wrap the new name in a command, so a rename can be undone.
        /// </summary>
        private void RenameExtension(Extension extension, string newName)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            RenameExtensionCommand command = new RenameExtensionCommand(extension, newName);
            commandHandler.AddCommand(command);
        }

        private void RenameCalculation(CalculatedProperty calculation, string newName)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            RenameCalculationCommand command = new RenameCalculationCommand(calculation, newName);
            commandHandler.AddCommand(command);
        }

        private void RenameRelate(Relate relate, string newName)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            RenameRelateCommand command = new RenameRelateCommand(relate, newName);
            commandHandler.AddCommand(command);
        }

        /// <summary>
        /// The root stands for the feature source itself, so its label cannot be edited.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender,
            NodeLabelEditEventArgs e)
        {
            if (e.Node == this.RootNode)
                e.CancelEdit = true;
        }

        /// <summary>
        /// Raised again from the inner tree view's AfterSelect, with the inner tree view as the
        /// sender, before the toolbar is refreshed.
        /// </summary>
        public event TreeViewEventHandler AfterSelect;

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.AfterSelect != null)
                this.AfterSelect(sender, e);

            this.UpdateUI();
        }

        /// <summary>
        /// Refreshes the root label for an unsaved source, then sets the toolbar tooltips and the
        /// Delete state for the kind of node selected. Delete is disabled only on the root.
        /// </summary>
        private void UpdateUI()
        {
            string resourceName = string.Empty;
            // An unsaved source has no Name, so the root is titled from the editor's resource
            // name, or an empty string when there is none.
            if (this.FeatureSource.Name == null)
            {
                FeatureSourceEditor currentView = FeatureSourceEditor.FindFeatureSourceEditor(this);
                if (currentView != null && currentView.ResourceInfo != null)
                    resourceName = currentView.ResourceInfo.Name;

                this.RootNode.Text = String.Format(LocalizedStrings.GetString("JoinControlTree.RootNodeText"), resourceName);
            }

            if (this.treeView.SelectedNode.Tag is Extension)
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewSecondaryJoin");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteExtendedFeatureClass");
                this.toolBarButtonDelete.Enabled = true;
            }
            else if (this.treeView.SelectedNode.Tag is Relate)
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewSecondaryJoin");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteSecondaryJoin");
                this.toolBarButtonDelete.Enabled = true;
            }
            else if (this.treeView.SelectedNode.Tag is CalculatedProperty)
            {
                this.toolBarButtonNew.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipNewSecondaryJoin");
                this.toolBarButtonDelete.ToolTipText = LocalizedStrings.GetString("JoinControlTree.TooltipDeleteCalculation");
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
        /// Draws nodes: unselected nodes are greyed when they are incomplete, and selected nodes
        /// get a filled background. Otherwise drawing is left to the tree view.
        /// </summary>
        private void treeView_DrawNode(object sender,
            DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = true;
            Font nodeFont = e.Node.NodeFont;

            if (nodeFont == null)
                nodeFont = this.treeView.Font;

            // Unselected nodes are drawn normally unless incomplete: an extension the source
            // cannot meet the schema for, a relate with no relate properties, or a calculation
            // with an empty expression. Those are drawn in grey text.
            if ((e.State & TreeNodeStates.Selected) == 0)
            {
                Extension extension = e.Node.Tag as Extension;

                if (extension != null)
                {
                    if (!this.FeatureSource.CanMeetSchema(extension))
                    {
                        e.DrawDefault = false;
                        
                        Brush grayTextBrush = new SolidBrush(SystemColors.GrayText);
                        e.Graphics.DrawString(e.Node.Text, nodeFont, grayTextBrush,
                            Rectangle.Inflate(e.Bounds, 2, 0));
                        grayTextBrush.Dispose();
                    }
                }
                else
                {
                    Relate relate = e.Node.Tag as Relate;

                    if (relate != null)
                    {
                        if (relate.GetRelatePropertiesCount() == 0)
                        {
                            e.DrawDefault = false;
                            
                            Brush grayTextBrush = new SolidBrush(SystemColors.GrayText);
                            e.Graphics.DrawString(e.Node.Text, nodeFont,
                            grayTextBrush, Rectangle.Inflate(e.Bounds, 2, 0));
                            grayTextBrush.Dispose();
                        }
                    }
                    else
                    {
                        CalculatedProperty calculation = e.Node.Tag as CalculatedProperty;
                        if (calculation != null)
                        {
                            if (calculation.Expression.Length == 0)
                            {
                                e.DrawDefault = false;

                                Brush grayTextBrush = new SolidBrush(SystemColors.GrayText);
                                e.Graphics.DrawString(e.Node.Text, nodeFont,
                                grayTextBrush, Rectangle.Inflate(e.Bounds, 2, 0));
                                grayTextBrush.Dispose();
                            }
                        }
                    }
                }
            }
            else
            {
                // Selected nodes are always drawn by hand, so the selection colour reflects
                // whether the tree view has focus.
                e.DrawDefault = false;
                // Widens the node rectangle by 2 pixels on each side; bounds at x 20 and 100 wide
                // become x 18 and 104 wide.
                Rectangle bounds = Rectangle.Inflate(e.Bounds, 2, 0);

                if (this.treeView.Focused)
                {
                    Brush blueBrush = new SolidBrush(SystemColors.Highlight);
                    e.Graphics.FillRectangle(blueBrush, bounds);
                    blueBrush.Dispose();

                    Brush whiteTextBrush = new SolidBrush(
                        SystemColors.HighlightText);
                    e.Graphics.DrawString(e.Node.Text, nodeFont,
                        whiteTextBrush, bounds);
                    whiteTextBrush.Dispose();
                }
                else
                {
                    Brush grayBrush = new SolidBrush(SystemColors.Control);
                    e.Graphics.FillRectangle(grayBrush, bounds);
                    grayBrush.Dispose();

                    Brush grayTextBrush = new SolidBrush(
                        SystemColors.ControlText);
                    e.Graphics.DrawString(e.Node.Text, nodeFont, 
                        grayTextBrush, bounds);
                    grayTextBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Drag state: prevTreeNode and prevColor let the last highlight be undone; prevNode and
        /// hoverStart time how long the pointer has stayed on one node.
        /// </summary>
        private TreeNode prevTreeNode;
        private Color prevColor;
        private TreeNode prevNode;
        private DateTime hoverStart = DateTime.Now;

        /// <summary>
        /// Expands a collapsed node with children once the pointer has stayed on it for more than
        /// one second. Any other node, or null, restarts the timer. Example: DragOver on the same
        /// node at 400 ms does nothing, and at 1100 ms it expands the node.
        /// </summary>
        private void ProcessNodeExpansion(TreeNode node)
        {
            if ((node != null) && (!node.IsExpanded) && 
                   (node.Nodes.Count > 0) &&(node == this.prevNode))
            {
                TimeSpan ts = DateTime.Now.Subtract(this.hoverStart);

                if (ts.TotalMilliseconds > 1000)
                {
                    node.Expand();
                }
            }
            else
            {
                this.prevNode = node;
                this.hoverStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Called on every DragOver. It restores the previous node's colour before saving the new
        /// node's, so the saved colour is always the node's own colour and not the highlight.
        /// </summary>
        private void HighlightNode(TreeNode node)
        {
            // clear the highlight if it was previously set
            if (this.prevTreeNode != null)
                this.prevTreeNode.BackColor = this.prevColor;

            // check if a node was identified and set it to highlighted
            if (node != null)
            {
                this.prevColor = node.BackColor;
                node.BackColor = HighlightColor;
                this.prevTreeNode = node;
            }
        }

        /// <summary>
        /// Accepts a single dropped resource. Dropping on empty space or the root creates an
        /// extension with a join; dropping on an extension, relate or calculation adds a join to
        /// that extension.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            this.treeView.Focus();

            // get the target node on which the item is dropped
            Point ptClient = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode overNode = treeView.GetNodeAt(ptClient);

            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            // add the item to the end of the target list view
            ArrayList list = ((Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData")).transferResources;
            // Only one feature source may be dropped at a time; several show a message and nothing
            // is created.
            if (list.Count > 1)
            {
                MessageBox.Show(LocalizedStrings.GetString("JoinControlTree.OnlyOneFeatureSource"));
            }
            else
            {
                // ImageIndex 0 is the root image, so this branch covers the root and drops below
                // the last node.
                if (overNode == null || overNode.ImageIndex == 0)
                {
                    ResourceInfo resInfo = (ResourceInfo)list[0];
                    string fullname = resInfo.FullName + "." + resInfo.ResourceType.ToString();
                    this.CreateNewExtension(fullname, true);
                }
                else
                {
                    // Relate (2) and calculation (3) nodes point to their parent extension, so the
                    // join always goes on an extension.
                    TreeNode node = (overNode.ImageIndex == 2 || overNode.ImageIndex == 3) ? overNode.Parent : overNode;

                    ResourceInfo resInfo = (ResourceInfo)list[0];
                    string fullname = resInfo.FullName + "." + resInfo.ResourceType.ToString();
                    this.CreateNewRelate(node.Tag as Extension, fullname);
                }
            }

            // clear the highlight if it was previously set
            if (this.prevTreeNode != null)
                this.prevTreeNode.BackColor = this.prevColor;
        }

        /// <summary>
        /// Leaving the tree during a drag puts back the colour of the last highlighted node.
        /// </summary>
        private void treeView_DragLeave(object sender, EventArgs e)
        {
            // clear the highlight if it was previously set
            if (this.prevTreeNode != null)
                this.prevTreeNode.BackColor = this.prevColor;
        }

        /// <summary>
        /// Runs repeatedly during a drag: times the hover expansion, moves the highlight, scrolls
        /// when the pointer is within 5 pixels of the top or bottom edge, and sets the allowed
        /// effect.
        /// </summary>
        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            // compensate the mouse position for the scroll offset in the list view
            // prior to calculating the on which item the mouse is currently positioned
            Point ptClient = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode overNode = this.treeView.GetNodeAt(ptClient);

            // expand the node if the mouse is hovering over it long enough
            this.ProcessNodeExpansion(overNode);

            // highlight the node on which the mouse is currently over
            this.HighlightNode(overNode);

            // attempt to scroll the pane up if the mouse is near the topmost edge
            if ((ptClient.Y <= 5) && (overNode != null) && (overNode.PrevVisibleNode != null))
                overNode.PrevVisibleNode.EnsureVisible();

            // attempt to scroll the pane down if the mouse is near the bottom-most edge
            if ((ptClient.Y >= treeView.ClientSize.Height - 5))
                if((overNode != null) && (overNode.NextVisibleNode != null))
                    overNode.NextVisibleNode.EnsureVisible();

            // Link is offered only when JoinControl recognises a feature source resource in the
            // data; None makes the drop unavailable.
            if(JoinControl.ContainsFeatureSourceResource(e.Data))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// On the root this creates a new extension with one calculation. On an extension, or on a
        /// child of one, it adds a calculation to that extension.
        /// </summary>
        private void menuItemNewCalculation_Click(object sender, System.EventArgs e)
        {
            TreeNode node = this.treeView.SelectedNode;

            if (node == RootNode)
            {
                this.CreateNewExtension(null, false);
                return;
            }

            Extension extension = node.Tag as Extension;
            if ((extension == null) && (node.Parent != null))
                extension = node.Parent.Tag as Extension;
            if (extension != null)
            {
                this.CreateNewCalculation(extension, null);
            }
        }

        /// <summary>
        /// On the root this creates a new extension with one join. On an extension, or on a child
        /// of one, it adds a join to that extension.
        /// </summary>
        private void menuItemNewJoin_Click(object sender, System.EventArgs e)
        {
            TreeNode node = this.treeView.SelectedNode;

            if (node == RootNode)
            {
                this.CreateNewExtension(null, true);
                return;
            }

            Extension extension = node.Tag as Extension;

            if ((extension == null) && (node.Parent != null))
                extension = node.Parent.Tag as Extension;

            if (extension != null)
            {
                this.CreateNewRelate(extension, null);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the image lists.
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoinControlTree));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.menuBarButtonNew = new System.Windows.Forms.ContextMenu();
            this.menuItemNewJoin = new System.Windows.Forms.MenuItem();
            this.menuItemNewCalculation = new System.Windows.Forms.MenuItem();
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
            this.imageListTree.Images.SetKeyName(3, "Calculation");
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
            this.toolBarButtonNew.DropDownMenu = this.menuBarButtonNew;
            resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            // 
            // menuBarButtonNew
            // 
            this.menuBarButtonNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewJoin,
            this.menuItemNewCalculation});
            // 
            // menuItemNewJoin
            // 
            this.menuItemNewJoin.Index = 0;
            resources.ApplyResources(this.menuItemNewJoin, "menuItemNewJoin");
            this.menuItemNewJoin.Click += new System.EventHandler(this.menuItemNewJoin_Click);
            // 
            // menuItemNewCalculation
            // 
            this.menuItemNewCalculation.Index = 1;
            resources.ApplyResources(this.menuItemNewCalculation, "menuItemNewCalculation");
            this.menuItemNewCalculation.Click += new System.EventHandler(this.menuItemNewCalculation_Click);
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            // 
            // imageListTreeToolbar
            // 
            this.imageListTreeToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeToolbar.ImageStream")));
            this.imageListTreeToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeToolbar.Images.SetKeyName(0, "new_generic.png");
            this.imageListTreeToolbar.Images.SetKeyName(1, "remove.png");
            // 
            // JoinControlTree
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.toolBar);
            this.Name = "JoinControlTree";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region JoinControlTree Commands

        /// <summary>
        /// Each command below calls the base Execute or Undo first, then changes the model. The
        /// tree reacts only through the model's change events.
        /// </summary>
        private class RemoveExtensionCommand : Command
        {
            FeatureSource featureSource;
            Extension extension;
            int position;

            public RemoveExtensionCommand(FeatureSource featureSource,
                Extension extension) : base()
            {
                this.featureSource = featureSource;
                this.extension = extension;
                // The index is captured when the command is built, so Undo puts the extension back
                // where it was. The command must be built before the extension is removed, or
                // IndexOf gives -1.
                this.position = featureSource.GetExtensions().IndexOf(extension);
            }

            public override void Execute()
            {
                base.Execute();
                this.featureSource.RemoveExtension(this.extension);
            }

            public override void Undo()
            {
                base.Undo();
                this.featureSource.InsertExtension(this.position,
                    this.extension);
            }
        }

        private class RemoveRelateCommand : Command
        {
            Extension extension;
            Relate relate;
            int position;

            public RemoveRelateCommand(Extension extension,
                Relate relate)
                : base(LocalizedStrings.GetString("JoinControlTree.RemoveRelationship"))
            {
                this.extension = extension;
                this.relate = relate;
                // Captures the relate's position at construction for Undo, like
                // RemoveExtensionCommand.
                this.position = extension.GetAttributeRelates().IndexOf(relate);
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.RemoveAttributeRelate(this.relate);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.InsertAttributeRelate(this.position, this.relate);
            }
        }

        private class RemoveCalculationCommand : Command
        {
            Extension extension;
            CalculatedProperty calculation;
            int position;

            public RemoveCalculationCommand(Extension extension,
                CalculatedProperty calculation)
                : base(LocalizedStrings.GetString("JoinControlTree.RemoveCalculation"))
            {
                this.extension = extension;
                this.calculation = calculation;
                // Captures the calculation's position at construction for Undo, like
                // RemoveExtensionCommand.
                this.position = extension.GetCalculations().IndexOf(calculation);
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.RemoveCalculation(this.calculation);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.InsertCalculation(this.position, this.calculation);
            }
        }

        private class CreateNewExtensionCommand : Command
        {
            FeatureSource featureSource;
            Extension extension;

            /// <summary>
            /// Gives access to the created extension, so callers can find its node after running
            /// the command.
            /// </summary>
            public Extension Extension
            {
                get { return this.extension; }
            }

            public CreateNewExtensionCommand(FeatureSource featureSource,
                Extension extension) :
                base(LocalizedStrings.GetString("JoinControlTree.CreateNewExtension"))
            {
                this.featureSource = featureSource;
                this.extension = extension;
            }

            public override void Execute()
            {
                base.Execute();
                // Appends the extension after the existing ones; Undo removes the same instance.
                this.featureSource.InsertExtension(
                    this.featureSource.GetExtensionsCount(), this.extension);
            }

            public override void Undo()
            {
                base.Undo();
                this.featureSource.RemoveExtension(this.extension);
            }
        }

        private class CreateNewRelateCommand : Command
        {
            Extension extension;
            Relate relate;

            public CreateNewRelateCommand(Extension extension, Relate relate) :
                base(LocalizedStrings.GetString("JoinControlTree.CreateNewRelate"))
            {
                this.extension = extension;
                this.relate = relate;
            }

            public override void Execute()
            {
                base.Execute();
                // Appends the relate after the extension's existing relates; Undo removes the same
                // instance.
                this.extension.InsertAttributeRelate(
                    this.extension.GetAttributeRelatesCount(), this.relate);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.RemoveAttributeRelate(this.relate);
            }
        }

        private class CreateNewCalculationCommand : Command
        {
            Extension extension;
            CalculatedProperty calculation;

            public CreateNewCalculationCommand(Extension extension, CalculatedProperty calculation) :
                base(LocalizedStrings.GetString("JoinControlTree.CreateNewCalculation"))
            {
                this.extension = extension;
                this.calculation = calculation;
            }

            public override void Execute()
            {
                base.Execute();
                // Appends the calculation after the extension's existing calculations; Undo
                // removes the same instance.
                this.extension.InsertCalculation(
                    this.extension.GetCalculationsCount(), this.calculation);
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.RemoveCalculation(this.calculation);
            }
        }

        private class RenameExtensionCommand : Command
        {
            string newName;
            string oldName;
            Extension extension;

            public RenameExtensionCommand(Extension extension, string newName)
            {
                this.newName = newName;
                // The old name is read at construction, so Undo restores the name that was current
                // when the command was created.
                this.oldName = extension.Name;

                this.extension = extension;
            }

            public override void Execute()
            {
                base.Execute();
                this.extension.Name = this.newName;
            }

            public override void Undo()
            {
                base.Undo();
                this.extension.Name = this.oldName;
            }
        }

        private class RenameCalculationCommand : Command
        {
            string newName;
            string oldName;
            CalculatedProperty calculation;

            public RenameCalculationCommand(CalculatedProperty calculation, string newName)
            {
                this.newName = newName;
                // The old name is read at construction, so Undo restores the name that was current
                // when the command was created.
                this.oldName = calculation.Name;
                this.calculation = calculation;
            }

            public override void Execute()
            {
                base.Execute();
                this.calculation.Name = this.newName;
            }

            public override void Undo()
            {
                base.Undo();
                this.calculation.Name = this.oldName;
            }
        }

        private class RenameRelateCommand : Command
        {
            string newName;
            string oldName;
            Relate relate;

            public RenameRelateCommand(Relate relate, string newName)
            {
                this.newName = newName;
                // The old name is read at construction, so Undo restores the name that was current
                // when the command was created.
                this.oldName = relate.Name;

                this.relate = relate;
            }

            public override void Execute()
            {
                base.Execute();
                this.relate.Name = this.newName;
            }

            public override void Undo()
            {
                base.Undo();
                this.relate.Name = this.oldName;
            }
        }

        #endregion
    }
}
