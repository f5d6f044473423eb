/*
 * Schema step 1.0.7 adds X and Y margin offset attributes to the PLT_PLOT feature class. Both use
 * the same settings: data type 7, precision 20, scale 8 and unit ID 1016.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version10007 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(1, 0, 7);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version10007Description;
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
    FeatureClass featureClass = this.GetFeatureClass("PLT_PLOT", true);
    // The Contains check skips an attribute the table already has, so a rerun leaves an existing
    // column as it is.
    if (!((Table) featureClass).Attributes.Contains("PLOT_MARGIN_OFFSET_X"))
    {
      Autodesk.Map.IM.Data.Attribute attribute = new Autodesk.Map.IM.Data.Attribute((Table) featureClass, "PLOT_MARGIN_OFFSET_X", (DataType) 7);
      // Precision 20 with scale 8 allows up to 20 digits, 8 of them after the decimal point, e.g.
      // 123456789012.12345678.
      attribute.Precision = 20;
      attribute.Scale = 8;
      attribute.UnitID = 1016L;
      attribute.Caption = VersionUtils.GetString("attrPLOT_MARGIN_OFFSET_XCaption");
      attribute.Description = VersionUtils.GetString("attrPLOT_MARGIN_OFFSET_XDescription");
      ((Table) featureClass).Attributes.Add((object) attribute);
    }
    // This is checked separately from X, so a document that already has only one of the two
    // offsets gets just the missing one.
    if (!((Table) featureClass).Attributes.Contains("PLOT_MARGIN_OFFSET_Y"))
    {
      Autodesk.Map.IM.Data.Attribute attribute = new Autodesk.Map.IM.Data.Attribute((Table) featureClass, "PLOT_MARGIN_OFFSET_Y", (DataType) 7);
      attribute.Precision = 20;
      attribute.Scale = 8;
      attribute.UnitID = 1016L;
      attribute.Caption = VersionUtils.GetString("attrPLOT_MARGIN_OFFSET_YCaption");
      attribute.Description = VersionUtils.GetString("attrPLOT_MARGIN_OFFSET_YDescription");
      ((Table) featureClass).Attributes.Add((object) attribute);
    }
  }

  public Version10007()
  {
  }
}
