/*
 * The web version of the inspection manager fly-in. It builds a WebFeatureExplorerUserControl, and
 * on the Load event it gives that control and the document to a new
 * InspectionManagerExplorerController, then refreshes it.
 */
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Web;


public class InspectionManagerDocExplorerFlyinWeb : DocumentFlyIn
{
    private InspectionManagerExplorerController controller;
    private WebFeatureExplorerUserControl featureExplorerInspManager;

    public InspectionManagerDocExplorerFlyinWeb()
    {
        InitializeComponent();
        // The handler is attached after InitializeComponent. This way the controller is created
        // and refreshed only when Load fires, not during construction.
        Load += InspectionManagerDocExplorerFlyinWeb_Load;
        Text = Resources.InspectionManager;
    }

    private void InspectionManagerDocExplorerFlyinWeb_Load(object sender, System.EventArgs e)
    {
        controller = new InspectionManagerExplorerController(Document, featureExplorerInspManager);
        controller.RefreshExplorer();
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionManagerDocExplorerFlyinWeb));
        this.featureExplorerInspManager = new WebFeatureExplorerUserControl();
        featureExplorerInspManager.AutoScroll = false;
        featureExplorerInspManager.ContainerName = "panelZoomOnClick";
        featureExplorerInspManager.Controller = null;
        featureExplorerInspManager.Enabled = false;
        resources.ApplyResources(this.featureExplorerInspManager, "featureExplorerInspManager");
        featureExplorerInspManager.ShowZoomOnClickButton = true;
        featureExplorerInspManager.TabStop = false;
        ContainerName = "InspectionManagerDocExplorerFlyinWeb";
        Controls.Add(this.featureExplorerInspManager);
        resources.ApplyResources(this, "$this");
    }

    public override string PictureFile()
    {
        return "WasteWaterVertical";
    }
}
