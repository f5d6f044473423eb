using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using JetBrains.Annotations;
using Tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
    /// <summary>
    /// A <see cref="Segment">electric segment</see> feature.
    /// </summary>
    /// <remarks>
    /// Logical-topology-related extensions
    /// <list type="table">
    /// <listheader>
    /// <term>Feature class name</term>
    /// <description>Description</description>
    /// </listheader>
    /// <item>
    /// <term><see cref="FEATURE_CLASS_NAME"/></term>
    /// <description>Electric structural line feature class.
    /// May be a geometry or attribute table.</description>
    /// </item>
    /// <item>
    /// <term><see cref="UTILITY_GEOM_FEATURE_CLASS_NAME"/></term>
    /// <description>for internal usage.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [FeatureItem(FEATURE_CLASS_NAME)]
    [FeatureItem(UTILITY_GEOM_FEATURE_CLASS_NAME)]
    public class Segment : StructuralFeature, ISegment
    {
        /// <summary>
        /// Shared by every instance; written to only by the debug output in IsValidFeatureClass and
        /// IsValidFeature near the end of the class.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Segment));

        /// <summary>
        /// Cache for the template found through TemplateFID, filled on the first read of Template.
        /// The TemplateFID setter does not touch this field, so an instance that has already
        /// resolved its template keeps returning that object after the FID column changes.
        /// </summary>
        private Template template;
        /// <summary>
        /// Cache for the cross-section. It is built at most once per instance, and only after
        /// Template has returned non-null. AddDuct, AddConductor, IsValid and PrepareJoin all work
        /// on this same object, so links they add are visible to later calls on the same instance.
        /// </summary>
        private LogicalCrossSection logicalCrossSection;

        /// <summary>
        /// Attribute feature class name. IsValidFeatureClass, ValidateAttributeFeatureClass and
        /// CreateNew(connection) compare or create against it, and the comparisons ignore case.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_SEGMENT";
        /// <summary>
        /// Geometry class name used for utility-backed segments. IsValidFeature accepts it as well
        /// as FEATURE_CLASS_NAME, and GetGeometryFeatureClass tries it first.
        /// </summary>
        public const string UTILITY_GEOM_FEATURE_CLASS_NAME = "EL_STR_LINE";
        /// <summary>
        /// Column names of the segment attribute table. The generated properties in the DataBase
        /// Fields region use them both as keys for Attributes.Get and as arguments of their
        /// AttributeValidationRule tags, so renaming a column means changing both the constant and
        /// the data model.
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string ATTRIBUTE_CHARACTERISTIC = "CHARACTERISTIC";
        public const string ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
        public const string ATTRIBUTE_FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
        public const string ATTRIBUTE_FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
        public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        public const string ATTRIBUTE_COVER_DEPTH = "COVER_DEPTH";
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        public const string ATTRIBUTE_DEPTH = "DEPTH";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_LAYING_TYPE = "ID_LAYING_TYPE";
        public const string ATTRIBUTE_LOCATION = "LOCATION";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_MODEL_GROUP = "MODEL_GROUP";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_FID_PATHWAY = "FID_PATHWAY";
        public const string ATTRIBUTE_ID_SEGMENT_TYPE = "ID_SEGMENT_TYPE";
        public const string ATTRIBUTE_ID_STATE = "ID_STATE";
        public const string ATTRIBUTE_FID_TEMPLATE = "FID_TEMPLATE";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        public const string ATTRIBUTE_VALUE = "VALUE";
        public const string ATTRIBUTE_WIDTH = "WIDTH";

        /// <summary>
        /// Returns the template the segment is built on. It returns null when FID_TEMPLATE is empty
        /// and throws TemplateNotFoundException when the FID is set but the connection has no
        /// template with that FID.
        /// </summary>
        public Template Template
        {
            get
            {
                // Only the first successful lookup goes to the connection's template collection. A
                // null result is never cached, so a segment without a template re-reads
                // TemplateFID on every access.
                if (this.template == null)
                {
                    // Null here is the "no template" signal. GetLogicalCrossSection, AddDuct,
                    // AddConductor, IsValid and PrepareJoin all test Template against null rather
                    // than TemplateFID.
                    if (!this.TemplateFID.HasValue)
                    {
                        return null;
                    }
                    this.template = this.Connection.Templates[this.TemplateFID.Value];
                    // A FID that resolves to nothing is reported as an exception instead of null.
                    // This keeps a dangling template reference apart from a segment that simply
                    // has no template.
                    if (this.template == null)
                    {
                        throw new TemplateNotFoundException(this.TemplateFID.Value, this.Feature);
                    }
                }
                return this.template;
            }
        }

        /// <summary>
        /// Non-throwing view of the cross-section: it yields null for a segment without a template.
        /// Template itself can still throw TemplateNotFoundException when the FID is dangling.
        /// </summary>
        public LogicalCrossSection LogicalCrossSection
        {
            get { return this.GetLogicalCrossSection(throwException: false); }
        }

        /// <summary>
        ///     Returns the logical cross-section of the segment.
        /// </summary>
        /// <returns>Returns the logical cross-section of the segment.</returns>
        public LogicalCrossSection GetLogicalCrossSection()
        {
            // Throwing variant for callers that cannot continue without a cross-section. A missing
            // template becomes NoTemplateAssociatedException, whose message is formatted with this
            // segment's FID.
            return this.GetLogicalCrossSection(throwException: true);
        }

        /// <summary>
        /// Shared body of both variants. The template is checked on every call, even when a
        /// cross-section is already cached, so the throwing variant still fails if the template
        /// lookup fails.
        /// </summary>
        private LogicalCrossSection GetLogicalCrossSection(bool throwException)
        {
            if (this.Template == null)
            {
                if (throwException)
                {
                    throw new NoTemplateAssociatedException(
                        String.Format(
                            Resources.ErrorMessage_NoTemplateAssigned,
                            this.FID));
                }
                return null;
            }
            // The cross-section is created with this segment as its owner and kept for the
            // instance's lifetime. Changing the template on the same instance does not rebuild it.
            if (this.logicalCrossSection == null)
            {
                this.logicalCrossSection = new LogicalCrossSection(this);
            }
            return this.logicalCrossSection;
        }

        #region IElectricSegment Members

        /// <summary>
        /// The explicit interface members forward to the public members, so callers working through
        /// ISegment see the LineString-typed Geometry declared further down.
        /// </summary>
        LineString ISegment.Geometry
        {
            get { return this.Geometry; }
            set { this.Geometry = value; }
        }

        /// <summary>
        /// Forwards to the public method, which resolves FIDs first and then loads the duct
        /// features.
        /// </summary>
        FeatureItemCollection<IDuct> ISegment.GetDucts(bool onlyImmediateDucts)
        {
            return this.GetDucts(onlyImmediateDucts);
        }

        /// <summary>
        ///     Returns the ducts of this segment; unless only immediate ducts are requested, the ducts in ducts are included.
        /// </summary>
        /// <exception cref="DatabaseAccessException" />
        /// <returns></returns>
        public FeatureItemCollection<IDuct> GetDucts(bool onlyImmediateDucts)
        {
            // Collecting the FIDs first lets every duct, nested or not, be loaded in a single
            // Duct.Get call instead of one lookup per duct.
            IEnumerable<long> ducts = this.GetDuctsFID(onlyImmediateDucts);
            FeatureItemCollection<IDuct> featureItemCollection = Duct.Get(this.Connection, ducts);
            return featureItemCollection;
        }

        /// <summary>
        /// Returns the FIDs of the ducts of this segment.
        /// </summary>
        /// <param name="onlyImmediateDucts">if set to <c>true</c> [only immediate ducts].</param>
        /// <returns></returns>
        /// <exception cref="DatabaseAccessException" />
        public IEnumerable<long> GetDuctsFID(bool onlyImmediateDucts)
        {
            // Direct links come from EL_SEGMENT_DUCT; only the FID_DUCT column is read for rows
            // whose FID_SEGMENT equals this segment's FID.
            var tableSegmentDucts = new DBTable(this.Connection, "EL_SEGMENT_DUCT");

            // Distinct lists a duct only once even if it appears in several link rows. ToList is
            // needed because the list grows while the loop below walks it.
            var segmentDuctFids =
                tableSegmentDucts.GetRecords("FID_SEGMENT", new[] { this.FID }, new[] { "FID_DUCT" })
                    .Select(record => record.GetInt64(0).Value)
                    .Distinct()
                    .ToList();

            // Breadth-first walk over EL_DUCT_DUCT, using the list itself as the work queue. The
            // loop re-reads Count on each pass, so appended inner ducts are expanded too. Example:
            // the segment links duct 10, and EL_DUCT_DUCT holds 10→20 and 20→30; the list grows
            // [10] → [10,20] → [10,20,30], and each duct is queried once.
            if (!onlyImmediateDucts)
            {
                var hash = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                for (int i = 0; i < segmentDuctFids.Count; i++)
                {
                    long fidCurrentDuct = segmentDuctFids[i];
                    // Put acts as the visited check: the body runs only when the FID is newly
                    // added. A duct reached twice, or a cycle between ducts, therefore triggers
                    // only one query.
                    if (hash.Put(fidCurrentDuct))
                    {
                        // A table object is created for each expanded duct, so a segment with n
                        // ducts at all levels costs n extra queries.
                        var tableDuctDucts = new DBTable(this.Connection, "EL_DUCT_DUCT");

                        var innerDuctFids =
                            tableDuctDucts.GetRecords("FID_OUTER_DUCT", new[] { fidCurrentDuct }, new[] { "FID_DUCT" })
                                .Select(record => record.GetInt64(0).Value);

                        foreach (long fidDuct in innerDuctFids)
                        {
                            // This only filters FIDs that have already been expanded. A FID
                            // appended twice before its turn is still expanded once, because the
                            // Put check above skips the second visit.
                            if (!hash.Contains(fidDuct))
                            {
                                segmentDuctFids.Add(fidDuct);
                            }
                        }
                    }
                }
            }

            // When onlyImmediateDucts is true, the result is just the de-duplicated direct links,
            // with no EL_DUCT_DUCT lookups.
            return segmentDuctFids;
        }

        /// <summary>
        /// Determine whether this segment has any ducts.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this segment has ducts; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="DatabaseAccessException" />
        public bool HasDucts()
        {
            // Counts link rows in EL_SEGMENT_DUCT without loading any duct features.
            return this.GetSegmentDuctsCount() > 0;
        }

        /// <summary>
        /// True when at least one duct linked directly to the segment is an outer duct in
        /// EL_DUCT_DUCT. Only that first nesting level is looked at.
        /// </summary>
        public bool HasDuctInDuct()
        {
            return this.GetDuctDuctsCount() > 0;
        }

        /// <summary>
        /// Counts rows, not distinct ducts. For example, a segment duct that holds two inner ducts
        /// contributes 2. Inner ducts of inner ducts are not counted, because the join stops at one
        /// EL_DUCT_DUCT level.
        /// </summary>
        public long GetDuctDuctsCount()
        {
            // The count is joined through EL_SEGMENT_DUCT to EL_DUCT_DUCT for this segment's
            // FID.
            var sqlQuery = "select count(1) from el_segment s, el_segment_duct sd, el_duct_duct dd\r\n" +
                           "where\r\n" +
                           "s.fid=sd.fid_segment\r\n" +
                           "and\r\n" +
                           "sd.fid_duct=dd.fid_outer_duct\r\n" +
                           "and\r\n" +
                           "s.fid = {0}";

            // The FID is placed into the SQL text as a number by String.Format before the command
            // is built.
            sqlQuery = String.Format(sqlQuery, this.FID);

            // The command is disposed after the single scalar is read. Convert.ToInt64 accepts
            // whatever numeric type the provider returns for count(1).
            using (Command selectCommand = new Command(sqlQuery, this.FeatureClass.Connection))
            {
                return Convert.ToInt64(selectCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// Determine whether this segment has any conductors in its ducts.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this segment has conductors in its ducts; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="DatabaseAccessException" />
        public bool HasDuctWithConductors()
        {
            // Looks only at conductors inside ducts linked directly to the segment. Conductors
            // linked straight to the segment are counted by GetSegmentConductorsCount instead, and
            // conductors in inner ducts are not counted at all.
            return this.GetDuctConductorsCount() > 0;
        }

        /// <summary>
        /// Determines whether this segment is compatible with the given template.
        /// </summary>
        /// <param name="newTemplate">The template.</param>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>
        /// 	<c>true</c> if this segment is compatible; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="DatabaseAccessException" />
        public bool IsCompatibleWithTemplate([CanBeNull] Template newTemplate, out string errorMsg)
        {
            // The whole check and the message in errorMsg come from CsTemplateHelper, given this
            // segment and the template it is to receive (which may be null).
            return CsTemplateHelper.CheckCompatibleTemplate(this, newTemplate, out errorMsg);
        }

        /// <summary>
        /// Determines whether this instance of a segment is valid.
        /// </summary>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="DatabaseAccessException" />
        public bool IsValid(bool insertCrossSection, out string errorMsg)
        {
            // The geometry checks run whatever insertCrossSection says. A missing line is the
            // first thing reported.
            if (this.Geometry == null)
            {
                errorMsg = Resources.exception_SegmentHasNoGeometry;
                return false;
            }

            // Validation uses the feature's own tolerance. On failure the message names the
            // feature class caption and the FID.
            if (!this.Geometry.ValidateGeometry(this.Tolerance))
            {
                errorMsg = string.Format(Resources.exception_InvalidFeature01Geometry, this.FeatureClass.Caption,
                    this.FID);
                return false;
            }

            // Cleared so that a successful geometry-only check leaves no text behind in errorMsg.
            errorMsg = string.Empty;

            // With insertCrossSection false, validation ends after the geometry. The template, the
            // cross-section and the link rows are examined only when a cross-section is to be
            // inserted.
            if (!insertCrossSection)
            {
                return true;
            }

            // Tested on its own so that a missing template produces its own message instead of the
            // NoTemplateAssociatedException that GetLogicalCrossSection would throw.
            if (this.Template == null)
            {
                errorMsg = string.Format(Resources.exception_Segment0NoTemplate, this.FID);
                return false;
            }

            // The template check and its message come from the cross-section's template helper; a
            // failure is returned as is.
            if (!this.GetLogicalCrossSection().Templatehelper.ValidateTemplate(out errorMsg))
            {
                return false;
            }

            // Each duct link must pass three steps in order: the link row itself is valid, the
            // duct it names exists, and that duct is valid. The first failure ends the check, with
            // its message in errorMsg.
            FeatureItemCollection<SegmentDuct> segDucts = this.GetSegmentDucts();
            foreach (SegmentDuct segDuct in segDucts)
            {
                if (!segDuct.IsValid(out errorMsg))
                {
                    return false;
                }

                IDuct tmpDuct = segDuct.GetDuct();
                if (tmpDuct == null)
                {
                    errorMsg = string.Format(Resources.errorMsg_InvalidFeature01CantFindRelatedDuct,
                        "EL_SEGMENT_DUCT",
                        segDuct.FID);
                    return false;
                }

                if (!tmpDuct.IsValid(out errorMsg))
                {
                    return false;
                }
            }

            // Conductor links get the first two steps only: link validity and existence of the
            // conductor. The conductor's own IsValid is not called here.
            FeatureItemCollection<SegmentConductor> segConds = this.GetSegmentConductors();
            foreach (SegmentConductor segCond in segConds)
            {
                if (!segCond.IsValid(out errorMsg))
                {
                    return false;
                }

                IConductor tmpCond = segCond.GetConductor();
                if (tmpCond == null)
                {
                    errorMsg = string.Format(Resources.errorMsg_InvalidFeature01CantFindRelatedConductor,
                        "EL_SEGMENT_CONDUCTOR",
                        segCond.FID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the number of all conductors of the ducts in this segment.
        /// </summary>
        /// <exception cref="DatabaseAccessException" />
        /// <returns></returns>
        public long GetDuctConductorsCount()
        {
            // Same join shape as GetDuctDuctsCount, but ending in EL_DUCT_CONDUCTOR. Join rows are
            // counted, so a duct linked twice to the segment contributes its conductors twice.
            var sqlQuery = "select count(1) from el_segment s, el_segment_duct sd, el_duct_conductor dc\r\n" +
                           "where\r\n" +
                           "s.fid=sd.fid_segment\r\n" +
                           "and\r\n" +
                           "sd.fid_duct=dc.fid_duct\r\n" +
                           "and\r\n" +
                           "s.fid = {0}";

            sqlQuery = String.Format(sqlQuery, this.FID);

            using (Command selectCommand = new Command(sqlQuery, this.FeatureClass.Connection))
            {
                return Convert.ToInt64(selectCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// Forwards to the public method.
        /// </summary>
        FeatureItemCollection<IConductor> ISegment.GetConductors(bool onlyImmediateConductors)
        {
            return this.GetConductors(onlyImmediateConductors);
        }

        /// <summary>
        /// Returns all conductors that are assigned in this segment or in its ducts.
        /// </summary>
        /// <exception cref="DatabaseAccessException" />
        /// <returns></returns>
        public FeatureItemCollection<IConductor> GetConductors(bool onlyImmediateConductors)
        {
            // Direct links are read from EL_SEGMENT_CONDUCTOR, FID_CONDUCTOR column only.
            var tableSegmentConductors = new DBTable(this.Connection, "EL_SEGMENT_CONDUCTOR");

            IEnumerable<long> conductorsCollection =
                tableSegmentConductors.GetRecords("FID_SEGMENT", new[] { this.FID }, new[] { "FID_CONDUCTOR" })
                    .Select(record => record.GetInt64(0).Value);

            // When inner conductors are wanted, ducts at every nesting level are collected first
            // through GetDuctsFID(false), and then their EL_DUCT_CONDUCTOR rows are added.
            if (!onlyImmediateConductors)
            {
                IEnumerable<long> ductsCollection = this.GetDuctsFID(false);

                var tableDuctDucts = new DBTable(this.Connection, "EL_DUCT_CONDUCTOR");

                // The whole duct FID sequence is passed as the key set, so a single GetRecords
                // call covers every duct.
                IEnumerable<long> innerConductorCollection =
                    tableDuctDucts.GetRecords("FID_DUCT", ductsCollection, new[] { "FID_CONDUCTOR" })
                        .Select(record => record.GetInt64(0).Value);

                // Concatenated without filtering, so a conductor linked both to the segment and to
                // one of its ducts appears twice at this point.
                conductorsCollection = conductorsCollection.Concat(innerConductorCollection);
            }
            // Distinct merges those repeats before loading. Example: direct links {5}, conductors
            // in ducts {5, 7}; Conductor.Get receives 5 and 7.
            var featureItemCollection = Conductor.Get(this.Connection, conductorsCollection.Distinct());
            return featureItemCollection;
        }

        /// <summary>
        /// Determine whether this segment has conductors assigned to it self.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this segment has conductors; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="DatabaseAccessException" />
        public bool HasConductors()
        {
            // Counts only conductors linked directly to the segment; conductors inside ducts are
            // not included.
            return this.GetSegmentConductorsCount() > 0;
        }

        public LineStringFeatureItemCollection<ISegment> GetConnectedSegments(
            ICollection<ISegment> excludedSegments)
        {
            // A null exclusion list is treated as empty.
            if (excludedSegments == null)
            {
                excludedSegments = new List<ISegment>();
            }

            var getSegments = new List<ISegment>();
            // Results of the parameterless overload are taken as they are. The exclusion list and
            // the self check below apply only to segments found through connected nodes, and no
            // de-duplication is done between the two sources or across nodes.
            getSegments.AddRange(this.GetConnectedSegments());

            foreach (StructuralNode currentNode in this.GetConnectedNodes())
            {
                // Each structural node at the segment's ends contributes every segment it touches.
                LineStringFeatureItemCollection<ISegment> connectedSegments = currentNode.GetConnectedSegments();

                foreach (ISegment currentSegment in connectedSegments)
                {
                    // This segment itself and any excluded segment are skipped. The comparison
                    // relies on Equals and Contains of the ISegment items.
                    if (!currentSegment.Equals(this) && !excludedSegments.Contains(currentSegment))
                    {
                        getSegments.Add(currentSegment);
                    }
                }
            }
            // The result is wrapped in a line-string collection on this segment's connection.
            return new LineStringFeatureItemCollection<ISegment>(this.Connection, getSegments);
        }

        #endregion

        #region "Common methods. Inherited from the lega API."

        /// <summary>
        ///     Returns the orientation of the tangent of the segment at the specified point.
        /// </summary>
        /// <returns>
        /// An azimuth of the tangent between 0 and 2*pi including endpoints 0 and 2*pi.
        /// </returns>
        public MathOrientation GetOrientationAtPoint(Point point)
        {
            // Fallback azimuth used both when the segment has no geometry and when no tangent can
            // be determined at the point.
            const double rightOrientation = 0;

            LineString geometry = this.Geometry;
            double orientation;

            if (geometry == null)
            {
                // Procedure may not be called if the segment features has no geometry.
                orientation = rightOrientation;
            }
            else
            {
                // The point is first projected onto the line so the tangent is taken at a point
                // that lies on it. GetClosestPoint throws InvalidFeatureGeometryException for an
                // invalid line.
                point = this.GetClosestPoint(point);
                // A failed tangent lookup does not throw; it falls back to azimuth 0.
                if (!geometry.GetOrientationOfTangent(point, this.Tolerance, out orientation))
                {
                    orientation = rightOrientation;
                }
            }

            // Convert the azimuth to a mathematical orientation.
            double mathOrientation = Conversion.FromAzimuth(orientation, MeasuringUnit.RadianClockwise, 0);

            // The fallback value also passes through the azimuth-to-math conversion above, so a
            // segment without geometry yields the converted orientation of azimuth 0, not a raw
            // zero.
            return new MathOrientation(mathOrientation);
        }

        public bool IsPointOnSegment(Point pt, out Point closestPtOnSegment)
        {
            // The segment's SDO-style tolerance is converted to a plane-geometry tolerance. End
            // points count as lying on the segment.
            var tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(this.Tolerance);
            if (this.IsPointOnLine(pt, tolerance, this.FeatureClass.Dimensions, includeEndPoints: true))
            {
                // A point already on the line is returned as passed in, not replaced by its
                // projection.
                closestPtOnSegment = pt;
                return true;
            }

            // Off the line, the out value is the projection and the method returns false. It
            // throws if the geometry is invalid.
            closestPtOnSegment = this.GetClosestPoint(pt);
            return false;
        }

        /// <summary>
        /// Calculates the closest point.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <exception cref="DatabaseAccessException"/>
        /// <exception cref="LogicalTopologyException"/>
        /// <exception cref="InvalidFeatureGeometryException"/>
        /// <returns></returns>
        public Point GetClosestPoint(Point pt)
        {
            // A null geometry is not checked before ValidateGeometry is called, so callers need a
            // segment with a line.
            LineString geometry = this.Geometry;
            // Invalid geometry raises an exception instead of returning a point on a broken line.
            if (!geometry.ValidateGeometry(this.Tolerance))
            {
                throw new InvalidFeatureGeometryException(this.Feature);
            }

            // For 2D feature classes the projection happens in the plane and the result has no Z.
            // Otherwise the 3D projection below keeps Z.
            if (this.FeatureClass.Dimensions == 2)
            {
                Point2D retPt = geometry.ToLine2D().CalculateClosestPoint(pt.ToPoint2D());
                return new Point(retPt.X, retPt.Y);
            }
            var line3D = geometry.ToLine3D();
            // ToLine3D can yield null; that case is reported as invalid geometry, like a failed
            // validation.
            if (line3D == null)
            {
                throw new InvalidFeatureGeometryException(this.Feature);
            }
            Point3D point3D = line3D.CalculateClosestPoint(pt.ToPoint3D());
            return new Point(point3D.X, point3D.Y, point3D.Z);
        }

        #endregion

        /// <summary>
        ///     Creates a duct and adds it to this segment.
        /// </summary>
        /// <param name="duct">The duct to add. Must be a created duct.</param>
        /// <param name="positionNumber">The position number; if -1 next unused is taken.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="SegmentNoTemplateException" />
        /// <exception cref="NoUnassignedSnappointsAvailableException" />
        /// <exception cref="FeatureClassNotFoundException" />
        /// <exception cref="LogicalCrossSectionException" />
        public void AddDuct([NotNull] IDuct duct, long positionNumber)
        {
            // The null check comes before any database write, so a null duct leaves nothing
            // changed.
            if (duct == null)
            {
                throw new ArgumentNullException("duct");
            }
            // A template is required because the position number is chosen from the cross-section,
            // which exists only with a template.
            if (this.Template == null)
            {
                throw new SegmentNoTemplateException(this);
            }
            // The segment's line is appended to the duct's geometry and the duct is saved before
            // the position check. If no free position is found afterwards, the duct update has
            // still been written.
            LineString tmp = this.Geometry;
            if (tmp != null)
            {
                duct.AppendLineString(tmp);
                duct.Update();
            }
            // Both -1 and a number that the cross-section does not report as assigned fall back to
            // the first entry of the unassigned list. Example: positionNumber 4, 4 not assigned,
            // unassigned list [2, 3] → position 2.
            if (positionNumber == -1 || !this.GetLogicalCrossSection().IsAssignedPositionNumber(positionNumber))
            {
                long[] unassignedPositionNumbers = this.GetLogicalCrossSection().GetUnassignedPositionNumbers(true);

                // An empty list means every position in the template is taken, which is reported
                // with the class caption and FID.
                if (unassignedPositionNumbers.Length == 0)
                {
                    throw new NoUnassignedSnappointsAvailableException(this.FeatureClass.Caption, this.FID);
                }

                positionNumber = unassignedPositionNumbers[0];
            }

            // The EL_SEGMENT_DUCT link row is inserted first; only then is the cross-section told
            // about it, so it receives a link that already has its FID.
            SegmentDuct segmentDuct = SegmentDuct.CreateNew(this.Connection);
            segmentDuct.PositionNumber = positionNumber;
            segmentDuct.SegmentFID = this.FID;
            segmentDuct.DuctFID = duct.FID;
            segmentDuct.Insert();

            this.GetLogicalCrossSection().AddDuct(segmentDuct);
        }

        /// <summary>
        ///     Creates a conductor and adds it to this segment.
        /// </summary>
        /// <param name="conductor">The conductor to add. Must be a created feature.</param>
        /// <param name="positionNumber">The position number; if -1 next unused is taken.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="FeatureClassNotFoundException" />
        /// <exception cref="LogicalCrossSectionException" />
        /// <exception cref="SegmentNoTemplateException" />
        /// <exception cref="NoUnassignedSnappointsAvailableException" />
        public void AddConductor(IConductor conductor, long positionNumber)
        {
            // Same sequence as AddDuct, but writing an EL_SEGMENT_CONDUCTOR link. The template
            // check is the first guard.
            if (this.Template == null)
            {
                throw new SegmentNoTemplateException(this);
            }

            // As in AddDuct, the conductor's geometry is extended with the segment line and saved
            // before a position is chosen.
            LineString tmp = this.Geometry;
            if (tmp != null)
            {
                conductor.AppendLineString(tmp);
                conductor.Update();
            }
            // Same position rule as AddDuct: -1 or a number not reported as assigned takes the
            // first unassigned one.
            if (positionNumber == -1 || !this.GetLogicalCrossSection().IsAssignedPositionNumber(positionNumber))
            {
                long[] unassignedPositionNumbers = this.GetLogicalCrossSection().GetUnassignedPositionNumbers(true);

                if (unassignedPositionNumbers.Length == 0)
                {
                    throw new NoUnassignedSnappointsAvailableException(this.FeatureClass.Caption, this.FID);
                }

                positionNumber = unassignedPositionNumbers[0];
            }

            // The link row is inserted, then registered with the cross-section.
            SegmentConductor segmentConductor = SegmentConductor.CreateNew(this.Connection);
            segmentConductor.PositionNumber = positionNumber;
            segmentConductor.SegmentFID = this.FID;
            segmentConductor.ConductorFID = conductor.FID;
            segmentConductor.Insert();

            this.GetLogicalCrossSection().AddConductor(segmentConductor);
        }

        /// <summary>
        /// Returns every link row joining this segment to the given duct, so a duct linked more
        /// than once yields several items and an unlinked duct yields an empty collection.
        /// </summary>
        internal FeatureItemCollection<SegmentDuct> GetSegmentDucts(long fidDuct)
        {
            FeatureClass segmentDuctFeatureClass = this.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            // The filter is built with both FIDs formatted as plain numbers.
            string filter = string.Format("{0}={1} AND {2}={3}",
                "FID_SEGMENT", this.FID,
                "FID_DUCT", fidDuct);

            var fidCollection = segmentDuctFeatureClass.GetFeatureIDs(filter);
            // The matching FIDs are loaded in one call through the generic loader, keyed on the
            // FID column.
            var featureItemCollection = Get<SegmentDuct, FeatureItemCollection<SegmentDuct>>(
                this.Connection, "EL_SEGMENT_DUCT",
                "FID",
                fidCollection);
            return featureItemCollection;
        }

        /// <summary>
        /// Collects EL_DUCT_DUCT rows in which the given duct is the inner duct and whose outer
        /// duct is linked directly to this segment.
        /// </summary>
        internal FeatureItemCollection<DuctDuct> GetDuctDucts(long fidDuct)
        {
            var retVal = new FeatureItemCollection<DuctDuct>(this.Connection);

            FeatureClass inDuctFeatureClass = this.Connection.FeatureClasses.Get("EL_DUCT_DUCT");

            string queryFilter = string.Format("{0}={1}", "FID_DUCT", fidDuct);
            // All rows naming the duct as inner duct are fetched first and filtered one by one
            // below.
            FeatureList inDuctFeatureList = inDuctFeatureClass.GetFeatures(queryFilter);

            FeatureClass ductFeatureClass = this.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");

            foreach (Feature inDuctFeature in inDuctFeatureList)
            {
                // Rows without an outer duct are skipped.
                if (!inDuctFeature.Attributes.Get("FID_OUTER_DUCT").IsDBNull)
                {
                    var idOuterDuct = inDuctFeature.Attributes.Get("FID_OUTER_DUCT").ValueLong;
                    queryFilter = String.Format("{0}={1} AND {2}={3}",
                        "FID_SEGMENT",
                        this.FID,
                        "FID_DUCT",
                        idOuterDuct);
                    // One query per candidate row checks whether the outer duct has a link to this
                    // segment.
                    if (ductFeatureClass.GetFeatureIDs(queryFilter).Length > 0)
                    {
                        // Matching rows are loaded again as DuctDuct items by FID.
                        retVal.Add(DuctDuct.Get(this.Connection, inDuctFeature.FID));
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Splits the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="structuralNode">The structural node.</param>
        /// <param name="segment1">The segment1.</param>
        /// <param name="segment2">The segment2.</param>
        /// <returns>true, if split was successful</returns>
        /// <exception cref="Autodesk.Map.IM.LogicalTopology.API.Exceptions.NoInteractionException"></exception>
        /// <exception cref="Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException"></exception>
        /// <exception cref="Autodesk.Map.IM.Modules.Common.API.FeatureItemHasNoGeometryException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public bool Split(TBConnection connection, IStructuralNode structuralNode,
                          out ISegment segment1, out ISegment segment2)
        {
            // The public variant always performs a hard split.
            return this.Split(connection, structuralNode, out segment1, out segment2, hardSplit: true);
        }

        /// <summary>
        /// Splits the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="structuralNode">The structural node.</param>
        /// <param name="segment1">The segment1.</param>
        /// <param name="segment2">The segment2.</param>
        /// <returns>true, if split was successful</returns>
        /// <exception cref="NoInteractionException"></exception>
        /// <exception cref="InvalidGeometryException"></exception>
        /// <exception cref="FeatureItemHasNoGeometryException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        internal bool Split([NotNull] TBConnection connection, [NotNull] IStructuralNode structuralNode,
                            out ISegment segment1, out ISegment segment2, bool hardSplit)
        {
            // Arguments are checked before any geometry is touched.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (structuralNode == null)
            {
                throw new ArgumentNullException("structuralNode");
            }

            // A null utilityFeature means the segment is a plain geometry feature, and that
            // decides which split path runs below.
            Point pointGeom = structuralNode.Geometry;
            var utilityFeature = this.UtilityFeature as UtilityLine;

            if (pointGeom == null)
            {
                throw new FeatureItemHasNoGeometryException(structuralNode);
            }

            // Both paths need geometry on the segment itself.
            if (!this.HasGeometry)
            {
                throw new FeatureItemHasNoGeometryException(this);
            }
            // On the utility path, the utility line's own geometry must exist and pass validation.
            // On the plain path, the feature's geometry is validated.
            if (utilityFeature != null)
            {
                if (utilityFeature.Line == null)
                {
                    throw new FeatureItemHasNoGeometryException(this);
                }
                if (!utilityFeature.Line.ValidateGeometry(this.Tolerance))
                {
                    throw new Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException(string.Format(
                        Resources.ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear
                        , this.FID));
                }
            }
            else if (!this.Geometry.ValidateGeometry(this.Tolerance))
            {
                throw new Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException(string.Format(
                    Resources.ExceptionText_Segment0HasAnInvalidGeometryDuplicateVertexesOrLinear
                    , this.FID));
            }

            // The node must lie strictly inside the line: end points are excluded. Placing a node
            // on the first or last vertex therefore throws NoInteractionException instead of
            // splitting.
            if (!ElectricHelper.IsPointOnLine(pointGeom, this.Geometry, this.Tolerance, includeEndPoints: false))
            {
                throw new NoInteractionException(
                    string.Format(Resources.ExceptionText_StructureNode0DoesNotLieOnTheSegment1,
                        structuralNode.FID, this.FID));
            }

            // Segment deletion handling is suspended for the duration of the split and resumed in
            // finally with the value SuspendDeleteSegment returned, even when the split throws.
            CommonFeatureRules featureRules = null;
            bool redrawOn = false;
            try
            {
                featureRules = CommonFeatureRules.GetFeatureRules(connection);
                if (featureRules != null)
                {
                    redrawOn = featureRules.SuspendDeleteSegment();
                }

                if (utilityFeature != null)
                {
                    UtilityLine utilityLine1, utilityLine2;
                    // The utility split receives the document belonging to the connection and the
                    // hardSplit flag. The resulting lines are wrapped through Get, which can
                    // return null if validation rejects them.
                    if (utilityFeature.Split(
                        Autodesk.Map.IM.Forms.Extensions.GetDocument(connection), structuralNode.Geometry, out utilityLine1, out utilityLine2, hardSplit))
                    {
                        segment1 = Get(utilityLine1);
                        segment2 = Get(utilityLine2);
                        return true;
                    }
                }
                else
                {
                    Feature feature1;
                    Feature feature2;
                    // Plain features are split by their feature class at the node's geometry.
                    if (this.FeatureClass.SplitFeature(this.Feature, structuralNode.Geometry, out feature1, out feature2))
                    {
                        segment1 = Get(feature1);
                        segment2 = Get(feature2);
                        return true;
                    }
                }
            }
            finally
            {
                if (featureRules != null)
                {
                    featureRules.ResumeDeleteSegment(redrawOn);
                }
            }

            // Reached only when the split method itself reported failure; both outputs are null
            // and the method returns false.
            segment1 = null;
            segment2 = null;
            return false;
        }

        /// <summary>
        /// Joins this instance with the specified other segments.
        /// Joins the specified electric segment with this instance.
        /// </summary>
        /// <param name="otherSegments">Other segments. Can onyl be a created instance.</param>
        /// <returns>The new created ISegment that is joined by this and the other segments.</returns>
        /// <param name="newSegment">The new segment.</param>
        /// <exception cref="PlaneGeometry.LinesNotConsecutiveException"/>
        /// <exception cref="Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException"/>
        /// <exception cref="PlaneGeometry.NoInteractionException"/>
        /// <exception cref="Autodesk.Map.IM.LogicalTopology.API.Exceptions.DuctDoesNotFitIntoNewLinearException"/>
        /// <exception cref="Autodesk.Map.IM.LogicalTopology.API.Exceptions.ConductorDoesNotFitIntoNewLinearException"/>
        /// <exception cref="Autodesk.Map.IM.LogicalTopology.API.Exceptions.SegmentNoTemplateException"/>
        public bool Join([NotNull] IEnumerable<ISegment> otherSegments, out ISegment newSegment)
        {
            // A null list is rejected. An empty list still joins, with this segment alone.
            if (otherSegments == null)
            {
                throw new ArgumentNullException("otherSegments");
            }

            // All segments, including this one, go into one line-string collection; this segment
            // is added only if the caller did not pass it.
            var lineStringFeatureItemCollection = new LineStringFeatureItemCollection<ISegment>(this.Connection);

            foreach (var sgmt in otherSegments)
            {
                lineStringFeatureItemCollection.Add(sgmt);
            }

            if (!lineStringFeatureItemCollection.Contains(this))
            {
                lineStringFeatureItemCollection.Add(this);
            }

            // The collection is sorted before the continuity check, and the join is refused before
            // anything is changed when the sorted lines do not form one continuous line.
            lineStringFeatureItemCollection.Sort();

            if (!lineStringFeatureItemCollection.Consecutive)
            {
                // Cannot join geometries because the passed segments are not forming
                // one consecutive line.
                throw new LinesNotConsecutiveException();
            }

            // Cross-section links of the other segments are aligned to this segment before the
            // geometry is merged.
            this.PrepareJoin(lineStringFeatureItemCollection);

            var helper = ElectricHelper.GetInstance(this.Connection);
            // KeepVertexOnLine decides the argument to ToLineString, which receives its negation:
            // keeping vertices passes false.
            bool useAllUsefulPoints = helper.GeneralAdminSettings.KeepVertexOnLine;

            LineString lineString = lineStringFeatureItemCollection.ToLineString(!useAllUsefulPoints);
            List<Feature> segmentFeatures = lineStringFeatureItemCollection.GetFeatures();

            // Plain-feature path: a new feature is created from this feature, given the merged
            // line, and the segment features are joined into it by the feature class.
            if (this.UtilityFeature == null)
            {
                var featureClass = this.FeatureClass;

                var target = featureClass.CreateFeature(this.Feature);
                target.Geometry = lineString;

                this.JoinAttributes(ref target, segmentFeatures);

                // A false result is not an exception here: newSegment is null and false is
                // returned.
                bool joinFeatures = featureClass.JoinFeatures(segmentFeatures, ref target, false, true);
                if (joinFeatures)
                {
                    newSegment = Get(target);
                }
                else
                {
                    newSegment = null;
                }
                return joinFeatures;
            }
            else
            {
                // Utility path: every element of otherSegments is cast to Segment and its utility
                // feature to UtilityLine, with this segment skipped by FID. Any other element type
                // makes the cast throw.
                List<UtilityLine> utilityLines = new List<UtilityLine>();

                foreach (Segment currentOtherSegment in otherSegments)
                {
                    if (currentOtherSegment.FID != this.FID)
                    {
                        utilityLines.Add((UtilityLine)currentOtherSegment.UtilityFeature);
                    }
                }

                var targetUtilityLine = (UtilityLine)this.UtilityFeature;

                UtilityLine newUtilityLine;
                string exceptionMessage;
                // A failed utility join is thrown with the message it reported, so this path never
                // returns false.
                if (!targetUtilityLine.Join(out newUtilityLine, out exceptionMessage, utilityLines.ToArray()))
                {
                    throw new InvalidOperationElectricException(exceptionMessage);
                }
                
                newSegment = Get(newUtilityLine);
                return true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification =
                "The FTheFID of the feature actually is set to a proper value in the insert statement on client side.")]
        private Feature JoinAttributes(ref Feature target, IList<Feature> otherSegmentFeatures)
        {
            return target;
        }

        private void PrepareJoin([NotNull] FeatureItemCollection<ISegment> otherSegments)
        {
            // Guard repeated from Join.
            if (otherSegments == null)
            {
                throw new ArgumentNullException("otherSegments");
            }

            // With fewer than two segments there is nothing to align.
            if (otherSegments.Count < 2)
            {
                return;
            }

            // This segment's direct ducts and conductors serve as the reference layout every other
            // segment must match.
            FeatureItemCollection<IDuct> thisDucts = this.GetDucts(onlyImmediateDucts: true);
            FeatureItemCollection<IConductor> thisConductors = this.GetConductors(onlyImmediateConductors: true);

            // Capacities assume at most one changed link per duct or conductor in each segment.
            var ductFeatureList = new List<Feature>(thisDucts.Count * otherSegments.Count);
            var conductorFeatureList = new List<Feature>(thisConductors.Count * otherSegments.Count);
            // Segments whose cross-section is deleted at the end because their layout or direction
            // differs from this one.
            var otherSegmentsToBePurged = new List<ISegment>(otherSegments.Count);

            foreach (ISegment currentOther in otherSegments)
            {
                if (currentOther.FID != this.FID)
                {
                    // A differing template FID ends preparation at once. Position changes staged
                    // on earlier segments stay unwritten and no cross-section is purged.
                    if (currentOther.TemplateFID != this.TemplateFID)
                    {
                        return;
                    }

                    // Another segment without a template is skipped rather than compared.
                    if (currentOther.Template == null)
                    {
                        continue;
                    }

                    // Counts come straight from the link tables. A different number of ducts or
                    // conductors than this segment has ends preparation without writing anything.
                    long otherDuctCount = ((Segment)currentOther).GetSegmentDuctsCount();
                    long otherConductorCount = ((Segment)currentOther).GetSegmentConductorsCount();

                    if (otherDuctCount != thisDucts.Count || otherConductorCount != thisConductors.Count)
                    {
                        return;
                    }
                    else
                    {
                        foreach (IDuct currentThisDuct in thisDucts)
                        {
                            // Each of this segment's ducts must also be present in the other
                            // segment's cross-section; a missing one ends preparation.
                            SegmentDuct currentOtherSegmDuct =
                                currentOther.GetLogicalCrossSection().GetSegmentDuct(currentThisDuct);
                            if (currentOtherSegmDuct == null)
                            {
                                return;
                            }

                            SegmentDuct currentThisSegmDuct = this.GetLogicalCrossSection().GetSegmentDuct(currentThisDuct);

                            // Position numbers are copied from this segment. Example: a duct at
                            // position 3 here and 5 in the other segment gets its link set to 3,
                            // staged for writing, and that segment is marked for purging.
                            if (currentOtherSegmDuct.PositionNumber != currentThisSegmDuct.PositionNumber)
                            {
                                currentOtherSegmDuct.PositionNumber = currentThisSegmDuct.PositionNumber;
                                ductFeatureList.Add(currentOtherSegmDuct.Feature);

                                if (!otherSegmentsToBePurged.Contains(currentOther))
                                {
                                    otherSegmentsToBePurged.Add(currentOther);
                                }
                            }
                        }

                        foreach (IConductor currentThisConductor in thisConductors)
                        {
                            // Same matching for conductors: each must be present in the other
                            // segment, and differing positions are overwritten and staged.
                            SegmentConductor currentOtherSegmCond =
                                currentOther.GetLogicalCrossSection().GetSegmentConductor(currentThisConductor);
                            if (currentOtherSegmCond == null)
                            {
                                return;
                            }

                            SegmentConductor currentThisSegmCond =
                                this.GetLogicalCrossSection().GetSegmentConductor(currentThisConductor);
                            if (currentOtherSegmCond.PositionNumber != currentThisSegmCond.PositionNumber)
                            {
                                currentOtherSegmCond.PositionNumber = currentThisSegmCond.PositionNumber;
                                conductorFeatureList.Add(currentOtherSegmCond.Feature);

                                if (!otherSegmentsToBePurged.Contains(currentOther))
                                {
                                    otherSegmentsToBePurged.Add(currentOther);
                                }
                            }
                        }

                        // A differing UseReverse flag alone marks the segment for purging, even
                        // when every position already matched.
                        if (((ILineStringFeatureItem)currentOther).UseReverse != this.UseReverse)
                        {
                            if (!otherSegmentsToBePurged.Contains(currentOther))
                            {
                                otherSegmentsToBePurged.Add(currentOther);
                            }
                        }
                    }
                }
            }

            // Staged link rows are written in one batch per list, using the feature class of the
            // first element.
            if (conductorFeatureList.Count > 0)
            {
                conductorFeatureList[0].FeatureClass.UpdateFeatures(conductorFeatureList, false);
            }
            if (ductFeatureList.Count > 0)
            {
                ductFeatureList[0].FeatureClass.UpdateFeatures(ductFeatureList, false);
            }
            // Cross-sections are deleted only after the link rows have been written.
            foreach (ISegment currentSeg in otherSegmentsToBePurged)
            {
                currentSeg.GetLogicalCrossSection().DeleteAll();
            }
        }

        #region "Properties"

        /// <summary>
        ///     Returns the start <see cref="Point" />.
        /// </summary>
        /// <exception cref="DatabaseAccessException" />
        public Point Start
        {
            get
            {
                // Requires a line: on a segment without geometry, the property access fails.
                LineString geometry = this.Geometry;
                return geometry.StartPoint;
            }
        }

        /// <summary>
        ///     Returns the end <see cref="Point" />.
        /// </summary>
        /// <exception cref="DatabaseAccessException" />
        public Point End
        {
            get
            {
                // Same requirement as Start.
                LineString geometry = this.Geometry;
                return geometry.EndPoint;
            }
        }

        /// <summary>
        /// Plain in-memory flag, not stored in any column. PrepareJoin compares it between
        /// segments.
        /// </summary>
        public bool UseReverse { get; set; }

        /// <summary>
        /// Hides the base member and casts its geometry to LineString; a base geometry of another
        /// type makes the getter throw InvalidCastException.
        /// </summary>
        new public LineString Geometry
        {
            get { return (LineString)base.Geometry; }
            set { base.Geometry = value; }
        }

        #endregion

        #region Overrides of FeatureItem

        public double? Length
        {
            get
            {
                // The length lives in the LENGTH column of the geometry feature, not the attribute
                // feature. It reads as null when there is no geometry feature or the column is
                // DBNull.
                if (this.GeomFeature == null)
                {
                    return null;
                }
                if (this.GeomFeature.Attributes.Get("LENGTH").IsDBNull)
                {
                    return null;
                }
                return this.GeomFeature.Attributes.Get("LENGTH").ValueDouble;
            }

            set
            {
                // Without a geometry feature the value is dropped silently. A null value is
                // written as null.
                if (this.GeomFeature == null)
                {
                    return;
                }
                this.GeomFeature.Attributes.Get("LENGTH").Value = value;
            }
        }

        #endregion

        #region Overrides of MixedTopologyFeatureItem

        public bool IsPointOnLine(IPointFeatureItem pointFeatureItem, bool includeEndPoints)
        {
            // The smaller tolerance and the lower dimension of the two items are used. Example:
            // segment 3D with tolerance 0.005, point 2D with tolerance 0.001 → the test runs in 2D
            // with 0.001.
            double tol = Math.Min(this.Tolerance, pointFeatureItem.Tolerance);
            int dim = Math.Min(this.Dimensions, pointFeatureItem.Dimensions);
            var tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(tol);

            return LineStringFeatureItem.IsPointOnLine(pointFeatureItem.Geometry, this.Geometry, tolerance, dim, includeEndPoints);
        }

        public bool IsPointOnLine(Point point, Tolerance tolerance, double dimensions, bool includeEndPoints)
        {
            // The caller chooses tolerance and dimensions; only the segment's line is taken from
            // this instance.
            return LineStringFeatureItem.IsPointOnLine(point, this.Geometry, tolerance, dimensions, includeEndPoints);
        }

        #endregion

        #region Validation methods

        /// <summary>
        /// Called through reflection by the validation system.
        /// </summary>
        [UsedImplicitly]
        private static bool? ValidateAttributeFeatureClass([NotNull] FeatureClass attributeFeatureClass)
        {
            // Only EL_SEGMENT passes, ignoring case; an EL_STR_LINE attribute class is rejected.
            // This is the only validation hook that can return false.
            return string.Equals(
                Segment.FEATURE_CLASS_NAME,
                attributeFeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Called through reflection by the validation system.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Needed for validation framework.")]
        private static bool? ValidateGeometryFeatureClass([NotNull] FeatureClass geometryFeatureClass)
        {
            // Null means "no objection": every caller in the Get factories rejects a feature only
            // on an explicit false.
            return null;
        }

        /// <summary>
        /// Called through reflection by the validation system.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Needed for validation framework.")]
        private static bool? ValidateAttributeFeature([NotNull] Feature attributeFeature)
        {
            // Always null, so this check never rejects a feature.
            return null;
        }

        /// <summary>
        /// Called through reflection by the validation system.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Needed for validation framework.")]
        private static bool? ValidateGeometryFeature([NotNull] Feature geometryFeature)
        {
            // Always null as well; the geometry feature check never rejects either.
            return null;
        }

        #endregion

        /// <exception cref="FeatureClassNotFoundException">A feature class has not been found.</exception>
        [NotNull]
        public static IList<FeatureClass> GetMapSelectableFeatureClasses([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The segment class is fetched with Get, which can throw when it is missing. The
            // cross-section classes use the indexer, and the removal loop below shows entries
            // there may be null.
            FeatureClass segmentFeatureClass = connection.FeatureClasses.Get(Segment.FEATURE_CLASS_NAME);
            var retVal = new List<FeatureClass>
                             {
                                 segmentFeatureClass,
                                 segmentFeatureClass.LabelFeatureClass,
                                 connection.FeatureClasses["EL_CS_ORIGIN"],
                                 connection.FeatureClasses["EL_CS_DECORATION"],
                                 connection.FeatureClasses["EL_CS_DECORATION_L"],
                                 connection.FeatureClasses["EL_CS_ORIGIN_TBL"],
                             };
            // Remove drops one null per call and returns false when none is left, which ends the
            // loop; the list keeps only existing classes.
            while (retVal.Remove(null))
            {
            }
            return retVal;
        }

        /// <summary>
        /// Returns a list of segments that are available as structural lines in the structural tab in edit mode.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <returns></returns>
        [NotNull]
        public static IList<ISegment> GetSegmentsFromSelectableFeatureClasses([NotNull] IList<Feature> features)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            // An empty input returns an empty array before features[0] is read.
            if (features.Count == 0)
            {
                return new ISegment[0];
            }
            // The fetcher is taken from the first feature's connection, so all features are
            // treated as belonging to that connection.
            IFeatureItemFetcher fetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(features[0].FeatureClass.Connection,
                                                                         "ElectricFeatureFetcher", true);
            if (fetcher == null)
            {
                throw new InvalidOperationException("Feature fetcher is not registered");
            }
            var queue = new Queue<IFeatureItem>(features.Count);
            // Holds segment FIDs, their geometry FIDs, and the cross-section and subitem FIDs
            // already handled. It prevents duplicate results and repeated queueing.
            var fidHash = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

            var retVal = new List<ISegment>(features.Count);
            var labelFeatures = new List<Feature>();

            foreach (Feature currentFeature in features)
            {
                IFeatureItem featureItem = currentFeature.GetFeatureItem(fetcher);

                // Selected segments are taken directly. Their geometry FID is recorded too, so a
                // label pointing at the geometry row is not resolved again.
                if (featureItem is ISegment)
                {
                    var segment = (ISegment)featureItem;
                    retVal.Add(segment);
                    fidHash.Put(segment.FID);
                    if (segment.FIDGeom.HasValue)
                    {
                        fidHash.Put(segment.FIDGeom.Value);
                    }
                }
                else if (featureItem == null && currentFeature.FeatureClass.Type == FeatureClassType.Label)
                {
                    labelFeatures.Add(currentFeature);
                }
                else if (featureItem != null)
                {
                    // Other items are queued. In the loop only cross-sections and their subitems
                    // lead anywhere; other item types are dropped.
                    queue.Enqueue(featureItem);
                }
            }

            // The chain is walked upward: subitem → cross-section → segment. Example: a selected
            // cross-section duct puts its FID, queues its cross-section; that cross-section puts
            // its FID and queues its segment, which is then added.
            while (queue.Count > 0)
            {
                IFeatureItem currentItem = queue.Dequeue();
                // Null results of GetSegment or GetCrossSection are skipped, as are items already
                // handled.
                if (currentItem != null && !fidHash.Contains(currentItem.FID))
                {
                    if (currentItem is ISegment)
                    {
                        var segment = (ISegment)currentItem;
                        retVal.Add(segment);
                        fidHash.Put(segment.FID);
                        if (segment.FIDGeom.HasValue)
                        {
                            fidHash.Put(segment.FIDGeom.Value);
                        }
                    }
                    else if (currentItem is CrossSection)
                    {
                        var crossSection = (CrossSection)currentItem;
                        fidHash.Put(crossSection.FID);

                        if (crossSection.SegmentFID.HasValue)
                        {
                            if (!fidHash.Contains(crossSection.SegmentFID.Value))
                            {
                                queue.Enqueue(crossSection.GetSegment());
                            }
                        }
                    }
                    else if (currentItem is ICrossSectionSubitem)
                    {
                        var crossSectionSubitem = (ICrossSectionSubitem)currentItem;
                        fidHash.Put(crossSectionSubitem.FID);

                        if (crossSectionSubitem.CrossSectionFID.HasValue)
                        {
                            if (!fidHash.Contains(crossSectionSubitem.CrossSectionFID.Value))
                            {
                                queue.Enqueue(crossSectionSubitem.GetCrossSection());
                            }
                        }
                    }
                }
            }

            // Label parents are grouped by parent feature class in a multimap with hash-set
            // values, so each parent FID is fetched once per class.
            var parentFeaturesToFetch =
                new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);

            foreach (Feature currentFeature in labelFeatures)
            {
                LabelFeatureItem labelFeature = LabelFeatureItem.Get(currentFeature);
                if (labelFeature != null)
                {
                    if (labelFeature.ParentFID.HasValue)
                    {
                        // Labels whose parent is already among the results are not fetched again.
                        if (fidHash.Contains(labelFeature.ParentFID.Value) == false)
                        {
                            parentFeaturesToFetch.PutValue(currentFeature.FeatureClass.ParentFeatureClass,
                                                           labelFeature.ParentFID.Value);
                        }
                    }
                }
            }
            // Parents are loaded with one call per class and resolved by recursion; the segments
            // found are appended along with their FIDs.
            foreach (var pair in parentFeaturesToFetch)
            {
                FeatureList fList = pair.Key.GetFeatures(false, pair.Value);
                foreach (ISegment segment in GetSegmentsFromSelectableFeatureClasses(fList))
                {
                    retVal.Add(segment);
                    fidHash.Put(segment.FID);
                    if (segment.FIDGeom.HasValue)
                    {
                        fidHash.Put(segment.FIDGeom.Value);
                    }
                }
            }

            return retVal;
        }

        [NotNull]
        public static IList<FeatureClass> GetMapSelectableChildFeatureClasses([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // All five classes are fetched with Get. Only their label classes can be null, and
            // those are removed below.
            FeatureClass ductFeatureClass = connection.FeatureClasses.Get("EL_DUCT");
            FeatureClass conductorFeatureClass = connection.FeatureClasses.Get("EL_CONDUCTOR");
            FeatureClass csConductorFeatureClass = connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            FeatureClass csDuctFeatureClass = connection.FeatureClasses.Get("EL_CS_DUCT");
            FeatureClass snapPointFeatureClass = connection.FeatureClasses.Get("EL_SNAPPOINT");
            var retVal = new List<FeatureClass>
                             {
                                 ductFeatureClass,
                                 ductFeatureClass.LabelFeatureClass,
                                 conductorFeatureClass,
                                 conductorFeatureClass.LabelFeatureClass,
                                 csConductorFeatureClass,
                                 csConductorFeatureClass.LabelFeatureClass,
                                 csDuctFeatureClass,
                                 csDuctFeatureClass.LabelFeatureClass,
                                 snapPointFeatureClass,
                                 snapPointFeatureClass.LabelFeatureClass,
                             };
            // Same null-removal loop as in GetMapSelectableFeatureClasses.
            while (retVal.Remove(null))
            {
            }
            return retVal;
        }

        public static IList<ISegment> GetSegmentsMapSelectableChildFeatureClasses([NotNull] IList<Feature> features)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            // Empty input returns before features[0] is read.
            if (features.Count == 0)
            {
                return new ISegment[0];
            }
            var segmentList = new List<ISegment>(features.Count);
            var queue = new Queue<IFeatureItem>(features.Count);
            // Same role as in GetSegmentsFromSelectableFeatureClasses, sized to the input.
            var fidHash = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(features.Count);

            IFeatureItemFetcher fetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(features[0].FeatureClass.Connection,
                                                                         "ElectricFeatureFetcher", true);
            if (fetcher == null)
            {
                throw new InvalidOperationException("Feature fetcher is not registered");
            }

            var labelFeatures = new List<Feature>();

            // Unlike the sibling method, every item is queued, segments and nulls included;
            // duplicates are filtered when items are dequeued.
            foreach (Feature currentFeature in features)
            {
                IFeatureItem featureItem = currentFeature.GetFeatureItem(fetcher);
                if (featureItem == null && currentFeature.FeatureClass.Type == FeatureClassType.Label)
                {
                    labelFeatures.Add(currentFeature);
                }
                queue.Enqueue(featureItem);
            }

            while (queue.Count > 0)
            {
                IFeatureItem currentItem = queue.Dequeue();
                if (currentItem != null)
                {
                    if (currentItem is ISegment)
                    {
                        var segment = (ISegment)currentItem;
                        // Segment de-duplication happens here, so a segment reached through
                        // several ducts or conductors is added once.
                        if (fidHash.Contains(segment.FID))
                        {
                            continue;
                        }
                        segmentList.Add(segment);
                        fidHash.Put(segment.FID);
                        if (segment.FIDGeom.HasValue)
                        {
                            fidHash.Put(segment.FIDGeom.Value);
                        }
                    }
                    else if (currentItem is IDuct)
                    {
                        var duct = (IDuct)currentItem;
                        // A selected duct queues every segment that its GetSegments(false, false)
                        // call returns.
                        foreach (ILineStringFeatureItem currentSegment in duct.GetSegments(false, false))
                        {
                            queue.Enqueue(currentSegment);
                        }
                    }
                    else if (currentItem is IConductor)
                    {
                        var conductor = (IConductor)currentItem;
                        // A selected conductor queues the segments returned with
                        // onlyImmediateSegments set to false.
                        foreach (ILineStringFeatureItem currentSegment in
                            conductor.GetSegments(onlyImmediateSegments: false))
                        {
                            queue.Enqueue(currentSegment);
                        }
                    }
                    else if (currentItem is CrossSection)
                    {
                        // Cross-sections and their subitems lead up to the segment exactly as in
                        // GetSegmentsFromSelectableFeatureClasses.
                        var crossSection = (CrossSection)currentItem;
                        fidHash.Put(crossSection.FID);

                        if (crossSection.SegmentFID.HasValue)
                        {
                            if (!fidHash.Contains(crossSection.SegmentFID.Value))
                            {
                                queue.Enqueue(crossSection.GetSegment());
                            }
                        }
                    }
                    else if (currentItem is ICrossSectionSubitem)
                    {
                        var crossSectionSubitem = (ICrossSectionSubitem)currentItem;
                        fidHash.Put(crossSectionSubitem.FID);

                        if (crossSectionSubitem.CrossSectionFID.HasValue)
                        {
                            if (!fidHash.Contains(crossSectionSubitem.CrossSectionFID.Value))
                            {
                                queue.Enqueue(crossSectionSubitem.GetCrossSection());
                            }
                        }
                    }
                }
            }
            // Label parents are grouped per parent class, as in the sibling method.
            var parentFeaturesToFetch =
                new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);

            foreach (Feature currentFeature in labelFeatures)
            {
                LabelFeatureItem labelFeature = LabelFeatureItem.Get(currentFeature);
                if (labelFeature != null)
                {
                    if (labelFeature.ParentFID.HasValue)
                    {
                        if (fidHash.Contains(labelFeature.ParentFID.Value) == false)
                        {
                            parentFeaturesToFetch.PutValue(currentFeature.FeatureClass.ParentFeatureClass,
                                                           labelFeature.ParentFID.Value);
                        }
                    }
                }
            }
            foreach (var pair in parentFeaturesToFetch)
            {
                FeatureList fList = pair.Key.GetFeatures(false, pair.Value);
                // Parents are resolved through GetSegmentsFromSelectableFeatureClasses, not
                // through this method, so a label parent counts as a segment-level selection.
                foreach (ISegment segment in GetSegmentsFromSelectableFeatureClasses(fList))
                {
                    segmentList.Add(segment);
                    fidHash.Put(segment.FID);
                    if (segment.FIDGeom.HasValue)
                    {
                        fidHash.Put(segment.FIDGeom.Value);
                    }
                }
            }
            return segmentList;
        }

        #region DataBase Fields

        // ---------------------
        // This region contains attribute code which is automatically generated.
        // You may keep this code up-to-date when the data model changes by re-running the Data Model Wizard.
        // ---------------------

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            // DBNull reads as null. The setter writes null for a missing value, so clearing the
            // property clears the column.
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// String columns pass null straight through in both directions; an empty string is stored
        /// as given.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CADASTRAL_INFO)]
        [CanBeNull]
        public string CadastralInfo
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERISTIC)]
        [CanBeNull]
        public string Characteristic
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Same null handling as AccuracyID.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE)]
        public long? ContactConcessionaireFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_INSTALLER)]
        public long? ContactInstallerFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_MAINTENANCE)]
        public long? ContactMaintenanceFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_OPERATOR)]
        public long? ContactOperatorFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_OWNER)]
        public long? ContactOwnerFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Double columns follow the same pattern: DBNull becomes null and null is written back as
        /// null.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COVER_DEPTH)]
        public double? CoverDepth
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_COVER_DEPTH);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueDouble;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_COVER_DEPTH);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same pattern as CoverDepth.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueDouble;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same null pattern as the other numeric columns.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LAYING_TYPE)]
        public long? LayingTypeID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Text column LOCATION; the FID column FID_LOCATION is a separate property below.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOCATION)]
        [CanBeNull]
        public string Location
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Same null pattern as the other FID columns.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MODEL_GROUP)]
        [CanBeNull]
        public string ModelGroup
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Same null pattern as the other FID columns.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PATHWAY)]
        public long? PathwayFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_PATHWAY);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_PATHWAY);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same null pattern as the other numeric columns.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SEGMENT_TYPE)]
        public long? SegmentTypeID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_SEGMENT_TYPE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_SEGMENT_TYPE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STATE)]
        public long? StateID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_STATE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_STATE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Read by Template and PrepareJoin. The setter changes only the column, not the cached
        /// template or cross-section of this instance.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TEMPLATE)]
        public long? TemplateFID
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same string pattern as CadastralInfo.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VALUE)]
        [CanBeNull]
        public string Value
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_VALUE);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_VALUE);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Same pattern as CoverDepth.
        /// </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WIDTH)]
        public double? Width
        {
            get
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_WIDTH);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueDouble;
            }
            set
            {
                Data.Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_WIDTH);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Returns a CrossSection belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<CrossSection> GetCrossSections()
        {
            // Cross-section rows come from EL_CS_ORIGIN, matched on FID_SEGMENT.
            FeatureItemCollection<CrossSection> retVal = Get<CrossSection, CrossSection, FeatureItemCollection<CrossSection>>(
                this.Connection,
                "EL_CS_ORIGIN",
                "FID_SEGMENT",
                this.FID);

            return retVal;
        }

        /// <summary>
        /// Returns the number of CrossSections belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// This method does not instantiate the actual business objects for performance reasons..
        /// </summary>
        public long GetCrossSectionsCount()
        {
            FeatureClass fClass = this.Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            // The column name is quoted in the filter. Only a count is returned; no items are
            // created.
            return fClass.GetFeatureCount(string.Format("\"{0}\" = {1}",
                                                        "FID_SEGMENT", this.FID));
        }

        /// <summary>
        /// Returns a SegmentBorder belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<SegmentBorder> GetSegmentBorders()
        {
            // Border rows come from EL_SEGMENT_BORDER, matched on FID_SEGMENT.
            FeatureItemCollection<SegmentBorder> retVal = Get<SegmentBorder, SegmentBorder, FeatureItemCollection<SegmentBorder>>(
                this.Connection,
                "EL_SEGMENT_BORDER",
                "FID_SEGMENT",
                this.FID);

            return retVal;
        }

        /// <summary>
        /// Returns the number of SegmentBorders belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// This method does not instantiate the actual business objects for performance reasons..
        /// </summary>
        public long GetSegmentBordersCount()
        {
            FeatureClass fClass = this.Connection.FeatureClasses.Get("EL_SEGMENT_BORDER");
            // Same quoted-filter count as GetCrossSectionsCount.
            return fClass.GetFeatureCount(string.Format("\"{0}\" = {1}",
                                                        "FID_SEGMENT", this.FID));
        }

        /// <summary>
        /// Returns a SegmentConductor belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<SegmentConductor> GetSegmentConductors()
        {
            // IsValid walks these link items to check each conductor link.
            FeatureItemCollection<SegmentConductor> retVal = Get<SegmentConductor, SegmentConductor, FeatureItemCollection<SegmentConductor>>(
                this.Connection,
                "EL_SEGMENT_CONDUCTOR",
                "FID_SEGMENT",
                this.FID);

            return retVal;
        }

        /// <summary>
        /// Returns the number of SegmentConductors belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// This method does not instantiate the actual business objects for performance reasons..
        /// </summary>
        public long GetSegmentConductorsCount()
        {
            FeatureClass fClass = this.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            // Used by HasConductors and PrepareJoin; it counts direct links only.
            return fClass.GetFeatureCount(string.Format("\"{0}\" = {1}",
                                                        "FID_SEGMENT", this.FID));
        }

        /// <summary>
        /// Returns a SegmentDuct belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<SegmentDuct> GetSegmentDucts()
        {
            // IsValid walks these link items to check each duct link.
            FeatureItemCollection<SegmentDuct> retVal = Get<SegmentDuct, SegmentDuct, FeatureItemCollection<SegmentDuct>>(
                this.Connection,
                "EL_SEGMENT_DUCT",
                "FID_SEGMENT",
                this.FID);

            return retVal;
        }

        /// <summary>
        /// Returns the number of SegmentDucts belonging to this <see cref="Segment"/>
        /// relating to the foreign key column FID_SEGMENT.
        /// This method does not instantiate the actual business objects for performance reasons..
        /// </summary>
        public long GetSegmentDuctsCount()
        {
            FeatureClass fClass = this.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            // Used by HasDucts and PrepareJoin; it counts direct links only.
            return fClass.GetFeatureCount(string.Format("\"{0}\" = {1}",
                                                        "FID_SEGMENT", this.FID));
        }
        #endregion

        #region Class factory

        /// <exception cref="InvalidCastException"></exception>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            // A null class is rejected with a debug log entry instead of an exception.
            if (featureClass == null)
            {
                Segment.Log.Debug("argument is null");
                return false;
            }
            // The check avoids formatting the message when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
            // Only EL_SEGMENT passes, ignoring case; EL_STR_LINE is not accepted for the class
            // check.
            return string.Equals(Segment.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Segment.Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}",
                    feature.FID, feature.FeatureClass);
            }

            // For single features, either class name is accepted, ignoring case.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase)
                   || string.Equals(UTILITY_GEOM_FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Casts the topology to the logical topology type; any other topology type makes the call
        /// throw InvalidCastException.
        /// </summary>
        public Segment([NotNull] Feature feature, [NotNull] Topology topology) : this(feature, (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology) topology)
        {
            
        }

        public Segment([NotNull] Feature feature, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
            : base(feature, topology)
        {
        }

        /// <summary>
        /// Used by CreateNew and Get(UtilityFeature) for segments whose attributes and geometry are
        /// separate rows.
        /// </summary>
        protected Segment([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature)
        {
        }

        [NotNull]
        public static FeatureClass GetGeometryFeatureClass([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // EL_STR_LINE is preferred, and EL_SEGMENT is used when it is absent. The exception is
            // thrown only when neither class exists.
            FeatureClass fc = connection.FeatureClasses[Segment.UTILITY_GEOM_FEATURE_CLASS_NAME];
            if (fc == null)
            {
                fc = connection.FeatureClasses[Segment.FEATURE_CLASS_NAME];
            }
            if (fc == null)
            {
                throw new FeatureClassNotFoundException(Segment.FEATURE_CLASS_NAME + " or " + Segment.FEATURE_CLASS_NAME);
            }
            return fc;
        }

        /// <summary>
        /// Creates a new, raw Segment object belonging to the passed connection.
        /// </summary>
        /// <remarks>
        /// <para>This is a convenience overload for </para>
        /// <para>CreateNew(connection, AcquireFeatureClassName)
        /// </para>
        /// </remarks>
        /// <exception cref="InvalidOperationException"><see cref="GetTopology"/> is not implemented</exception>
        /// <exception cref="FeatureClassNotFoundException"/>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException" accessor="get"><c>value</c> is <c>null</c>.</exception>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a factory method and no constructor.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "that is no constructor; this is a factory method")]
        public static ISegment CreateNew([NotNull] TBConnection connection)
        {
            // Always creates in EL_SEGMENT.
            return Segment.CreateNew(connection, FEATURE_CLASS_NAME);
        }

        /// <param name="attrFeatureClassName">The name of the attribute feature class; used for test purposes.</param>
        /// <exception cref="InvalidOperationException">InvalidOperation GetTopology is not implemented; PrepareInsert() is not implemented </exception>
        /// <exception cref="FeatureClassNotFoundException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException" accessor="get"><c>value</c> is <c>null</c>.</exception>
        /// <exception cref="OperationAbortedException"></exception>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a factory method and no constructor.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "that is no constructor")]
        [NotNull]
        protected static ISegment CreateNew([NotNull] TBConnection connection, [NotNull] string attrFeatureClassName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // An empty class name is rejected as well, with the same exception type as null.
            if (string.IsNullOrEmpty(attrFeatureClassName))
            {
                throw new ArgumentNullException("attrFeatureClassName");
            }
            FeatureClass attrFeatureClass = connection.FeatureClasses.Get(attrFeatureClassName);
            // An attribute table gets a utility feature created through its utility feature class.
            // A geometry class gets a plain feature plus the connection's topology.
            if (attrFeatureClass.IsAttributeTable)
            {
                var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFeatureClass);
                var utilityFeature = (UtilityFeature)utilityFeatureClass.Create();
                return new Segment(utilityFeature);
            }

            Feature feature = attrFeatureClass.CreateFeature();
            Topology topology = StructuralFeature.GetTopology(connection);
            // A connection without a topology cannot hold plain segments, so creation stops with
            // InvalidOperationException.
            if (topology == null)
            {
                throw new InvalidOperationException("GetTopology() is not implemented");
            }

            return new Segment(feature, topology);
        }

        /// <exception cref="InvalidOperationException"><see cref="GetTopology"/> is not implemented</exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FeatureClassNotFoundException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentNullException" accessor="get"><c>value</c> is <c>null</c>.</exception>
        [CanBeNull]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a factory method and no constructor.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "that is no constructor")]
        public static ISegment Get([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                return null;
            }

            UtilityFeature uFeature;

            // Utility-backed features take this branch. A positive check that produces no utility
            // feature is reported as an unsupported soft split.
            if (MixedTopologyFeatureItem.IsUtilityFeature(feature, out uFeature))
            {
                if (uFeature == null)
                {
                    throw new InvalidOperationElectricException(Resources.ExceptionTextTheElectricModuleDoesNotSupportSoftSplit);
                }
                // A utility feature without an attribute row is not a segment and yields null.
                if (uFeature.AttrFeature == null)
                {
                    return null;
                }
                // The four checks run in a fixed order and any explicit false yields null. Of
                // these, only the attribute class check can currently return false.
                bool? validated = Segment.ValidateAttributeFeatureClass(uFeature.UtilityFeatureClass.AttrFeatureClass);
                if (validated != null && !validated.Value)
                {
                    return null;
                }
                validated = Segment.ValidateAttributeFeature(uFeature.AttrFeature);
                if (validated != null && !validated.Value)
                {
                    return null;
                }
                validated = Segment.ValidateGeometryFeatureClass(uFeature.UtilityFeatureClass.GeomFeatureClass);
                if (validated != null && !validated.Value)
                {
                    return null;
                }

                // The geometry feature check runs only when a geometry row exists.
                if (uFeature.GeomFeature != null)
                {
                    validated = Segment.ValidateGeometryFeature(uFeature.GeomFeature);
                    if (validated != null && !validated.Value)
                    {
                        return null;
                    }
                }
                // Hands over to Get(UtilityFeature), which repeats the same checks before
                // wrapping.
                return Get(uFeature);
            }

            // A plain feature must itself belong to EL_SEGMENT; a plain EL_STR_LINE feature yields
            // null here, even though IsValidFeature accepts it.
            bool? validatedClass = Segment.ValidateAttributeFeatureClass(feature.FeatureClass);
            if (validatedClass != null && !validatedClass.Value)
            {
                return null;
            }
            bool? validatedFeature = Segment.ValidateAttributeFeature(feature);
            if (validatedFeature != null && !validatedFeature.Value)
            {
                return null;
            }
            bool? validatedClass1 = Segment.ValidateGeometryFeatureClass(feature.FeatureClass);
            if (validatedClass1 != null && !validatedClass1.Value)
            {
                return null;
            }
            bool? validatedFeature1 = Segment.ValidateGeometryFeature(feature);
            if (validatedFeature1 != null && !validatedFeature1.Value)
            {
                return null;
            }

            // Plain segments need the connection's topology; without it creation stops with
            // InvalidOperationException.
            Topology topology = StructuralFeature.GetTopology(feature.FeatureClass.Connection);
            if (topology == null)
            {
                throw new InvalidOperationException("GetTopology() is not implemented");
            }

            return new Segment(feature, topology);
        }

        /// <exception cref="InvalidOperationException"><see cref="GetTopology"/> is not implemented</exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationElectricException">The electric module does not support soft splits.</exception>
        [CanBeNull]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a factory method and no constructor.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "that is no constructor")]
        public static ISegment Get([CanBeNull] UtilityFeature utilityFeature)
        {
            if (utilityFeature == null)
            {
                return null;
            }

            if (utilityFeature.AttrFeature == null)
            {
                return null;
            }
            // The class check uses the attribute row's feature class.
            bool? validated = Segment.ValidateAttributeFeatureClass(utilityFeature.AttrFeature.FeatureClass);
            if (validated != null && !validated.Value)
            {
                return null;
            }
            validated = Segment.ValidateAttributeFeature(utilityFeature.AttrFeature);
            // Same rejection rule as the other checks: only an explicit false returns null.
            if (validated != null && validated.Value == false)
            {
                return null;
            }

            validated = Segment.ValidateGeometryFeatureClass(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
            if (validated != null && !validated.Value)
            {
                return null;
            }
            // As in Get(Feature), the geometry check runs only when a geometry row exists.
            if (utilityFeature.GeomFeature != null)
            {
                validated = Segment.ValidateGeometryFeature(utilityFeature.GeomFeature);
                if (validated != null && !validated.Value)
                {
                    return null;
                }
            }

            return new Segment(utilityFeature);
        }

        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FeatureClassNotFoundException"></exception>
        /// <exception cref="DatabaseAccessException"></exception>
        /// <exception cref="ItemNotFoundException"></exception>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a factory method and no constructor.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "that is no constructor")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "that is no constructor")]
        [CanBeNull]
        public static ISegment Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The class owning the FID is looked up first; an unknown FID yields null.
            FeatureClass fc = connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (fc == null)
            {
                return null;
            }
            // Attribute-table classes are checked before the feature is loaded. Other classes are
            // checked later, inside Get(Feature).
            if (fc.IsAttributeTable)
            {
                bool? validated = Segment.ValidateAttributeFeatureClass(fc);
                if (validated != null && !validated.Value)
                {
                    return null;
                }
            }
            // A FID whose row cannot be loaded yields null.
            Feature feature = fc.GetFeature(fid);
            if (feature == null)
            {
                return null;
            }
            return Get(feature);
        }

        /// <exception cref="ArgumentNullException"><paramref name="connection"/> or <paramref name="fids"/> is <c>null</c>.</exception>
        /// <exception cref="FeatureClassNotFoundException"></exception>
        /// <exception cref="DatabaseAccessException"></exception>
        /// <exception cref="ItemNotFoundException"></exception>
        [NotNull]
        public static FeatureItemCollection<ISegment> Get([NotNull] TBConnection connection,
                                                          [NotNull] IEnumerable<long> fids)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (fids == null)
            {
                throw new ArgumentNullException("fids");
            }
            FeatureItemCollection<ISegment> retVal;

            // When the FIDs form an ICollection, its count sizes the result and allows an early
            // return on empty. Other sequences are passed on as they are.
            var fidsAsCollection = fids as ICollection;

            if (fidsAsCollection != null)
            {
                if (fidsAsCollection.Count == 0)
                {
                    return new FeatureItemCollection<ISegment>(connection, 0);
                }
                retVal = new FeatureItemCollection<ISegment>(connection, fidsAsCollection.Count);
            }
            else
            {
                retVal = new FeatureItemCollection<ISegment>(connection);
            }

            // FIDs are grouped by feature class, so each class is loaded with one GetFeatures
            // call.
            foreach (var kvp in connection.FeatureClasses.GetFeatureClassesWithFIDs(fids))
            {
                FeatureClass fClass = kvp.Key;
                if (fClass.IsAttributeTable)
                {
                    // One attribute-table class other than EL_SEGMENT empties the whole result,
                    // including segments already gathered from earlier classes.
                    bool? validated = Segment.ValidateAttributeFeatureClass(fClass);
                    if (validated != null && !validated.Value)
                    {
                        return new FeatureItemCollection<ISegment>(connection, 0);
                    }
                }
                FeatureList featureList = fClass.GetFeatures(false, kvp.Value);

                foreach (Feature currentFeature in featureList)
                {
                    // Each feature goes through Get(Feature). Rejected features are skipped one by
                    // one instead of ending the call.
                    ISegment segment = Segment.Get(currentFeature);
                    if (segment != null)
                    {
                        retVal.Add(segment);
                    }
                }
            }
            return retVal;
        }

        #endregion

        }
}
