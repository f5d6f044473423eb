using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Workflows.Forms.ComboBoxData;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataBase.Providers;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Label = Autodesk.Map.IM.Forms.Label;



namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows.Forms
{
    /// <summary>
    /// This class inherits from the WorkflowUserControlWeb class.
    /// </summary>
    internal class HouseConnectionWeb : Autodesk.Map.IM.Workflows.Forms.WorkflowUserControlWeb
    {
        #region Work Flow UI Controls (Do not commit away)
        /// <summary>
        /// Work Flow's Truth
        /// </summary>
        private HouseConnectionData worklfowData;
        
        /// <summary>
        /// Do not remove or put in my partner file
        /// </summary>
        /// <param name="worklfowData"></param>
        public HouseConnectionWeb(HouseConnectionData worklfowData)
            : base(worklfowData)
        {
            InitializeComponent();
            this.worklfowData = worklfowData;
            this.worklfowData.DataChanged    += new Autodesk.Map.IM.Workflows.Forms.WorkflowData.DataChangedDelegate (WorkflowData_DataChanged);
            cbServicePointReference.Items.Clear();
            cbServicePointReference.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.None));
            cbServicePointReference.Items.Add(new SpecialReferenceSelectee(SpecialReferenceSelectee.RefType.LastRef));
            cbServicePointReference.Items.SelectedIndex = 1;
            if (Document.Connection.FeatureClasses.Contains("EL_SERVICE_POINT"))
            {
                FeatureClass fc = Document.Connection.FeatureClasses["EL_SERVICE_POINT"];   
                foreach (var refrow in Document.Connection.ReferenceRows[fc])
                {
                    cbServicePointReference.Items.Add(new DataItem(refrow.Name, refrow));
                }
            }

            // Set the list box for selecting feature classes to non multi-selection.
            this.lbStructure.MultiSelection = false;

            foreach (var fc in this.worklfowData.Structures)
            {
                this.lbStructure.Items.Add(fc);
            }

            // Set the list box for selecting feature classes to non multi-selection.
            this.lbDevice.MultiSelection = false;

            foreach (var fc in this.worklfowData.Devices)
            {
                this.lbDevice.Items.Add(fc);
            }

            foreach (var kvp in this.worklfowData.SegmentModels)
            {
                this.cbSegmentModel.Items.Add(new DataItem(kvp.Value, kvp.Key));
            }
            RetrieveSetting();

            this.lbDevice.AllowSelectionChangedEvent    = true;
            this.lbStructure.AllowSelectionChangedEvent = true;
            this.lbDevice.SelectionChanged              += new ListEventHandler(this.lbDevice_SelectionChanged);
            this.lbStructure.SelectionChanged           += new ListEventHandler(this.lbStructure_SelectionChanged);
            this.rbNewConductor.AllowCheckedChangedEvent = true;
            this.rbSelectConductor.AllowCheckedChangedEvent = true;
            this.rbDigitizeSegment.AllowCheckedChangedEvent = true;
            this.rbStraightSegment.AllowCheckedChangedEvent = true;
            this.rbNewConductor.CheckedChanged += new System.EventHandler(this.rbNewConductor_CheckedChanged);
            this.rbStraightSegment.CheckedChanged += new System.EventHandler(this.rbStraightSegment_CheckedChanged);
            this.cbSegmentModel.AllowSelectionChangedEvent = true;
            this.cbServicePointReference.AllowSelectionChangedEvent = true;
            this.cbSegmentModel.SelectionChanged += new ComboBoxEventHandler(this.cbSegmentModel_SelectionChanged);
            this.cbServicePointReference.SelectionChanged += new ComboBoxEventHandler(this.cbServicePointReference_SelectionChanged);
        }

        private void UpdateControls()
        {
            this.gbDevice.Enabled = worklfowData.CreateConductOnlyInNewSegment;
        }

        private void rbNewConductor_CheckedChanged(object sender, EventArgs e)
        {
            worklfowData.CreateConductOnlyInNewSegment = rbNewConductor.Checked;
        }

        private void rbStraightSegment_CheckedChanged(object sender, EventArgs e)
        {
            worklfowData.StraightSegment = rbStraightSegment.Checked;
        }

        private void cbServicePointReference_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            if (cbServicePointReference.Items.SelectedItem is DataItem)
            {
                DataItem item = cbServicePointReference.Items.SelectedItem as DataItem;
                worklfowData.ReferenceRow = item.Tag as Reference.ReferenceRow;
            }
            else if (cbServicePointReference.Items.SelectedItem is SpecialReferenceSelectee)
            {
                SpecialReferenceSelectee item = cbServicePointReference.Items.SelectedItem as SpecialReferenceSelectee;
                switch (item.SelectedRefType)
                {
                    case SpecialReferenceSelectee.RefType.None:
                        worklfowData.ReferenceRow = null;
                        break;
                }
            }
        }

        private void cbSegmentModel_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            if (cbSegmentModel.Items.SelectedItem != null && Document.Connection.FeatureClasses.Contains("EL_SEGMENT_MODEL"))
            {
                FeatureClass fc = this.Document.Connection.FeatureClasses["EL_SEGMENT_MODEL"];
                worklfowData.SelectedSegmentModel = fc.GetFeature((long)(((DataItem)this.cbSegmentModel.Items.SelectedItem).Tag));
            }
        }

        private void lbStructure_SelectionChanged(object sender, ListEventArgs e)
        {
            worklfowData.SelectedStructure = this.lbStructure.Items.SelectedItem as Autodesk.Map.IM.Data.FeatureClass;
        }

        private void lbDevice_SelectionChanged(object sender, ListEventArgs e)
        {
            worklfowData.SelectedDevice = this.lbDevice.Items.SelectedItem as Autodesk.Map.IM.Data.FeatureClass;
        }

        private void RetrieveSetting()
        {
            worklfowData.RetrieveSettings();
            cbServicePointReference.Items.SelectedIndex = 1;
            if (worklfowData.SelectedSegmentModel != null)
            {
                foreach (Object item in cbSegmentModel.Items)
                {
                    var dataItem = item as DataItem;
                    if (dataItem != null && (long)((DataItem)dataItem).Tag == worklfowData.SelectedSegmentModel.FID)
                    {
                        cbSegmentModel.Items.SelectedItem = item;
                        break;
                    }
                }
            }

            lbDevice.Items.SelectedItem = worklfowData.SelectedDevice;
            lbStructure.Items.SelectedItem = worklfowData.SelectedStructure;
            rbNewConductor.ManagedByServer = true;
            rbStraightSegment.ManagedByServer = true;
            rbDigitizeSegment.ManagedByServer = true;
            rbSelectConductor.ManagedByServer = true;
            rbStraightSegment.Checked = worklfowData.StraightSegment;
            rbDigitizeSegment.Checked = !worklfowData.StraightSegment;
            rbNewConductor.Checked = worklfowData.CreateConductOnlyInNewSegment;
            rbSelectConductor.Checked = !worklfowData.CreateConductOnlyInNewSegment;
        }

        private void WorkflowData_DataChanged(WorkflowData data, EventArgs e)
        {
            UpdateControls();
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HouseConnectionWeb));
			this.label1 = new Autodesk.Map.IM.Forms.Label();
			this.cbServicePointReference = new Autodesk.Map.IM.Forms.ComboBox();
			this.gbSegment = new Autodesk.Map.IM.Forms.GroupBox();
			this.cbSegmentModel = new Autodesk.Map.IM.Forms.ComboBox();
			this.label2 = new Autodesk.Map.IM.Forms.Label();
			this.rbStraightSegment = new Autodesk.Map.IM.Forms.RadioButton();
			this.rbDigitizeSegment = new Autodesk.Map.IM.Forms.RadioButton();
			this.gbStructure = new Autodesk.Map.IM.Forms.GroupBox();
			this.label3 = new Autodesk.Map.IM.Forms.Label();
			this.lbStructure = new Autodesk.Map.IM.Forms.ListBox();
			this.gbConductor = new Autodesk.Map.IM.Forms.GroupBox();
			this.rbSelectConductor = new Autodesk.Map.IM.Forms.RadioButton();
			this.rbNewConductor = new Autodesk.Map.IM.Forms.RadioButton();
			this.gbDevice = new Autodesk.Map.IM.Forms.GroupBox();
			this.lbDevice = new Autodesk.Map.IM.Forms.ListBox();
			this.label4 = new Autodesk.Map.IM.Forms.Label();
			resources.ApplyResources(this.label1, "label1");
			// 
			// cbServicePointReference
			// 
			this.cbServicePointReference.AllowSelectionChangedEvent = null;
			resources.ApplyResources(this.cbServicePointReference, "cbServicePointReference");
			this.cbServicePointReference.TabIndex = 1;
			// 
			// gbSegment
			// 
			this.gbSegment.Controls.Add(this.cbSegmentModel);
			this.gbSegment.Controls.Add(this.label2);
			this.gbSegment.Controls.Add(this.rbStraightSegment);
			this.gbSegment.Controls.Add(this.rbDigitizeSegment);
			resources.ApplyResources(this.gbSegment, "gbSegment");
			this.gbSegment.TabIndex = 2;
			// 
			// cbSegmentModel
			// 
			this.cbSegmentModel.AllowSelectionChangedEvent = null;
			resources.ApplyResources(this.cbSegmentModel, "cbSegmentModel");
			this.cbSegmentModel.TabIndex = 3;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.TabIndex = 2;
			// 
			// rbStraightSegment
			// 
			this.rbStraightSegment.AllowCheckedChangedEvent = null;
			this.rbStraightSegment.AllowClickEvent = null;
			resources.ApplyResources(this.rbStraightSegment, "rbStraightSegment");
			this.rbStraightSegment.TabIndex = 1;
			// 
			// rbDigitizeSegment
			// 
			this.rbDigitizeSegment.AllowCheckedChangedEvent = null;
			this.rbDigitizeSegment.AllowClickEvent = null;
			this.rbDigitizeSegment.Checked = true;
			resources.ApplyResources(this.rbDigitizeSegment, "rbDigitizeSegment");
			this.rbDigitizeSegment.TabStop = true;
			// 
			// gbStructure
			// 
			this.gbStructure.Controls.Add(this.label3);
			this.gbStructure.Controls.Add(this.lbStructure);
			resources.ApplyResources(this.gbStructure, "gbStructure");
			this.gbStructure.TabIndex = 3;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.TabIndex = 1;
			// 
			// lbStructure
			// 
			this.lbStructure.AllowClickEvent = null;
			this.lbStructure.AllowDoubleClickEvent = null;
			this.lbStructure.AllowSelectionChangedEvent = null;
			resources.ApplyResources(this.lbStructure, "lbStructure");
			// 
			// gbConductor
			// 
			this.gbConductor.Controls.Add(this.rbSelectConductor);
			this.gbConductor.Controls.Add(this.rbNewConductor);
			resources.ApplyResources(this.gbConductor, "gbConductor");
			this.gbConductor.TabIndex = 4;
			// 
			// rbSelectConductor
			// 
			this.rbSelectConductor.AllowCheckedChangedEvent = null;
			this.rbSelectConductor.AllowClickEvent = null;
			resources.ApplyResources(this.rbSelectConductor, "rbSelectConductor");
			this.rbSelectConductor.TabIndex = 1;
			// 
			// rbNewConductor
			// 
			this.rbNewConductor.AllowCheckedChangedEvent = null;
			this.rbNewConductor.AllowClickEvent = null;
			this.rbNewConductor.Checked = true;
			resources.ApplyResources(this.rbNewConductor, "rbNewConductor");
			this.rbNewConductor.TabStop = true;
			// 
			// gbDevice
			// 
			this.gbDevice.Controls.Add(this.lbDevice);
			this.gbDevice.Controls.Add(this.label4);
			resources.ApplyResources(this.gbDevice, "gbDevice");
			this.gbDevice.TabIndex = 7;
			// 
			// lbDevice
			// 
			this.lbDevice.AllowClickEvent = null;
			this.lbDevice.AllowDoubleClickEvent = null;
			this.lbDevice.AllowSelectionChangedEvent = null;
			resources.ApplyResources(this.lbDevice, "lbDevice");
			this.lbDevice.TabIndex = 1;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			// 
			// HouseConnectionWeb
			// 
			this.ContainerName = "HouseConnectionWeb";
			this.Controls.Add(this.gbDevice);
			this.Controls.Add(this.gbConductor);
			this.Controls.Add(this.gbStructure);
			this.Controls.Add(this.gbSegment);
			this.Controls.Add(this.cbServicePointReference);
			this.Controls.Add(this.label1);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this, "$this");

        }

        private Label label1;
        private ComboBox cbServicePointReference;
        private GroupBox gbSegment;
        private ComboBox cbSegmentModel;
        private Label label2;
        private RadioButton rbStraightSegment;
        private RadioButton rbDigitizeSegment;
        private GroupBox gbStructure;
        private Label label3;
        private ListBox lbStructure;
        private GroupBox gbConductor;
        private RadioButton rbSelectConductor;
        private RadioButton rbNewConductor;
        private GroupBox gbDevice;
        private ListBox lbDevice;
        private Label label4;
	}
    #endregion
}
