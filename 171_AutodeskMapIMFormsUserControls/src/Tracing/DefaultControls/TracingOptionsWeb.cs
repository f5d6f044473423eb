/*
 * A counterpart of the desktop options panel built on the web control classes: a direction combo
 * box and an include-stop-features check box bound to a TracingOptionsData. Here, assigning Data
 * fills the combo box and copies the values into the controls at once, with no wait for a load
 * event. Directions are keyed by their enum name, and each entry also carries the enum value in
 * Tag for the way back. The selection and click handlers wired in InitializeComponent write user
 * edits into the data, and the data's PropertyChanged runs UpdateControls.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.Tracing.WebControls;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    public class TracingOptionsWeb : UserControl, ITracingContainerControl
    {
        private AbstractTracingData abstractTracingData = null;
        public TracingOptionsWeb()
        {
            InitializeComponent();
            this.checkBoxIncludeStopFeatures.ManagedByServer = true;
        }

        #region Private Properities

        private TracingOptionsData TracingOptionsData => this.Data as TracingOptionsData;

        #endregion

        #region Private Methods

        private void InitializeUI()
        {
            foreach (KeyValuePair<Enum, string> kvp in this.TracingOptionsData.TraceDirections)
            {
                // The key is the enum's ToString form and Tag holds the Enum itself;
                // UpdateControls selects by the same string form, so the two must stay in the same
                // format.
                KeyValueItem kvItem = new KeyValueItem(kvp.Key.ToString(), kvp.Value) { Tag = kvp.Key };
                this.comboBoxTracingDirection.Items.Add(kvItem);
            }
            UpdateControls();
        }

        private void UpdateControls()
        {
            // An option whose ToString gives its name is found by that name among the keys added
            // in InitializeUI.
            this.comboBoxTracingDirection.Items.SelectedKey = this.TracingOptionsData.TraceDirection.ToString();
            this.checkBoxIncludeStopFeatures.Checked = this.TracingOptionsData.IncludeStopFeatures;
            if (this.comboBoxTracingDirection.Enabled != this.TracingOptionsData.ComboBoxTraceDirectionEnabled)
            {
                this.comboBoxTracingDirection.Enabled = this.TracingOptionsData.ComboBoxTraceDirectionEnabled;
            }
            if (this.checkBoxIncludeStopFeatures.Enabled != this.TracingOptionsData.CheckBoxIncludeStopFeatureEnabled)
            {
                this.checkBoxIncludeStopFeatures.Enabled = this.TracingOptionsData.CheckBoxIncludeStopFeatureEnabled;
            }
        }

        #endregion

        #region ITracingControl Members

        public string ID { get; set; }

        public AbstractTracingData Data
        {
            get { return abstractTracingData; }
            set
            {
                if (abstractTracingData != null)
                    abstractTracingData.PropertyChanged -= AbstractTracingData_PropertyChanged;

                abstractTracingData = value;

                // Subscription and UI filling happen only for non-null data, and InitializeUI
                // expects a TracingOptionsData; any other subclass gives null there and throws.
                if (abstractTracingData != null)
                {
                    abstractTracingData.PropertyChanged += AbstractTracingData_PropertyChanged;
                    InitializeUI();
                }
            }
        }

        public bool IsTracingControlVisible
        {
            get { return true; }
        }

        public bool IsTracingControlEnabled
        {
            get { return true; }
        }

        #endregion

        #region Event Handlers

        private void comboBoxTracingDirection_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            // The unboxing cast expects the selected Tag to hold a TraceDirection; a null tag or a
            // value of another enum type makes it throw.
            this.TracingOptionsData.TraceDirection = (NetworkSearchTemplate.TraceDirection)this.comboBoxTracingDirection.Items.SelectedTag;
        }

        private void checkBoxIncludeStopFeatures_Click(object sender, EventArgs e)
        {
            // The Click handler reads Checked after the click has changed it, so the new state is
            // stored.
            this.TracingOptionsData.IncludeStopFeatures = checkBoxIncludeStopFeatures.Checked;
        }

        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateControls();
        }

        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingOptionsWeb));
            this.groupBoxTracingOptions = new GroupBox();
            this.lblTracingDirection = new Label();
            this.comboBoxTracingDirection = new Autodesk.Map.IM.Forms.UserControls.Tracing.WebControls.ComboBox();
            this.checkBoxIncludeStopFeatures = new Autodesk.Map.IM.Forms.UserControls.Tracing.WebControls.CheckBox();
            // 
            // groupBoxTracingOptions
            // 
            this.groupBoxTracingOptions.Controls.Add(this.lblTracingDirection);
            this.groupBoxTracingOptions.Controls.Add(this.comboBoxTracingDirection);
            this.groupBoxTracingOptions.Controls.Add(this.checkBoxIncludeStopFeatures);
            resources.ApplyResources(this.groupBoxTracingOptions, "groupBoxTracingOptions");
            // 
            // lblTracingDirection
            // 
            resources.ApplyResources(this.lblTracingDirection, "lblTracingDirection");
            // 
            // comboBoxTracingDirection
            // 
            this.comboBoxTracingDirection.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.comboBoxTracingDirection, "comboBoxTracingDirection");
            this.comboBoxTracingDirection.SelectionChanged += new ComboBoxEventHandler(this.comboBoxTracingDirection_SelectionChanged);
            // 
            // checkBoxIncludeStopFeatures
            // 
            this.checkBoxIncludeStopFeatures.AllowClickEvent = true;
            resources.ApplyResources(this.checkBoxIncludeStopFeatures, "checkBoxIncludeStopFeatures");
            this.checkBoxIncludeStopFeatures.Click += new System.EventHandler(this.checkBoxIncludeStopFeatures_Click);
            // 
            // TracingOptionsWeb
            // 
            this.ContainerName = "checkBoxIncludeStopFeatures";
            this.Controls.Add(this.groupBoxTracingOptions);
            resources.ApplyResources(this, "$this");

        }

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBoxTracingOptions;
        private Label lblTracingDirection;
        private ComboBox comboBoxTracingDirection;
        private CheckBox checkBoxIncludeStopFeatures;
        #endregion
    }
}
