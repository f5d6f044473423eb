namespace Autodesk.IndustryModelEditor
{
    partial class ItemEditorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // ReSharper disable ResourceItemNotResolved
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemEditorDialog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeData = new System.Windows.Forms.TreeView();
            this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pnlControls = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.prgSelected = new System.Windows.Forms.PropertyGrid();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowProperties = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeData);
            this.splitContainer1.Panel1.Controls.Add(this.pnlControls);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.prgSelected);
            // 
            // treeData
            // 
            this.treeData.ContextMenuStrip = this.cmnuTree;
            resources.ApplyResources(this.treeData, "treeData");
            this.treeData.FullRowSelect = true;
            this.treeData.HideSelection = false;
            this.treeData.Name = "treeData";
            this.treeData.ShowRootLines = false;
            this.treeData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeData_MouseDown);
            // 
            // cmnuTree
            // 
            this.cmnuTree.Name = "cmnuTree";
            resources.ApplyResources(this.cmnuTree, "cmnuTree");
            // 
            // pnlControls
            // 
            this.pnlControls.Controls.Add(this.btnRemove);
            this.pnlControls.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.pnlControls, "pnlControls");
            this.pnlControls.Name = "pnlControls";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // prgSelected
            // 
            resources.ApplyResources(this.prgSelected, "prgSelected");
            this.prgSelected.Name = "prgSelected";
            this.prgSelected.ToolbarVisible = false;
            this.prgSelected.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.prgSelected_PropertyValueChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowProperties
            // 
            resources.ApplyResources(this.chkShowProperties, "chkShowProperties");
            this.chkShowProperties.Checked = true;
            this.chkShowProperties.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowProperties.Name = "chkShowProperties";
            this.chkShowProperties.UseVisualStyleBackColor = true;
            this.chkShowProperties.CheckedChanged += new System.EventHandler(this.chkShowProperties_CheckedChanged);
            // 
            // ItemEditorDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.chkShowProperties);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ItemEditorDialog";
            this.Load += new System.EventHandler(this.ItemEditorDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ItemEditorDialog_FormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            // ReSharper restore ResourceItemNotResolved
        }

        #endregion

        /// <summary>
        /// Splits the item tree and the property grid.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Panel containing control buttons.
        /// </summary>
        private System.Windows.Forms.Panel pnlControls;

        /// <summary>
        /// Treeview of collection items.
        /// </summary>
        private System.Windows.Forms.TreeView treeData;

        /// <summary>
        /// Button to remove the current item from the collection.
        /// </summary>
        private System.Windows.Forms.Button btnRemove;

        /// <summary>
        /// Button to add a new item to the collection.
        /// </summary>
        private System.Windows.Forms.Button btnAdd;

        /// <summary>
        /// Shows the properties of the current item.
        /// </summary>
        private System.Windows.Forms.PropertyGrid prgSelected;

        /// <summary>
        /// Button to close the dialog.
        /// </summary>
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// Shows the selected item properties.
        /// </summary>
        private System.Windows.Forms.CheckBox chkShowProperties;

        /// <summary>
        /// The tree node context menu.
        /// </summary>               
        private System.Windows.Forms.ContextMenuStrip cmnuTree;
    }
}
