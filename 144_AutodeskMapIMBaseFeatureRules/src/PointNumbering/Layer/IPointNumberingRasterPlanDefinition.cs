/*
 * Settable raster plan definition: a string prefix plus a rectangular extent bounded by minimum
 * and maximum easting and northing.
 */
namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer
{
    public interface IPointNumberingRasterPlanDefinition
    {
        string Prefix { get; set; }
        double EastingMinimum { get; set; }
        double EastingMaximum { get; set; }
        double NorthingMinimum { get; set; }
        double NorthingMaximum { get; set; }
    }
}
