/*
 * Replaces the geometry select statement of label definition 400 in the 1.0.16 structure update,
 * but only where it is empty or still the generic statement.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using System;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10016 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version => new VersionNumber(1, 0, 16U);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10016Description;

    public override bool UpdateCondition => true;

    public override void UpdateStructure()
    {
      LabelDef labelDef = this.TBConnection.LabelDefs[400L];
      // If no label definition has ID 400, nothing changes.
      if (labelDef == null)
        return;
      // Any other statement, for example one edited by hand, is kept as it is.
      if (string.IsNullOrEmpty(labelDef.GeomSelectStatement) || labelDef.GeomSelectStatement == "select FID, GEOM from GEOMETRY_TABLE_NAME where FID = (select PARENT_FID_ATTRIBUTE from TABLE_NAME where FID = ?)")
      {
        // The new statement reads the geometry from ga_line by fid_attr, and Update saves it.
        labelDef.GeomSelectStatement = "SELECT fid, geom FROM ga_line WHERE fid_attr = ?";
        labelDef.Update();
      }
    }
  }
}
