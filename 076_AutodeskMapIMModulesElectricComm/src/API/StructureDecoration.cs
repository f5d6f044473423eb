/*
 * Wraps features of the EL_STRUCTURE_DECO feature class as typed items and links each one to a
 * structural node through its FID_FEATURE attribute. The nullable properties read and write the
 * feature's attributes directly, with each DB null mapped to null. The static Get overloads and
 * CreateNew build items from a feature, an FID, an FID array or a new feature, and IsValidFeature
 * rejects features of any other class. GetInternalStructureDecorations reads the shared all-users
 * structure-internal settings to find the internal cells. It then keeps only closed five-point
 * decorations whose start point lies on the origin of the cell they reference.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  /// <summary>
  /// A structure decoration feature
  /// represents a decoration that is internal to a structure
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class StructureDecoration : GeometryFeatureItem
  {
    public const string FEATURE_CLASS_NAME = "EL_STRUCTURE_DECO";
    /// <summary>
    /// Null until the FeatureItemFetcher property is first read, which fills it. It is then reused
    /// for the rest of this item's life.
    /// </summary>
    private IFeatureItemFetcher featureItemFetcher;
    public const string ATTRIBUTE_AREA = "AREA";
    public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
    public const string ATTRIBUTE_LENGTH = "LENGTH";
    public const string ATTRIBUTE_ORIENTATION = "ORIENTATION";
    public const string ATTRIBUTE_QUALITY = "QUALITY";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    /// <summary>
    /// Passing true to Obsolete turns any compiled use into an error. The accessors also throw, so
    /// late-bound callers fail too.
    /// </summary>
    [Obsolete("Use StructureFID and validate the geometry with hor/ver of the related structure", true)]
    public long? ExternalStructureFID
    {
      get { throw new NotSupportedException("Use StructureFID and validate the geometry with hor/ver of the related structure"); }
      set { throw new NotSupportedException("Use StructureFID and validate the geometry with hor/ver of the related structure"); }
    }

    [NotNull]
    public static FeatureItemCollection<StructureDecoration> GetInternalStructureDecorations(
      [NotNull] TBConnection connection)
    {
      if (null == (object)connection)
      {
        throw new ArgumentNullException("connection");
      }
      FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      StructureInternalSettings settings = StructureInternalSettings.GetInstance(connection, Settings.Dependency.AllUsers);
      // The cells are laid out from this base point using the configured cell width, so both
      // values must come from the same settings instance.
      Autodesk.Map.IM.Graphic.Point basePoint = new Autodesk.Map.IM.Graphic.Point(settings.BaseInternalsHor, settings.BaseInternalsVer);
      // Find all Structural-Nodes the decoration can relate to.
      var candidates = StructuralNode.InternalCell.GetAllInternalCells(connection, basePoint, settings.CellWidth);
      // Keys each cell by its FID so each decoration's StructureFID can be matched in one lookup.
      // ToDictionary throws if two cells share an FID.
      var cellByFID = candidates.ToDictionary(c => c.FID);
      var boundingCube = new BoundingCube();
      // Grows the cube to take in every cell origin at height 0. This limits the geometry query to
      // the area the cells span.
      cellByFID.Values.ForEach(c => boundingCube.UpdateBounds(c.Hor, c.Ver, 0.0));
      // Either, a geometry query on all decorations is quicker or getting all decorations with the correct FID_FEATURE...
      var condition =
        new QField(ATTRIBUTE_FID_FEATURE).IsNotNull &
        Condition.AnyInteract(new QField("GEOM"), boundingCube);
      // FID_FEATURE is required to be non-null in the query, so StructureFID.Value below cannot
      // throw for the rows returned.
      var items =
        from f in featureClass.GetFeatures(true, condition)
        where f.Geometry is LineString lineString && lineString.Count == 5 && lineString.StartPoint.Tolerance2DEquals(lineString.EndPoint, f.FeatureClass.Tolerance)
        select Get(f)
        into sd
        where cellByFID.TryGetValue(sd.StructureFID.Value, out var c) &&
              ((LineString)sd.Geometry).StartPoint.Tolerance2DEquals(new Autodesk.Map.IM.Graphic.Point(c.Hor, c.Ver), sd.Tolerance)
        select sd;
      var collection = new FeatureItemCollection<StructureDecoration>(connection, items);
      return collection;
    }

    [CanBeNull]
    public static StructureDecoration Get([CanBeNull] Feature feature)
    {
      if ((object)feature == null)
      {
        return null;
      }
      // Returns null for features of another class instead of wrapping them, while the public
      // constructor does no such check itself.
      return !IsValidFeature(feature) ? null : new StructureDecoration(feature);
    }

    public StructureDecoration([NotNull] Feature feature) : base(feature)
    {
    }

    [NotNull]
    public IFeatureItemFetcher FeatureItemFetcher =>
      featureItemFetcher ??= Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
    public double? Area
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
        // A DB null reads as null rather than as 0, and the setter stores null when given null.
        return attribute.IsDBNull ? null : attribute.ValueDouble;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA);
        attribute.Value = value ?? null;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
    public long? StructureFID
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
        // Holds the FID of the structural node that this decoration belongs to. GetCrossSection
        // and GetInternalStructureDecorations both resolve the node from it.
        return attribute.IsDBNull ? null : attribute.ValueLong;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
        attribute.Value = value ?? null;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LENGTH)]
    public double? Length
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
        return attribute.IsDBNull ? null : (double?)attribute.ValueDouble;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LENGTH);
        attribute.Value = value ?? null;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ORIENTATION)]
    public double Orientation
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORIENTATION);
        // Orientation expects to contain a value.
        return attribute.ValueDouble;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ORIENTATION);
        attribute.Value = value;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUALITY)]
    public long? Quality
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
        return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
        attribute.Value = value ?? null;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    [CanBeNull]
    public string UserFlag
    {
      get
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        return attribute.IsDBNull ? null : attribute.ValueString;
      }
      set
      {
        Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        attribute.Value = value;
      }
    }

    [CanBeNull]
    public StructuralNode GetCrossSection()
    {
      var fid = StructureFID;
      // Returns null without a lookup when FID_FEATURE is empty. Otherwise it may still return
      // null if StructuralNode.Get finds no node.
      return fid.HasValue ? StructuralNode.Get(Connection, fid.Value) : null;
    }

    protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
    {
      if (null == (object)featureClass)
      {
        Log.Debug((object)"argument is null");
        return false;
      }
      if (Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate FeatureClass {0}", (object)featureClass.Name);
      }
      // The comparison ignores case, so a class named el_structure_deco also passes.
      return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool IsValidFeature([CanBeNull] Feature feature)
    {
      if (null == (object)feature)
      {
        Log.Debug((object)"argument is null");
        return false;
      }
      if (Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate feature {0} fc: {1}", (object)feature.FID, (object)feature.FeatureClass);
      }
      // Applies the same case-insensitive class-name test as IsValidFeatureClass. Get(Feature)
      // relies on it to decide between wrapping and returning null.
      return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name,
        StringComparison.InvariantCultureIgnoreCase);
    }

    [NotNull]
    public static StructureDecoration CreateNew([NotNull] TBConnection connection)
    {
      if (null == (object)connection)
      {
        throw new ArgumentNullException("connection");
      }
      FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      // The feature is only created here. All attributes, including Orientation, which its getter
      // expects to hold a value, are left for the caller to set.
      Feature feature = featureClass.CreateFeature();
      return new StructureDecoration(feature);
    }

    [CanBeNull]
    public static StructureDecoration Get([NotNull] TBConnection connection, long fid)
    {
      if (null == (object)connection)
      {
        throw new ArgumentNullException("connection");
      }
      FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      Feature feature = featureClass.GetFeature(fid);
      // Returns null when no feature has this FID, instead of throwing.
      return null == (object)feature ? null : new StructureDecoration(feature);
    }

    [NotNull]
    public static FeatureItemCollection<StructureDecoration> Get(
      [NotNull] TBConnection connection, [NotNull] long[] fids)
    {
      // Delegates to the generic FeatureItem loader, which is restricted to this feature class.
      return FeatureItem.Get<StructureDecoration, FeatureItemCollection<StructureDecoration>>(connection,
        FEATURE_CLASS_NAME, fids);
    }

    /// <summary>
    /// One static logger shared by the two validation methods. They format debug output only when
    /// debug logging is enabled.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(StructureDecoration));
  }
}
