/*
 * Wraps one feature of an LRS axis table and provides the operations that read or rewrite
 * everything linked to that axis: segments and assets (reached through link tables whose names
 * come from the matching Lrs definition) and route segments. The readers build measure-filtered
 * queries keyed on FID_AXIS; where several feature classes are involved, they merge per-class
 * streams that are each sorted by measure into one ordered sequence. SplitAt, MergeWith and
 * Reverse load segments into the LRS API axis model, recompute measures and geometry there, and
 * write the results back. SplitAt and MergeWith also create new axes and delete the source axes.
 * Bulk writes run inside scopes that detach named feature rules from the connection's rule engine
 * and reattach them when the scope is disposed.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Utilities;
using System.Reflection;
using System.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    /// <summary>
    /// Instances can only be built through TryGet, Get or CreateNew, because the constructor is
    /// private, so every wrapper has passed IsValidFeature. Two wrappers are equal when their FID
    /// values match, whatever feature object or connection backs them.
    /// </summary>
    public class Axis : GeometryFeatureItem, ILRSDataTable, IEquatable<Axis>
    {
        /// <summary>
        /// One logger is resolved from the declaring type through reflection and is shared by all
        /// instances and by the static factory methods.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);

        /// <summary>
        /// Used both by the FeatureAttribute mapping on Name and by the direct attribute lookups in
        /// Name's getter and setter, so renaming the column only needs this constant changed.
        /// </summary>
        public const string ATTRIBUTE_NAME = "NAME";

        /// <summary>
        /// Reached only from TryGet(Feature, out Axis) after IsValidFeature has accepted the
        /// feature, so the wrapped feature always belongs to a class that its first Lrs definition
        /// names as the axis table.
        /// </summary>
        private Axis([NotNull] Feature feature) : base(feature) { }

        /// <summary>
        /// A class is accepted only when the first Lrs definition the connection returns for it
        /// names this class as its axis table, compared by name ignoring case. A class that the
        /// definition uses as a segment, asset or route table is rejected. A null class logs a
        /// debug line and returns false.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // The IsDebugEnabled guard avoids building the formatted message when debug logging is
            // off, because this check can run for every wrapped feature.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }

            // Only the first definition returned for the class is checked. If that definition uses
            // the class in another role, the result is false even when a later definition would
            // name it as its axis table.
            if (!featureClass.Connection.LrsDefinitions.GetWithFC(featureClass, null).TryGetFirst(out Data.Doc.Lrs.Lrs lrs) 
                || !string.Equals(lrs.AxisTableName, featureClass.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same axis-table rule as IsValidFeatureClass, but starts from a feature. It
        /// is static so that TryGet can validate a feature before any Axis instance exists. It is
        /// also the only gate the factory methods use.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            if (!feature.FeatureClass.Connection.LrsDefinitions.GetWithFC(feature.FeatureClass, null).TryGetFirst(out Data.Doc.Lrs.Lrs lrs)
                || !string.Equals(lrs.AxisTableName, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets or sets the geometry of this <see cref="Axis"/>
        /// </summary>
        [CanBeNull]
        public new MultiLineString Geometry
        {
            // The cast assumes the base geometry is a MultiLineString or null. A stored geometry
            // of any other type raises InvalidCastException here rather than returning null.
            get => (MultiLineString)base.Geometry;
            set => base.Geometry = value;
        }

        /// <summary>
        /// Gets or sets the name of an <see cref="Axis"/>
        /// </summary>
        [NotNull, FeatureAttribute(ATTRIBUTE_NAME), DynamicPropertyColumn(typeof(TBTextBoxColumn), "Axis_ColumnName_Name", typeof(Axis))]
        public string Name
        {
            get
            {
                // Each call reads the NAME attribute from the wrapped feature, so changes made
                // through the Feature object are seen at once. The setter only assigns the
                // attribute value; SplitAt and MergeWith follow it with Insert or Update to store
                // it.
                Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME);
                attribute.Value = value;
            }
        }

        public Data.Doc.Lrs.Lrs LRS
        {
            get
            {
                // Resolved on every access by scanning the connection's Lrs definitions for the
                // one whose AxisTableName equals this feature class's name, ignoring case. Nothing
                // is cached, so a method that reads LRS several times repeats the scan each time.
                // When no definition matches, the getter throws InvalidOperationException instead
                // of returning null.
                if (!Connection.LrsDefinitions.TryGetFirst(out Data.Doc.Lrs.Lrs def, l => string.Equals(l.AxisTableName, FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException(Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
                }

                return def;
            }
        }


        /// <summary>
        /// Gets the list of <see cref="Segment"/> of generic features linked to this <see cref="Axis"/>.
        /// Optinally provide a start and/or end measure to get a subcollection of <see cref="AxisSegment"/>.
        /// Prefer this method if you only require <see cref="Segment"/> which are part of a certain measure interval or if
        /// you need all <see cref="Segment"/> linked to an <see cref="Axis"/>
        /// </summary>
        /// <param name="fromMeasure">measure from where to start the search</param>
        /// <param name="toMeasure">measure where to end the search</param>
        /// <returns></returns>
        [NotNull]
        public IEnumerable<Segment> GetSegments(double? fromMeasure = null, double? toMeasure = null)
        {
            // Holds one live enumerator per segment feature class that still has rows. Each
            // enumerator already yields rows sorted by MEASURE_START and then MEASURE_END, so the
            // loop below only has to compare the current heads to produce one sequence ordered
            // across all classes.
            List<IEnumerator<Segment>> segmentFeatureClassEnumerators = new();
            // Class ids come from the link table for this Lrs. Every id must be registered in the
            // definition with the Segment role; otherwise LrsInvalidOperationException is thrown.
            // Because this method is an iterator, that happens on the first MoveNext, before any
            // segment is yielded.
            foreach (long fClassId in AxisSegment.GetSegmentFeatureClassIds(Connection, LRS.AxisSegmentTableName))
            {
                LrsFeatureClass lrsFclass = LRS.FeatureClasses
                                               .Where(fc => fc.LrsRole == Role.Segment && fc.FeatureClassId == fClassId).FirstOrDefault();
                if (lrsFclass == null)
                {
                    throw new LrsInvalidOperationException(Resources.Exception_FclassIdIsNotPartOfLRSDefinition(fClassId.ToString()));
                }

                // MoveNext is called once here so that Current is valid for comparison. A class
                // with no rows in the requested range is left out of the list and never takes part
                // in the merge.
                IEnumerator<Segment> enumerator = GetSegments(lrsFclass, fromMeasure, toMeasure).GetEnumerator();
                if (enumerator.MoveNext())
                {
                    segmentFeatureClassEnumerators.Add(enumerator);
                }
            }
            while (segmentFeatureClassEnumerators.Count > 0)
            {
                // Picks the head with the smallest MeasureStart. Ties keep the earlier index
                // because the comparison is strict: heads at 10, 4 and 4 pick index 1. A head
                // whose MeasureStart is null never wins the lifted comparison, so when every head
                // is null, index 0 is taken.
                int indexSmallestMeasure = 0;
                double smallestMeasureStart = double.MaxValue;
                for (int i = 0; i < segmentFeatureClassEnumerators.Count; i++)
                {
                    IEnumerator<Segment> enumerator = segmentFeatureClassEnumerators[i];
                    if (enumerator.Current.MeasureStart < smallestMeasureStart)
                    {
                        indexSmallestMeasure = i;
                        smallestMeasureStart = enumerator.Current.MeasureStart.Value;
                    }
                }

                // Current is captured before MoveNext, because advancing replaces it. An
                // enumerator that runs out is disposed and removed, so the while loop ends once
                // every class has been drained. The captured segment is yielded only after the
                // bookkeeping is done.
                Segment nextSegment = segmentFeatureClassEnumerators[indexSmallestMeasure].Current;
                if (!segmentFeatureClassEnumerators[indexSmallestMeasure].MoveNext())
                {
                    segmentFeatureClassEnumerators[indexSmallestMeasure].Dispose();
                    segmentFeatureClassEnumerators.RemoveAt(indexSmallestMeasure);
                }
                yield return nextSegment;
            }

        }
        /// <summary>
        /// Returns a lazily filtered sequence from the link table for one segment class, or for all
        /// classes when fclass is null. The method is not an iterator, so a non-Segment role throws
        /// at call time, not on enumeration.
        /// </summary>
        [NotNull]
        private IEnumerable<Segment> GetSegments([CanBeNull] LrsFeatureClass fclass, double? fromMeasure = null, double? toMeasure = null)
        {
            if (fclass != null && fclass.LrsRole != Role.Segment)
            {
                throw new InvalidOperationException("Can only fetch segments on segment feature classes");
            }

            FeatureClass axisSegmentFClass = this.Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);
            // The measure bounds below are widened by the tolerance of the definition's first
            // Segment-role class. First throws InvalidOperationException when the definition lists
            // no Segment-role class.
            var linearReferencing = LRS.FeatureClasses.Where(f => f.LrsRole == Role.Segment).First();
            double measureTolerance = linearReferencing?.FeatureClass.Tolerance ?? Tolerance; // anyway only one type of segment feature class in lrs allowed

            // FID_AXIS restricts the rows to this axis. The optional F_CLASS_ID_SEGMENT condition
            // narrows them to the one class the merge in the public overload asks for.
            Condition qCondition = new QField("FID_AXIS") == this.FID;
            if (fclass != null)
            {
                qCondition &= new QField("F_CLASS_ID_SEGMENT") == fclass.FeatureClass.ID;
            }
            if (fromMeasure != null)
            {
                // The lower bound moves down by the tolerance, so a segment whose stored start
                // lies just below fromMeasure still matches. Example: fromMeasure 100 with
                // tolerance 0.01 becomes MEASURE_START >= 99.99.
                double fromMeasureWithTolerance = fromMeasure.Value - measureTolerance;
                qCondition &= new QField("MEASURE_START") >= fromMeasureWithTolerance;
            }
            if (toMeasure != null)
            {
                // The upper bound moves up by the tolerance: toMeasure 200 with tolerance 0.01
                // becomes MEASURE_END <= 200.01. Together the two conditions keep only segments
                // that lie inside the widened range, not segments that merely overlap it.
                double toMeasureWithTolerance = toMeasure.Value + measureTolerance;
                qCondition &= new QField("MEASURE_END") <= toMeasureWithTolerance;
            }
            // Sorting by start and then end is what lets the public GetSegments merge the
            // per-class streams by comparing their heads only. Removing either key breaks the
            // global order of the merged result.
            var orderByMeasureAsc = new OrderByExpression[] { new OrderByExpression(new QField("MEASURE_START"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending), new OrderByExpression(new QField("MEASURE_END"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending) };
            // A link row that AxisSegment.TryGet rejects, or whose segment feature cannot be
            // loaded from its FID and class id, becomes null and is filtered out without an error.
            // The result can therefore be shorter than the link row count.
            IEnumerable<Segment> segments = axisSegmentFClass.GetFeatures(null, qCondition, orderByMeasureAsc)
                                                             .Select(feature =>
                                                                     {
                                                                         if (!AxisSegment.TryGet(feature, out AxisSegment axisSegmentGeneric))
                                                                         {
                                                                             return null;
                                                                         }
                                                                         if (!Segment.TryGet(axisSegmentGeneric.SegmentFID, axisSegmentGeneric.FeatureClassIDSegment, axisSegmentGeneric, out Segment segment))
                                                                         {
                                                                             return null;
                                                                         }
                                                                         return segment;
                                                                     })
                                                             .Where(x => x != null);
            return segments;
        }

        /// <summary>
        /// Gets the segments part of this <see cref="Axis"/> a point is part of within the <see cref="LrsSettings.GetInstance(Connection,Autodesk.Map.IM.Settings.Dependency)">Max point tolerance</see> defined for this Lrs
        /// </summary>
        /// <param name="points">the point to test whether it is part of the segments. Values can also be line strings.</param>
        /// <param name="endPointsOnly">set if geometries should be tested only for its endpoints instead of all geometry</param>
        /// <param name="withGeometry">set to <c>true</c> if the geometry of the segment should also be fetched</param>
        /// <param name="segmentFIDsToIgnore">Set of segment fids that will not be queried for. Caution: this parameter will not be updated by this function.</param>
        /// <returns>The <see cref="AxisSegment.AxisFID"/> and <see cref="Segment.FID"/> of the feature that intersects with the single point.</returns>
        public IEnumerable<Segment> GetSegments(IEnumerable<Point> points, bool endPointsOnly = false, bool withGeometry = false, HashSet<long> segmentFIDsToIgnore = null)
        {
            // The spatial relation depends on the mode: Touch when only the endpoints of the
            // segments should count, AnyInteract when any contact with a segment's geometry
            // qualifies. The same mask is used for every point and every class.
            var searchGeometryMask = new Spatial_Mask.Struct();

            if (endPointsOnly)
            {
                searchGeometryMask.Touch = true;
            }
            else
            {
                searchGeometryMask.AnyInteract = true;
            }

            // A fresh empty set replaces null so the filter below can call Contains without a null
            // check. The caller's set is only read, never changed.
            if (segmentFIDsToIgnore == null)
            {
                segmentFIDsToIgnore = new HashSet<long>();
            }

            FeatureClass axisSegmentFC = Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);
            // Each segment class used by this axis is handled separately, because the spatial FID
            // lookup runs on one feature class at a time. All segments of one class are yielded
            // before the next class starts, so the output is not ordered by measure.
            foreach (FeatureClass segmentFC in GetDistinctSegmentFeatureClassIds().Select(fclassId => Connection.FeatureClasses.Get(fclassId)))
            {
                IEnumerable<long> segmentFIDs = Enumerable.Empty<long>();
                // Concat only chains the per-point FID sequences. The Distinct below removes a FID
                // that more than one point found, for example a segment touched at both of its
                // ends.
                foreach (Point p in points)
                {
                    segmentFIDs = segmentFIDs.Concat(segmentFC.GetFeatureIDs(searchGeometryMask, p));
                }

                segmentFIDs = segmentFIDs.Distinct().Where(fid => !segmentFIDsToIgnore.Contains(fid));

                // Spatial hits can belong to segments linked to other axes. Joining them with this
                // axis's link rows keeps only the segments of this axis. The dictionary is keyed
                // by segment FID, so two link rows for the same segment on this axis would make
                // ToDictionary throw ArgumentException.
                var axisSegments = axisSegmentFC.GetFeatures(false, new QField("FID_AXIS") == this.FID 
                                                    & new QField("FID_SEGMENT").In(segmentFIDs))
                                    .Select(f =>
                                            {
                                                // A link row that cannot be wrapped is logged with
                                                // its FID, and the search continues with the
                                                // remaining rows.
                                                if (!AxisSegment.TryGet(f, out var axisSegment))
                                                {
                                                    Log.ErrorFormat("Failed to load axis segment {0}", f.FID);
                                                }
                                                return axisSegment;
                                            })
                                    .Where(a => a != null)
                                    .ToDictionary(a => a.SegmentFID);

                // Segment features are fetched by the FIDs that survived the axis filter, with
                // geometry only when withGeometry is set. Each feature is then paired back with
                // its link row by FID before it is wrapped. Features without a pairing, or that
                // Segment.TryGet rejects, are skipped.
                var features = segmentFC.GetFeatures(withGeometry, axisSegments.Values.Select(a => a.SegmentFID));
                foreach (Feature feature in features)
                {
                    if (axisSegments.TryGetValue(feature.FID, out AxisSegment axisSegment)
                        && Segment.TryGet(feature, axisSegment, out Segment s))
                    {
                        yield return s;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="Segment">segments</see> of this <see cref="Axis"/> with the given feature ids
        /// </summary>
        /// <param name="segmentFIDs">the feature ids of the segments</param>
        /// <param name="withGeometry">set to <c>true</c> if the geometry of the segment should also be fetched</param>
        /// <returns></returns>
        public IEnumerable<Segment> GetSegments(IEnumerable<long> segmentFIDs, bool withGeometry)
        {
            // The dictionary maps each owning feature class to its subset of the requested FIDs,
            // so each class is read with one query on its own FIDs.
            IDictionary<FeatureClass, ICollection<long>> segmentFClasses = Connection.FeatureClasses.GetFeatureClassesWithFIDs(segmentFIDs);
            FeatureClass axisSegmentFC = Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);

            foreach(var segmentFClassIt in segmentFClasses)
            {
                // Both queries are sorted ascending by segment FID, so the loop below can walk
                // them in step like a sorted merge join instead of looking each row up.
                IEnumerable<Feature> segmentFRows = segmentFClassIt.Key.GetFeatures(withGeometry, new QField("FID").In(segmentFClassIt.Value), new OrderByExpression(new QField("FID"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending));
                // The link query filters on the full segmentFIDs list, not only this class's
                // subset. Link rows for segments of other classes find no partner in the loop and
                // are stepped over.
                IEnumerable<Feature> axisSegmentRows = axisSegmentFC.GetFeatures(false, new QField("FID_AXIS") == this.FID
                                    & new QField("FID_SEGMENT").In(segmentFIDs), new OrderByExpression(new QField("FID_SEGMENT"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending));

                var segmentEnumerator = segmentFRows.GetEnumerator();
                var axisSegmentEnumerator = axisSegmentRows.GetEnumerator();
                // Both streams must yield a first row. If either is empty, nothing is produced for
                // this class and the loop moves on to the next class.
                bool canBeNexted = segmentEnumerator.MoveNext() && axisSegmentEnumerator.MoveNext();

                while (canBeNexted && segmentEnumerator.Current != null && axisSegmentEnumerator.Current != null)
                {
                    Feature segmentF = segmentEnumerator.Current;
                    Feature axisSegmentF = axisSegmentEnumerator.Current;
                    long axisSegmentsSegmentFID = axisSegmentF.Attributes.Get("FID_SEGMENT").ValueLong;
                    // Matching FIDs that both wrap successfully are yielded, and both sides
                    // advance. Example: segment FIDs 3, 5, 8 and link FIDs 5, 8 give 3<5 (segments
                    // advance), then 5 and 8 match. If the FIDs match but wrapping fails, neither
                    // branch above applies, so the link side advances and that segment is not
                    // returned.
                    if (segmentF.FID == axisSegmentsSegmentFID && AxisSegment.TryGet(axisSegmentF, out AxisSegment axisSegment) && Segment.TryGet(segmentF, axisSegment, out Segment segment))
                    {
                        yield return segment;
                        canBeNexted = segmentEnumerator.MoveNext() && axisSegmentEnumerator.MoveNext();
                    }
                    else if (segmentF.FID < axisSegmentsSegmentFID)
                    {
                        // The side with the smaller FID advances. This works only because both
                        // streams are sorted ascending on the same FID value.
                        canBeNexted = segmentEnumerator.MoveNext();                        
                    }
                    else
                    {
                        canBeNexted = axisSegmentEnumerator.MoveNext();
                    }
                }

            }
        }

        /// <summary>
        /// Gets the count of the linked <see cref="Segment"/>.
        /// </summary>
        /// <returns></returns>
        public long GetSegmentsCount()
        {
            // Counts this axis's link rows in the database with a COUNT query. The number can be
            // larger than what GetSegments returns, because GetSegments drops rows that fail to
            // resolve.
            var table = Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);
            var segmentCount = new Query().Select(Expression.Count)
                .From((Table)table)
                .Where(new QField("FID_AXIS") == this.FID)
                .Execute(Connection)
                .Select(r => r.GetInt64(0, 0)).First();
            return segmentCount;
        }

        /// <summary>
        /// Applies the same ordered k-way merge as GetSegments, but to the asset classes found in
        /// the axis-asset link table. Every class id there must have the Asset role in the
        /// definition, or the call throws before the first asset is yielded.
        /// </summary>
        [NotNull]
        public IEnumerable<Asset> GetAssets(double? fromMeasure = null, double? toMeasure = null)
        {
            List<IEnumerator<Asset>> assetFeatureClassEnumerators = new List<IEnumerator<Asset>>();
            foreach (long fClassId in AxisAsset.GetAssetFeatureClassIds(Connection, LRS.AxisAssetTableName))
            {
                LrsFeatureClass lrsFclass = LRS.FeatureClasses.Where(fc => fc.LrsRole == Role.Asset && fc.FeatureClassId == fClassId).FirstOrDefault();
                if (lrsFclass == null)
                {
                    throw new LrsInvalidOperationException(Resources.Exception_FclassIdIsNotPartOfLRSDefinition(fClassId.ToString()));
                }
                IEnumerator<Asset> enumerator = GetAssets(lrsFclass, fromMeasure, toMeasure).GetEnumerator();
                if (enumerator.MoveNext())
                {
                    assetFeatureClassEnumerators.Add(enumerator);
                }
            }
            while (assetFeatureClassEnumerators.Count > 0)
            {
                int indexSmallestMeasure = 0;
                double smallestMeasureStart = double.MaxValue;
                for (int i = 0; i < assetFeatureClassEnumerators.Count; i++)
                {
                    IEnumerator<Asset> enumerator = assetFeatureClassEnumerators[i];
                    // The sort key depends on the asset type: a point asset uses its single
                    // Measure, a line-string asset uses its MeasureStart. A point at 50 is
                    // therefore returned before a line starting at 60. Any other asset type stops
                    // the merge with LrsInvalidOperationException.
                    if (enumerator.Current is PointAsset)
                    {
                        PointAsset ass = enumerator.Current as PointAsset;
                        if (ass.Measure < smallestMeasureStart)
                        {
                            indexSmallestMeasure = i;
                            smallestMeasureStart = ass.Measure.Value;
                        }
                    }
                    else if (enumerator.Current is LineStringAsset)
                    {
                        LineStringAsset ass = enumerator.Current as LineStringAsset;
                        if (ass.MeasureStart < smallestMeasureStart)
                        {
                            indexSmallestMeasure = i;
                            smallestMeasureStart = ass.MeasureStart.Value;
                        }
                    }
                    else
                    {
                        throw new LrsInvalidOperationException(Resources.Exception_OrderingLogicNotDefinedForOtherTypes(enumerator.Current.FID));
                    }
                }

                // The head is captured before MoveNext. A drained enumerator is removed, so the
                // loop ends once every asset class has been emptied.
                Asset nextSegment = assetFeatureClassEnumerators[indexSmallestMeasure].Current;
                if (!assetFeatureClassEnumerators[indexSmallestMeasure].MoveNext())
                {
                    assetFeatureClassEnumerators.RemoveAt(indexSmallestMeasure);
                }
                yield return nextSegment;
            }

        }

        /// <summary>
        /// Unlike the segment query, the measure bounds here are not widened by a tolerance. Only
        /// link rows with MEASURE_START &gt;= fromMeasure and MEASURE_END &lt;= toMeasure match. A
        /// wrong role throws at call time, because the method returns a deferred query and is not
        /// an iterator.
        /// </summary>
        [NotNull]
        private IEnumerable<Asset> GetAssets([CanBeNull] LrsFeatureClass fclass, double? fromMeasure = null, double? toMeasure = null)
        {
            if (fclass != null && fclass.LrsRole != Role.Asset)
            {
                throw new InvalidOperationException("Can only fetch assets on asset feature classes");
            }
            FeatureClass axisAssetFClass = this.Connection.FeatureClasses.Get(LRS.AxisAssetTableName);
            Condition qCondition = new QField("FID_AXIS") == this.FID;
            if (fclass != null)
            {
                qCondition &= new QField("F_CLASS_ID_ASSET") == fclass.FeatureClass.ID;
            }
            if (fromMeasure != null)
            {
                qCondition &= new QField("MEASURE_START") >= fromMeasure.Value;
            }
            if (toMeasure != null)
            {
                qCondition &= new QField("MEASURE_END") <= toMeasure.Value;
            }
            var orderByMeasureAsc = new OrderByExpression[] { new OrderByExpression(new QField("MEASURE_START"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending), new OrderByExpression(new QField("MEASURE_END"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending) };
            // A link row that AxisAsset.TryGet rejects, or whose asset feature cannot be loaded
            // from its FID and class id, becomes null and is dropped without an error.
            IEnumerable<Asset> assets = axisAssetFClass.GetFeatures(null, qCondition, orderByMeasureAsc)
                                                       .Select(feature =>
                                                               {
                                                                   if (!AxisAsset.TryGet(feature, out AxisAsset axisAssetGeneric))
                                                                   {
                                                                       return null;
                                                                   }
                                                                   if (!Asset.TryGet(axisAssetGeneric.AssetFID, axisAssetGeneric.FeatureClassIDAsset, axisAssetGeneric, out Asset asset))
                                                                   {
                                                                       return null;
                                                                   }
                                                                   return asset;
                                                               })
                                                       .Where(x => x != null);
            return assets;
        }

        /// <summary>
        /// Gets the <see cref="RouteSegment"/>s for this <see cref="Axis"/>.
        /// These can then be <see cref="RouteSegment.SegmentOrder"/> sorted and grouped by <see cref="RouteSegment.RouteFID"/> to reconstruct its <see cref="Route"/>
        /// </summary>
        /// <param name="fromMeasure"></param>
        /// <param name="toMeasure"></param>
        /// <returns></returns>
        [NotNull]
        public IEnumerable<RouteSegment> GetRouteSegments(double? fromMeasure = null, double? toMeasure = null, bool withGeometry = false)
        {
            // Reads the route segment rows of this axis straight from the route segment table,
            // with no link table in between. The optional bounds keep only rows lying inside the
            // range, with no tolerance. A definition whose route table cannot be found throws at
            // call time.
            FeatureClass routeSegmentFC = this.Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);

            if (routeSegmentFC == null)
            {
                throw new LrsInvalidOperationException(Resources.Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition(LRS.RouteSegmentTableName, LRS.Name));
            }
            Condition condition = new QField("FID_AXIS") == this.FID;
            if (fromMeasure != null)
            {
                condition &= new QField("MEASURE_START") >= fromMeasure.Value;
            }
            if (toMeasure != null)
            {
                condition &= new QField("MEASURE_END") <= toMeasure.Value;
            }

            var orderByMeasureAsc = new OrderByExpression[] { new OrderByExpression(new QField("MEASURE_START"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending), new OrderByExpression(new QField("MEASURE_END"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending) };
            // withGeometry decides whether geometry is loaded with the rows. Rows that
            // RouteSegment.TryGet rejects are dropped, so callers that reconstruct routes should
            // not expect every stored row to appear.
            IEnumerable<RouteSegment> routeSegments = routeSegmentFC.GetFeatures(withGeometry, null, condition, orderByMeasureAsc)
                                                                    .Select(feature =>
                                                                            {
                                                                                if (!RouteSegment.TryGet(feature, out RouteSegment routeSegment))
                                                                                {
                                                                                    return null;
                                                                                }
                                                                                return routeSegment;
                                                                            })
                                                                    .Where(x => x != null);
            return routeSegments;
        }

        /// <summary>
        /// Gets the count of the linked <see cref="RouteSegment"/>.
        /// </summary>
        /// <param name="fromMeasure"></param>
        /// <param name="toMeasure"></param>
        /// <returns></returns>
        [NotNull]
        public long GetRouteSegmentsCount(double? fromMeasure = null, double? toMeasure = null, bool withGeometry = false)
        {
            // Applies the same table check and measure filter as GetRouteSegments, but asks the
            // database for a COUNT. The count includes rows that GetRouteSegments would drop
            // because RouteSegment.TryGet rejects them.
            FeatureClass routeSegmentFC = this.Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);

            if (routeSegmentFC == null)
            {
                throw new LrsInvalidOperationException(Resources.Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition(LRS.RouteSegmentTableName, LRS.Name));
            }

            Condition condition = new QField("FID_AXIS") == this.FID;
            if (fromMeasure != null)
            {
                condition &= new QField("MEASURE_START") >= fromMeasure.Value;
            }
            if (toMeasure != null)
            {
                condition &= new QField("MEASURE_END") <= toMeasure.Value;
            }
            var routeSegmentCount = new Query().Select(Expression.Count)
                                               .From((Table)routeSegmentFC)
                                               .Where(condition)
                                               .Execute(Connection).First().GetInt64(0, 0);
            return routeSegmentCount;
        }

        /// <summary>
        /// This is an iterator, so even the ArgumentNullException for a null sequence only appears
        /// on the first MoveNext. Nothing is created or written until the caller enumerates the
        /// result, and each asset is written as the enumeration reaches it.
        /// </summary>
        public IEnumerable<Asset> AddAsset([NotNull] IEnumerable<Feature> features, bool performUpdate = true)
        {
            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            foreach (Feature feature in features)
            {
                if (feature == null)
                {
                    continue;
                }

                // Each feature gets its own new link record, created with this definition's prefix
                // and pointed at this axis. A feature that Asset.TryGet rejects is skipped, and
                // its link record is not returned.
                AxisAsset axisAsset = AxisAsset.CreateNew(Connection, LRS.Prefix);
                axisAsset.AxisFID = FID;          

                if (Asset.TryGet(feature, axisAsset, out Asset asset))
                {
                    // With performUpdate, the asset is written through Update(false) while the
                    // axis-asset rules are detached. With false, nothing is written here and the
                    // caller must store the asset itself.
                    if (performUpdate)
                    {
                        using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                        {
                            asset.Update(false);
                        }
                    }

                    yield return asset;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the Feature overload, and the null check is likewise deferred
        /// until enumeration. During the update, only the single named rule is detached, and only
        /// for the link record's own feature class id, not the full axis-asset rule set.
        /// </summary>
        [NotNull]
        public IEnumerable<Asset> AddAsset([NotNull] IEnumerable<Utilities.UtilityFeature> utilityFeatures, bool performUpdate = true)
        {
            if (utilityFeatures == null)
            {
                throw new ArgumentNullException(nameof(utilityFeatures));
            }

            foreach (var utf in utilityFeatures)
            {
                if (utf == null)
                {
                    continue;
                }

                AxisAsset axisAsset = AxisAsset.CreateNew(Connection, LRS.Prefix);
                axisAsset.AxisFID = FID;

                if (Asset.TryGet(utf, axisAsset, out Asset asset))
                {
                    if (performUpdate)
                    {
                        using (DisposableDisableFeatureRule("LrsAxisAssetFeature_PreventReferenceFidUpdates_BU", axisAsset.FeatureClass.ID))
                        {
                            asset.Update(false);
                        }
                    }
                    yield return asset;
                }
            }
        }

        /// <summary>
        /// MIN(MEASURE_START) over this axis's link rows. For an axis with no link rows, SQL MIN
        /// returns NULL, and GetMeasureBoundaries treats a null start as a failure.
        /// </summary>
        public double? GetMeasureStart()
        {
            Query q = new Query();
            QTable qAxis = new QTable(LRS.AxisSegmentTableName);
            QField qMeasureStart = new QField(qAxis, "MEASURE_START");
            QField qAxisFID = new QField(qAxis, "FID_AXIS");
            q.Select(Expression.MinOf(qMeasureStart)).From(qAxis).Where(Condition.Equals(qAxisFID, this.FID));
            return q.Execute(Connection).First().GetDouble(0);
        }

        /// <summary>
        /// MAX(MEASURE_END) over this axis's link rows. SplitAt calls this after segments have
        /// moved, so it reports the end of whatever is linked at that moment, not a cached value.
        /// </summary>
        public double? GetMeasureEnd()
        {
            Query q = new Query();
            QTable qAxis = new QTable(LRS.AxisSegmentTableName);
            QField qMeasureEnd = new QField(qAxis, "MEASURE_END");
            QField qAxisFID = new QField(qAxis, "FID_AXIS");
            q.Select(Expression.MaxOf(qMeasureEnd)).From(qAxis).Where(Condition.Equals(qAxisFID, this.FID));
            return q.Execute(Connection).First().GetDouble(0);
        }

        /// <summary>
        /// Counts link rows with the same untolerated bounds as the private GetAssets. Rows whose
        /// asset cannot be resolved are still counted, so the result can exceed what GetAssets
        /// yields.
        /// </summary>
        [NotNull]
        public long GetAssetCount(double? fromMeasure = null, double? toMeasure = null)
        {
            var table = Connection.FeatureClasses.Get(LRS.AxisAssetTableName);
            Condition qCondition = new QField("FID_AXIS") == this.FID;
            if (fromMeasure != null)
            {
                qCondition &= new QField("MEASURE_START") >= fromMeasure.Value;
            }
            if (toMeasure != null)
            {
                qCondition &= new QField("MEASURE_END") <= toMeasure.Value;
            }
            var query = new Query().Select(Expression.Count)
                .From((Table)table)
                .Where(qCondition);
            var count = query.Execute(Connection).First().GetInt64(0, 0);
            return count;
        }

        /// <summary>
        /// Splits an axis into two different axes meeting at the provided point. Will fail of the axis is not connected at this point
        /// </summary>
        /// <param name="splitPoint">The <see cref="Data.Feature">points</see> passed to split the axis</param>
        /// <returns>A <see cref="IEnumerable{Axis}"/> representing the two new axis objects. First will always be the former axis but in reduced size</returns>
        [NotNull] 
        public IList<Axis> SplitAt([NotNull] Point splitPoint)
        {
            if (splitPoint == null)
            {
                throw new ArgumentNullException("splitPoint cannot be null", nameof(splitPoint));
            }

            // With endPointsOnly set, only segments of this axis that touch the point at an end
            // are found. Exactly two are required, which means the point must be the joint between
            // two segments. Otherwise CannotSplitAxisException is thrown.
            List<Segment> segments = GetSegments(new Point[] { splitPoint }, true).ToList();

            Segment segmentOnSecondAxis = null;

            if (segments.Count != 2)
            {
                throw new CannotSplitAxisException(Resources.Exception_CannotSplitAxisAtPointWithLessOrMoreSegments(FID));
            }

            // The segment that starts where the other one ends, within the first segment's class
            // tolerance, is the first segment of the second axis. The comparison is 2D or 3D
            // depending on the first segment's Dimensions. Example: A ends at P and B starts at P,
            // so B starts the second axis.
            double measureTolerance = segments[0].FeatureClass.Tolerance;
            //Ensure order and find segment which is connected to axis
            if ((segments[0].Dimensions == 2 && segments[0].End.Tolerance2DEquals(segments[1].Start, measureTolerance)) 
                || (segments[0].Dimensions == 3 && segments[0].End.Tolerance3DEquals(segments[1].Start, measureTolerance)))
            {
                segmentOnSecondAxis = segments[1];
            }
            else if ((segments[0].Dimensions == 2 && segments[1].End.Tolerance2DEquals(segments[0].Start, segments[0].FeatureClass.Tolerance)) 
                || segments[0].Dimensions == 3 && segments[1].End.Tolerance3DEquals(segments[0].Start, segments[0].FeatureClass.Tolerance))
            {
                segmentOnSecondAxis = segments[0];
            }
            else
            {
                segmentOnSecondAxis = null;
            }
            // Neither segment starts at the other's end, for example when both end at the point.
            // In that case the split is refused and the two segment FIDs are listed in the
            // message.
            if (segmentOnSecondAxis == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_PointNotLocatedOnStartEndpointOfSegments(string.Join(", ", segments.Select(s => s.FID.ToString()))));
            }
            // Both results are new axes that copy this axis's name. This axis is deleted only
            // after all its rows have been moved, so callers receive two replacements rather than
            // a shortened original.
            Axis firstAxis = CreateNew(Connection, LRS.Prefix);
            Axis secondAxis = CreateNew(Connection, LRS.Prefix);

            // CreateNew returns null when LRS.Prefix names no definition on the connection. The
            // split stops here, before any row has been changed.
            if (firstAxis == null || secondAxis == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotCreateNewAxesForSplit);
            }

            firstAxis.Name = this.Name;
            secondAxis.Name = this.Name;

            // GetSegments() yields this axis's segments in measure order. The private SplitAt
            // relies on that order, switching its target axis once, when the marker segment
            // appears.
            SplitAt(segmentOnSecondAxis, firstAxis, secondAxis, GetSegments());

            this.Delete();
            return new Axis[] { firstAxis, secondAxis };
        }

        /// <summary>
        /// Walks the segments in measure order and assigns them to the first axis until the marker
        /// segment appears, then to the second axis for the marker and everything after it.
        /// Example: segments starting at 0, 100 and 200 with the marker at 100 put 0 on the first
        /// axis and 100 and 200 on the second. Assets and route segments are moved after that.
        /// </summary>
        private void SplitAt(Segment segmentOnSecondAxis, Axis firstAxis, Axis secondAxis, IEnumerable<Segment> segments)
        {
            ILineAsset nearestLineForSnap = default;
            Axis actualAxis = firstAxis;

            // The link-table rules are detached while AxisFID is rewritten segment by segment.
            // This keeps the rule handlers from acting on each intermediate state, where one axis
            // holds only some of its segments.
            using (DisableAllAxisSegmentFeatureRules(LRS.AxisSegmentTableName))
            {
                foreach (Segment segment in segments)
                {
                    if (segment.FID == segmentOnSecondAxis.FID)
                    {
                        actualAxis = secondAxis;
                    }

                    segment.AxisFID = actualAxis.FID;
                    segment.Update();
                }
            }

            // The axes are written after their segments have been reassigned: Insert for a new
            // axis, Update for one already stored.
            if (firstAxis.IsInDatabase())
            {
                firstAxis.Update();
            }
            else
            {
                firstAxis.Insert();
            }

            if (secondAxis.IsInDatabase())
            {
                secondAxis.Update();
            }
            else
            {
                secondAxis.Insert();
            }

            // The second axis's segments are read back from the database and loaded into an API
            // axis model. Only segments with geometry and an API form are used, ordered by start
            // measure, so line asset geometry can be recomputed against the new axis.
            IEnumerable<Segment> segmentsOfSecondAxis = secondAxis.GetSegments();
            {
                var apiSecondAxis = new Autodesk.Map.IM.LRS.API.Axis(true);
                apiSecondAxis.Segments.Add(segmentsOfSecondAxis.Where(x => x != null && x.HasGeometry)
                                                               .Select(x => x.GetAPISegment())
                                                               .Where(x => x != null).OrderBy(x => x.MeasureStart));

                // Assets are still linked to this axis at this point. Every asset starting at or
                // after the marker's start measure is moved to the second axis.
                foreach (Asset asset in GetAssets(segmentOnSecondAxis.MeasureStart.Value))
                {
                    {
                        asset.AxisFID = secondAxis.FID;
                    }
                    if (asset is LineStringAsset)
                    {
                        LineStringAsset lineAsset = (LineStringAsset)asset;
                        // Only line assets that start exactly at the split measure get their
                        // geometry redrawn with DirectlyOnLine, and reversed when the API reports
                        // it. If UpdateAsset returns false, the old geometry is kept. If it
                        // succeeds without producing a geometry, the split stops with an
                        // exception.
                        if (lineAsset.MeasureStart == segmentOnSecondAxis.MeasureStart)
                        {
                            var assetAPI = lineAsset.GetAPIAsset();
                            assetAPI.Behavior = LrsBehavior.DirectlyOnLine;
                            if (apiSecondAxis.UpdateAsset(assetAPI))
                            {
                                if (assetAPI.Geometry == null)
                                {
                                    throw new LrsInvalidOperationException($"Could not recalculate geometry of line asset {lineAsset.FID}");
                                }
                                lineAsset.Geometry = assetAPI.Geometry;
                                if (assetAPI.Reversed)
                                {
                                    lineAsset.Geometry.Reverse();
                                }
                            }
                        }
                    }

                    // Each asset is written with both its own class's asset rules and the
                    // axis-asset rules detached, so neither set reacts to the changed AxisFID or
                    // geometry.
                    using (DisableAllAssetFeatureRules(asset.FeatureClass))
                    using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                    {
                        asset.Update(false);
                    }
                }
            }
            // The assets of the second axis were relinked above, so GetAssets() on this axis now
            // returns only the remaining ones, which go to the first axis.
            IEnumerable<Segment> segmentsOfFirstAxis = firstAxis.GetSegments();
            {
                Autodesk.Map.IM.LRS.API.Axis apiFirstAxis = new Autodesk.Map.IM.LRS.API.Axis(false);
                apiFirstAxis.Segments.Add(segmentsOfFirstAxis.Where(x => x != null && x.HasGeometry)
                                                             .Select(x => x.GetAPISegment())
                                                             .Where(x => x != null).OrderBy(x => x.MeasureStart));
                foreach (Asset asset in GetAssets())
                {
                    {
                        asset.AxisFID = firstAxis.FID;
                    }

                    // A line asset that runs past the first axis's new end is either trimmed or
                    // unlinked, depending on AssetPartInSegmentRangeBehavior. Example: the first
                    // axis ends at 100 and an asset spans 80–130. With TrimDeletedPart, it becomes
                    // 80–100 and its geometry is rebuilt as a parallel line at its offset.
                    // Otherwise its link row is deleted. Line assets flagged AsPointAsset skip
                    // this check.
                    if (asset is LineStringAsset && !((LineStringAsset)asset).AsPointAsset)
                    {
                        // beause there are different collections of axis for split, assets which are now beyond measure end of first axis need to be handeld
                        LineStringAsset lineAsset = (LineStringAsset)asset;
                        // GetMeasureEnd queries the link table, so it already reflects the
                        // segments moved to the second axis.
                        if (firstAxis.GetMeasureEnd() is double firstAxisMeasureEnd && lineAsset.MeasureEnd > firstAxisMeasureEnd)
                        {
                            LrsSettings lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
                            if (lrsSettings.AssetPartInSegmentRangeBehavior == AssetPartInSegmentRangeBehavior.TrimDeletedPart)
                            {
                                lineAsset.MeasureEnd = new DoubleWithTolerance(firstAxisMeasureEnd, lineAsset.MeasureEnd.Tolerance);

                                if (!apiFirstAxis.TryGetParallel(lineAsset.MeasureStart.Value, lineAsset.MeasureEnd.Value, lineAsset.OffsetMathematical.Value, out nearestLineForSnap))
                                {
                                    throw new LrsInvalidOperationException($"Could re-create geometry (parallel line) for asset feature {lineAsset.FID} with the defined measure start {lineAsset.MeasureStart}, measure end {lineAsset.MeasureEnd} and offset {lineAsset.OffsetMathematical}");
                                }
                                lineAsset.Geometry = nearestLineForSnap.Geometry;
                                // The parallel line follows the axis direction. It is reversed for
                                // an asset whose MeasureDirection is false, so the stored geometry
                                // keeps its own direction.
                                if (!lineAsset.MeasureDirection)
                                {
                                    lineAsset.Geometry.Reverse();
                                }

                                using (DisableAllAssetFeatureRules(lineAsset.FeatureClass))
                                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                                {
                                    lineAsset.Update(false);
                                }
                            }
                            else
                            {
                                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                                {
                                    if (lineAsset.AxisAsset != null)
                                    {
                                        lineAsset.AxisAsset.Delete();
                                    }
                                }
                            }
                            // continue skips the generic relink below, because the trimmed or
                            // unlinked asset has already been handled.
                            continue;
                        }
                    }

                    // Assets that lie inside the first axis's range are only relinked, with the
                    // axis-asset rules detached.
                    using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                    {
                        asset.Update(false);
                    }
                }
            }

            // Collects the original halves of route segments cut at the split, so they can be
            // written in one batch update.
            var routeSegments = new List<Data.Feature>();
            foreach (RouteSegment routeSegment in GetRouteSegments())
            {
                // Both boundaries are read from the database for each route segment: where the
                // first axis now ends and where the second one begins.
                var secSegmentStart = secondAxis.GetMeasureStart();
                var firstSegmentEnd = firstAxis.GetMeasureEnd();
                bool routeSegmentSplit = false;

                // A route segment that starts before the first axis end and ends after the second
                // axis start straddles the split and is cut in two. Example: a route segment
                // 50–150 where the first axis ends and the second starts at 100 becomes 50–100 on
                // the first axis plus a new 100–150 on the second.
                if (routeSegment.MeasureStart < firstSegmentEnd)
                {
                    if (secSegmentStart < routeSegment.MeasureEnd)
                    {
                        var routeOldEnd = routeSegment.MeasureEnd;
                        routeSegment.MeasureEnd = (DoubleWithTolerance)firstSegmentEnd.Value;
                        routeSegment.AxisFID = firstAxis.FID;
                        routeSegments.Add(routeSegment.Feature);

                        var newRouteSegment = RouteSegment.CreateNew(Connection, LRS.Prefix);
                        if (newRouteSegment == null)
                        {
                            throw new LrsInvalidOperationException(Resources.Exception_UnableToCreateNewRouteSegmentForAxis(secondAxis.FID));
                        }
                        newRouteSegment.MeasureStart = (DoubleWithTolerance)secSegmentStart.Value;
                        newRouteSegment.MeasureEnd = routeOldEnd;
                        // The new piece takes the next SegmentOrder in the same route. Every route
                        // segment of that route already at or above that order is shifted up by
                        // one first, so orders stay unique. Example: orders 1, 2, 3 with 2 cut
                        // gives the old 3 the order 4 and the new piece the order 3.
                        long segmentOrder = newRouteSegment.SegmentOrder = routeSegment.SegmentOrder + 1;
                        newRouteSegment.RouteFID = routeSegment.RouteFID;
                        newRouteSegment.AxisFID = secondAxis.FID;
                        
                        var routeXAxisSegments = routeSegment.GetRoute().GetRouteSegments(null);
                        foreach (RouteSegment xaxisRouteSegment in routeXAxisSegments)
                        {
                            // shift existing segments
                            if (xaxisRouteSegment.SegmentOrder >= segmentOrder)
                            {
                                xaxisRouteSegment.SegmentOrder += 1;
                                using (DisableAllRouteSegmentFeatureRules(LRS.RouteSegmentTableName))
                                {
                                    xaxisRouteSegment.Update();
                                }
                            }
                        }
                        newRouteSegment.Insert();
                        routeSegmentSplit = true;
                    }
                }

                // An uncut route segment goes entirely to the axis on whose side its start lies,
                // judged against the marker segment's start measure.
                if (!routeSegmentSplit)
                {
                    routeSegment.AxisFID = routeSegment.MeasureStart < segmentOnSecondAxis.MeasureStart ? firstAxis.FID : secondAxis.FID;
                    routeSegment.Update();
                }

                //Reassign all axis ids
                FeatureClass routeSegmentFClass = Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);
                // Writes the cut originals collected so far with their new end measure and axis.
                routeSegmentFClass.UpdateFeatures(routeSegments, true);
            }
        }

        /// <summary>
        /// Both values come from the link table. false means at least one is null, for example an
        /// axis with no linked segments, and MergeWith refuses such an axis.
        /// </summary>
        private bool GetMeasureBoundaries(out double? start, out double? end)
        {
            start = GetMeasureStart();
            end = GetMeasureEnd();
            if (start == null || end == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Retrieves start/end by matching <see cref="AxisSegment.MeasureEnd"/> from <paramref name="end"/> 
        /// or <see cref="AxisSegment.MeasureStart"/> from <paramref name="start"/>
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [NotNull]
        public IEnumerable<AxisSegment> GetAxisSegments(double? start, double? end)
        {
            // The bounds are compared without any tolerance, and a null bound is simply left out.
            // Rows that AxisSegment.Get turns into null are dropped.
            Condition c = new QField("FID_AXIS") == this.FID;
            if (start != null)
            {
                c &= new QField("MEASURE_START") >= start;
            }
            if (end != null)
            {
                c &= new QField("MEASURE_END") <= end;
            }
           return Connection.FeatureClasses.Get(LRS.AxisSegmentTableName)
                                            .GetFeatures(c)
                                            .Select(AxisSegment.Get)
                                            .Where(x => x != null);
        }
        /// <summary>
        /// Link rows starting at or before the given measure. MergeWith passes the axis's minimum
        /// start, so only the row or rows at that minimum qualify. There is no ORDER BY, so when
        /// several rows share that start, the row taken depends on database order.
        /// </summary>
        [NotNull]
        private IEnumerable<AxisSegment> GetAxisSegmentsToMeasureStart(double start)
        {
            Condition c = new QField("FID_AXIS") == this.FID;
            c &= new QField("MEASURE_START") <= start;
            return Connection.FeatureClasses.Get(LRS.AxisSegmentTableName)
                                            .GetFeatures(c)
                                            .Select(AxisSegment.Get)
                                            .Where(x => x != null);
        }
        /// <summary>
        /// Gets the PK of the <see cref="AxisSegment"/> which is connected next to a measure.
        /// </summary>
        /// <param name="measure"></param>
        /// <param name="fid"></param>
        /// <returns></returns>
        public bool GetFollowingSegmentFID(double measure, out long fid)
        {
            // Finds the smallest MEASURE_START strictly greater than measure on this axis and
            // returns the segment FID of a row with that start. Example: starts 0, 100, 200 with
            // measure 100 or 150 return the segment at 200. The table name is formatted into the
            // SQL text, while the axis FID and the measure are bound as parameters.
            string qMeasure =
                @"
select f.FID_SEGMENT from {0} f 
where f.FID_AXIS = :FID 
and f.MEASURE_START = 
    (select min(MEASURE_START) from {0} 
     where FID_AXIS = :FID and MEASURE_START > :Measure)";
            using (Command command = Connection.CreateCommand())
            {
                command.CommandText = string.Format(qMeasure, LRS.AxisSegmentTableName);
                command.Parameters.Add("FID", DbDataType.Int32, FID, ParameterDirection.Input);
                command.Parameters.Add("Measure", DbDataType.Double, measure, ParameterDirection.Input);
                using (var reader = command.ExecuteReader())
                {
                    // Only the first row is read, because the loop returns on it. When several
                    // segments share that start, the database decides which one is returned.
                    while (reader.Read())
                    {
                        fid = reader.GetInt64(0);
                        return true;
                    }
                }
            }
            // -1 only marks "not found". Callers must check the return value, not the FID.
            fid = -1;
            return false;
        }
        /// <summary>
        /// Gets the PK of the <see cref="AxisSegment"/> which is connected previous to a measure.
        /// </summary>
        /// <param name="measure"></param>
        /// <param name="fid"></param>
        /// <returns></returns>
        public bool GetPrecedingSegmentFID(double measure, out long fid)
        {
            // Finds the largest MEASURE_END strictly below measure on this axis. Example: ends
            // 100, 200, 300 with measure 250 return the segment ending at 200. A segment that ends
            // exactly at measure is not counted.
            string qMeasure =
                @"
select f.FID_SEGMENT from {0} f 
where f.FID_AXIS = :FID 
and f.MEASURE_END = 
    (select max(MEASURE_END) from {0} 
     where FID_AXIS = :FID and MEASURE_END < :Measure)";
            using (Command command = Connection.CreateCommand())
            {
                command.CommandText = string.Format(qMeasure, LRS.AxisSegmentTableName);
                command.Parameters.Add("FID", DbDataType.Int32, FID, ParameterDirection.Input);
                command.Parameters.Add("Measure", DbDataType.Double, measure, ParameterDirection.Input);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        fid = reader.GetInt64(0);
                        return true;
                    }
                }
            }
            fid = -1;
            return false;
        }
        /// <summary>
        /// Link rows ending at or after the given measure. MergeWith passes the axis's maximum end,
        /// so this finds the row or rows at that end, again without ordering.
        /// </summary>
        [NotNull]
        private IEnumerable<AxisSegment> GetAxisSegmentsFromMeasureEnd(double end)
        {
            Condition c = new QField("FID_AXIS") == this.FID;
            c &= new QField("MEASURE_END") >= end;
            return Connection.FeatureClasses.Get(LRS.AxisSegmentTableName)
                                            .GetFeatures(c)
                                            .Select(AxisSegment.Get)
                                            .Where(x => x != null);
        }

        /// <summary>
        /// Gets the <see cref="ILRSDataTable.FID" >PK</see>s of the <see cref="Asset"/>s being part 
        /// of this <see cref="Axis"/> enclosed or intersecting to a given measure range
        /// <paramref name="start"/> to  <paramref name="end"/> (inclusive).
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [NotNull]
        public IEnumerable<long> GetAxisAssetFIDsBetween(DoubleWithTolerance start, DoubleWithTolerance end)
        {
            // Each bound is widened by its own tolerance, and a link row matches when its start or
            // its end lies inside the widened window. Example: start 100±1 and end 200±1 give the
            // window 99–201. A row 150–250 matches by its start; a row 50–300 matches by neither.
            // The FIDs returned are those of the axis-asset link rows.
            Condition assetFC = new QField("FID_AXIS") == this.FID;
            Condition c1 = new QField("MEASURE_START") >= (start.Value - start.Tolerance.Value) & new QField("MEASURE_START") <= (end.Value + end.Tolerance.Value);
            Condition c2 = new QField("MEASURE_END") >= (start.Value - start.Tolerance.Value) & new QField("MEASURE_END") <= (end.Value + end.Tolerance.Value);

            Condition c = assetFC & (c1 | c2);
            return Connection.FeatureClasses.Get(LRS.AxisAssetTableName).GetFeatureIDsFromCondition(c);
        }

        /// <summary>
        /// Gets the <see cref="ILRSDataTable.FID" >PK</see>s of the <see cref="Asset"/>s being part 
        /// of this <see cref="Axis"/> completely enclosing a given measure range
        /// <paramref name="start"/> to  <paramref name="end"/> (inclusive).
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [NotNull]
        public IEnumerable<long> GetAxisAssetFIDsEnclosing(DoubleWithTolerance start, DoubleWithTolerance end)
        {
            // c1 matches link rows whose stored range covers the widened window. c2 matches rows
            // stored with start and end swapped. Example: window 100–200 with tolerance 1 matches
            // a row 90–210 through c1 and a row stored as 210–90 through c2. Returned FIDs are
            // link row FIDs.
            Condition assetFC = new QField("FID_AXIS") == this.FID;
            Condition c1 = new QField("MEASURE_START") <= (start.Value - start.Tolerance.Value) & (object)(end.Value + end.Tolerance.Value) <= new QField("MEASURE_END");
            Condition c2 = new QField("MEASURE_END") <= (start.Value - start.Tolerance.Value) & (object)(end.Value + end.Tolerance.Value) <= new QField("MEASURE_START");

            Condition c = assetFC & (c1 | c2);
            return Connection.FeatureClasses.Get(LRS.AxisAssetTableName).GetFeatureIDsFromCondition(c);
        }


        /// <summary>
        /// Merges an <see cref="Axis"/> with another. This function is usefull if one or several <see cref="Axis.Segments"/> needs to be deleted. 
        /// <para>
        /// This can't be done on the segment itself as the undo (of InfoMaps and SpatialWise/Esri Maps API) in that case would be different than the 
        /// undo of the axis segments/route segments/axis assets.
        /// </para>
        /// <para>
        /// So instead the axis, which the <see cref="Segment"/> should be deleted has to be merged to an on top at to existing axis - this <see cref="Axis"/> instance
        /// The old axis will get deleted. The only supported scenario is that <paramref name="other"/> is related to the <see cref="Axis.Segments"/> end/start/measure
        /// </para>
        /// <para>
        /// The undo session will not be started by this function. Instead external sessions give a tracable results which can be marked as a unit of work
        /// </para>
        /// </summary>
        /// <param name="other"></param>
        /// <returns>A new axis representing the result of the merge</returns>
        /// <exception cref="LrsInvalidOperationException">The axis objects cannot be merged because they are not start- or endpoints one </exception>
        [NotNull]
        public Axis MergeWith([NotNull]Axis other)
        {
            // Builds a third axis. First this axis's segments, assets and route segments are
            // relinked to it unchanged. Then the other axis's rows are added: with measures
            // recomputed through the API axis model when the axes meet end to end or the settings
            // ask for it, and only relinked otherwise. Finally the combined geometry is rebuilt
            // and both source axes are deleted.
            if(FID == other.FID)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotMergeAnAxisWithItself(FID));
            }

            // The dimension of this axis's class decides whether the endpoint comparisons use 2D
            // or 3D tolerance checks and whether the new geometry is built from 2D or 3D line
            // segments.
            var is3D = this.FeatureClass.Dimensions == 3;

            // Both axes need linked segments with a measure range. An axis without them cannot be
            // positioned relative to the other.
            if (!GetMeasureBoundaries(out double? thisMeasureStart, out double? thisMeasureEnd))
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchBundariesForAxis(FID));
            }
            if (!other.GetMeasureBoundaries(out double? otherMeasureStart, out double? otherMeasureEnd))
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchBundariesForAxis(other.FID));
            }

            // The first and last segments of each axis are found through the link rows at the
            // minimum start and the maximum end. Their geometric endpoints decide how the two axes
            // connect, and a missing row or segment on either side aborts the merge.
            AxisSegment thisStartAxisSegmentEntry = GetAxisSegmentsToMeasureStart(thisMeasureStart.Value).FirstOrDefault();

            if (thisStartAxisSegmentEntry == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchStartsegmentForAxis(FID));
            }
            Segment thisStartSegment = thisStartAxisSegmentEntry.GetSegment();
            if (thisStartSegment == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchStartsegmentForAxis(FID));
            }

            AxisSegment thisEndAxisSegmentEntry = GetAxisSegmentsFromMeasureEnd(thisMeasureEnd.Value).FirstOrDefault();
            if (thisEndAxisSegmentEntry == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchEndSegmentForAxis(FID));
            }
            Segment thisEndSegment = thisEndAxisSegmentEntry.GetSegment();
            if (thisEndSegment == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchEndSegmentForAxis(FID));
            }

            AxisSegment otherStartAxisSegmentEntry = other.GetAxisSegmentsToMeasureStart(otherMeasureStart.Value).FirstOrDefault();

            if (otherStartAxisSegmentEntry == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchStartsegmentForAxis(other.FID));
            }
            Segment otherStartSegment = otherStartAxisSegmentEntry.GetSegment();
            if (otherStartSegment == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchStartsegmentForAxis(other.FID));
            }

            AxisSegment otherEndAxisSegmentEntry = other.GetAxisSegmentsFromMeasureEnd(otherMeasureEnd.Value).FirstOrDefault();
            if (otherEndAxisSegmentEntry == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchEndSegmentForAxis(other.FID));
            }
            Segment otherEndSegment = otherEndAxisSegmentEntry.GetSegment();
            if (otherEndSegment == null)
            {
                throw new LrsInvalidOperationException(Resources.Exception_CouldNotFetchEndSegmentForAxis(other.FID));
            }

            //measure length of the other axis
            double measureLength = otherMeasureEnd.Value - otherMeasureStart.Value;

            // The chain endpoints: the start of the first segment and the end of the last segment
            // of each axis.
            Point firstOfThis = thisStartSegment.Start;
            Point lastOfThis = thisEndSegment.End;

            Point firstOfOther = otherStartSegment.Start;
            Point lastOfOther = otherEndSegment.End;

            bool othersInSequence = false;
            bool hasToBeReversed = false;

            // Start measure for the other axis's recalculated segments. It stays null when the
            // axes do not touch.
            double? measureForNewAxisSegments = null;

            // Four touch cases are checked in order, and the first match wins. If the other axis
            // starts where this one ends, it is appended from this end. If it ends where this one
            // starts, it is prepended from thisStart minus its length. End meeting end, or start
            // meeting start, works the same but also reverses the other axis. Example: this 0–100
            // and other 0–40 ending at this start put the other's measures at −40 to 0.
            if (is3D)
            {
                if (lastOfThis.Tolerance3DEquals(firstOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    measureForNewAxisSegments = thisMeasureEnd;
                }
                else if (firstOfThis.Tolerance3DEquals(lastOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    measureForNewAxisSegments = thisMeasureStart - measureLength;
                }
                else if (lastOfThis.Tolerance3DEquals(lastOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    hasToBeReversed = true;
                    measureForNewAxisSegments = thisMeasureEnd;
                }
                else if (firstOfThis.Tolerance3DEquals(firstOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    hasToBeReversed = true;
                    measureForNewAxisSegments = thisMeasureStart - measureLength;
                }
            }
            else
            {
                if (lastOfThis.Tolerance2DEquals(firstOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    measureForNewAxisSegments = thisMeasureEnd;
                }
                else if (firstOfThis.Tolerance2DEquals(lastOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    measureForNewAxisSegments = thisMeasureStart - measureLength;
                }
                else if (lastOfThis.Tolerance2DEquals(lastOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    hasToBeReversed = true;
                    measureForNewAxisSegments = thisMeasureEnd;
                }
                else if (firstOfThis.Tolerance2DEquals(firstOfOther, this.FeatureClass.Tolerance))
                {
                    othersInSequence = true;
                    hasToBeReversed = true;
                    measureForNewAxisSegments = thisMeasureStart - measureLength;
                }
            }

            // The setting is read for all users. RecalculateFollowingMeasures sends the merge down
            // the recalculation path even when the axes do not touch.
            LrsSettings lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
            bool recalculateFollowingMeasures = lrsSettings.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.RecalculateFollowingMeasures;

            // When the axes neither touch nor allow recalculation, the other axis keeps its own
            // measures, so overlapping ranges are refused. Example: other 0–100 with this 50–150
            // throws, because 50 lies in [0,100). This 100–200 passes, because the test excludes
            // the other's end. Values are compared as DoubleWithTolerance built from this axis's
            // Tolerance.
            if (!othersInSequence && !recalculateFollowingMeasures)
            {
                Tolerance tol = PlaneGeometry.Tolerance.Create(Tolerance);

                DoubleWithTolerance otherMeasureStartWithTol = new DoubleWithTolerance(otherMeasureStart.Value, tol);
                DoubleWithTolerance otherMeasureEndWithTol = new DoubleWithTolerance(otherMeasureEnd.Value, tol);

                DoubleWithTolerance thisMeasureStartWithTol = new DoubleWithTolerance(thisMeasureStart.Value, tol);
                DoubleWithTolerance thisMeasureEndWithTol = new DoubleWithTolerance(thisMeasureEnd.Value, tol);

                if ((otherMeasureStartWithTol <= thisMeasureStartWithTol && thisMeasureStartWithTol < otherMeasureEndWithTol) ||
                    (otherMeasureStartWithTol < thisMeasureEndWithTol && thisMeasureEndWithTol <= otherMeasureEndWithTol))
                {
                    throw new LrsInvalidOperationException(Resources.Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments(this.FID, other.FID));
                }
            }

            // The new axis is created with this definition's prefix and inserted before any row is
            // relinked to it.
            Axis newAxis = CreateNew(Connection, LRS.Prefix);
            if (newAxis == null)
            {
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis(this.FID, other.FID)));
            }

            newAxis.Name = this.Name;
            newAxis.Insert();

            // Collects API segments from both axes. After re-sorting, the consecutive chains
            // become the line strings of the new axis geometry.
            SortedLineSegmentCollection<ISegment> sortedLineSegments = new SortedLineSegmentCollection<ISegment>();

            IEnumerable<Feature> axisSegmentsFeatures;
            FeatureClass fclass;
            using (DisableAllAxisSegmentFeatureRules(LRS.AxisSegmentTableName))
            {
                // The Select lambda both changes each segment's AxisFID and records its API
                // segment. Because the query is deferred, sortedLineSegments is filled only as
                // UpdateFeatures enumerates the sequence inside the rule-detached scope.
                axisSegmentsFeatures = GetSegments() //this axis
                                        .Select(seg =>
                                        {
                                            seg.AxisFID = newAxis.FID;
                                            sortedLineSegments.Add(seg.GetAPISegment());
                                            return seg.AxisSegment?.Feature;
                                        })
                                        .Where(f => f != null);

                fclass = Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);
                fclass.UpdateFeatures(axisSegmentsFeatures, true);
            }


            IEnumerable<Feature> axisAssetsFeatures;
            FeatureClass afclass;
            using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
            {
                // This axis's assets keep their measures and only get the new AxisFID, again
                // written by one batch update with the link rules detached.
                axisAssetsFeatures = GetAssets() //this
                                     .Select(ass =>
                                             {
                                                 ass.AxisFID = newAxis.FID;
                                                 return ass.AxisAsset?.Feature;
                                             })
                                     .Where(a => a != null);

                afclass = Connection.FeatureClasses.Get(LRS.AxisAssetTableName);
                afclass.UpdateFeatures(axisAssetsFeatures, true);
            }

            IEnumerable<Feature> routeSegmentsFeatures;
            FeatureClass routeClass;
            using (DisableAllRouteSegmentFeatureRules(LRS.RouteSegmentTableName))
            {
                // This axis's route segments are relinked unchanged, because their measures
                // already fit this axis's unchanged range.
                routeSegmentsFeatures = GetRouteSegments()
                                    .Select(rs =>
                                    {
                                        rs.AxisFID = newAxis.FID;
                                        return rs.Feature;
                                    })
                                    .Where(f => f != null);

                routeClass = Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);
                routeClass.UpdateFeatures(routeSegmentsFeatures, true);
            }

            // need to recalculate the measure
            if (othersInSequence || recalculateFollowingMeasures)
            {
                // The recalculation path can also be reached without a touch case, when only the
                // setting asks for it. In that case the other axis is appended after this axis's
                // end.
                if (measureForNewAxisSegments == null) //not in sequence recalculate mode: append after this axis
                {
                    measureForNewAxisSegments = thisMeasureEnd;
                }

                // The API model holds only the other axis's segments, so its recalculation shifts
                // those measures without touching this axis's rows.
                Autodesk.Map.IM.LRS.API.Axis apiAxis = new Autodesk.Map.IM.LRS.API.Axis(true);

                List<Segment> segmentsOfOtherAxis = other.GetSegments().ToList();

                // Keyed by FIDGeom, because the ID of each API segment is looked up against this
                // key below. Two segments sharing a FIDGeom would make ToDictionary throw
                // ArgumentException.
                Dictionary<long?, Segment> segmentsDictionary = segmentsOfOtherAxis.ToDictionary(x => x.FIDGeom);

                // Add other segment geometries and recalculate measures afterwards
                IEnumerable<Feature> segmentsToUpdate;
                IEnumerable<Feature> assetsToUpdate;
                IEnumerable<Feature> routesToUpdate;
                apiAxis.Segments.Add(segmentsOfOtherAxis.Select(s => s.GetAPISegment()));


                // The model is reversed before the measure recalculation, so the recomputed
                // measures follow the direction of this axis when only the ends or only the starts
                // met.
                if (hasToBeReversed)
                {
                    apiAxis.ReverseAxis();
                }

                ICollection<LRSApiException> recalculationErrors = null;
                // Measures of the other axis are recalculated in the model, starting at
                // measureForNewAxisSegments. The problems reported go into recalculationErrors.
                apiAxis.RecalculateMeasure(out recalculationErrors, measureForNewAxisSegments, true, true);

                using (DisableAllAxisSegmentFeatureRules(LRS.AxisSegmentTableName))
                {
                    // recalculate measures segments 
                    segmentsToUpdate = apiAxis.Segments
                                              .SelectMany(x => x)
                                              .Select(apiSeg =>
                                                      {
                                                          // Each recalculated API segment is mapped back to
                                                          // its data segment, which takes the new measures,
                                                          // the new axis and, when reversed, the flipped
                                                          // MeasureDirection. API segments not found in the
                                                          // dictionary are skipped.
                                                          if (segmentsDictionary.TryGetValue(((Autodesk.Map.IM.LRS.API.Segment)apiSeg).ID, out Segment seg))
                                                          {
                                                              seg.MeasureStart = apiSeg.MeasureStart.Value;
                                                              seg.MeasureEnd = apiSeg.MeasureEnd.Value;
                                                              seg.AxisFID = newAxis.FID;
                                                              if (hasToBeReversed)
                                                              {
                                                                  seg.MeasureDirection = !seg.MeasureDirection;
                                                              }
                                                              return seg.AxisSegment.Feature;
                                                          }
                                                          return null;
                                                      })
                                              .Where(f => f != null);

                    fclass.UpdateFeatures(segmentsToUpdate, true);

                    // intentionally do not recalc geometries. This will be done afterwards by a passed geometry update

                    apiAxis.Segments.SelectMany(s => s).ForEach(s => sortedLineSegments.Add((ISegment)((ICloneable)s).Clone()));
                }

                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                {
                    // recalculate measures assets 
                    assetsToUpdate = other.GetAssets() // original other
                                 .Select(asset =>
                                 {
                                     // Each asset of the other axis is re-placed with
                                     // MovingWithLine on the recalculated model. On success, its
                                     // measures, offset and, for lines, direction are copied back.
                                     // If UpdateAsset fails, the asset is still relinked with its
                                     // old values. An asset type other than point or line-string
                                     // throws.
                                     var assetAPI = asset.GetAPIAsset();
                                     assetAPI.Behavior = LrsBehavior.MovingWithLine;

                                     if (apiAxis.UpdateAsset(assetAPI))
                                     {
                                         if (asset is PointAsset)
                                         {
                                             PointAsset ateEntity = asset as PointAsset;

                                             if (!(assetAPI is Autodesk.Map.IM.LRS.API.PointAsset))
                                             {
                                                 throw new LrsInvalidOperationException(Resources.Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset);
                                             }
                                             var apiPointAsset = assetAPI as Autodesk.Map.IM.LRS.API.PointAsset;

                                             ateEntity.Measure = apiPointAsset.Measure;
                                             ateEntity.OffsetMathematical = apiPointAsset.Offset;
                                         }
                                         else if (asset is LineStringAsset)
                                         {
                                             LineStringAsset ateEntity = asset as LineStringAsset;

                                             if (!(assetAPI is Autodesk.Map.IM.LRS.API.LineAsset))
                                             {
                                                 throw new LrsInvalidOperationException(Resources.Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset);
                                             }
                                             var apiLineAsset = assetAPI as Autodesk.Map.IM.LRS.API.LineAsset;

                                             ateEntity.MeasureStart = apiLineAsset.StartPoint.Measure;
                                             ateEntity.MeasureEnd = apiLineAsset.EndPoint.Measure;
                                             ateEntity.MeasureDirection = !apiLineAsset.Reversed;
                                             ateEntity.OffsetMathematical = apiLineAsset.StartPoint.Offset;
                                         }
                                         else
                                         {
                                             throw new NotImplementedException(Resources.Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented);
                                         }
                                     }
                                     asset.AxisFID = newAxis.FID;
                                     return asset.AxisAsset.Feature;
                                 })
                                 .Where(a => a != null);

                    afclass.UpdateFeatures(assetsToUpdate, true);
                }

                using (DisableAllRouteSegmentFeatureRules(LRS.RouteSegmentTableName))
                {
                    // Deletion ids are gathered while UpdateFeatures enumerates the deferred
                    // Select below. They can therefore only be acted on after that call returns.
                    var toDelete = new List<long>();
                    // recalculate measures assets 
                    IEnumerable<RouteSegment> otherRouteSegments = other.GetRouteSegments();
                    routesToUpdate = otherRouteSegments
                                     .Select(rs =>
                                     {
                                         // The route segment is updated against the other axis and
                                         // the recalculated model. A false result leaves it out of
                                         // the batch, and a removal flag schedules its deletion
                                         // instead of relinking it.
                                         if (!rs.UpdateRouteSegmentMeasuresAndGeometry(other, apiAxis, out bool shouldRouteBeRemoved))
                                         {
                                             return null;
                                         }
                                         if (shouldRouteBeRemoved)
                                         {
                                             toDelete.Add(rs.FID);
                                             return null;
                                         }

                                         rs.AxisFID = newAxis.FID;
                                         return rs.Feature;
                                     })
                                     .Where(rs => rs != null);

                    var rsClass = Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);
                    rsClass.UpdateFeatures(routesToUpdate, true);

                    // Deletes run only after the batch update, because toDelete is filled during
                    // that enumeration.
                    if (toDelete.Count > 0)
                    {
                        rsClass.DeleteFeatures(toDelete);
                    }
                }
            }
            else // not in sequence: just recalculate geometries with new measures
            {
                // When the axes do not touch, the other axis's rows are only relinked with their
                // existing measures. The segments still go into sortedLineSegments so the geometry
                // covers both axes.
                using (DisableAllAxisSegmentFeatureRules(LRS.AxisSegmentTableName))
                {
                    var segmentsToAdd = other.GetSegments()
                                     .Select(seg =>
                                             {
                                                 seg.AxisFID = newAxis.FID;
                                                 sortedLineSegments.Add(seg.GetAPISegment());
                                                 return seg.AxisSegment?.Feature;
                                             })
                                     .Where(f => f != null);

                    fclass.UpdateFeatures(segmentsToAdd, true);
                }

                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                {
                    var assetsToAdd = other.GetAssets()
                                    .Select(ass =>
                                    {
                                        ass.AxisFID = newAxis.FID;
                                        return ass.AxisAsset?.Feature;
                                    })
                                    .Where(f => f != null);

                    afclass.UpdateFeatures(assetsToAdd, true);
                }

                using (DisableAllRouteSegmentFeatureRules(LRS.RouteSegmentTableName))
                {
                    var routesToAdd = other.GetRouteSegments()
                                 .Select(rs =>
                                 {
                                     rs.AxisFID = newAxis.FID;
                                     return rs.Feature;
                                 })
                                 .Where(f => f != null);

                    var rsClass = Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);
                    rsClass.UpdateFeatures(routesToAdd, true);
                }
            }

            // Sorts the collected segments of both axes into chains of consecutive segments. Each
            // chain becomes one line string of the new axis.
            sortedLineSegments.ReSortItems(true);

            // Each chain's line segments are converted with the 2D or 3D routine according to
            // is3D, then joined into one geometry per chain.
            var geos = sortedLineSegments.Select(cs =>
                                                 {
                                                     if (!is3D)
                                                     {
                                                         return cs.SelectMany(s => ((ILineSegment)s).LineString.ToLineSegments2D()).BuildGeometry();
                                                     }
                                                     else
                                                     {
                                                         return cs.SelectMany(s => ((ILineSegment)s).LineString.ToLineSegments3D()).BuildGeometry();
                                                     }
                                                 });

            // Only LineString results are kept. When no chain produced one, the new axis keeps no
            // geometry from this step.
            var newMUlti = new MultiLineString(geos.OfType<Graphic.LineString>());

            if (newMUlti.Count > 0)
            {
                newAxis.Geometry = newMUlti;
                // The named geometry rule is detached only for the new axis's own class while the
                // combined geometry is written.
                using(DisposableDisableFeatureRule("LrsAxisFeature_PreventGeomEdit_BIU", newAxis.FeatureClass.ID))
                {
                    newAxis.Update();
                }
            }

            // This second pass runs only when the axes touched. Line assets whose start equals one
            // of the four original boundary measures get their geometry redrawn DirectlyOnLine on
            // a model built from the combined chains.
            if (othersInSequence)
            {
                // recalc asset measures again to make sure the axis with other is not too long
                Autodesk.Map.IM.LRS.API.Axis apiAxis = new Autodesk.Map.IM.LRS.API.Axis(true);

                foreach (ConsecutiveLineSegments<ISegment> cs in sortedLineSegments)
                {
                    apiAxis.Segments.Add(cs);
                }
                                 
                // newAxis.GetAssets reads from the database, so it returns the assets of both
                // source axes that were relinked above.
                foreach (Asset asset in newAxis.GetAssets())
                {
                    if (asset is LineStringAsset)
                    {
                        LineStringAsset lineAsset = (LineStringAsset)asset;
                        if (lineAsset.MeasureStart == thisMeasureStart.Value || lineAsset.MeasureStart == thisMeasureEnd.Value 
                            || lineAsset.MeasureStart == otherMeasureStart.Value || lineAsset.MeasureStart == otherMeasureEnd.Value)
                        {
                            var assetAPI = lineAsset.GetAPIAsset();
                            assetAPI.Behavior = LrsBehavior.DirectlyOnLine;
                            if (apiAxis.UpdateAsset(assetAPI))
                            {
                                if (assetAPI.Geometry == null)
                                {
                                    throw new LrsInvalidOperationException($"Could not recalculate geometry of line asset {lineAsset.FID}");
                                }
                                lineAsset.Geometry = assetAPI.Geometry;
                                if (assetAPI.Reversed)
                                {
                                    lineAsset.Geometry.Reverse();
                                }
                                using (DisableAllAssetFeatureRules(lineAsset.FeatureClass))
                                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                                {
                                    lineAsset.Update(false);
                                }
                            }
                        }
                    }
                }
            }


            // Both source axes are deleted last, after all their rows have moved, so callers keep
            // only the returned new axis.
            this.Delete();
            other.Delete();

            return newAxis;
        }

        /// <summary>
        /// Reverses the axis in place in stages: segment measures and directions through the API
        /// model, then the axis geometry, then asset measures, then line asset geometry at segment
        /// ends, and finally route segments. Each stage writes in a batch with the matching rules
        /// detached.
        /// </summary>
        public void Reverse()
        {
            Autodesk.Map.IM.LRS.API.Axis apiAxis = new Autodesk.Map.IM.LRS.API.Axis(true);

            // The segments come in measure order and are all loaded into the API model, which the
            // reversal works on.
            var segments = GetSegments().ToList();
            List<Segment> updatedSegments = new List<Segment>();
            List<LineStringAsset> updatedLineAssets = new List<LineStringAsset>();


            foreach (Segment seg in segments)
            {
                apiAxis.Segments.Add(seg.GetAPISegment());
            }

            // Measures after the reversal are read back from the model segments below, not
            // computed in this class.
            apiAxis.ReverseAxis();

            using (DisableAllAxisSegmentFeatureRules(LRS.AxisSegmentTableName))
            {
                // The deferred Select both changes the segments and fills updatedSegments. That
                // list is complete only after UpdateFeatures has enumerated the sequence, which
                // the geometry pass further down depends on.
                var rsChanged = apiAxis.Segments
                                .SelectMany(x => x)
                                .Select(s =>
                                        {
                                            // API segments that cannot be mapped back to a data
                                            // segment yield null and are dropped. The others take
                                            // the reversed measures and a flipped
                                            // MeasureDirection.
                                            if (s.TryGetDataSegment(out Segment segment))
                                            {
                                                segment.MeasureStart = s.MeasureStart.Value;
                                                segment.MeasureEnd = s.MeasureEnd.Value;
                                                segment.MeasureDirection = !segment.MeasureDirection;
                                                updatedSegments.Add(segment);
                                            }
                                            return segment;
                                        })
                                .Where(s => s != null)
                                .Select(s => s.AxisSegment.Feature);

                var fclass = Connection.FeatureClasses.Get(LRS.AxisSegmentTableName);
                var cnt = fclass.UpdateFeatures(rsChanged, true);

                // Each line string of the axis geometry is reversed in place. The feature is then
                // marked modified, and Update runs with the named geometry rule detached for this
                // class.
                Geometry.ForEach(g => g.Reverse());
                this.Feature.Modified = true;
                using (DisposableDisableFeatureRule("LrsAxisFeature_PreventGeomEdit_BIU", this.FeatureClass.ID))
                {
                    this.Update();
                }
            }

            using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
            {
                // Assets are re-placed with MovingWithLine on the reversed model, and their new
                // measures, offsets and directions are copied back. Line assets are remembered for
                // the geometry pass. Other asset types throw.
                var asChanged = GetAssets().Select(ass =>
                                                   {
                                                       var assetAPI = ass.GetAPIAsset();
                                                       assetAPI.Behavior = LrsBehavior.MovingWithLine;
                                                       apiAxis.UpdateAsset(assetAPI);

                                                       if (ass is PointAsset)
                                                       {
                                                           PointAsset ateEntity = ass as PointAsset;

                                                           if (!(assetAPI is Autodesk.Map.IM.LRS.API.PointAsset apiPointAsset))
                                                           {
                                                               throw new LrsInvalidOperationException(Resources.Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset);
                                                           }

                                                           ateEntity.Measure = apiPointAsset.Measure;
                                                           ateEntity.OffsetMathematical = apiPointAsset.Offset;
                                                       }
                                                       else if (ass is LineStringAsset)
                                                       {
                                                           LineStringAsset ateEntity = ass as LineStringAsset;

                                                           if (!(assetAPI is Autodesk.Map.IM.LRS.API.LineAsset apiLineAsset))
                                                           {
                                                               throw new LrsInvalidOperationException(Resources.Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset);
                                                           }

                                                           ateEntity.MeasureStart = apiLineAsset.StartPoint.Measure;
                                                           ateEntity.MeasureEnd = apiLineAsset.EndPoint.Measure;
                                                           ateEntity.OffsetMathematical = apiLineAsset.StartPoint.Offset;
                                                           ateEntity.MeasureDirection = !apiLineAsset.Reversed;

                                                           updatedLineAssets.Add(ateEntity);
                                                       }
                                                       else
                                                       {
                                                           throw new NotImplementedException(Resources.Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented);
                                                       }
                                                       return ass;
                                                   })
                                             .Where(ass => ass != null)
                                             .Select(x => x.AxisAsset.Feature);

                var clss = Connection.FeatureClasses.Get(LRS.AxisAssetTableName);
                var cnt = clss.UpdateFeatures(asChanged, true);
            }
            // A line asset is redrawn DirectlyOnLine when its start or end equals the new end
            // measure of a reversed segment. If the model returns no geometry, the reversal stops
            // with an exception.
            var lassToChange = new List<LineStringAsset>();
            // recalc assets geometry for updated segments ends
            foreach (Segment updatedSegment in updatedSegments)
            {
                foreach (LineStringAsset asset in updatedLineAssets)
                {
                    if (asset.MeasureEnd == updatedSegment.MeasureEnd || asset.MeasureStart == updatedSegment.MeasureEnd)
                    {
                        var assetAPI = asset.GetAPIAsset();
                        assetAPI.Behavior = LrsBehavior.DirectlyOnLine;
                        if (apiAxis.UpdateAsset(assetAPI))
                        {
                            if (assetAPI.Geometry == null)
                            {
                                throw new LrsInvalidOperationException($"Could not recalculate geometry of line asset {asset.FID}");
                            }
                            asset.Geometry = assetAPI.Geometry;
                            if (assetAPI.Reversed)
                            {
                                asset.Geometry.Reverse();     
                            }
                            lassToChange.Add(asset);
                        }
                    }
                }
            }

            // group by asset FC
            var lassGroupedByFClass = lassToChange.GroupBy(lass => lass.FeatureClass);
            // Redrawn assets are grouped by class, so each class gets one batch update with its
            // own asset rules and the axis-asset rules detached.
            foreach (var lassFClassGroup in lassGroupedByFClass)
            {
                var lassFClass = lassFClassGroup.Key;
                using (DisableAllAssetFeatureRules(lassFClass))
                using (DisableAllAxisAssetFeatureRules(LRS.AxisAssetTableName))
                {
                    lassFClass.UpdateFeatures(lassFClassGroup.Select(lsa => lsa.Feature), true);
                }
            }

            // Route segments are updated against this axis and the reversed model. Rows flagged
            // for removal are deleted after the batch, because the flags are gathered during its
            // enumeration.
            using (DisableAllRouteSegmentFeatureRules(LRS.RouteSegmentTableName))
            {
                var toDelete = new List<long>();
                IEnumerable<RouteSegment> otherRouteSegments = GetRouteSegments();
                var rsChanged = otherRouteSegments.Select(rs =>
                                                          {
                                                              if (!rs.UpdateRouteSegmentMeasuresAndGeometry(this, apiAxis, out bool shouldRouteBeRemoved))
                                                              {
                                                                  return null;
                                                              }

                                                              if (shouldRouteBeRemoved)
                                                              {
                                                                  toDelete.Add(rs.FID);
                                                                  return null;
                                                              }

                                                              return rs.Feature;
                                                          })
                                                  .Where(rs => rs != null);

                var rsClas = Connection.FeatureClasses.Get(LRS.RouteSegmentTableName);
                rsClas.UpdateFeatures(rsChanged, true);
                if (toDelete.Count > 0)
                {
                    rsClas.DeleteFeatures(toDelete);
                }
            }

            
        }

        /// <summary>
        /// Lists the segment classes used by this axis's link rows. A null class id becomes 0, and
        /// Distinct runs on the client over the query rows. The spatial GetSegments overload loops
        /// over these ids.
        /// </summary>
        [NotNull]
        public IEnumerable<long> GetDistinctSegmentFeatureClassIds()
        {
            Query q = new Query();
            QTable qAxis = new QTable(LRS.AxisSegmentTableName);
            QField qAxisFID = new QField(qAxis, "FID_AXIS");
            QField qSegmentFClash = new QField(qAxis, "F_CLASS_ID_SEGMENT");
            q.Select(qSegmentFClash).From(qAxis).Where(Condition.Equals(qAxisFID, this.FID));
            return q.Execute(Connection)
                    .Select(fclassId => fclassId.GetInt64(0).GetValueOrDefault())
                    .Distinct();
        }

        /// <summary>
        /// Detaches eight named rules for the axis-segment link class and returns one disposable
        /// that reattaches them all. A rule that is not found gives a null entry, which the dispose
        /// skips. If the link class is missing, the id stays null and the rules are matched by name
        /// alone.
        /// </summary>
        [NotNull]
        private IDisposable DisableAllAxisSegmentFeatureRules(string axisSegmentFClassName)
        {
            long? axisSegmentFClassId = null;
            if (Connection.FeatureClasses[axisSegmentFClassName] != null)
            {
                axisSegmentFClassId = Connection.FeatureClasses[axisSegmentFClassName].ID;
            }

            var allDisposables = new[]
                                 {
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BU", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_AU", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BI", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateAxisGeometry_AIU", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_ValidateData_BI", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateAxis_BD", axisSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsAxisSegmentFeature_UpdateAxis_AD", axisSegmentFClassId),
                                 };

            return new CustomDisposable<IDisposable[]>(allDisposables, disposables => disposables.ForEach(d => d?.Dispose()));
        }

        /// <summary>
        /// Detaches four named rules for the axis-asset link class, matched by name alone when that
        /// class is missing, and reattaches them together on dispose.
        /// </summary>
        [NotNull]
        private IDisposable DisableAllAxisAssetFeatureRules(string axisAssetFClassName)
        {
            long? axisAssetFClassId = null;
            if (Connection.FeatureClasses[axisAssetFClassName] != null)
            {
                axisAssetFClassId = Connection.FeatureClasses[axisAssetFClassName].ID;
            }

            var allDisposables = new[]
                                 {
                                     DisposableDisableFeatureRule("LrsAxisAssetFeature_UpdateAsset_BIU", axisAssetFClassId),
                                     DisposableDisableFeatureRule("LrsAxisAssetFeature_UpdateAsset_AIU", axisAssetFClassId),
                                     DisposableDisableFeatureRule("LrsAxisAssetFeature_PreventReferenceFidUpdates_BU", axisAssetFClassId),
                                     DisposableDisableFeatureRule("LrsAxisAssetFeature_ValidateData_BI", axisAssetFClassId)
                                 };

            return new CustomDisposable<IDisposable[]>(allDisposables, disposables => disposables.ForEach(d => d?.Dispose()));
        }
        
        /// <summary>
        /// Detaches four named rules for the route segment class, matched by name alone when that
        /// class is missing, and reattaches them together on dispose.
        /// </summary>
        [NotNull]
        private IDisposable DisableAllRouteSegmentFeatureRules(string routeSegmentFClassName)
        {
            long? routeSegmentFClassId = null;
            if (Connection.FeatureClasses[routeSegmentFClassName] != null)
            {
                routeSegmentFClassId = Connection.FeatureClasses[routeSegmentFClassName].ID;
            }

            var allDisposables = new[]
                                 {
                                     DisposableDisableFeatureRule("LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU", routeSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsRouteSegmentFeature_PreventGeometryEdit_BIU", routeSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_BIU", routeSegmentFClassId),
                                     DisposableDisableFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_AIU", routeSegmentFClassId)
                                 };

            return new CustomDisposable<IDisposable[]>(allDisposables, disposables => disposables.ForEach(d => d?.Dispose()));
        }

        /// <summary>
        /// Detaches six named rules for the given asset class and reattaches them on dispose.
        /// featureClass.ID is read directly, so a null class throws NullReferenceException.
        /// </summary>
        [NotNull]
        private IDisposable DisableAllAssetFeatureRules(FeatureClass featureClass)
        {
            var allDisposables = new[]
                                 {
                                     DisposableDisableFeatureRule("LrsAssetFeatureGeometry_UpdateAssetMeasure_AU", featureClass.ID),
                                     DisposableDisableFeatureRule("LrsAssetFeature_JoinLineAssets_AI", featureClass.ID),
                                     DisposableDisableFeatureRule("LrsAssetFeature_JoinLineAssets_BI", featureClass.ID),
                                     DisposableDisableFeatureRule("LrsAssetFeature_PreventGeomEdit_BU", featureClass.ID),
                                     DisposableDisableFeatureRule("LrsAssetFeature_SplitLineAsset_AD", featureClass.ID),
                                     DisposableDisableFeatureRule("LrsAssetFeature_SplitLineAsset_BD", featureClass.ID)
                                 };

            return new CustomDisposable<IDisposable[]>(allDisposables, disposables => disposables.ForEach(d => d?.Dispose()));
        }

        /// <summary>
        /// Used as the callback of the disposable returned by DisposableEnableFeatureRule. It
        /// detaches the rule again, matching by name only.
        /// </summary>
        private void DisableFeatureRule(string featureRuleName)
        {
            DisposableDisableFeatureRule(featureRuleName);
        }

        /// <summary>
        /// Searches the connection's rule engine for the first rule with this name, and with this
        /// class id when one is given. It detaches that rule and returns a disposable whose
        /// disposal reattaches the same rule object. Returns null when there is no handler, no
        /// engine or no matching rule, so callers must treat null as "nothing to undo".
        /// </summary>
        [CanBeNull]
        private IDisposable DisposableDisableFeatureRule(string featureRuleName, long? featureClassId = null)
        {
            var fclassRulesHandler = Connection.GetFeatureRulesPlugInHandler();
            if (fclassRulesHandler != null)
            {
                var ruleEngine = fclassRulesHandler.Engine;
                if (ruleEngine != null)
                {
                    IRuleEntity myRule = null;

                    foreach (IRuleEntity r in ruleEngine.GetRules())
                    {
                        if (featureClassId != null)
                        {
                            if (r.RuleName == featureRuleName && r.FeatureClassId == featureClassId)
                            {
                                myRule = r;
                                break;
                            }
                        }
                        else
                        {
                            if (r.RuleName == featureRuleName)
                            {
                                myRule = r;
                                break;
                            }
                        }
                    }
                    if (myRule != null)
                    {
                        ruleEngine.DetachRule(myRule);
                        return new CustomDisposable<IRuleEntity>(myRule, EnableFeatureRule);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Callback of the disposable returned by DisposableDisableFeatureRule: reattaches the
        /// stored rule entity when that scope ends.
        /// </summary>
        private void EnableFeatureRule(IRuleEntity featureRule)
        {
            DisposableEnableFeatureRule(featureRule);
        }

        /// <summary>
        /// Attaches the rule to the connection's engine and returns a disposable that detaches it
        /// again by name. Returns null when there is no handler or no engine, in which case nothing
        /// is attached.
        /// </summary>
        [CanBeNull]
        private IDisposable DisposableEnableFeatureRule(IRuleEntity featureRule)
        {
            var fclassRulesHandler = Connection.GetFeatureRulesPlugInHandler();
            if (fclassRulesHandler != null)
            {
                var ruleEngine = fclassRulesHandler.Engine;
                if (ruleEngine != null)
                {
                    ruleEngine.AttachRule(featureRule);
                    return new CustomDisposable<string>(featureRule.RuleName, DisableFeatureRule);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the prefix names no Lrs definition. Otherwise it creates a feature in
        /// that definition's axis class and wraps it, throwing InvalidOperationException if the
        /// wrapper check rejects it. Callers insert or update the new axis themselves, as SplitAt
        /// and MergeWith do.
        /// </summary>
        [CanBeNull]
        public static Axis CreateNew([NotNull] TBConnection connection, string lrsPrefix)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (!connection.LrsDefinitions.TryGet(lrsPrefix, out Data.Doc.Lrs.Lrs lrsDef))
            {
                return null;
            }

            FeatureClass axisFC = connection.FeatureClasses.Get(lrsDef.AxisTableName);
            Feature feature = axisFC.CreateFeature();

            if (!TryGet(feature, out var axis))
            {
                throw new InvalidOperationException(Resources.Exception_FailedToCreateAxisWrapper);
            }

            return axis;
        }

        /// <summary>
        /// Without a prefix, the axis class is found from the FID itself.
        /// </summary>
        public static bool TryGet(TBConnection connection, long fid, out Axis axis)
        {
            return TryGet(connection, fid, null, out axis);
        }

        /// <summary>
        /// With a prefix, the axis table comes straight from that definition. Without one, the
        /// class that owns the FID is looked up, and its first definition must name that class as
        /// its axis table. Either way the feature is then loaded by FID and checked again by
        /// TryGet(Feature, out Axis).
        /// </summary>
        public static bool TryGet([NotNull] TBConnection connection, long fid, [CanBeNull] string lrsPrefix, out Axis axis)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            Data.Doc.Lrs.Lrs lrsDef;
            FeatureClass axisFC;

            if (!string.IsNullOrEmpty(lrsPrefix))
            {
                if (!connection.LrsDefinitions.TryGet(lrsPrefix, out lrsDef))
                {
                    axis = null;
                    return false;
                }
                axisFC = connection.FeatureClasses.Get(lrsDef.AxisTableName);
            }
            else
            {
                if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { fid }).TryGetFirst(out var fidToFClass))
                {
                    Log.WarnFormat("Feature class not found for axis {0}", fid);
                    axis = null;
                    return false;
                }
                axisFC = fidToFClass.Key;
                lrsDef = connection.LrsDefinitions.GetWithFC(axisFC, null).FirstOrDefault();
                // The comparison with true also covers a null definition, so a class without any
                // Lrs definition is rejected too.
                if (lrsDef?.AxisTableName.Equals(axisFC.Name, StringComparison.InvariantCultureIgnoreCase) != true)
                {
                    axis = null;
                    return false;
                }
            }

            // If GetFeature returns null for an unknown FID, TryGet(Feature, out Axis) reports
            // false instead of throwing.
            Feature feature = axisFC.GetFeature(fid);

            return TryGet(feature, out axis);
        }

        /// <summary>
        /// A null feature, or one whose class is not the axis table of its first Lrs definition,
        /// gives false and a null axis. Only features that pass get a wrapper.
        /// </summary>
        public static bool TryGet([CanBeNull] Feature feature, out Axis axis)
        {
            if (feature == null)
            {
                axis = null;
                return false;
            }

            if (!IsValidFeature(feature))
            {
                axis = null;
                return false;
            }

            axis = new Axis(feature);
            return true;
        }

        /// <summary>
        /// A non-throwing form of TryGet: any feature that cannot be wrapped, including null, gives
        /// null.
        /// </summary>
        public static Axis Get([CanBeNull] Feature axisFeature)
        {
            if (axisFeature == null)
            {
                return null;
            }

            if (TryGet(axisFeature, out Axis axis))
            {
                return axis;
            }

            return null;
        }

        /// <summary>
        /// Equality is decided by FID alone, and null compares unequal.
        /// </summary>
        public bool Equals(Axis other)
        {
            if (other == null)
            {
                return false;
            }
            return FID == other.FID;
        }

        /// <summary>
        /// Any ILRSDataTable that is not an Axis becomes null through the as cast and therefore
        /// compares unequal.
        /// </summary>
        public bool Equals(ILRSDataTable other)
        {
            return this.Equals(other as Axis);
        }
    }
}
