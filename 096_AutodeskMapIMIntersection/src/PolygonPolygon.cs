/*
 * Intersects polygons through the application's ISpatialService, which is looked up once from the
 * document and given the intersection's SDO tolerance. IntersectFeatures wraps each service result
 * with its area, the exception the service handled and the nominal area threshold, so
 * ResultSetFactory can discard empty or tiny results. Intersection and transform failures are
 * rethrown as intersection-specific exceptions. AfterIntersection notifies the service and, when
 * area adjustment is enabled, runs AdjustArea over the FIDs of the PrimSecFeatureHashMap keys.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection.ResultSet;
using Autodesk.Map.IM.SpatialService;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection;

internal class PolygonPolygon : BaseGeometryIntersection
{
    private readonly ISpatialService spatialService;

    private readonly Data.Intersection intersection;

    public PolygonPolygon([NotNull] Document document, [NotNull] Data.Intersection intersection)
    {
        if (document is null)
        {
            throw new ArgumentNullException(nameof(document));
        }
        if (intersection is null)
        {
            throw new ArgumentNullException(nameof(intersection));
        }

        this.intersection = intersection;
        spatialService = document.ApplicationObject.Services.GetService(typeof(ISpatialService)) as ISpatialService;
        if (spatialService is null)
        {
            throw new InvalidOperationException(
                $"No {nameof(ISpatialService)} implementation could be retreived from the CommandRegistry!");
        }

        spatialService.SDOTolerance = intersection.Tolerance;
    }

    public override void AfterIntersection()
    {
        spatialService.OnAfterIntersection();

        if (!intersection.IsAdjustArea)
        {
            return;
        }

        var adjustArea = new AdjustArea(intersection.TBConnection, intersection);
        adjustArea.SetCondition(intersection.PrimSecFeatureHashMap.Keys.ToFeatureList().FIDs);
        adjustArea.Execute();
    }

    public override IList<IIntersectionResultSet> IntersectFeatures(Graphic.Geometry primGeom, Graphic.Geometry secGeom)
    {
        var results = new List<IIntersectionResultSet>(1);
        try
        {
            // C# evaluates arguments left to right, so Area and HandledException are read after
            // IntersectPolygon has run for this pair.
            results.Add(ResultSetFactory.GetResultSet(spatialService.IntersectPolygon(primGeom, secGeom),
                                                      new AreaResultAttribute(spatialService.Area),
                                                      spatialService.HandledException,
                                                      intersection.ToleranceAdjustAreaNominal));
        }
        catch (IntersectionOperationException e)
        {
            throw new IntersectionLedaIntersectException(e.Message, e.InnerException);
        }
        catch (GeometryTransformException e)
        {
            throw new IntersectionCreateLedaException(e.Message, e.InnerException);
        }
        catch (SizeNotSupportedException)
        { }

        // When a SizeNotSupportedException is swallowed, the list is returned empty and this pair
        // yields no result.
        return results;
    }
}
