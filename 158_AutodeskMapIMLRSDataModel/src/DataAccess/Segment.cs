/*
 * Wraps an LRS segment feature, either a plain feature or a utility feature with separate
 * attribute and geometry parts, together with the AxisSegment link record that ties it to an axis.
 * Measure and axis properties are read from and written to that link. The static TryGet and Get
 * overloads check a feature against an LRS definition, attach an AxisSegment, and copy the
 * segment's geometry FID and geometry class ID onto that link, so both sides agree. Insert, Update
 * and ReGetFeatureFromDatabase act on the feature first and then on AxisSegment, and Insert wraps
 * both steps in one transaction. The constructors leave AxisSegment null, and members that read it
 * assume a TryGet overload has already assigned it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Utilities;

using JetBrains.Annotations;

using log4net;
using System.Reflection;
using Document = Autodesk.Map.IM.Data.Doc.Lrs.Lrs;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    [DebuggerDisplay("FID: {FID.HasValue?FID.Value.ToString():\"No Attribute\", nq}, FIDGeom: {FIDGeom.HasValue?FIDGeom.Value.ToString():\"No Geom\", nq}, AxisFID: {AxisFID}, LRS: {LRS.Prefix} ")]
    public class Segment : LRSGeometryFeatureItem, ILRSDataTable, IEquatable<Segment>, IEquatable<AxisSegment>
    {
        /// <summary>
        /// Shared logger for the class, named after the type that declares this field.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().ReflectedType);

        /// <summary>
        /// The attribute name.
        /// </summary>
        public const string ATTRIBUTE_LENGTH = "LENGTH";

        /// <summary>
        /// Wraps a plain feature. AxisSegment stays null until a TryGet overload assigns it.
        /// </summary>
        internal Segment([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Wraps a utility feature with attribute and geometry parts. AxisSegment is also left
        /// unset here.
        /// </summary>
        internal Segment([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature)
        {
        }

        /// <summary>
        /// Validates the feature class.
        /// </summary>
        /// <param name="geomfeatureClass">The feature class.</param>
        /// <returns>True if the feature class is part of the segment table, else false.</returns>
        public override bool IsValidFeatureClass(FeatureClass geomfeatureClass)
        {
            // A null class is reported as invalid rather than thrown on.
            if (geomfeatureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature class {0}", geomfeatureClass.Name);
            }

            // LRS definitions are searched by the geometry table, so an attribute table is
            // replaced by the geometry class of its utility class. If no utility class is found,
            // the attribute class itself is looked up.
            if (geomfeatureClass.IsAttributeTable)
            {
                var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(geomfeatureClass);
                if (utilityFeatureClass != null)
                {
                    geomfeatureClass = utilityFeatureClass.GeomFeatureClass;
                }
            }

            // The class is valid when at least one LRS definition lists it in the GeomTable role.
            if (!geomfeatureClass.Connection.LrsDefinitions.GetWithFC(geomfeatureClass, Role.GeomTable).Any())
            {
                Log.DebugFormat("{0} is not part a lrs definition", geomfeatureClass.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Link to the axis. It is null until a TryGet overload sets it, and AxisFID, the measure
        /// properties, Update, Insert and the equality methods all read it without a null check.
        /// </summary>
        [CanBeNull]
        public AxisSegment AxisSegment { get; internal set; }

        /// <summary>
        /// Gives the base class the link record as its LRS data table.
        /// </summary>
        protected override ILRSDataTable LrsDataTable => AxisSegment;

        /// <summary>
        /// AXIS_FID id of the related axis
        /// </summary>
        public long AxisFID
        {
            // Forwarded to the link record. The setter is internal, so only this assembly can move
            // a segment to another axis.
            get => AxisSegment.AxisFID;
            internal set => AxisSegment.AxisFID = value;
        }

        /// <summary>
        /// MEASURE_START of the related axis
        /// </summary>
        [NotNull]
        public DoubleWithTolerance MeasureStart
        {
            get => AxisSegment.MeasureStart;
            set => AxisSegment.MeasureStart = value;
        }

        /// <summary>
        /// MEASURE_END of the related axis
        /// </summary>
        [NotNull]
        public DoubleWithTolerance MeasureEnd
        {
            get => AxisSegment.MeasureEnd;
            set => AxisSegment.MeasureEnd = value;
        }

        /// <summary>
        /// MEASURE_DIRECTION of the related axis
        /// </summary>
        public bool MeasureDirection
        {
            get => AxisSegment.MeasureDirection;
            set => AxisSegment.MeasureDirection = value;
        }

        /// <summary>
        /// Gets the start point of the detail based on the measure direction of the related axis
        /// </summary>
        [CanBeNull]
        public Point Start
        {
            get
            {
                var geometry = this.Geometry;

                if (geometry == null)
                {
                    return null;
                }

                // When MeasureDirection is true, measures run with the line, so Start is the
                // line's start point. For example, a line from A to B with MeasureDirection false
                // gives Start = B and End = A. End below mirrors this.
                return MeasureDirection ? geometry.StartPoint : geometry.EndPoint;
            }
        }

        /// <summary>
        /// Gets the end point of the detail based on the measure direction of the related axis
        /// </summary>
        [CanBeNull]
        public Point End
        {
            get
            {
                var geometry = this.Geometry;

                if (geometry == null)
                {
                    return null;
                }

                return MeasureDirection ? geometry.EndPoint : geometry.StartPoint;
            }
        }

        /// <summary>
        /// Length of segment.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LENGTH)]
        public double? Length
        {
            get
            {
                // Without a geometry feature there is nothing to read, so the getter returns null
                // instead of throwing. A DB null LENGTH attribute also gives null.
                if (GeomFeature == null)
                {
                    return null;
                }

                var attribute = GeomFeature.Attributes.Get(ATTRIBUTE_LENGTH);
                return attribute.IsDBNull ? (double?)null : attribute.ValueDouble;
            }

            set
            {
                // Unlike the getter, the setter treats a missing geometry feature as an error,
                // because there is nowhere to store the value.
                if (GeomFeature == null)
                {
                    throw new InvalidOperationException("Geometry feature is not set");
                }

                var attribute = GeomFeature.Attributes.Get(ATTRIBUTE_LENGTH);
                if (value == null)
                {
                    // A null length is written as DBNull.Value so the column is cleared.
                    attribute.Value = DBNull.Value;
                }
                else
                {
                    attribute.Value = value;
                }
            }
        }

        /// <summary>
        /// Hides the base Geometry and casts it to LineString. A null geometry passes through, but
        /// a non-line geometry throws InvalidCastException when read.
        /// </summary>
        public new LineString Geometry => (LineString)base.Geometry;

        /// <summary>
        /// Looks up the axis named by the link's AxisFID within this segment's LRS.
        /// </summary>
        [CanBeNull]
        public Axis GetAxis()
        {
            Axis axis;
            // The success flag is ignored and the out value is returned as it is.
            Axis.TryGet(Connection, AxisSegment.AxisFID, LRS.Prefix, out axis);
            return axis;
        }
        
        /// <summary>
        /// Saves the segment feature if it changed, then always saves the link. The two steps are
        /// not wrapped in a transaction here.
        /// </summary>
        public override bool Update()
        {
            // Only a stored segment can be updated; new segments go through Insert.
            if (!IsInDatabase())
            {
                throw new InvalidOperationException("Segment is not inserted");
            }

            bool ret = false;
            // A utility feature is saved through its utility class, and only when its attribute or
            // geometry part is marked modified. A plain feature is likewise saved only when it is
            // modified.
            if (UtilityFeature != null)
            {
                if ((UtilityFeature.AttrFeature != null && UtilityFeature.AttrFeature.Modified) ||
                    (UtilityFeature.GeomFeature != null && UtilityFeature.GeomFeature.Modified))
                {
                    ret = UtilityFeature.UtilityFeatureClass.UpdateFeature(UtilityFeature);
                }
            }
            else
            {
                var feature = Feature;
                if (feature != null && feature.Modified)
                {
                    // UpdateFeature takes the feature by ref and can return a different instance,
                    // which is stored back when the update succeeds.
                    ret = FeatureClass.UpdateFeature(ref feature);
                    if (ret)
                    {
                        Feature = feature;
                    }
                }
            }

            // The link is inserted if it has no database record and updated otherwise, whether or
            // not the feature changed. For example, if the feature is unchanged (false) and the
            // link update returns true, Update returns true.
            if (!AxisSegment.IsInDatabase())
            {
                ret |= AxisSegment.Insert();
            }
            else
            {
                ret |= AxisSegment.Update();
            }

            return ret;
        }

        /// <summary>
        /// Deletes only the segment feature; the AxisSegment link is not handled here.
        /// </summary>
        public override bool Delete()
        {
            if (UtilityFeature != null)
            {
                return UtilityFeature.UtilityFeatureClass.DeleteFeature(UtilityFeature);
            }

            // For a plain feature the FID must have a value, because FID.Value throws on an empty
            // nullable.
            return FeatureClass.DeleteFeature(FID.Value);
        }

        /// <summary>
        /// Inserts the segment feature and, when needed, its link, as a single unit.
        /// </summary>
        public override bool Insert()
        {
            bool ret = false;
            // The feature and the link share one transaction, so a failure in either step rolls
            // both back.
            using (var transaction = Connection.BeginTransaction())
            {
                if (UtilityFeature != null)
                {
                    ret |= UtilityFeature.UtilityFeatureClass.InsertFeature(UtilityFeature);
                }
                else
                {
                    // theFeature is passed by ref so the inserted instance replaces it.
                    ret |= FeatureClass.InsertFeature(ref theFeature);
                }

                // Skipped when the link already exists. A failed link insert rolls back the
                // whole insert.
                if (ret && !AxisSegment.IsInDatabase())
                {
                    ret &= AxisSegment.Insert();
                }

                // The transaction commits only when both steps reported true; otherwise it rolls
                // back and Insert returns false.
                if (ret)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.Rollback();
                }
            }

            return ret;
        }

        /// <summary>
        /// The operations are allowed only if the link record, the feature class and, where needed,
        /// the geometry class all allow them.
        /// </summary>
        public override bool IsDatabaseOperationAllowed([NotNull] params PrivilegeType[] operations)
        {
            bool isAllowed = AxisSegment.IsDatabaseOperationAllowed(operations);
            isAllowed &= FeatureClass.IsDatabaseOperationAllowed(operations);
            // When GeomFeature is a different object from Feature, its class must also allow the
            // operations.
            if (GeomFeature != Feature)
            {
                isAllowed &= GeomFeatureClass.IsDatabaseOperationAllowed(operations);
            }

            return isAllowed;
        }

        /// <summary>
        /// Checks that a feature belongs to the segment geometry table of the LRS definition named
        /// by lrsPrefix.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature feature, [CanBeNull] string lrsPrefix)
        {
            if (feature == null || string.IsNullOrEmpty(lrsPrefix))
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            // Starts with the feature's own class. For attribute-table utility features it is
            // replaced below by the geometry class.
            var geomFClassID = feature.FeatureClass.ID;

            if (feature.FeatureClass.IsAttributeTable && feature.IsUtilityFeature(out IEnumerable<UtilityFeatureClass> utilityClasses))
            {
                // Only the first utility class is used. A utility feature that returns no utility
                // class is treated as an invalid model and throws.
                var utilityFeatureClass = utilityClasses.FirstOrDefault();
                
                if (utilityFeatureClass == null)
                {
                    throw new LrsInvalidOperationException(
                        string.Format(Properties.Resources.Exception_InvalidUtilityModelForFeatureClass(feature.FeatureClass.Name)));
                }
                
                geomFClassID = utilityFeatureClass.GeomFeatureClass.ID;
            }

            // The feature is valid only when the prefix names an existing LRS definition and that
            // definition registers the geometry class in the GeomTable role.
            if (!feature.FeatureClass.Connection.LrsDefinitions.TryGet(lrsPrefix, out Document lrsDefinition) ||
                !lrsDefinition.FeatureClasses.TryGet(geomFClassID, Role.GeomTable, out LrsFeatureClass segmentClass))
            {
                Log.DebugFormat("{0} is not part of the lrs definition {1}", feature.FeatureClass.Name, lrsPrefix);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reloads the segment and its axis segment from the database.
        /// </summary>
        /// <returns>true if any of the features was reloaded, false otherwise</returns>
        public override bool ReGetFeatureFromDatabase()
        {
            // Both reloads always run, because |= on bools does not short-circuit.
            bool ret = base.ReGetFeatureFromDatabase();
            ret |= AxisSegment.ReGetFeatureFromDatabase();

            return ret;
        }

        /// <summary>
        /// Validates the feature and wraps it. AxisSegment is left null for the public overloads to
        /// assign.
        /// </summary>
        internal static bool TryGet(Feature segmentFeature, string lrsPrefix, out Segment segment)
        {
            if (!IsValidFeature(segmentFeature, lrsPrefix))
            {
                segment = null;
                return false;
            }

            segment = new Segment(segmentFeature);
            return true;
        }

        internal static bool TryGet(UtilityFeature segmentFeature, string lrsPrefix, out Segment segment)
        {
            // Validation uses the geometry part and falls back to the attribute part when there is
            // no geometry.
            if (!IsValidFeature(segmentFeature.GeomFeature ?? segmentFeature.AttrFeature, lrsPrefix))
            {
                segment = null;
                return false;
            }

            segment = new Segment(segmentFeature);
            return true;
        }

        /// <summary>
        /// Loads a segment by FID and ties it to an existing link record.
        /// </summary>
        public static bool TryGet(long fid, long? fClassID, [NotNull] AxisSegment axisSegment, out Segment segment)
        {
            if (axisSegment == null)
            {
                throw new ArgumentNullException(nameof(axisSegment));
            }

            var connection = axisSegment.Connection;
            FeatureClass segmentFC;
            // With a class ID the class is fetched directly. Without one, the FID is looked up
            // across all classes and the first matching class is used.
            if (fClassID.HasValue)
            {
                segmentFC = connection.FeatureClasses.Get(fClassID.Value);
            }
            else if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { fid }).TryGetFirst(
                out KeyValuePair<FeatureClass, ICollection<long>> result))
            {
                Log.WarnFormat("Feature class not found for segment {0}", fid);
                segment = null;
                return false;
            }
            else
            {
                segmentFC = result.Key;
            }

            // The fetched feature goes straight to TryGet, whose validation returns false for a
            // null feature.
            var feature = segmentFC.GetFeature(fid);

            if (!TryGet(feature, axisSegment.LRS.Prefix, out segment))
            {
                return false;
            }

            // A geometry feature is required, because the link stores the geometry FID and not the
            // attribute FID.
            if (segment.FIDGeom == null)
            {
                throw new InvalidOperationException("Segment has no geometry feature");
            }

            // The segment and the link are tied together: the link is overwritten to point at this
            // segment's geometry FID and geometry class.
            segment.AxisSegment = axisSegment;
            axisSegment.SegmentFID = segment.FIDGeom.Value;
            axisSegment.FeatureClassIDSegment = segment.GeomFeatureClass.ID;
            return true;
        }

        public static bool TryGet([CanBeNull] Feature segmentFeature, [NotNull] AxisSegment axisSegment, out Segment segment)
        {
            // A null feature returns false before the null check on axisSegment, so a null
            // axisSegment throws only when a feature is given.
            if (segmentFeature == null)
            {
                segment = null;
                return false;
            }

            if (axisSegment == null)
            {
                throw new ArgumentNullException(nameof(axisSegment));
            }

            if (!TryGet(segmentFeature, axisSegment.LRS.Prefix, out segment))
            {
                return false;
            }

            segment.AxisSegment = axisSegment;

            if (segment.FIDGeom == null)
            {
                throw new InvalidOperationException("Segment has no geometry feature");
            }

            axisSegment.SegmentFID = segment.FIDGeom.Value;
            axisSegment.FeatureClassIDSegment = segment.GeomFeatureClass.ID;
            return true;
        }

        public static bool TryGet([CanBeNull] UtilityFeature segmentFeature, [NotNull] AxisSegment axisSegment, out Segment segment)
        {
            if (segmentFeature == null)
            {
                segment = null;
                return false;
            }

            // A utility feature without geometry is rejected with a warning before validation,
            // because the link needs the geometry FID.
            if (segmentFeature.GeomFeature == null)
            {
                // The log shows the attribute FID when there is one, otherwise an empty string.
                Log.WarnFormat("Segment ({0}) has no geometry feature.", segmentFeature.AttrFeature == null ? string.Empty : segmentFeature.AttrFeature.FID.ToString());
                segment = null;
                return false;
            }

            if (axisSegment == null)
            {
                throw new ArgumentNullException(nameof(axisSegment));
            }

            if (!TryGet(segmentFeature, axisSegment.LRS.Prefix, out segment))
            {
                return false;
            }

            if (segment.FIDGeom == null)
            {
                throw new InvalidOperationException("Segment has no geometry feature");
            }

            segment.AxisSegment = axisSegment;

            axisSegment.SegmentFID = segment.FIDGeom.Value;
            axisSegment.FeatureClassIDSegment = segment.GeomFeatureClass.ID;
            return true;
        }

        public static bool TryGet([NotNull] Feature segmentFeature, [NotNull] long axisFid, out Segment segment)
        {
            // Finds the class that holds the axis FID, requires an LRS definition for that class,
            // loads the axis, and then uses the Axis overload.
            if (!segmentFeature.FeatureClass.Connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { axisFid })
                .TryGetFirst(out KeyValuePair<FeatureClass, ICollection<long>> result))
            {
                Log.WarnFormat("Feature class not fond for axis {0}", axisFid);
                segment = null;
                return false;
            }

            var axisFeatureClass = result.Key;
            // If no LRS definition is found for the axis class, there is no segment.
            if (!segmentFeature.FeatureClass.Connection.LrsDefinitions.GetWithFC(axisFeatureClass, null).TryGetFirst(out Document lrs))
            {
                segment = null;
                return false;
            }

            // A missing axis feature or one that does not form a valid Axis gives false with a
            // null segment.
            var axisFeature = axisFeatureClass.GetFeature(axisFid);
            if (axisFeature == null)
            {
                segment = null;
                return false;
            }

            if (!Axis.TryGet(axisFeature, out Axis axis))
            {
                segment = null;
                return false;
            }

            return TryGet(segmentFeature, axis, out segment);
        }

        public static bool TryGet([NotNull] Feature segmentFeature, [NotNull] Axis axis, out Segment segment)
        {
            segment = null;

            var lrs = axis.LRS;

            // The link table is named by the axis's LRS definition.
            var axisSegmentClass = segmentFeature.FeatureClass.Connection.FeatureClasses.Get(lrs.AxisSegmentTableName);

            // Finds the link row that joins this axis FID to the segment feature's FID. If several
            // rows match, only the first is used.
            var axisSegmentFeature =
                axisSegmentClass.GetFeatures(null,
                    new QField("FID_AXIS") == axis.FID &
                    new QField("FID_SEGMENT") == segmentFeature.FID).FirstOrDefault();
            if (axisSegmentFeature == null)
            {
                return false;
            }


            // The AxisSegment overload then copies the feature's geometry FID and class ID back
            // onto this link.
            if (!AxisSegment.TryGet(axisSegmentFeature, out AxisSegment axisSegment))
            {
                return false;
            }

            return TryGet(segmentFeature, axisSegment, out segment);
        }

        /// <summary>
        /// Gets all associated LRS segments for a segment feature.
        /// </summary>
        /// <param name="segmentFeature">The feature from the lrs segment class.</param>
        public static IEnumerable<Segment> Get([CanBeNull] Feature segmentFeature)
        {
            // This is an iterator, so no query runs until the caller enumerates the result, and
            // each enumeration runs the queries again.
            if (segmentFeature == null)
            {
                yield break;
            }

            // An attribute-table feature is turned into its utility feature through the first
            // utility class and handled by the utility overload. If it is not a utility feature,
            // nothing is returned.
            if (segmentFeature.FeatureClass.IsAttributeTable)
            {
                if (!segmentFeature.IsUtilityFeature(out IEnumerable<UtilityFeatureClass> utilityClasses))
                {
                    yield break;
                }

                var utilityAdd = utilityClasses.First();
                var attrTable = utilityAdd.GetUtilityFeaturesFromAttrFeatures(new[] { segmentFeature }).First();
                foreach (var segment in Get(attrTable))
                {
                    yield return segment;
                }

                yield break;
            }

            // Every LRS definition's link table is searched for rows whose FID_SEGMENT equals this
            // feature's FID. Each row that loads and links yields one Segment, so a feature on two
            // axes gives two Segment objects, each with its own link.
            var connection = segmentFeature.FeatureClass.Connection;
            var segmentClasses =
                connection.LrsDefinitions.Select(lrs => connection.FeatureClasses.Get(lrs.AxisSegmentTableName));

            foreach (FeatureClass segmentClass in segmentClasses)
            {
                var axisSegmentFeatures = segmentClass.GetFeatures(null, new QField("FID_SEGMENT") == segmentFeature.FID);
                foreach (var axisSegmentFeature in axisSegmentFeatures)
                {
                    AxisSegment axis;
                    Segment segment;
                    if (AxisSegment.TryGet(axisSegmentFeature, out axis) && TryGet(segmentFeature, axis, out segment))
                    {
                        yield return segment;
                    }
                }
            }
        }

        public static IEnumerable<Segment> Get(UtilityFeature segmentUtility)
        {
            if (segmentUtility == null)
            {
                yield break;
            }

            // Links store the geometry FID, so a utility feature without geometry has no links to
            // find.
            if (segmentUtility.GeomFeature == null)
            {
                yield break;
            }

            var connection = segmentUtility.UtilityFeatureClass.GeomFeatureClass.Connection;
            var segmentClasses =
                connection.LrsDefinitions.Select(lrs => connection.FeatureClasses.Get(lrs.AxisSegmentTableName));

            foreach (var segmentClass in segmentClasses)
            {
                // Searches by geometry FID across all link tables, in the same way as the
                // plain-feature overload.
                var axisSegmentFeatures = segmentClass.GetFeatures(null, new QField("FID_SEGMENT") == segmentUtility.GeomFeature.FID);
                foreach (var axisSegmentFeature in axisSegmentFeatures)
                {
                    AxisSegment axis;
                    Segment segment;
                    if (AxisSegment.TryGet(axisSegmentFeature, out axis) && TryGet(segmentUtility, axis, out segment))
                    {
                        yield return segment;
                    }
                }
            }
        }

        public bool Equals(ILRSDataTable other)
        {
            // An implementation other than Segment becomes null through the as-cast and so
            // compares unequal.
            return Equals(other as Segment);
        }

        public bool Equals(Segment other)
        {
            if (other == null)
            {
                return false;
            }

            // Segments are equal when their FIDs match and their links are equal, so the same
            // feature on two different axes gives unequal segments. Two null FIDs compare equal
            // under lifted ==, which leaves the link to decide.
            return FID == other.FID && Equals(other.AxisSegment);
        }

        public bool Equals(AxisSegment other)
        {
            // Compares only the links and ignores the feature, so this segment must already have
            // an AxisSegment.
            return AxisSegment.Equals(other);
        }

        /// <summary>
        /// Creates an unsaved segment and infers its LRS from the class that holds the axis FID.
        /// </summary>
        [CanBeNull]
        public static Segment CreateNew([NotNull] FeatureClass segmentFeatureClass, long axisFID)
        {
            if (segmentFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(segmentFeatureClass));
            }

            // Returns null when no class holds the axis FID or no LRS definition covers that
            // class.
            if (
                !segmentFeatureClass.Connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { axisFID })
                    .TryGetFirst(out KeyValuePair<FeatureClass, ICollection<long>> result))
            {
                Log.WarnFormat("Feature class not found for axis {0}", axisFID);
                return null;
            }

            var axisFeatureClass = result.Key;
            Document lrs;
            if (
                !segmentFeatureClass.Connection.LrsDefinitions.GetWithFC(axisFeatureClass, null)
                    .TryGetFirst(out lrs))
            {
                return null;
            }

            // The first matching definition is used.
            return CreateNew(segmentFeatureClass, axisFID, lrs);
        }

        [CanBeNull]
        public static Segment CreateNew([NotNull] FeatureClass segmentFeatureClass, long axisFID, [NotNull] Document lrs)
        {
            if (segmentFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(segmentFeatureClass));
            }

            if (lrs == null)
            {
                throw new ArgumentNullException(nameof(lrs));
            }

            // A new link for this LRS is created and pointed at the axis before the segment
            // feature exists.
            var axisSegment = AxisSegment.CreateNew(lrs);
            if (axisSegment == null)
            {
                return null;
            }

            axisSegment.AxisFID = axisFID;

            Segment segment;
            
            // An attribute table gets a utility feature created through its utility class, and any
            // other class gets a plain feature. In both cases TryGet attaches the link and copies
            // the geometry FID and class ID into it.
            if (segmentFeatureClass.IsAttributeTable)
            {
                var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(segmentFeatureClass);
                var utilityFeature = utilityFeatureClass.Create();
                // The TryGet result is not checked. When TryGet returns false, the out value is
                // null, and that null is returned.
                TryGet(utilityFeature, axisSegment, out segment);
            }
            else
            {
                var feature = segmentFeatureClass.CreateFeature();
                TryGet(feature, axisSegment, out segment);
            }
            
            return segment;
        }
    }
}
