/*
 * Gives JobExplorerController a constructor over a web feature explorer control, and bodies for
 * its web partial methods. Each of these methods creates a new CommonJobFunctionsWeb for the
 * controller's Document and passes it the call with the same arguments. As a result, no helper
 * object or state carries over from one call to the next.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Web;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Controller
{
  // The web half of JobExplorerController (moved from JobExplorerController.cs): its constructor and the web job functions.
  partial class JobExplorerController
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public JobExplorerController(Document document, WebFeatureExplorerUserControl control)
      : base(document, control)
    {
      // Runs only after the base constructor has received the document and the control.
      this.Initialize();
    }

    partial void CreateJobWeb()
    {
      CommonJobFunctionsWeb jobCommon = new CommonJobFunctionsWeb(this.Document);

      jobCommon.CreateJob();
    }

    partial void ChangeStateWeb(Job job)
    {
      CommonJobFunctionsWeb jobCommon = new CommonJobFunctionsWeb(this.Document);

      jobCommon.ChangeState(job);
    }

    partial void CheckJobConflictsWeb(Job job)
    {
      CommonJobFunctionsWeb jobCommon = new CommonJobFunctionsWeb(this.Document);

      jobCommon.CheckJobConflicts(job);
    }

    partial void PartialPostWeb(Job job, ICollection<JobConflictFeature> conflictFeatures)
    {
      CommonJobFunctionsWeb jobCommon = new CommonJobFunctionsWeb(this.Document);

      jobCommon.PartialPost(job, conflictFeatures);
    }

    partial void DeleteAllModificationsWeb(Job job)
    {
      CommonJobFunctionsWeb jobCommon = new CommonJobFunctionsWeb(this.Document);
      jobCommon.DeleteAllModifications(job);
    }
  }
}
