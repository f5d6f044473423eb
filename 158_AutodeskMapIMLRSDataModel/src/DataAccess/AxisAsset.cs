/*
 * Wraps one row of an LRS axis-asset table, which ties an asset feature (by FID and feature class
 * id) to an axis feature (by FID) with start and end measures, directions, a side offset and
 * behavior settings. Every property reads or writes a named attribute on the wrapped Feature, and
 * several getters fall back to the LRS definition whose AxisAssetTableName matches this feature
 * class name. The static TryGet, Get and CreateNew methods build wrappers only after
 * IsValidFeature has confirmed the feature belongs to an axis-asset table. ValidateFeatures checks
 * a batch of raw features for missing or dangling references and can fill in a missing asset
 * feature class id. The measure and offset getters cache a DoubleWithTolerance per instance,
 * rebuilding it when the stored number changes but keeping the tolerance from the first build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Validation;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    /// <summary>
    /// Equality compares FID only, so two wrappers built over the same stored feature compare equal
    /// even when their in-memory values differ.
    /// </summary>
    public class AxisAsset : FeatureItem, ILRSDataTable, IEquatable<AxisAsset>
    {
        public const string ATTRIBUTE_F_CLASS_ID_ASSET = "F_CLASS_ID_ASSET";
        public const string ATTRIBUTE_FID_AXIS = "FID_AXIS";
        public const string ATTRIBUTE_FID_ASSET = "FID_ASSET";
        public const string ATTRIBUTE_MEASURE_START = "MEASURE_START";
        /// <summary>
        /// Cache behind MeasureStart: it is empty until the first read, then holds the last number
        /// read together with the tolerance from the first build.
        /// </summary>
        [CanBeNull]
        private DoubleWithTolerance? measureStart;
        public const string ATTRIBUTE_DIRECTION_START = "DIRECTION_START";
        public const string ATTRIBUTE_MEASURE_END = "MEASURE_END";
        [CanBeNull]
        private DoubleWithTolerance? measureEnd;
        public const string ATTRIBUTE_MEASURE_DIRECTION = "MEASURE_DIRECTION";
        public const string ATTRIBUTE_DIRECTION_END = "DIRECTION_END";
        public const string ATTRIBUTE_LRS_OFFSET = "LRS_OFFSET";
        [CanBeNull]
        private DoubleWithTolerance? offsetMathematical;
        public const string ATTRIBUTE_ID_LRS_BEHAVIOR = "ID_LRS_BEHAVIOR";
        public const string ATTRIBUTE_ID_ORIENTATION_BEHAVIOR = "ID_ORIENTATION_BEHAVIOR";

        /// <summary>
        /// Private, so outside code gets instances only through TryGet, Get and CreateNew, each of
        /// which checks IsValidFeature before reaching this constructor.
        /// </summary>
        private AxisAsset([NotNull] Feature feature) : base(feature)
        {
            IsValidFeature(feature);
        }

        /// <summary>
        /// Get the LRS definition
        /// </summary>
        /// <exception cref="InvalidOperationException">Could not find the LRS Definition.</exception>
        public Lrs LRS
        {
            get
            {
                // The definition is searched again on every access, matching AxisAssetTableName to
                // this feature class name without regard to case; the first match wins, and the
                // property throws when there is none.
                if (!Connection.LrsDefinitions.TryGetFirst(out var lrs, l => string.Equals(l.AxisAssetTableName, FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException(Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
                return lrs;
            }
        }

        /// <summary>
        /// Feature class id of the asset that's stored in the asset attribute
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_F_CLASS_ID_ASSET)]
        public long FeatureClassIDAsset
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_ASSET);
                // When the column is empty, the class id is worked out from AssetFID and written
                // back into the attribute, so even a read can change the feature; -1 is returned
                // when no feature class holds AssetFID.
                if (attribute.IsDBNull)
                {
                    if (!Connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { AssetFID }).TryGetFirst(out var fc))
                        return -1;
                    attribute.Value = fc.Key.ID;
                }
                return attribute.ValueLong;
            }
            set
            {
                // The value must be registered with the Asset role in this LRS definition. Reading
                // LRS.Prefix first means the LRS getter throws before this check when the table
                // has no definition.
                if (!Connection.LrsDefinitions.TryGet(LRS.Prefix, out var lrs) || !lrs.FeatureClasses.TryGet(value, Role.Asset, out var rule))
                    throw new InvalidOperationException($"Feature class ID {value} is not part of the lrs definition {LRS.Prefix}");
                var attribute = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_ASSET);
                // Writes only on change, so setting the id it already holds leaves the attribute
                // untouched.
                if (attribute.ValueLong != value)
                    attribute.Value = value;
            }
        }

        /// <summary>
        /// The feature class pointed by <see cref="FeatureClassIDAsset"/>
        /// </summary>
        /// <exception cref="ValidationException">if the feature class id doesn't correspond to an actual feature class</exception>
        [NotNull]
        public FeatureClass AssetFeatureClass => Connection.FeatureClasses.Get(FeatureClassIDAsset);
            
        /// <summary>
        /// reference to a axis feature
        /// </summary>
        public long AxisFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_AXIS);
                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_AXIS);
                // Same change-only write as FeatureClassIDAsset, but with no check that the FID
                // points to an axis.
                if (attribute.ValueLong != value)
                    attribute.Value = value;
            }
        }

        /// <summary>
        /// Reference to the main geometry it's representing.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ASSET)]
        public long AssetFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ASSET);
                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ASSET);
                // Change-only write with no validation; FeatureClassIDAsset is not updated to
                // match a new asset FID.
                if (attribute.ValueLong != value)
                    attribute.Value = value;
            }
        }

        /// <summary>
        /// Location on the axis where this geomll has a real world meaning.
        /// </summary>
        /// <exception cref="NullReferenceException">if no value set.</exception>
        [FeatureAttribute(ATTRIBUTE_MEASURE_START)]
        [NotNull]
        public DoubleWithTolerance MeasureStart
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START);
                double v = attribute.ValueDouble;
                // Rebuilt only when the cache is empty or the stored number has changed. Example:
                // the cache holds 10.0 with tolerance t and the column now holds 12.5, so the
                // result is (12.5, t). FeatureClass.Tolerance is read only on the very first
                // build.
                if (!measureStart.HasValue || measureStart.Value.Value != v)
                    measureStart = new DoubleWithTolerance(v, measureStart != null ? measureStart.Value.Tolerance : Tolerance.Create(FeatureClass.Tolerance));
                return measureStart.Value;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START);
                // Only the number is stored; the tolerance of the value passed in is dropped, and
                // later reads keep the cached tolerance.
                attribute.Value = value.Value;
            }
        }

        /// <summary>
        /// Whether the MeasureStart as been set.
        /// </summary>
        public bool MeasureStartSet
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START);
                // Lets callers tell a stored null apart from a real value before reading
                // MeasureStart, whose getter always builds a number from the column.
                return !attribute.IsDBNull;
            }
        }

        /// <summary>
        /// Direction the geometry point away from the axis.
        /// Only valid if the asset is a polygon or a polyline.
        /// Null when it represent a crossing.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIRECTION_START)]
        private double? DirectionStartValue
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECTION_START);
                // Returns null for an empty column, which is the crossing case described above.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECTION_START);
                // A null value writes null into the attribute, which clears the column.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Helper class for <see cref="DirectionStartValue"/>.
        /// </summary>
        public MathOrientation? DirectionStart
        {
            // Wraps the stored number in a MathOrientation; an empty column gives null rather than
            // an orientation of zero.
            get => DirectionStartValue.HasValue ? new MathOrientation((DirectionStartValue.Value)) : (MathOrientation?) null;
            set
            {
                // Stores the orientation's numeric Value, so a round trip through the private
                // property keeps the same number.
                if (value.HasValue)
                    DirectionStartValue = value.Value.Value;
                else
                    DirectionStartValue = null;
            }
        }

        /// <summary>
        /// Location on the axis where this geom ll has a real world meaning.
        /// </summary>
        /// <exception cref="NullReferenceException">if no value set.</exception>
        [FeatureAttribute(ATTRIBUTE_MEASURE_END)]
        [NotNull]
        public DoubleWithTolerance MeasureEnd
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END);
                double v = attribute.ValueDouble;
                // Same cache rule as MeasureStart: the tolerance comes from the first build, and
                // the number always comes from the column.
                if (!measureEnd.HasValue || measureEnd.Value.Value != v)
                    measureEnd = new DoubleWithTolerance(v, measureEnd != null ? measureEnd.Value.Tolerance : Tolerance.Create(FeatureClass.Tolerance));
                return measureEnd.Value;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END);
                // As with MeasureStart, the tolerance of the value passed in is not stored.
                attribute.Value = value.Value;
            }
        }

        /// <summary>
        /// Whether the MeasureEnd as been set.
        /// </summary>
        public bool MeasureEndSet
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END);
                // Lets callers test for a stored MeasureEnd before reading it.
                return !attribute.IsDBNull;
            }
        }

        /// <summary>
        /// Are measurement represented positive(true) or negative(false) from the location
        /// the feature class is geometry is drawn.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MEASURE_DIRECTION)]
        public bool MeasureDirection
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION);
                // A true or false flag saying which way measures run from the drawn geometry, read
                // straight from the column.
                return attribute.ValueBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction End value.
        /// </summary>
        /// <remarks>In degrees math parralel.</remarks>
        [FeatureAttribute(ATTRIBUTE_DIRECTION_END)]
        private double? DirectionEndValue
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECTION_END);
                // Empty column gives null; stored in degrees, per the remarks above.
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIRECTION_END);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Helper class for <see cref="DirectionEndValue"/>.
        /// </summary>
        public MathOrientation? DirectionEnd
        {
            // Null in, null out; otherwise the stored degrees are wrapped in a MathOrientation.
            get => DirectionEndValue.HasValue ? new MathOrientation(DirectionEndValue.Value) : (MathOrientation?)null;
            set
            {
                // Writing null clears the column through DirectionEndValue.
                if (value.HasValue)
                    DirectionEndValue = value.Value.Value;
                else
                    DirectionEndValue = null;
            }
        }

        /// <summary>
        /// Offset from axis using <see cref="LrsOrientation"/>.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LRS_OFFSET)]
        public double Offset
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LRS_OFFSET);
                // Raw offset in the LRS's own sign convention; OffsetMathematical converts it.
                return attribute.ValueDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LRS_OFFSET);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Offset 'normilized' on positive in right, negative in left. (natural math orientation).
        /// </summary>
        /// <remarks>this is a helper property to simplify the code, it's better to work with.</remarks>
        /// <exception cref="LrsInvalidOperationException">
        /// if byte like used and the orientation is <see cref="OffsetSystem.Undefined"/>, nothing
        /// can be derived from such value.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Support for new enum value is missing.</exception>
        [NotNull]
        public DoubleWithTolerance OffsetMathematical
        {
            get
            {
                double v;
                // Converts the raw offset to the mathematical convention. AutocadLike flips the
                // sign, so a stored 2.5 reads as -2.5; GeodesicLike passes the value through.
                // Undefined throws, with the LRS attached to exception.Data under its type as key.
                switch (LRS.OffsetSystem)
                {
                    case OffsetSystem.AutocadLike:
                        v = Offset * -1;
                        break;
                    case OffsetSystem.GeodesicLike:
                        v = Offset;
                        break;
                    case OffsetSystem.Undefined:
                        var exception = new LrsInvalidOperationException(Resources.Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__(LRS.Prefix));
                        exception.Data.Add(LRS.GetType(), LRS);
                        throw exception;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Same caching as the measures, but the comparison is against the converted value
                // v, not the raw column.
                if (!offsetMathematical.HasValue || offsetMathematical.Value.Value != v)
                    offsetMathematical = new DoubleWithTolerance(v, offsetMathematical != null ? offsetMathematical.Value.Tolerance : Tolerance.Create(FeatureClass.Tolerance));
                return offsetMathematical.Value;
            }
            set
            {
                // The inverse of the getter. Example: under AutocadLike, setting -2.5 stores 2.5
                // in Offset; under Undefined the setter throws without writing anything.
                switch (LRS.OffsetSystem)
                {
                    case OffsetSystem.AutocadLike:
                        Offset = value.Value * -1;
                        break;
                    case OffsetSystem.GeodesicLike:
                        Offset = value.Value;
                        break;
                    case OffsetSystem.Undefined:
                        var exception = new LrsInvalidOperationException(Resources.Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__(LRS.Prefix));
                        exception.Data.Add(LRS.GetType(), LRS);
                        throw exception;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Whether the Offset has been set.
        /// </summary>
        public bool OffsetSet
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_LRS_OFFSET);
                // Checks the raw LRS_OFFSET column; OffsetMathematical itself gives no sign of an
                // empty column.
                return !attribute.IsDBNull;
            }
        }

        /// <summary>
        /// Represents the behavior when an asset is mapped to the axis.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_LRS_BEHAVIOR)]
        public int? BehaviorID
        {
            // Raw stored id; null means no override on this row, which Behavior treats as a cue to
            // use the LRS rule.
            get => Feature.Attributes.Get(ATTRIBUTE_ID_LRS_BEHAVIOR).ValueNullableInt;
            set
            {
                // Rejects ints that LrsBehavior does not define, then rejects Undefined itself, so
                // only concrete behaviors or null can be stored.
                if (value.HasValue && !Enum.IsDefined(typeof(LrsBehavior), value))
                    throw new ArgumentException($"Value {value} is not a valid {nameof(LrsBehavior)} value");
                if (value.HasValue && value.Value == (int)LrsBehavior.Undefined)
                    throw new ArgumentException($"Undefined is not a valid orientation behavior");
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LRS_BEHAVIOR);
                // Null clears the override, and Behavior then falls back to the feature class
                // rule.
                if (value.HasValue)
                    attribute.Value = value;
                else
                    attribute.Value = null;
            }
        }

        ///<inheritdoc cref="BehaviorID"/>
        public LrsBehavior Behavior
        {
            get
            {
                // A stored id wins over the LRS rule. An id that cannot be turned into an
                // LrsBehavior gives Undefined instead of an exception.
                if (BehaviorID.HasValue)
                {
                    if (EnumHelper.TryGetEnum<LrsBehavior, int?>(BehaviorID, out var value))
                        return value;
                    return LrsBehavior.Undefined;
                }

                // Without a stored id, the behavior comes from the Asset-role rule for
                // FeatureClassIDAsset; that lookup can write the class id back, as described
                // there, and the getter throws when no rule exists.
                if (!LRS.FeatureClasses.TryGet(FeatureClassIDAsset, Role.Asset, out var rule))
                    throw new InvalidOperationException($"LRS Feature class configuration found for feature class id {FeatureClassIDAsset}.");
                return rule.Behavior;
            }
            // Goes through BehaviorID's checks, so assigning LrsBehavior.Undefined throws
            // ArgumentException.
            set => BehaviorID = (int)value;
        }

        /// <summary>
        /// Represents the orientation behavior when an asset is mapped to the axis.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ORIENTATION_BEHAVIOR)]
        public int? OrientationBehaviorID
        {
            // Raw stored orientation behavior id; null means the LRS rule applies.
            get => Feature.Attributes.Get(ATTRIBUTE_ID_ORIENTATION_BEHAVIOR).ValueNullableInt;
            set
            {
                // Same two checks as BehaviorID, against LrsOrientationBehavior.
                if (value.HasValue && !Enum.IsDefined(typeof(LrsOrientationBehavior), value))
                    throw new ArgumentException($"Value {value} is not a valid {nameof(LrsOrientationBehavior)} value");
                if (value.HasValue && value.Value == (int)LrsOrientationBehavior.Undefined)
                    throw new ArgumentException($"Undefined is not a valid orientation behavior");
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ORIENTATION_BEHAVIOR);
                if (value.HasValue)
                    attribute.Value = value;
                else
                    attribute.Value = null;
            }
        }

        ///<inheritdoc cref="OrientationBehaviorID"/>
        public LrsOrientationBehavior OrientationBehavior
        {
            get
            {
                // Same order as Behavior: the stored id first, Undefined for an id that cannot be
                // turned into the enum, then the asset class rule.
                if (OrientationBehaviorID.HasValue)
                {
                    if (EnumHelper.TryGetEnum<LrsOrientationBehavior, int?>(OrientationBehaviorID, out var value))
                        return value;
                    return LrsOrientationBehavior.Undefined;
                }

                // Falls back to the orientation behavior of the Asset-role rule, and throws when
                // the asset class has no rule in this LRS.
                if (!LRS.FeatureClasses.TryGet(FeatureClassIDAsset, Role.Asset, out var rule))
                    throw new InvalidOperationException($"LRS Feature class configuration found for feature class id {FeatureClassIDAsset}.");
                return rule.OrientationBehavior;
            }
            // Assigning Undefined throws through OrientationBehaviorID's checks.
            set => OrientationBehaviorID = (int)value;
        }

        [CanBeNull]
        public Axis GetAxis()
        {
            // The TryGet result is ignored; the caller gets whatever was placed in the out
            // variable and must check it for null, as the attribute says.
            Axis.TryGet(Connection, AxisFID, LRS.Prefix, out var axis);
            return axis;
        }

        [CanBeNull]
        public Asset GetAsset()
        {
            Asset asset;
            // Uses AssetFeatureClass, which resolves FeatureClassIDAsset first and so may fill in
            // that attribute; this wrapper is passed on to Asset.TryGet along with the asset
            // feature.
            var geom = AssetFeatureClass.GetFeature(AssetFID, false, false);
            Asset.TryGet(geom, this, out asset);
            return asset;
        }

        #region Boiler Plate


        #region Static TryGet

        /// <summary>
        /// A class passes only when the first LRS definition that references it names it as its
        /// axis-asset table, ignoring case.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug($"argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            // Only the first definition returned is checked, so a class referenced by several
            // definitions depends on which comes first.
            var lrs = featureClass.Connection.LrsDefinitions.GetWithFC(featureClass, null).FirstOrDefault();
            if (lrs == null || !string.Equals(featureClass.Name, lrs.AxisAssetTableName, StringComparison.InvariantCultureIgnoreCase))
                return false;

            return true;

        }

        /// <summary>
        /// Static twin of IsValidFeatureClass for a single feature, so the static factories can
        /// check a feature before any wrapper exists.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug($"argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Same first-definition rule as IsValidFeatureClass, applied to the feature's own
            // class.
            var lrs = feature.FeatureClass.Connection.LrsDefinitions.GetWithFC(feature.FeatureClass, null).FirstOrDefault();
            if (lrs == null || !string.Equals(feature.FeatureClass.Name, lrs.AxisAssetTableName, StringComparison.InvariantCultureIgnoreCase))
                return false;

            return true;

        }
        
        [NotNull]
        public static IEnumerable<ValidationException> ValidateFeatures([NotNull] IEnumerable<Feature> axisAssetFeatures, bool updateMissingFClassID = true)
        {
            if (axisAssetFeatures == null)
                throw new ArgumentNullException(nameof(axisAssetFeatures));

            // Reads every feature's reference columns once into a list, so the checks below see
            // one snapshot.
            var data = axisAssetFeatures.Select(f => new
            {
                f.FID,
                AxisFID = f.Attributes.Get(ATTRIBUTE_FID_AXIS).ValueNullableLong,
                AssetFID = f.Attributes.Get(ATTRIBUTE_FID_ASSET).ValueNullableLong,
                AssetFClassID = f.Attributes.Get(ATTRIBUTE_F_CLASS_ID_ASSET).ValueNullableLong,
                f
            }).ToList();

            // An empty batch yields nothing.
            if (data.Count == 0)
                yield break;

            // The connection of the first feature is used for every lookup below.
            var connection = data[0].f.FeatureClass.Connection;

            #region Check if all axes & asset references are present

            // Each kind of missing reference yields one exception that lists all offending feature
            // FIDs, not one exception per feature.
            var noAxisFID = data.Any(d => !d.AxisFID.HasValue);
            if (noAxisFID)
            {
                var notFidAxes = data.Where(d => !d.AxisFID.HasValue).Select(d => d.FID);
                yield return new MissingValueException(Resources.AxisAsset_ValidateFeatures_AxisFIDNotDefined(notFidAxes.JoinToString(", ")), ATTRIBUTE_FID_AXIS, notFidAxes);
            }

            var noAssetFID = data.Any(d => !d.AssetFID.HasValue);
            if (noAssetFID)
            {
                var notFidAssets = data.Where(d => !d.AssetFID.HasValue).Select(d => d.FID);
                yield return new MissingValueException(Resources.AxisAsset_ValidateFeatures_AssetFIDNodeDefined(notFidAssets.JoinToString(", ")), ATTRIBUTE_FID_ASSET, notFidAssets);
            }

            #endregion

            #region Check if axis exists

            // Axis existence is checked only when every feature has an axis FID.
            if (!noAxisFID)
            {
                var sourcefFids = data.Select(d => d.AxisFID.Value).Distinct().ToList();
                var axisFCWithFIDs = connection.FeatureClasses.GetFeatureClassesWithFIDs(sourcefFids);
                // Compares the number of FIDs found with the number of distinct FIDs asked for.
                // Example: asking for {1,2,3} and finding 1 and 3 gives 2 < 3, so FID 2 is
                // reported.
                if (axisFCWithFIDs.Sum(e => e.Value.Count) < sourcefFids.Count)
                {
                    var foundAxisFIDsHash = axisFCWithFIDs.SelectMany(e => e.Value).ConvertToHashSet(fid => fid);
                    var notFound = sourcefFids.Where(fid => !foundAxisFIDsHash.Contains(fid));
                    yield return new FeaturesNotFoundException(Resources.AxisAsset_ValidateFeatures_AxesNotFound(notFound.JoinToString(", ")), notFound);
                }

                // is the axis part of lrs.Axis table
                var axisTableNames = connection.LrsDefinitions.Select(lrs => lrs.AxisTableName).ConvertToHashSet(StringComparer.OrdinalIgnoreCase);
                // Axes that exist but whose class is not the axis table of any LRS definition are
                // reported together.
                var notPartOfAxisTable = axisFCWithFIDs.Where(e => !axisTableNames.Contains(e.Key.Name)).SelectMany(e => e.Value);
                if (notPartOfAxisTable.Any())
                    yield return new InvalidFeatureClassException(Resources.AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass(notPartOfAxisTable.JoinToString(", ")), notPartOfAxisTable);
            }

            // If any asset FID is missing, the asset checks and the class id fill-in are skipped,
            // since they read every AssetFID.Value.
            if(noAssetFID)
                yield break;

            // Same existence check as for axes, this time over the distinct asset FIDs.
            var destFids = data.Select(d => d.AssetFID.Value).Distinct().ToList();
            var assetFCWithFIDs = connection.FeatureClasses.GetFeatureClassesWithFIDs(destFids);
            if (assetFCWithFIDs.Sum(e => e.Value.Count) < destFids.Count)
            {
                var foundAssetFIDsHash = assetFCWithFIDs.SelectMany(e => e.Value).ConvertToHashSet(fid => fid);
                var notFound = destFids.Where(fid => !foundAssetFIDsHash.Contains(fid));
                yield return new FeaturesNotFoundException(Resources.AxisAsset_ValidateFeatures_AssetsNotFound(notFound.JoinToString(", ")), notFound);
            }

            #endregion

            #region Validate LRS Geometries

            // Groups features by the first LRS definition referencing their axis-asset class, so
            // each asset is judged against its own definition.
            var dataByLrs = data
                .GroupBy(d => connection.LrsDefinitions.GetWithFC(d.f.FeatureClass, null).FirstOrDefault())
                .ToDictionary(g => g.Key, g => g.Select(d => d));

            // Maps each asset FID that was found to the id of the class that actually holds it;
            // this map drives the last three checks.
            var assetFIDfcIDDict = assetFCWithFIDs
                .SelectMany(e => e.Value.Select(v => new { FC = e.Key, FID = v }))
                .ToDictionary(e => e.FID, e => e.FC.ID);

            // make sure that all asset geoms belong to a valid asset geom feature class
            {
                // Within each LRS group, asset FIDs whose class is not registered with the Asset
                // role are collected. FIDs that were not found are left out, since they were
                // reported above.
                var notValid = dataByLrs.SelectMany(e => e.Value.Where(v => assetFIDfcIDDict.ContainsKey(v.AssetFID.Value)).GroupBy(v => assetFIDfcIDDict[v.AssetFID.Value]).Where(g =>
                {
                    var fid = g.Key; // key is fc id
                    return !e.Key.FeatureClasses.TryGet(fid, Role.Asset, out var rule);
                }).SelectMany(g => g)).Select(d => d.AssetFID.Value).Distinct().ToList();
                if (notValid.Count > 0)
                    yield return new InvalidFeatureClassException(Resources.AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses(notValid.JoinToString(", ")), notValid);
            }

            // check if F_CLASS_ID_ASSET value, if set, is equals to assetFIDfcIDDict[AssetFID] else throw
            {
                // Only rows that already hold a class id are compared; an id that differs from the
                // class actually holding the asset is reported.
                var wrongValue = data.Where(d => d.AssetFClassID.HasValue).Where(d => assetFIDfcIDDict.TryGetValue(d.AssetFID.Value, out var v) && v != d.AssetFClassID.GetValueOrDefault()).Select(d => d.AssetFID.Value).ToList();
                if (wrongValue.Count != 0)
                    yield return new InvalidFeatureClassException(Resources.AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures(wrongValue.JoinToString(", ")), wrongValue);
            }

            // set f cl id asset 
            if (updateMissingFClassID)
            {
                // Fills empty F_CLASS_ID_ASSET columns in place on the input features from the
                // FID-to-class map; nothing is saved here.
                data.Where(d => !d.AssetFClassID.HasValue).ForEach(d =>
                {
                    if (assetFIDfcIDDict.TryGetValue(d.AssetFID.Value, out var v))
                        d.f.Attributes.Get(ATTRIBUTE_F_CLASS_ID_ASSET).Value = v;
                });
            }

            #endregion

        }

        #endregion

        #region CreateNew

        [NotNull]
        public static AxisAsset CreateNew([NotNull] TBConnection connection, string lrsPrefix)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            if (!connection.LrsDefinitions.TryGet(lrsPrefix, out var lrs))
                throw new LrsInvalidOperationException(Properties.Resources.CreateNew_LRS_with_the_prefix_not_found(lrsPrefix));
            
            var fc = connection.FeatureClasses.Get(lrs.AxisAssetTableName);
            var feature = fc.CreateFeature();
            if (!TryGet(feature, out var axisAsset))
                throw new InvalidOperationException("Failed to create an AxisAsset wrapper");

            return axisAsset;
        }
        #endregion

        #region TryGet

        [CanBeNull]
        public static bool TryGet([NotNull] TBConnection connection, long fid, out AxisAsset axisAsset)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { fid }).TryGetFirst(out var fcFid))
            {
                Log.WarnFormat("Feature class not found for axis asset {0}", fid);
                axisAsset = null;
                return false;
            }

            var featureClass = fcFid.Key;
            var feature = featureClass.GetFeature(fid);
            // The class was found but the feature could not be loaded, so this reports failure
            // without logging.
            if(feature == null)
            {
                axisAsset = null;
                return false;
            }
            return TryGet(feature, out axisAsset);
        }

        [CanBeNull]
        public static bool TryGet([CanBeNull] Feature feature, out AxisAsset axisAsset)
        {
            if (feature == null || !IsValidFeature(feature))
            {
                axisAsset = null;
                return false;
            }

            axisAsset = new AxisAsset(feature);
            return true;
        }

        [NotNull]
        public static IEnumerable<AxisAsset> Get([NotNull] TBConnection connection, [NotNull] IEnumerable<long> fids)
        {
            if (fids == null)
                throw new ArgumentNullException(nameof(fids));
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var fcByFIDs = connection.FeatureClasses.GetFeatureClassesWithFIDs(fids);

            foreach (var fcFid in fcByFIDs)
            {
                if (fcFid.Key.Name.EndsWith("AXIS_ASSET", StringComparison.InvariantCultureIgnoreCase))
                {
                    QTable qfcAxisAsset = new QTable(fcFid.Key);
                    QField qfcAxisAssetFID = new QField(qfcAxisAsset, "FID");
                    var condition = Condition.In(qfcAxisAssetFID, fcFid.Value);
                    // Split(connection) turns the single IN condition into one or more conditions,
                    // each queried in turn.
                    var conditions = condition.Split(connection);
                    foreach (var con in conditions)
                    {
                        var axisAssetGeoms = fcFid.Key.GetFeatures(false, con);
                        foreach (var axisAssetGeom in axisAssetGeoms)
                        {
                            if (TryGet(axisAssetGeom, out var aa))
                                yield return aa;
                        }
                    }
                }
            }
        }

        [CanBeNull]
        public static AxisAsset Get([CanBeNull] Feature axisAssetFeature)
        {
            if (axisAssetFeature == null)
                return null;

            if (!TryGet(axisAssetFeature, out var axisAsset))
                return null;
            return axisAsset;
        }

        /// <remarks>with axis is checking for the feature metadata, it may not be accurate, <see cref="GetWithAxisFIDs"/></remarks>
        [NotNull]
        public static IEnumerable<AxisAsset> GetWithAsset([NotNull] TBConnection connection, IEnumerable<long> fidAssetGeom)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var fcWithFIDs = connection.FeatureClasses.GetFeatureClassesWithFIDs(fidAssetGeom);

            // One entry per LRS definition, holding the given asset FIDs whose class that
            // definition registers with the Asset role.
            var geomFIDsByAxisAssetFCs = connection.LrsDefinitions.Select(lrs =>
                new
                {
                    AxisAssetTableName = lrs.AxisAssetTableName,
                    AssetFIDs = fcWithFIDs.Where(x => lrs.FeatureClasses.TryGet(x.Key.ID, Role.Asset, out var featureClass)).SelectMany(x => x.Value)
                });

            IEnumerable<AxisAsset> axisAssets = Enumerable.Empty<AxisAsset>();
            foreach (var fcGeomFIDs in geomFIDsByAxisAssetFCs)
            {
                var fc = connection.FeatureClasses.Get(fcGeomFIDs.AxisAssetTableName);
                // Features are turned into wrappers through Get, and the ones that fail validation
                // are filtered out as nulls.
                axisAssets = axisAssets.Concat(fc.GetFeatures(false,
                    new QField(ATTRIBUTE_FID_ASSET).In(fcGeomFIDs.AssetFIDs)).Select(Get)!.Where(a => a != null));
            }

            return axisAssets;
        }

        [NotNull]
        public static IEnumerable<long> GetAssetFeatureClassIds([NotNull] TBConnection connection, [NotNull]string axisAssetTableName)
        {
            if (string.IsNullOrEmpty(axisAssetTableName))
                yield break;

            QTable tableAxisAsset = new QTable(axisAssetTableName);
            QField tableAxisAssetFClassIDAsset = new QField(tableAxisAsset, AxisAsset.ATTRIBUTE_F_CLASS_ID_ASSET);
            var query = new Query()
                .Select(tableAxisAssetFClassIDAsset)
                .Distinct
                .From(tableAxisAsset);
            var record = query.Execute(connection);
            foreach (var row in record)
            {
                // Rows with an empty class id column are skipped rather than reported.
                var fClassID = row.GetInt64(0);
                if (fClassID.HasValue)
                    yield return fClassID.Value;
            }
        }

        /// <remarks>with axis is checking for the feature metadata, it may not be accurate.</remarks>
        [NotNull]
        public static IEnumerable<long> GetWithAxisFIDs([NotNull] TBConnection connection, IEnumerable<long> fidAxes, [CanBeNull] string axisAssetTableName = null)
        {
            IDictionary<FeatureClass, ICollection<long>> fcFidAxes;
            if (string.IsNullOrEmpty(axisAssetTableName))
                fcFidAxes = connection.FeatureClasses.GetFeatureClassesWithFIDs(fidAxes);
            else
            {
                fcFidAxes = new Dictionary<FeatureClass, ICollection<long>>();
                var axisAssetFC = connection.FeatureClasses.Get(axisAssetTableName);
                fcFidAxes.Add(axisAssetFC, fidAxes.ToList());
            }

            foreach (var item in fcFidAxes)
            {
                // Classes that no LRS definition references are skipped without notice; otherwise
                // the first definition's axis-asset table is queried.
                if (connection.LrsDefinitions.GetWithFC(item.Key, null).TryGetFirst(out var lrs))
                {
                    FeatureClass axisAssetFC = connection.FeatureClasses.Get(lrs.AxisAssetTableName);
                    var fidField = new QField(axisAssetFC, "FID");
                    var fidAxisField = new QField(axisAssetFC, ATTRIBUTE_FID_AXIS);
                    // The IN list over FID_AXIS is split the same way as in Get, and each part
                    // runs as its own query.
                    foreach (var con in fidAxisField.In(item.Value).Split(connection))
                    {
                        Autodesk.Map.IM.Data.DAL.Queries.Support.SelectFromWhereQuery q = new Query().Select(fidField).From(axisAssetFC).Where(con);
                        // Only the FID column is read; the rows are not loaded as features or
                        // wrapped.
                        foreach (var r in q.Execute(connection))
                            yield return r.GetInt64(0).Value;
                    }
                }
            }
        }

        #endregion

        #endregion


        #region IEquatable


        /// <summary>
        /// Any ILRSDataTable that is not an AxisAsset becomes null through the cast and so is not
        /// equal.
        /// </summary>
        public bool Equals(ILRSDataTable other)
        {
            return Equals(other as AxisAsset);
        }

        /// <summary>
        /// Two wrappers are equal when their FIDs match.
        /// </summary>
        public bool Equals(AxisAsset other)
        {
            if (other == null)
                return false;

            return FID == other.FID;
        }


        #endregion

        #region create new

        [CanBeNull]
        public static AxisAsset CreateNew([NotNull] TBConnection connection, long axisFID)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { axisFID}).TryGetFirst(out var fcFids))
            {
                Log.WarnFormat("Feature class not found for axis {0}", axisFID);
                return null;
            }

            if(!connection.LrsDefinitions.GetWithFC(fcFids.Key, null).TryGetFirst(out var lrs))
                return null;
            AxisAsset axisAsset = CreateNew(lrs);
            if (axisAsset != null)
                axisAsset.AxisFID = axisFID;
            return axisAsset;
        }

        [CanBeNull]
        public static AxisAsset CreateNew([NotNull] Lrs lrs)
        {
            if (lrs == null)
                throw new ArgumentNullException(nameof(lrs));

            var fc = lrs.Connection.FeatureClasses.Get(lrs.AxisAssetTableName);
            var feature = fc.CreateFeature();
            TryGet(feature, out AxisAsset axisAsset);
            return axisAsset;

        }

        #endregion

        /// <summary>
        /// Clears the measures, both directions and the offset, but keeps the axis and asset
        /// references, MeasureDirection and both behavior ids. The cached values stay, though the
        /// getters rebuild them once the stored number differs.
        /// </summary>
        public void ClearMeasureInfo()
        {
            Feature.Attributes.Get(ATTRIBUTE_MEASURE_START).Value = null;
            Feature.Attributes.Get(ATTRIBUTE_DIRECTION_START).Value = null;
            Feature.Attributes.Get(ATTRIBUTE_MEASURE_END).Value = null;
            Feature.Attributes.Get(ATTRIBUTE_DIRECTION_END).Value = null;
            Feature.Attributes.Get(ATTRIBUTE_LRS_OFFSET).Value = null;
        }

        /// <summary>
        /// One logger for the class, shared by the static factories and validators and by instance
        /// members.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);
    }
}
