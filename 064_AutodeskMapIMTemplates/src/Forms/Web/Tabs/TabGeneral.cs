/*
 * Builds a tab page holding a group box with the feature matrix, a feature tracking check box,
 * remove and highlight buttons and two labels, with text and layout taken from the resources of
 * this type.
 */
using System.ComponentModel;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    public class TabGeneral : TabPage
    {
        private System.ComponentModel.IContainer components;

        private GroupBox gbxGeneral;
        public Matrix matrixFeatures;
        public CheckBox chkBoxFeatureTracking;
        public Button btnRemoveFeature;
        public Button btnHighlightFeature;
        private Label lblRefRecord;
        private Label lblFeatures;

        public TabGeneral()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabGeneral));
            Autodesk.Map.IM.Forms.Menu contextMenu1 = new Autodesk.Map.IM.Forms.Menu();
            gbxGeneral = new GroupBox();
            chkBoxFeatureTracking = new CheckBox();
            btnRemoveFeature = new Button();
            btnHighlightFeature = new Button();
            matrixFeatures = new Matrix();
            lblRefRecord = new Label();
            lblFeatures = new Label();
            gbxGeneral.Controls.Add(chkBoxFeatureTracking);
            gbxGeneral.Controls.Add(btnRemoveFeature);
            gbxGeneral.Controls.Add(btnHighlightFeature);
            gbxGeneral.Controls.Add(matrixFeatures);
            gbxGeneral.Controls.Add(lblRefRecord);
            gbxGeneral.Controls.Add(lblFeatures);
            resources.ApplyResources(gbxGeneral, "gbxGeneral");
            resources.ApplyResources(chkBoxFeatureTracking, "chkBoxFeatureTracking");
            resources.ApplyResources(btnRemoveFeature, "btnRemoveFeature");
            btnRemoveFeature.PictureFile = "Delete.gif";
            resources.ApplyResources(btnHighlightFeature, "btnHighlightFeature");
            btnHighlightFeature.PictureFile = "HighlightFeature.gif";
            matrixFeatures.AutoScroll = true;
            matrixFeatures.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            contextMenu1.Name = null;
            matrixFeatures.ContextMenu = contextMenu1;
            resources.ApplyResources(matrixFeatures, "matrixFeatures");
            resources.ApplyResources(lblRefRecord, "lblRefRecord");
            lblRefRecord.TextAlignHorizontal = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(lblFeatures, "lblFeatures");
            ContainerName = "lblFeatures";
            Controls.Add(gbxGeneral);
            resources.ApplyResources(this, "$this");
        }
    }
}
