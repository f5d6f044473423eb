using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using log4net;
using System;
using System.Linq;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    /// <summary>
    /// Table <c>{PREFIX}_AXIS_SEGMENT</c>
    /// #Access rules:
    /// ##Read(only if we need to show this information in a form or map) [FID_SEGMENT, F_CLASS_ID_SEGMENT]
    /// </summary>
    public class AxisSegment : FeatureItem, ILRSDataTable, IEquatable<ILRSDataTable>, IEquatable<AxisSegment>
    {
        /// <summary>
        /// The attribute name for the Segment feature's FeatureClass ID
        /// </summary>
        public const string ATTRIBUTE_F_CLASS_ID_SEGMENT = "F_CLASS_ID_SEGMENT";

        /// <summary>
        /// The attribute name for the Axis FID
        /// </summary>
        public const string ATTRIBUTE_FID_AXIS = "FID_AXIS";

        /// <summary>
        /// The attribute name for the Segment Geometry FID
        /// </summary>
        public const string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";

        /// <summary>
        /// The attribute name for the measure of the segment start
        /// </summary>
        public const string ATTRIBUTE_MEASURE_START = "MEASURE_START";
        [CanBeNull]
        private DoubleWithTolerance? measureStart;

        /// <summary>
        /// The attribute name for the measure of the segment end
        /// </summary>
        public const string ATTRIBUTE_MEASURE_END = "MEASURE_END";
        [CanBeNull]
        private DoubleWithTolerance? measureEnd;

        /// <summary>
        /// The attribute name for the direction of the segment measures compared to the axis itself
        /// </summary>
        public const string ATTRIBUTE_MEASURE_DIRECTION = "MEASURE_DIRECTION";

        private AxisSegment([NotNull] Feature feature) : base(feature)
        {
        }

        public Data.Doc.Lrs.Lrs LRS
        {
            get
            {
                // The LRS is found by matching its axis segment table name to this feature class
                // name, ignoring case; it is looked up on every access and never cached.
                if (!Connection.LrsDefinitions.TryGetFirst(out var lrs, l => string.Equals(l.AxisSegmentTableName, FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    // A wrapper whose table belongs to no LRS definition cannot resolve
                    // LRS-dependent members such as GetAxis or the FeatureClassIDSegment setter.
                    throw new InvalidOperationException(Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
                }

                return lrs;
            }
        }

        /// <summary>
		/// The ID of the Feature Class that contains the Segment
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_F_CLASS_ID_SEGMENT)]
        public long FeatureClassIDSegment
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_SEGMENT);
                // A missing segment class ID is filled lazily from the segment FID, and the found
                // ID is written back to the attribute so the next read skips the lookup.
                if (attribute.IsDBNull)
                {
                    // GetFeatureClassWithFID DOESN'T WORK here. While doing "Save As" of an existing Large DWG TBC, after switching tabs (going to the Data Proc tab), the axis segment attributes get reloaded, and the reloaded row is passed to the AxisSegment class.  At that point the FID is not the same as the actual FID values that exist for the geometries.  GetFeatureClassWithFID tries to optimize the lookup and uses a cache to do so based on certain ranges, so it acts on the invalid FIDs present, and returns nothing
                    if (!Connection.FeatureClasses.GetFeatureClassesWithFIDs(new long[] { SegmentFID }).TryGetFirst(out var kvp))
                        return -1;

                    // Writing the attribute here makes a getter change the feature's data as a
                    // side effect.
                    attribute.Value = kvp.Key.ID;
                }

                // -1 above means the segment FID was not found in any feature class; callers such
                // as SegmentFeatureClass pass it on as an ID.
                return attribute.ValueLong;
            }

            set
            {
                // Rejects any class that is not registered with the Segment role in this record's
                // own LRS, so the attribute can only point at a valid segment table.
                if (!Connection.LrsDefinitions.TryGet(LRS.Prefix, out var lrs) || !lrs.FeatureClasses.TryGet(value, Role.Segment, out var lrsFC))
                {
                    throw new InvalidOperationException($"Feature class ID {value} is not part of the lrs definition {LRS.Prefix}");
                }

                var attribute = Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_SEGMENT);
                // Writes only on a real change, so setting the same value does not mark the
                // attribute as modified.
                if (attribute.ValueLong != value)
                {
                    attribute.Value = value;
                }
            }
        }

        /// <summary>
		/// The feature class that contains the Segment
		/// </summary>
		[NotNull]
        public FeatureClass SegmentFeatureClass => Connection.FeatureClasses.Get(FeatureClassIDSegment);

        /// <summary>
		/// The FID of the Axis
		/// </summary>
		/// <remarks><c>NULL</c> indicates that the row is not connected to an Axis.</remarks>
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

                // Writes only on a real change, so setting the same FID does not mark the
                // attribute as modified.
                if (attribute.ValueLong != value)
                {
                    attribute.Value = value;
                }
            }
        }

        /// <summary>
		/// The Feature ID of the first of the Segment Geometries that describe this AxisSegment
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_SEGMENT)]
        public long SegmentFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);

                return attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);

                // Writes only on a real change, so setting the same FID does not mark the
                // attribute as modified.
                if (attribute.ValueLong != value)
                {
                    attribute.Value = value;
                }
            }
        }

        /// <summary>
		/// The Measure of the Start of the Segment
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MEASURE_START)]
        [NotNull]
        public DoubleWithTolerance MeasureStart
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START);

                var value = attribute.ValueDouble;

                // The cached wrapper is rebuilt only when the stored value differs, so a tolerance
                // already on it survives a re-read; the feature class tolerance is used only for
                // the first read.
                if (!measureStart.HasValue || measureStart.Value.Value != value)
                {
                    // Reuse the earlier tolerance when present so a changed measure keeps the same
                    // comparison precision as before.
                    measureStart = new DoubleWithTolerance(value, measureStart?.Tolerance ?? Tolerance.Create(FeatureClass.Tolerance));
                }

                return measureStart.Value;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_START);

                // Only the numeric part is stored; the tolerance of the given value is not written
                // to the attribute and is not copied into the cached field.
                attribute.Value = value.Value;
            }
        }

        /// <summary>
		/// The Measure of the End of the Segment
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MEASURE_END)]
        [NotNull]
        public DoubleWithTolerance MeasureEnd
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END);

                var value = attribute.ValueDouble;

                // Same caching rule as MeasureStart: rebuild only when the stored double changed,
                // keeping any earlier tolerance.
                if (!measureEnd.HasValue || measureEnd.Value.Value != value)
                {
                    // Reuse the earlier tolerance when present, otherwise fall back to the feature
                    // class tolerance.
                    measureEnd = new DoubleWithTolerance(value, measureEnd?.Tolerance ?? Tolerance.Create(FeatureClass.Tolerance));
                }

                return measureEnd.Value;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_END);

                // Only the numeric part is stored; the tolerance of the given value is not written
                // to the attribute and is not copied into the cached field.
                attribute.Value = value.Value;
            }
        }

        /// <summary>
		/// Whether the Segment direction is from Measure 0 to the extent
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MEASURE_DIRECTION)]
        public bool MeasureDirection
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION);

                return attribute.ValueBool;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURE_DIRECTION);

                attribute.Value = value;
            }
        }

        /// <summary>
		/// Get the Axis that is pointed to in FID_AXIS
		/// </summary>
		/// <returns></returns>
		[CanBeNull]
        public Axis GetAxis()
        {
            // A failed lookup leaves axis null, which is returned as is.
            Axis.TryGet(Connection, AxisFID, LRS.Prefix, out var axis);

            return axis;
        }

        /// <summary>
		/// Get the Segment that is pointed to in SegmentFID
		/// </summary>
		/// <returns></returns>
		[CanBeNull]
        public Segment GetSegment()
        {
            // Depends on FeatureClassIDSegment, which may itself fill in a missing class ID before
            // the feature is read.
            var segmentFeature = SegmentFeatureClass.GetFeature(SegmentFID);

            // find the segment between the desired measures
            Segment.TryGet(segmentFeature, this, out var segment);

            return segment;
        }

        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass is null)
            {
                Log.Debug("argument is null");

                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }

            var lrs = featureClass.Connection.LrsDefinitions.GetWithFC(featureClass, null).FirstOrDefault();

            // Only the LRS's axis segment table qualifies; a class in the same LRS with another
            // role is rejected.
            if (lrs == null || !string.Equals(featureClass.Name, lrs.AxisSegmentTableName, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <returns>True if the feature is used as an <see cref="AxisSegment"/> feature</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature is null)
            {
                Log.Debug("argument is null");

                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            var lrs = feature.FeatureClass.Connection.LrsDefinitions.GetWithFC(feature.FeatureClass, null).FirstOrDefault();

            // Same rule as IsValidFeatureClass, applied to the feature's own class.
            if (lrs == null || !string.Equals(feature.FeatureClass.Name, lrs.AxisSegmentTableName, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a list of Axis Segment Features
        /// </summary>
        /// <param name="axisSegmentFeatures">Features to validate</param>
        /// <param name="updateMissingFClassID">Whether to try to update missing FClassID using Segment FIDs</param>
        /// <returns>A list of validation exceptions</returns>
        /// <exception cref="ArgumentNullException"><paramref name="axisSegmentFeatures"/> is null</exception>
        public static IEnumerable<ValidationException> ValidateFeatures([NotNull] IEnumerable<Feature> axisSegmentFeatures, bool updateMissingFClassID = true)
        {
            if (axisSegmentFeatures is null)
            {
                throw new ArgumentNullException(nameof(axisSegmentFeatures));
            }

            // Materialised once so the later checks enumerate the input only one time; nullable
            // reads keep DB nulls apart from real values.
            var data = axisSegmentFeatures
                .Select(f => new
                {
                    FID = f.FID,
                    AxisFID = f.Attributes
                        .Get(ATTRIBUTE_FID_AXIS).ValueNullableLong,

                    SegmentFID = f.Attributes
                        .Get(ATTRIBUTE_FID_SEGMENT).ValueNullableLong,

                    SegmentFClassID = f.Attributes
                        .Get(ATTRIBUTE_F_CLASS_ID_SEGMENT).ValueNullableLong,
                    Feature = f
                })
                .ToList();

            // An empty batch yields nothing and never touches a connection.
            if (data.Count == 0)
            {
                yield break;
            }

            // All features are assumed to share the connection of the first one.
            var connection = data[0].Feature.FeatureClass.Connection;

            var noAxisFID = data.Any(d => !d.AxisFID.HasValue);

            if (noAxisFID)
            {
                var value = data.Where(d => !d.AxisFID.HasValue).Select(d => d.FID);

                yield return new MissingValueException(Resources.AxisSegment_ValidateFeatures_AxisFIDNotDefined(value.JoinToString(", ")), ATTRIBUTE_FID_AXIS, value);
            }

            var noSegmentFID = data.Any(d => !d.SegmentFID.HasValue);

            if (noSegmentFID)
            {
                var value = data.Where(d => !d.SegmentFID.HasValue).Select(d => d.FID);

                yield return new MissingValueException(Resources.AxisSegment_ValidateFeatures_SegmentFIDNodeDefined(value.JoinToString(", ")), ATTRIBUTE_FID_SEGMENT, value);
            }

            // Axis lookups run only when every record has an axis FID, because the .Value calls
            // below would throw on a null.
            if (!noAxisFID)
            {
                var axisFIDs = data
                    .Select(d => d.AxisFID.Value).Distinct().ToList();

                var axisFCWithFIDs = connection.FeatureClasses
                    .GetFeatureClassesWithFIDs(axisFIDs);

                // Duplicates were removed above, so a total smaller than the distinct count means
                // some FIDs belong to no feature class. Example: 3 distinct FIDs with 2 found
                // reports the third.
                if (axisFCWithFIDs.Sum(e => e.Value.Count) < axisFIDs.Count)
                {
                    var foundAxisFIDsHash = axisFCWithFIDs.SelectMany(e => e.Value).ConvertToHashSet(fid => fid);

                    var notFoundAxes = axisFIDs.Where(fid => !foundAxisFIDsHash.Contains(fid));

                    yield return new FeaturesNotFoundException(Resources.AxisSegment_ValidateFeatures_AxesNotFound(notFoundAxes.JoinToString(", ")), notFoundAxes);
                }

                // An axis is valid if its class is the axis table of any LRS on the connection,
                // not necessarily the record's own LRS.
                var axisTableNames = connection.LrsDefinitions.Select(lrs => lrs.AxisTableName).ConvertToHashSet(StringComparer.OrdinalIgnoreCase);

                var invalidAxis = axisFCWithFIDs.Where(e => !axisTableNames.Contains(e.Key.Name)).SelectMany(e => e.Value);

                if (invalidAxis.Any())
                {
                    yield return new InvalidFeatureClassException(Resources.AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass(invalidAxis.JoinToString(", ")), invalidAxis);
                }
            }

            // Segment checks need every segment FID, so any missing one ends validation here,
            // after the axis checks have run.
            if (noSegmentFID)
            {
                yield break;
            }

            var segmentFIDs = data
                .Select(d => d.SegmentFID.Value).Distinct().ToList();

            var segmentFCWithFIDs = connection.FeatureClasses
                .GetFeatureClassesWithFIDs(segmentFIDs);

            if (segmentFCWithFIDs.Sum(e => e.Value.Count) < segmentFIDs.Count)
            {
                var foundSegmentFIDsHash = segmentFCWithFIDs.SelectMany(e => e.Value).ConvertToHashSet(fid => fid);

                var notFoundSegments = segmentFIDs.Where(fid => !foundSegmentFIDsHash.Contains(fid));

                yield return new FeaturesNotFoundException(Resources.AxisSegment_ValidateFeatures_SegmentsNotFound(notFoundSegments.JoinToString(", ")), notFoundSegments);
            }

            // Records are grouped by their own table's LRS so each segment class is checked
            // against the LRS it belongs to.
            var group = data.GroupBy(d => connection.LrsDefinitions.GetWithFC(d.Feature.FeatureClass, null).FirstOrDefault()).ToDictionary(g => g.Key, g => g.Select(d => d));

            var segmentFIDfcIDDict = segmentFCWithFIDs.SelectMany(e => e.Value.Select(v => new { FID = v, FC = e.Key })).ToDictionary(e => e.FID, e => e.FC.ID);

            // Only segments that were found are tested; a found segment whose class lacks the
            // Segment role in the record's LRS is reported.
            var invalidSegmentFeatureClasses = group.SelectMany(e => e.Value.Where(v => segmentFIDfcIDDict.ContainsKey(v.SegmentFID.Value)).GroupBy(v => segmentFIDfcIDDict[v.SegmentFID.Value]).Where(g =>
            {
                var fcID = g.Key;
                return !e.Key.FeatureClasses.TryGet(fcID, Role.Segment, out var foundFC);
            }).SelectMany(g => g)).Select(d => d.SegmentFID.Value).Distinct().ToList();

            if (invalidSegmentFeatureClasses.Count > 0)
            {
                yield return new InvalidFeatureClassException(Resources.AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses(invalidSegmentFeatureClasses.JoinToString(", ")), invalidSegmentFeatureClasses);
            }

            // A stored class ID that differs from the class that actually holds the segment FID is
            // reported; a null class ID is handled in the next step.
            var invalidSegmentFClassIDs = data.Where(d => d.SegmentFClassID.HasValue && segmentFIDfcIDDict.TryGetValue(d.SegmentFID.Value, out var fcid) && fcid != d.SegmentFClassID.Value).Select(d => d.SegmentFID.Value).ToList();

            if (invalidSegmentFClassIDs.Count != 0)
            {
                yield return new InvalidFeatureClassException(Resources.AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures(invalidSegmentFClassIDs.JoinToString(", ")), invalidSegmentFClassIDs);
            }

            // Null class IDs are filled from the lookup; this write happens only when the caller
            // enumerates the result to its end.
            if (updateMissingFClassID)
            {
                data.Where(d => !d.SegmentFClassID.HasValue)
                    .ForEach(d =>
                    {
                        if (segmentFIDfcIDDict.TryGetValue(d.SegmentFID.Value, out var fcID))
                        {
                            d.Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_SEGMENT).Value = fcID;
                        }
                    });
            }
        }

        /// <summary>
        /// Create an <see cref="AxisSegment"/> that is not added to the database.
        /// </summary>
        /// <param name="connection">The connection in which to create the <see cref="AxisSegment"/>.</param>
        /// <param name="lrsPrefix">The <see cref="Data.Doc.Lrs.Lrs.Prefix"/> with which to create the <see cref="AxisSegment"/>.</param>
        /// <returns>An <see cref="AxisSegment"/> with the given <paramref name="lrsPrefix"/> that is not yet present in the DB.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c></exception>
        /// <exception cref="LrsInvalidOperationException"><paramref name="lrsPrefix"/> could not be found in the <see cref="Connection.LrsDefinitions"/>.</exception>
        [NotNull]
        public static AxisSegment CreateNew([NotNull] TBConnection connection, string lrsPrefix)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (!connection.LrsDefinitions.TryGet(lrsPrefix, out var lrs))
            {
                throw new LrsInvalidOperationException(Resources.CreateNew_LRS_with_the_prefix_not_found(lrsPrefix));
            }

            var featureClass = connection.FeatureClasses.Get(lrs.AxisSegmentTableName);

            // The feature is created but not saved; the caller decides when to add it.
            var feature = featureClass.CreateFeature();

            if (!TryGet(feature, out var axisSegment))
            {
                // Reached only if the new feature fails IsValidFeature, which means the LRS table
                // name resolves to a class that does not match back to that LRS.
                throw new InvalidOperationException("Failed to create an AxisSegment wrapper");
            }

            return axisSegment;
        }

        /// <summary>
        /// Try to get an <see cref="AxisSegment"/> in the <paramref name="connection"/> with given <paramref name="fid"/>.
        /// </summary>
        /// <param name="connection">The connection in which to find the feature with the given <paramref name="fid"/></param>
        /// <param name="fid">The <see cref="Feature.FID"/> of the <see cref="AxisSegment"/> to find.</param>
        /// <param name="axisSegment">The <see cref="AxisSegment"/> in the <paramref name="connection"/> with the given <paramref name="fid"/>, or <c>null</c> if no feature exist or if the feature found with the given <paramref name="fid"/> isn't an axis segment.</param>
        /// <returns><c>true</c> if an <see cref="AxisSegment"/> was found in the <paramref name="connection"/> with the given <paramref name="fid"/>, <c>false</c> if not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c></exception>
        [CanBeNull]
        public static bool TryGet([NotNull] TBConnection connection, long fid, out AxisSegment axisSegment)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // The class is found from the FID first because the FID alone does not say which table
            // holds it.
            if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { fid }).TryGetFirst(out var kvp))
            {
                Log.WarnFormat("Feature class not found for axis segment {0}", fid);
                axisSegment = null;
                return false;
            }

            var fc = kvp.Key;

            var feature = fc.GetFeature(fid);

            if (feature is null)
            {
                axisSegment = null;
                return false;
            }

            // The feature may be in a table that is not an axis segment table; TryGet then returns
            // false.
            return TryGet(feature, out axisSegment);
        }

        /// <summary>
        /// Try to get an <see cref="AxisSegment"/> from the given <paramref name="feature"/>.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to get the <see cref="AxisSegment"/> from.</param>
        /// <param name="axisSegment">The <see cref="AxisSegment"/> created from the <paramref name="feature"/>, or <c>null</c> if the <paramref name="feature"/> isn't an axis segment.</param>
        /// <returns><c>true</c> if an <see cref="AxisSegment"/> was created with the given <paramref name="feature"/>, <c>false</c> if not.</returns>
        [CanBeNull]
        public static bool TryGet([CanBeNull] Feature feature, out AxisSegment axisSegment)
        {
            if (feature is null || !IsValidFeature(feature))
            {
                axisSegment = null;
                return false;
            }

            axisSegment = new AxisSegment(feature);

            return true;
        }

        /// <summary>
        /// Get all <see cref="AxisSegment"/>s in the <paramref name="connection"/> with given <paramref name="fids"/>.
        /// </summary>
        /// <param name="connection">The connection in which to find the features with the given <paramref name="fids"/></param>
        /// <param name="fids">The <see cref="Feature.FID"/> of the <see cref="AxisSegment"/> to find.</param>
        /// <returns>A list of <see cref="AxisSegment"/>s in the <paramref name="connection"/> with the given <paramref name="fids"/>, or an empty list if no features exist at the <paramref name="fids"/></returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><paramref name="fids"/> is <c>null</c></exception>
        [NotNull]
        public static IEnumerable<AxisSegment> Get([NotNull] TBConnection connection, [NotNull] IEnumerable<long> fids)
        {
            if (fids is null)
            {
                throw new ArgumentNullException(nameof(fids));
            }

            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var featureClassFIDs = connection.FeatureClasses.GetFeatureClassesWithFIDs(fids);

            foreach (var fcFid in featureClassFIDs)
            {
                // Classes are picked by name suffix, and TryGet below still checks each feature
                // against an LRS definition.
                if (fcFid.Key.Name.EndsWith("AXIS_SEGMENT", StringComparison.InvariantCultureIgnoreCase))
                {
                    var qTable = new QTable((Table)fcFid.Key);

                    var qField = new QField(qTable, "FID");

                    // batch up the query so we don't throw Argument out of range exceptions if the number of
                    // records we're trying to select is too large
                    var conditions = Condition.In(qField, fcFid.Value).Split(connection);

                    // Each split condition covers one part of the FID list, so results arrive part
                    // by part.
                    foreach (var condition in conditions)
                    {
                        var features = fcFid.Key.GetFeatures(withGeometry: false, condition);

                        foreach (var feature in features)
                        {
                            if (TryGet(feature, out var axisSegment))
                            {
                                yield return axisSegment;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets all <see cref="AxisSegment"/>s in the <paramref name="connection"/> with given <paramref name="fidSegmentGeom"/>.
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> in which the segment resides</param>
        /// <param name="fidSegmentGeom">The <see cref="Feature.FID"/> of the segment.</param>
        /// <returns>A list of <see cref="AxisSegment"/>s in the <paramref name="connection"/> that line up with the segment.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c></exception>
        public static IEnumerable<AxisSegment> GetWithSegment([NotNull] TBConnection connection, long fidSegmentGeom)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            
            // Unlike FeatureClassIDSegment, this uses the cached single-FID lookup.
            var segmentGeomFC = connection.FeatureClasses.GetFeatureClassWithFID(fidSegmentGeom);

            // One segment class may serve several LRS definitions, so each one's axis segment
            // table is searched.
            var lrsDefs =
                connection.LrsDefinitions.GetWithFC(segmentGeomFC, Role.Segment);

            foreach (var lrsDef in lrsDefs)
            {
                var fcAxSegments = connection.FeatureClasses.Get(lrsDef.AxisSegmentTableName);

                var segmentFIDField = new QField((Table)fcAxSegments, ATTRIBUTE_FID_SEGMENT);

                // from the FClassID, get the records of AXIS_SEGMENT connected to the same Segment
                var axSegmentFeatures =
                    fcAxSegments.GetFeatures(false, Condition.Equals(segmentFIDField, fidSegmentGeom), null);

                foreach (var axSegFeat in axSegmentFeatures)
                {
                    if (TryGet(axSegFeat, out var axisSegment))
                    {
                        yield return axisSegment;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Segment FClassIDs fromm the segment feature
        /// </summary>
        /// <param name="connection">the TBConnection to get the axis segments from</param>
        /// <param name="axisSegmentTableName">The name of the axis segment table</param>
        [NotNull]
        public static IEnumerable<long> GetSegmentFeatureClassIds([NotNull] TBConnection connection, [NotNull] string axisSegmentTableName)
        {
            // A null or empty table name yields no IDs instead of failing.
            if (string.IsNullOrEmpty(axisSegmentTableName))
            {
                yield break;
            }

            var table = new QTable(axisSegmentTableName);

            var fieldSegmentFClassID = new QField(table, ATTRIBUTE_F_CLASS_ID_SEGMENT);

            var records = new Query()
                .Select(fieldSegmentFClassID)
                .Distinct
                .From(table)
                .Execute(connection);

            foreach (var record in records)
            {
                // Rows whose class ID is still null are skipped.
                var classId = record.GetInt64(0);
                if (classId.HasValue)
                {
                    yield return classId.Value;
                }
            }
        }

        /// <summary>
        /// Create an <see cref="AxisSegment"/> that is not added to the database.
        /// </summary>
        /// <param name="connection">The connection in which the given <paramref name="axisFID"/> resides.</param>
        /// <param name="axisFID">The FID of the <see cref="IAxis"/> feature to create the <see cref="AxisSegment"/> for.</param>
        /// <returns>An <see cref="AxisSegment"/>, or <c>null</c> if a matching <see cref="Data.Doc.Lrs.Lrs"/> could not be found.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c></exception>
        public static AxisSegment CreateNew([NotNull] TBConnection connection, long axisFID)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // The class is looked up from the axis FID to find which LRS the new record belongs
            // to.
            if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { axisFID }).TryGetFirst(out var kvp))
            {
                Log.WarnFormat("Feature Class not found for axis {0}", axisFID);
                return null;
            }

            var featureClass = kvp.Key;

            // Uses the first LRS that contains the axis class; if none does, null is returned.
            if (!connection.LrsDefinitions.GetWithFC(featureClass, null).TryGetFirst(out var lrs))
            {
                return null;
            }

            var axisSegment = CreateNew(lrs);

            if (axisSegment != null)
            {
                // Only the axis FID is set; segment and measure fields stay at their defaults.
                axisSegment.AxisFID = axisFID;
            }

            return axisSegment;
        }

        /// <summary>
        /// Create an <see cref="AxisSegment"/> that is not added to the database.
        /// </summary>
        /// <param name="lrs">The LRS definition that describes this AxisSegment</param>
        /// <returns>An <see cref="AxisSegment"/> with the given <paramref name="lrs"/></returns>
        /// <exception cref="ArgumentNullException"><paramref name="lrs"/> is <c>null</c></exception>
        public static AxisSegment CreateNew([NotNull] Data.Doc.Lrs.Lrs lrs)
        {
            if (lrs is null)
            {
                throw new ArgumentNullException(nameof(lrs));
            }

            var featureClass = lrs.Connection.FeatureClasses.Get(lrs.AxisSegmentTableName);

            var feature = featureClass.CreateFeature();

            // The result of TryGet is not checked, so a feature that fails validation gives null.
            TryGet(feature, out var axisSegment);

            return axisSegment;
        }

        /// <summary>
        /// Get the <see cref="AxisSegment"/> of an <paramref name="axisSegmentFeature"/>.
        /// </summary>
        /// <param name="axisSegmentFeature">The <see cref="Feature"/> to create the <see cref="AxisSegment"/> from.</param>
        /// <returns>The <see cref="AxisSegment"/> from the <paramref name="axisSegmentFeature"/>, or <c>null</c> if it could not be created.</returns>
        [CanBeNull]
        public static AxisSegment Get([CanBeNull] Feature axisSegmentFeature)
        {
            if (axisSegmentFeature is null)
            {
                return null;
            }

            if (!TryGet(axisSegmentFeature, out var axisSegment))
            {
                return null;
            }

            return axisSegment;
        }

        public bool Equals(ILRSDataTable other) => Equals(other as AxisSegment);

        public bool Equals(AxisSegment other)
        {
            if (other is null)
            {
                return false;
            }

            // Equality rests only on FID, so two records not yet saved may compare equal if their
            // FIDs match.
            return FID == other.FID;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);
    }
}
