/*
 * Web view of a LabelData: a single label anchored to all four sides so it stretches with the
 * control. Its text and enabled state follow the data object's DataChanged and EnabledChanged
 * events.
 */
using System;

using Autodesk.Map.IM.Workflows.Properties;

using Label=Autodesk.Map.IM.Forms.Label;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class LabelControlWeb : WorkflowUserControlWeb
    {
        private readonly LabelData data;

        public LabelControlWeb(LabelData data)
            : base(data)
        {
            InitializeComponent();
            label.Anchor= System.Windows.Forms.AnchorStyles.Top |
                                  System.Windows.Forms.AnchorStyles.Bottom |
                                  System.Windows.Forms.AnchorStyles.Left |
                                  System.Windows.Forms.AnchorStyles.Right;
            this.data = data;
            // Settings are retrieved and the handlers attached before the initial text and enabled
            // state are copied from the data.
            this.data.RetrieveSettings();
            this.data.DataChanged+= data_DataChanged;
            this.data.EnabledChanged += data_EnabledChanged;

            // Set the text
            label.Text = data.LabelText;
            label.Enabled = data.ControlEnabled;
        }

        private void data_DataChanged(WorkflowData data, EventArgs e)
        {
            label.Text = this.data.LabelText;
        }

        private void data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            label.Enabled = data.ControlEnabled;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelControlWeb));
            this.label = new Autodesk.Map.IM.Forms.Label();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            // 
            // LabelControlWeb
            // 
            this.ContainerName = "label";
            this.Controls.Add(this.label);
            resources.ApplyResources(this, "$this");

        }
        #endregion

        private Label label;
    }
}
