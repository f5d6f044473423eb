/*
 * Schema step 3.0.0 leaves the structure unchanged; its work is a post-init step that rewrites the
 * select statements of four label definitions. Subclasses supply the SQL text, so each database
 * can phrase the query in its own way.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data.Model;

public abstract class Version30000 : DocumentStructureUpdateVersionBase, IVersionUpdatePostStep
{
  [NotNull]
  protected abstract string GetPlaceholderLabelSelect();

  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(3, 0, 0);
    }
  }

  public override string Commentary
  {
    get
    {
      return string.Empty;
    }
  }

  public override bool UpdateCondition
  {
    get
    {
      return true;
    }
  }

  public override void UpdateStructure()
  {
  }

  public void RunPostInit()
  {
    string placeholderLabelSelect = this.GetPlaceholderLabelSelect();
    // The four label definition IDs are fixed, and each one gets the same statement and is saved
    // through Update.
    foreach (long labelDefId in new long[] { 1160L, 1161L, 1162L, 1163L })
    {
      LabelDef labelDef = this.TBConnection.LabelDefs[labelDefId];
      labelDef.SelectStatement = placeholderLabelSelect;
      ((MetaDataEntry) labelDef).Update();
    }
  }

  protected Version30000()
  {
  }
}

public sealed class Version30000Common : Version30000
{
  [NotNull]
  protected override string GetPlaceholderLabelSelect()
  {
    // Doubling single quotes keeps the resource text a valid SQL literal, and a null resource
    // yields SELECT ''.
    return $"SELECT '{Resources.text_UseTBVariable?.Replace("'", "''")}'";
  }
}
