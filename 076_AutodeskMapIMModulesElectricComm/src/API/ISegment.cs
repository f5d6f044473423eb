using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// API wrapper for table of the Segment-Category and its descendants wrapped in one interface.
    /// </summary>
    public interface ISegment : ILineStringLogicalTopologyFeatureItem
    {
        /// <summary>
        /// Gets the template of the segment.
        /// </summary>
        /// <returns>The segment template, null if not set.</returns>
        [CanBeNull]
        Template Template { get; }

        /// <summary>
        /// Gets the logical croos section of the segment.
        /// </summary>
        [CanBeNull]
        LogicalCrossSection LogicalCrossSection { get; }

        /// <summary>
        /// Gets the logical cross section. If it does not exist, it will be created.
        /// </summary>
        /// <returns>The logical cross section.</returns>
        LogicalCrossSection GetLogicalCrossSection();

        /// <summary>
        /// Gets the cross sections of the segment.
        /// </summary>
        /// <returns>The cross sections.</returns>
        FeatureItemCollection<CrossSection> GetCrossSections();

        /// <summary>
        /// Gets the conductor associations of the SegmentConductor-Descendents of the segment.
        /// </summary>
        /// <returns>The conductor associations.</returns>
        FeatureItemCollection<SegmentConductor> GetSegmentConductors();

        /// <summary>
        /// Gets the conductor associations of the SegmentDuct-Descendents of the segment.
        /// </summary>
        /// <returns>The conductor associations.</returns>
        FeatureItemCollection<SegmentDuct> GetSegmentDucts();

        /// <summary>
        /// API wrapper for the geometry column of the Segment-Table.
        /// </summary>
        [CanBeNull]
        LineString Geometry { get; set; }

        /// <summary>
        /// API wrapper for the Width column of the Segment-Table.
        /// </summary>
        double? Width { get; set; }

        /// <summary>
        /// API wrapper for the "TemplateFID" column, i.e. the template assigned to the segment.
        /// </summary>
        long? TemplateFID { get; set; }

        /// <summary>
        /// Gets the orientation in rad at the given point on the segment geometry.
        /// </summary>
        /// <param name="point">The point on the geometry.</param>
        /// <returns>The angle at the point.</returns>
        MathOrientation GetOrientationAtPoint(Point point);

        /// <summary>
        ///  Check if the point is part of the segment geometry.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <param name="closestPtOnSegment">False if click is outside <see cref="Geometry"/> true otherwise.</param>
        /// <returns><see langword="true"/> if point is inside geometry, otherwise <see langword="false"/>.</returns>
        bool IsPointOnSegment(Point pt, out Point closestPtOnSegment);

        /// <summary>
        /// Determine closest point on this segment from given point.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>Closest point on segment.</returns>
        Point GetClosestPoint(Point pt);

        /// <summary>
        /// Getsthe <see cref="SegmentBorder">Segment Borders</see> connected to this Segment.
        /// </summary>
        /// <returns>The connected segment borders.</returns>
        [NotNull]
        FeatureItemCollection<SegmentBorder> GetSegmentBorders();

        /// <summary>
        /// Gets the neighboring segments of the segment at begin and end, the return value is never
        /// null or empty. A LINK_DIRECTION value of -1 means also that there are no neighbors and
        /// the node is on the end of a dangle. If a neigbor is to the left of the selected segment
        /// the LINK_DIRECTION is set to -1, else it's set to +1.
        /// </summary>
        /// <param name="excludedSegments">The segments to be excluded.</param>
        [NotNull]
        public LineStringFeatureItemCollection<ISegment> GetConnectedSegments(ICollection<ISegment> excludedSegments);

        /// <summary>
        /// Adds a duct to the segment at the given position.
        /// </summary>
        /// <param name="duct">The duct that should be added.</param>
        /// <param name="positionNumber">The range value (see <see cref="SegmentDuct.RangeValue"/>).</param>
        void AddDuct(IDuct duct, long positionNumber);

        /// <summary>
        /// Adds a conductor to the segment at the given position.
        /// </summary>
        /// <param name="conductor">The conductor that should be added.</param>
        /// <param name="positionNumber">The range value (see <see cref="SegmentConductor.RangeValue"/>).</param>
        void AddConductor(IConductor conductor, long positionNumber);

        /// <summary>
        /// Gets the conductors of the segment.
        /// </summary>
        /// <param name="onlyImmediateConductors">True, if only the conductors of the segment should be retrieved;
        /// false, if the conductors of the ducts (which are located in the segment)
        /// should also be retrieved.</param>
        /// <returns>The conductors.</returns>
        [NotNull]
        FeatureItemCollection<IConductor> GetConductors(bool onlyImmediateConductors);

        /// <summary>
        /// Gets the ducts of the segment.
        /// </summary>
        /// <param name="onlyImmediateDucts">True, if only the ducts which are directly located in the segment
        /// should be retrieved; false, if the ducts which are not located in a segment
        /// (i.e. ducts in ducts)  should also be retrieved.</param>
        /// <returns>The ducts.</returns>
        [NotNull]
        FeatureItemCollection<IDuct> GetDucts(bool onlyImmediateDucts);

        /// <summary>
        /// Determines whether this instance has ducts.
        /// </summary>
        /// <returns>true, if ducts are assigned to this segment.</returns>
        bool HasDucts();

        /// <summary>
        /// Determines whether this segment has ducts that have at least one duct assigned.
        /// </summary>
        /// <returns>True, if this segment has ducts that have at least one duct assigned.</returns>
        bool HasDuctInDuct();

        /// <summary>
        /// Determines whether this segment has ducts that have at least one conductor assigned.
        /// </summary>
        /// <returns>True, if this segment has ducts that have at least one conductor assigned.</returns>
        bool HasDuctWithConductors();

        /// <summary>
        /// Determines whether this segment has directly assigned conductors.
        /// </summary>
        /// <returns>True, if this segment has directly assigned conductors.</returns>
        bool HasConductors();

        /// <summary>
        /// Checks, if the segment is compatible with the given segment template.
        /// </summary>
        /// <param name="template">The template; if null, the template of the segment is checked.</param>
        /// <param name="errorMsg">An error message, if the segment is not compatible.</param>
        /// <returns>True, if the segment is compatible, false otherwise.</returns>
        bool IsCompatibleWithTemplate([CanBeNull] Template template, out string errorMsg);

        /// <summary>
        /// Splits the segment at the given structure. In the case, that there is already a cross section
        /// it will be splited too.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="structuralNode">The structure.</param>
        /// <param name="segment1">The resulting segment 1.</param>
        /// <param name="segment2">The resulting segment 2.</param>
        /// <returns>True, if the split was successful, false otherwise.</returns>
        bool Split([NotNull] TBConnection connection, [NotNull] IStructuralNode structuralNode, out ISegment segment1, out ISegment segment2);

        /// <summary>
        /// Joins the segment with the given segments.
        /// </summary>
        /// <param name="otherSegments">The segments.</param>
        /// <param name="newSegment">The new segment.</param>
        /// <returns>True, if the join was successful, false otherwise.</returns>
        bool Join([NotNull] IEnumerable<ISegment> otherSegments, out ISegment newSegment);

        /// <summary>
        /// Validates this segment.
        /// </summary>
        /// <param name="insertCrossSection">Insert cross sections if the corresponding conductors has no cross section.</param>
        /// <param name="errorMsg">An error message, if the segment is not compatible.</param>
        /// <returns>True, if the segment is compatible; false otherwise.</returns>
        bool IsValid(bool insertCrossSection, out string errorMsg);
    }
}
