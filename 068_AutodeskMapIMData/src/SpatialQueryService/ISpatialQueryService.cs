using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService;

/// <summary>
/// Provides methods to query features by spatial conditions.
/// </summary>
public interface ISpatialQueryService
{
    /// <summary>
    /// Queries two features from different featureclasses and tests spatial relation between them.
    /// </summary>
    /// <param name="conn">The connection to the datasource for query.</param>
    /// <param name="fidOne">The fid defines the first feature.</param>
    /// <param name="fidTwo">The fid defines the second feature.</param>
    /// <param name="param">The parameter defines the spatial relation.</param>
    /// <returns>The calculated result.</returns>
    FeatureList GetFeatures(TBConnection conn, long fidOne, long fidTwo, SdoParameter param);

    /// <summary>
    /// Spatial query of features in a feature class with a single geometry.
    /// </summary>
    /// <param name="geom">Geometry that should be used to query the features.</param>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <returns>List of the features.</returns>
    FeatureList GetFeatures(Geometry geom, FeatureClass fc, SdoParameter param);

    /// <summary>
    /// Spatial query of features in a feature class with a single geometry.
    /// </summary>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="geom">Geometry that should be used to query the features.</param>
    /// <param name="param">The spatial query parameter. </param>
    /// <returns></returns>
    FeatureList GetFeatures(FeatureClass fc, Geometry geom, SdoParameter param);

    /// <summary>
    /// Spatial query of features in a feature class with a single geometry.
    /// </summary>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="geom">Geometry that should be used to query the features.</param>
    /// <param name="bufferValue">Buffer of the geometry.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <returns></returns>
    FeatureList GetFeatures(FeatureClass fc, Geometry geom, double bufferValue, SdoParameter param);

    /// <summary>
    /// Spatial query of features in a feature class with a 
    /// </summary>
    /// <param name="fid">The fid defines the feature.</param>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <returns></returns>
    FeatureList GetFeatures(long fid, FeatureClass fc, SdoParameter param);

    /// <summary>
    /// Same inputs as the fid-first overload above, in a different order; keep both signatures when
    /// changing either one.
    /// </summary>
    FeatureList GetFeatures(FeatureClass fc, long fid, SdoParameter param);

    FeatureList GetFeatures(FeatureClass fcOne, FeatureClass fcTwo, SdoParameter param);

    /// <summary>
    /// Box query with no SdoParameter; minXY and maxXY bound the plan extent and bottomZ to topZ
    /// bound the height.
    /// </summary>
    FeatureList GetFeatures(FeatureClass fc, Point minXY, Point maxXY, double bottomZ, double topZ);
       
    FeatureList GetReverseFeatures(FeatureClass fc, FeatureList ftList);

    /// <summary>
    /// Takes plain fids but returns a FeatureList, not a list of ids.
    /// </summary>
    FeatureList GetReverseFeatureIds(FeatureClass fc, List<long> fids);

    /// <summary>
    /// Returns the Command rather than results, so the caller executes and disposes it.
    /// </summary>
    Provider.Command ExecuteSDONNWithNumberPara(string sqlText, TBConnection conn);

    bool IsFeatureInJobPerimeter(Feature ft, long jobPerimeterID);

    /// <summary>
    /// When onlyFids is true, the returned features carry only their fids; bufferValue widens the
    /// job perimeter before the test.
    /// </summary>
    FeatureList GetFeaturesInsideJobPerimeter(FeatureClass fc, string whereClause, double bufferValue, long jobPerimeterID, bool onlyFids);

    /// <summary>
    /// Returns an untyped ArrayList, so callers cast each element themselves.
    /// </summary>
    ArrayList GetIntersectedJobPerimeters(TBConnection connection, long jobID);

    List<long> GetPerimeterFeatures(FeatureClass perimeterFeatureClass, long jobID);

    /// <summary>
    /// perimeterType is an int, while the PerimeterType enum is backed by long with Default = 1 and
    /// Buffered = 2, so callers cast the enum value to int.
    /// </summary>
    FeatureList GetFeaturesInteractedWithPerimeter(FeatureClass fc, long jobID, int perimeterType, SdoRelateParameter relateParam, bool withGeometry);
}
