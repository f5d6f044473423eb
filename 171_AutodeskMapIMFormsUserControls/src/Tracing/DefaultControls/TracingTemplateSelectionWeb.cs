using System.ComponentModel;
using System.Globalization;
using Autodesk.Map.IM.Forms.UserControls.Tracing.WebControls;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    /// <summary>
    /// Web template picker. Its items are built when Data is assigned, not at load.
    /// </summary>
    public class TracingTemplateSelectionWeb : UserControl, ITracingContainerControl
    {
        private AbstractTracingData abstractTracingData = null;

        public TracingTemplateSelectionWeb()
        {
            InitializeComponent();
        }

        #region Private Properties

        private TracingTemplateSelectionData TracingTemplateSelectionData => this.Data as TracingTemplateSelectionData;

        #endregion

        #region Private Methods

        private void InitializeUI()
        {
            foreach (NetworkSearchTemplate networkSearchTemplate in TracingTemplateSelectionData.NetworkSearchTemplates)
            {
                // The ID is formatted with the invariant culture, so the key matches the
                // SelectedKey lookup regardless of the current culture. Tag keeps the template for
                // SetSelectedNetworkSearchTemplateToDataObject.
                var kvItem = new KeyValueItem(networkSearchTemplate.ID.ToString(CultureInfo.InvariantCulture),networkSearchTemplate.Name) { Tag = networkSearchTemplate };
                comboBoxTracingTemplates.Items.Add(kvItem);
            }
            // An existing shared selection is selected by ID. Otherwise the combo's current item
            // becomes the shared selection.
            if (TracingTemplateSelectionData.SelectedNetworkSearchTemplate != null)
            {
                comboBoxTracingTemplates.Items.SelectedKey = TracingTemplateSelectionData.SelectedNetworkSearchTemplate.ID.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                SetSelectedNetworkSearchTemplateToDataObject();
            }
        }

        /// <summary>
        /// Writes only when there are items, the selected Tag is a template, and data is set.
        /// Otherwise the shared selection stays as it was.
        /// </summary>
        private void SetSelectedNetworkSearchTemplateToDataObject()
        {
            if (comboBoxTracingTemplates.Items != null && comboBoxTracingTemplates.Items.Count > 0)
            {
                var networkSearchTemplate = comboBoxTracingTemplates.Items.SelectedTag as NetworkSearchTemplate;
                if (networkSearchTemplate != null && TracingTemplateSelectionData!=null)
                {
                    TracingTemplateSelectionData.SelectedNetworkSearchTemplate = networkSearchTemplate;
                }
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

                if (abstractTracingData != null)
                {
                    abstractTracingData.PropertyChanged += AbstractTracingData_PropertyChanged;
                    // Runs on every non-null assignment. Each run appends the template items
                    // again.
                    InitializeUI();
                }
            }
        }

        /// <summary>
        /// This property is used to determine the visibility of the Tracing Filter control. It is visible by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should not be displayed for this specific tracing control.
        /// </summary>
        public bool IsTracingControlVisible
        {
            get
            {
                return TracingTemplateSelectionData == null ? true : TracingTemplateSelectionData.IsTracingControlVisible;
            }
        }

        /// <summary>
        /// This property is used to determine if Tracing Filter control is enabled or not. It is enabled by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should remain disabled for this specific tracing control.
        /// </summary>
        public bool IsTracingControlEnabled
        {
            // Same side effect as the desktop picker. A single template is stored as the selection
            // on every read, and one or zero templates report disabled.
            get
            {
                if (TracingTemplateSelectionData != null && TracingTemplateSelectionData.NetworkSearchTemplates != null)
                {
                    if (TracingTemplateSelectionData.NetworkSearchTemplates.Count == 1)
                    {
                        TracingTemplateSelectionData.SelectedNetworkSearchTemplate =
                            TracingTemplateSelectionData.NetworkSearchTemplates[0];
                        return false;
                    }
                    if (TracingTemplateSelectionData.NetworkSearchTemplates.Count == 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised because AllowSelectionChangedEvent is set in InitializeComponent.
        /// </summary>
        private void comboBoxTracingTemplates_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            SetSelectedNetworkSearchTemplateToDataObject();
        }

        /// <summary>
        /// Unlike the desktop picker, the shared selection is not copied back into the combo here.
        /// The control is only disabled, never re-enabled.
        /// </summary>
        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.TracingTemplateSelectionData == null)
            {
                return; // we haven't loaded the control yet
            }

            if (!TracingTemplateSelectionData.IsTracingControlEnabled)
            {
                Enabled = false;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingTemplateSelectionWeb));
            this.lblTracingTemplate = new Label();
            this.comboBoxTracingTemplates = new Autodesk.Map.IM.Forms.UserControls.Tracing.WebControls.ComboBox();
            // 
            // lblTracingTemplate
            // 
            resources.ApplyResources(this.lblTracingTemplate, "lblTracingTemplate");
            // 
            // comboBoxTracingTemplates
            // 
            this.comboBoxTracingTemplates.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.comboBoxTracingTemplates, "comboBoxTracingTemplates");
            this.comboBoxTracingTemplates.SelectionChanged += new ComboBoxEventHandler(this.comboBoxTracingTemplates_SelectionChanged);

            this.ContainerName = "comboBoxTracingTemplates";

            this.Controls.Add(this.lblTracingTemplate);
            this.Controls.Add(this.comboBoxTracingTemplates);
            resources.ApplyResources(this, "$this");
        }

        private System.ComponentModel.IContainer components = null;
        private Label lblTracingTemplate;
        private ComboBox comboBoxTracingTemplates;
        #endregion
    }
}
