/*
 * Splits and joins features, and manages this feature class's spatial index, labels, triggers,
 * update and drop. Split and join share one pattern: a cancelable class-level event, then per-row
 * Inserting and Deleting events plus rule-engine "before" hooks, all inside a topology burst; only
 * if nothing cancels are rows inserted and deleted, followed by the matching "after" events. Any
 * cancel or failed insert instead raises the corresponding Canceled events and returns false. The
 * geometry-building JoinFeatures overload computes a joined 2D or 3D line and hands it to an
 * attribute-merging overload, which ends in the event-raising overload that takes a feature
 * sequence. The index, label and trigger members mostly check the class type and delegate to
 * iFeatureClass or a DAL structure-support object.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
namespace Autodesk.Map.IM.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Diagnostics;
    using System.Linq;

    using JetBrains.Annotations;

    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Structure;
    using Autodesk.Map.IM.Data.Doc.Internal;
    using Autodesk.Map.IM.Data.Jobs3;
    using Autodesk.Map.IM.Data.Properties;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Logging;
    using Autodesk.Map.IM.PlaneGeometry;
    using Autodesk.Map.IM.SpaceGeometry;
    using Autodesk.Map.IM.Tools.Extensions;

    /// <summary>
    /// Represents a single feature class.
    /// </summary>
    public sealed partial class FeatureClass : Table, IJobTable, IEquatable<FeatureClass>, IEnumerable<Feature>
    {
        #region Feature Management

        /// <summary>
        /// Splits the specified feature into two or more features with the identical attribute set. The new features are stored in a list passed by reference. If you pass a list that already contains any objects, this method just adds the new features to the list.
        /// </summary>
        /// <param name="featureToSplit">The feature to split.</param>
        /// <param name="newFeatures">A list which will get the new features inserted. Do not give a list, which contains FIDs, provided they indicate an already existing feature.</param>
        /// <remarks>
        /// If you pass a list that already contains any objects, this method just adds the new features to the list.
        /// </remarks>
        /// <exception cref="System.ArgumentNullException">featureToSplit or newFeatures</exception>
        public bool SplitFeature([NotNull] Feature featureToSplit, [NotNull] ref FeatureList newFeatures, bool readGeometryAfterSplit, bool readFeaturesAfterSplit)
        {
            if (featureToSplit == null)
            {
                throw new ArgumentNullException("featureToSplit");
            }
            if (newFeatures == null)
            {
                throw new ArgumentNullException("newFeatures");
            }
            // Split reads, inserts, updates and deletes rows, so all four privileges are checked
            // before any event is raised or logging starts.
            VerifyDatabaseOperationsAllowed(Data.Provider.PrivilegeType.Select, Data.Provider.PrivilegeType.Insert, Data.Provider.PrivilegeType.Update, Data.Provider.PrivilegeType.Delete);

            // The guid stays Empty when performance debug logging is off; the finally block still
            // logs the end-of-operation entry with that value.
            Guid guid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guid, $"FC Split Feature of {Name}");
                    LogPerformance.DebugFormat(PerformanceStrings.IDArray, featureToSplit.FID);
                    if (PerformanceStrings.LogStackTrace)
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }

                // This one cancel-args object is also attached to every per-feature insert and
                // delete args, so a handler of any of those events can cancel the whole split by
                // setting Cancel on it.
                FeatureSplitCancelEventArgs featureSplitCancelEventArgs = new FeatureSplitCancelEventArgs(featureToSplit, newFeatures);
                OnSplitting(featureSplitCancelEventArgs);

                FeatureSplitEventArgs featureSplitEventArgs = null;
                if (!featureSplitCancelEventArgs.Cancel)
                {
                    // Every insert and delete below runs inside one topology burst, which the
                    // using block disposes on every exit path, including the early return true.
                    using (Connection.StartTopologyBurst(this))
                    {
                        // Only features that actually received Inserting are recorded here; if the
                        // loop breaks early, this list is shorter than newFeatures, and the later
                        // InsertingCanceled events go only to the recorded features.
                        List<FeatureCancelEventArgs> internalInsertEvents = new List<FeatureCancelEventArgs>(newFeatures.Count);
                        foreach (Feature feature in newFeatures)
                        {
                            FeatureCancelEventArgs featureCancelEventArgs = new FeatureCancelEventArgs(feature, false, false, false);
                            featureCancelEventArgs.SplitEventArgs = featureSplitCancelEventArgs;
                            internalInsertEvents.Add(featureCancelEventArgs);
                            OnInserting(featureCancelEventArgs);

                            // A cancel on one feature's args is copied to the split-level args, so
                            // the loop stops before the remaining features get Inserting.
                            if (featureCancelEventArgs.Cancel)
                            {
                                featureSplitCancelEventArgs.Cancel = true;
                            }

                            if (featureSplitCancelEventArgs.Cancel)
                            {
                                break;
                            }
                        }

                        if (!featureSplitCancelEventArgs.Cancel)
                        {
                            // The rule engine sees all insert args in one batch; if it sets Cancel
                            // on any one of them, the whole split is cancelled.
                            OnFRuleBeforeInsert(internalInsertEvents.ToArray());

                            foreach (FeatureCancelEventArgs featureToInsert in internalInsertEvents)
                            {
                                if (featureToInsert.Cancel)
                                {
                                    featureSplitCancelEventArgs.Cancel = true;
                                    break;
                                }
                            }
                        }

                        if (!featureSplitCancelEventArgs.Cancel)
                        {
                            // The original feature gets a single Deleting event and then the
                            // rule-engine before-delete hook; a cancel from either stops the
                            // split.
                            FidCancelEventArgs fidCancelEventArgs = new FidCancelEventArgs(this, featureToSplit.FID);
                            fidCancelEventArgs.SplitEventArgs = featureSplitCancelEventArgs;
                            OnDeleting(fidCancelEventArgs);

                            if (fidCancelEventArgs.Cancel)
                            {
                                featureSplitCancelEventArgs.Cancel = true;
                            }

                            if (!featureSplitCancelEventArgs.Cancel)
                            {
                                OnFRuleBeforeDelete(new[] { fidCancelEventArgs });
                                if (fidCancelEventArgs.Cancel)
                                {
                                    featureSplitCancelEventArgs.Cancel = true;
                                }
                            }

                            if (!featureSplitCancelEventArgs.Cancel)
                            {
                                // Inserts run in list order and stop at the first InsertRow that
                                // returns false; newFids then holds only the FIDs of rows already
                                // written.
                                bool errorOccurred = false;
                                List<long> newFids = new List<long>(newFeatures.Count);
                                foreach (Feature feature in newFeatures)
                                {
                                    // InsertRow takes the row by ref, so the FID is read from the
                                    // row it leaves behind rather than from the feature passed in.
                                    Row row = feature;
                                    if (!InsertRow(ref row))
                                    {
                                        errorOccurred = true;
                                        break;
                                    }
                                    newFids.Add(row.Attributes.Get("FID").ValueLong);
                                }

                                if (!errorOccurred)
                                {
                                    // The original row is deleted only after every new row has
                                    // been inserted, so a failed insert never leaves the split
                                    // source missing.
                                    DeleteRow(featureToSplit.FID);
                                    if (readFeaturesAfterSplit)
                                    {
                                        // The reread features are keyed by FID so the rebuilt list
                                        // follows insertion order. For example, with newFids [105,
                                        // 106], even if GetFeatures yields 106 first, the list
                                        // becomes 105, 106. An FID that is not read back is
                                        // skipped, so the list can end up shorter.
                                        HashMap<long, Feature> mapFeatures = new HashMap<long, Feature>(newFids.Count, EqualityComparers.Int64EqualityComparer.Instance);
                                        foreach (Feature feat in GetFeatures(readGeometryAfterSplit, newFids))
                                        {
                                            mapFeatures.Put(feat.FID, feat);
                                        }
                                        // A new list is assigned to the ref parameter, so the
                                        // caller's variable ends up pointing to the reread
                                        // features while the list originally passed in is left as
                                        // it was.
                                        newFeatures = new FeatureList();
                                        foreach (long fid in newFids)
                                        {
                                            Feature feature;
                                            if(mapFeatures.TryGetValue(fid, out feature))
                                            {
                                                newFeatures.Add(feature);
                                            }
                                        }
                                    }

                                    // After-events fire in a fixed order: Inserted for each new
                                    // feature, the rule-engine after-insert batch, Deleted for the
                                    // original, the rule-engine after-delete hook, and finally
                                    // Split.
                                    featureSplitEventArgs = new FeatureSplitEventArgs(featureToSplit, newFeatures, featureSplitCancelEventArgs.DataDictionary);
                                    List<FeatureEventArgs> featureEventArgses = new List<FeatureEventArgs>(newFeatures.Count);
                                    foreach (FeatureCancelEventArgs internalInsert in internalInsertEvents)
                                    {
                                        // Each Inserted event carries the feature object from the
                                        // matching Inserting args, while the split args carry the
                                        // possibly reread list.
                                        FeatureEventArgs featureEventArgs = new FeatureEventArgs(internalInsert.Feature, internalInsert.DataDictionary, false, false);
                                        featureEventArgs.SplitEventArgs = featureSplitEventArgs;
                                        featureEventArgses.Add(featureEventArgs);
                                        OnInserted(featureEventArgs);
                                    }
                                    OnFRuleAfterInsert(featureEventArgses.ToArray());
                                    FidEventArgs fidEventArgs = new FidEventArgs(this, featureToSplit.FID, fidCancelEventArgs.DataDictionary);
                                    fidEventArgs.SplitEventArgs = featureSplitEventArgs;
                                    OnDeleted(fidEventArgs);
                                    OnFRuleAfterDelete(new[] { fidEventArgs });
                                    OnSplit(featureSplitEventArgs);
                                    return true;
                                }
                                // Reached only when an insert failed: the rows already written are
                                // deleted again, and control falls through to the cancel events
                                // instead of throwing.
                                DeleteRows(newFids);
                            }
                            // Reached when the delete stage was cancelled or an insert failed; the
                            // original feature gets DeletingCanceled, because its Deleting event
                            // had already been raised.
                            featureSplitEventArgs = new FeatureSplitEventArgs(featureToSplit, newFeatures, featureSplitCancelEventArgs.DataDictionary);
                            FidEventArgs fidEventArgs1 = new FidEventArgs(this, featureToSplit.FID, fidCancelEventArgs.DataDictionary);
                            fidEventArgs1.SplitEventArgs = featureSplitEventArgs;
                            OnDeletingCanceled(fidEventArgs1);
                        }
                        // Reuses the split args built for DeletingCanceled if they exist, so both
                        // cancel notifications share the same object.
                        featureSplitEventArgs = featureSplitEventArgs ?? new FeatureSplitEventArgs(featureToSplit, newFeatures, featureSplitCancelEventArgs.DataDictionary);
                        foreach (FeatureCancelEventArgs internalInsert in internalInsertEvents)
                        {
                            FeatureEventArgs featureEventArgs = new FeatureEventArgs(internalInsert.Feature, internalInsert.DataDictionary, false, false);
                            featureEventArgs.SplitEventArgs = featureSplitEventArgs;
                            OnInsertingCanceled(featureEventArgs);
                        }
                    }
                }
                // Every path that does not return true ends here, including an immediate
                // class-level cancel, so Splitting is always paired with either Split or
                // SplittingCanceled.
                featureSplitEventArgs = featureSplitEventArgs ?? new FeatureSplitEventArgs(featureToSplit, newFeatures, featureSplitCancelEventArgs.DataDictionary);
                OnSplittingCanceled(featureSplitEventArgs);
                return false;
            }
            finally
            {
                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guid);
            }
        }

        /// <summary>
        /// Joins two features with each other into a single one. The feature is store in a reference variable passed by reference.
        /// </summary>
        /// <param name="firstOldFeature">The first old feature.</param>
        /// <param name="secondOldFeature">The second old feature.</param>
        /// <param name="allowReverse">Determines whether the features are allowed to be put together the other way round as well, i.e. by joining their end/end nodes together.</param>
        /// <param name="newFeature">The new feature (passed by reference).</param>
        /// <returns><c>true</c> if successful; otherwise, <c>false</c></returns>
        /// <remarks>The joining only works with linestrings. It is assumed that the features are already valid, since the geometry is calculated from the existing geometries of the features. Valid checks are skipped.</remarks>
        /// <exception cref="System.ArgumentNullException">firstOldFeature or secondOldFeature</exception>
        /// <exception cref="System.ArgumentException"> if firstOldFeature or secondOldFeature are null or they are either no lines or no line strings or polygons</exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="System.NotImplementedException">unknown number of dimensions</exception>
        public bool JoinFeatures([NotNull] Feature firstOldFeature, [NotNull] Feature secondOldFeature, bool allowReverse, [CanBeNull] out Feature newFeature)
        {
            if (firstOldFeature == null)
            {
                throw new ArgumentNullException("firstOldFeature");
            }
            if (secondOldFeature == null)
            {
                throw new ArgumentNullException("secondOldFeature");
            }
            VerifyDatabaseOperationsAllowed(Data.Provider.PrivilegeType.Select, Data.Provider.PrivilegeType.Insert, Data.Provider.PrivilegeType.Update, Data.Provider.PrivilegeType.Delete);

            // Attribute tables and features without geometry cannot be joined; they are rejected
            // before any geometry work.
            if (IsAttributeTable || firstOldFeature.Geometry == null || secondOldFeature.Geometry == null)
            {
                throw new ArgumentException(Resources.OnlyLineStringsCanBeJoined);
            }
            // A feature class that has a compound child class is refused outright.
            if (CompoundChildFeatureClass != null)
            {
                throw new InvalidOperationException();
            }

            LineString firstGeometryLineString = firstOldFeature.Geometry as LineString;
            LineString secondGeometryLineString = secondOldFeature.Geometry as LineString;
            // A Polygon can pass the LineString cast, so it is rejected separately; only open line
            // strings get past this check.
            if (firstGeometryLineString == null || firstGeometryLineString is Polygon || secondGeometryLineString == null || secondGeometryLineString is Polygon)
            {
                throw new ArgumentException(Resources.OnlyLineStringsCanBeJoined);
            }

            LineString newGeometry;
            // The 2D and 3D branches apply identical matching rules; any other dimension count
            // throws.
            switch (Dimensions)
            {
                case 2:
                    {
                        Line2D firstLineString = firstGeometryLineString.ToLine2D();
                        Line2D secondLineString = secondGeometryLineString.ToLine2D();
                        // Both the tolerant point comparisons and GetJoined use a tolerance
                        // derived from the class's SDO tolerance.
                        PlaneGeometry.Tolerance tolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(SDOTolerance);
                        Line2D joinedLine2D;
                        // With && binding tighter than ||, this is an exact end-to-start match, or
                        // an exact end-to-end match when allowReverse is set; GetJoined then
                        // connects the lines directly.
                        if (firstLineString.End.Equals(secondLineString.Start) || allowReverse && firstLineString.End.Equals(secondLineString.End))
                        {
                            joinedLine2D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else if (firstLineString.End.Equals(secondLineString.Start, tolerance))
                        {
                            // The ends match only within tolerance, so the second line's start is
                            // snapped onto the first line's end before joining. For example, with
                            // a tolerance of 0.001, a start at (10.0004, 0) moves to an end at
                            // (10, 0).
                            secondLineString = secondLineString.GetStartMovedTo(firstLineString.End);
                            joinedLine2D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else if (allowReverse && firstLineString.End.Equals(secondLineString.End, tolerance))
                        {
                            // The reversed case within tolerance: the second line's end is snapped
                            // onto the first line's end, and GetJoined handles the orientation.
                            secondLineString = secondLineString.GetEndMovedTo(firstLineString.End);
                            joinedLine2D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else
                        {
                            // No match, even with tolerance: the gap is bridged with a straight
                            // segment from the first line's end to the second line's start,
                            // ignoring allowReverse. For example, ends at (10, 0) and (12, 0) gain
                            // the segment (10, 0)–(12, 0). The capacity is the first line's
                            // segments, plus one bridge, plus the second line's segments.
                            List<LineSegment2D> lineSegments2D = new List<LineSegment2D>(firstLineString.Count + 1 + secondLineString.Count);
                            lineSegments2D.AddRange(firstLineString);
                            lineSegments2D.Add(new StraightSegment2D(firstLineString.End, secondLineString.Start));
                            lineSegments2D.AddRange(secondLineString);
                            joinedLine2D = new Line2D(lineSegments2D);
                        }
                        // The joined line is converted back to a LineString and passed to the
                        // overload that merges attributes and writes the rows.
                        newGeometry = joinedLine2D.ToLineString();
                        break;
                    }

                case 3:
                    {
                        // Same matching order as the 2D branch: an exact match, then a tolerant
                        // start snap, then a tolerant end snap when reversal is allowed, otherwise
                        // a straight bridging segment.
                        Line3D firstLineString = firstGeometryLineString.ToLine3D();
                        Line3D secondLineString = secondGeometryLineString.ToLine3D();
                        PlaneGeometry.Tolerance tolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(SDOTolerance);
                        Line3D joinedLine3D;
                        if (firstLineString.End.Equals(secondLineString.Start) || allowReverse && firstLineString.End.Equals(secondLineString.End))
                        {
                            joinedLine3D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else if (firstLineString.End.Equals(secondLineString.Start, tolerance))
                        {
                            secondLineString = secondLineString.GetStartMovedTo(firstLineString.End);
                            joinedLine3D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else if (allowReverse && firstLineString.End.Equals(secondLineString.End, tolerance))
                        {
                            secondLineString = secondLineString.GetEndMovedTo(firstLineString.End);
                            joinedLine3D = firstLineString.GetJoined(secondLineString, tolerance);
                        }
                        else
                        {
                            List<LineSegment3D> lineSegments = new List<LineSegment3D>(firstLineString.Count + 1 + secondLineString.Count);
                            lineSegments.AddRange(firstLineString);
                            lineSegments.Add(new StraightSegment3D(firstLineString.End, secondLineString.Start));
                            lineSegments.AddRange(secondLineString);
                            joinedLine3D = new Line3D(lineSegments);
                        }
                        newGeometry = joinedLine3D.ToLineString();
                        break;
                    }

                default:
                    throw new NotImplementedException("unknown number of dimensions");
            }
            // The old features are not modified here; the next overload builds the new feature and
            // performs the database operations.
            return JoinFeatures(firstOldFeature, secondOldFeature, newGeometry, out newFeature);
        }

        /// <summary>
        /// Joins two features with each other into a single one. The feature is store in a reference variable passed by reference.
        /// </summary>
        /// <param name="firstOldFeature">The first old feature.</param>
        /// <param name="secondOldFeature">The second old feature.</param>
        /// <param name="newGeometry">The geometry of the resulting new feature.</param>
        /// <param name="newFeature">The new feature (passed by reference).</param>
        /// <returns><c>true</c> if successful; otherwise, <c>false</c></returns>
        /// <exception cref="System.ArgumentNullException">firstOldFeature or secondOldFeature</exception>
        public bool JoinFeatures([NotNull] Feature firstOldFeature, [NotNull] Feature secondOldFeature, Geometry newGeometry, [CanBeNull] out Feature newFeature)
        {
            if (firstOldFeature == null)
            {
                throw new ArgumentNullException("firstOldFeature");
            }
            if (secondOldFeature == null)
            {
                throw new ArgumentNullException("secondOldFeature");
            }
            VerifyDatabaseOperationsAllowed(Data.Provider.PrivilegeType.Select, Data.Provider.PrivilegeType.Insert, Data.Provider.PrivilegeType.Update, Data.Provider.PrivilegeType.Delete);

            // The new feature starts from a feature created from the first old feature, so the
            // first feature's attribute values take precedence.
            newFeature = CreateFeature(firstOldFeature);
            // Non-null values from the second feature fill only attributes that are still null on
            // the new feature. For example, if the first has a null NAME and the second has NAME
            // "A", the result has "A"; if both are set, the first's value stays.
            foreach (Attribute attributeOld in secondOldFeature.Attributes)
            {
                if (!attributeOld.IsDBNull)
                {
                    // The lookup by name can return null when the new feature has no attribute of
                    // that name; such attributes are skipped.
                    Attribute attributeNew = newFeature.Attributes[attributeOld.Name];
                    if (attributeNew != null && attributeNew.IsDBNull)
                    {
                        attributeNew.Value = attributeOld.Value;
                    }
                }
            }
            // Geometry is assigned only for non-attribute tables, so newGeometry is ignored when
            // this is an attribute table.
            if (!IsAttributeTable)
            {
                newFeature.Geometry = newGeometry;
            }
            // Always asks for the joined feature and its geometry to be read back after the
            // insert.
            if (JoinFeatures(firstOldFeature, secondOldFeature, ref newFeature, true, true))
            {
                return true;
            }
            // On failure, newFeature is reset to null, so callers of this out overload never
            // receive an unsaved feature.
            newFeature = null;
            return false;
        }

        /// <summary>
        /// Forwards to the five-argument overload with both read-back flags set to true.
        /// </summary>
        [DelegationMethod]
        public bool JoinFeatures([NotNull] Feature firstOldFeature, [NotNull] Feature secondOldFeature, [NotNull] ref Feature newFeature)
        {
            return JoinFeatures(firstOldFeature, secondOldFeature, ref newFeature, true, true);
        }

        [DelegationMethod]
        public bool JoinFeatures([NotNull] Feature firstOldFeature, [NotNull] Feature secondOldFeature, [NotNull] ref Feature newFeature, bool readGeometryAfterJoin, bool readFeatureAfterJoin)
        {
            if (firstOldFeature == null)
            {
                throw new ArgumentNullException("firstOldFeature");
            }
            if (secondOldFeature == null)
            {
                throw new ArgumentNullException("secondOldFeature");
            }
            // The two features are wrapped in an array, so joining two features follows exactly
            // the same event sequence as joining many.
            return JoinFeatures(new[] { firstOldFeature, secondOldFeature }, ref newFeature, readGeometryAfterJoin, readFeatureAfterJoin);
        }

        /// <summary>
        /// Expects newFeature to be fully prepared by the caller; this overload only raises events
        /// and performs the insert and deletes.
        /// </summary>
        public bool JoinFeatures([NotNull] IEnumerable<Feature> featuresToJoin, [NotNull] ref Feature newFeature, bool readGeometryAfterJoin, bool readFeatureAfterJoin)
        {
            if (featuresToJoin == null)
            {
                throw new ArgumentNullException("featuresToJoin");
            }
            if (newFeature == null)
            {
                throw new ArgumentNullException("newFeature");
            }
            VerifyDatabaseOperationsAllowed(Data.Provider.PrivilegeType.Select, Data.Provider.PrivilegeType.Insert, Data.Provider.PrivilegeType.Update, Data.Provider.PrivilegeType.Delete);

            Guid guid = Guid.Empty;
            try
            {
                if (LogPerformance.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    LogPerformance.DebugFormat(PerformanceStrings.BeginOperation, guid, $"FC Join Features of {Name}");
                    LogPerformance.DebugFormat(PerformanceStrings.IDArray, featuresToJoin.JoinToString(",", x => x.FID.ToString()));
                    if (PerformanceStrings.LogStackTrace)
                    {
                        LogPerformance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }

                // The features are copied into a FeatureList so the event args hold a fixed list;
                // the later loops still enumerate featuresToJoin itself.
                FeatureList featuresToJoinList = new FeatureList(featuresToJoin);
                FeatureJoinCancelEventArgs featureJoinCancelEventArgs = new FeatureJoinCancelEventArgs(featuresToJoinList, newFeature);
                OnJoining(featureJoinCancelEventArgs);

                FeatureJoinEventArgs featureJoinEventArgs = null;
                if (!featureJoinCancelEventArgs.Cancel)
                {
                    using (Connection.StartTopologyBurst(this))
                    {
                        // The new feature's Inserting event and rule-engine before-insert hook run
                        // before any delete events; a cancel from either stops the join.
                        FeatureCancelEventArgs featureCancelEventArgs = new FeatureCancelEventArgs(newFeature, false, false, false);
                        featureCancelEventArgs.JoinEventArgs = featureJoinCancelEventArgs;
                        OnInserting(featureCancelEventArgs);

                        if (featureCancelEventArgs.Cancel)
                        {
                            featureJoinCancelEventArgs.Cancel = true;
                        }

                        if (!featureJoinCancelEventArgs.Cancel)
                        {
                            OnFRuleBeforeInsert(new[] { featureCancelEventArgs });

                            if (featureCancelEventArgs.Cancel)
                            {
                                featureJoinCancelEventArgs.Cancel = true;
                            }
                        }

                        if (!featureJoinCancelEventArgs.Cancel)
                        {
                            // Only features that received Deleting are recorded, so after an early
                            // break the DeletingCanceled events go to just those features.
                            List<FidCancelEventArgs> internalDeleteEvents = new List<FidCancelEventArgs>(featuresToJoinList.Count);
                            foreach (Feature featureToJoin in featuresToJoin)
                            {
                                FidCancelEventArgs fidCancelEventArgs = new FidCancelEventArgs(this, featureToJoin.FID);
                                fidCancelEventArgs.JoinEventArgs = featureJoinCancelEventArgs;
                                internalDeleteEvents.Add(fidCancelEventArgs);
                                OnDeleting(fidCancelEventArgs);

                                if (fidCancelEventArgs.Cancel)
                                {
                                    featureJoinCancelEventArgs.Cancel = true;
                                }

                                if (featureJoinCancelEventArgs.Cancel)
                                {
                                    break;
                                }
                            }

                            if (!featureJoinCancelEventArgs.Cancel)
                            {
                                // The rule engine sees all delete args in one batch; a Cancel on
                                // any one of them cancels the whole join.
                                OnFRuleBeforeDelete(internalDeleteEvents.ToArray());
                                foreach (FidCancelEventArgs toDelete in internalDeleteEvents)
                                {
                                    if (toDelete.Cancel)
                                    {
                                        featureJoinCancelEventArgs.Cancel = true;
                                        break;
                                    }
                                }
                            }

                            if (!featureJoinCancelEventArgs.Cancel)
                            {
                                Row insertedRow = newFeature;
                                // The old rows are deleted only after the new row has been
                                // inserted; if the insert returns false, nothing is deleted and
                                // control falls to the cancel events.
                                if (InsertRow(ref insertedRow))
                                {
                                    // The FID comes from the row InsertRow left behind, since the
                                    // row is passed by ref.
                                    long fidToRead = insertedRow.Attributes.Get("FID").ValueLong;
                                    List<long> fidsToDelete = new List<long>(featuresToJoinList.Count);
                                    foreach (Feature feat in featuresToJoin)
                                    {
                                        fidsToDelete.Add(feat.FID);
                                    }
                                    // An empty feature sequence still inserts the new feature but
                                    // skips the delete call.
                                    if (fidsToDelete.Count > 0)
                                    {
                                        DeleteRows(fidsToDelete);
                                    }
                                    if (readFeatureAfterJoin)
                                    {
                                        // Replaces the caller's reference with a freshly read
                                        // copy, with geometry only if readGeometryAfterJoin is
                                        // set.
                                        newFeature = GetFeature(fidToRead, readGeometryAfterJoin, false);
                                    }
                                    // After-events fire in a fixed order: Inserted and the
                                    // rule-engine after-insert hook for the new feature, then
                                    // Deleted for each old feature, the rule-engine after-delete
                                    // batch, and finally Joined.
                                    FeatureJoinEventArgs featureJoinEventGling = new FeatureJoinEventArgs(featuresToJoinList, newFeature, featureJoinCancelEventArgs.DataDictionary);
                                    FeatureEventArgs featureEventArgs = new FeatureEventArgs(newFeature, featureCancelEventArgs.DataDictionary, false, false);
                                    featureEventArgs.JoinEventArgs = featureJoinEventGling;
                                    OnInserted(featureEventArgs);
                                    OnFRuleAfterInsert(new[] { featureEventArgs });
                                    List<FidEventArgs> fidEventArgses = new List<FidEventArgs>(featuresToJoinList.Count);
                                    foreach (FidCancelEventArgs internalDelete in internalDeleteEvents)
                                    {
                                        FidEventArgs fidEventArgs = new FidEventArgs(this, internalDelete.FID, internalDelete.DataDictionary);
                                        fidEventArgs.JoinEventArgs = featureJoinEventGling;
                                        fidEventArgses.Add(fidEventArgs);
                                        OnDeleted(fidEventArgs);
                                    }
                                    OnFRuleAfterDelete(fidEventArgses.ToArray());
                                    OnJoined(featureJoinEventGling);
                                    return true;
                                }
                            }
                            // Reached when the delete stage was cancelled or the insert failed;
                            // each feature that received Deleting now gets DeletingCanceled.
                            featureJoinEventArgs = new FeatureJoinEventArgs(featuresToJoinList, newFeature, featureJoinCancelEventArgs.DataDictionary);
                            foreach (FidCancelEventArgs internalDelete in internalDeleteEvents)
                            {
                                FidEventArgs fidEventArgs = new FidEventArgs(this, internalDelete.FID, internalDelete.DataDictionary);
                                fidEventArgs.JoinEventArgs = featureJoinEventArgs;
                                OnDeletingCanceled(fidEventArgs);
                            }
                        }
                        // The new feature always gets InsertingCanceled here, because its
                        // Inserting event was raised before anything could cancel.
                        featureJoinEventArgs = featureJoinEventArgs ?? new FeatureJoinEventArgs(featuresToJoinList, newFeature, featureJoinCancelEventArgs.DataDictionary);
                        FeatureEventArgs featureEventArgs1 = new FeatureEventArgs(featureCancelEventArgs.Feature, featureCancelEventArgs.DataDictionary, false, false);
                        featureEventArgs1.JoinEventArgs = featureJoinEventArgs;
                        OnInsertingCanceled(featureEventArgs1);
                    }
                }
                // Every path that does not return true ends here, so Joining is always paired with
                // either Joined or JoiningCanceled.
                featureJoinEventArgs = featureJoinEventArgs ?? new FeatureJoinEventArgs(featuresToJoinList, newFeature, featureJoinCancelEventArgs.DataDictionary);
                OnJoiningCanceled(featureJoinEventArgs);
                return false;
            }
            finally
            {
                LogPerformance.DebugFormat(PerformanceStrings.EndOperation, guid);
            }
        }
        #endregion

        #region Resource, Definition and Structure Management

        /// <summary>
        /// Creates a spatial index over the whole feature class.
        /// </summary>
        public void CreateSpatialIndex()
        {
            // Attribute and dimension classes, and classes whose table does not exist, cannot have
            // a spatial index, so the call throws instead of doing nothing.
            if (Type == FeatureClassType.Attribute || Type == FeatureClassType.Dimension || TableDoesNotExist)
            {
                throw new InvalidOperationException();
            }
            iFeatureClass.CreateOrReplaceSpatialIndex();
        }

        /// <summary>
        /// Drops the spatial index if it exists.
        /// </summary>
        public void DropSpatialIndex()
        {
            if (Type == FeatureClassType.Attribute || Type == FeatureClassType.Dimension || TableDoesNotExist)
            {
                throw new InvalidOperationException();
            }
            // When there is no geometry attribute, the method returns without error; only a class
            // with geometry issues a drop through the DAL structure support.
            if (Attributes.Geometry != null)
            {
                IStructureSupport structureSupport = DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                structureSupport.DropSpatialIndex(Attributes.Geometry.IAttribute);
            }
        }

        /// <summary>
        /// Gets a value indicating whether an existing spatial index exists.
        /// </summary>
        public bool ExistsSpatialIndex
        {
            get
            {
                // Unlike the create and drop methods, an unsuitable class type, a missing table or
                // a missing geometry yields false instead of an exception.
                if (Type == FeatureClassType.Attribute || Type == FeatureClassType.Dimension || TableDoesNotExist || Attributes.Geometry == null)
                {
                    return false;
                }
                IStructureSupport structureSupport = DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                return structureSupport.HasSpatialIndex(Attributes.Geometry.IAttribute);
            }
        }

        public bool ExistsValidSpatialIndex
        {
            get
            {
                if (Type == FeatureClassType.Attribute || Type == FeatureClassType.Dimension || TableDoesNotExist || Attributes.Geometry == null)
                {
                    return false;
                }
                // Uses the same guards as ExistsSpatialIndex, but the validity check itself is
                // delegated to iFeatureClass rather than to the structure support.
                return iFeatureClass.ExistsValidSpatialIndex;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Returns the display caption, so lists and debug views show the caption rather than
            // the table name.
            return Caption;
        }

        /// <summary>
        /// Removes all features from the feature.
        /// </summary>
        public override void Empty()
        {
            // Guest users are refused before any rows are touched.
            if (Connection.IsGuestUser)
            {
                throw new GuestUserInsufficientPrivilegesException(Resources.EmptyFC);
            }
            // Emptying runs through the connection's bulk method with a one-element list, passing
            // null as the second argument.
            Connection.EmptyFeatureClasses(new List<FeatureClass>(1) { this }, null);
        }

        /// <summary>
        /// Updates all labels of the label class.
        /// </summary>
        /// <param name="parentFids">List of Inks.FID containing the update area. (a rectangle) (may be <see langword="null" />)</param>
        public void UpdateLabels(ICollection<long> parentFids)
        {
            // Only active label definitions whose position is not chosen by the user are
            // refreshed.
            List<LabelDef> labelDefs = GetLabelDefs(delegate (LabelDef labelDef)
            {
                return labelDef.Active && !labelDef.UserSelectsPosition;
            });
            // When parentFids is null, the update area is left to iFeatureClass; when there is no
            // label class, an empty definition list is passed.
            iFeatureClass.UpdateLabels(labelDefs, parentFids);
        }

        /// <summary>
        /// Updates all label texts of the label class.
        /// </summary>
        public void UpdateLabelTexts()
        {
            iFeatureClass.UpdateLabelTexts();
        }

        /// <summary>
        /// Updates the label texts.
        /// </summary>
        /// <param name="parentFids">List of Inks.FID containing the update area. (a rectangle) (may be <see langword="null" />)</param>
        public void UpdateLabelTexts(ICollection<long> parentFids)
        {
            iFeatureClass.UpdateLabelTexts(parentFids);
        }

        /// <summary>
        /// Creates a new label or a collection of labels for a specified collection of features automatically according to the automatic label definitions of the label class.
        /// </summary>
        public void CreateAutoLabels()
        {
            // Unlike the FID-based overloads, this overload makes no label-class type check before
            // delegating.
            iFeatureClass.CreateAutoLabels(GetAllAutoLabelDefs());
        }

        /// <summary>
        /// Creates a new label or a collection of labels for a specified collection of features automatically according to the automatic label definitions of the label class.
        /// </summary>
        /// <param name="fid">The FID of the parent feature.</param>
        public void CreateAutoLabels(long fid)
        {
            // The single FID is wrapped in a list so it goes through the collection overload and
            // its label-class type check.
            List<long> fids = new List<long>();
            fids.Add(fid);
            CreateAutoLabels(fids);
        }

        /// <summary>
        /// Creates a new label or a collection of labels for a specified collection of features automatically according to the automatic label definitions of the label class.
        /// </summary>
        /// <param name="fids">The FIDs collection of the parent features.</param>
        public void CreateAutoLabels(ICollection<long> fids)
        {
            // A label class cannot generate auto labels for itself, so this throws
            // WrongFeatureClassTypeException.
            if (Type == FeatureClassType.Label)
            {
                throw new WrongFeatureClassTypeException();
            }
            iFeatureClass.CreateAutoLabels(GetAllAutoLabelDefs(), fids);
        }

        /// <summary>
        /// Auto labels use a stricter filter than UpdateLabels: a definition must also be marked
        /// AutoLabel.
        /// </summary>
        [NotNull]
        private List<LabelDef> GetAllAutoLabelDefs()
        {
            return GetLabelDefs(delegate (LabelDef labelDef)
            {
                return labelDef.Active && labelDef.AutoLabel && !labelDef.UserSelectsPosition;
            });
        }

        /// <summary>
        /// Gets the label defs.
        /// </summary>
        [NotNull]
        private List<LabelDef> GetLabelDefs(Func<LabelDef, bool> whereCondition)
        {
            // With no label feature class, an empty list is returned, so callers still pass a
            // valid, empty collection.
            if (LabelFeatureClass == null)
            {
                return new List<LabelDef>();
            }
            // The label definitions are cast to LabelDef, filtered by the given predicate, and
            // copied into a new list.
            return LabelFeatureClass.LabelDefinitions.Cast<LabelDef>().Where(whereCondition).ToList();
        }

        /// <summary>
        /// Updates this feature class.
        /// </summary>
        public bool Update()
        {
            // Other listeners on the connection's FeatureClasses collection can veto the update by
            // setting Cancel; a veto raises UpdatingCanceled and returns false.
            FeatureClassCancelEventArgs e = new FeatureClassCancelEventArgs(this);
            Connection.FeatureClasses.OnUpdating(e);
            if (e.Cancel)
            {
                Connection.FeatureClasses.OnUpdatingCanceled(new FeatureClassEventArgs(this));
                return false;
            }
            // If the entry update throws, UpdatingCanceled is raised before the exception is
            // rethrown, so Updated fires only after a successful write.
            try
            {
                Entry.Update();
            }
            catch (Exception)
            {
                Connection.FeatureClasses.OnUpdatingCanceled(new FeatureClassEventArgs(this));
                throw;
            }
            Connection.FeatureClasses.OnUpdated(new FeatureClassEventArgs(this));
            return true;
        }

        /// <summary>
        /// Drops this feature class.
        /// </summary>
        public override void Drop()
        {
            if (Connection.IsGuestUser)
            {
                throw new GuestUserInsufficientPrivilegesException(Resources.DropFC);
            }
            // Dropping requires the entry to carry an F_CLASS_ID attribute; it is checked before
            // the Removing event is raised.
            if (Entry["F_CLASS_ID"] == null)
            {
                throw new InvalidOperationException("Attribute F_CLASS_ID not found");
            }
            FeatureClassCancelEventArgs e = new FeatureClassCancelEventArgs(this);
            // Removing can be vetoed, which raises RemovingCanceled and returns without dropping
            // anything.
            Connection.FeatureClasses.OnRemoving(e);
            if (e.Cancel)
            {
                Connection.FeatureClasses.OnRemovingCanceled(new FeatureClassEventArgs(this));
                return;
            }
            try
            {
                // A failure during the physical drop raises RemovingCanceled and rethrows the
                // exception.
                iFeatureClass.Drop();
            }
            catch (Exception)
            {
                Connection.FeatureClasses.OnRemovingCanceled(new FeatureClassEventArgs(this));
                throw;
            }
            // After a successful drop, the connection's feature class, label, compound,
            // regenerate-label, label-definition and relation collections are reset before Removed
            // is raised, so Removed handlers see the reset collections.
            TBConnection conn = Connection;
            conn.FeatureClasses.Reset();
            conn.Labels.Reset();
            conn.Compounds.Reset();
            conn.RegenerateLabelList.Reset();
            conn.LabelDefs.Reset();
            conn.Relations.Reset();
            Connection.FeatureClasses.OnRemoved(new FeatureClassEventArgs(this));
        }
        #endregion

        #region Triggers

        /// <summary>
        /// Enables the triggers if available. No rules are checked.
        /// </summary>
        public void EnableTriggers()
        {
            // Delegates to iFeatureClass without checking the class type.
            iFeatureClass.EnableTriggers();
        }

        /// <summary>
        /// Disables the triggers if available.
        /// </summary>
        /// <remarks>
        /// Triggers manage the graphic column and perform all Ruleengine checks that were enabled.
        /// </remarks>
        public void DisableTriggers()
        {
            iFeatureClass.DisableTriggers();
        }

        /// <summary>
        /// Creates the triggers for the feature class based on the rulebases it belongs to.
        /// </summary>
        public void CreateOrReplaceTriggers()
        {
            // Once the triggers are rebuilt, this class is removed from the rule bases' pending
            // trigger updates, so it is not rebuilt again for the same change.
            iFeatureClass.CreateOrReplaceTriggers();
            Connection.RuleBases.RemoveFeatureClassFromPendingTriggerUpdates(this);
        }

        /// <summary>
        /// Enables the compound trigger of this feature class.
        /// </summary>
        public void EnableCompoundTrigger()
        {
            // A compound trigger exists only when the parent class is a compound line string or
            // compound polygon; having no parent or any other parent type throws
            // WrongFeatureClassTypeException.
            if (ParentFeatureClass != null)
            {
                if (ParentFeatureClass.Type == FeatureClassType.CompoundLineString || ParentFeatureClass.Type == FeatureClassType.CompoundPolygon)
                {
                    iFeatureClass.EnableCompoundTrigger();
                    return;
                }
            }
            throw new WrongFeatureClassTypeException();
        }

        /// <summary>
        /// Disables the compound trigger of this feature class.
        /// </summary>
        public void DisableCompoundTrigger()
        {
            // Uses the same parent-type rule as EnableCompoundTrigger: only compound line string
            // or compound polygon parents are accepted.
            if (ParentFeatureClass != null)
            {
                if (ParentFeatureClass.Type == FeatureClassType.CompoundLineString || ParentFeatureClass.Type == FeatureClassType.CompoundPolygon)
                {
                    iFeatureClass.DisableCompoundTrigger();
                    return;
                }
            }
            throw new WrongFeatureClassTypeException();
        }

        #endregion
    }
}
