/*
 * Models a cross-section duct as a point feature, and fills it from a template whose snappoints
 * hold its inner ducts and conductors, each placed at a snappoint chosen by position number.
 * InitSubItems drives the flow: it places the template's snappoints with InstantiateTemplate when
 * none exist yet, then calls AddDucts and AddConductors. AddDucts calls InitSubItems again on each
 * new child duct, so nested ducts are built depth first. The lazily found feature group and the
 * position-number cache of snappoints are shared state that later placement, mirroring and
 * deletion all read. A quiet delete protects the group's features first and then deletes and
 * unprotects them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class CrossSectionDuct : PointFeatureItem, ICrossSectionSubitem
    {
        /// <summary>
        /// Cached group of the template placed for this duct; filled on first access of the
        /// FeatureGroup property.
        /// </summary>
        private FeatureGroup featureGroup;

        public const string FEATURE_CLASS_NAME = "EL_CS_DUCT";

        /// <summary>
        /// Filled on first access of FeatureItemFetcher and reused afterwards.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// Finds the feature group holding this feature through the connection's group list. The
        /// result is cached, but a null result is not, so the lookup runs again on each access
        /// until a group exists.
        /// </summary>
        internal FeatureGroup FeatureGroup
        {
            get
            {
                if (featureGroup == null)
                {
                    var templateRules = Connection.GetFeatureGroupList();
                    featureGroup = templateRules.GetFeatureGroupOfFeature(FID, FeatureClass.ID);
                }
                return featureGroup;
            }
        }

        /// <summary>
        /// Comes from the duct that GetDuct resolves, not from this feature, so it is null whenever
        /// no duct can be reached.
        /// </summary>
        [CanBeNull]
        internal Template Template
        {
            get
            {
                var duct = GetDuct();
                if (duct == null)
                    return null;

                return duct.Template;
            }
        }

        /// <summary>
        /// Although marked nullable, it throws FeatureGroupNotFoundException when no group exists,
        /// so callers such as MirrorAtLongitudinal must first make sure a template was placed.
        /// </summary>
        [CanBeNull]
        internal TemplateInstance TemplateInstance
        {
            get
            {
                if (FeatureGroup == null)
                    throw new FeatureGroupNotFoundException();

                var map = ElectricHelper.GetInstance(Connection).Map;

                return TemplateInstance.GetTemplateInstance(Connection, map, FeatureGroup);
            }
        }

        /// <summary>
        /// Reads the group's stored orientation as a document angle in the connection's angle unit
        /// and converts it to a math orientation; like TemplateInstance, it throws when there is no
        /// group.
        /// </summary>
        internal MathOrientation TemplateOrientation
        {
            get
            {
                if (FeatureGroup == null)
                    throw new FeatureGroupNotFoundException();

                return new DocumentOrientation(FeatureGroup.Orientation.Value, Connection.GetUnit(MeasuringUnitType.Angle)).ToMathOrientation();
            }
        }

        /// <summary>
        /// Maps position number to snappoint for the current template. It is filled from
        /// Snappoint.Get(this) only when the template's ID differs from the recorded one, so later
        /// calls reuse it. If Template is null, the dictionary is returned as it stands.
        /// </summary>
        [NotNull]
        private Dictionary<long, Snappoint> PositionNumberCache
        {
            get
            {
                if (Template != null)
                {
                    if (Template.ID.Value != positionNumberCacheTemplate)
                    {
                        FeatureItemCollection<Snappoint> snappoints = Snappoint.Get(this);
                        foreach (Snappoint snappoint in snappoints)
                        {
                            // Every snappoint must carry a position number, because placement
                            // looks snappoints up by that number alone.
                            if (snappoint.PositionNumber == null)
                            {
                                throw new NoPositionNumberException(snappoint.FID);
                            }

                            // Two snappoints with the same number would make placement ambiguous,
                            // so a repeated number aborts the fill before the template ID is
                            // recorded.
                            if (positionNumberCache.ContainsKey(snappoint.PositionNumber.Value))
                            {
                                throw new NotUniquePositionNumberException(snappoint.PositionNumber.Value);
                            }

                            positionNumberCache.Add(snappoint.PositionNumber.Value, snappoint);
                        }
                        // Recorded only after every snappoint was added, so a fill that threw is
                        // attempted again on the next access.
                        positionNumberCacheTemplate = Template.ID.Value;
                    }
                }
                return positionNumberCache;
            }
        }

        /// <summary>
        /// Directing vector turned by a quarter turn clockwise, giving the template's cross
        /// direction.
        /// </summary>
        internal Vector2D OrthogonalVector
        {
            get
            {
                var orthogonalVector = DirectingVector;
                orthogonalVector.TurnByQuarterClockwise();
                return orthogonalVector;
            }
        }

        /// <summary>
        /// Starts from the unit vector (0, 1) and sets its direction to the template orientation,
        /// giving the template's length direction; it depends on TemplateOrientation and throws the
        /// same way.
        /// </summary>
        internal Vector2D DirectingVector
        {
            get
            {
                var vector = new Vector2D(0, 1) { Direction = TemplateOrientation.Value };
                return vector;
            }
        }

        /// <summary>
        /// Marks the FIDs of every feature in the group as protected by the template rules before
        /// this feature is deleted, and returns the group so the caller can pass it to
        /// CleanupQuietDeletion; returns null, protecting nothing, when there is no group.
        /// </summary>
        [CanBeNull]
        internal FeatureGroup EnsureQuietDeletion()
        {
            var templateRules = Connection.GetFeatureRulePlugIn<TemplateRules>();

            List<long> snappointFIDs = new List<long>();
            var featureGroup = FeatureGroup;
            if (featureGroup != null)
            {
                foreach (FeatureGroupFeature fgf in featureGroup.Features)
                {
                    snappointFIDs.Add(fgf.FeatureFid);
                }
                templateRules.ProtectFeatures(snappointFIDs);
            }

            return featureGroup;
        }

        /// <summary>
        /// Second half of a quiet delete: removes the group's member features and then lifts the
        /// protection set by EnsureQuietDeletion.
        /// </summary>
        internal static void CleanupQuietDeletion([NotNull] FeatureGroup featureGroup, [NotNull] TBConnection connection)
        {
            if (featureGroup == null)
                throw new ArgumentNullException("featureGroup");
            if (connection == null)
                throw new ArgumentNullException("connection");

            List<long> snappointFIDs = new List<long>();
            // Groups member FIDs by feature class so each class gets a single DeleteFeatures call;
            // for example, three snappoints of one class and the duct of another lead to two
            // calls.
            MultiHashMap<long, long, List<long>> fcidFIDsHash = new MultiHashMap<long, long, List<long>>(Collections.Generic.ContainerManipulators.ListManipulator<long>.Instance);
            foreach (FeatureGroupFeature fgf in featureGroup.Features)
            {
                snappointFIDs.Add(fgf.FeatureFid);
                fcidFIDsHash.AddValue(fgf.FeatureClassId, fgf.FeatureFid);
            }

            foreach (long fcid in fcidFIDsHash.Keys)
            {
                var fc = connection.FeatureClasses.Get(fcid);
                fc.DeleteFeatures(fcidFIDsHash[fcid]);
            }
            var templateRules = connection.GetFeatureRulePlugIn<TemplateRules>();
            // Unprotection runs after the deletes, so the protected features are still protected
            // while they are removed.
            templateRules.UnProtectFeatures(snappointFIDs);
        }

        /// <summary>
        /// Deletes only this duct, leaving inner ducts and conductors in place.
        /// </summary>
        public void Delete(bool quiet)
        {
            Delete(quiet, false);
        }

        /// <summary>
        /// With includingChildren, inner ducts are deleted first, each recursively with its own
        /// children, then inner conductors, before this duct itself.
        /// </summary>
        public void Delete(bool quiet, bool includingChildren)
        {
            if (includingChildren)
            {
                var innerDucts = GetInnerCrossSectionDucts();
                foreach (CrossSectionDuct innerDuct in innerDucts)
                {
                    innerDuct.Delete(quiet, includingChildren);
                }
                var innerConductors = GetInnerCrossSectionConductors();
                if (innerConductors.Count > 0)
                {
                    // All inner conductors are deleted in one call through the class of the first,
                    // which assumes they share one feature class.
                    innerConductors[0].FeatureClass.DeleteFeatures(innerConductors.GetFIDs());
                }
            }

            FeatureGroup featureGroup = null;
            // The finally block lifts the protection even when base.Delete throws; if
            // EnsureQuietDeletion itself throws, featureGroup stays null and no cleanup runs.
            try
            {
                if (quiet)
                {
                    featureGroup = EnsureQuietDeletion();
                }
                base.Delete();
            }
            finally
            {
                if (featureGroup != null)
                {
                    CleanupQuietDeletion(featureGroup, Connection);
                }
            }
        }

        /// <summary>
        /// Places the template's features around this duct and links the new snappoints and this
        /// feature into the template's group. Throws InvalidDuctTemplateException with the helper's
        /// message when validation fails.
        /// </summary>
        internal void InstantiateTemplate([NotNull] Template template)
        {
            if (template == null)
                throw new ArgumentNullException("template");

            string message;

            DuctTemplateHelper ductTemplateHelper = new DuctTemplateHelper(template, Connection);
            if (!ductTemplateHelper.ValidateTemplate(out message))
            {
                throw new InvalidDuctTemplateException(message);
            }

            var templateInstance = new TemplateInstance(Connection, ElectricHelper.GetInstance(Connection).Map, template.ID.Value);

            var cs = GetCrossSection();
            // Inside a cross section that has its own group, the template reuses the cross
            // section's transformation, moved by the vector from the cross section's point to this
            // duct's point, so it keeps the cross section's rotation; otherwise it is placed at
            // this duct's own point and orientation.
            if (cs != null && cs.FeatureGroup != null)
            {
                var csOrientation = cs.AffineTransformation;
                csOrientation.TranslateBy(new Vector2D(cs.Geometry.ToPoint2D(), base.Geometry.ToPoint2D()));

                var transformation = new GeometryTransformation(csOrientation);
                templateInstance.Insert(transformation);
            }
            else
            {
                templateInstance.Insert(base.Geometry, base.DocumentOrientation.ToMathOrientation());
            }

            var featureGroup = templateInstance.FeatureGroup;
            var featureList = new List<Feature>(featureGroup.Features.Count);
            // Only newly created features that are snappoints are tagged with this cross section
            // and this duct; that FID_CS_DUCT link is what GetSnappointsCount later counts.
            foreach (Feature feature in templateInstance.NewCreatedFeatures)
            {
                var snappoint = Snappoint.Get(feature);
                if (snappoint != null)
                {
                    snappoint.CrossSectionFID = CrossSectionFID;
                    snappoint.CrossSectionDuctFID = FID;
                    featureList.Add(snappoint.Feature);
                }
            }
            // The tagged snappoints are written in one batch through the first one's class.
            if (featureList.Count > 0)
                featureList[0].FeatureClass.UpdateFeatures(featureList, false);

            // Adding this feature to the template's group makes it part of the group that quiet
            // deletion and template lookups work on.
            var fgf = new FeatureGroupFeature(Feature, null);
            featureGroup.Features.Add(fgf);
            featureGroup.Update();
        }

        /// <summary>
        /// Does nothing without a duct or without a duct template. The snappoint count check keeps
        /// a second call from placing the template twice; ducts and conductors are still added on
        /// every call.
        /// </summary>
        internal void InitSubItems()
        {
            IDuct duct = GetDuct();
            if (duct == null)
            {
                return;
            }
            if (duct.Template == null)
            {
                return;
            }

            if (GetSnappointsCount() == 0)
            {
                InstantiateTemplate(duct.Template);
            }
            var ductDucts = duct.GetDuctDucts();
            AddDucts(ductDucts);

            var conductors = duct.GetDuctConductors();
            AddConductors(conductors);
        }

        /// <summary>
        /// Mirrors the placed template across the line through this duct's point along the
        /// directing vector, passing a set holding only this feature's FID, then mirrors each inner
        /// duct in turn. Returns early when there is no template or template instance.
        /// </summary>
        internal void MirrorAtLongitudinal()
        {
            if (Template == null)
                return;

            var templateInstance = TemplateInstance;
            if (templateInstance == null)
                return;

            templateInstance.MirrorAt(Geometry, new Point(Geometry.X + DirectingVector.X, Geometry.Y + DirectingVector.Y), new Collections.Generic.HashSet<long> { FID });

            var innerDucts = GetInnerCrossSectionDucts();
            foreach (CrossSectionDuct duct in innerDucts)
            {
                duct.MirrorAtLongitudinal();
            }
        }

        /// <summary>
        /// Creates one cross-section duct per duct-duct, each on a free empty snappoint, and
        /// returns them after they are stored and filled in turn.
        /// </summary>
        [NotNull]
        internal IList<CrossSectionDuct> AddDucts([NotNull] ICollection<DuctDuct> ductDucts)
        {
            if (ductDucts == null)
                throw new ArgumentNullException("ductDucts");

            var sortedDucts = new List<DuctDuct>(ductDucts.Count);
            foreach (var ductDuct in ductDucts)
                sortedDucts.Add(ductDuct);
            // Sorting fixes the order in which free positions are handed out.
            sortedDucts.Sort();

            var fcDuctDucts = new List<Feature>(ductDucts.Count);
            var fcCsDucts = new List<Feature>(ductDucts.Count);
            var csDucts = new List<CrossSectionDuct>(ductDucts.Count);
            // Snapshot of free empty positions in ascending order; each placement removes its
            // position, so no two children share a snappoint.
            var unassignedSnappoints = new List<long>(GetUnassignedSnappoints(true));

            foreach (DuctDuct ductDuct in sortedDucts)
            {
                // A duct-duct keeps its position only if it is set, not -1 and still free;
                // otherwise it gets the lowest free one. Example: free [1,2,3], positions 2, null,
                // 2 in sorted order give 2, then 1, then 3 for the last, since 2 is already taken.
                if (ductDuct.PositionNumber == null || ductDuct.PositionNumber.Value == -1 || !unassignedSnappoints.Contains(ductDuct.PositionNumber.Value))
                {
                    if (unassignedSnappoints.Count == 0)
                        throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);
                    ductDuct.PositionNumber = unassignedSnappoints[0];
                    // Only duct-ducts whose position changed are collected for the update after
                    // the loop.
                    fcDuctDucts.Add(ductDuct.Feature);
                }
                unassignedSnappoints.Remove(ductDuct.PositionNumber.Value);

                var snappoint = GetSnappoint(ductDuct.PositionNumber.Value);

                // New in-memory features with orientation, links and scale copied from the
                // snappoint and this duct; the cross section of the snappoint then shifts each by
                // the duct-duct's offset.
                CrossSectionDuct csDuct = CreateNew(Connection);
                csDuct.Orientation = snappoint.Orientation;
                csDuct.DuctDuctFID = ductDuct.FID;

                csDuct.CrossSectionFID = CrossSectionFID.Value;
                csDuct.SnappointFID = snappoint.FID;
                csDuct.Scale = Scale;
                double offsetX, offsetY;
                ductDuct.GetOffset(out offsetX, out offsetY);

                var cs = snappoint.GetCrossSection();
                cs.ApplyOffset(csDuct, snappoint, new Vector2D(offsetX, offsetY));

                fcCsDucts.Add(csDuct.Feature);
                csDucts.Add(csDuct);
            }
            // All new features are inserted in one batch, and reassigned duct-ducts updated in
            // another, before any child is filled.
            if (fcCsDucts.Count > 0)
                fcCsDucts[0].FeatureClass.InsertFeatures(fcCsDucts);
            if (fcDuctDucts.Count > 0)
                fcDuctDucts[0].FeatureClass.UpdateFeatures(fcDuctDucts, false);

            // Children are filled only after the insert, so each one is stored before its own
            // template and contents are placed, which makes the recursion depth first.
            foreach (CrossSectionDuct csDuct in csDucts)
            {
                csDuct.InitSubItems();
            }

            return csDucts;
        }
    
        /// <summary>
        /// Same position assignment as AddDucts, for conductors: it uses the same snapshot,
        /// lowest-free rule and no-free-snappoint exception, copies no scale and does not recurse.
        /// </summary>
        [NotNull]
        internal IList<CrossSectionConductor> AddConductors([NotNull] ICollection<DuctConductor> ductConductors)
        {
            if (ductConductors == null)
                throw new ArgumentNullException("ductConductors");

            var sortedDucts = new List<DuctConductor>(ductConductors.Count);
            foreach (var ductDuct in ductConductors)
                sortedDucts.Add(ductDuct);
            sortedDucts.Sort();

            var fcDuctConductors = new List<Feature>(ductConductors.Count);
            var fcCsConductors = new List<Feature>(ductConductors.Count);
            var csConductors = new List<CrossSectionConductor>(ductConductors.Count);
            var unassignedSnappoints = new List<long>(GetUnassignedSnappoints(true));

            foreach (DuctConductor ductConductor in sortedDucts)
            {
                if (ductConductor.PositionNumber == null || ductConductor.PositionNumber.Value == -1 || !unassignedSnappoints.Contains(ductConductor.PositionNumber.Value))
                {
                    if (unassignedSnappoints.Count == 0)
                        throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);
                    ductConductor.PositionNumber = unassignedSnappoints[0];
                    fcDuctConductors.Add(ductConductor.Feature);
                }
                unassignedSnappoints.Remove(ductConductor.PositionNumber.Value);

                var snappoint = GetSnappoint(ductConductor.PositionNumber.Value);

                CrossSectionConductor csConductor = CrossSectionConductor.CreateNew(Connection);
                csConductor.Orientation = snappoint.Orientation;
                csConductor.DuctConductorFID = ductConductor.FID;

                csConductor.CrossSectionFID = CrossSectionFID;
                csConductor.SnappointFID = snappoint.FID;
                double offsetX, offsetY;
                ductConductor.GetOffset(out offsetX, out offsetY);

                var cs = snappoint.GetCrossSection();
                cs.ApplyOffset(csConductor, snappoint, new Vector2D(offsetX, offsetY));

                fcCsConductors.Add(csConductor.Feature);
                csConductors.Add(csConductor);
            }
            if (fcCsConductors.Count > 0)
                fcCsConductors[0].FeatureClass.InsertFeatures(fcCsConductors);
            if (fcDuctConductors.Count > 0)
                fcDuctConductors[0].FeatureClass.UpdateFeatures(fcDuctConductors, false);

            return csConductors;
        }

        /// <summary>
        /// Collects the cross-section ducts of this duct's duct-ducts that lie in the same cross
        /// section as this one; returns an empty collection when no duct is found.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<CrossSectionDuct> GetInnerCrossSectionDucts()
        {
            var innerDucts = new FeatureItemCollection<CrossSectionDuct>(Connection);

            IDuct duct = GetDuct();
            if (duct == null)
                return innerDucts;

            var ductDucts = duct.GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                var csDucts = ductDuct.GetCrossSectionDucts();
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    if (csDuct.CrossSectionFID == CrossSectionFID)
                        innerDucts.Add(csDuct);
                }
            }
            return innerDucts;
        }

        /// <summary>
        /// Same filter as GetInnerCrossSectionDucts, applied to the cross-section conductors of the
        /// conductors the duct returns for GetConductors(true).
        /// </summary>
        [NotNull]
        public FeatureItemCollection<CrossSectionConductor> GetInnerCrossSectionConductors()
        {
            var innerConductors = new FeatureItemCollection<CrossSectionConductor>(Connection);

            IDuct duct = GetDuct();
            if (duct == null)
                return innerConductors;

            var iconductors = duct.GetConductors(true);
            foreach (IConductor conductor in iconductors)
            {
                var csConductors = conductor.GetCrossSectionConductors();
                foreach (CrossSectionConductor csConductor in csConductors)
                {
                    if (csConductor.CrossSectionFID == CrossSectionFID)
                        innerConductors.Add(csConductor);
                }
            }
            return innerConductors;
        }

        /// <remarks>
        /// gets unassigned snappoints, sorted by position number ascending
        /// </remarks>
        [NotNull]
        public long[] GetUnassignedSnappoints(bool onlyEmptyOnes)
        {
            // Shorthand for the overload below with nothing skipped.
            return GetUnassignedSnappoints(onlyEmptyOnes, new long[0]);
        }

        /// <remarks>
        /// gets unassigned snappoints, sorted by position number ascending
        /// </remarks>
        [NotNull]
        public long[] GetUnassignedSnappoints(bool onlyEmptyOnes, [NotNull] IList<long> skipPositionNumbers)
        {
            // A snappoint qualifies when its number is not skipped and it is not assigned, and, if
            // onlyEmptyOnes is set, it is empty. Example: positions 1 to 4 with 2 assigned, 3 not
            // empty and 4 skipped give [1] when only empty ones are wanted, and [1, 3] otherwise.
            if (skipPositionNumbers == null)
                throw new ArgumentNullException("skipPositionNumbers");

            var result = new List<long>();

            foreach (var item in PositionNumberCache)
            {
                if (!skipPositionNumbers.Contains(item.Key))
                {
                    var snappoint = item.Value;
                    if (!snappoint.IsAssigned.Value)
                    {
                        if (onlyEmptyOnes)
                        {
                            if (snappoint.Empty)
                                result.Add(item.Key);
                        }
                        else
                        {
                            result.Add(item.Key);
                        }
                    }
                }
            }

            // Sorting puts the lowest position first, which AddDucts and AddConductors rely on
            // when they take element 0.
            result.Sort();
            return result.ToArray();
        }

        /// <summary>
        /// The ContainsKey check goes through the property, which fills the cache, so reading the
        /// field directly afterwards sees the filled dictionary; an unknown number throws
        /// SnappointNotFoundException.
        /// </summary>
        [NotNull]
        internal Snappoint GetSnappoint(long positionNumber)
        {
            if (!PositionNumberCache.ContainsKey(positionNumber))
            {
                throw new SnappointNotFoundException();
            }

            return positionNumberCache[positionNumber];
        }

        /// <summary>
        /// Reaches the parent duct through the segment duct when SegmentDuctFID is set, and through
        /// the duct-duct only when it is not; a set segment link that resolves to nothing yields
        /// null without trying the duct-duct.
        /// </summary>
        [CanBeNull]
        public IDuct GetDuct()
        {
            if (SegmentDuctFID != null)
            {
                var segmentDuct = GetSegmentDuct();
                if (segmentDuct != null)
                    return segmentDuct.GetDuct();
            }
            else if (DuctDuctFID != null)
            {
                var ductDuct = GetDuctDuct();
                if (ductDuct != null)
                    return ductDuct.GetDuct();
            }
            return null;
        }

        /// <summary>
        /// Returns null instead of throwing for features of any other class.
        /// </summary>
        public static CrossSectionDuct Get(Feature feature)
        {
            if (IsValidFeature(feature))
                return new CrossSectionDuct(feature);
            return null;
        }

        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    // The fetcher instance is looked up once per item and cached in the field.
                    featureItemFetcher = Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }
                return featureItemFetcher;
            }
        }

        #region Attributes

        /// <summary>
        /// Each attribute property maps a database null to a null value and back; the FID
        /// attributes link this feature to its cross section, duct-duct, segment duct and
        /// snappoint.
        /// </summary>
        public const string ATTRIBUTE_FID_CS_ORIGIN = "FID_CS_ORIGIN";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CS_ORIGIN)]
        public long? CrossSectionFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
                if (attrFid.IsDBNull)
                    return null;
                return attrFid.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attrFID = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
                if (value != null)
                    attrFID.Value = value.Value;
                else
                    attrFID.Value = null;
            }
        }

        public const string ATTRIBUTE_FID_DUCT_DUCT = "FID_DUCT_DUCT";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DUCT_DUCT)]
        public long? DuctDuctFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT_DUCT);
                if (attrFid.IsDBNull)
                    return null;
                return attrFid.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attrFID = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT_DUCT);
                if (value != null)
                    attrFID.Value = value.Value;
                else
                    attrFID.Value = null;
            }
        }

        public const string ATTRIBUTE_QUALITY = "QUALITY";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUALITY)]
        public long? Quality
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
                if (attribute.IsDBNull) return null;
                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        public const string ATTRIBUTE_SCALE = "SCALE";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SCALE)]
        public double? Scale
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SCALE);
                if (attribute.IsDBNull) return null;
                return attribute.ValueDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SCALE);
                if (value != null)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        public const string ATTRIBUTE_FID_SEGMENT_DUCT = "FID_SEGMENT_DUCT";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SEGMENT_DUCT)]
        public long? SegmentDuctFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT_DUCT);
                if (attrFid.IsDBNull) return null;
                return attrFid.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT_DUCT);
                if (value != null)
                    attrFid.Value = value.Value;
                else
                    attrFid.Value = null;
            }
        }

        public const string ATTRIBUTE_FID_SNAPPOINT = "FID_SNAPPOINT";
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SNAPPOINT)]
        public long? SnappointFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);
                if (attrFid.IsDBNull)
                    return null;
                return attrFid.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attrFid = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);
                if (value != null)
                    attrFid.Value = value.Value;
                else
                    attrFid.Value = null;
            }
        }
        #endregion

        /// <summary>
        /// Each Get accessor below returns null without a lookup when its FID attribute is null.
        /// </summary>
        [CanBeNull]
        public CrossSection GetCrossSection()
        {
            if (CrossSectionFID == null)
                return default(CrossSection);
            return CrossSection.Get(Connection, CrossSectionFID.Value);
        }

        [CanBeNull]
        public DuctDuct GetDuctDuct()
        {
            if (DuctDuctFID == null)
                return default(DuctDuct);
            return DuctDuct.Get(Connection, DuctDuctFID.Value);
        }

        [CanBeNull]
        public SegmentDuct GetSegmentDuct()
        {
            if (SegmentDuctFID == null)
                return default(SegmentDuct);
            return SegmentDuct.Get(Connection, SegmentDuctFID.Value);
        }

        [CanBeNull]
        public Snappoint GetSnappoint()
        {
            if (SnappointFID == null)
                return default(Snappoint);
            return Snappoint.Get(Connection, SnappointFID.Value);
        }

        [NotNull]
        public FeatureItemCollection<Snappoint> GetSnappoints()
        {
            // Loads the snappoints whose FID_CS_DUCT equals this FID, the link written by
            // InstantiateTemplate.
            FeatureItemCollection<Snappoint> snappoints = FeatureItem.Get<Snappoint, FeatureItemCollection<Snappoint>>(Connection, "EL_SNAPPOINT", "FID_CS_DUCT", FID);
            return snappoints;
        }

        /// <summary>
        /// Counts the same snappoints through a filter on the class without loading them, which is
        /// what InitSubItems uses to decide whether a template was already placed.
        /// </summary>
        public long GetSnappointsCount()
        {
            FeatureClass snappointFC = Connection.FeatureClasses.Get("EL_SNAPPOINT");
            return snappointFC.GetFeatureCount(string.Format("\"{0}\" = {1}", "FID_CS_DUCT", FID));
        }

        /// <summary>
        /// Accepts only the EL_CS_DUCT class, matched without regard to case.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }
        
        /// <summary>
        /// Static form of the same class check for a raw feature, used by Get(Feature).
        /// </summary>
        public static bool IsValidFeature(Feature feature)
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
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Cache behind PositionNumberCache; -1 in positionNumberCacheTemplate means it has never
        /// been filled.
        /// </summary>
        private readonly Dictionary<long, Snappoint> positionNumberCache = new Dictionary<long, Snappoint>();
        private long positionNumberCacheTemplate = -1;

        #region Overrides
        public CrossSectionDuct([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// The feature is created but not inserted; AddDucts inserts new ducts in one batch after
        /// setting their attributes.
        /// </summary>
        [NotNull]
        public static CrossSectionDuct CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            
            var featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            var feature = featureClass.CreateFeature();
            return new CrossSectionDuct(feature);
        }

        /// <summary>
        /// Returns null when no feature with this FID exists in the class.
        /// </summary>
        [CanBeNull]
        public static CrossSectionDuct Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            var featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            var feature = featureClass.GetFeature(fid);

            if (feature == null)
                return null;
            return new CrossSectionDuct(feature);
        }

        /// <summary>
        /// Loads all given FIDs of this class into one collection.
        /// </summary>
        [NotNull]
        public static FeatureItemCollection<CrossSectionDuct> Get([NotNull] TBConnection connection, [NotNull] IEnumerable<long> fids)
        {
            return Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(connection, FEATURE_CLASS_NAME, fids);
        }
        #endregion

        /// <summary>
        /// Shared by the static and instance validation methods.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CrossSectionDuct));
    }
}
