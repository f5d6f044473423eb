using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Web;

partial class JobExplorerFlyInWeb
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobExplorerFlyInWeb));
            this.featureExplorerUserControl = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl();
            // 
            // featureExplorerUserControl
            // 
            this.featureExplorerUserControl.AutoScroll = false;
            this.featureExplorerUserControl.ContainerName = "panelZoomOnClick";
            this.featureExplorerUserControl.Controller = null;
            this.featureExplorerUserControl.Enabled = false;
            resources.ApplyResources(this.featureExplorerUserControl, "featureExplorerUserControl");
            this.featureExplorerUserControl.ShowZoomOnClickButton = true;
            this.featureExplorerUserControl.TabStop = false;
            // 
            // JobExplorerFlyInWeb
            // 
            this.ContainerName = "featureExplorerUserControl";
            this.Controls.Add(this.featureExplorerUserControl);
            resources.ApplyResources(this, "$this");
    }

    #endregion

    private WebFeatureExplorerUserControl featureExplorerUserControl;
}
