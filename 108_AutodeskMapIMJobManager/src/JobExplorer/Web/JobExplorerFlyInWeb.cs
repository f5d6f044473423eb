using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.JobManager.JobExplorer.Controller;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Web;

/// <summary>
/// This web job explorer is a flyIn, which enables the user to browse the contents of the active job.
/// </summary>
public partial class JobExplorerFlyInWeb : Forms.FlyIns.DocumentFlyIn
{
    /// <summary>
    /// Starts false, so the flyIn stays hidden until the toolbar button is clicked.
    /// </summary>
    private bool isAvailable;
    private JobExplorerController controller;
    public ToolBarButton MainToolbarButton = new();

    public JobExplorerFlyInWeb()
    {
        this.InitializeComponent();
        this.PreLoad += JobExplorerFlyIn_PreLoad;
        this.Text     = Resources.JEFlyInNameWeb;
        featureExplorerUserControl.ShowZoomOnClickButton = false;
    }

    /// <summary> My condition special for job version
    /// </summary>
    public override bool IsAvailable
    {
        // Visible only while the base conditions hold and the button has toggled it on.
        get { return base.IsAvailable && isAvailable; }
    }

    public override DocumentFlyInCategory Category()
    {
        return DocumentFlyInCategory.AddOn;
    }

    public override string PictureFile()
    {
        return "JobExplorer";
    }

    private void JobExplorerFlyIn_PreLoad(object sender, EventArgs e)
    {
        // Without base availability or a job-enabled connection, no Load or toolbar handler is
        // attached. The flyIn then gets no button and no controller.
        if (!base.IsAvailable)
        {
            return;
        }

        if (!Document.Connection.IsJobEnabled)
        {
            return;
        }

        Load += JobExplorerFlyInWeb_Load;

        InitToolBars += ConnectivityFlyIn_InitToolBars;
    }

    private void ConnectivityFlyIn_InitToolBars(object sender, ToolBarsEventArgs e)
    {
        var mainToolbar = e.ToolBars.Item(DocumentToolbarType.Main);
        mainToolbar.Buttons.Add(MainToolbarButton, PictureFile(), Resources.JEFlyInButtonToolTip);

        // Add the button to the Fusion common toolbar as well in case of the Fusion web viewer
        if (ProductInfo.CurrentlyRunning == Product.Web && Application.Web.WebViewerType == WebViewerType.Fusion)
        {
            // The Fusion web viewer also shows the same button object in its small toolbar. One
            // Click handler serves both.
            var webSmallToolbar = e.ToolBars.Item(DocumentToolbarType.FusionCommon);
            webSmallToolbar.Buttons.Add(MainToolbarButton, PictureFile(), Resources.JEFlyInButtonToolTip);
        }

        MainToolbarButton.Click += MainToolbarButton_Click;
    }

    private void MainToolbarButton_Click(object sender, EventArgs e)
    {
        // Each click toggles visibility. The controller is suspended while hidden, and the tree is
        // refreshed only when the flyIn is shown.
        isAvailable                   = !isAvailable;
        controller.Suspended          = !IsAvailable;
        if(!controller.Suspended)
        {
            controller.RefreshTreeIfNecessary();
        }

        Application.Documents.Refresh();
    }

    /// <summary>
    /// Occurs when the flyIn is loaded.
    /// </summary>
    private void JobExplorerFlyInWeb_Load(object sender, EventArgs e)
    {
        // The controller exists only after Load, and it starts suspended unless the flyIn is
        // already available.
        controller = new JobExplorerController(Document, featureExplorerUserControl);
        controller.TreeRefreshed += (_, _) => Refresh();

        // check, whether the flyIn is visible or not:
        controller.Suspended = !IsAvailable;
    }
}
