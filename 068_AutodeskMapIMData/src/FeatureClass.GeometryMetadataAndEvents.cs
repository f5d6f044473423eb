using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Data
{
  /// <summary>
  /// Provides information on the FeatureClass objects contained in the data containers.
  /// </summary>
  public sealed partial class FeatureClass : Table, Jobs3.IJobTable, IEquatable<FeatureClass>

  {
    #region Methods


    /// <summary>
    /// Iterates through this feature class and all of its subfeature classes and
    /// builds all the compounds which are defined by the parent node relation.
    /// A previous created compound (as defined by the parent node relation) under
    /// the same parent is deleted. There is one special case: When a compound already
    /// exists under the feature class root, but that compound does not have any children
    /// then no compound is built under the root. If really a new compound under root is
    /// to be built, than all childless compounds under the root need to be deleted.
    /// </summary>
    public void BuildCompound(long parentFid)
    {
      VerifyDatabaseOperationsAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete });

      // Only classes with a compound child class can build compounds.
      if (CompoundChildFeatureClass == null)
      {
        throw new WrongFeatureClassTypeException();
      }

      iFeatureClass.BuildCompound(parentFid);
    }

    /// <summary>
    /// For every direct root node in this feature class, builds all the compounds
    /// which are defined by the parent node relation.
    /// A previous created compound (as defined by the parent node relation) under
    /// the root template node is deleted. There is one special case: When no compound
    /// already exists under the feature class root, but the parent relation would
    /// define some, no compounds are built for the respective root. Only when
    /// compounds already exist under a root node, then they are deleted and
    /// new ones built.
    /// </summary>
    public void BuildCompounds()
    {
      // -1 tells the build to run for every root node rather than one parent.
      BuildCompound(-1L);
    }

    /// <summary>
    /// Rounds geometry of all features of this feature class to the coordinate precision defined in
    /// exact query tolerance, stored in the meta table FUP_CONFIG in the column F_EXACT_QUERY_TOLERANCE
    /// (see also <see cref="FeatureClass.SDOTolerance"/>).
    /// <para>The number of decimal places is automatically calculated due to this tolerance.</para>
    /// <para>For example, 0.001 is truncated to 3. With a tolerance of 0.001, all x-, y-, z- and m-values
    /// of a given feature will be rounded to 3 decimal places.</para>
    /// <para>Note: The tolerance 0.001 corresponds to 1 mm.</para>
    /// </summary>
    public void RoundGeometry()
    {
      VerifyDatabaseOperationsAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Update });

      if (Attributes.Geometry != null)
      {
        // -1 marks "not set by a rule"; it is replaced below by the tolerance-based value.
        int decimalPlaces = -1;
        RuleBase? roundGeomRuleBase = null;
        // Only the first rule base with the rounding rule definition is used; any later duplicates
        // are ignored.
        foreach (var rule in RuleBases)
        {
          if (rule.RuleDefId == RULE_DEF_ID_ROUND_GEOMETRY)
          {
            roundGeomRuleBase = rule;
            break;
          }
        }

        if(roundGeomRuleBase != null)
        {
          var parameterValue = roundGeomRuleBase.GetParameter(1);
          if(!string.IsNullOrEmpty(parameterValue))
          {
            int intVal;
            if(int.TryParse(parameterValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out intVal))
            {
              decimalPlaces = intVal;
            }
          }
        }

        // A rounding rule only counts if its first parameter parses as an invariant-culture
        // integer; otherwise decimal places come from SDOTolerance. Multiply by 10 until the value
        // reaches 1, counting steps. Example: tolerance 0.001 becomes 0.01,
        // 0.1, 1.0 after three steps, giving 3 decimal places. A tolerance of 1 or more never
        // enters the loop and yields 0.
        if(-1 == decimalPlaces)
        {
          decimalPlaces = 1;
          double sdoTolerance = SDOTolerance;
          while (sdoTolerance < 1)
          {
            sdoTolerance *= 10;
            decimalPlaces++;
          }
          decimalPlaces--;
        }

        iFeatureClass.RoundGeometry(decimalPlaces);
      }
      else
      {
        throw new WrongFeatureClassTypeException();
      }
    }

    /// <summary>
    /// Update the length attributes (LENGTH, or LENGTH3D and LENGTH2D) of this
    /// feature class for each feature.
    /// </summary>
    public void UpdateLengths()
    {
      VerifyDatabaseOperationsAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Update });

      if (Type == FeatureClassType.LineString
        || Type == FeatureClassType.CompoundLineString
        || Type == FeatureClassType.Collection
        || Type == FeatureClassType.Dimension)
      {
        try
        {
          ISqlBuilder builder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);

          StringBuilder selectStatement = new StringBuilder();
          selectStatement.Append("select ");
          builder.AppendAttributeName(selectStatement, Attributes.PrimaryKey.IAttribute);
          selectStatement.Append(",");
          builder.AppendAttributeName(selectStatement, Attributes.Geometry.IAttribute);
          selectStatement.Append(" from ");
          builder.AppendTableName(selectStatement, ITable);
          string selectSql = selectStatement.ToString();

          using (Command selectCommand = new Command(selectSql, Connection))
          {
            StringBuilder updateStatement = new StringBuilder();
            updateStatement.Append("update ");
            builder.AppendTableName(updateStatement, ITable);
            string updateSql;
            // Two-dimensional classes store a single LENGTH column; others store LENGTH3D plus
            // LENGTH2D, and the extra length2d parameter is added only in that case.
            if (Dimensions == 2)
            {
              updateStatement.Append(" set {0}=:length where ");
              builder.AppendAttributeName(updateStatement, Attributes.PrimaryKey.IAttribute);
              updateStatement.Append("=:pkey");
              updateSql = string.Format(updateStatement.ToString(),
                "LENGTH");
            }
            else
            {
              updateStatement.Append(" set {0}=:length, {1}=:length2d where ");
              builder.AppendAttributeName(updateStatement, Attributes.PrimaryKey.IAttribute);
              updateStatement.Append("=:pkey");
              updateSql = string.Format(updateStatement.ToString(),
                "LENGTH3D", "LENGTH2D");
            }

            using (Command updateCommand = new Command(updateSql, Connection))
            {
              DataParameter lengthParam = new DataParameter("length", DbDataType.Double, ParameterDirection.Input);
              DataParameter pkeyParam = new DataParameter("pkey", DbDataType.Int64, ParameterDirection.Input);
              updateCommand.Parameters.Add(lengthParam);
              updateCommand.Parameters.Add(pkeyParam);

              DataParameter length2dParam = null;
              if (Dimensions > 2)
              {
                length2dParam = new DataParameter("length2d", DbDataType.Double, ParameterDirection.Input);
                updateCommand.Parameters.Add(length2dParam);
              }

              List<long> id = new List<long>();
              List<double> length = new List<double>();
              List<double> length2d = new List<double>();

              using (DataReader reader = selectCommand.ExecuteReader())
              {
                while (reader.Read())
                {
                  long fid = reader.GetInt64(0);
                  Geometry? geometry = reader.GetGeometry(1);
                  // Rows whose geometry is null or neither LineString nor MultiLineString are
                  // skipped and keep their stored length.
                  if (geometry is LineString)
                  {
                    LineString line = geometry as LineString;
                    id.Add(fid);
                    length.Add(line.Length);
                    if (Dimensions > 2)
                    {
                      length2d.Add(line.ToLine2D().CalculateLength());
                    }
                  }
                  else if (geometry is MultiLineString)
                  {
                    MultiLineString multiLine = geometry as MultiLineString;
                    double totalLenght = 0;
                    double totalLenght2d = 0;
                    // A multi-line's length is the sum of its parts; with three or more dimensions
                    // the 2D length is summed separately from the full length.
                    foreach (LineString line in multiLine)
                    {
                      totalLenght += line.Length;
                      if (Dimensions > 2)
                      {
                        totalLenght2d += line.ToLine2D().CalculateLength();
                      }
                    }
                    id.Add(fid);
                    length.Add(totalLenght);
                    if (Dimensions > 2)
                    {
                      length2d.Add(totalLenght2d);
                    }
                  }

                  // Updates are sent in array batches of 2000 rows so memory stays bounded while
                  // the reader is still open; the remainder is flushed after the loop.
                  if (id.Count == 2000)
                  {
                    pkeyParam.Value = id.ToArray();
                    lengthParam.Value = length.ToArray();
                    if (Dimensions > 2)
                    {
                      length2dParam.Value = length2d.ToArray();
                    }
                    updateCommand.ExecuteArray(id.Count);
                    id.Clear();
                    length.Clear();
                    length2d.Clear();
                  }
                }

                // Flush the last partial batch; with no matching rows nothing is executed.
                if (id.Count > 0)
                {
                  pkeyParam.Value = id.ToArray();
                  lengthParam.Value = length.ToArray();
                  if (Dimensions > 2)
                  {
                    length2dParam.Value = length2d.ToArray();
                  }
                  updateCommand.ExecuteArray(id.Count);
                  id.Clear();
                  length.Clear();
                  length2d.Clear();
                }
              }
            }
          }
        }
        catch (BulkStatementFailedException e)
        {
          // A bulk failure without recorded errors is rethrown unchanged; otherwise only the first
          // row error is raised, so later row errors are lost.
          if (e.ErrorCount == 0)
          {
            throw;
          }

          //if an Exception exists we throw the first exception because if there is one it is likely to appear often.
          throw e[0].Value;
        }
      }
      else
      {
        throw new WrongFeatureClassTypeException();
      }
    }

    /// <summary>
    /// Update the attribute AREA of this feature class
    /// for each feature.
    /// </summary>
    public void UpdateAreas()
    {
      VerifyDatabaseOperationsAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Update });

      if (Type == FeatureClassType.Polygon
        || Type == FeatureClassType.CompoundPolygon
        || Type == FeatureClassType.Collection)
      {
        try
        {
          ISqlBuilder builder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);

          StringBuilder selectStatement = new StringBuilder();
          selectStatement.Append("select ");
          builder.AppendAttributeName(selectStatement, Attributes.PrimaryKey.IAttribute);
          selectStatement.Append(", ");
          builder.AppendAttributeName(selectStatement, Attributes.Geometry.IAttribute);
          selectStatement.Append(" from ");
          builder.AppendTableName(selectStatement, ITable);
          string selectSql = selectStatement.ToString();

          using (Command selectCommand = new Command(selectSql, Connection))
          {
            StringBuilder updateStatement = new StringBuilder();
            updateStatement.Append("update ");
            builder.AppendTableName(updateStatement, ITable);
            updateStatement.Append(" set AREA=:area where ");
            builder.AppendAttributeName(updateStatement, Attributes.PrimaryKey.IAttribute);
            updateStatement.Append("=:pkey");

            using (Command updateCommand = new Command(updateStatement.ToString(), Connection))
            {
              DataParameter areaParam = new DataParameter("area", DbDataType.Double, ParameterDirection.Input);
              DataParameter pkeyParam = new DataParameter("pkey", DbDataType.Int64, ParameterDirection.Input);
              updateCommand.Parameters.Add(areaParam);
              updateCommand.Parameters.Add(pkeyParam);

              List<long> id = new List<long>();
              List<double> area = new List<double>();

              using (DataReader reader = selectCommand.ExecuteReader())
              {
                while (reader.Read())
                {
                  long fid = reader.GetInt64(0);
                  Geometry? geometry = reader.GetGeometry(1);
                  // Only Polygon and MultiPolygon rows are updated; other geometries keep their
                  // stored AREA.
                  if (geometry is Polygon)
                  {
                    Polygon polygon = geometry as Polygon;
                    id.Add(fid);
                    // With more than two dimensions the area is computed on the 3D polygon,
                    // otherwise on its 2D projection.
                    area.Add(Dimensions > 2 ? polygon.ToPolygon3D().CalculateArea() : polygon.ToPolygon2D().CalculateArea());
                  }
                  else if (geometry is MultiPolygon)
                  {
                    MultiPolygon multiPolygon = geometry as MultiPolygon;
                    double totalArea = 0;
                    foreach (Polygon polygon in multiPolygon)
                    {
                      // A multi-polygon's area is the sum of its parts' areas.
                      totalArea += Dimensions > 2 ? polygon.ToPolygon3D().CalculateArea() : polygon.ToPolygon2D().CalculateArea();
                    }
                    id.Add(fid);
                    area.Add(totalArea);
                  }

                  // Same 2000-row batching as the length update; the remainder is flushed after
                  // the loop.
                  if (id.Count == 2000)
                  {
                    pkeyParam.Value = id.ToArray();
                    areaParam.Value = area.ToArray();
                    updateCommand.ExecuteArray(id.Count);
                    id.Clear();
                    area.Clear();
                  }
                }

                if (id.Count > 0)
                {
                  pkeyParam.Value = id.ToArray();
                  areaParam.Value = area.ToArray();
                  updateCommand.ExecuteArray(id.Count);
                  id.Clear();
                  area.Clear();
                }
              }
            }
          }
        }
        catch (BulkStatementFailedException e)
        {
          // A bulk failure without recorded errors is rethrown unchanged; otherwise the first row
          // error is raised instead.
          if (e.ErrorCount == 0)
          {
            throw;
          }

          //if an Exception exists we throw the first exception because if there is one it is likely to appear often.
          throw e[0].Value;
        }
      }
      else
      {
        throw new WrongFeatureClassTypeException();
      }
    }

    public long GetNextFID()
    {
      return Connection.NextFID;
    }

    /// <summary>
    /// Feature classes take keys from the connection-wide FID sequence, so the idGreater argument
    /// has no effect here.
    /// </summary>
    internal override object GetNextKey(Connection.UseIDGreaterThan10000 idGreater)
    {
      return GetNextFID();
    }

    public void Intersect([NotNull] FeatureClass secondFC)
    {
      if (secondFC == null)
      {
        throw new ArgumentNullException("secondFC");
      }

      // Only the two class names and the flag to calculate intersection points are meaningful; the
      // other arguments are empty or neutral values.
      Intersection intersection = new
          Intersection(Connection,
                  string.Empty, //idField,
                  string.Empty, //fieldName,
                  Name, //firstFcName,
                  secondFC.Name, //secondFcName,
                  string.Empty, //whereClause,
                  string.Empty, //completeClause,
                  string.Empty, //firstFids,
                  string.Empty, //secondFids,
                  false, //isDistinctFeatures,
                  0.0, //tolerance,
                  string.Empty, //trimGeometry,
                  1L, // trimDistance,
                  1L, //trimDistance2D,
                  true, //calculateIntersectionPoints,
                  (ICollection<long>)null, //fieldValues
                  string.Empty, //newFieldName,
                  string.Empty, //newFieldCaption,
                  0.0); //sortOrder

      // The result is computed in the currently selected job.
      Connection.CalculateIntersections(intersection, this.Connection.Jobs.Selected);
    }

    /// <summary>
    /// Has been renamed to <see cref="InsertOrUpdateSpatialMetaData"/>.
    /// </summary>
    [Obsolete("Has been renamed to InsertOrUpdateSpatialMetaData.")]
    public void InsertOrUpdateSdoGeomMetaData()
    {
      this.InsertOrUpdateSpatialMetaData();
    }

    /// <summary>
    /// This method calculates the geometry min/max XY and Z value and inserts or updates the
    /// XY bounds and  the Z value into/from the Metainformation table <c>MD_SDO_GEOM_METADATA</c> (for Oracle) or
    /// <c>geometry_columns</c> and <c>spatial_ref_system</c> (for PostgreSql).
    /// </summary>
    public void InsertOrUpdateSpatialMetaData()
    {
      iFeatureClass.InsertOrUpdateSpatialMetaData();
    }

    /// <summary>
    /// This method updates meta-table SDO_GEOM_METADATA with xy-Bounds, z-Range, and SRID for the geometry column
    /// and for the actual FeatureClass object by calling <see cref="FeatureClass.InsertOrUpdateSpatialMetaData()"/>
    /// and updating the geometry of each feature in
    /// this FeatureClass to the specified SRID.
    /// If <paramref name="srid"/> is specified (not null), it is set as the new SRID, and all geometries of all
    /// features of that FeatureClass are updated to that new SRID, and the meta-table SDO_GEOM_METADATA is also updated.
    /// <para>If srid is <c>null</c>, the existing SRID for the feature class is still used for geometry update. This
    /// is useful, if the coordinate system of an FC was changed, this updates the geometry so that it fits into
    /// the new coordinate system.</para>
    /// </summary>
    public void UpdateSridForGeometries(long? srid)
    {
      if (TableDoesNotExist)
      {
        throw new System.InvalidOperationException(Resources.ExceptionTextUpdateOnViewNotPossible);
      }

      iFeatureClass.UpdateSridForGeometries(srid);
    }

    /// <summary>
    /// This method updates the coordinate system of all features of the FeatureClass.
    /// </summary>
    /// <param name="coordinateSystem"></param>
    public void UpdateCoordinateSystem(ICsDescription coordinateSystem)
    {
      iFeatureClass.UpdateCoordinateSystem(coordinateSystem);
    }

    /// <summary>
    /// Converts a PointCloud-FeatureClass into a compound FeatureClass.
    /// </summary>
    /// <exception cref="WrongFeatureClassTypeException">Thrown if FC type is lineString or polygon.</exception>
    public void ConvertToCompoundFeatureClass()
    {
      VerifyDatabaseOperationsAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete });

      // Polygon and LineString classes are rejected; any other type is passed on. The class cache
      // is reset so the changed type is reloaded.
      if (Type != FeatureClassType.Polygon && Type != FeatureClassType.LineString)
      {
        iFeatureClass.ConvertToCompoundFeatureClass();
        Connection.FeatureClasses.Reset();
      }
      else
      {
        throw new WrongFeatureClassTypeException();
      }
    }
    #endregion

    #region DB View

    /// <summary>
    /// Updates a DB view definition (by doing DROP VIEW and CREATE VIEW) to reflect changes in the corresponding schema
    /// </summary>
    public void ViewUpdated()
    {
      // Does nothing for classes backed by a table rather than a view.
      if (ITable.IsView)
      {
        iFeatureClass.ViewUpdated();
        ResetCachedData();
      }
    }

    #endregion

    #region events
    #region Inserting

    /// <summary>
    /// Occurs before a feature is inserted into the feature class.
    /// </summary>
    public event FeatureCancelEventHandler Inserting;

    /// <summary>
    /// Occurs when the insert operation of the <see cref="FeatureClass"/> is canceled.
    /// </summary>
    public event FeatureEventHandler InsertingCanceled;

    /// <summary>
    /// Occurs when the insert operation of the <see cref="FeatureClass"/> was successful.
    /// </summary>
    public event FeatureEventHandler Inserted;

    /// <summary>
    /// Occurs before a feature is inserted into the feature class.
    /// </summary>
    public event FidCancelEventHandler? LabelInserting;

    /// <summary>
    /// Occurs when the insert operation of the <see cref="FeatureClass"/> is canceled.
    /// </summary>
    public event FidEventHandler? LabelInsertingCanceled;

    /// <summary>
    /// Occurs when the insert operation of the <see cref="FeatureClass"/> was successful.
    /// </summary>
    public event FeatureEventHandler? LabelInserted;
    #endregion

    #region Updating

    /// <summary>
    /// Occurs before an feature is updated by using a data object from <see cref="Jobs5.Job5"/>.
    /// </summary>
    public event FeatureCancelEventHandler Updating;

    /// <summary>
    /// Occurs when the update operation of the <see cref="FeatureClass"/> is canceled.
    /// </summary>
    public event FeatureEventHandler UpdatingCanceled;

    /// <summary>
    /// Occurs when the update action of the <see cref="Jobs5.Job5"/> was successful.
    /// </summary>
    public event FeatureEventHandler Updated;
    #endregion

    #region Deleting

    /// <summary>
    /// Occurs when the delete method of the <see cref="Autodesk.Map.IM.Data.Jobs5.Job5"/>
    /// is called before the actual action is done.
    /// </summary>
    public event FidCancelEventHandler Deleting;

    /// <summary>
    /// Occurs when the delete method of the <see cref="Autodesk.Map.IM.Data.Jobs5.Job5"/>
    /// is canceled.
    /// </summary>
    public event FidEventHandler DeletingCanceled;

    /// <summary>
    /// Occurs when the delete method of the <see cref="Autodesk.Map.IM.Data.Jobs5.Job5"/>
    /// is completed.
    /// </summary>
    public event FidEventHandler Deleted;
    #endregion

    #region Splitting

    /// <summary>
    /// Occurs before a feature split with a data object.
    /// </summary>
    public event FeatureSplitCancelEventHandler Splitting;

    /// <summary>
    /// Occurs when a feature split with a data object is canceled.
    /// </summary>
    public event FeatureSplitEventHandler SplittingCanceled;

    /// <summary>
    /// Occurs when a feature split with a data object is completed.
    /// </summary>
    public event FeatureSplitEventHandler Split;
    #endregion

    #region Joining

    /// <summary>
    /// Occurs before a feature join with a data object.
    /// </summary>
    public event FeatureJoinCancelEventHandler Joining;

    /// <summary>
    /// Occurs when a feature join with a data object is canceled.
    /// </summary>
    public event FeatureJoinEventHandler JoiningCanceled;

    /// <summary>
    /// Occurs when a feature join with a data object is completed.
    /// </summary>
    public event FeatureJoinEventHandler Joined;
    #endregion

    #region RelatedFeaturesCollected

    /// <summary>
    /// Occurs when features are updated by moving the fid
    /// </summary>
    public event RelatedFeaturesEventHandler RelatedFeaturesCollected;

    #endregion

    #region SuppressEvents

    /// <summary>
    /// Temporarily suppress (avoid raising) events for a FID, until next <see cref="Reset"/> or <see cref="FeatureClass.Dispose"/>.
    /// </summary>
    public ConditionalValidator<long, bool> SuppressEvents { get { return suppressEvents; } }

    #endregion

    #region OnInserting

    public void OnInserting([NotNull] FeatureCancelEventArgs e)
    {
      // Suppressed FIDs get neither the class event nor the connection-level event.
      if (suppressEvents.CheckState(e.Feature.FID))
        return;

      if (Inserting != null)
        Inserting(this, e);

      // The connection-level event is always raised after the class handlers, even when no class
      // handler is attached.
      Connection.OnFeatureInserting(e);
    }

    #endregion
    #region OnInserted

    public void OnInserted([NotNull] FeatureEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (Inserted != null)
        Inserted(this, e);

      Connection.OnFeatureInserted(e);
    }

    #endregion
    #region OnInsertingCanceled

    public void OnInsertingCanceled([NotNull] FeatureEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (InsertingCanceled != null)
        InsertingCanceled(this, e);

      Connection.OnFeatureInsertingCanceled(e);
    }

    #endregion

    #region OnLabelInserting

    private void OnLabelInserting([NotNull] FidCancelEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (LabelInserting != null)
        LabelInserting(this, e);

      Connection.OnLabelFeatureInserting(e);
    }

    #endregion
    #region OnLabelInserted

    private void OnLabelInserted([NotNull] FeatureEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (LabelInserted != null)
        LabelInserted(this, e);

      Connection.OnLabelFeatureInserted(e);
    }

    #endregion
    #region OnLabelInsertingCanceled

    private void OnLabelInsertingCanceled([NotNull] FidEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (LabelInsertingCanceled != null)
        LabelInsertingCanceled(this, e);

      Connection.OnLabelFeatureInsertingCanceled(e);
    }

    #endregion

    #region OnUpdating

    public void OnUpdating([NotNull] FeatureCancelEventArgs e)
    {
      if (suppressEvents.CheckState(e.Feature.FID))
        return;

      if (Updating != null)
        Updating(this, e);

      Connection.OnFeatureUpdating(e);
    }

    #endregion
    #region OnUpdated

    public void OnUpdated([NotNull] FeatureEventArgs e)
    {
      if (suppressEvents.CheckState(e.FID))
        return;

      if (Updated != null)
        Updated(this, e);

      Connection.OnFeatureUpdated(e);
    }
    #endregion

    #endregion

    #region Methods
    /// <summary>
    /// Reset all metaTable-dependent properties of the
    /// feature class.
    /// </summary>
    public override void ResetCachedData()
    {
      base.ResetCachedData();
      labelFcRead = false;
      // Marks the object so that dependent metadata is reread on next use.
      IsStale = true;
    }

    [DelegationMethod]
    public override bool Create()
    {
      return Create(false);
    }

    public override bool Create(bool objectAlreadyExists)
    {
      // A label class must name a parent class with a non-negative ID.
      if (Type == FeatureClassType.Label && ParentFeatureClassID < 0)
      {
        throw new LabelFeatureClassWithoutParentFeatureClassException();
      }

      // Creation is refused when F_CLASS_ID already holds a value, despite the message text.
      if (Entry["F_CLASS_ID"] != null)
        throw new InvalidOperationException("Attribute TB_DICTIONARY.F_CLASS_ID not found");

      FeatureClassCancelEventArgs e = new FeatureClassCancelEventArgs(this);
      Connection.FeatureClasses.OnAdding(e);

      // Listeners can cancel creation; they then get the canceled event and nothing is written.
      if (e.Cancel)
      {
        Connection.FeatureClasses.OnAddingCanceled(new FeatureClassEventArgs(this));
        return false;
      }

      // An empty caption falls back to the class name.
      if (string.IsNullOrEmpty(this.Caption))
      {
        this.Caption = this.Name;
      }

      long catalogId;
      try
      {
        catalogId = iFeatureClass.Create(objectAlreadyExists);
        // -1 from the creation call means it was not created; false is returned without raising
        // OnAdded.
        if (-1 == catalogId)
        {
          return false;
        }
        var schemaInfo = Connection.GetSchemaInfo();
        // The new table must be visible in freshly read schema information, otherwise creation
        // fails.
        if (!schemaInfo.TryGetTable(Name, out var table))
        {
          throw new TableNotFoundException(Name, Connection);
        }
        this.ITable = table;
      }
      catch (InvalidTriggerException)
      {
        ReloadMetaTablesAfterFClassCreation();
        Connection.FeatureClasses.OnAdded(new FeatureClassEventArgs(this));
        throw;
      }
      catch (TableAlreadyDefinedException)
      {
        Connection.FeatureClasses.OnAddingCanceled(new FeatureClassEventArgs(this));
        throw new FeatureClassNameAlreadyUsedException(this);
      }

      ReloadMetaTablesAfterFClassCreation();

      // Job enabling runs before default rules are added.
      if (Connection.IsJobEnabled)
      {
        JobEnableWithChildFcs(Connection.DefaultFeatureLockingType);
      }

      // Depth-first walk over this class and all descendants, giving each its default feature
      // rules.
      Stack<FeatureClass> childStack = new Stack<FeatureClass>();
      childStack.Push(this);
      do
      {
        FeatureClass fc = childStack.Pop();
        fc.AddDefaultFeatureRules();

        foreach (FeatureClass subclass in fc.ChildFeatureClasses)
        {
          childStack.Push(subclass);
        }
      } while (childStack.Count != 0);

      Connection.FeatureClasses.OnAdded(new FeatureClassEventArgs(this));
      return true;
    }

    /// <summary>
    /// This method is legacy code that does not handle errors and cannot
    /// be inside a transaction. Therefore it is left internal.
    /// </summary>
    /// <param name="lockingType"></param>
    internal void JobEnableWithChildFcs(FeatureLockingType lockingType)
    {
      // Only tables not yet job-enabled, existing as tables, and with full select, insert, update,
      // delete and alter rights are enabled; children are visited either way.
      if (!IsJobEnabled
        && !TableDoesNotExist
        && IsDatabaseOperationAllowed(new[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete, PrivilegeType.Alter }))
      {
        JobEnable(lockingType);
      }

      foreach (var fc in ChildFeatureClasses)
      {
        fc.JobEnableWithChildFcs(lockingType);
      }
    }

    private void ReloadMetaTablesAfterFClassCreation()
    {
      // The reload is bracketed by loading and loaded events; rule bases are reset both before and
      // after the type-specific resets.
      Connection.OnMetaTablesLoading(EventArgs.Empty);

      // Rule bases are reset first so the newly added class sees current rules.
      Connection.RuleBases.Reset();
      Connection.FeatureClasses.AddAndReset(this);

      // Label and dimension classes affect label and relation metadata; compound classes affect
      // compound and relation metadata.
      if (Type == FeatureClassType.Label)
      {
        // reload label meta tables on creation of a label feature class
        Connection.Labels.Reset();
        Connection.Relations.Reset();
        Connection.OnMetaTablesCleared(EventArgs.Empty);
      }
      else if (Type == FeatureClassType.CompoundLineString ||
        Type == FeatureClassType.CompoundPolygon)
      {
        // reload compound meta tables on creation of a compound feature class
        Connection.Compounds.Reset();
        Connection.Relations.Reset();
        Connection.OnMetaTablesCleared(EventArgs.Empty);
      }
      else if (Type == FeatureClassType.Dimension)
      {
        Connection.Labels.Reset();
        Connection.Relations.Reset();
        Connection.OnMetaTablesCleared(EventArgs.Empty); // delete all cached labels for related FCs
      }
      else
      {
        Connection.OnMetaTablesCleared(EventArgs.Empty);
      }

      Connection.RuleBases.Reset();

      Connection.OnMetaTablesLoaded(EventArgs.Empty);
    }

    public void AddDefaultPointNumberAttribute()
    {
      if (Type != FeatureClassType.Point)
      {
        throw new WrongFeatureClassTypeException();
      }

      // Adding is idempotent; an existing attribute of that name is left unchanged.
      if (!Attributes.Contains(TB_POINTNUMBER))
      {
        Attribute attr = new Attribute(
          this, TB_POINTNUMBER,
          DataType.Varchar2, 64);
        attr.Caption = Resources.AttributeCaptionPointNumber;
        attr.Description = Resources.AttributeDescriptionPointNumber;
        Attributes.Add(attr);
      }
    }

    public void RemoveDefaultPointNumberAttribute()
    {
      if (Type != FeatureClassType.Point)
      {
        throw new WrongFeatureClassTypeException();
      }

      // Removal is a no-op when the attribute is absent.
      Attribute attr = Attributes[TB_POINTNUMBER];
      if (attr != null)
      {
        Attributes.Remove(attr);
      }
    }

    public void AddDefaultReliabilityAndAccuracyAttributes()
    {
      if (Type != FeatureClassType.Point)
      {
        throw new WrongFeatureClassTypeException();
      }

      // Each attribute is added only if missing, so repeated calls are safe; position-reliable and
      // height-reliable are one-digit flags, the rest are numbers with precision 20 and scale 8.
      if (!Attributes.Contains(TB_ACCURACY_POSITION))
      {
        Attribute attr = new Attribute(this, TB_ACCURACY_POSITION, DataType.Number, 20, 8);
        attr.Caption = Resources.AttributeCaptionAccuracyPosition;
        attr.Description = Resources.AttributeDescriptionAccuracyPosition;
        Attributes.Add(attr);
      }
      if (!Attributes.Contains(TB_ACCURACY_HEIGHT))
      {
        Attribute attr = new Attribute(this, TB_ACCURACY_HEIGHT, DataType.Number, 20, 8);
        attr.Caption = Resources.AttributeCaptionAccuracyHeight;
        attr.Description = Resources.AttributeDescriptionAccuracyHeight;
        Attributes.Add(attr);
      }
      if (!Attributes.Contains(TB_RELIABILITY_POSITION))
      {
        Attribute attr = new Attribute(this, TB_RELIABILITY_POSITION, DataType.Number, 20, 8);
        attr.Caption = Resources.AttributeCaptionReliabilityPosition;
        attr.Description = Resources.AttributeDescriptionReliabilityPosition;
        Attributes.Add(attr);
      }
      if (!Attributes.Contains(TB_POSITION_RELIABLE))
      {
        Attribute attr = new Attribute(this, TB_POSITION_RELIABLE, DataType.Number, 1);
        attr.Caption = Resources.AttributeCaptionPositionReliable;
        attr.Description = Resources.AttributeDescriptionPositionReliable;
        Attributes.Add(attr);
      }
      if (!Attributes.Contains(TB_RELIABILITY_HEIGHT))
      {
        Attribute attr = new Attribute(this, TB_RELIABILITY_HEIGHT, DataType.Number, 20, 8);
        attr.Caption = Resources.AttributeCaptionReliabilityHeight;
        attr.Description = Resources.AttributeDescriptionReliabilityHeight;
        Attributes.Add(attr);
      }
      if (!Attributes.Contains(TB_HEIGHT_RELIABLE))
      {
        Attribute attr = new Attribute(this, TB_HEIGHT_RELIABLE, DataType.Number, 1);
        attr.Caption = Resources.AttributeCaptionHeightReliable;
        attr.Description = Resources.AttributeDescriptionHeightReliable;
        Attributes.Add(attr);
      }
    }

    public void RemoveDefaultReliabilityAndAccuracyAttributes()
    {
      if (Type != FeatureClassType.Point)
      {
        throw new WrongFeatureClassTypeException();
      }

      // Each attribute is removed independently; missing ones are skipped.
      Attribute attr1 = Attributes[TB_ACCURACY_POSITION];
      if (attr1 != null)
      {
        Attributes.Remove(attr1);
      }
      Attribute attr2 = Attributes[TB_ACCURACY_HEIGHT];
      if (attr2 != null)
      {
        Attributes.Remove(attr2);
      }
      Attribute attr3 = Attributes[TB_RELIABILITY_POSITION];
      if (attr3 != null)
      {
        Attributes.Remove(attr3);
      }
      Attribute attr4 = Attributes[TB_POSITION_RELIABLE];
      if (attr4 != null)
      {
        Attributes.Remove(attr4);
      }
      Attribute attr5 = Attributes[TB_RELIABILITY_HEIGHT];
      if (attr5 != null)
      {
        Attributes.Remove(attr5);
      }
      Attribute attr6 = Attributes[TB_HEIGHT_RELIABLE];
      if (attr6 != null)
      {
        Attributes.Remove(attr6);
      }
    }

    /// <summary>
    /// Based on feature type and value, add the default RuleBases from the RuleDefs (see <see cref="RuleDefCollection"/>).
    /// </summary>
    public void AddDefaultFeatureRules()
    {
      // Views and other tableless classes get no default rules.
      if (!TableDoesNotExist)
      {
        Autodesk.Map.IM.Collections.Generic.HashSet<long> existingDefIDs = Autodesk.Map.IM.Collections.Generic.HashSet<long>.Items(EqualityComparers.Int64EqualityComparer.Instance, this.RuleBases.DefIDs);

        foreach (RuleDef def in this.Connection.RuleDefs)
        {
          // A default rule is added only once per definition and only where it applies to this
          // class.
          if (!existingDefIDs.Contains(def.ID) && def.IsDefaultRule)
          {
            if (def.Applies(this))
            {
              this.Connection.RuleBases.Add(def, false, this, Array.Empty<string>());
            }
          }
        }
        // Triggers are regenerated once after all additions, even when nothing was added.
        Connection.RuleBases.UpdateTriggers();
      }
    }

    [NotNull]
    public static string GetFeatureClassType(FeatureClassType featureType)
    {
      // Linear search of the type-to-character table; an unmapped type throws.
      for (int i = 0; i < FcTypeToCharacter.Length; i++)
      {
        if (FcTypeToCharacter[i].Key == featureType)
        {
          return FcTypeToCharacter[i].Value.ToString();
        }
      }
      throw new UnknownFeatureClassTypeException(featureType.ToString());
    }

    public static FeatureClassType GetFeatureClassType([NotNull] string featureType)
    {
      if (featureType == null)
      {
        throw new ArgumentNullException("featureType");
      }
      // Only the first character is checked; an empty string throws from the index, and trailing
      // characters are ignored.
      char character = featureType[0];
      for (int i = 0; i < FcTypeToCharacter.Length; i++)
      {
        if (FcTypeToCharacter[i].Value == character)
        {
          return FcTypeToCharacter[i].Key;
        }
      }
      throw new UnknownFeatureClassTypeException(featureType);
    }

    #endregion
  }
}
