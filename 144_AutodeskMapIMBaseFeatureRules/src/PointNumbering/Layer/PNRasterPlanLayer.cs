using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.PNAutomaticSetting;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer
{
  /// <summary>
  /// Raster plan numbering: the prefix of a point is that of the plan sheet whose bounds hold it.
  /// </summary>
  public class PNRasterPlanLayer : PointNumberLayerBase
  {
    internal PNRasterPlanLayer(AutomaticPointNumberSettings settings)
      : base(settings, PointNumberType.RasterPlan)
    {
    }

    /// <summary>The plan sheets, each kept as its own setting in <see cref="SerializationHelper"/>'s text form.</summary>
    public PNRasterPlanDefinitionList Definitions
    {
      get
      {
        var definitions = new PNRasterPlanDefinitionList();
        int count = Settings.Read(Key("DefinitionCount"), 0);
        for (int i = 0; i < count; i++)
          definitions.Add(SerializationHelper.CustomDeserializeObject<PNRasterPlanDefinition>(Settings.Read(Key("Definition" + i), null)));
        return definitions;
      }
      set
      {
        int count = 0;
        if (value != null)
          foreach (PNRasterPlanDefinition definition in value)
            Settings.Write(Key("Definition" + count++), SerializationHelper.CustomSerializeObject(definition));
        Settings.Write(Key("DefinitionCount"), count);
      }
    }

    /// <summary>The provider of plan sheets registered for the document, or null.</summary>
    public PointNumberAdminPage.RasterPlanDefinitionsEvent RasterPlanDefinitionsDelegate
    {
      get { return PointNumberAdminPage.GetRegisteredRasterPlanDefinitionEvent(Settings.Connection); }
    }

    /// <summary>The prefix of the first sheet that holds the feature's point; null when none does.</summary>
    public override string GetPrefix(Feature feature)
    {
      Point point = feature == null ? null : feature.Geometry as Point;
      if (point == null) return null;

      foreach (PNRasterPlanDefinition definition in Definitions)
        if (definition.Contains(point.X, point.Y))
          return definition.Prefix;
      return null;
    }

    /// <summary>
    /// One plan sheet: its prefix and its easting/northing bounds; a bound left empty does not limit the sheet.
    /// </summary>
    public class PNRasterPlanDefinition
    {
      public string Prefix { get; set; }
      public double? EastingMinimum { get; set; }
      public double? EastingMaximum { get; set; }
      public double? NorthingMinimum { get; set; }
      public double? NorthingMaximum { get; set; }

      internal bool Contains(double easting, double northing)
      {
        return (EastingMinimum == null || easting >= EastingMinimum) && (EastingMaximum == null || easting <= EastingMaximum)
          && (NorthingMinimum == null || northing >= NorthingMinimum) && (NorthingMaximum == null || northing <= NorthingMaximum);
      }
    }

    /// <summary>The plan sheets of the layer.</summary>
    public class PNRasterPlanDefinitionList : List<PNRasterPlanDefinition>
    {
    }
  }
}
