/*
 * Lets the user pick which entries of a takeoff template file to import, shows them as a checkable
 * tree, and removes the unpicked entries from the import root on OK. On load, an OptionFileReader
 * fills the root from its path. BuildUpTreeView then turns each entity into a node whose Tag is
 * that entity, and marks a group needed when any child is needed. Checking a node writes its state
 * straight into the entity's Needed flag, cascades it to all descendants and, for a check, also to
 * ancestors. On OK the form first tests that the root path plus ".options" can be written, then
 * queues every unneeded entity with the group to remove it from and removes them.
 */
namespace Autodesk.Takeoff.Core.ImportExport.UI
{
    // Windows.Forms
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Plugin;
    using Autodesk.Takeoff.Core.Commands.Resources;
    using Autodesk.Takeoff.Core.Properties;

    /// <summary>
    /// SelectItemsToImport
    /// </summary>
    public class SelectItemsToImport : System.Windows.Forms.Form
    {
        #region Variables

        /// <summary>
        /// Component Container
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// TreeView
        /// </summary>
        private System.Windows.Forms.TreeView mTreeView;

        /// <summary>
        /// Ancestors of the node just checked, gathered by mTreeView_AfterCheck and emptied again
        /// before that handler returns.
        /// </summary>
        private IList<TreeNode> mSimulateClickEventList = new List<TreeNode>();
        /// <summary>
        /// Pairs of group to remove from and entity to remove, built by SelectNeedlessNode during
        /// OK and applied afterwards in mButtonOK_Click; entries are only ever added, never
        /// cleared.
        /// </summary>
        private IList<KeyValuePair<TakeoffTemplateImportGroup,TakeoffTemplateImportEntity>> mRemoveList = new List<KeyValuePair<TakeoffTemplateImportGroup,TakeoffTemplateImportEntity>>();

