namespace Autodesk.Map.IM.Administrator
{
  partial class LogicalTopologyForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogicalTopologyForm));
      this.lblName = new System.Windows.Forms.Label();
      this.tbxTopologyName = new System.Windows.Forms.TextBox();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tabPageFeatureClasses = new System.Windows.Forms.TabPage();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.lblSelectedFeatureClass = new System.Windows.Forms.Label();
      this.gridViewFlowValues = new System.Windows.Forms.DataGridView();
      this.ColFlow = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.label6 = new System.Windows.Forms.Label();
      this.cbxFlowAttributes = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.treeViewFeatureClasses = new System.Windows.Forms.TreeView();
      this.tabPageConnectivity = new System.Windows.Forms.TabPage();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lstViewConnSelectConnected = new System.Windows.Forms.ListView();
      this.lstViewConnSelectFirst = new System.Windows.Forms.ListView();
      this.gbxDefineTopology = new System.Windows.Forms.GroupBox();
      this.lblDefineTopologyDescription = new System.Windows.Forms.Label();
      this.bntHelp = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.butOK = new System.Windows.Forms.Button();
      this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.tbxSearchTolerance = new System.Windows.Forms.TextBox();
      this.lblUnit = new System.Windows.Forms.Label();
      this.cbxDefaultFlow = new System.Windows.Forms.ComboBox();
      this.tbxCaption = new System.Windows.Forms.TextBox();
      this.lblCaption = new System.Windows.Forms.Label();
      this.tabControl.SuspendLayout();
      this.tabPageFeatureClasses.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewFlowValues)).BeginInit();
      this.tabPageConnectivity.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.gbxDefineTopology.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // lblName
      // 
      resources.ApplyResources(this.lblName, "lblName");
      this.lblName.Name = "lblName";
      // 
      // tbxTopologyName
      // 
      resources.ApplyResources(this.tbxTopologyName, "tbxTopologyName");
      this.tbxTopologyName.Name = "tbxTopologyName";
      this.tbxTopologyName.Leave += new System.EventHandler(this.tbxTopologyName_Leave);
      // 
      // tabControl
      // 
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Controls.Add(this.tabPageFeatureClasses);
      this.tabControl.Controls.Add(this.tabPageConnectivity);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      // 
      // tabPageFeatureClasses
      // 
      this.tabPageFeatureClasses.Controls.Add(this.groupBox1);
      this.tabPageFeatureClasses.Controls.Add(this.treeViewFeatureClasses);
      resources.ApplyResources(this.tabPageFeatureClasses, "tabPageFeatureClasses");
      this.tabPageFeatureClasses.Name = "tabPageFeatureClasses";
      this.tabPageFeatureClasses.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.lblSelectedFeatureClass);
      this.groupBox1.Controls.Add(this.gridViewFlowValues);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Controls.Add(this.cbxFlowAttributes);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // lblSelectedFeatureClass
      // 
      resources.ApplyResources(this.lblSelectedFeatureClass, "lblSelectedFeatureClass");
      this.lblSelectedFeatureClass.Name = "lblSelectedFeatureClass";
      // 
      // gridViewFlowValues
      // 
      this.gridViewFlowValues.AllowUserToAddRows = false;
      this.gridViewFlowValues.AllowUserToDeleteRows = false;
      this.gridViewFlowValues.AllowUserToOrderColumns = true;
      this.gridViewFlowValues.AllowUserToResizeRows = false;
      resources.ApplyResources(this.gridViewFlowValues, "gridViewFlowValues");
      this.gridViewFlowValues.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.gridViewFlowValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridViewFlowValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColFlow,
            this.ColValue});
      this.gridViewFlowValues.Name = "gridViewFlowValues";
      this.gridViewFlowValues.RowHeadersVisible = false;
      this.gridViewFlowValues.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewFlowValues_CellEndEdit);
      // 
      // ColFlow
      // 
      resources.ApplyResources(this.ColFlow, "ColFlow");
      this.ColFlow.Name = "ColFlow";
      // 
      // ColValue
      // 
      resources.ApplyResources(this.ColValue, "ColValue");
      this.ColValue.Name = "ColValue";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // cbxFlowAttributes
      // 
      resources.ApplyResources(this.cbxFlowAttributes, "cbxFlowAttributes");
      this.cbxFlowAttributes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxFlowAttributes.FormattingEnabled = true;
      this.cbxFlowAttributes.Name = "cbxFlowAttributes";
      this.cbxFlowAttributes.SelectedIndexChanged += new System.EventHandler(this.cbxFlowAttributes_SelectedIndexChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // treeViewFeatureClasses
      // 
      resources.ApplyResources(this.treeViewFeatureClasses, "treeViewFeatureClasses");
      this.treeViewFeatureClasses.CheckBoxes = true;
      this.treeViewFeatureClasses.Name = "treeViewFeatureClasses";
      this.treeViewFeatureClasses.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewFeatureClasses_BeforeCheck);
      this.treeViewFeatureClasses.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFeatureClasses_AfterCheck);
      this.treeViewFeatureClasses.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFeatureClasses_AfterSelect);
      // 
      // tabPageConnectivity
      // 
      this.tabPageConnectivity.Controls.Add(this.pictureBox1);
      this.tabPageConnectivity.Controls.Add(this.label2);
      this.tabPageConnectivity.Controls.Add(this.label1);
      this.tabPageConnectivity.Controls.Add(this.lstViewConnSelectConnected);
      this.tabPageConnectivity.Controls.Add(this.lstViewConnSelectFirst);
      resources.ApplyResources(this.tabPageConnectivity, "tabPageConnectivity");
      this.tabPageConnectivity.Name = "tabPageConnectivity";
      this.tabPageConnectivity.UseVisualStyleBackColor = true;
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lstViewConnSelectConnected
      // 
      resources.ApplyResources(this.lstViewConnSelectConnected, "lstViewConnSelectConnected");
      this.lstViewConnSelectConnected.CheckBoxes = true;
      this.lstViewConnSelectConnected.FullRowSelect = true;
      this.lstViewConnSelectConnected.HideSelection = false;
      this.lstViewConnSelectConnected.Name = "lstViewConnSelectConnected";
      this.lstViewConnSelectConnected.UseCompatibleStateImageBehavior = false;
      this.lstViewConnSelectConnected.View = System.Windows.Forms.View.Details;
      this.lstViewConnSelectConnected.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstViewConnSelectConnected_ItemChecked);
      // 
      // lstViewConnSelectFirst
      // 
      resources.ApplyResources(this.lstViewConnSelectFirst, "lstViewConnSelectFirst");
      this.lstViewConnSelectFirst.FullRowSelect = true;
      this.lstViewConnSelectFirst.HideSelection = false;
      this.lstViewConnSelectFirst.MultiSelect = false;
      this.lstViewConnSelectFirst.Name = "lstViewConnSelectFirst";
      this.lstViewConnSelectFirst.UseCompatibleStateImageBehavior = false;
      this.lstViewConnSelectFirst.View = System.Windows.Forms.View.Details;
      this.lstViewConnSelectFirst.SelectedIndexChanged += new System.EventHandler(this.lstViewConnSelectFirst_SelectedIndexChanged);
      // 
      // gbxDefineTopology
      // 
      resources.ApplyResources(this.gbxDefineTopology, "gbxDefineTopology");
      this.gbxDefineTopology.Controls.Add(this.lblDefineTopologyDescription);
      this.gbxDefineTopology.Controls.Add(this.tabControl);
      this.gbxDefineTopology.Name = "gbxDefineTopology";
      this.gbxDefineTopology.TabStop = false;
      // 
      // lblDefineTopologyDescription
      // 
      resources.ApplyResources(this.lblDefineTopologyDescription, "lblDefineTopologyDescription");
      this.lblDefineTopologyDescription.Name = "lblDefineTopologyDescription";
      // 
      // bntHelp
      // 
      resources.ApplyResources(this.bntHelp, "bntHelp");
      this.bntHelp.Name = "bntHelp";
      this.bntHelp.UseVisualStyleBackColor = true;
      this.bntHelp.Click += new System.EventHandler(this.bntHelp_Click);
      // 
      // butCancel
      // 
      resources.ApplyResources(this.butCancel, "butCancel");
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Name = "butCancel";
      // 
      // butOK
      // 
      resources.ApplyResources(this.butOK, "butOK");
      this.butOK.Name = "butOK";
      this.butOK.Click += new System.EventHandler(this.butOK_Click);
      // 
      // errProvider
      // 
      this.errProvider.ContainerControl = this;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // tbxSearchTolerance
      // 
      resources.ApplyResources(this.tbxSearchTolerance, "tbxSearchTolerance");
      this.tbxSearchTolerance.Name = "tbxSearchTolerance";
      // 
      // lblUnit
      // 
      resources.ApplyResources(this.lblUnit, "lblUnit");
      this.lblUnit.Name = "lblUnit";
      // 
      // cbxDefaultFlow
      // 
      resources.ApplyResources(this.cbxDefaultFlow, "cbxDefaultFlow");
      this.cbxDefaultFlow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxDefaultFlow.FormattingEnabled = true;
      this.cbxDefaultFlow.Name = "cbxDefaultFlow";
      // 
      // tbxCaption
      // 
      resources.ApplyResources(this.tbxCaption, "tbxCaption");
      this.tbxCaption.Name = "tbxCaption";
      // 
      // lblCaption
      // 
      resources.ApplyResources(this.lblCaption, "lblCaption");
      this.lblCaption.Name = "lblCaption";
      // 
      // LogicalTopologyForm
      // 
      this.AcceptButton = this.butOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.butCancel;
      this.Controls.Add(this.tbxCaption);
      this.Controls.Add(this.lblCaption);
      this.Controls.Add(this.cbxDefaultFlow);
      this.Controls.Add(this.lblUnit);
      this.Controls.Add(this.tbxSearchTolerance);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.bntHelp);
      this.Controls.Add(this.butCancel);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.gbxDefineTopology);
      this.Controls.Add(this.tbxTopologyName);
      this.Controls.Add(this.lblName);
      this.Name = "LogicalTopologyForm";
      this.Load += new System.EventHandler(this.LogicalTopologyForm_Load);
      this.tabControl.ResumeLayout(false);
      this.tabPageFeatureClasses.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridViewFlowValues)).EndInit();
      this.tabPageConnectivity.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.gbxDefineTopology.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.TextBox tbxTopologyName;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPageFeatureClasses;
    private System.Windows.Forms.TabPage tabPageConnectivity;
    private System.Windows.Forms.GroupBox gbxDefineTopology;
    private System.Windows.Forms.Button bntHelp;
    private System.Windows.Forms.Button butCancel;
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.TreeView treeViewFeatureClasses;
    private System.Windows.Forms.ErrorProvider errProvider;
    private System.Windows.Forms.ListView lstViewConnSelectConnected;
    private System.Windows.Forms.ListView lstViewConnSelectFirst;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox cbxDefaultFlow;
    private System.Windows.Forms.Label lblUnit;
    private System.Windows.Forms.TextBox tbxSearchTolerance;
    private System.Windows.Forms.Label lblDefineTopologyDescription;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.DataGridView gridViewFlowValues;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox cbxFlowAttributes;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColFlow;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColValue;
    private System.Windows.Forms.Label lblSelectedFeatureClass;
    private System.Windows.Forms.TextBox tbxCaption;
    private System.Windows.Forms.Label lblCaption;
  }
}
