/*
 * Wraps one feature of the EL_SEGMENT_BORDER feature class and exposes its segment link and user
 * flag as typed properties over the feature's attribute list, with database nulls mapped to C#
 * null. Static factories create a new feature or load existing ones by FID through a TBConnection.
 * GetSegment follows the stored segment FID back to a segment on the same connection. Class-name
 * checks are case-insensitive.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class SegmentBorder : GeometryFeatureItem
  {
    public const string FEATURE_CLASS_NAME = "EL_SEGMENT_BORDER";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    public SegmentBorder([NotNull] Feature feature)
      : base(feature)
    {
    }

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SEGMENT)]
    public long? SegmentFID
    {
      get
      {
        // A database null is returned as null, so an unset link can be told apart from an FID of
        // 0.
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
        // A null value clears the attribute instead of writing a default number.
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

    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    [CanBeNull]
    public string UserFlag
    {
      get
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        if(attr.IsDBNull)
        {
          return null;
        }
        return attr.ValueString;
      }
      set
      {
        Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
        // The string is written as given, so null clears the attribute.
        attr.Value = value;
      }
    }

    [CanBeNull]
    public ISegment GetSegment()
    {
      // Without a stored FID there is nothing to resolve; otherwise Segment.Get loads the segment
      // over this feature's own connection.
      if(!SegmentFID.HasValue)
      {
        return null;
      }
      return Segment.Get(Connection, SegmentFID.Value);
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
      // The comparison ignores case, so a class reported as "el_segment_border" is accepted.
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
      // This is the same case-insensitive rule applied to a Feature; it reads feature.FeatureClass
      // without a null check.
      return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    [NotNull]
    public static SegmentBorder CreateNew([CanBeNull] TBConnection connection)
    {
      if(connection == null)
      {
        // A null connection throws instead of returning null.
        throw new ArgumentNullException("connection");
      }
      FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      // The new feature is wrapped with empty attributes, which callers then fill through the
      // properties.
      Feature ftr = fc.CreateFeature();
      return new SegmentBorder(ftr);
    }

    [NotNull]
    public static SegmentBorder Get([NotNull] TBConnection connection, long fid)
    {
      var featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
      var feature = featureClass.GetFeature(fid);
      if(feature == null)
      {
        // An unknown FID throws FeatureNotFoundException, whereas SegmentConductor.Get returns
        // null in the same case.
        throw new FeatureNotFoundException(fid);
      }
      return new SegmentBorder(feature);
    }

    [NotNull]
    public static FeatureItemCollection<SegmentBorder> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
    {
      // The shared base lookup loads all requested FIDs from this class into one typed collection.
      return Get<SegmentBorder, SegmentBorder, FeatureItemCollection<SegmentBorder>>(connection, FEATURE_CLASS_NAME, fids);
    }

    /// <summary>
    /// The static and instance validation methods share this logger.
    /// </summary>
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(SegmentBorder));
  }
}
