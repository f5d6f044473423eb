using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Structure.Tables;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Services;


namespace Autodesk.Map.IM.Data
{
  /// <summary>
  /// FeatureClass is the representation of data that is stored in a feature oriented XYZ-space.
  /// This includes lines, points, polygons and attribution associated with these.
  /// </summary>
  public sealed partial class FeatureClass : Table, IJobTable, IEquatable<FeatureClass>, IEnumerable<Feature>
  {
    #region GetFeatures()
    /// <summary>
    /// Retrieves all features from <b>this</b> FeatureClass that lie within the min and max range specified
    /// </summary>  
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="sms">The bitmask that determines how the features will be selected on the spatial level</param>
    /// <param name="minXY"> The lower boundary point of the the search range</param>
    /// <param name="maxXY"> The upper boundary point of the the search range</param>
    /// <returns>An enumeration of the <see cref="Feature"/>s that fulfill the given condition.</returns>
    /// <exception cref="WrongFeatureClassTypeException">This FeatureClass component does not have any Geometry
    /// since it is of type <see cref="FeatureClassType.Attribute"/>.<br />
    /// <i>Note:</i> Call FeatureClass.GetFeatures(condition) in this case.</exception>
    /// <exception cref="GeometryStorageNullPointException">No object at all has been created
    /// in the Geometry storage of the <see cref="Model"/>.</exception>
    /// <exception cref="WrongFeatureClassTypeException">If You want to get Feature without Geometry from this FeatureClass.</exception>
    public FeatureList GetFeatures(bool withGeometry, [NotNull] Spatial_Mask.Struct sms, [NotNull] Point minXY, [NotNull] Point maxXY)
    {
      if (minXY == null)
        throw new ArgumentNullException(nameof(minXY));
      if (maxXY == null)
        throw new ArgumentNullException(nameof(maxXY));

      if (Type == FeatureClassType.Attribute)
        throw new WrongFeatureClassTypeException();

      // Two-dimensional classes are filtered by a query condition on the box. Other classes pass
      // the box as a polygon to the geometry overload, which uses the spatial query service.
      if (Dimensions == 2)
      {
        // 2 dimensional search, use Query
        var bc = new BoundingCube(minXY.X, minXY.Y, maxXY.X, maxXY.Y);
        var condition = Condition.SpatialRelates(new QField(Attributes.Geometry), bc, sms);

        return GetFeatures(condition).ToFeatureList();
      }

      // Closed ring around the box, with the first point repeated as the last. For min (0,0) and
      // max (10,5) the ring is (0,0), (10,0), (10,5), (0,5), (0,0).
      var boundaryPoints = new[] { new LinePoint(minXY.X, minXY.Y), new LinePoint(maxXY.X, minXY.Y), new LinePoint(maxXY.X, maxXY.Y), new LinePoint(minXY.X, maxXY.Y), new LinePoint(minXY.X, minXY.Y) };
      var minMaxBox = new Polygon(boundaryPoints);

      return GetFeatures(withGeometry, sms, minMaxBox);
    }

     /// <summary>
     /// Retrieves all features from <b>this</b> FeatureClass that are within a certain distance to the given Point
     /// </summary>
     /// <param name="withGeometry">Unused as of version 3.2</param>
     /// <param name="point">The Point to which the features should be near</param>
     /// <returns>An enumeration of the <see cref="Feature"/>s that fulfill the given condition.</returns>
     /// <exception cref="WrongFeatureClassTypeException">This FeatureClass component does not have any Geometry
     /// since it is of type <see cref="FeatureClassType.Attribute"/>.<br />
     /// <i>Note:</i> Call FeatureClass.GetFeatures(condition) in this case.</exception>
     /// <exception cref="GeometryStorageNullPointException">No object at all has been created
     /// in the Geometry storage of the <see cref="Model"/>.</exception>
     /// <exception cref="WrongFeatureClassTypeException">If You want to get Feature without Geometry from this FeatureClass.</exception>
     /// <exception cref="ArgumentNullException">If <paramref name="point"/> is <c>null</c>.</exception>
    public FeatureList GetFeatures(bool withGeometry, [NotNull] Point point)
    {
      if (point == null)
        throw new ArgumentNullException(nameof(point));

      if (Dimensions == 2)
      {
        if (Type == FeatureClassType.Attribute)
          throw new WrongFeatureClassTypeException();

        var qField = new QField(Attributes.Geometry);

        var condition = Condition.AnyInteract(qField, point);

        return GetFeatures(condition).ToFeatureList();
      }

      var sms = new Spatial_Mask.Struct();
      if (Type == FeatureClassType.Attribute)
        throw new WrongFeatureClassTypeException();

      // A polygon class must contain the point, while any other class only needs to interact with
      // it.
      if (Type == FeatureClassType.Polygon)
        sms.Contains = true;
      else
        sms.AnyInteract = true;

      var sdoRelateParameter = new SdoRelateParameter(sms, double.NaN, double.NaN, "WINDOW");
      var service = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
      return service.GetFeatures(this, point, sdoRelateParameter);
    }

