/*
 * Desktop workflow control that places a feature chooser inside a group box and binds both to a
 * ChooseFeatureData. The constructor loads stored settings, subscribes to the data's events and
 * hands the data to the chooser. The Load handler then sets the group box caption from Title and
 * applies the enabled state. Later DataChanged and EnabledChanged notifications keep the caption
 * and the enabled state current.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureChooser;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class ChooseFeatureControlDesktop : WorkflowUserControlDesktop
    {
        private ChooseFeatureData _data;
        private System.Windows.Forms.GroupBox _gbChooseFeature;
        private Autodesk.Map.IM.Forms.UserControls.FeatureChooser.FeatureChooserDesktop _featureChooser;

        public ChooseFeatureControlDesktop(ChooseFeatureData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;

            // Settings are loaded before subscribing, so any change notification raised during
            // retrieval does not reach the handlers below.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);

            _featureChooser.Data = _data;
       }

        private void ChooseFeatureControlDesktop_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, where there is no data to read.
            if (DesignMode == true)
            {
                return;
            }

            _gbChooseFeature.Text = _data.Title;
            Enabled = _data.ControlEnabled;
        }

        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            _gbChooseFeature.Text = _data.Title;
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseFeatureControlDesktop));
            _gbChooseFeature = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
            _featureChooser = new Autodesk.Map.IM.Forms.UserControls.FeatureChooser.FeatureChooserDesktop();
            _gbChooseFeature.SuspendLayout();
            SuspendLayout();
            // 
            // _gbChooseFeature
            // 
            resources.ApplyResources(_gbChooseFeature, "_gbChooseFeature");
            _gbChooseFeature.Controls.Add(_featureChooser);
            _gbChooseFeature.Name = "_gbChooseFeature";
            _gbChooseFeature.TabStop = false;
            // 
            // _featureChooser
            // 
            resources.ApplyResources(_featureChooser, "_featureChooser");
            _featureChooser.Data = null;
            _featureChooser.Name = "_featureChooser";
            // 
            // ChooseFeatureControl
            // 
            Controls.Add(_gbChooseFeature);
            resources.ApplyResources(this, "$this");
            Name = "ChooseFeatureControl";
            Load += new EventHandler(ChooseFeatureControlDesktop_Load);
            _gbChooseFeature.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
