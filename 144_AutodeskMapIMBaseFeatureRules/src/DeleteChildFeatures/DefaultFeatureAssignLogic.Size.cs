using System;
using System.Collections;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
  public partial class DefaultFeatureAssignLogic
  {
    /// <summary>
    /// Adds the geometry's size to the running sizes that FindLargestFeature ranks by: x is the
    /// area (of its polygons), y the length (of its lines and polygon rings), z is 1 when it has
    /// elevations. A compound geometry adds up its parts.
    /// </summary>
    private static void CalculateSize(Geometry geometry, ref Double x, ref Double y, ref Int32 z)
    {
      Polygon polygon = geometry as Polygon;
      if (polygon != null)
      {
        x += polygon.ToPolygon2D().CalculateArea();
      }
      LineString line = geometry as LineString;
      if (line != null)
      {
        y += line.Length;
        foreach (LinePoint vertex in line)
        {
          if (!Double.IsNaN(vertex.Z))
            z = 1;
        }
        return;
      }
      Point point = geometry as Point;
      if (point != null)
      {
        if (!Double.IsNaN(point.Z))
          z = 1;
        return;
      }
      IEnumerable parts = geometry as IEnumerable;
      if (parts != null)
      {
        foreach (Geometry part in parts)
        {
          CalculateSize(part, ref x, ref y, ref z);
        }
      }
    }
  }
}
