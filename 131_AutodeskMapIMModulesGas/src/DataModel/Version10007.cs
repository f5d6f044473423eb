/*
 * Runs the 1.0.7 structure update by delegation: the gas data model factory for this connection,
 * taken under the key "Gas", supplies a version object whose UpdateStructure is handed this
 * updater.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL;
using Autodesk.Map.IM.Update;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10007 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version => new VersionNumber(1, 0, 7u);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10007Description;

    public override bool UpdateCondition => true;

    public override void UpdateStructure() => ModulesDataModelFactory.GetInstance<GasDataModelFactory>((Connection) this.TBConnection, "Gas").GetVersion10007().UpdateStructure(this);
  }
}
