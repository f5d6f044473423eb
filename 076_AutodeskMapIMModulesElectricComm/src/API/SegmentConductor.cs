/*
 * Wraps one EL_SEGMENT_CONDUCTOR feature, the record that ties a conductor to a segment with
 * horizontal and vertical offsets and a position number. Nullable typed properties read and write
 * the feature's attributes, and IsValid checks that the required ones are set. The linked
 * conductor and segment are resolved through a FeatureItemFetcher that is created on first use.
 * Cross-section conductors are found in EL_CS_CONDUCTOR through their FID_SEGMENT_CONDUCTOR value.
 * Static factories create, wrap or load features, and the Feature-based Get returns null for a
 * feature of another class.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Common.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class SegmentConductor : FeatureItem
  {
    public const string FEATURE_CLASS_NAME = "EL_SEGMENT_CONDUCTOR";
    /// <summary>
    /// This fetcher is cached here and filled on first access through the FeatureItemFetcher
    /// property.
    /// </summary>
    private IFeatureItemFetcher featureItemFetcher;

    public const string ATTRIBUTE_FID_CONDUCTOR = "FID_CONDUCTOR";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_OFFSET_HOR = "OFFSET_HOR";
    public const string ATTRIBUTE_OFFSET_VER = "OFFSET_VER";
    public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";
    public const string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";

    /// <summary>
    /// offsetX goes to the horizontal offset and offsetY to the vertical one.
    /// </summary>
    public void SetOffset(double offsetX, double offsetY)
    {
      OffsetHor = offsetX;
      OffsetVer = offsetY;
    }

    /// <summary>
    /// A missing offset reads as 0, so here an unset offset cannot be told apart from 0. For
    /// example, with OffsetHor null and OffsetVer 2.5 the result is (0, 2.5).
    /// </summary>
    public void GetOffset(out double offsetX, out double offsetY)
    {
      if(OffsetHor != null)
      {
        offsetX = OffsetHor.Value;
      }
      else
      {
        offsetX = 0;
      }
      if(OffsetVer != null)
      {
        offsetY = OffsetVer.Value;
      }
      else
      {
        offsetY = 0;
      }
    }

    public static SegmentConductor Get(Feature feature)
    {
      // A null feature or one from another class gives null instead of an exception.
      if(IsValidFeature(feature))
      {
        return new SegmentConductor(feature);
      }
      return null;
    }

    /// <summary>
    /// The checks run in this order: segment FID, then conductor FID, then position number. The
    /// first missing value fills errorMsg and returns false, and success leaves the message empty.
    /// Offsets are not required.
    /// </summary>
    public bool IsValid(out string errorMsg)
    {
      errorMsg = String.Empty;

      if(SegmentFID == null)
      {
        // The message is formatted with the class caption, this FID and the name of the missing
        // attribute.
        errorMsg = String.Format(Properties.Resources.exception_InvalidFeature01Attr2CantBeNull, FeatureClass.Caption, FID, ATTRIBUTE_FID_SEGMENT);
        return false;
      }

      if(ConductorFID == null)
      {
        errorMsg = String.Format(Properties.Resources.exception_InvalidFeature01Attr2CantBeNull, FeatureClass.Caption, FID, ATTRIBUTE_FID_CONDUCTOR);
        return false;
      }

      if(PositionNumber == null)
      {
        errorMsg = String.Format(Properties.Resources.exception_PositionNumberIsNull01, FeatureClass.Caption, FID);
        return false;
      }

      return true;
    }

    public SegmentConductor([NotNull] Feature feature)
      : base(feature)
    {
    }

    [NotNull]
    public IFeatureItemFetcher FeatureItemFetcher
    {
      get
      {
        // The fetcher is created once per wrapper with this connection and the
        // "ElectricFeatureFetcher" name, and is then reused for every later lookup.
        if(featureItemFetcher == null)
        {
          featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
        }
        return featureItemFetcher;
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONDUCTOR)]
    public long? ConductorFID
    {
      get
      {
        // A database null is returned as null rather than 0.
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
        // A null value clears the attribute.
        if(value.HasValue)
        {
          attr.Value = value.Value;
        }
        else
        {
          attr.Value = null;
        }
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OFFSET_HOR)]
    public double? OffsetHor
    {
      get
      {
        // The offset is read as a double and is null while unset.
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueDouble;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
        if(value.HasValue)
        {
          attr.Value = value.Value;
        }
        else
        {
          attr.Value = null;
        }
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OFFSET_VER)]
    public double? OffsetVer
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueDouble;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
        if(value.HasValue)
        {
          attr.Value = value.Value;
        }
        else
        {
          attr.Value = null;
        }
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITION_NUMBER)]
    public long? PositionNumber
    {
      get
      {
        // The position number is null while unset, which IsValid reports as an error.
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
        if(value.HasValue)
        {
          attr.Value = value.Value;
        }
        else
        {
          attr.Value = null;
        }
      }
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SEGMENT)]
    public long? SegmentFID
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueLong;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
        if(value.HasValue)
        {
          attr.Value = value.Value;
        }
        else
        {
          attr.Value = null;
        }
      }
    }

    [CanBeNull]
    public IConductor GetConductor()
    {
      // Without a conductor FID the fetcher is not created or called.
      if(ConductorFID == null)
      {
        return null;
      }
      // The conductor is loaded through the shared fetcher and typed as IConductor.
      return FeatureItemFetcher.GetFeatureItem<IConductor>(ConductorFID.Value);
    }

    [CanBeNull]
    public ISegment GetSegment()
    {
      if(SegmentFID == null)
      {
        return null;
      }
      // The segment is loaded through the same fetcher and typed as ISegment.
      return FeatureItemFetcher.GetFeatureItem<ISegment>(SegmentFID.Value);
    }

    [NotNull]
    public FeatureItemCollection<CrossSectionConductor> GetCrossSectionConductors()
    {
      // Returns every EL_CS_CONDUCTOR feature whose FID_SEGMENT_CONDUCTOR equals this feature's
      // FID.
      FeatureItemCollection<CrossSectionConductor> collection = Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>(Connection, "EL_CS_CONDUCTOR",
        "FID_SEGMENT_CONDUCTOR", FID);
      return collection;
    }

    public long GetCrossSectionConductorsCount()
    {
      FeatureClass fcCSConductor = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
      // Counts the same set without loading any features, using a quoted-column filter. For
      // example, FID 42 gives the filter "FID_SEGMENT_CONDUCTOR" = 42.
      return fcCSConductor.GetFeatureCount(String.Format("\"{0}\" = {1}", "FID_SEGMENT_CONDUCTOR", FID));
    }

    protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
    {
      if(featureClass == null)
      {
        Log.Debug("argument is null");
        return false;
      }
      if(Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
      }
      // The comparison ignores case.
      return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool IsValidFeature([CanBeNull] Feature feature)
    {
      if(feature == null)
      {
        Log.Debug("argument is null");
        return false;
      }
      if(Log.IsDebugEnabled)
      {
        Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
      }
      // Get(Feature) uses this static check before wrapping a feature, and it reads
      // feature.FeatureClass without a null check.
      return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    [NotNull]
    public static SegmentConductor CreateNew([NotNull] TBConnection connection)
    {
      if(connection == null)
      {
        // A null connection throws even though a missing feature only yields null.
        throw new ArgumentNullException("connection");
      }
      FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      Feature ftr = fc.CreateFeature();
      return new SegmentConductor(ftr);
    }

    [CanBeNull]
    public static SegmentConductor Get([NotNull] TBConnection connection, long fid)
    {
      if(connection == null)
      {
        throw new ArgumentNullException("connection");
      }
      FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      Feature ftr = fc.GetFeature(fid);

      if(ftr == null)
      {
        // A missing FID gives null here, whereas SegmentBorder.Get throws.
        return null;
      }

      return new SegmentConductor(ftr);
    }

    [NotNull]
    public static FeatureItemCollection<SegmentConductor> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
    {
      // The shared base lookup loads all requested FIDs from this class into one collection.
      return Get<SegmentConductor, FeatureItemCollection<SegmentConductor>>(connection, FEATURE_CLASS_NAME, fids);
    }

    /// <summary>
    /// The static and instance validation methods share this logger.
    /// </summary>
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(SegmentConductor));
  }
}
