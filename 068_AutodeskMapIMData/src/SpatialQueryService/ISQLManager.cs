using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService;

/// <summary>
/// Enables the definition of custom query statements.
/// </summary>
public interface ISQLManager
{
    /// <summary>
    /// Filter route features according the geometry
    /// </summary>
    /// <param name="features">Route features requested</param>
    /// <param name="geom">geometry</param>
    /// <param name="relation">spatial relation</param>
    /// <returns>Feature collection which is filtered by the spatial relation</returns>
    FeatureList FilterFeatures(FeatureList features, Geometry geom, SpatialRelation relation);

    /// <summary>
    /// Generate sql command from a feature class and a geometry.
    /// </summary>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="geom">Geometry that should be used to query the features.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <param name="fidOnly">Should return only fids?</param>
    /// <returns>Command object</returns>
    Provider.Command GenerateSQLCommand(FeatureClass fc, Geometry geom, SdoParameter param, bool fidOnly);
        
    /// <summary>
    /// Generate sql command from a feature class and a  geometry.
    /// </summary>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="fid">Fid of feature that should be used to query the features.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <param name="fidOnly">Should return only fids?</param>
    /// <returns>Command object</returns>
    Provider.Command GenerateSQLCommand(FeatureClass fc, long fid, SdoParameter param, bool fidOnly);
        
    /// <summary>
    /// Generate sql command from two feature classes.
    /// </summary>
    /// <param name="fcOne">The first feature class to query.</param>
    /// <param name="fcTwo">The second feature class to query.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <param name="fidOnly">Should return only fids?</param>
    /// <returns>Command object</returns>
    Provider.Command GenerateSQLCommand(FeatureClass fcOne, FeatureClass fcTwo, SdoParameter param, bool fidOnly);

    /// <summary>
    /// Generate sql command from a geometry and a feature class.
    /// </summary>
    /// <param name="geom">A geometry object.</param>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <param name="fidOnly">Should return only fids?</param>
    /// <returns>Command object</returns>
    Provider.Command GenerateSQLCommand(Geometry geom, FeatureClass fc, SdoParameter param, bool fidOnly);

    /// <summary>
    /// Generate sql command from a feature class id and a feature class.
    /// </summary>
    /// <param name="fid">Fid of feature that should be used to query the features.</param>
    /// <param name="fc">The feature class to query.</param>
    /// <param name="param">The spatial query parameter.</param>
    /// <param name="fidOnly">Should return only fids?</param>
    /// <returns>Command object</returns>
    Provider.Command GenerateSQLCommand(long fid, FeatureClass fc, SdoParameter param, bool fidOnly);

    /// <summary>
    /// Retrieve list of feature group differences from a command object.
    /// </summary>
    /// <param name="cmd">Sql commnad.</param>
    /// <param name="fcOne">The first feature class.</param>
    /// <param name="fcTwo">The second feature class.</param>
    /// <param name="fgListOne">The list of feature geometries for the first feature class.</param>
    /// <param name="fgListTwo">The list of feature geometries for the second feature class.</param>
    void GetDualFeatureGeometryList(Provider.Command cmd, FeatureClass fcOne, FeatureClass fcTwo,
        out List<FeatureGeometry> fgListOne, out List<FeatureGeometry> fgListTwo);

    /// <summary>
    /// Retrieve feature list differences from a command object.
    /// </summary>
    /// <param name="cmd">Sql commnad.</param>
    /// <param name="fcOne">The first feature class.</param>
    /// <param name="fcTwo">The second feature class.</param>
    /// <param name="ftListOne">The list of features for the first feature class.</param>
    /// <param name="ftListTwo">The list of features for the second feature class.</param>
    void GetDualFeatureLists(Provider.Command cmd, FeatureClass fcOne, FeatureClass fcTwo,
        out FeatureList ftListOne, out FeatureList ftListTwo);

    /// <summary>
    /// Retrieve feature IDs from a command object.
    /// </summary>
    /// <param name="fc">The feature class from which the feature IDs are retrieved.</param>
    /// <param name="cmd">Sql commnad.</param>
    /// <returns>The list of feature ids.</returns>
    List<long> GetFeatureIds(FeatureClass fc, Provider.Command cmd);

    /// <summary>
    /// Retrieve feature list from a command object.
    /// </summary>
    /// <param name="fc">The feature class from which the features are retrieved.</param>
    /// <param name="cmd">Sql commnad.</param>
    /// <returns>The list of features.</returns>
    FeatureList GetFeatureList(FeatureClass fc, Provider.Command cmd);

    /// <summary>
    /// Retrieve feature geometry list from a command object.
    /// </summary>
    /// <param name="fc">The feature class from which the feature geometries are retrieved.</param>
    /// <param name="cmd">Sql commnad.</param>
    /// <returns>The list of feature geometries.</returns>
    List<FeatureGeometry> GetFeatureGeometryList(FeatureClass fc, Provider.Command cmd);        
}
