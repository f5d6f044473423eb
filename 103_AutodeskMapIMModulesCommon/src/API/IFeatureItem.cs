using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Wrapper for a <see cref="Feature"/> with unique TypeName <see cref="IInterfaceAttribute"/>:
    /// - Itemists one <see cref="FeatureClass"/> with one or more <see cref="FeatureClassField"/>en
    /// - These <see cref="Feature"/> can be labeled with multiple <see cref="IInterfaceAttribute"/>s.
    /// - <see cref="IInterfaceAttribute"/>s can inherit from multiple types
    /// - Inheritance is implemented by interfaces via class definition.
    /// - If a TypeName interface is inherited, the matching TypeName <see cref="IInterfaceAttribute"/> is assigned.
    /// </summary>
    public interface IFeatureItem
    {
        /// <summary>
        /// Original feature
        /// </summary>
        [NotNull]
        Feature Feature { get; }

        /// <summary>
        /// FID of the original feature
        /// </summary>
        [FeatureAttribute("FID")]
        long FID { get; }

        /// <summary>
        /// Matching feature class of the feature
        /// </summary>
        [NotNull]
        FeatureClass FeatureClass { get; }

        /// <summary>
        /// Connection of the original feature
        /// </summary>
        TBConnection Connection { get; }

        /// <summary>
        /// Memory mode flag
        /// </summary>
        bool IsMemoryMode { get; set; }

        /// <summary>
        /// Update current feature
        /// </summary>
        /// <returns></returns>
        bool Update();

        /// <summary>
        /// Delete Feature in database
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Insert into database
        /// </summary>
        /// <returns></returns>
        bool Insert();

        /// <summary>
        /// Forget old feature and re-fetch the feature from database
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        bool ReGetFeatureFromDatabase();

        /// <summary>
        /// Clear the feature cache of <see cref="Feature"/>object
        /// </summary>
        void ClearFeatureCache();

        /// <summary>
        /// Checks whether the <see cref="Feature"/> is in database
        /// </summary>
        /// <returns>True if a <see cref="Feature"/> can be found in the database</returns>
        /// <exception cref="InvalidOperationException">The feature does not exist (FeatureClass is correct but FID not or vice versa)</exception>
        bool IsInDatabase();

        /// <summary>
        /// Check if the given database operations are allowed
        /// </summary>
        /// <param name="operations"></param>
        /// <returns></returns>
        bool IsDatabaseOperationAllowed([NotNull]params PrivilegeType[] operations);
    }

    /// <summary>
    /// Implements <see cref="IFeatureItem"/> based on a geometry
    /// </summary>
    public interface IGeometryFeatureItem : IFeatureItem
    {
        /// <summary>
        /// Geometry of the geometry feature (load before access!)
        /// </summary>
        Geometry Geometry { get; set; }

        /// <summary>
        /// Geometry FID
        /// </summary>
        long FIDGeom { get; }

        /// <summary>
        /// Geometry related feature class of GeomFID
        /// </summary>
        FeatureClass GeomFeatureClass { get; }

        /// <summary>
        /// Geometry related feature of GeomFID (load before access!)
        /// </summary>
        Feature GeomFeature { get; }

        /// <summary>
        /// Has geometry
        /// </summary>
        bool HasGeometry { get; }

        /// <summary>
        /// Tolerance defined by the concrete feature class
        /// </summary>
        double Tolerance { get; }

        /// <summary>
        /// Dimensions defined by the concrete feature class
        /// </summary>
        int Dimensions { get; }

        /// <summary>
        /// Load geometry from GeomFID if material is loaded
        /// </summary>
        void LoadGeometry();
    }

    /// <summary>
    /// Implements the interface for label feature items.
    /// Label feature items reference to pointFeatureItem in a corresponding plain point feature class.
    /// </summary>
    public interface ILabelFeatureItem : IPointFeatureItem
    {
        /// <summary>
        /// FID of parent object (convenance property)
        /// </summary>
        long? ParentFID { get; set; }
    }

    /// <summary>
    /// Feature item wrapper for geometrie of the type line string.
    /// </summary>
    public interface ILineStringFeatureItem : IGeometryFeatureItem
    {
        /// <summary>
        /// Start point of line
        /// </summary>
        Point Start { get; }

        /// <summary>
        /// End point of line
        /// </summary>
        Point End { get; }

        /// <summary>
        /// Use reverse linestring
        /// </summary>
        bool UseReverse { get; set; }

        /// <summary>
        /// Line item geometry
        /// </summary>
        new LineString Geometry { get; set; }

        /// <summary>
        /// Checks if the given <paramref name="pointFeatureItem"/> is on the line.
        /// The distance between the line and the <paramref name="pointFeatureItem"/> is mesured and compared to x*<see cref="IGeometryFeatureItem.Tolerance"/> (x=1 or x=0.5 if <paramref name="includeEndPoints"/> is true)
        /// </summary>
        /// <param name="pointFeatureItem"></param>
        /// <param name="includeEndPoints">Considering the start or end points of the line as on line if true</param>
        /// <returns></returns>
        bool IsPointOnLine(IPointFeatureItem pointFeatureItem, bool includeEndPoints);

        /// <summary>
        /// Checks if the given <paramref name="point"/> is on the line.
        /// The distance between the line and the <paramref name="point"/> is mesured and compared to x*<paramref name="tolerance"/> (x=1 or x=0.5 if <paramref name="includeEndPoints"/> is true)
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <param name="dimensions"> Number of dimensions of the point</param>
        /// <param name="includeEndPoints">Considering the start or end points of the line as on line if true</param>
        /// <returns></returns>
        bool IsPointOnLine(Point point, Tolerance tolerance, double dimensions, bool includeEndPoints);
    }

    /// <summary>
    /// Feature item wrapper for geometrie of the type line string with logical topology support.
    /// </summary>
    public interface ILineStringLogicalTopologyFeatureItem : IGeometryLogicalTopologyFeatureItem, ILineStringFeatureItem
    {
        /// <summary>
        /// Return all connected nodes of this topology feature item ordered from start to end (considering <see cref="ILineStringFeatureItem.UseReverse"/>)
        /// </summary>
        /// <returns></returns>
        GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem> GetConnectedNodes();
    }

    /// <summary>
    /// Base interface for geometry feature item with logical topology support.
    /// </summary>
    public interface IGeometryLogicalTopologyFeatureItem : ILogicalTopologyFeatureItem, IGeometryFeatureItem
    {
        /// <summary>
        /// Geometry FID
        /// </summary>
        new long? FIDGeom { get; }
    }

    /// <summary>
    /// Base for all logical topology enabled <see cref="IFeatureItem"/>.
    /// </summary>
    public interface ILogicalTopologyFeatureItem : IFeatureItem
    {
        /// <summary>
        /// Feature topology
        /// </summary>
        Data.Doc.Topologies.LogicalTopology Topology { get; }

        /// <summary>
        /// Feature in topology (can be <see cref="Feature"/> or <see cref="IUtilityFeatureItem.GeomFeature"/>
        /// </summary>
        [NotNull]
        Feature FeatureInTopology { get; }

        /// <summary>
        /// Has the feature connections?
        /// </summary>
        /// <returns></returns>
        Data.Doc.Topologies.LogicalTopology.Flow HasConnections();

        /// <summary>
        /// Return all connected features of this topology feature item
        /// </summary>
        /// <param name="featureItemFetcher"></param>
        /// <returns></returns>
        FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems(IFeatureItemFetcher featureItemFetcher);
    }

    /// <summary>
    /// Implements the interface for geometric feature items based on a feature containing point geometry.
    /// Point feature items reference to a geometry feature in a corresponding geometry feature class (see <see cref="IFeatureItem"/>).
    /// Geometry feature item has derived properties from point features corresponding to the point geometry.
    /// </summary>
    public interface IPointFeatureItem : IGeometryFeatureItem
    {
        /// <summary>
        /// Z coordinate of point (convenance property)
        /// </summary>
        [FeatureAttribute("Z")]
        double? Z { get; set; }

        /// <summary>
        /// Orientation of geometric point (and corresponing geometry feature) counter-clockwise from east (or right side of the paper) ( convenance property )
        /// </summary>
        [FeatureAttribute("ORIENTATION")]
        double Orientation { get; set; }

        /// <summary>
        /// Orientation of geometric point (and corresponing geometry feature) counter-clockwise from east (or right side of the geometry).
        /// This property always returns a geometric value, while <see cref="Orientation"/> returns an absolute value.
        /// </summary>
        Data.UnitSupport.DocumentOrientation DocumentOrientation { get; set; }

        /// <summary>
        /// Geometry of this feature item
        /// </summary>
        new Point Geometry { get; set; }
    }

    /// <summary>
    /// Implements point <see cref="IPointFeatureItem"/> geometry with logical topology support.
    /// </summary>
    public interface IPointLogicalTopologyFeatureItem : IGeometryLogicalTopologyFeatureItem, IPointFeatureItem
    {
        /// <summary>
        /// Return connected lines of this point feature
        /// </summary>
        /// <param name="featureItemFetcher"></param>
        /// <returns></returns>
        LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem> GetConnectedLines(IFeatureItemFetcher featureItemFetcher);
    }

    /// <summary>
    /// Implements the interface for polygon feature items.
    /// Polygon feature items reference to a geometry feature in a corresponding geometry feature class (see <see cref="IFeatureItem"/>).
    /// </summary>
    public interface IPolygonFeatureItem : IGeometryFeatureItem
    {
        /// <summary>
        /// Area of the polygon (convenance property)
        /// </summary>
        double? Area { get; set; }
    }

    /// <summary>
    /// Implements the interface for site requested feature collection.
    /// </summary>
    public interface ISite
    {
        /// <summary>
        /// Related point features for this site
        /// </summary>
        FeatureList RelatedPoints { get; }

        /// <summary>
        /// Related line features for this site
        /// </summary>
        FeatureList RelatedLines { get; }

        /// <summary>
        /// Related polygon features for this site
        /// </summary>
        FeatureList RelatedPolygons { get; }

        /// <summary>
        /// Get all related graphic objects for this site
        /// </summary>
        FeatureList RelatedGeomFeatures { get; }

        /// <summary>
        /// Get all belonging sub features
        /// </summary>
        FeatureList AllSubFeatures { get; }
    }

    /// <summary>
    /// Base for all Utility related <see cref="IUtilityFeatureFetcher"/>
    /// </summary>
    public interface IUtilityFeatureFetcher : IFeatureItemFetcher
    {
        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <returns></returns>
        T GetFeatureItem<T>(UtilityFeature utilityFeature) where T : class, IUtilityFeatureItem;

        /// <summary>
        /// Returns or creates and returns the <see cref="IFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <param name="throwException">Throw exceptions on errors if true</param>
        /// <returns></returns>
        T GetFeatureItem<T>(UtilityFeature utilityFeature, bool throwException) where T : class, IUtilityFeatureItem;

        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="feature">Original <see cref="UtilityFeature"/></param>
        /// <returns></returns>
        IUtilityFeatureItem GetFeatureItem(UtilityFeature feature);

        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="feature">Original <see cref="UtilityFeature"/></param>
        /// <param name="throwException">Throw exceptions on errors if true</param>
        /// <returns></returns>
        IUtilityFeatureItem GetFeatureItem(UtilityFeature feature, bool throwException);
    }

    /// <summary>
    /// Implements the interface for utility feature items.
    /// Utility feature items have a <see cref="Utility"/> attached (via <see cref="UtilityFeatureClass"/>).
    /// </summary>
    public interface IUtilityFeatureItem : IGeometryLogicalTopologyFeatureItem
    {
        /// <summary>
        /// Related utility data source with the two feature classes: <see cref="Utility.AttributeFeatureClassName"/> and <see cref="Utility.GeometryFeatureClassName"/>
        /// </summary>
        [NotNull]
        Utility Utility { get; }

        /// <summary>
        /// Related feature class object for this feature item.
        /// </summary>
        [NotNull]
        UtilityFeatureClass UtilityFeatureClass { get; }

        /// <summary>
        /// Related utility object for this feature item.
        /// </summary>
        [NotNull]
        UtilityFeature UtilityFeature { get; }

        /// <summary>
        /// Attribute feature class
        /// </summary>
        [NotNull]
        FeatureClass AttrFeatureClass { get; }

        /// <summary>
        /// Geometry feature class
        /// </summary>
        [NotNull]
        FeatureClass GeomFeatureClass { get; }

        /// <summary>
        /// Attribute Feature
        /// </summary>
        [NotNull]
        Feature AttrFeature { get; }

        /// <summary>
        /// Geometry Feature
        /// </summary>
        [CanBeNull]
        Feature GeomFeature { get; }

        /// <summary>
        /// Attribute FID (convenance property)
        /// </summary>
        long FIDAttr { get; }

        /// <summary>
        /// Geometry FID (convenance property)
        /// </summary>
        long? FIDGeom { get; }

        /// <summary>
        /// Get all features that are connected to this features.
        /// </summary>
        /// <param name="featureItemFetcher">Fetcher for <see cref="IFeatureItem"/>, allows using a common feature item cache.</param>
        /// <returns></returns>
        [NotNull]
        FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems([NotNull]IUtilityFeatureFetcher featureItemFetcher);
    }

    /// <summary>
    /// Relation types of <see cref="ILogicalTopologyFeatureItem.GetConnectedFeatureItems"/>
    /// </summary>
    public enum RelationType
    {
        /// <summary>
        /// No relation type
        /// </summary>
        None,

        /// <summary>
        /// One to N relation
        /// </summary>
        OneToN,

        /// <summary>
        /// One to one relation
        /// </summary>
        OneToOne,

        /// <summary>
        /// One to N relation, as the waste-water API names it
        /// </summary>
        OneToMany = OneToN,

        /// <summary>
        /// One to N relation that may have no child
        /// </summary>
        ZeroOrMany = OneToN
    }
}