        /// <summary>
        /// The checkbox which indicates whether save select option to .selection file or save
        /// option file that named after outside option file.
        /// </summary>
        private System.Windows.Forms.CheckBox mCheckBoxSavetoSel;
        private System.Windows.Forms.Button mButtonCancel;
        private System.Windows.Forms.Button mButtonOK;
        /// <summary>
        /// Root of the items to select
        /// </summary>
        private TakeoffTemplateImportRoot mRoot;
        /// <summary>
        /// Reentrancy guard: while true, AfterCheck calls raised by checking ancestors only update
        /// their own entity and do not cascade further.
        /// </summary>
        private bool mIndenpendence;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectItemsToImport));
            this.mTreeView = new System.Windows.Forms.TreeView();
            this.mCheckBoxSavetoSel = new System.Windows.Forms.CheckBox();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mTreeView
            // 
            resources.ApplyResources(this.mTreeView, "mTreeView");
            this.mTreeView.CheckBoxes = true;
            this.mTreeView.Name = "mTreeView";
            this.mTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.mTreeView_AfterCheck);
            // 
            // mCheckBoxSavetoSel
            // 
            resources.ApplyResources(this.mCheckBoxSavetoSel, "mCheckBoxSavetoSel");
            this.mCheckBoxSavetoSel.Checked = true;
            this.mCheckBoxSavetoSel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mCheckBoxSavetoSel.Name = "mCheckBoxSavetoSel";
            this.mCheckBoxSavetoSel.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            this.mButtonCancel.Click += new System.EventHandler(this.mButtonCancel_Click);
            // 
            // mButtonOK
            // 
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            this.mButtonOK.Click += new System.EventHandler(this.mButtonOK_Click);
            // 
            // SelectItemsToImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mCheckBoxSavetoSel);
            this.Controls.Add(this.mTreeView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectItemsToImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(SelectItemsToImport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>

        public SelectItemsToImport(TakeoffTemplateImportRoot root)
        {
            // Controls must exist before the checkbox below is configured.
            InitializeComponent();

            // Initialize control
            this.mRoot = root;
            // Example: a root path ending in "plan.abc" gives ".abc.options" as the format
            // argument; the checkbox is then hidden and nothing in this form shows it again.
            this.mCheckBoxSavetoSel.Text = string.Format(Resources.STR_SELECTIONOPTION, Path.GetExtension(root.Path) + ".options");
            this.mCheckBoxSavetoSel.Visible = false;
        }

        #region Protected methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Event_Handler_Function

        /// <summary>
        /// Invoked before selecting items dialog is to be shown
        /// </summary>
        /// <param name="sender">Event_Sender</param>
        /// <param name="e">Event_Data</param>
        private void SelectItemsToImport_Load(object sender, System.EventArgs e)
        {
            // Fill out root's children
            OptionFileReader reader = new OptionFileReader();
            // The reader is prepared on the same path before Import fills mRoot's children, then
            // closed; the tree below is built only from what Import added.
            reader.Prepare(mRoot.Path, null);
            reader.Import(mRoot.Path, mRoot);
            reader.Close();

            // Populate tree view
            foreach (TakeoffTemplateImportEntity item in mRoot)
            {
                // The value returned through need is discarded here; only the built node is used.
                bool need = item.Needed;
                mTreeView.Nodes.Add(BuildUpTreeView(item, ref need));
            }

            // Highlight the first note.
            if (0 < mTreeView.Nodes.Count)
            {
                // With an empty root no node is selected.
                mTreeView.SelectedNode = mTreeView.Nodes[0];
            }
        }

        /// <summary>
        /// Handler mTreeView's AfterCheck event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            ((TakeoffTemplateImportEntity)(e.Node.Tag)).Needed = e.Node.Checked;

            // Setting Checked on another node raises this handler again; the flag decides whether
            // that nested call cascades.
            if (!mIndenpendence)
            {
                // Collects every ancestor up to the top-level node.
                for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
                {
                    mSimulateClickEventList.Add(parent);
                }

                // Ancestors' own AfterCheck calls run with the flag set, so they only copy Checked
                // into their entity's Needed flag.
                mIndenpendence = true;
                foreach (TreeNode parent in mSimulateClickEventList)
                {
                    // Only checking propagates upward: checking a leaf under group A under group B
                    // checks A and B, while unchecking a leaf leaves its ancestors checked.
                    if (e.Node.Checked)
                    {
                        parent.Checked = e.Node.Checked;
                    }
                }
                mSimulateClickEventList.Clear();
                mIndenpendence = false;

                // Runs after the flag is cleared, so each child's AfterCheck cascades again and
                // pushes the state down the whole subtree.
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = e.Node.Checked;
                }
            }
        }

        /// <summary>
        ///  Identify whether the user can input to this file.
        /// </summary>
        private bool VerifyAccessRight()
        {
            // The export option is selected, check whether option file is writable.
            string exportFile = mRoot.Path + ".options";

            // Any failure, including the read-only case thrown below, ends in the catch and
            // returns false.
            try
            {
                if (File.Exists(exportFile))
                {
                    // if READONLY is on, or no right to write in this file, it'll throw an exception.
                    FileAttributes attributes = File.GetAttributes(exportFile);

                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Thrown only to reach the shared catch, so a read-only file is reported
                        // the same way as an IO or permission error.
                        throw new System.Exception(exportFile + "not writable");
                    }
                }
                else  // file isn't exist, try to create.
                {
                    // It will throw an exception if there's no right to create this file.
                    FileStream fileStream = File.Create(exportFile);
                    // The new file is closed and deleted at once, so only the right to create it
                    // is tested and nothing is left behind.
                    fileStream.Close();
                    File.Delete(exportFile);
                }

                return true;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

                // Only the file name, not the full path, goes into the message.
                string message = string.Format(Commands.STR_SAVEREADONLYFILETEXT, Path.GetFileName(exportFile));

                // Show message to user if the file is read-only
                MessageBox.Show(this, message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return false;
            }
        }

        /// <summary>
        /// Invoked when OK got clicked.
        /// </summary>
        private void mButtonOK_Click(object sender, System.EventArgs e)
        {
            // On failure the dialog stays open and nothing is removed from the root.
            if (!VerifyAccessRight())
            {
                return;
            }

            // Some item might be changed by user. Change their needed status.
            foreach (TreeNode node in mTreeView.Nodes)
            {
                // Only top-level entities are passed in; SelectNeedlessNode recurses into needed
                // groups itself.
                SelectNeedlessNode((TakeoffTemplateImportEntity)node.Tag);
            }

            // Removal runs after the traversal so no group changes while its children are still
            // being enumerated.
            foreach (KeyValuePair<TakeoffTemplateImportGroup, TakeoffTemplateImportEntity> removeNode in mRemoveList)
            {
                // An entry is either a group or an item, and each is removed from the key group
                // through the matching method.
                TakeoffTemplateImportGroup group = removeNode.Value as TakeoffTemplateImportGroup;
                TakeoffTemplateImportItem theItem = removeNode.Value as TakeoffTemplateImportItem;

                if (group != null)
                {
                    removeNode.Key.RemoveGroup(group);
                }

                if (theItem != null)
                {
                    removeNode.Key.RemoveItem(theItem);
                }
            }

            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Invoked when Cancel got clicked.
        /// </summary>
        private void mButtonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel does not undo the Needed flags that AfterCheck already wrote into the
            // entities; it only skips the removals done on OK.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region help_function
        /// <summary>
        /// Helper function to build up tree view items for specified root.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="need">Whether children of parent's children need selected, and we need select parent too.</param>
        /// <returns></returns>
        private TreeNode BuildUpTreeView(TakeoffTemplateImportEntity parent, ref bool need)
        {
            string info = string.Empty;
            // Label example: WBS "1.2" and Name "Walls" give "1.2 - Walls"; WBS alone gives "1.2";
            // otherwise the Name is used as it is, even if empty.
            if (!string.IsNullOrEmpty(parent.WBS) && !string.IsNullOrEmpty(parent.Name))
            {
                info = parent.WBS + " - " + parent.Name;
            }
            else if (!string.IsNullOrEmpty(parent.WBS))
            {
                info = parent.WBS;
            }
            else
            {
                info = parent.Name;
            }

            TreeNode node = new TreeNode(info);
            node.Tag = parent;
            // Non-group entities become leaf nodes with no children.
            TakeoffTemplateImportGroup group = parent as TakeoffTemplateImportGroup;

            if (group != null)
            {
                foreach (TakeoffTemplateImportEntity item in group)
                {
                    bool subItemNeedByCatalog = item.Needed;
                    node.Nodes.Add(BuildUpTreeView(item, ref subItemNeedByCatalog));

                    // A group is promoted to needed when any child is needed, and that child may
                    // itself have been promoted by one of its own descendants.
                    if (subItemNeedByCatalog && !parent.Needed)
                    {
                        parent.Needed = true;
                    }
                }
            }

            // Set after the children are built, so the check reflects any promotion above.
            node.Checked = parent.Needed;

            // This only ever sets need to true; if the entity is not needed, the caller's value is
            // left unchanged.
            if (parent.Needed)
            {
                need = true;
            }

            return node;
        }

        private void SelectNeedlessNode(TakeoffTemplateImportEntity node)
        {
            TakeoffTemplateImportGroup theItemGroup = node as TakeoffTemplateImportGroup;
            TakeoffTemplateImportItem theItem = node as TakeoffTemplateImportItem;

            // When reached through recursion, the direct parent is a needed group, so the loop
            // stops at once; it climbs only when started from a node whose parent is not needed.
            TakeoffTemplateImportEntity parent = node.Parent;

            while (!parent.Needed)
            {
                parent = parent.Parent;
            }

            // A needed group is kept and its children are checked one by one; a needed item is
            // simply kept.
            if (node.Needed)
            {
                if (theItemGroup != null)
                {
                    foreach (TakeoffTemplateImportEntity item in theItemGroup)
                    {
                        SelectNeedlessNode(item);
                    }
                }
            }
            else if (theItemGroup != null || theItem != null)
            {
                // An unneeded group is queued whole, so its children are not visited; the key is
                // the nearest needed ancestor found above, cast to a group.
                KeyValuePair<TakeoffTemplateImportGroup, TakeoffTemplateImportEntity> needRemoved = new KeyValuePair<TakeoffTemplateImportGroup, TakeoffTemplateImportEntity>(parent as TakeoffTemplateImportGroup, node);

                mRemoveList.Add(needRemoved);
            }
        }

        private void SendExportData(OptionFileWriter writer, TreeNode node)
        {
            // Sends the WBS as the group id, the displayed label as the name, the entity Id as the
            // UIDs and the current check state as the exported flag.
            writer.SendData(TakeoffExporterNodeDataItem.ItemGroupId, ((TakeoffTemplateImportEntity)node.Tag).WBS);
            writer.SendData(TakeoffExporterNodeDataItem.ItemGroupName, node.Text);
            writer.SendData(TakeoffExporterNodeDataItem.ItemGroupUIDs, ((TakeoffTemplateImportEntity)node.Tag).Id);
            writer.SendData(TakeoffExporterNodeDataItem.ItemGroupExported, node.Checked);

            TakeoffTemplateImportEntity toType = (TakeoffTemplateImportEntity)node.Tag;

            if (toType != null)
            {
                TakeoffTemplateImportItem item = toType as TakeoffTemplateImportItem;
                if (item != null)
                {
                    // Only items carry catalog parameters; each one becomes a formula made of
                    // name, value text, units and type name.
                    Dictionary<string, TakeoffTemplateImportItemCatalogParameter>.Enumerator parameters = item.CatalogParametersEnumerator;
                    while (parameters.MoveNext())
                    {
                        KeyValuePair<string, TakeoffTemplateImportItemCatalogParameter> param = parameters.Current;
                        string name = param.Key;
                        string text = param.Value.Value;
                        string units = param.Value.Units;
                        string type = param.Value.Type.ToString();
                        writer.AddFormula(name, text, units, type);
                    }
                }
            }
        }

        private void ExportNode(OptionFileWriter writer, TreeNode node)
        {
            TakeoffTemplateImportGroup theGroup = node.Tag as TakeoffTemplateImportGroup;
            TakeoffTemplateImportLinearItem theLinearItem = node.Tag as TakeoffTemplateImportLinearItem;
            TakeoffTemplateImportAreaItem theAreaItem = node.Tag as TakeoffTemplateImportAreaItem;
            TakeoffTemplateImportCountItem theCountItem = node.Tag as TakeoffTemplateImportCountItem;
            TakeoffTemplateImportVolumeItem theVolumeItem = node.Tag as TakeoffTemplateImportVolumeItem;
            TakeoffTemplateImportUndefinedItem theUndefinedItem = node.Tag as TakeoffTemplateImportUndefinedItem;
            TakeoffExporterNodeType nodeType = default(TakeoffExporterNodeType);
            // The first matching cast wins; an entity that matches none keeps the enum's default
            // value.
            if (theGroup != null)
            {
                nodeType = TakeoffExporterNodeType.Group;
            }
            else if (theLinearItem != null)
            {
                nodeType = TakeoffExporterNodeType.LinearItem;
            }
            else if (theAreaItem != null)
            {
                nodeType = TakeoffExporterNodeType.AreaItem;
            }
            else if (theCountItem != null)
            {
                nodeType = TakeoffExporterNodeType.CountItem;
            }
            else if (theVolumeItem != null)
            {
                nodeType = TakeoffExporterNodeType.VolumeItem;
            }
            else if (theUndefinedItem != null)
            {
                nodeType = TakeoffExporterNodeType.UndefinedItem;
            }
            // Each node's data is sent and completed before its children are written, and the
            // children are nested inside it before EndNode, so the output follows the tree
            // depth-first.
            writer.BeginNode(node.Text, nodeType);
            SendExportData(writer, node);
            writer.DataSendComplete();
            foreach (TreeNode childnode in node.Nodes)
            {
                ExportNode(writer, childnode);
            }
            writer.EndNode();
        }

        #endregion
    }
}
