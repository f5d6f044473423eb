using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
  // The web half of JobExplorerController (moved from JobExplorerController.cs).
  partial class JobExplorerController
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public JobExplorerController(Document document, WebFeatureExplorerUserControl control)
      : base(document, control)
    {
      this.Initialize();
    }
  }
}
