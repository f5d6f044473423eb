/*
 * On SQL Server, a post-init step rewrites label definitions 1103 and 1104 so they show a plot's
 * creation and update dates as text.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public sealed class Version30008SqlServer : DocumentStructureUpdateVersionBase, IVersionUpdatePostStep
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(3, 0, 8);
    }
  }

  public override string Commentary
  {
    get
    {
      return string.Empty;
    }
  }

  public override void UpdateStructure()
  {
  }

  public void RunPostInit()
  {
    LabelDef labelDef1 = this.TBConnection.LabelDefs[1103L];
    // CONVERT style 106 formats dates as dd mon yyyy. $id is not a C# interpolation hole, so it
    // stays in the SQL text as written.
    labelDef1.SelectStatement = $"SELECT CONVERT(VARCHAR(255), {"DATE_CREATED"}, 106) FROM {"PLT_PLOT"} WHERE {"FID"} = $id";
    ((MetaDataEntry) labelDef1).Update();
    LabelDef labelDef2 = this.TBConnection.LabelDefs[1104L];
    labelDef2.SelectStatement = $"SELECT CONVERT(VARCHAR(255), {"DATE_UPDATED"}, 106) FROM {"PLT_PLOT"} WHERE {"FID"} = $id";
    ((MetaDataEntry) labelDef2).Update();
  }
}
