/*
 * Collects area-topology problems into a three-level index, from description text to feature class
 * ID to each feature with the InfoGetter that serves it, so a tree-style explorer can list and act
 * on them. FindErrors fills the index: RootData runs a fixed series of checks over the whole
 * topology, and RootDataWithPerimeter limits them to the selected job's perimeter. An InfoGetter
 * tells how to fetch, highlight, delete or zoom to one listed feature. It can also return a
 * further AreaTopologyCheckerData for that feature, such as HangingLineData, PolygonHasErrorsData,
 * PolygonHasMultipleCentroidsData or InteractingLinesData, which the caller fills by calling its
 * own FindErrors. Progress goes through UpdateStatusDelegate, and a false return from it stops a
 * run early.
 */
namespace Autodesk.Map.IM.TopologyExplorer.Area
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.AreaTopology.Analysis;
    using Autodesk.Map.IM.AreaTopology.Writer;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL.Queries;
    using Autodesk.Map.IM.Data.DAL.Queries.Support;
    using Autodesk.Map.IM.Data.Doc.Topologies;
    using Autodesk.Map.IM.Data.Jobs3;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.SpatialQueryService;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.PlaneGeometry;
    using Autodesk.Map.IM.Services;
    using Autodesk.Map.IM.SpaceGeometry;
    using static Autodesk.Map.IM.Services.ServiceRegistry;
    using static Properties.Resources;
    using IBoundingBox = Autodesk.Map.IM.PlaneGeometry.IBoundingBox;

    /// <summary>
    /// Base for every node of error data. A subclass fills the shared index in FindErrors through
    /// AddData, and readers walk it through GetDescriptions, GetFeatureClassIds and
    /// GetFeaturesAndInfoGetters, in that order.
    /// </summary>
    public abstract class AreaTopologyCheckerData
    {
        /// <summary>
        /// Index of description text to feature class ID to feature to InfoGetter. The outer tree
        /// sorts descriptions with string's own CompareTo, so GetDescriptions yields them in that
        /// order. Entries are only added, never removed. Nested subclasses read this field directly
        /// to test whether a description is already in use.
        /// </summary>
        private RedBlackTree<string, HashMap<long, HashMap<Feature, InfoGetter>>> data =
            new RedBlackTree<string, HashMap<long, HashMap<Feature, InfoGetter>>>(Comparers.ComparableComparer<string>.Instance);
        /// <summary>
        /// Topology under examination. Nested subclasses read it directly, and their InfoGetters
        /// receive it to resolve feature classes and build element finders.
        /// </summary>
        private AreaTopology topology;

        protected AreaTopologyCheckerData(AreaTopology topology)
        {
            this.topology = topology;
        }

        public AreaTopology Topology
        {
            get { return this.topology; }
        }

        /// <summary>
        /// Reports whether at least one feature is indexed, not whether any description exists.
        /// AddData with an empty list creates a description key but no class bucket. For example, a
        /// run that only records the not-initialized message has one description, but HasFeatures
        /// is false.
        /// </summary>
        public bool HasFeatures
        {
            get
            {
                foreach (HashMap<long, HashMap<Feature, InfoGetter>> dataPerDescription in this.data.Values)
                {
                    foreach (HashMap<Feature, InfoGetter> featuresWithZoomRectangle in dataPerDescription.Values)
                    {
                        if (featuresWithZoomRectangle.Count > 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Fills the index and reports progress through status. Returns false when status returns
        /// false, which means the caller asked to stop; otherwise it returns true, including when
        /// an early message entry ends the run.
        /// </summary>
        public abstract bool FindErrors(UpdateStatusDelegate status);

        /// <summary>
        /// Returns the tree's own key collection rather than a copy, so it changes if more data is
        /// added later.
        /// </summary>
        public ICollection<string> GetDescriptions()
        {
            return this.data.Keys;
        }

        /// <summary>
        /// The description must be one returned by GetDescriptions. For a description that was
        /// added only as a message, with an empty feature list, the result is an empty collection.
        /// </summary>
        public ICollection<long> GetFeatureClassIds(string descripton)
        {
            return this.data[descripton].Keys;
        }

        /// <summary>
        /// Both keys must come from GetDescriptions and GetFeatureClassIds. The map returned is the
        /// stored inner map, not a copy.
        /// </summary>
        public IDictionary<Feature, InfoGetter> GetFeaturesAndInfoGetters(string description, long fcId)
        {
            return this.data[description][fcId];
        }

        /// <summary>
        /// Runs the checks with DummyStatus, which never asks to stop, so the run goes to the end
        /// and the result is true.
        /// </summary>
        public bool FindErrors()
        {
            return this.FindErrors(this.DummyStatus);
        }

        /// <summary>
        /// Progress callback that receives a message, the current step and the step count.
        /// Returning false cancels the running FindErrors at its next checkpoint.
        /// </summary>
        public delegate bool UpdateStatusDelegate(string text, int current, int max);

        /// <summary>
        /// Always continues, so FindErrors() cannot be cancelled.
        /// </summary>
        private bool DummyStatus(string text, int current, int max)
        {
            return true;
        }

        /// <summary>
        /// Tells the caller whether nodes under the given description should have their own
        /// subtrees loaded ahead of time. The base class says no; RootData says yes for the
        /// hanging-lines description only.
        /// </summary>
        public virtual bool PreloadChildrensChildren(string description)
        {
            return false;
        }

        /// <summary>
        /// Finds features of f's class that interact with f. For two-dimensional classes it queries
        /// with an AnyInteract condition on the geometry attribute, and returns an empty list when
        /// f's geometry is not a LineString. For other dimensions it uses the registered spatial
        /// query service. Callers drop entries that carry f's own FID.
        /// </summary>
        protected FeatureList FindFeaturesInteractingWith(Feature f)
        {
            if (f.FeatureClass.Dimensions == 2)
            {
                FeatureList features = new FeatureList();

                LineString line = f.Geometry as LineString;
                if (line != null)
                {
                    var featuresInteracting = f.FeatureClass.GetFeatures(
                        Condition.AnyInteract(f.FeatureClass.Attributes.Geometry, line));

                    foreach (Feature fInteract in featuresInteracting)
                    {
                        features.Add(fInteract);
                    }
                }

                return features;
            }
            else
            {
                ISpatialQueryService service = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
                // Both filter values are NaN, so the call passes no numeric filter limits of its
                // own.
                SdoFilterParameter param = new SdoFilterParameter(Double.NaN, Double.NaN);
                return service.GetFeatures(f.Geometry, f.FeatureClass, param);
            }
        }

        /// <summary>
        /// Adds every feature of flist under description, grouped by the ID of each feature's own
        /// class, with one InfoGetter shared by all of them. The description key is created even
        /// when flist is empty, so a plain message can appear as a node without features.
        /// </summary>
        protected void AddData(string description, FeatureList flist, InfoGetter infoGetter)
        {
            HashMap<long, HashMap<Feature, InfoGetter>> dataPerDescription;
            if (!this.data.TryGetValue(description, out dataPerDescription))
            {
                dataPerDescription = new HashMap<long, HashMap<Feature, InfoGetter>>();
                this.data.Add(description, dataPerDescription);
            }

            foreach (Feature f in flist)
            {
                HashMap<Feature, InfoGetter> featuresWithZoomRectangle;
                if (!dataPerDescription.TryGetValue(f.FeatureClass.ID, out featuresWithZoomRectangle))
                {
                    featuresWithZoomRectangle = new HashMap<Feature, InfoGetter>();
                    dataPerDescription.Add(f.FeatureClass.ID, featuresWithZoomRectangle);
                }

                // Put replaces an existing value, so adding the same feature again under the same
                // description keeps one entry, served by the newest InfoGetter.
                featuresWithZoomRectangle.Put(f, infoGetter);
            }
        }

        /// <summary>
        /// Root data for the whole topology, with no perimeter limit.
        /// </summary>
        public static RootData GetAreaTopologyExplorerData(AreaTopology topology)
        {
            return new RootData(topology);
        }

        /// <summary>
        /// Root data limited to the perimeter of the job selected on the topology's connection when
        /// this is created.
        /// </summary>
        public static RootData GetAreaTopologyExplorerDataInPerimeter(AreaTopology topology)
        {
            return new RootDataWithPerimeter(topology);
        }

        /// <summary>
        /// Tells the explorer how to act on one indexed feature identified by its FID. The defaults
        /// load the feature from its class and offer no zoom box and no subtree.
        /// </summary>
        public abstract class InfoGetter
        {
            public abstract FeatureClass GetFeatureClass(long fid);

            protected InfoGetter()
            {
            }

            public virtual FeatureList GetFeatures(long fid)
            {
                // Looks the feature up in the class from GetFeatureClass and returns a one-element
                // list, or an empty list when nothing is found.
                Feature f = this.GetFeatureClass(fid).GetFeature(fid, true, false);
                if (f != null)
                {
                    return new FeatureList(f);
                }
                else
                {
                    return new FeatureList();
                }
            }

            /// <summary>
            /// By default, highlighting shows the same features that GetFeatures returns;
            /// subclasses widen it to bordering lines or partner lines.
            /// </summary>
            public virtual FeatureList GetFeaturesForHighlight(long fid, bool highlightParent)
            {
                return this.GetFeatures(fid);
            }

            /// <summary>
            /// By default, delete targets the feature itself; polygon getters return their
            /// bordering lines instead.
            /// </summary>
            public virtual FeatureList GetFeaturesForDelete(long fid)
            {
                return this.GetFeatures(fid);
            }

            /// <summary>
            /// Null means there is no special zoom area; the WithZoom getters return a box computed
            /// around the problem spot.
            /// </summary>
            public virtual IBoundingBox GetZoomRectangle(long fid)
            {
                return null;
            }

            /// <summary>
            /// Overridden together with DataForSubtree. When this returns true, DataForSubtree must
            /// be able to build the child data for the same FID.
            /// </summary>
            public virtual bool HasDataForSubtree(long fid)
            {
                return false;
            }

            /// <summary>
            /// Only valid when HasDataForSubtree returned true for this FID.
            /// </summary>
            public virtual AreaTopologyCheckerData DataForSubtree(long fid)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// When true, the child subtree is meant to be loaded without waiting for the user;
            /// only the multiple-centroids getter sets it.
            /// </summary>
            public virtual bool AlwaysLoadSubtree
            {
                get { return false; }
            }

            /// <summary>
            /// True only for the getter of polygons without centroids, which marks where creating
            /// missing centroids applies.
            /// </summary>
            public virtual bool CreateMissingCentroidsEnabled
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Root data wich holds several types of errors/data. For each the root of the tree
        /// is shows from the hole line or centroid class (i.e. not inside the perimeter).
        /// </summary>
        public class RootData : AreaTopologyCheckerData
        {
            /// <summary>
            /// The topology is only stored here; all querying happens in FindErrors.
            /// </summary>
            public RootData(AreaTopology topology)
                : base(topology)
            {
            }

            /// <summary>
            /// Hanging-line nodes each have their own subtree, so only this description asks for
            /// its grandchildren ahead of time.
            /// </summary>
            public override bool PreloadChildrensChildren(string description)
            {
                return description.Equals(LinesHanging);
            }

            /// <summary>
            /// Runs ten checks in a fixed order, calling status before each one, with steps 0
            /// through 9 of 10, and once more at step 10 with empty text. Before that it may end
            /// early with one message entry: when the topology is not initialized, or at the first
            /// feature class that does not exist. Both early exits return true, because the result
            /// is a finding, not a cancellation.
            /// </summary>
            public override bool FindErrors(UpdateStatusDelegate status)
            {
                if (!this.topology.Initialized)
                {
                    this.AddData(NotInitialized, new FeatureList(), null);
                    return true;
                }

                foreach (FeatureClass fc in this.topology.FeatureClasses)
                {
                    if (!fc.Exists())
                    {
                        String message;
                        // When the user is not a guest, or holds select rights, the missing class
                        // is reported with the not-found exception's message. When a guest lacks
                        // select rights, the text that IsDatabaseOperationAllowed put into message
                        // is used instead.
                        if (!fc.Connection.IsGuestUser || fc.IsDatabaseOperationAllowed(PrivilegeType.Select, out message))
                        {
                            message = new FeatureClassNotFoundException(fc).Message;
                        }

                        this.AddData(message, new FeatureList(), null);
                        // Stops at the first missing class, so only one such message is recorded
                        // per run.
                        return true;
                    }
                }

                // The finder is created once through the virtual CreateErrorFinder and shared by
                // all checks. The using block disposes it on every exit, including a cancelled
                // one.
                using (IErrorFinder errorFinder = this.CreateErrorFinder())
                {
                    int value = 0;
                    // Ten checks follow, each preceded by one status call that increments value.
                    int maxProgress = 10;

                    if (!status(ExaminingCentroids, value++, maxProgress)) return false;
                    this.FindCentroidsWithoutPolygon(errorFinder);
                    if (!status(ExaminingCentroids, value++, maxProgress)) return false;
                    this.FindCentroidsWithoutTcen(errorFinder);
                    if (!status(ExaminingCentroids, value++, maxProgress)) return false;
                    // Queries the centroid class directly rather than using the finder;
                    // RootDataWithPerimeter turns this step into a no-op.
                    this.FindNullCentroids();

                    if (!status(ExaminingLines, value++, maxProgress)) return false;
                    this.FindHangingLines(errorFinder);
                    if (!status(ExaminingLines, value++, maxProgress)) return false;
                    this.FindLinesWithoutTedg(errorFinder);
                    if (!status(ExaminingLines, value++, maxProgress)) return false;
                    // Queries the line class directly; RootDataWithPerimeter turns this step into
                    // a no-op as well.
                    this.FindNullLines();

                    if (!status(ExaminingPolygons, value++, maxProgress)) return false;
                    this.FindErrorPolygons(errorFinder);
                    if (!status(ExaminingPolygons, value++, maxProgress)) return false;
                    this.FindPolygonsWithoutCentroids(errorFinder);
                    if (!status(ExaminingPolygons, value++, maxProgress)) return false;
                    this.FindPolygonsWithMultipleCentroids(errorFinder);
                    if (!status(ExaminingPolygons, value++, maxProgress)) return false;
                    this.FindModifiedPolygonOutsidePerimeter(errorFinder);

                    // Final call with value equal to maxProgress, so the display can show
                    // completion; a false return still reports a cancelled run.
                    if (!status(String.Empty, value, maxProgress)) return false;

                    return true;
                }
            }

            /// <summary>
            /// Records centroids that the finder reports as lacking a polygon, under one
            /// description, only when there are any. Each check below follows the same
            /// add-only-when-non-empty rule.
            /// </summary>
            protected virtual void FindCentroidsWithoutPolygon(IErrorFinder finder)
            {
                FeatureList centroids = finder.FindCentroidsWithoutPolygon();
                if (centroids.Count > 0)
                {
                    this.AddData(CentroidsWithoutPolygon, centroids, new CentroidInfoGetter(this.Topology, centroids));
                }
            }

            /// <summary>
            /// Uses the same centroid getter as above, under the description for centroids missing
            /// their topology record.
            /// </summary>
            private void FindCentroidsWithoutTcen(IErrorFinder finder)
            {
                FeatureList centroids = finder.FindCentroidsWithoutTcen();
                if (centroids.Count > 0)
                {
                    this.AddData(CentroidsNoTcen, centroids, new CentroidInfoGetter(this.Topology, centroids));
                }
            }

            protected virtual void FindNullCentroids()
            {
                // Selects centroids whose geometry column is null and materializes them into a
                // list before counting.
                FeatureList flist = this.Topology.CentroidClass.GetFeatures(
                    Condition.IsNull(new QField(this.Topology.CentroidClass.Attributes.Geometry))).ToFeatureList();

                if (flist.Count > 0)
                {
                    this.AddData(CentroidsWithoutGeometry, flist, new CentroidInfoGetter(this.Topology, flist));
                }
            }

            /// <summary>
            /// Hanging lines get a getter that offers a per-line subtree, which HangingLineData
            /// then analyzes.
            /// </summary>
            protected virtual void FindHangingLines(IErrorFinder finder)
            {
                FeatureList lines = finder.FindHangingLines();
                if (lines.Count > 0)
                {
                    this.AddData(LinesHanging, lines, new HangingLineInfoGetter(this.Topology, lines));
                }
            }

            /// <summary>
            /// Uses the plain line getter: these lines can be listed, highlighted and deleted but
            /// have no subtree.
            /// </summary>
            private void FindLinesWithoutTedg(IErrorFinder finder)
            {
                FeatureList lines = finder.FindLinesWithoutTedg();
                if (lines.Count > 0)
                {
                    this.AddData(LinesNoTedg, lines, new LineInfoGetter(this.Topology, lines));
                }
            }

            protected virtual void FindNullLines()
            {
                // Same null-geometry query as for centroids, applied to the line class.
                FeatureList flist = this.Topology.LineClass.GetFeatures(Condition.IsNull(new QField(this.Topology.LineClass.Attributes.Geometry))).ToFeatureList();

                if (flist.Count > 0)
                {
                    this.AddData(LinesWithoutGeometry, flist, new LineInfoGetter(this.Topology, flist));
                }
            }

            /// <summary>
            /// Error polygons get a getter that highlights bordering lines and opens a
            /// PolygonHasErrorsData subtree.
            /// </summary>
            protected virtual void FindErrorPolygons(IErrorFinder finder)
            {
                FeatureList error = finder.FindErrorPolygons();
                if (error.Count > 0)
                {
                    this.AddData(PolygonsWithErrors, error, new ErrorPolygonInfoGetter(this.Topology, error));
                }
            }

            /// <summary>
            /// The only place where a getter is built with createMissingCentroidsEnabled set to
            /// true.
            /// </summary>
            protected virtual void FindPolygonsWithoutCentroids(IErrorFinder finder)
            {
                FeatureList error = finder.FindPolygonsWithoutCentroids();
                if (error.Count > 0)
                {
                    this.AddData(PolygonsWithoutCentroids, error, new PolygonInfoGetter(this.Topology, error, true));
                }
            }

            /// <summary>
            /// Not virtual, unlike most checks, so subclasses always run it unchanged.
            /// </summary>
            protected void FindPolygonsWithMultipleCentroids(IErrorFinder finder)
            {
                FeatureList error = finder.FindPolygonsWithMultipleCentroids();
                if (error.Count > 0)
                {
                    this.AddData(PolygonsMultipleCentroids, error, new PolygonsWithMultipleCentroidsInfoGetter(this.Topology, error));
                }
            }

            /// <summary>
            /// A FindModifiedPolygonOutsidePerimeterException does not end the run. Its message is
            /// formatted into a description with no features, and the remaining progress step still
            /// follows.
            /// </summary>
            protected virtual void FindModifiedPolygonOutsidePerimeter(IErrorFinder finder)
            {
                FeatureList error;
                try
                {
                    error = finder.FindModifiedPolygonOutsidePerimeter();
                }
                catch (ErrorFinder.FindModifiedPolygonOutsidePerimeterException ex)
                {
                    error = new FeatureList();
                    this.AddData(String.Format(FindModifiedPerimeterOutsidePerimeterCheckErrorFormat, ex.Message), error, new PolygonInfoGetter(this.Topology, error, false));

                    return;
                }

                if (error.Count > 0)
                {
                    this.AddData(ModifiedPolygonOutsidePerimeter, error, new PolygonInfoGetter(this.Topology, error, false));
                }
            }

            /// <summary>
            /// Runs the finder's line-interaction analysis with a progress callback and returns
            /// null if the user cancelled. It then loads every line involved in one query and
            /// reduces the results to distinct unordered pairs of line features. Those pairs become
            /// an InteractingLinesRootData. A non-null result, even an empty one, means the run
            /// finished.
            /// </summary>
            public virtual AreaTopologyCheckerData FindInteractingLines(IStatusDisplay status)
            {
                using (IErrorFinder finder = this.CreateErrorFinder())
                {
                    // Creating the progress object sets the first status text.
                    FindFindInteractingLinesProgess progress = new FindFindInteractingLinesProgess(status);
                    InteractionFinder interactions = finder.FindInteractingLines();

                    // The callback returns false once cancellation is seen, and CancelRequested is
                    // checked again right after the call.
                    var interactionList = interactions.FindInteractions(progress.Progress);
                    if (progress.CancelRequested)
                    {
                        return null;
                    }

                    if (status != null)
                    {
                        status.Status = LoadingFeatures;
                    }

                    // Collects the distinct FIDs from both sides of every interaction, with null
                    // placeholders. Any FID that the following query does not return keeps a null
                    // value.
                    HashMap<long, Feature> fArray = new HashMap<long, Feature>(
                        Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
                    foreach (var interactionLine in interactionList)
                    {
                        fArray.Put(interactionLine.FirstFid, null);
                        fArray.Put(interactionLine.SecondFid, null);
                    }

                    // Fills the placeholders with a single query over all collected FIDs instead
                    // of one query per line.
                    foreach (Feature f in this.topology.LineClass.GetFeatures(true, fArray.Keys))
                    {
                        fArray[f.FID] = f;
                    }

                    // Pairs are compared by feature reference and without order, so (A, B) and (B,
                    // A) are the same key. Reference comparison works because each FID maps to
                    // exactly one Feature object in fArray.
                    HashMap<UnorderedPair<Feature>, InteractionFinder.LineInteraction> featurePairs = new HashMap<UnorderedPair<Feature>, InteractionFinder.LineInteraction>(
                        new Autodesk.Map.IM.Collections.Generic.EqualityComparers.UnorderedPairEqualityComparer<Feature>(
                        Autodesk.Map.IM.Collections.Generic.EqualityComparers.ReferenceEqualityComparer<Feature>.Instance));
                    foreach (var interactionLine in interactionList)
                    {
                        UnorderedPair<Feature> pair = new UnorderedPair<Feature>(fArray[interactionLine.FirstFid], fArray[interactionLine.SecondFid]);
                        InteractionFinder.LineInteraction interaction;
                        // Several interaction records for the same two lines fold into one key.
                        // When the stored record is an Intersect and a Touch arrives, the Touch
                        // replaces it as the value.
                        if (featurePairs.TryGetValue(pair, out interaction))
                        {
                            if ((interactionLine.Type == Interaction.Touch) &&
                                (interaction.Type == Interaction.Intersect))
                            {
                                featurePairs[pair] = interactionLine;
                            }
                        }
                        else
                        {
                            featurePairs.Add(pair, interactionLine);
                        }
                    }

                    // Only the distinct pairs are passed on; the stored interaction records are
                    // not.
                    return new InteractingLinesRootData(this.topology, featurePairs.Keys);
                }
            }

            /// <summary>
            /// Factory hook so that RootDataWithPerimeter can swap in a perimeter-limited finder
            /// while reusing all the checks.
            /// </summary>
            protected virtual IErrorFinder CreateErrorFinder()
            {
                return new GlobalErrorFinder(this.Topology.Connection, this.Topology);
            }

            /// <summary>
            /// Adapts an optional status display to the count-based callback of InteractionFinder,
            /// throttling display updates and cancel checks.
            /// </summary>
            private class FindFindInteractingLinesProgess
            {
                private IStatusDisplay status;
                public FindFindInteractingLinesProgess(IStatusDisplay status)
                {
                    this.status = status;
                    if (status != null)
                    {
                        // Sets the initial message as soon as progress tracking starts, before any
                        // count arrives.
                        status.Status = AnalyzingLines;
                    }
                }

                /// <summary>
                /// Updates the display and checks for cancellation only when count is a multiple of
                /// 1000. For example, 2500 returns true without touching the display, while 3000
                /// shows the analyzing-lines text followed by ": 3000" and returns false if a
                /// cancel was requested. With no display it always returns true.
                /// </summary>
                public bool Progress(int count)
                {
                    if ((this.status != null) && (count % 1000 == 0))
                    {
                        this.status.Status = AnalyzingLines + ": " + count;
                        if (this.status.CancelRequested)
                        {
                            return false;
                        }
                    }

                    return true;
                }

                /// <summary>
                /// False when there is no display, so a run without a status display can never be
                /// cancelled.
                /// </summary>
                public bool CancelRequested
                {
                    get { return (this.status != null) ? this.status.CancelRequested : false; }
                }
            }

            /// <summary>
            /// Serves centroids from the exact list they were reported with, instead of querying
            /// the database again.
            /// </summary>
            private class CentroidInfoGetter : InfoGetter
            {
                private AreaTopology topology;
                protected FeatureList flist;

                public CentroidInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                /// <summary>
                /// Linear scan by FID. A FID outside the stored list throws
                /// ArgumentOutOfRangeException rather than returning an empty list as the base
                /// does.
                /// </summary>
                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                /// <summary>
                /// Ignores fid, because every feature this getter serves belongs to the centroid
                /// class.
                /// </summary>
                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.CentroidClass;
                }
            }

            /// <summary>
            /// Same list lookup as the centroid getter, for the line class. The fields are
            /// protected so that HangingLineInfoGetter can build its subtree from the same
            /// topology.
            /// </summary>
            private class LineInfoGetter : InfoGetter
            {
                protected AreaTopology topology;
                protected FeatureList flist;

                public LineInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.LineClass;
                }
            }

            /// <summary>
            /// Adds a subtree to every hanging line, built from the line's FID.
            /// </summary>
            private class HangingLineInfoGetter : RootData.LineInfoGetter
            {
                public HangingLineInfoGetter(AreaTopology topology, FeatureList flist)
                    : base(topology, flist)
                {
                }

                public override bool HasDataForSubtree(long fid)
                {
                    return true;
                }

                public override AreaTopologyCheckerData DataForSubtree(long fid)
                {
                    // A new HangingLineData is built on each call; its FindErrors must be called
                    // before it holds any data.
                    return new HangingLineData(this.topology, fid);
                }
            }

            /// <summary>
            /// Polygon getter working from the reported list. Deleting a polygon targets the lines
            /// that bound it, and highlighting stays the default, which shows the polygon itself.
            /// </summary>
            private class PolygonInfoGetter : InfoGetter
            {
                protected AreaTopology topology;
                protected FeatureList flist;
                protected bool createMissingCentroidsEnabled;

                public PolygonInfoGetter(AreaTopology topology, FeatureList flist, bool createMissingCentroidsEnabled)
                {
                    this.topology = topology;
                    this.flist = flist;
                    this.createMissingCentroidsEnabled = createMissingCentroidsEnabled;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.PolygonClass;
                }

                /// <summary>
                /// A new ElementFinder is opened and disposed on each call, so every delete request
                /// queries the bordering lines afresh.
                /// </summary>
                public override FeatureList GetFeaturesForDelete(long fid)
                {
                    using (ElementFinder finder = new ElementFinder(this.topology.Connection, this.topology))
                    {
                        return finder.LinesBordering(fid);
                    }
                }

                public override bool CreateMissingCentroidsEnabled
                {
                    get { return this.createMissingCentroidsEnabled; }
                }
            }

            /// <summary>
            /// Error polygons are shown through their bordering lines and open a
            /// PolygonHasErrorsData subtree that pins down the cause.
            /// </summary>
            private class ErrorPolygonInfoGetter : RootData.PolygonInfoGetter
            {
                public ErrorPolygonInfoGetter(AreaTopology topology, FeatureList flist)
                    : base(topology, flist, false)
                {
                }

                public override FeatureList GetFeaturesForHighlight(long fid, bool highlightParent)
                {
                    using (ElementFinder finder = new ElementFinder(this.topology.Connection, this.topology))
                    {
                        return finder.LinesBordering(fid);
                    }
                }

                public override bool HasDataForSubtree(long fid)
                {
                    return true;
                }

                public override AreaTopologyCheckerData DataForSubtree(long fid)
                {
                    return new PolygonHasErrorsData(this.topology, fid);
                }
            }

            /// <summary>
            /// Polygons with several centroids open a subtree listing those centroids, and ask for
            /// it to be loaded straight away.
            /// </summary>
            private class PolygonsWithMultipleCentroidsInfoGetter : RootData.PolygonInfoGetter
            {
                public PolygonsWithMultipleCentroidsInfoGetter(AreaTopology topology, FeatureList flist)
                    : base(topology, flist, false)
                {
                }

                public override bool HasDataForSubtree(long fid)
                {
                    return true;
                }

                public override AreaTopologyCheckerData DataForSubtree(long fid)
                {
                    return new PolygonHasMultipleCentroidsData(this.topology, fid);
                }

                public override bool AlwaysLoadSubtree
                {
                    get { return true; }
                }
            }
        }

        /// <summary>
        /// Root data restricted to the perimeter of the selected job. When no perimeter can be
        /// found, it reports a single message instead of running the checks.
        /// </summary>
        private class RootDataWithPerimeter : RootData
        {
            /// <summary>
            /// Stays null when the polygon class is not job-enabled; a perimeter without geometry
            /// counts the same as none in every guard below.
            /// </summary>
            private JobPerimeter perimeter;

            public RootDataWithPerimeter(AreaTopology topology)
                : base(topology)
            {
                if (topology.PolygonClass.IsJobEnabled)
                {
                    // The job is read once here; selecting another job later does not change this
                    // object.
                    Job job = topology.Connection.Jobs.Selected;
                    this.perimeter = PerimeterErrorFinder.GetPerimeter(topology, job);
                }
            }

            /// <summary>
            /// Without a usable perimeter, records the no-perimeter message and returns true, which
            /// skips all of RootData's checks.
            /// </summary>
            public override bool FindErrors(UpdateStatusDelegate status)
            {
                if ((this.perimeter == null) || (this.perimeter.Geometry == null))
                {
                    this.AddData(NoPerimeterFound, new FeatureList(), null);
                    return true;
                }
                else
                {
                    return base.FindErrors(status);
                }
            }

            /// <summary>
            /// Turns the base class's null-centroid query into a no-op.
            /// </summary>
            protected override void FindNullCentroids()
            {
                // no null features exists inside the perimeter
            }

            /// <summary>
            /// Turns the base class's null-line query into a no-op.
            /// </summary>
            protected override void FindNullLines()
            {
                // no null features exists inside the perimeter
            }

            /// <summary>
            /// Returns an empty InteractingLinesRootData rather than null, because a null result
            /// means the user cancelled. With no pairs, that root data adds nothing.
            /// </summary>
            public override AreaTopologyCheckerData FindInteractingLines(IStatusDisplay status)
            {
                if ((this.perimeter == null) || (this.perimeter.Geometry == null))
                {
                    return new InteractingLinesRootData(this.topology, new List<UnorderedPair<Feature>>());
                }

                return base.FindInteractingLines(status);
            }

            /// <summary>
            /// Uses the perimeter finder when a perimeter with geometry exists, and falls back to
            /// the global finder otherwise.
            /// </summary>
            protected override IErrorFinder CreateErrorFinder()
            {
                if ((this.perimeter == null) || (this.perimeter.Geometry == null))
                {
                    return new GlobalErrorFinder(this.Topology.Connection, this.Topology);
                }

                return new PerimeterErrorFinder(this.Topology.Connection, this.Topology, this.perimeter, true);
            }
        }

        /// <summary>
        /// Child data for one hanging line. It reports where the line crosses itself and which
        /// neighbouring lines it crosses or touches away from shared endpoints.
        /// </summary>
        private class HangingLineData : AreaTopologyCheckerData
        {
            /// <summary>
            /// FID of the line to examine, read from the line class when FindErrors runs.
            /// </summary>
            private long fidLine;

            public HangingLineData(AreaTopology topology, long fidLine)
                : base(topology)
            {
                this.fidLine = fidLine;
            }

            /// <summary>
            /// Two status calls before steps 0 and 1 of 2, then a final call at 2 with empty text.
            /// </summary>
            public override bool FindErrors(UpdateStatusDelegate status)
            {
                int value = 0;
                int maxProgress = 2;

                if (!status(FindingCrossingLines, value++, maxProgress)) return false;

                Feature feature = this.Topology.LineClass.GetFeature(this.fidLine);
                // Loads the neighbours before analysis, so cancelling at the next checkpoint skips
                // the geometry comparison.
                FeatureList features = this.FindFeaturesInteractingWith(feature);

                if (!status(FindingCrossingLines, value++, maxProgress)) return false;

                this.FindCrossingLines(feature, features);

                if (!status(String.Empty, value++, maxProgress)) return false;

                return true;
            }

            /// <summary>
            /// Chooses the 3D comparison for three-dimensional classes and the 2D comparison
            /// otherwise. A line without LineString geometry produces no entries.
            /// </summary>
            private void FindCrossingLines(Feature myFeature, FeatureList features)
            {
                if (myFeature.FeatureClass.Dimensions == 3)
                {
                    this.FindCrossingLines3D(myFeature, features);
                    return;
                }

                LineString line = myFeature.Geometry as LineString;
                if (line == null)
                {
                    return;
                }

                Line2D line2d = line.ToLine2D();

                // Check for interactions in the same line
                Tolerance tolerance = Tolerance.Create(myFeature.FeatureClass.SDOTolerance * 2, this.Topology.ArcLinearize);
                List<LineSegmentInteraction> lineInteractions = line2d.FindInteractionsWithSelf(tolerance);

                // Self-interactions go through the shared entry method, which takes the same-FID
                // branch here.
                this.CreateCrossingLinesEntry(myFeature, myFeature, line2d, line2d, lineInteractions);

                // Now check for interactions with the other lines.
                foreach (Feature fInteract in features)
                {
                    // Skips the line itself, which the neighbour query may return.
                    if (fInteract.FID != myFeature.FID)
                    {
                        line = fInteract.Geometry as LineString;
                        if (line != null)
                        {
                            Line2D line2dInteract = line.ToLine2D();
                            lineInteractions = line2d.FindInteractions(line2dInteract, tolerance);
                            this.CreateCrossingLinesEntry(myFeature, fInteract, line2d, line2dInteract, lineInteractions);
                        }
                    }
                }
            }

            /// <summary>
            /// Same steps as the 2D version, using 3D lines and 3D interaction types.
            /// </summary>
            private void FindCrossingLines3D(Feature myFeature, FeatureList features)
            {
                LineString line = myFeature.Geometry as LineString;
                if (line == null)
                {
                    return;
                }

                Line3D line3d = line.ToLine3D();

                // Check for interactions in the same line
                Tolerance tolerance = Tolerance.Create(myFeature.FeatureClass.SDOTolerance * 2);
                List<LineSegment3DInteraction> lineInteractions = line3d.FindInteractionsWithSelf(tolerance);

                this.CreateCrossingLinesEntry(myFeature, myFeature, line3d, line3d, lineInteractions);

                // Now check for interactions with the other lines.
                foreach (Feature fInteract in features)
                {
                    if (fInteract.FID != myFeature.FID)
                    {
                        line = fInteract.Geometry as LineString;
                        if (line != null)
                        {
                            Line3D line3dInteract = line.ToLine3D();
                            lineInteractions = line3d.FindInteractions(line3dInteract, tolerance);
                            this.CreateCrossingLinesEntry(myFeature, fInteract, line3d, line3dInteract, lineInteractions);
                        }
                    }
                }
            }

            /// <summary>
            /// For the same FID, records only the first self-interaction under the self-interaction
            /// description, with a zoom box covering both segments involved. For two lines, it
            /// records the first interaction that is not a touch at shared endpoints, then returns,
            /// so each pair yields at most one entry.
            /// </summary>
            private void CreateCrossingLinesEntry(Feature fOne, Feature fTwo, Line2D lineOne, Line2D lineTwo, List<LineSegmentInteraction> interactions)
            {
                if (fOne.FID == fTwo.FID)
                {
                    if (interactions.Count > 0)
                    {
                        var interaction = interactions[0];

                        var mbb = new MutableBoundingBox<object>(interaction.FirstSegment.CalculateBoundingBox(), null);
                        mbb.ExpandToInclude(interaction.SecondSegment.CalculateBoundingBox());

                        var fidToZoomBox = new HashMap<long, IBoundingBox>(1);
                        fidToZoomBox.Add(fOne.FID, mbb);

                        // The getter keeps this list while AddData gets a copy of it, so the index
                        // and the getter hold separate list objects.
                        FeatureList flist = new FeatureList(fOne);

                        this.AddData(LineInteractsSelf, new FeatureList(flist), new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));
                    }
                }
                else
                {
                    for (int i = 0; i < interactions.Count; i++)
                    {
                        LineSegmentInteraction lineSegmentInteraction = interactions[i];

                        // A touch where an endpoint of one line meets an endpoint of the other is
                        // two lines joining at a node, so it is skipped. A touch elsewhere, or any
                        // crossing, is reported. The comparison uses Equals without a tolerance
                        // argument.
                        if (lineSegmentInteraction.Type == Interaction.Touch)
                        {
                            Point2D location = lineSegmentInteraction.Location;
                            if (location.Equals(lineOne.Start) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                            else if (location.Equals(lineOne.End) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                        }

                        // Each line gets the box of its own segment, so zooming differs depending
                        // on which of the two lines the user picks.
                        HashMap<long, IBoundingBox> fidToZoomBox = new HashMap<long, IBoundingBox>(2);
                        fidToZoomBox.Add(fOne.FID, lineSegmentInteraction.FirstSegment.CalculateBoundingBox());
                        fidToZoomBox.Add(fTwo.FID, lineSegmentInteraction.SecondSegment.CalculateBoundingBox());

                        // Gives each pair its own description, since AddData would otherwise merge
                        // them. The first pair uses the plain text; with that and the "(2)" form
                        // already taken, the loop tries c = 2, then c = 3, and settles on the
                        // "(3)" form.
                        String descr = LinesInteract;
                        int c = 1;
                        while (this.data.ContainsKey(descr))
                        {
                            c++;
                            descr = LinesInteract + " (" + c + ")";
                        }

                        FeatureList flist = new FeatureList();
                        flist.Add(fOne);
                        flist.Add(fTwo);

                        this.AddData(descr, flist, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));

                        return;
                    }
                }
            }

            /// <summary>
            /// 3D twin of the method above, with the same endpoint skip, the same numbering and the
            /// same one-entry-per-pair rule.
            /// </summary>
            private void CreateCrossingLinesEntry(Feature fOne, Feature fTwo, Line3D lineOne, Line3D lineTwo, List<LineSegment3DInteraction> interactions)
            {
                if (fOne.FID == fTwo.FID)
                {
                    if (interactions.Count > 0)
                    {
                        var interaction = interactions[0];

                        // A 3D bounding box built from the two self-interacting segments, stored
                        // through the IBoundingBox interface like the 2D boxes.
                        var mbb = new MutableBoundingBox3D<object>(interaction.FirstSegment.CalculateBoundingBox(), null);
                        mbb.ExpandToInclude(interaction.SecondSegment.CalculateBoundingBox());

                        var fidToZoomBox = new HashMap<long, IBoundingBox>(1);
                        fidToZoomBox.Add(fOne.FID, mbb);

                        FeatureList flist = new FeatureList(fOne);

                        this.AddData(LineInteractsSelf, new FeatureList(flist), new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));
                    }
                }
                else
                {
                    for (int i = 0; i < interactions.Count; i++)
                    {
                        LineSegment3DInteraction lineSegmentInteraction = interactions[i];

                        if (lineSegmentInteraction.Type == Interaction3D.Touch)
                        {
                            Point3D location = lineSegmentInteraction.Location;
                            if (location.Equals(lineOne.Start) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                            else if (location.Equals(lineOne.End) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                        }

                        HashMap<long, IBoundingBox> fidToZoomBox = new HashMap<long, IBoundingBox>(2);
                        fidToZoomBox.Add(fOne.FID, lineSegmentInteraction.FirstSegment.CalculateBoundingBox());
                        fidToZoomBox.Add(fTwo.FID, lineSegmentInteraction.SecondSegment.CalculateBoundingBox());

                        String descr = LinesInteract;
                        int c = 1;
                        while (this.data.ContainsKey(descr))
                        {
                            c++;
                            descr = LinesInteract + " (" + c + ")";
                        }

                        FeatureList flist = new FeatureList();
                        flist.Add(fOne);
                        flist.Add(fTwo);

                        this.AddData(descr, flist, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));

                        return;
                    }
                }
            }

            /// <summary>
            /// Line getter private to HangingLineData; the fields are private, so subclasses reach
            /// the list only through GetFeatures.
            /// </summary>
            private class LineInfoGetter : InfoGetter
            {
                private AreaTopology topology;
                private FeatureList flist;

                public LineInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                /// <summary>
                /// A FID outside the stored list throws ArgumentOutOfRangeException.
                /// </summary>
                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.LineClass;
                }
            }

            /// <summary>
            /// Adds per-line zoom boxes. Every construction site fills fidToZoomBox with the same
            /// FIDs that are in flist.
            /// </summary>
            private class LineInfoGetterWithZoom : HangingLineData.LineInfoGetter
            {
                private HashMap<long, IBoundingBox> fidToZoomBox;

                public LineInfoGetterWithZoom(AreaTopology topology, HashMap<long, IBoundingBox> fidToZoomBox, FeatureList flist)
                    : base(topology, flist)
                {
                    this.fidToZoomBox = fidToZoomBox;
                }

                /// <summary>
                /// Returns the box stored for this FID, so zooming lands on the offending segment
                /// rather than on the whole line.
                /// </summary>
                public override IBoundingBox GetZoomRectangle(long fid)
                {
                    return this.fidToZoomBox[fid];
                }
            }
        }

        /// <summary>
        /// Child data for one error polygon. It loads the lines bounding the polygon, checks them
        /// for known geometry problems and reads stored polygon states. When nothing is found, it
        /// lists the polygon itself under an unknown-error description.
        /// </summary>
        private class PolygonHasErrorsData : AreaTopologyCheckerData
        {
            private long fidPolygon;

            public PolygonHasErrorsData(AreaTopology topology, long fidPolygon)
                : base(topology)
            {
                this.fidPolygon = fidPolygon;
            }

            public override bool FindErrors(UpdateStatusDelegate status)
            {
                int value = 0;
                // Seven steps, from reading lines to out-of-extents, are each preceded by a status
                // call, followed by a final call at 7.
                int maxProgress = 7;

                if (!status(ReadingLines, value++, maxProgress))
                {
                    return false;
                }

                FeatureList flist;
                using (ElementFinder finder = new ElementFinder(this.Topology.Connection, this.Topology))
                {
                    // Every line check below works on this one list, so only lines that bound the
                    // polygon are examined.
                    flist = finder.LinesBordering(this.fidPolygon);
                }

                if (!status(AnalyzingVertexCount, value++, maxProgress))
                {
                    return false;
                }

                this.FindHugeNumberOfVertices(flist);

                if (!status(FindingDuplicateSections, value++, maxProgress))
                {
                    return false;
                }

                // FIDs of lines already found with duplicated sections; the adjacent-points step
                // adds to the same set, and the crossing step skips the self-check for these
                // lines.
                Autodesk.Map.IM.Collections.Generic.HashSet<long> knownErrors = this.FindDuplicatedSections(flist);

                if (!status(FindingAdjacentPoints, value++, maxProgress))
                {
                    return false;
                }

                this.FindAdjacentPoints(knownErrors, flist);

                if (!status(FindingCrossingLines, value++, maxProgress))
                {
                    return false;
                }

                this.FindCrossingLines(knownErrors, flist);

                if (!status(FindingTouchingRings, value++, maxProgress))
                {
                    return false;
                }

                this.FindRingsTouch();

                if (!status(FindingOutOfExtents, value++, maxProgress))
                {
                    return false;
                }

                this.FindOutOfExtents();

                if (!status(String.Empty, value++, maxProgress))
                {
                    return false;
                }

                // Nothing recorded by any check means the cause is unknown, so the polygon itself
                // is listed. If the polygon cannot be loaded, the result stays empty.
                if (this.data.Count == 0)
                {
                    var feature = this.Topology.PolygonClass.GetFeature(this.fidPolygon);
                    if (feature != null)
                    {
                        var polygonFeatures = new FeatureList(feature);

                        this.AddData(UnknownError, polygonFeatures, new PolygonInfoGetter(this.Topology, polygonFeatures));
                    }
                }

                return true;
            }

            /// <summary>
            /// Flags bounding lines with more than 1000 vertices: a line with 1000 vertices passes,
            /// and one with 1001 is listed.
            /// </summary>
            private void FindHugeNumberOfVertices(FeatureList flist)
            {
                int max = 1000;

                FeatureList flistToAdd = new FeatureList();

                foreach (Feature f in flist)
                {
                    LineString line = f.Geometry as LineString;
                    if (line != null)
                    {
                        if (line.Count > max)
                        {
                            flistToAdd.Add(f);
                        }
                    }
                }

                if (flistToAdd.Count > 0)
                {
                    // The first format argument is the limit, and the second puts the literal text
                    // {0} wherever the resource format refers to index 1.
                    this.AddData(String.Format(LineMoreThanXVertices, max , "{0}"), flistToAdd, new LineInfoGetter(this.Topology, flistToAdd));
                }
            }

            /// <summary>
            /// Finds lines that repeat a segment. Put returns false for a segment already in the
            /// set, and the first repeat marks the line, records that segment's box for zooming and
            /// adds the FID to the returned set. Each line is flagged at most once because of the
            /// break.
            /// </summary>
            private Autodesk.Map.IM.Collections.Generic.HashSet<long> FindDuplicatedSections(FeatureList flist)
            {
                Autodesk.Map.IM.Collections.Generic.HashSet<long> knownErrors = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

                HashMap<long, IBoundingBox> fidToZoomBox = new HashMap<long, IBoundingBox>();
                FeatureList flistToAdd = new FeatureList();

                foreach (Feature f in flist)
                {
                    LineString line = f.Geometry as LineString;
                    if (line != null)
                    {
                        Line2D line2d = line.ToLine2D();
                        // Sized to the line's count, so the set rarely needs to grow while it
                        // takes the segments.
                        Autodesk.Map.IM.Collections.Generic.HashSet<LineSegment2D> segments = new Autodesk.Map.IM.Collections.Generic.HashSet<LineSegment2D>(line2d.Count);
                        foreach (LineSegment2D seg in line2d)
                        {
                            if (!segments.Put(seg))
                            {
                                long fid = f.FID;
                                fidToZoomBox.Add(fid, seg.CalculateBoundingBox());
                                flistToAdd.Add(f);
                                knownErrors.Add(fid);
                                break;
                            }
                        }
                    }
                }

                if (flistToAdd.Count > 0)
                {
                    this.AddData(LineDuplicatedSections, flistToAdd, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flistToAdd));
                }

                return knownErrors;
            }

            /// <summary>
            /// Flags lines with two consecutive vertices that are equal within the class's
            /// SDO-derived tolerance. For vertices 0 to 3 it compares (0,1), (1,2) and (2,3), stops
            /// at the first match, and zooms to a box around both points. A line already flagged
            /// for duplicates can also be listed here.
            /// </summary>
            private void FindAdjacentPoints(Autodesk.Map.IM.Collections.Generic.HashSet<long> knownErrors, FeatureList flist)
            {
                HashMap<long, IBoundingBox> fidToZoomBox = new HashMap<long, IBoundingBox>();
                FeatureList flistToAdd = new FeatureList();

                foreach (Feature f in flist)
                {
                    LineString line = f.Geometry as LineString;
                    if (line != null)
                    {
                        Tolerance tolerance = Tolerance.CreateFromSDOTolerance(f.FeatureClass.SDOTolerance);
                        // With fewer than two vertices the loop does not run.
                        for (int i = 0; i < line.Count - 1; i++)
                        {
                            if (line[i].ToPoint2D().Equals(line[i + 1].ToPoint2D(), tolerance))
                            {
                                MutableBoundingBox<object> bb = new MutableBoundingBox<object>(line[i].ToPoint2D().CalculateBoundingBox(), null);
                                bb.ExpandToInclude(line[i + 1].ToPoint2D());
                                long fid = f.FID;
                                fidToZoomBox.Add(fid, bb);
                                flistToAdd.Add(f);
                                // Adds to the set shared with FindDuplicatedSections so that
                                // FindCrossingLines skips the self-check for this line too.
                                knownErrors.Put(fid);
                                break;
                            }
                        }
                    }
                }

                if (flistToAdd.Count > 0)
                {
                    this.AddData(LineAdjacentPoints, flistToAdd, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flistToAdd));
                }
            }

            /// <summary>
            /// Compares each bounding line with itself, unless it is a known error, and with every
            /// later line, once per unordered pair. Three lines give the pairs (0,1), (0,2) and
            /// (1,2). Tolerance comes from the line class as a whole, doubled, with arc
            /// linearization.
            /// </summary>
            private void FindCrossingLines(Autodesk.Map.IM.Collections.Generic.HashSet<long> knownErrors, FeatureList features)
            {
                Tolerance tolerance = Tolerance.Create(this.Topology.LineClass.SDOTolerance * 2, this.Topology.ArcLinearize);

                for (int i = 0; i < features.Count; i++)
                {
                    Feature fMain = features[i];
                    LineString line = fMain.Geometry as LineString;
                    if (line != null)
                    {
                        Line2D line2d = line.ToLine2D();

                        // Check for interactions in the same line
                        if (!knownErrors.Contains(fMain.FID))
                        {
                            List<LineSegmentInteraction> lineInteractions = line2d.FindInteractionsWithSelf(tolerance);
                            if (lineInteractions.Count > 0)
                            {
                                this.CreateCrossingLinesEntry(fMain, fMain, line2d, line2d, lineInteractions);
                            }
                        }

                        // Now check for interactions with the other lines.
                        for (int j = i + 1; j < features.Count; j++)
                        {
                            Feature fInteract = features[j];
                            line = fInteract.Geometry as LineString;
                            if (line != null)
                            {
                                Line2D line2dInteract = line.ToLine2D();
                                List<LineSegmentInteraction> lineInteractions = line2d.FindInteractions(line2dInteract, tolerance);
                                if (lineInteractions.Count > 0)
                                {
                                    this.CreateCrossingLinesEntry(fMain, fInteract, line2d, line2dInteract, lineInteractions);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Same rules as HangingLineData's 2D version. Here the list passed to AddData and the
            /// one kept by the getter are the same object.
            /// </summary>
            private void CreateCrossingLinesEntry(Feature fOne, Feature fTwo, Line2D lineOne, Line2D lineTwo, List<LineSegmentInteraction> interactions)
            {
                if (fOne.FID == fTwo.FID)
                {
                    if (interactions.Count > 0)
                    {
                        var interaction = interactions[0];

                        var mbb = new MutableBoundingBox<object>(interaction.FirstSegment.CalculateBoundingBox(), null);
                        mbb.ExpandToInclude(interaction.SecondSegment.CalculateBoundingBox());

                        var fidToZoomBox = new HashMap<long, IBoundingBox>(1);
                        fidToZoomBox.Add(fOne.FID, mbb);

                        FeatureList flist = new FeatureList(fOne);
                        this.AddData(LineInteractsSelf, flist, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));
                    }
                }
                else
                {
                    for (int i = 0; i < interactions.Count; i++)
                    {
                        LineSegmentInteraction lineSegmentInteraction = interactions[i];

                        if (lineSegmentInteraction.Type == Interaction.Touch)
                        {
                            Point2D location = lineSegmentInteraction.Location;
                            if (location.Equals(lineOne.Start) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                            else if (location.Equals(lineOne.End) && (location.Equals(lineTwo.Start) || location.Equals(lineTwo.End)))
                            {
                                continue;
                            }
                        }

                        HashMap<long, IBoundingBox> fidToZoomBox = new HashMap<long, IBoundingBox>(2);
                        fidToZoomBox.Add(fOne.FID, lineSegmentInteraction.FirstSegment.CalculateBoundingBox());
                        fidToZoomBox.Add(fTwo.FID, lineSegmentInteraction.SecondSegment.CalculateBoundingBox());

                        // Numbers the descriptions as HangingLineData does, so each crossing pair
                        // under this polygon forms its own node.
                        String descr = LinesInteract;
                        int c = 1;
                        while (this.data.ContainsKey(descr))
                        {
                            c++;
                            descr = LinesInteract + " (" + c + ")";
                        }

                        FeatureList flist = new FeatureList();
                        flist.Add(fOne);
                        flist.Add(fTwo);

                        this.AddData(descr, flist, new LineInfoGetterWithZoom(this.Topology, fidToZoomBox, flist));

                        return;
                    }
                }
            }

            /// <summary>
            /// Uses the state stored in the polygon table rather than geometry: the polygon is
            /// listed when its STATE column holds the rings-touch or rings-overlap value. The
            /// filter on the FID column limits the result to this polygon, so there is at most one
            /// match.
            /// </summary>
            private void FindRingsTouch()
            {
                FeatureList flist = this.Topology.PolygonClass.GetFeatures(
                    (Condition.In(new QField("STATE"), new long[] { (long)PolygonState.RingsTouch, (long)PolygonState.RingsOverlap }) &
                    new QField("FID") == this.fidPolygon)).ToFeatureList();

                if (flist.Count > 0)
                {
                    this.AddData(RingsTouch, flist, new PolygonInfoGetter(this.Topology, flist));
                }
            }

            /// <summary>
            /// Same stored-state lookup, for the coordinates-out-of-bounds state of this polygon.
            /// </summary>
            private void FindOutOfExtents()
            {
                FeatureList flist = this.Topology.PolygonClass.GetFeatures(
                    (new QField("STATE") == (long)PolygonState.CoordinatesOutOfBounds &
                    new QField("FID") == this.fidPolygon)).ToFeatureList();

                if (flist.Count > 0)
                {
                    this.AddData(OutOfExtents, flist, new PolygonInfoGetter(this.Topology, flist));
                }
            }

            /// <summary>
            /// Line getter private to PolygonHasErrorsData, with the same list lookup and
            /// ArgumentOutOfRangeException for unknown FIDs.
            /// </summary>
            private class LineInfoGetter : InfoGetter
            {
                private AreaTopology topology;
                private FeatureList flist;

                public LineInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.LineClass;
                }
            }

            /// <summary>
            /// Per-line zoom boxes for this class's checks; each construction site fills the map
            /// with the same FIDs as the list.
            /// </summary>
            private class LineInfoGetterWithZoom : PolygonHasErrorsData.LineInfoGetter
            {
                private HashMap<long, IBoundingBox> fidToZoomBox;

                public LineInfoGetterWithZoom(AreaTopology topology, HashMap<long, IBoundingBox> fidToZoomBox, FeatureList flist)
                    : base(topology, flist)
                {
                    this.fidToZoomBox = fidToZoomBox;
                }

                public override IBoundingBox GetZoomRectangle(long fid)
                {
                    return this.fidToZoomBox[fid];
                }
            }

            /// <summary>
            /// Polygon getter for this subtree. Both highlight and delete return the polygon's
            /// bordering lines, each through a fresh ElementFinder.
            /// </summary>
            private class PolygonInfoGetter : InfoGetter
            {
                protected AreaTopology topology;
                protected FeatureList flist;

                public PolygonInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.PolygonClass;
                }

                public override FeatureList GetFeaturesForHighlight(long fid, bool highlightParent)
                {
                    using (ElementFinder finder = new ElementFinder(this.topology.Connection, this.topology))
                    {
                        return finder.LinesBordering(fid);
                    }
                }

                public override FeatureList GetFeaturesForDelete(long fid)
                {
                    using (ElementFinder finder = new ElementFinder(this.topology.Connection, this.topology))
                    {
                        return finder.LinesBordering(fid);
                    }
                }
            }

        }

        /// <summary>
        /// Child data for a polygon with several centroids; it lists every centroid that lies
        /// inside that polygon.
        /// </summary>
        private class PolygonHasMultipleCentroidsData : AreaTopologyCheckerData
        {
            private long fidPolygon;

            public PolygonHasMultipleCentroidsData(AreaTopology topology, long fidPolygon)
                : base(topology)
            {
                this.fidPolygon = fidPolygon;
            }

            public override bool FindErrors(UpdateStatusDelegate status)
            {
                int value = 0;
                // One step, then a final call at 1 with empty text.
                int maxProgress = 1;

                if (!status(FindingCentroids, value++, maxProgress)) return false;

                this.FindCentroids();

                if (!status(String.Empty, value++, maxProgress)) return false;

                return true;
            }

            private void FindCentroids()
            {
                using (ElementFinder finder = new ElementFinder(this.Topology.Connection, this.Topology))
                {
                    // When the finder returns no centroids, nothing is added and the node stays
                    // empty.
                    FeatureList flist = finder.CentroidsInside(this.fidPolygon);
                    if (flist.Count > 0)
                    {
                        this.AddData(Centroids, flist, new CentroidInfoGetter(this.Topology, flist));
                    }
                }
            }

            /// <summary>
            /// Centroid getter private to this class, serving only the centroids found inside the
            /// polygon.
            /// </summary>
            private class CentroidInfoGetter : InfoGetter
            {
                private AreaTopology topology;
                protected FeatureList flist;

                public CentroidInfoGetter(AreaTopology topology, FeatureList flist)
                {
                    this.topology = topology;
                    this.flist = flist;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    for (int i = 0; i < this.flist.Count; i++)
                    {
                        if (this.flist[i].FID == fid)
                        {
                            return new FeatureList(this.flist[i]);
                        }
                    }

                    throw new ArgumentOutOfRangeException();
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.CentroidClass;
                }
            }
        }

        /// <summary>
        /// Top-level data for interacting lines, filled in the constructor from the distinct pairs.
        /// Each pair is stored under a parent line: the line that another line ends on, or the
        /// lower FID when neither line ends on the other. Only parent lines are listed, and each
        /// opens a subtree of its partners.
        /// </summary>
        private class InteractingLinesRootData : AreaTopologyCheckerData
        {
            public InteractingLinesRootData(AreaTopology topology, ICollection<UnorderedPair<Feature>> pairs)
                : base(topology)
            {
                // Multi-valued map from a parent line to the lines stored under it.
                MultiHashMap<Feature, Feature, Object> newData = new MultiHashMap<Feature, Feature, object>(
                    Autodesk.Map.IM.Collections.Generic.ContainerManipulators.DynamicManipulator<Feature>.Instance);
                // Endpoint tests use a tolerance built from the line class's Tolerance value.
                Tolerance tolerance = Tolerance.CreateFromSDOTolerance(topology.LineClass.Tolerance);

                foreach (UnorderedPair<Feature> abPair in pairs)
                {
                    LineString aLine = abPair.First.Geometry as LineString;
                    LineString bLine = abPair.Second.Geometry as LineString;
                    if ((aLine != null) && (bLine != null))
                    {
                        Line2D a2d = aLine.ToLine2D();
                        Line2D b2d = bLine.ToLine2D();

                        if (a2d.Start.Equals(b2d.CalculateClosestPoint(a2d.Start), tolerance) ||
                            a2d.End.Equals(b2d.CalculateClosestPoint(a2d.End), tolerance))
                        {
                            newData.PutValue(abPair.Second, abPair.First);
                            continue;
                        }
                        else if (b2d.Start.Equals(a2d.CalculateClosestPoint(b2d.Start), tolerance) ||
                            b2d.End.Equals(a2d.CalculateClosestPoint(b2d.End), tolerance))
                        {
                            // Otherwise, when b ends on a, a becomes the parent.
                            newData.PutValue(abPair.First, abPair.Second);
                            continue;
                        }
                    }

                    if (abPair.First.FID <= abPair.Second.FID)
                    {
                        newData.PutValue(abPair.First, abPair.Second);
                    }
                    else
                    {
                        newData.PutValue(abPair.Second, abPair.First);
                    }
                }

                // Only parent lines appear at this level; lines that are only children are reached
                // through the subtree.
                FeatureList flist = new FeatureList(newData.Keys);

                if (flist.Count > 0)
                {
                    this.AddData(InteractingLines, flist, new InteractingLineInfoGetter(this.topology, newData));
                }
            }

            /// <summary>
            /// All data was built in the constructor, so there is nothing left to do and no
            /// progress to report.
            /// </summary>
            public override bool FindErrors(UpdateStatusDelegate status)
            {
                return true;
            }

            /// <summary>
            /// Serves parent lines, adds their partners when highlighting with the parent, and
            /// opens an InteractingLinesData subtree that shares the same map.
            /// </summary>
            private class InteractingLineInfoGetter : InfoGetter
            {
                private AreaTopology topology;
                MultiHashMap<Feature, Feature, Object> map;

                public InteractingLineInfoGetter(AreaTopology topology, MultiHashMap<Feature, Feature, Object> map)
                {
                    this.topology = topology;
                    this.map = map;
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.LineClass;
                }

                /// <summary>
                /// Searches only the parent keys. A FID that appears only as a child throws
                /// ArgumentOutOfRangeException.
                /// </summary>
                public override FeatureList GetFeatures(long fid)
                {
                    foreach (Feature f in this.map.Keys)
                    {
                        if (f.FID == fid)
                        {
                            return new FeatureList(f);
                        }
                    }

                    throw new ArgumentOutOfRangeException("fid");
                }

                public override FeatureList GetFeaturesForHighlight(long fid, bool highlightParent)
                {
                    // The list holds the exact key object, so the lookup below finds that key's
                    // partners.
                    FeatureList flist = GetFeatures(fid);
                    if (highlightParent)
                    {
                        foreach (Feature f in this.map[flist[0]])
                        {
                            // Skips any partner with the same FID, so the line is not listed
                            // twice.
                            if (f.FID != fid)
                            {
                                flist.Add(f);
                            }
                        }
                    }

                    return flist;
                }

                public override bool HasDataForSubtree(long fid)
                {
                    return true;
                }

                /// <summary>
                /// Matches the FID to its key object and hands the whole map on, so the subtree can
                /// resolve partners too.
                /// </summary>
                public override AreaTopologyCheckerData DataForSubtree(long fid)
                {
                    foreach (Feature f in this.map.Keys)
                    {
                        if (f.FID == fid)
                        {
                            return new InteractingLinesData(this.topology, f, this.map);
                        }
                    }

                    throw new ArgumentOutOfRangeException("fid");
                }
            }
        }

        /// <summary>
        /// Subtree for one parent line, listing each partner the map stores under it.
        /// </summary>
        private class InteractingLinesData : AreaTopologyCheckerData
        {
            private Feature mainFeature;
            private MultiHashMap<Feature, Feature, Object> map;

            public InteractingLinesData(AreaTopology topology, Feature mainFeature, MultiHashMap<Feature, Feature, Object> map)
                : base(topology)
            {
                this.mainFeature = mainFeature;
                this.map = map;
            }

            /// <summary>
            /// Adds one entry per partner under the shared LinesInteract description, which is not
            /// numbered here. Because AddData replaces by feature, the main line stays a single
            /// entry. For a main line with partners X and Y, the description holds the main line, X
            /// and Y. A partner with the main line's own FID is listed under the self-interaction
            /// description instead.
            /// </summary>
            public override bool FindErrors(UpdateStatusDelegate status)
            {
                Feature fMain = this.mainFeature;
                ICollection<Feature> fs = this.map[this.mainFeature];

                foreach (Feature fInteract in fs)
                {
                    if (fMain.FID == fInteract.FID)
                    {
                        this.AddData(LineInteractsSelf, new FeatureList(fMain), new LineInfoGetter(this.Topology, this.map));
                    }
                    else
                    {
                        FeatureList flist = new FeatureList();
                        flist.Add(fMain);
                        flist.Add(fInteract);
                        this.AddData(LinesInteract, flist, new LineInfoGetter(this.Topology, this.map));
                    }
                }

                return true;
            }

            /// <summary>
            /// Resolves any line in the map, parent or child, so every feature in this subtree can
            /// be fetched.
            /// </summary>
            private class LineInfoGetter : InfoGetter
            {
                protected AreaTopology topology;
                MultiHashMap<Feature, Feature, Object> map;

                public LineInfoGetter(AreaTopology topology, MultiHashMap<Feature, Feature, Object> map)
                {
                    this.topology = topology;
                    this.map = map;
                }

                public override FeatureClass GetFeatureClass(long fid)
                {
                    return this.topology.LineClass;
                }

                public override FeatureList GetFeatures(long fid)
                {
                    // Looks at parent keys first, then at every partner collection; a FID found in
                    // neither throws ArgumentOutOfRangeException.
                    foreach (Feature f in this.map.Keys)
                    {
                        if (f.FID == fid)
                        {
                            return new FeatureList(f);
                        }
                    }

                    foreach (ICollection<Feature> fs in this.map.Values)
                    {
                        foreach (Feature f in fs)
                        {
                            if (f.FID == fid)
                            {
                                return new FeatureList(f);
                            }
                        }
                    }

                    throw new ArgumentOutOfRangeException("fid");
                }
            }
        }
    }
}