    /// <summary>
    /// Retrieves all features from <b>this</b> FeatureClass that are within a certain distance to the given Point
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="point">The Point to which the features should be near</param>
    /// <param name="distance">The max. distance within which a feature will be 
    /// returned</param>
    /// <returns>An enumeration of the <see cref="Feature"/>s that fulfill the given condition.</returns>
    /// <exception cref="WrongFeatureClassTypeException">This FeatureClass component does not have any Geometry
    /// since it is of type <see cref="FeatureClassType.Attribute"/>.<br />
    /// <i>Note:</i> Call FeatureClass.GetFeatures(condition) in this case.</exception>
    /// <exception cref="GeometryStorageNullPointException">No object at all has been created
    /// in the Geometry storage of the <see cref="Model"/>.</exception>
    /// <exception cref="WrongFeatureClassTypeException">If You want to get Feature without Geometry from this FeatureClass.</exception>
    [NotNull]
    public FeatureList GetFeatures(bool withGeometry, [NotNull] Point point, double distance)
    {
      if (point == null)
        throw new ArgumentNullException(nameof(point));
      // An attribute class has no geometry to measure distance from, so it is rejected before the
      // condition is built.
      if (Type == FeatureClassType.Attribute)
        throw new WrongFeatureClassTypeException();

      var condition = Condition.WithinDistance(new QField(Attributes.Geometry), point, distance);

      return GetFeatures(condition).ToFeatureList();
    }

    /// <summary>
    /// Retrieves all features from <b>this</b> FeatureClass that have the given geometry in accordance to 
    /// the given spatial search parameters.
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="sms">The bitmask that determines how the features will be selected on the spatial level</param>
    /// <param name="geometry">Returns every feature that does conform towards this geometry</param>
    /// <returns>An enumeration of the <see cref="Feature"/>s that fulfill the given condition.</returns>
    /// <exception cref="WrongFeatureClassTypeException">This FeatureClass component does not have any Geometry
    /// since it is of type <see cref="FeatureClassType.Attribute"/>.<br />
    /// <i>Note:</i> Call FeatureClass.GetFeatures(condition) in this case.</exception>
    /// <exception cref="GeometryStorageNullPointException">No object at all has been created
    /// in the Geometry storage of the <see cref="Model"/>.</exception>
    /// <exception cref="WrongFeatureClassTypeException">If You want to get Feature without Geometry from this FeatureClass.</exception>
    public FeatureList GetFeatures(bool withGeometry, [NotNull] Spatial_Mask.Struct sms, [NotNull] Geometry geometry)
    {
      if (sms == null)
        throw new ArgumentNullException(nameof(sms));
      if (geometry == null)
        throw new ArgumentNullException(nameof(geometry));

      if (Type == FeatureClassType.Attribute)
        throw new WrongFeatureClassTypeException();
      if (Dimensions == 2)
      {
        // Two-dimensional classes use a plain query condition. All others go through the spatial
        // query service with the same mask.
        var condition = Condition.SpatialRelates(new QField(Attributes.Geometry), geometry, sms);
        return GetFeatures(condition).ToFeatureList();
      }

      var service = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
      var sdoRelateParameter = new SdoRelateParameter(sms, double.NaN, double.NaN, "WINDOW");
      return service.GetFeatures(this, geometry, sdoRelateParameter);
    }
    #endregion

