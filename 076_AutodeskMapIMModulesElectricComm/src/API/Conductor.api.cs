namespace Autodesk.Map.IM.Modules.Electric.Common.API {
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using Autodesk.Map.IM.Data;
  using Autodesk.Map.IM.Data.DataValidation;
  using Autodesk.Map.IM.Data.Doc.Topologies;
  using Autodesk.Map.IM.Graphic;
  using Autodesk.Map.IM.Graphic.Exceptions;
  using Autodesk.Map.IM.Modules.Common.API;
  using Autodesk.Map.IM.Modules.Common.Utils;
  using Autodesk.Map.IM.PlaneGeometry;
  using Autodesk.Map.IM.SpaceGeometry;
  using Autodesk.Map.IM.Utilities;
  using Autodesk.Map.IM.Utilities.App;
  using JetBrains.Annotations;
  using Attribute = Autodesk.Map.IM.Data.Attribute;
  using HashSet = Autodesk.Map.IM.Collections.HashSet;
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
  using Point = Autodesk.Map.IM.Graphic.Point;
  using Settings = Autodesk.Map.IM.PlaneGeometry.Settings;
  using Tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance;
  using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;

  [FeatureItem(FEATURE_CLASS_NAME)]
  public partial class Conductor : ElectricFeature, IConductor {
    #region Public members
    #region Constants
    /// <summary>
    /// The name of the feature class that is responsible for this class
    /// </summary>
    public const string FEATURE_CLASS_NAME = "EL_CONDUCTOR";
    /// <summary>
    /// The name of the secondary geometry feature class of this feature 
    /// </summary>
    public const string UTILITY_GEOM_FEATURE_CLASS_NAME = "EL_LINE";

    /// <summary>
    /// The name of the ID_ACCURACY column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
    /// <summary>
    /// The name of the ACTIVE_RESISTANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ACTIVE_RESISTANCE = "ACTIVE_RESISTANCE";
    /// <summary>
    /// The name of the ATTENUATION column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ATTENUATION = "ATTENUATION";
    /// <summary>
    /// The name of the CADASTRAL_INFO column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
    /// <summary>
    /// The name of the CHARACTERISTIC column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_CHARACTERISTIC = "CHARACTERISTIC";
    /// <summary>
    /// The name of the ID_CONDUCTOR_TYPE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_CONDUCTOR_TYPE = "ID_CONDUCTOR_TYPE";
    /// <summary>
    /// The name of the FID_CONTACT_CONCESSIONAIRE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
    /// <summary>
    /// The name of the FID_CONTACT_INSTALLER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
    /// <summary>
    /// The name of the FID_CONTACT_MAINTENANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
    /// <summary>
    /// The name of the FID_CONTACT_OPERATOR column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
    /// <summary>
    /// The name of the FID_CONTACT_OWNER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
    /// <summary>
    /// The name of the COOLING_SYSTEM column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_COOLING_SYSTEM = "COOLING_SYSTEM";
    /// <summary>
    /// The name of the ID_CURRENT column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_CURRENT = "ID_CURRENT";
    /// <summary>
    /// The name of the DEVICE_NUMBER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_DEVICE_NUMBER = "DEVICE_NUMBER";
    /// <summary>
    /// The name of the DIMENSION_1 column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
    /// <summary>
    /// The name of the DIMENSION_2 column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
    /// <summary>
    /// The name of the DISPLAY_COLOR column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_DISPLAY_COLOR = "DISPLAY_COLOR";
    /// <summary>
    /// The name of the ID_DISPOSITION_STATE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
    /// <summary>
    /// The name of the IMPEDANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_IMPEDANCE = "IMPEDANCE";
    /// <summary>
    /// The name of the INSULATION_RESISTANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_INSULATION_RESISTANCE = "INSULATION_RESISTANCE";
    /// <summary>
    /// The name of the LOCATION column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_LOCATION = "LOCATION";
    /// <summary>
    /// The name of the FID_LOCATION column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    /// <summary>
    /// The name of the LOOP_IMPEDANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_LOOP_IMPEDANCE = "LOOP_IMPEDANCE";
    /// <summary>
    /// The name of the FID_MANUFACTURER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
    /// <summary>
    /// The name of the ID_MATERIAL column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
    /// <summary>
    /// The name of the MEASURED_LENGTH column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_MEASURED_LENGTH = "MEASURED_LENGTH";
    /// <summary>
    /// The name of the MODEL_GROUP column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_MODEL_GROUP = "MODEL_GROUP";
    /// <summary>
    /// The name of the NAME_NUMBER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    /// <summary>
    /// The name of the NARRATIVE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    /// <summary>
    /// The name of the ID_NOMINAL_VOLTAGE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
    /// <summary>
    /// The name of the ID_SECTION column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_SECTION = "ID_SECTION";
    /// <summary>
    /// The name of the SERIAL_NUMBER column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";
    /// <summary>
    /// The name of the SERVICE_LENGTH column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_SERVICE_LENGTH = "SERVICE_LENGTH";
    /// <summary>
    /// The name of the ID_SHORT_CIRCUIT_VOLTAGE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_SHORT_CIRCUIT_VOLTAGE = "ID_SHORT_CIRCUIT_VOLTAGE";
    /// <summary>
    /// The name of the ID_SNAPPOINT_TYPE_LOCATED column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
    /// <summary>
    /// The name of the ID_SNAPPOINT_TYPE_NOT_LOCATED column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
    /// <summary>
    /// The name of the FID_STRUCTURE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_FID_STRUCTURE = "FID_STRUCTURE";
    /// <summary>
    /// The name of the USER_FLAG column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
    /// <summary>
    /// The name of the ID_VOLTAGE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_ID_VOLTAGE = "ID_VOLTAGE";
    /// <summary>
    /// The name of the WIND_RESISTANCE column in the EL_CONDUCTOR table
    /// </summary>
    public const string ATTRIBUTE_WIND_RESISTANCE = "WIND_RESISTANCE";
    #endregion

    #region API
    /// <summary>
    /// Collects the cross-section records that point at this conductor through any of its four link
    /// tables: segment, duct, pole and tower. The result is empty when none of these links exist.
    /// </summary>
    [NotNull]
    public GeometryFeatureItemCollection<CrossSectionConductor> GetCrossSectionConductors() {
      GeometryFeatureItemCollection<CrossSectionConductor> returnCol = new GeometryFeatureItemCollection<CrossSectionConductor>(Connection);

      DBTable table = new DBTable(this.Connection, "EL_CS_CONDUCTOR");
      DBTable segmentConductorTable = new DBTable(this.Connection, SegmentConductor.FEATURE_CLASS_NAME);
      // This reads the FIDs of the segment-conductor link rows, not the segment FIDs.
      // Cross-section rows refer to those link rows.
      IEnumerable<long> segmentFIDs = segmentConductorTable.GetRecords(SegmentConductor.ATTRIBUTE_FID_CONDUCTOR, new[] {
        FID
      }, new[] {
        "FID"
      }).Select(r => r.GetInt64(0).Value);

      // The queries are lazy. No query runs until CrossSectionConductor.Get enumerates the
      // combined sequence.
      IEnumerable<long> cscFIDs = table.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_SEGMENT_CONDUCTOR, segmentFIDs, new[] {
        "FID"
      }).Select(r => r.GetInt64(0).Value);

      // Hole die alten einträge um die DuctConductoren auch mit abzufrühstücken
      DBTable ductConductorTable = new DBTable(this.Connection, DuctConductor.FEATURE_CLASS_NAME);

      // Duct links are keyed on this conductor's FID. The cross-section rows then match on the FID
      // of the duct-conductor link row.
      IEnumerable<long> ductFIDs = ductConductorTable.GetRecords(DuctConductor.ATTRIBUTE_FID_CONDUCTOR, new[] { this.FID }, new string[] { "FID" }).Select(r => r.GetInt64(0).Value);

      cscFIDs = cscFIDs.Concat(table.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_DUCT_CONDUCTOR, ductFIDs, new[] { "FID" }).Select(r => r.GetInt64(0).Value));

      DBTable poleConductorTable = new DBTable(this.Connection, PoleConductor.FEATURE_CLASS_NAME);

      IEnumerable<long> poleFIDs = poleConductorTable.GetRecords(PoleConductor.ATTRIBUTE_FID_CONDUCTOR, new[] { this.FID }, new string[] { "FID" }).Select(r => r.GetInt64(0).Value);

      cscFIDs = cscFIDs.Concat(table.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_POLE_CONDUCTOR, poleFIDs, new string[] { "FID" }).Select(r => r.GetInt64(0).Value));

      DBTable towerConductorTable = new DBTable(this.Connection, TowerConductor.FEATURE_CLASS_NAME);

      IEnumerable<long> towerFIDs = towerConductorTable.GetRecords(TowerConductor.ATTRIBUTE_FID_CONDUCTOR, new[] { this.FID }, new string[] { "FID" }).Select(r => r.GetInt64(0).Value);

      cscFIDs = cscFIDs.Concat(table.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_TOWER_CONDUCTOR, towerFIDs, new string[] { "FID" }).Select(r => r.GetInt64(0).Value));

      // One Get call over the concatenated FIDs loads cross sections from all four link kinds
      // together.
      FeatureItemCollection<CrossSectionConductor> cscCol = CrossSectionConductor.Get(Connection, cscFIDs);

      foreach (CrossSectionConductor csc in cscCol) {
        returnCol.Add(csc);
      }

      return returnCol;
    }

    [NotNull]
    internal LineStringFeatureItemCollection<ISegment> GetSegments() {
      return GetSegments(false);
    }

    [NotNull]
    public LineStringFeatureItemCollection<ISegment> GetSegments(bool onlyImmediateSegments) {
      return GetSegments(false, onlyImmediateSegments);
    }

    [NotNull]
    public LineStringFeatureItemCollection<ISegment> GetSegments(bool sort, bool onlyImmediateSegments) {
      LineStringFeatureItemCollection<ISegment> returnCol = new LineStringFeatureItemCollection<ISegment>(Connection);

      DBTable table = new DBTable(this.Connection, SegmentConductor.FEATURE_CLASS_NAME);

      IEnumerable<long> subElementIds = table.GetRecords(SegmentConductor.ATTRIBUTE_FID_CONDUCTOR, new long[] { this.FID }, new string[] { SegmentConductor.ATTRIBUTE_FID_SEGMENT }).Select(r => r.GetInt64(0).Value);

      if (!onlyImmediateSegments) {
        // Passing false includes every outer duct level. A segment that holds only an outer duct
        // still counts as a parent.
        IEnumerable<long> ductIds = GetDuctsFID(false);

        DBTable segmentDuctTable = new DBTable(this.Connection, SegmentDuct.FEATURE_CLASS_NAME);

        subElementIds = segmentDuctTable.GetRecords(SegmentDuct.ATTRIBUTE_FID_DUCT, ductIds, new string[] { SegmentDuct.ATTRIBUTE_FID_SEGMENT }).Select(r => r.GetInt64(0).Value).Concat(subElementIds);
      }

      foreach (ISegment segment in Segment.Get(this.Connection, subElementIds)) {
        returnCol.Add(segment);
      }

      if (sort) {
        returnCol.Sort();
      }

      return returnCol;
    }


    [NotNull]
    public GeometryFeatureItemCollection<IDuct> GetDucts() {
      return GetDucts(false);
    }

    [NotNull]
    public LineStringFeatureItemCollection<IDuct> GetDucts(bool onlyImmediateDucts) {
      return GetDucts(false, onlyImmediateDucts);
    }

    [NotNull]
    public LineStringFeatureItemCollection<IDuct> GetDucts(bool sort, bool onlyImmediateDucts) {
      LineStringFeatureItemCollection<IDuct> returnCol = new LineStringFeatureItemCollection<IDuct>(Connection);

      IEnumerable<long> ductIds = GetDuctsFID(onlyImmediateDucts);

      foreach (IDuct duct in Duct.Get(this.Connection, ductIds)) {
        returnCol.Add(duct);
      }

      if (sort) {
        returnCol.Sort();
      }

      return returnCol;
    }

    /// <summary>
    /// Returns the FIDs of the ducts holding this conductor directly. Unless onlyImmediateDucts is
    /// true, it also returns all enclosing ducts, found level by level.
    /// </summary>
    private IEnumerable<long> GetDuctsFID(bool onlyImmediateDucts) {
      DBTable table = new DBTable(this.Connection, DuctConductor.FEATURE_CLASS_NAME);

      IEnumerable<long> subElementIds = table.GetRecords(DuctConductor.ATTRIBUTE_FID_CONDUCTOR, new[] {
        this.FID
      }, new[] {
        DuctConductor.ATTRIBUTE_FID_DUCT
      }).Select(r => r.GetInt64(0).Value);

      if (!onlyImmediateDucts) {
        DBTable ductDuctTable = new DBTable(this.Connection, DuctDuct.FEATURE_CLASS_NAME);

        IEnumerable<long> ductIds = subElementIds;

        // Each pass replaces ductIds with the outer ducts of the previous level. The walk stops at
        // the first level that has no outer duct. Example: conductor in A, A in B, B in nothing
        // gives A, B.
        while (ductIds.Any()) {
          ductIds = ductDuctTable.GetRecords(DuctDuct.ATTRIBUTE_FID_DUCT, ductIds, new[] { DuctDuct.ATTRIBUTE_FID_OUTER_DUCT }).Select(r => r.GetInt64(0).Value);

          // The walk does not remove duplicates. A duct reached through two inner ducts appears
          // once for each path.
          subElementIds = subElementIds.Concat(ductIds);
        }
        
      }

      return subElementIds;
    }

    public int GetDuctsCount() {
        // Counts related ducts through the duct-conductor link table. The empty array passes no
        // extra FIDs.
        return Connection.GetRelatedTableCount(FeatureClass.Name, DuctConductor.ATTRIBUTE_FID_CONDUCTOR, DuctConductor.FEATURE_CLASS_NAME, DuctConductor.ATTRIBUTE_FID_DUCT, Duct.FEATURE_CLASS_NAME, FID, new long[] { });
    }

    /// <summary>
    /// Factory method to create a new item.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    /// <returns>The new instance.</returns>
    public static IConductor CreateNew([NotNull] TBConnection connection) {
      return CreateNew(connection, FEATURE_CLASS_NAME);
    }

    /// <summary>
    /// Factory method to create a new item.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    /// <param name="attrFeatureClassName">The name of the feature class. Use it only when you want to create an abstract 
    /// class use <see cref="CreateNew(Autodesk.Map.IM.Data.TBConnection)"/>  otherwise.</param>
    /// <returns>The new instance.</returns>
    [NotNull]
    protected static IConductor CreateNew([NotNull] TBConnection connection, [NotNull] string attrFeatureClassName) {
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      if (string.IsNullOrEmpty(attrFeatureClassName)) {
        throw new ArgumentNullException("attrFeatureClassName");
      }

      FeatureClass attrFeatureClass = connection.FeatureClasses.Get(attrFeatureClassName);
      // Attribute tables carry no geometry of their own. The utility feature class pairs them with
      // the geometry class.
      if (attrFeatureClass.IsAttributeTable) {
        UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFeatureClass);
        UtilityFeature utilityFeature = utilityFeatureClass.Create();

        return new Conductor(utilityFeature);
      }
      Feature feature = attrFeatureClass.CreateFeature();
      // A plain feature cannot be wrapped without a topology, so a missing one is reported as an
      // error instead of yielding null.
      Topology topology = GetTopology(connection);

      if (topology == null) {
        throw new InvalidOperationException("GetTopology() is not implemented");
      }

      return new Conductor(feature, topology);
    }

    /// <summary>
    /// Factory method to get instances of this class.
    /// </summary>
    /// <param name="feature">The feature of the attribute feature class ( in this case "EL_CONDUCTOR").</param>
    /// <returns>An instance or null if:
    /// <br />- <paramref name="feature"/> is null.
    /// <br />- <paramref name="feature"/>'s attribute is not a <see cref="FEATURE_CLASS_NAME"/>.
    /// <br />- <paramref name="feature"/> is not valid.
    /// <br />- <paramref name="feature"/>'s geometry is not valid.
    /// </returns>
    [CanBeNull]
    public static IConductor Get([CanBeNull] Feature feature) {

      if (feature == null) {
        return null;
      }

      UtilityFeature utilityFeature;

      // A soft split yields a utility feature whose wrapper is null. The electric module refuses
      // that case explicitly.
      if (IsUtilityFeature(feature, out utilityFeature)) {
        if (utilityFeature == null) {
          throw new InvalidOperationElectricException(Properties.Resources.ExceptionTextTheElectricModuleDoesNotSupportSoftSplit);
        }

        if (utilityFeature.AttrFeature == null) {
          return null;
        }

        // The validators return null to mean no opinion. Only an explicit false rejects the
        // feature, so every check here is written as HasValue && !Value.
        Boolean? ret = ValidateAttributeFeatureClass(utilityFeature.UtilityFeatureClass.AttrFeatureClass);
        if (ret.HasValue && !ret.Value) {
          return null;
        }

        ret = ValidateAttributeFeature(utilityFeature.AttrFeature);
        if (ret.HasValue && !ret.Value) {
          return null;
        }

        ret = ValidateGeometryFeatureClass(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
        if (ret.HasValue && !ret.Value) {
          return null;
        }

        // The geometry feature may still be missing on a utility feature, for example one created
        // without geometry. In that case the geometry check is skipped instead of failing.
        if (utilityFeature.GeomFeature != null) {
          ret = ValidateGeometryFeature(utilityFeature.GeomFeature);
          if (ret.HasValue && !ret.Value) {
            return null;
          }
        }

        return Get(utilityFeature);
      }

      Boolean? result = ValidateAttributeFeatureClass(feature.FeatureClass);
      if (result.HasValue && !result.Value) {
        return null;
      }

      result = ValidateAttributeFeature(feature);
      if (result.HasValue && !result.Value) {
        return null;
      }

      // For a plain feature, the same feature class serves as both the attribute class and the
      // geometry class.
      result = ValidateGeometryFeatureClass(feature.FeatureClass);
      if (result.HasValue && !result.Value) {
        return null;
      }

      result = ValidateGeometryFeature(feature);
      if (result.HasValue && !result.Value) {
        return null;
      }

      Topology topology = GetTopology(feature.FeatureClass.Connection);

      if (topology == null) {
        throw new InvalidOperationException("GetTopology() is not implemented");
      }

      return new Conductor(feature, topology);
    }

    /// <summary>
    /// Factory method to get instances of this class.
    /// </summary>
    /// <param name="utilityFeature">The utility feature.</param>
    /// <returns>An instance or null if:
    /// <br />- <paramref name="utilityFeature"/> is null.
    /// <br />- <paramref name="utilityFeature"/>'s attribute is not a <see cref="FEATURE_CLASS_NAME"/>.
    /// <br />- <paramref name="utilityFeature"/> is not valid.
    /// <br />- <paramref name="utilityFeature"/>'s geometry is not valid.
    /// </returns>
    [CanBeNull]
    public static IConductor Get([CanBeNull] UtilityFeature utilityFeature) {

      if (utilityFeature == null) {
        return null;
      }

      if (utilityFeature.AttrFeature == null) {
        return null;
      }

      Boolean? result = ValidateAttributeFeatureClass(utilityFeature.UtilityFeatureClass.AttrFeatureClass);
      if (result.HasValue && !result.Value) {
        return null;
      }

      result = ValidateAttributeFeature(utilityFeature.AttrFeature);
      if (result.HasValue && !result.Value) {
        return null;
      }

      result = ValidateGeometryFeatureClass(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
      if (result.HasValue && !result.Value) {
        return null;
      }

      // Geometry is optional here, as in Get(Feature). Only a present geometry feature is
      // validated.
      if (utilityFeature.GeomFeature != null) {
        result = ValidateGeometryFeature(utilityFeature.GeomFeature);
        if (result.HasValue && !result.Value) {
          return null;
        }
      }

      return new Conductor(utilityFeature);
    }

    /// <summary>
    /// Overload method of <see cref="Get(Feature)"/> to retrieve the feature from FID and database instance.
    /// </summary>
    /// <param name="connection">The connection to the database in which the information is stored.</param>
    /// <param name="fid">The object id of the feature.</param>
    /// <returns>An instance or null when <br />- <paramref name="connection"/> is null. (If you want to create a new instance use <see cref="CreateNew" />)
    /// <br />- <paramref name="fid"/> is an invalid object id in databank.</returns>
    [CanBeNull]
    public static IConductor Get([NotNull] TBConnection connection, long fid) {
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      FeatureClass fc = null;
      try {
        // An unknown FID is signalled by InvalidFIDException, which maps to null here.
        fc = connection.FeatureClasses.GetFeatureClassWithFID(fid);
      } catch (InvalidFIDException) {
        return null;
      }

      if (fc == null) {
        return null;
      }

      // Only attribute-table classes are checked before loading. Any other class goes through the
      // checks in Get(Feature).
      if (fc.IsAttributeTable) {
        Boolean? result = ValidateAttributeFeatureClass(fc);
        if (result.HasValue && !result.Value) {
          return null;
        }
      }

      Feature feature = fc.GetFeature(fid);
      if (feature == null) {
        return null;
      }

      return Get(feature);
    }

    /// <summary>
    /// Overload method of <see cref="Get(Feature)"/> to retrieve the features from FIDs and database instance.
    /// </summary>
    /// <param name="connection">The connection to the database in which the information is stored.</param>
    /// <param name="fids">The object ids of the features.</param>
    /// <returns>A collection filled with the instances that where "get" successfully.<br />
    /// The collection is empty when:
    /// <br />- <paramref name="connection"/> is null.
    /// <br />- <paramref name="fids"/> is empty or null.
    /// <br />- no features found.
    /// </returns>
    [NotNull]
    public static FeatureItemCollection<IConductor> Get([NotNull] TBConnection connection, [NotNull] IEnumerable<long> fids) {
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      if (fids == null) {
        throw new ArgumentNullException("fids");
      }

      FeatureItemCollection<IConductor> returnCol = new FeatureItemCollection<IConductor>(connection);

      foreach (KeyValuePair<FeatureClass, ICollection<long>> pair in connection.FeatureClasses.GetFeatureClassesWithFIDs(fids)) {
        if (pair.Key.IsAttributeTable) {
          Boolean? result = ValidateAttributeFeatureClass(pair.Key);
          // If any attribute class fails validation, the whole call returns an empty collection.
          // Items already gathered from earlier classes are dropped as well.
          if (result.HasValue && !result.Value) {
            return new FeatureItemCollection<IConductor>(connection, 0);
          }
        }

        // The false argument is passed through to GetFeatures unchanged for each class's FID
        // batch.
        FeatureList features = pair.Key.GetFeatures(false, pair.Value);

        foreach (Feature feature in features) {
          IConductor conductor = Get(feature);

          if (conductor != null) {
            returnCol.Add(conductor);
          }
        }
      }

      return returnCol;
    }

    /// <summary>
    /// Get the secondary geometry feature class.
    /// </summary>
    /// <param name="connection">The connection to the database. Must not be null.</param>
    /// <returns>If the secondary geometry feature class exists it will be returned, otherwise 
    /// the attribute feature class will be returned.</returns>
    [NotNull]
    public static FeatureClass GetGeometryFeatureClass([NotNull] TBConnection connection) {
      if (connection == null) {
        throw new ArgumentNullException("connection");
      }

      FeatureClass featureClass = connection.FeatureClasses[UTILITY_GEOM_FEATURE_CLASS_NAME];
      if (featureClass == null) {
        featureClass = connection.FeatureClasses[FEATURE_CLASS_NAME];
      }

      if (featureClass == null) {
        throw new FeatureClassNotFoundException(UTILITY_GEOM_FEATURE_CLASS_NAME + " or " + FEATURE_CLASS_NAME);
      }

      return featureClass;
    }

    #endregion

    /// <summary>
    /// A free flag with no effect inside this class. Callers read and set it.
    /// </summary>
    public Boolean UseReverse { get; set; }

    #region IConductor
    /// <summary>
    /// Gets the starting point of the conductor
    /// </summary>
    [CanBeNull]
    public Point Start {
      get {
        LineString lineString = Geometry;

        return lineString == null ? null : lineString.StartPoint;
      }
    }

    /// <summary>
    /// Gets the end point of the conductor
    /// </summary>
    [CanBeNull]
    public Point End {
      get {
        LineString lineString = Geometry;

        return lineString == null ? null : lineString.EndPoint;
      }
    }

    /// <summary>
    /// Appends the line string to existing line string
    /// </summary>
    /// <param name="otherLineString">The other line string.</param>
    public void AppendLineString([NotNull] LineString otherLineString) {
      if (otherLineString == null) {
        throw new ArgumentNullException("otherLineString");
      }

      LineString lineString = Geometry;

      // The plane-geometry tolerance is built from the feature's SDO tolerance, so joining and
      // cleanup use the same distance as validation.
      Tolerance tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(Tolerance);

      IElectricHelper helper = ElectricHelper.GetInstance(this.Connection);
      // Duplicate vertices are removed unless the admin setting asks to keep vertices on the line.
      Boolean removeDuplicateVertices = !helper.GeneralAdminSettings.KeepVertexOnLine;
      Settings settings = new Settings(tolerance, removeDuplicateVertices);

      // Two-dimensional classes are joined as Line2D. Everything else goes through Line3D below,
      // so Z values are kept only on that path.
      if (FeatureClass.Dimensions == 2) {
        Line2D baseLine = null;
        // If the current geometry is missing or invalid, a valid other line simply replaces it. If
        // the other line is invalid, baseLine stays null and the method throws.
        if (lineString == null || !lineString.ValidateGeometry(Tolerance)) {
          if (otherLineString.ValidateGeometry(Tolerance)) {
            baseLine = otherLineString.ToLine2D();
          }
        } else if (otherLineString.ValidateGeometry(Tolerance)) {
          baseLine = lineString.ToLine2D().GetJoined(otherLineString.ToLine2D(), settings);
        }

        if (baseLine == null) {
          throw new InvalidFeatureGeometryException(Feature);
        }

        // GetCleanedUp may return null. The uncleaned line is kept in that case.
        Line2D tmpline = baseLine.GetCleanedUp(tolerance);
        if (tmpline != null) {
          baseLine = tmpline;
        }

        Geometry = GeomFactory.Default.BuildGeometry(baseLine);
        return;
      }

      Line3D line;
      // The 3D path does not validate either line. A null current geometry is replaced by the
      // other line.
      if (lineString == null) {
        line = otherLineString.ToLine3D();
      } else {
        line = lineString.ToLine3D().GetJoined(otherLineString.ToLine3D(), settings);
      }

      Line3D tmpLine = line.GetCleanedUp(tolerance);
      if (tmpLine != null) {
        line = tmpLine;
      }

      Geometry = GeomFactory.Default.BuildGeometry(line);
    }

    /// <summary>
    /// Splits the conductor into 2 pieces at the specified device.
    /// </summary>
    /// <remarks>
    /// This function checks whether the page splitter should be used
    /// or the feature should be split directly.
    /// </remarks>
    /// <param name="device">The device for the split.</param>
    /// <param name="conductor1">If the split was successful this is the first new conductor, otherwise null.</param>
    /// <param name="conductor2">If the split was successful this is the second new conductor, otherwise null.</param>
    /// <returns>True if the operation was successful.</returns>    
    public Boolean Split([NotNull] IDevice device, [CanBeNull] out IConductor conductor1, [CanBeNull] out IConductor conductor2) {
      return Split(device, out conductor1, out conductor2, true);
    }

    /// <summary>
    /// hardSplit is forwarded only to the utility-line split. The plain-feature split ignores it.
    /// </summary>
    internal Boolean Split([NotNull] IDevice device, [CanBeNull] out IConductor conductor1, [CanBeNull] out IConductor conductor2, Boolean hardSplit) {
      if (device == null)
        throw new ArgumentNullException("device");

      Point point = device.Geometry;

      // Conductors stored as utility lines are split through the document, so both attribute and
      // geometry parts are divided. Plain features use the feature-class split.
      UtilityLine conductorUtilityLine = UtilityFeature as UtilityLine;

      if (point == null) {
        throw new FeatureItemHasNoGeometryException(device);
      }

      if (conductorUtilityLine != null) {
        if (conductorUtilityLine.Line == null) {
          throw new FeatureItemHasNoGeometryException(this);
        }
        if (!conductorUtilityLine.Line.ValidateGeometry(Tolerance)) {
          throw new Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear, FID));
        }
      } else {
        if (Geometry == null) {
          throw new FeatureItemHasNoGeometryException(this);
        }
        if (!Geometry.ValidateGeometry(Tolerance)) {
          throw new Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionText_Conductor0HasAnInvalidGeometryDuplicateVertexesOrLinear, FID));
        }
      }


      // The false argument makes the on-line test for the device point ignore the line's end
      // points, so a device at an end is not accepted here.
      if (!ElectricHelper.IsPointOnLine(point, Geometry, Tolerance, false)) {
        if (device.ExternalStructure != null && ElectricHelper.IsPointOnLine(device.ExternalStructure.Geometry, Geometry, Tolerance, false)) {
          point = device.ExternalStructure.Geometry;
        } else {
          throw new NoInteractionException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.Device0DoesNotLieOnTheConductor1, device.FID, FID));
        }
      }

      CommonFeatureRules commonFeatureRules = null;
      Boolean blockDeleteSegment = false;

      try {
        commonFeatureRules = CommonFeatureRules.GetFeatureRules(Connection);
        if (commonFeatureRules != null) {
          // Segment deletion is suspended during the split, so the feature rules do not remove
          // segments while the pieces are rebuilt. The previous state is restored in finally, even
          // when the split throws.
          blockDeleteSegment = commonFeatureRules.SuspendDeleteSegment();
        }

        if (conductorUtilityLine != null) {
          UtilityLine utill1, utill2;
          if (conductorUtilityLine.Split(Autodesk.Map.IM.Forms.Extensions.GetDocument(Connection), point, out utill1, out utill2, hardSplit)) {
            conductor1 = Get(utill1);
            conductor2 = Get(utill2);
            return true;
          }
        } else {
          Feature feature1, feature2;
          if (FeatureClass.SplitFeature(Feature, point, out feature1, out feature2)) {
            conductor1 = Get(feature1);
            conductor2 = Get(feature2);
            return true;
          }
        }
      } finally {
        if (commonFeatureRules != null) {
          commonFeatureRules.ResumeDeleteSegment(blockDeleteSegment);
        }
      }

      // Reached when either split call reports failure. Both outputs are then null.
      conductor1 = null;
      conductor2 = null;

      return false;
    }

    /// <summary>
    /// Joins this conductor with another.
    /// </summary>
    /// <param name="otherConductors">The conductors to join.</param>
    /// <param name="newConductor">The joined conductor on success, otherwise null.</param>
    /// <returns>True if successful.</returns>
    public Boolean Join(IEnumerable<IConductor> otherConductors, out IConductor newConductor) {
      LineStringFeatureItemCollection<IConductor> coll = new LineStringFeatureItemCollection<IConductor>(Connection);

      foreach (IConductor conductor in otherConductors) {
        coll.Add(conductor);
      }

      if (!coll.Contains(this)) {
        coll.Add(this);
      }

      coll.Sort();

      // The conductors must form one unbroken chain after sorting. Otherwise the call throws
      // instead of returning false.
      if (!coll.Consecutive) {
        throw new ConductorsNotConsecutiveException();
      }

      IElectricHelper helper = ElectricHelper.GetInstance(this.Connection);
      Boolean removeDuplicatedVertices = !helper.GeneralAdminSettings.KeepVertexOnLine;

      // The joined geometry is built from the sorted chain. This keeps the join independent of the
      // order in which otherConductors is passed.
      LineString newGeomoetry = coll.ToLineString(removeDuplicatedVertices);

      // For plain features, a new feature copied from this one receives the joined geometry, and
      // the sources are merged into it. The result is false on failure instead of throwing.
      if (UtilityFeature == null) {
        List<Feature> sourceFeatures = coll.GetFeatures();

        Feature targetFeature = FeatureClass.CreateFeature(Feature);
        targetFeature.Geometry = newGeomoetry;

        Boolean successful = FeatureClass.JoinFeatures(sourceFeatures, ref targetFeature, false, true);

        if (successful) {
          newConductor = Get(targetFeature);
        } else {
          newConductor = null;
        }

        return successful;
      }

      List<UtilityLine> joinLines = new List<UtilityLine>();

      // For utility lines, this conductor is the join base, so it is excluded from the list by
      // FID. The unsorted otherConductors are passed, and the ordering is left to
      // UtilityLineExtensions.Join.
      foreach (IConductor conductor in otherConductors) {
        if (conductor.FID != FID) {

          joinLines.Add((UtilityLine)conductor.UtilityFeature);
        }
      }

      UtilityLine newLine;
      String reason;

      UtilityLine thisLine = (UtilityLine)UtilityFeature;

      // Here a failed join throws with the reason returned by Join. It never returns false.
      if (!UtilityLineExtensions.Join(thisLine, out newLine, out reason, joinLines.ToArray())) {
        throw new InvalidOperationElectricException(reason);
      }

      newConductor = Get(newLine);
      return true;
    }
    #endregion

    #region IMixedTopologyFeatureItem
    /// <summary>
    /// Appends the <see cref="ILineStringFeatureItem.Geometry"/> of each item to the existing geometry and updates this item.
    /// </summary>
    /// <param name="featureItems">A enumeration of <see cref="ILineStringFeatureItem"/> which should be joined. The last <see cref="ILineStringFeatureItem.Geometry"/>
    /// of one item must fit to the first <see cref="ILineStringFeatureItem.Geometry"/> of the other.</param>
    public void AppendGeometry(IEnumerable<ILineStringFeatureItem> featureItems) {

      foreach (ILineStringFeatureItem item in featureItems) {

        AppendLineString(item.Geometry);

        Update();
      }
    }
    #endregion

    #region IMoveableFeatureItem

    /// <summary>
    /// Validates the move.
    /// </summary>
    /// <param name="segments">The segments that should be checked.</param>
    /// <param name="throwException">If true, an exception will be thrown when this test fails, otherwise the test only returns
    /// false.</param>
    /// <returns>True is returned if the segment collection is valid, otherwise false.</returns>
    public Boolean ValidateMove([NotNull] IList<ISegment> segments, Boolean throwException) {
      return ValidateMove(new LineStringFeatureItemCollection<ISegment>(Connection, segments), throwException);
    }

    /// <summary>
    /// Validates the move.
    /// </summary>
    /// <param name="segments">The segments that should be checked.</param>
    /// <param name="throwException">If true, an exception will be thrown when this test fails, otherwise the test only returns
    /// false.</param>
    /// <returns>True is returned if the segment collection is valid, otherwise false.</returns>
    public Boolean ValidateMove([NotNull] LineStringFeatureItemCollection<ISegment> segments, Boolean throwException) {
      if (segments == null) {
        throw new ArgumentNullException("segments");
      }

      if (segments.Count == 0) {
        return false;
      }

      // Check every segment;
      foreach (ISegment segment in segments) {
        // check valid template
        if ((segment.Template == null) || (segment.LogicalCrossSection == null)) {
          if (throwException) {
            throw new NoTemplateAssociatedException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMessage_NoTemplateAssigned, segment.Feature.FID));
          }

          return false;
        }

        // must have unassigned or the conductor mus be assigned to this segment
        if (segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true).Length == 0) {
          Boolean containsConductor = false;
          FeatureItemCollection<SegmentConductor> scCol = segment.GetSegmentConductors();

          foreach (SegmentConductor compareSC in scCol) {
            // The conductor's link row counts only if its position number is in the list returned
            // with false. That list is a wider set than the one returned with true.
            if (compareSC.ConductorFID == FID &&
                new List<Int64>(segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(false)).Contains((Int64)compareSC.PositionNumber)) {
              containsConductor = true;

              break;
            }
          }

          if (!containsConductor) {
            if (throwException) {
              throw new NoUnassignedSnappointsAvailableException(String.Format(CultureInfo.CurrentCulture,
                                                                               Properties.Resources.exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23,
                                                                               segment.FeatureClass.Caption, segment.FID, FeatureClass.Caption, FID));
            }

            return false;
          }
        }
      }

      // Prevent sorting errors
      segments.Sort();

      // Check consistency
      if (!segments.Consecutive) {
        if (throwException) {
          throw new SegmentNotConsecutiveException();
        }

        return false;
      }

      return true;
    }


    /// <summary>
    /// Validates the move.
    /// </summary>
    /// <param name="ducts">The duct that should be checked.</param>
    /// <param name="throwException">If true, an exception will be thrown when this test fails, otherwise the test only returns
    /// false.</param>
    /// <returns>True is returned if the segment collection is valid, otherwise false.</returns>
    public Boolean ValidateMove([NotNull] FeatureItemCollection<IDuct> ducts, Boolean throwException) {
      return ValidateMove(ducts, throwException, IsStandaloneConductor());
    }

    /// <summary>
    /// isStandaloneConductor is passed in so MoveTo can compute it once, before the old links are
    /// removed. A standalone conductor may move to standalone ducts without any segment checks. A
    /// non-standalone conductor may never move to a standalone duct.
    /// </summary>
    internal Boolean ValidateMove([NotNull] ICollection<IDuct> ducts, Boolean throwException, Boolean isStandaloneConductor) {
      if (Log.IsDebugEnabled) {
        Log.DebugFormat("Move the Conductor {0} to the ducts ({1})", FID, StringUtils.Join(",", ducts));
      }

      if (ducts == null) {
        throw new ArgumentNullException("ducts");
      }

      if (ducts.Count == 0) {
        return false;
      }

      // The collection starts empty. It is filled below with the immediate segments of every
      // checked duct.
      LineStringFeatureItemCollection<ISegment> segments = new LineStringFeatureItemCollection<ISegment>(Connection);

      segments.Sort();

      // check segments
      foreach (IDuct duct in ducts) {
        // Standalone ducts receiving a standalone conductor skip all checks, and they add no
        // segments to the chain test.
        if (!isStandaloneConductor || !duct.IsStandaloneDuct()) {
          // This throws regardless of throwException.
          if (!isStandaloneConductor && duct.IsStandaloneDuct()) {
            throw new ConductorMoveException(Properties.Resources.exception_CantMoveConductorToStandalone);
          }

          // A duct with no segment link of its own is still accepted if any of its outer ducts
          // lies in a segment.
          if (duct.GetSegmentDuctsCount() == 0) {
            Boolean hasSegmentByOuterDuct = false;
            foreach (var outerDuct in duct.GetOuterDucts(false)) {
              if (outerDuct.GetSegmentDuctsCount() != 0) {
                hasSegmentByOuterDuct = true;

                break;
              }
            }

            if (!hasSegmentByOuterDuct) {
              if (throwException) {
                Log.ErrorFormat(Properties.Resources.exception_DuctIsNotConnectedToSegment, duct.FID);
                throw new ConductorMoveException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.exception_DuctIsNotConnectedToSegment, duct.FID));
              } else {
                Log.WarnFormat(Properties.Resources.exception_DuctIsNotConnectedToSegment, duct.FID);

                return false;
              }
            }
          }

          if (!duct.TemplateFID.HasValue) {
            if (throwException) {
              Log.ErrorFormat("The Duct ({0}) has no template defined", duct.FID);
              throw new NoTemplateAssociatedException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.exception_TemplateNotDefinedFor01, duct.FeatureClass.Caption, duct.FID));
            } else {
              Log.DebugFormat("The Duct ({0}) has no template defined", duct.FID);
              return false;
            }
          }

          // A duct with no free snap point is still acceptable when this conductor is already one
          // of its immediate conductors. Such a duct also contributes no segments, because of the
          // continue.
          if (duct.GetUnassignedSnappoint(true).Length < 1) {
            if (duct.GetConductors(true).Contains(FID)) {
              continue;
            }

            Log.ErrorFormat("Duct {0} has not enough unassigned snappoints", duct.FID);

            if (throwException) {
              throw new NoUnassignedSnappointsAvailableException(String.Format(CultureInfo.CurrentCulture,
                                                                               Properties.Resources.exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23,
                                                                               duct.FeatureClass.Caption, duct.FID, FeatureClass.Caption, FID));
            } else {
              return false;
            }
          }


          // Only the duct's immediate segments are collected for the continuity check.
          foreach (ISegment segment in duct.GetSegments(true)) {
            segments.Add(segment);
          }
        }
      }

      // Check consistency of segments

      if (segments.Count > 0 && !segments.Consecutive) {
        segments.Sort();

        if (!segments.Consecutive) {
          if (throwException) {
            if (Log.IsErrorEnabled) {
              Log.ErrorFormat("Segments ({0}) are not consecutive to move the conductor to the duct", StringUtils.Join(", ", segments.GetFIDs()));
            }

            throw new SegmentNotConsecutiveException();
          }

          if (Log.IsDebugEnabled) {
            Log.DebugFormat("Segments ({0}) are not consecutive to move the conductor to the duct", StringUtils.Join(", ", segments.GetFIDs()));
          }

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Moves the conductor to the specified segments.
    /// </summary>
    /// <param name="segments">The segments.</param>
    public void MoveTo([NotNull] IList<ISegment> segments) {
      if (segments == null) {
        throw new ArgumentNullException("segments");
      }

      LineStringFeatureItemCollection<ISegment> lineStringCol = new LineStringFeatureItemCollection<ISegment>(Connection, segments);

      MoveTo(lineStringCol);
    }

    /// <summary>
    /// Moves the conductor to the specified segments.
    /// </summary>
    /// <param name="segments">The segments.</param>
    public void MoveTo([NotNull] LineStringFeatureItemCollection<ISegment> segments) {
      if (segments == null) {
        throw new ArgumentNullException("segments");
      }

      if (Log.IsDebugEnabled) {
        Log.DebugFormat("Move the Conductor {0} to the segments ({1})", FID, StringUtils.Join(",", segments.GetFIDs()));
      }

      if (!segments.Consecutive) {
        segments.Sort();
      }

      ValidateMove(segments, true);
      
      //set the geometry to null, so the conductor will be repositioned automatically according to the segment;
      Geometry = null;

      // The old segments must be read before the link rows are deleted. Afterwards, the
      // conductor's former segments could no longer be found for the refresh below.
      LineStringFeatureItemCollection<ISegment> oldSegments = GetSegments();

      // delete conductor with the old positions
      FeatureItemCollection<SegmentConductor> scCol = GetSegmentConductors();
      if (scCol.Count > 0) {
        // All link rows share one feature class, so they are deleted in one call through the class
        // of the first row.
        scCol[0].FeatureClass.DeleteFeatures(scCol.GetFIDs());
      }

      FeatureItemCollection<DuctConductor> oldDuctConductors = GetDuctConductors();
      if (oldDuctConductors.Count > 0) {
        oldDuctConductors[0].FeatureClass.DeleteFeatures(oldDuctConductors.GetFIDs());
      }

      //create new conductors
      foreach (ISegment segment in segments) {
        // ValidateMove guarantees a free position in each segment unless the conductor already
        // holds one. In that case this list may be empty, and indexing it would throw.
        long positionNumber = segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true)[0];
        segment.AddConductor(this, positionNumber);
      }

      //refresh old cross section
      foreach (ISegment segment in oldSegments) {
        // The refresh runs after the new links exist, so a segment that is both old and new shows
        // the final state.
        segment.GetLogicalCrossSection().RefreshCrossSections(true);
      }
    }

    /// <summary>
    /// Checks if the conductor is sthandalone
    /// </summary>
    /// <returns>True if Conductor is standalone</returns>
    public Boolean IsStandaloneConductor() {
      if (GetSegmentConductorsCount() == 0) {
        foreach (IDuct duct in GetDucts(true)) {
          if (!duct.IsStandaloneDuct()) {
            return false;
          }
        }

        return true;

      }

      return false;
    }

    /// <summary>
    /// Moves the conductor to the specified ducts.
    /// </summary>
    /// <param name="ducts">The ducts.</param>
    public void MoveTo([NotNull] ICollection<IDuct> ducts) {
      if (ducts == null) {
        throw new ArgumentNullException("ducts");
      }

      if (Log.IsDebugEnabled) {
        Log.DebugFormat("Move the Conductor {0} to the ducts ({1})", FID, StringUtils.Join(",", ducts));
      }

      // This is computed before any link is removed, because afterwards every conductor would
      // appear standalone.
      Boolean isStandaloneConductor = IsStandaloneConductor();
      ValidateMove(ducts, true, isStandaloneConductor);

      // Geometry is kept only for a standalone conductor moving entirely into standalone ducts. In
      // every other case it is cleared so the route positions it.
      if (!isStandaloneConductor || ducts.FirstOrDefault(x => !x.IsStandaloneDuct()) != null) {
        Geometry = null;
      }

      LineStringFeatureItemCollection<ISegment> oldSegments = GetSegments();

      // delete conductor with the old positions
      FeatureItemCollection<SegmentConductor> scCol = GetSegmentConductors();
      if (scCol.Count > 0) {
        scCol[0].FeatureClass.DeleteFeatures(scCol.GetFIDs());
      }

      FeatureItemCollection<DuctConductor> oldDuctConductors = GetDuctConductors();
      if (oldDuctConductors.Count > 0) {
        oldDuctConductors[0].FeatureClass.DeleteFeatures(oldDuctConductors.GetFIDs());
      }

      //refresh old cross section
      foreach (ISegment segment in oldSegments) {
        segment.GetLogicalCrossSection().RefreshCrossSections(true);
      }

      // Only a LineStringFeatureItemCollection can be sorted. Any other collection is used in the
      // caller's order.
      LineStringFeatureItemCollection<IDuct> newDucts = ducts as LineStringFeatureItemCollection<IDuct>;

      if (newDucts != null) {
        if (!newDucts.Consecutive) {
          newDucts.Sort();
        }
      }

      foreach (IDuct duct in ducts) {
        duct.AddConductor(this, isStandaloneConductor);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified point is on one of the conductor segments. 
    /// This function tests with the tolerance and the converted dimension of the both features.
    /// </summary>
    /// <param name="pointFeatureItem">The point item which should be test.</param>
    /// <param name="includeEndPoints">If true then the test will return false if the point is on the start/end point.
    /// Otherwise it will return true.</param>
    /// <returns>True if the point is on one of the conductor segments.</returns>
    public Boolean IsPointOnLine([NotNull] IPointFeatureItem pointFeatureItem, Boolean includeEndPoints) {
      if (pointFeatureItem == null) {
        throw new ArgumentNullException("pointFeatureItem");
      }

      Double tolerance = Math.Min(Tolerance, pointFeatureItem.Tolerance);
      Int32 minDim = Math.Min(Dimensions, pointFeatureItem.Dimensions);

      Tolerance t = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(tolerance);

      if (!HasGeometry) {
        return false;
      }

      return LineStringFeatureItem.IsPointOnLine(pointFeatureItem.Geometry, Geometry, t, minDim, includeEndPoints);
    }

     /// <summary>
    /// Gets a value indicating whether the specified point is on one of the conductor segments. 
    /// This function tests with the tolerance and the converted dimension of the both features.
    /// </summary>
    /// <param name="point">The point geometry which should be test.</param>
    /// <param name="tolerance">The tolerance</param>
    /// <param name="dimensions">The dimensions (1 or 2) of the geometry.</param>
    /// <param name="includeEndPoints">If true then the test will return true if the point is on the start/end point.
    /// Otherwise it will return false.</param>
    /// <returns>True if the point is on the conductor segments.</returns>
    public Boolean IsPointOnLine([NotNull] Autodesk.Map.IM.Graphic.Point point, [NotNull] Tolerance tolerance, double dimensions, bool includeEndPoints) {
      // A conductor without geometry never contains the point.
      if (Geometry == null) {
        return false;
      }

      return LineStringFeatureItem.IsPointOnLine(point, Geometry, tolerance, dimensions, includeEndPoints);
    }
    
    /// <summary>
    /// Gets a collection that contains all of the parent segments.
    /// </summary>
    [NotNull]
    public ICollection<ISegment> ParentSegments {
      get {
        HashSet ret = new HashSet();

        FeatureItemCollection<DuctConductor> ductConductorCol = GetDuctConductors();
        foreach (DuctConductor dc in ductConductorCol) {
          // Link rows with an empty FID and ducts that cannot be loaded are skipped instead of
          // failing.
          if (!dc.DuctFID.HasValue) {
            continue;
          }

          IDuct duct = Duct.Get(Connection, dc.DuctFID.Value);

          if (duct == null) {
            continue;
          }

          FeatureItemCollection<SegmentDuct> sdCol = duct.GetSegmentDucts();

          foreach (SegmentDuct sd in sdCol) {
            if (!sd.SegmentFID.HasValue) {
              continue;
            }

            ISegment segment = Segment.Get(Connection, sd.SegmentFID.Value);

            // Duplicate detection uses the Contains check of the module HashSet on the loaded
            // segment objects.
            if (ret.Contains(segment)) {
              continue;
            }

            ret.Add(segment);
          }
        }

        FeatureItemCollection<SegmentConductor> segmentConductorCol = GetSegmentConductors();
        foreach (SegmentConductor sc in segmentConductorCol) {
          if (!sc.SegmentFID.HasValue) {
            continue;
          }

          ISegment segment = Segment.Get(Connection, sc.SegmentFID.Value);
          if (ret.Contains(segment)) {
            continue;
          }

          ret.Add(segment);
        }

        // The result is copied into a List, so callers get a plain collection they can change
        // without affecting anything here.
        ICollection<ISegment> returnColl = new List<ISegment>();
        foreach (ISegment seg in ret) {
          returnColl.Add(seg);
        }

        return returnColl;
      }
    }

    /// <summary>
    /// Gets the child poles of this base cable
    /// </summary>
    [NotNull]
    public FeatureItemCollection<PoleConductor> GetPoleConductors() {
      // The pole link class is optional in the data model. When it is absent, the result is an
      // empty collection instead of an error.
      if (!this.Connection.FeatureClasses.Contains(PoleConductor.FEATURE_CLASS_NAME)) {
        return new FeatureItemCollection<PoleConductor>(Connection, 0);
      }

      FeatureItemCollection<PoleConductor> ret = FeatureItem.Get<PoleConductor, PoleConductor, FeatureItemCollection<PoleConductor>>(Connection, PoleConductor.FEATURE_CLASS_NAME, PoleConductor.ATTRIBUTE_FID_CONDUCTOR, FID);
      // Expiration watching is turned off for the returned collection.
      ret.WatchExpiration = false;

      return ret;
    }

    /// <summary>
    /// Gets the child tower of this conductor
    /// </summary>
    [NotNull]
    public FeatureItemCollection<TowerConductor> GetTowerConductors() {
      // The tower link class is optional, like the pole link class.
      if (!this.Connection.FeatureClasses.Contains(TowerConductor.FEATURE_CLASS_NAME)) {
        return new FeatureItemCollection<TowerConductor>(Connection, 0);
      }

      FeatureItemCollection<TowerConductor> ret = FeatureItem.Get<TowerConductor, TowerConductor, FeatureItemCollection<TowerConductor>>(Connection, TowerConductor.FEATURE_CLASS_NAME, TowerConductor.ATTRIBUTE_FID_CONDUCTOR, FID);
      ret.WatchExpiration = false;

      return ret;
    }

    #endregion

    #region Overrides of UtilityFeature
    /// <summary>
    /// Gets or sets the line string.
    /// </summary>
    [CanBeNull]
    public new LineString Geometry {
      get {
        return (LineString)base.Geometry;
      }
      set {
        base.Geometry = value;
      }
    }
    #endregion
    #endregion

    #region Protected members

    /// <summary>
    /// Gets a value indicating whether specified table is a valid feature class.
    /// </summary>
    /// <remarks>
    /// This method is called by the constructor to ensure the object is always valid. If this method returns false then
    /// <see cref="Feature"/> is set to null.
    /// </remarks>
    /// <param name="featureClass">The table that should be validated.</param>
    /// <returns>True if the table is a valid feature class otherwise False.</returns>
    protected override Boolean IsValidFeatureClass([CanBeNull] FeatureClass featureClass) {
      if (featureClass == null) {
        Log.Debug("argument is null");
        return false;
      }

      if (Log.IsDebugEnabled) {
        Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
      }

      return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase)
        || String.Equals(UTILITY_GEOM_FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Gets a value indicating whether specified feature is valid.
    /// </summary>
    /// <param name="feature">The feature that should be checked.</param>
    /// <returns>True if the feature is valid otherwise False.</returns>
    public static Boolean IsValidFeature([CanBeNull] Feature feature) {
      if (feature == null) {
        Log.Debug("argument is null");
        return false;
      }

      if (Log.IsDebugEnabled) {
        Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      }

      return String.Equals(FEATURE_CLASS_NAME,
                           feature.FeatureClass.Name,
                           StringComparison.InvariantCultureIgnoreCase) ||
             String.Equals(UTILITY_GEOM_FEATURE_CLASS_NAME,
                           feature.FeatureClass.Name,
                           StringComparison.InvariantCultureIgnoreCase);
    }
    #endregion

    #region Private members
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Conductor));

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Conductor"/> class.
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <param name="topology">The topology.</param>
    public Conductor([NotNull] Feature feature, [NotNull] Topology topology)
      : this(feature, (LogicalTopology)topology) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Conductor"/> class.
    /// </summary>
    /// <param name="feature">The feature.</param>
    /// <param name="topology">The topology.</param>
    public Conductor([NotNull] Feature feature, [NotNull] LogicalTopology topology)
      : base(feature, topology) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Conductor"/> class.
    /// </summary>
    /// <remarks>Constructor.</remarks>
    /// <param name="utilityFeature">The utility feature.</param>
    protected Conductor([NotNull] UtilityFeature utilityFeature)
      : base(utilityFeature) {
    }
    #endregion
    #endregion

    #region Validations

    /// <summary>
    /// validates attribute feature of the attribute feature class of UTIL_CONDUCTOR
    /// </summary>
    /// <param name="attributeFeatureClass">The current attribute feature class instance</param>
    /// <returns>true if feature class is part of the UTIL_CONDUCTOR or attribute feature is not instance of UTIL_CONDUCTOR</returns>
    [UsedImplicitly]
    private static Boolean? ValidateAttributeFeatureClass([NotNull] FeatureClass attributeFeatureClass) {
      return String.Equals(FEATURE_CLASS_NAME, attributeFeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// validates geometry feature of the attribute feature class of UTIL_CONDUCTOR
    /// </summary>
    /// <param name="geometryFeatureClass">The current attribute feature class instance</param>
    /// <returns>true if feature class is part of the UTIL_CONDUCTOR or geometry feature is not instance of UTIL_CONDUCTOR</returns>
    [UsedImplicitly]
    private static Boolean? ValidateGeometryFeatureClass([NotNull] FeatureClass geometryFeatureClass) {
      return null;
    }

    /// <summary>
    /// validates attribute feature of the attribute feature class of UTIL_CONDUCTOR
    /// </summary>
    /// <param name="attributeFeature">The current attribute feature instance</param>
    /// <returns>true if attribute feature is part of the UTIL_CONDUCTOR or attribute feature is not instance of UTIL_CONDUCTOR</returns>
    [UsedImplicitly]
    private static Boolean? ValidateAttributeFeature([NotNull] Feature attributeFeature) {
      return null;
    }

    /// <summary>
    /// validates geometry feature of the attribute feature class of UTIL_CONDUCTOR
    /// </summary>
    /// <param name="geometryFeature">The current attribute feature instance</param>
    /// <returns>true if geometry feature is part of the UTIL_CONDUCTOR or geometry feature is not instance of UTIL_CONDUCTOR</returns>
    [UsedImplicitly]
    private static Boolean? ValidateGeometryFeature([NotNull] Feature geometryFeature) {
      return null;
    }
    #endregion

    #region properties and methods from attribute list
    /// <summary>
    /// Gets or sets the ID_ACCURACY column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_ACCURACY")]
    public Int64? AccuracyID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);


        // A database NULL is returned as null. All other values are read as Int64.
        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
        // Assigning null writes a database NULL. The same pattern applies to every nullable
        // property below.
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ACTIVE_RESISTANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ACTIVE_RESISTANCE")]
    public Double? ActiveResistance {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ACTIVE_RESISTANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ACTIVE_RESISTANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ATTENUATION column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ATTENUATION")]
    public Double? Attenuation {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ATTENUATION);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ATTENUATION);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the CADASTRAL_INFO column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "CADASTRAL_INFO")]
    [CanBeNull]
    public String CadastralInfo {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);

        // A null string is written as it is, which clears the column.
        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the CHARACTERISTIC column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "CHARACTERISTIC")]
    [CanBeNull]
    public String Characteristic {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the ID_CONDUCTOR_TYPE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_CONDUCTOR_TYPE")]
    public Int64? ConductorTypeID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_CONDUCTOR_TYPE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_CONDUCTOR_TYPE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_CONTACT_CONCESSIONAIRE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_CONTACT_CONCESSIONAIRE")]
    public Int64? ContactConcessionaireFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_CONTACT_INSTALLER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_CONTACT_INSTALLER")]
    public Int64? ContactInstallerFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_CONTACT_MAINTENANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_CONTACT_MAINTENANCE")]
    public Int64? ContactMaintenanceFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_CONTACT_OPERATOR column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_CONTACT_OPERATOR")]
    public Int64? ContactOperatorFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_CONTACT_OWNER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_CONTACT_OWNER")]
    public Int64? ContactOwnerFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the COOLING_SYSTEM column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "COOLING_SYSTEM")]
    [CanBeNull]
    public String CoolingSystem {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_COOLING_SYSTEM);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_COOLING_SYSTEM);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the ID_CURRENT column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_CURRENT")]
    public Int64? CurrentID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_CURRENT);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_CURRENT);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the DEVICE_NUMBER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "DEVICE_NUMBER")]
    public Int64? DeviceNumber {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DEVICE_NUMBER);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DEVICE_NUMBER);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the DIMENSION_1 column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "DIMENSION_1")]
    public Double? Dimension1 {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the DIMENSION_2 column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "DIMENSION_2")]
    public Double? Dimension2 {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the DISPLAY_COLOR column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "DISPLAY_COLOR")]
    [CanBeNull]
    public String DisplayColor {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DISPLAY_COLOR);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DISPLAY_COLOR);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the ID_DISPOSITION_STATE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_DISPOSITION_STATE")]
    public Int64? DispositionStateID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the IMPEDANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "IMPEDANCE")]
    public Double? Impedance {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IMPEDANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IMPEDANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the INSULATION_RESISTANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "INSULATION_RESISTANCE")]
    public Double? InsulationResistance {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INSULATION_RESISTANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INSULATION_RESISTANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the LOCATION column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "LOCATION")]
    [CanBeNull]
    public String Location {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LOCATION);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LOCATION);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the FID_LOCATION column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_LOCATION")]
    public Int64? LocationFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the LOOP_IMPEDANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "LOOP_IMPEDANCE")]
    public Double? LoopImpedance {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LOOP_IMPEDANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LOOP_IMPEDANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_MANUFACTURER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_MANUFACTURER")]
    public Int64? ManufacturerFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_MATERIAL column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_MATERIAL")]
    public Int64? MaterialID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the MEASURED_LENGTH column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "MEASURED_LENGTH")]
    public Double? MeasuredLength {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the MODEL_GROUP column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "MODEL_GROUP")]
    [CanBeNull]
    public String ModelGroup {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the NAME_NUMBER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "NAME_NUMBER")]
    [CanBeNull]
    public String NameNumber {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the NARRATIVE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "NARRATIVE")]
    [CanBeNull]
    public String Narrative {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the ID_NOMINAL_VOLTAGE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_NOMINAL_VOLTAGE")]
    public Int64? NominalVoltageID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_NOMINAL_VOLTAGE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_NOMINAL_VOLTAGE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_PHASE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_PHASE")]
    public Int64? PhaseID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_PHASE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_PHASE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_SECTION column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_SECTION")]
    public Int64? SectionID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SECTION);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SECTION);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the SERIAL_NUMBER column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "SERIAL_NUMBER")]
    [CanBeNull]
    public String SerialNumber {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the SERVICE_LENGTH column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "SERVICE_LENGTH")]
    public Double? ServiceLength {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SERVICE_LENGTH);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SERVICE_LENGTH);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_SHORT_CIRCUIT_VOLTAGE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_SHORT_CIRCUIT_VOLTAGE")]
    public Int64? ShortCircuitVoltageID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SHORT_CIRCUIT_VOLTAGE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SHORT_CIRCUIT_VOLTAGE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_SNAPPOINT_TYPE_LOCATED column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_SNAPPOINT_TYPE_LOCATED")]
    public Int64? SnappointTypeLocatedID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_SNAPPOINT_TYPE_NOT_LOCATED column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_SNAPPOINT_TYPE_NOT_LOCATED")]
    public Int64? SnappointTypeNotLocatedID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the ID_STATE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_STATE")]
    public Int64? StateID {
      // Follows the same read and write pattern as the other Int64 columns.
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_STATE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_STATE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the FID_STRUCTURE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "FID_STRUCTURE")]
    public Int64? StructureFID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_STRUCTURE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_STRUCTURE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the USER_FLAG column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "USER_FLAG")]
    [CanBeNull]
    public String UserFlag {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueString;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

        attr.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the ID_VOLTAGE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "ID_VOLTAGE")]
    public Int64? VoltageID {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_VOLTAGE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueLong;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_VOLTAGE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets the WIND_RESISTANCE column within Autodesk.Map.IM.Modules.Electric.Common.Conductor
    /// </summary>
    [AttributeValidationRule("EL_CONDUCTOR", "WIND_RESISTANCE")]
    public Double? WindResistance {
      get {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WIND_RESISTANCE);


        if (attr.IsDBNull) {
          return null;
        }

        return attr.ValueDouble;
      }
      set {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WIND_RESISTANCE);
        if (value.HasValue) {
          attr.Value = value.Value;
        } else {
          attr.Value = null;
        }
      }
    }

    #endregion

    #region Relations

    /// <summary>
    /// Gets the related duct conductors.
    /// </summary>
    /// <returns>A collection of items. This may be empty but may not be null.</returns>
    [NotNull]
    public FeatureItemCollection<DuctConductor> GetDuctConductors() {
      FeatureItemCollection<DuctConductor> ret = FeatureItem.Get<DuctConductor, DuctConductor, FeatureItemCollection<DuctConductor>>(Connection, DuctConductor.FEATURE_CLASS_NAME, DuctConductor.ATTRIBUTE_FID_CONDUCTOR, FID);
      return ret;
    }

    /// <summary>
    /// Get the count of the related duct conductors
    /// </summary>
    /// <returns>The count</returns>
    public Int64 GetDuctConductorsCount() {
      DBTable table = new DBTable(Connection, DuctConductor.FEATURE_CLASS_NAME);

      // Counts the link rows directly in the table, without loading any features.
      return table.GetRowCount(DuctConductor.ATTRIBUTE_FID_CONDUCTOR, new long[] { FID });
    }

    /// <summary>
    /// Gets the related fibers.
    /// </summary>
    /// <returns>A collection of items. This may be empty but may not be null.</returns>
    [NotNull]
    public FeatureItemCollection<IFiber> GetFibers() {
      FeatureItemCollection<IFiber> ret = FeatureItem.Get<IFiber, Fiber, FeatureItemCollection<IFiber>>(Connection, Fiber.FEATURE_CLASS_NAME, Fiber.ATTRIBUTE_FID_CONDUCTOR, FID);
      return ret;
    }

    /// <summary>
    /// Get the count of the related fibers
    /// </summary>
    /// <returns>The count</returns>
    public Int64 GetFibersCount() {
      FeatureClass fiberFeatureClass = Connection.FeatureClasses.Get(Fiber.FEATURE_CLASS_NAME);
      // The filter quotes the column name and inlines the numeric FID.
      return fiberFeatureClass.GetFeatureCount(String.Format("\"{0}\" = {1}", Fiber.ATTRIBUTE_FID_CONDUCTOR, FID));
    }

    /// <summary>
    /// Gets the related segment conductors.
    /// </summary>
    /// <returns>A collection of items. This may be empty but may not be null.</returns>
    [NotNull]
    public FeatureItemCollection<SegmentConductor> GetSegmentConductors() {
      FeatureItemCollection<SegmentConductor> ret = FeatureItem.Get<SegmentConductor, SegmentConductor, FeatureItemCollection<SegmentConductor>>(Connection, SegmentConductor.FEATURE_CLASS_NAME, SegmentConductor.ATTRIBUTE_FID_CONDUCTOR, FID);
      return ret;
    }

    /// <summary>
    /// Get the count of the related segment conductors
    /// </summary>
    /// <returns>The count</returns>
    public Int64 GetSegmentConductorsCount() {
      FeatureClass segmentConductorFeatureClass = Connection.FeatureClasses.Get(SegmentConductor.FEATURE_CLASS_NAME);
      // Counts without loading features. IsStandaloneConductor relies on this count being zero.
      return segmentConductorFeatureClass.GetFeatureCount(String.Format("\"{0}\" = {1}", SegmentConductor.ATTRIBUTE_FID_CONDUCTOR, FID));
    }

    #endregion
  }
}
