/*
 * A desktop fly-in that hosts a feature explorer control. When the form loads, it passes that
 * control and the fly-in's document to a new InspectionManagerExplorerController. The constructor
 * only builds the layout and sets the title, so the explorer shows nothing until OnLoad runs.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;


namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Desktop
{
    public class InspectionManagerDocExplorerFlyin : DocumentFlyIn
    {
        internal FeatureExplorerUserControl featureExplorerInspManager;
        InspectionManagerExplorerController controller;

        public InspectionManagerDocExplorerFlyin()
        {
            InitializeComponent();
            Text = Resources.InspectionManager;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // The controller is created after base.OnLoad, not in the constructor. The document is
            // read only at this point.
            controller = new InspectionManagerExplorerController(Document, featureExplorerInspManager);
            controller.RefreshExplorer();
        }

        public override string PictureFile()
        {
            return "Inspection_Manager";
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionManagerDocExplorerFlyin));
            featureExplorerInspManager = new FeatureExplorerUserControl(true);
            SuspendLayout();
            resources.ApplyResources(this.featureExplorerInspManager, "featureExplorerInspManager");
            featureExplorerInspManager.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            featureExplorerInspManager.Controller = null;
            featureExplorerInspManager.Location = new Point(3, 0);
            featureExplorerInspManager.Name = "featureExplorerInspManager";
            featureExplorerInspManager.ShowZoomOnClickButton = true;
            featureExplorerInspManager.Size = new Size(251, 278);
            featureExplorerInspManager.TabIndex = 0;
            Controls.Add(this.featureExplorerInspManager);
            Name = "InspectionManagerDocExplorerFlyin";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);

        }
    }
}