    #region Base GetFeature methods
    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    [DelegationMethod]
    public IEnumerable<Feature> GetFeatures(Condition condition, params OrderByExpression[] orderBy)
    {
      // Overloads without the flag always request geometry.
      return GetFeatures(true, condition, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    [DelegationMethod]
    public IEnumerable<Feature> GetFeatures(bool withGeometry, Condition condition, params OrderByExpression[] orderBy)
    {
      // No alias, no joins and no limit, so this table is queried on its own under the default
      // alias.
      return GetFeatures(withGeometry, null, null, condition, null, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> and in the specified <paramref name="joinTables"/>
    /// that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="joinTables">The tables to be joined with this <see cref="FeatureClass"/>.</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    [DelegationMethod]
    public IEnumerable<Feature> GetFeatures(IEnumerable<AbstractQueryTable> joinTables, Condition condition,
      params OrderByExpression[] orderBy)
    {
      return GetFeatures(true, joinTables, condition, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> and in the specified <paramref name="joinTables"/>
    /// that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="joinTables">The tables to be joined with this <see cref="FeatureClass"/>.</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    [DelegationMethod]
    public IEnumerable<Feature> GetFeatures(bool withGeometry, IEnumerable<AbstractQueryTable> joinTables, Condition condition,
      params OrderByExpression[] orderBy)
    {
      return GetFeatures(withGeometry, null, joinTables, condition, null, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> and in the specified <paramref name="joinTables"/>
    /// that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="thisTable">The the table denoting this <see cref="FeatureClass"/> in
    /// the <see cref="Query"/>. This can be used to select or filter on aliased tables.</param>
    /// <param name="joinTables">The tables to be joined with this <see cref="FeatureClass"/>.</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    [DelegationMethod]
    public IEnumerable<Feature> GetFeatures(AbstractQueryTable thisTable, IEnumerable<AbstractQueryTable> joinTables, Condition condition,
      params OrderByExpression[] orderBy)
    {
      return GetFeatures(true, thisTable, joinTables, condition, null, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> and in the specified <paramref name="joinTables"/>
    /// that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="thisTable">The the table denoting this <see cref="FeatureClass"/> in
    /// the <see cref="Query"/>. This can be used to select or filter on aliased tables.</param>
    /// <param name="joinTables">The tables to be joined with this <see cref="FeatureClass"/>.</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    public IEnumerable<Feature> GetFeatures(bool withGeometry, AbstractQueryTable thisTable,
      IEnumerable<AbstractQueryTable> joinTables, Condition condition,
      params OrderByExpression[] orderBy)
    {
      return GetFeatures(withGeometry, thisTable, joinTables, condition, null, orderBy);
    }

    /// <summary>
    /// Gets an enumeration of the features in this <see cref="FeatureClass"/> and in the specified <paramref name="joinTables"/>
    /// that is filtered by the given <paramref name="condition"/>
    /// and sorted by the given <paramref name="orderBy"/> arguments.
    /// </summary>
    /// <param name="withGeometry">Unused as of version 3.2</param>
    /// <param name="thisTable">The the table denoting this <see cref="FeatureClass"/> in
    /// the <see cref="Query"/>. This can be used to select or filter on aliased tables.</param>
    /// <param name="joinTables">The tables to be joined with this <see cref="FeatureClass"/>.</param>
    /// <param name="condition">A condition that determines which features are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="limit">The maximum number of features in the result</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The features that match the given <paramref name="condition"/>.</returns>
    public IEnumerable<Feature> GetFeatures(bool withGeometry, AbstractQueryTable thisTable,
      IEnumerable<AbstractQueryTable> joinTables, Condition condition, long? limit,
      params OrderByExpression[] orderBy)
    {
      if (thisTable == null)
      {
        // The default alias is "f". Every selected field is qualified with thisTable, so
        // conditions or orderings that name the alias must match the table passed here.
        thisTable = new QTable(this, "f");
      }

      List<AbstractExpression> selectExpressions = new List<AbstractExpression>();
      Attribute geometryAttribute = Attributes.Geometry;
      foreach (Attribute attribute in Attributes)
      {
        // The geometry column is left out of the select list only when withGeometry is false. The
        // overloads without that flag pass true, so they select all attributes.
        if (attribute != geometryAttribute || withGeometry)
          selectExpressions.Add(new QField(thisTable, attribute.Name));
      }
      
      List<AbstractQueryTable> fromTablesAndViews = new List<AbstractQueryTable>();
      // This table must come first in the from list. Join tables follow in the order given, and a
      // null joinTables means no joins.
      fromTablesAndViews.Add(thisTable);
      if (joinTables != null)
      {
        foreach (AbstractQueryTable joinTable in joinTables)
        {
          fromTablesAndViews.Add(joinTable);
        }
      }

      var query = new Query()
        .Select(selectExpressions.ToArray())
        .From(fromTablesAndViews.ToArray())
        .Where(condition)
        .OrderBy(orderBy);

      // A null limit returns every matching row, with no limit clause added.
      var q = limit == null ? query.Translate(Connection) : query.LimitTo(limit.Value).Translate(Connection);
      
      // The rows are advanced by hand because C# does not allow a yield return inside a try block
      // that has a catch clause. Only MoveNext is wrapped, so each fetch can be checked for a
      // missing table or view. The query runs lazily, so this exception reaches the caller while
      // it enumerates, not when GetFeatures is called.
      using (IEnumerator<Row> rows = GetRowsWithQuery(q).GetEnumerator())
      {
        while (true)
        {
          try
          {
            if (!rows.MoveNext())
              break;
          }
          catch (TableViewNotExistsException e)
          {
            string reason;
            // A missing table or view is reported as a privilege problem only for guest users who
            // lack Select on this class. In every other case the original exception is rethrown
            // with throw; so its stack trace is kept.
            if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
              throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
            throw;
          }
          // This cast relies on rows from this class being created as Feature, which CreateRows
          // and CreateReadRow below do.
          yield return (Feature)rows.Current;
        }
      }
    }

    ///<inheritdoc/>
    protected override Rows CreateRows()
    {
      return new FeatureList();
    }

    ///<inheritdoc/>
    protected override Row CreateReadRow(object primaryKey)
    {
      // A null key is rejected before the row is built, because the conversion below needs a
      // value.
      if (primaryKey == null)
        throw new ArgumentNullException(nameof(primaryKey));

      var row = new Feature(this);
      var pk = row.Attributes.PrimaryKey;
      // The key is converted to long, so a value that is not numeric or is out of range throws
      // here. The modified flag is preserved so that setting the key does not mark the new row as
      // changed.
      pk.SetValuePreserveModifiedFlag(Convert.ToInt64(primaryKey));
      return row;
    }
    #endregion

    #region Relational functions
    /// <summary>
    /// Gets an enumeration of features related to the given <see cref="Feature"/> within <b>this</b>
    /// <see cref="FeatureClass"/>.
    /// </summary>
    /// <param name="mainFeature">The <see cref="Feature"/> to check for related features.</param>
    /// <returns>An enumeration of all features that are related to the given <see cref="Feature"/>.</returns>
    /// <exception cref="ArgumentNullException">if <paramref name="mainFeature"/> is <c>null</c>.</exception> 
    [NotNull]
    public FeatureList GetRelatedFeatures([NotNull] Feature mainFeature)
    {
      // The guid stays empty when performance debugging is off, and the end-of-operation log in
      // finally still runs with that value.
      Guid guid = Guid.Empty;

      if (mainFeature == null)
      {
        throw new ArgumentNullException(nameof(mainFeature));
      }
      var relatedFeatures = new FeatureList();
      try
      {
        if (LogPerformance.IsDebugEnabled)
        {
          guid = Guid.NewGuid();
          LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guid, $"FC get related Features from {Name}");
          LogPerformance.DebugFormat(PerformanceStrings.IDArray, mainFeature.FID.ToString());
          if (PerformanceStrings.LogStackTrace)
            LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
        }

        // Children are collected first. A feature that is both a child and a parent, or that
        // appears twice, is added only once, keyed by FID.
        foreach (Feature related in mainFeature.ChildFeatures)
        {
          if (!relatedFeatures.Contains(related.FID))
            relatedFeatures.Add(related);
        }

        // Parents whose FID was already collected as a child are skipped.
        foreach (Feature related in mainFeature.ParentFeatures)
        {
          if (!relatedFeatures.Contains(related.FID))
            relatedFeatures.Add(related);
        }

        // Notify listeners that we have collected the related features.
        OnRelatedFeaturesCollected(new RelatedFeaturesEventArgs(mainFeature, relatedFeatures));
        // Listeners are notified before the list is returned, so they see the same list instance
        // the caller receives.
        return relatedFeatures;
      }
      finally
      {
        // This runs on every exit, including when collecting related features throws, so each
        // begin entry gets a matching end entry.
        LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guid);
      }
    }
    #endregion

    #region Methods wrapping methods of Table
    /// <summary>
    /// Gets an Array of all FIDs that exist within this <see cref="FeatureClass"/>.
    /// </summary>
    /// <param name="whereClause">The where-clause that is used for the Feature
    /// selection. This is everything in a query after the actual "where" word
    /// or <c>null</c> if there is an overload that has no whereClause parameter.</param>
    /// <returns>An Array of all FIDs that exist within this <see cref="FeatureClass"/>.</returns>
    [NotNull]
    [BlameCallerForException(typeof(FeatureClassInsufficientPrivilegesException))]
    public long[] GetFeatureIDs([CanBeNull] string whereClause)
    {
      try
      {
        // GetRowKeys returns an untyped collection, and ToArray(typeof(long)) creates a long[] so
        // the cast succeeds.
        return (long[])GetRowKeys(whereClause).ToArray(typeof(long));
      }
      catch (TableNotFoundException e)
      {
        string reason;
        // Same guest-only translation as in GetFeatures, but here it triggers on
        // TableNotFoundException, which the row-key lookup raises.
        if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
          throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
        throw;
      }
    }

    /// <summary>
    /// Gets an Array of all FIDs that exist within this <see cref="FeatureClass"/>.
    /// </summary>
    /// <param name="whereClause">The where-clause that is used for the Feature
    /// selection. This is everything in a query after the actual "where" word
    /// or <c>null</c> if there is an overload that has no whereClause parameter.</param>
    /// <param name="parameters">The parameters that the where clause contains.</param>
    /// <returns>An Array of all FIDs that exist within this <see cref="FeatureClass"/>.</returns>
    [NotNull]
    [BlameCallerForException(typeof(FeatureClassInsufficientPrivilegesException))]
    public long[] GetFeatureIDs([CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
    {
      try
      {
        return (long[])GetRowKeys(whereClause, parameters).ToArray(typeof(long));
      }
      catch (TableNotFoundException e)
      {
        string reason;
        if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
          throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
        throw;
      }
    }

    /// <summary>
    /// Gets a collection of all FIDs that exist within this <see cref="FeatureClass"/>.
    /// </summary>
    /// <param name="sms">Describes the spatial relationship of geometries.</param>
    /// <param name="geometry">Returns every feature that does conform towards this geometry.</param>
    /// <returns>All FIDs that exist within this <see cref="FeatureClass"/>.</returns>
    [NotNull]
    public ICollection<long> GetFeatureIDs([NotNull] Spatial_Mask.Struct sms, [NotNull] Geometry geometry)
    {
      if (sms == null)
        throw new ArgumentNullException(nameof(sms));
      if (geometry == null)
        throw new ArgumentNullException(nameof(geometry));
      if (IsAttributeTable)
        throw new WrongFeatureClassTypeException();
      // A class that is not an attribute table can still have no geometry attribute. That case is
      // reported by the default geometry column name.
      if (Attributes.Geometry == null)
        throw new AttributeNotFoundException(Name, GeometryFeatureTable.DEFAULT_GEOMETRY_COLUMN);

      // The 2D path returns distinct FIDs from a query. The other path takes FIDs from the
      // features the spatial query service returns.
      if (Dimensions == 2)
      {
        var condition = Condition.SpatialRelates(new QField(Attributes.Geometry), geometry, sms);
        return GetFeatureIDsFromCondition(condition, null)
          .ToList();

      }

      var service = Autodesk.Map.IM.Services.ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService))
        as ISpatialQueryService;
      var sdoRelateParameter = new SdoRelateParameter(sms, Double.NaN, Double.NaN, "WINDOW");
      var features = service.GetFeatures(this, geometry, sdoRelateParameter);

      // Sized to the feature count, so the list holds exactly one FID per returned feature.
      var returnList = new List<long>(features.Count);
      foreach (Feature feature in features)
      {
        returnList.Add(feature.FID);
      }
      return returnList;
    }

    /// <summary>
    /// Gets the FIDs of all features in this <see cref="FeatureClass"/> which match the given <paramref name="condition"/>.
    /// </summary>
    /// <param name="condition">A condition that determines which features ids are to be
    /// returned from this <see cref="FeatureClass"/>.</param>
    /// <param name="orderBy">One or more fields that results are to be sorted by.</param>
    /// <returns>The Feature IDs that match the given <paramref name="condition"/>.</returns>
    [NotNull]
    public IEnumerable<long> GetFeatureIDsFromCondition(Condition condition, params OrderByExpression[] orderBy)
    {
      // A null condition is rejected here, unlike the GetFeatures overloads, which pass their
      // condition straight into the query.
      if (condition == null)
        throw new ArgumentNullException(nameof(condition));

      QTable thisTable = new QTable(this);
      QField pKeyField = new QField(thisTable, "FID");

      //create the query
      Query query = new Query();
      // Distinct keeps each FID once in the result.
      query.Select(pKeyField).Distinct.From(thisTable).Where(condition).OrderBy(orderBy);

      // Same hand-written MoveNext loop as in GetFeatures, so the guest privilege check can wrap
      // each fetch while results are still yielded lazily.
      using (IEnumerator<Record> records = query.Execute(Connection).GetEnumerator())
      {
        while (true)
        {
          try
          {
            if (!records.MoveNext())
              break;
          }
          catch (TableViewNotExistsException e)
          {
            string reason;
            if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
              throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
            throw;
          }
          // The FID value is read as a nullable, and .Value throws if a row returns a null FID.
          yield return records.Current.GetInt64(0).Value;
        }
      }
    }

    /// <summary>
    /// Returns the number of Features in this FeatureClass that have the given geometry type.
    /// </summary>
    /// <returns>The absolute number of features in this FeatureClass that have the given geometry type.</returns>
    [DelegationMethod]
    public long GetFeatureCount()
    {
      // A null where clause is passed so that the count covers the whole class.
      return GetFeatureCount(null);
    }

    /// <summary>
    /// Retrieves the count of the number of Features that conform to the end of the where clause
    /// that is passed as parameter.
    /// </summary>
    /// <param name="whereClause">The where-clause that is used for the search.</param>
    /// <returns>The number of Features that conform to the given search.</returns>
    [BlameCallerForException(typeof(FeatureClassInsufficientPrivilegesException))]
    public long GetFeatureCount([CanBeNull] string whereClause)
    {
      try
      {
        return GetRowCount(whereClause);
      }
      catch (TableNotFoundException e)
      {
        string reason;
        // Same guest-only privilege translation as in GetFeatureIDs. All other cases rethrow
        // unchanged.
        if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
          throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
        throw;
      }
    }

    /// <summary>
    /// Retrieves the count of the number of Features that conform to the end of the where clause
    /// that is passed as parameter.
    /// </summary>
    /// <param name="whereClause">The where-clause that is used for the search.</param>
    /// <param name="parameters">The parameters that the where clause contains.</param>
    /// <returns>The number of Features that conform to the given search.</returns>
    [BlameCallerForException(typeof(FeatureClassInsufficientPrivilegesException))]
    public long GetFeatureCount([CanBeNull] string whereClause, [CanBeNull] ICollection<DataParameter> parameters)
    {
      try
      {
        return GetRowCount(whereClause, parameters);
      }
      catch (TableNotFoundException e)
      {
        string reason;
        if (Connection.IsGuestUser && !IsDatabaseOperationAllowed(PrivilegeType.Select, out reason))
          throw new FeatureClassInsufficientPrivilegesException(e, this, new[] { PrivilegeType.Select });
        throw;
      }
    }
    #endregion
  }

}
