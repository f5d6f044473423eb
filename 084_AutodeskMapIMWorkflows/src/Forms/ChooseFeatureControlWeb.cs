/*
 * Web version of the feature chooser control: a feature chooser in a group box, bound to a
 * ChooseFeatureData. There is no load handler, so after loading settings and subscribing to
 * DataChanged and EnabledChanged, the constructor itself sets the chooser's data, the caption and
 * the enabled state.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureChooser;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class ChooseFeatureControlWeb : WorkflowUserControlWeb
    {
        private ChooseFeatureData _data;
        private Autodesk.Map.IM.Forms.UserControls.FeatureChooser.FeatureChooserWeb _featureChooser;
        private Autodesk.Map.IM.Forms.GroupBox _gbChooseFeature;

        public ChooseFeatureControlWeb(ChooseFeatureData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;

            // Settings are read before the subscriptions, so notifications raised while reading
            // are not handled here.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);

            _featureChooser.Data = _data;
            _gbChooseFeature.Text = _data.Title;
            Enabled = _data.ControlEnabled;
        }

        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            // Keeps the caption in step with the data's Title after every change.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFeatureControlWeb));
            this._gbChooseFeature = new Autodesk.Map.IM.Forms.GroupBox();
            this._featureChooser = new Autodesk.Map.IM.Forms.UserControls.FeatureChooser.FeatureChooserWeb();

            resources.ApplyResources(_gbChooseFeature, "_gbChooseFeature");
            _gbChooseFeature.Controls.Add(_featureChooser);
            _featureChooser.ContainerName = "lblTitle";
            _featureChooser.Data = null;
            _featureChooser.Enabled = false;
            resources.ApplyResources(_featureChooser, "_featureChooser");
            _featureChooser.TabStop = false;
            
            ContainerName = "ChooseFeatureControlWeb";
            Controls.Add(_gbChooseFeature);
            resources.ApplyResources(this, "$this");
        }
        #endregion

    }
}
