/*
 * Schema step 1.0.5 adds two grid-cross attributes to the PLT_PLOT_MAP feature class. Each one is
 * added only when the class has no column of that name, so running the step on a document that
 * already has both adds nothing.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version10005 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(1, 0, 5);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version10005Description;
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
    FeatureClass featureClass = this.GetFeatureClass("PLT_PLOT_MAP", true);
    if (!((Table) featureClass).Attributes.Contains("GRIDCROSS_FRAME_INSIDE"))
    {
      // Precision 1 and scale 0 give this attribute a single digit with no decimals, unlike the
      // 20-digit, 8-decimal setting of the next attribute.
      Autodesk.Map.IM.Data.Attribute attribute1 = new Autodesk.Map.IM.Data.Attribute((Table) featureClass, "GRIDCROSS_FRAME_INSIDE", (DataType) 7);
      attribute1.Precision = 1;
      attribute1.Scale = 0;
      attribute1.Caption = VersionUtils.GetString("attrGRIDCROSS_FRAME_INSIDECaption");
      attribute1.Description = VersionUtils.GetString("attrGRIDCROSS_FRAME_INSIDECaption");
      ((Table) featureClass).Attributes.Add((object) attribute1);
    }
    if (!((Table) featureClass).Attributes.Contains("GRIDCROSS_SUPPRESS_LABELS"))
    {
      Autodesk.Map.IM.Data.Attribute attribute = new Autodesk.Map.IM.Data.Attribute((Table) featureClass, "GRIDCROSS_SUPPRESS_LABELS", (DataType) 7);
      attribute.Precision = 20;
      attribute.Scale = 8;
      // Unlike the first attribute, this one carries unit ID 1016 along with its caption and
      // description resource strings.
      attribute.UnitID = 1016L;
      attribute.Caption = VersionUtils.GetString("attrGRIDCROSS_SUPPRESS_LABELSCaption");
      attribute.Description = VersionUtils.GetString("attrGRIDCROSS_SUPPRESS_LABELSDescription");
      ((Table) featureClass).Attributes.Add((object) attribute);
    }
  }

  public Version10005()
  {
  }
}
