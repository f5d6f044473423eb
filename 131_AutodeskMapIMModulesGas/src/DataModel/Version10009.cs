/*
 * Registers seven acquisition workflow methods again in the 1.0.9 structure update, each wrapped
 * in a WorkflowMethod delegate over one shared AcquisitionWorkflows instance and passed the gas
 * resource manager.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10009 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version => new VersionNumber(1, 0, 9u);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10009Description;

    /// <summary>
    /// Always true, so this class sets no condition of its own for running.
    /// </summary>
    public override bool UpdateCondition => true;

    public override void UpdateStructure()
    {
      // Unlike 1.0.6, no parent nodes are touched and nothing is removed; damage, facility, site
      // facility, control, report and analysis workflows are not registered here, only the seven
      // calls below.
      AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.HouseConnectionCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPipeCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPointCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.NetworkPipeWithFittingPointCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.PressureZoneCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.ProtectionCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
      this.AddOrUpdateWorkflow(new WorkflowMethod(acquisitionWorkflows.AdministrativeInformationCreation), Autodesk.Map.IM.Modules.Gas.Properties.Resources.ResourceManager);
    }
  }
}
