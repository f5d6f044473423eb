using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Wraps one segment's cross-section drawings as one logical model. Template lookups and
    /// drawings are loaded lazily from the segment, and position changes are written to every
    /// drawing of the segment.
    /// </summary>
    public class LogicalCrossSection
    {
        private readonly ISegment segment;

        private CsTemplateHelper templatehelper;
        private FeatureItemCollection<CrossSection> crossSections;

        public LogicalCrossSection(ISegment segment)
        {
            this.segment = segment;
        }

        public ISegment Segment
        {
            get
            {
                return segment;
            }
        }

        public FeatureItemCollection<CrossSection> CrossSections
        {
            get {
                if (crossSections == null || crossSections.IsExpired)
                {
                    // The collection is reloaded when it has expired, so callers get fresh
                    // drawings after features were added or removed elsewhere.
                    crossSections = GetCrossSectionCollection(Segment);
                }
                return crossSections;
            }
        }

        [CanBeNull]
        public CsTemplateHelper Templatehelper
        {
            get
            {
                // The helper is built once and then cached. If the segment has no template this
                // stays null, so members that go through Templatehelper throw
                // NullReferenceException on such a segment.
                if (templatehelper == null && Segment.Template != null)
                {
                    templatehelper = new CsTemplateHelper(Segment.Template, Connection);
                }
                return templatehelper;
            }
        }

        private TBConnection Connection
        {
            get
            {
                return Segment.Feature.FeatureClass.Connection;
            }
        }

        public CrossSection CreateNewCrossSection(Point point, MathOrientation orientation, bool autoMirror, double scaleFactor, bool considerSegment)
        {
            return CrossSection.New(this.Segment, point, orientation, autoMirror, scaleFactor, considerSegment);
        }

        [NotNull]
        public CrossSection CreateDefaultCrossSection(bool autoMirror, double scaleFactor, double offset, bool onRightSide)
        {
            // The default drawing is placed at the middle of the segment and then pushed sideways
            // by the offset, perpendicular to the segment direction.
            var geometry = Segment.Geometry;
            if (geometry == null)
                throw new SegmentHasNoGeometryException();
            if (!geometry.ValidateGeometry(Segment.Tolerance))
                throw new InvalidFeatureGeometryException(Segment.Feature);
            Point intersectionPoint;

            MathOrientation orientation;
            Point offsetPoint;
            // Two-dimensional feature classes are measured on the 2D line and all others on the 3D
            // line. Both use half of the stored geometry length, so the point is at the midpoint
            // by length.
            if (Segment.FeatureClass.Dimensions == 2)
            {
                var seg2D = geometry.ToLine2D();
                Point2D firstPointOnSegment = seg2D.PointAt(geometry.Length / 2);
                intersectionPoint = GeomFactory.Default.BuildGeometry(firstPointOnSegment);
            }
            else
            {
                var seg3D = geometry.ToLine3D();
                Point3D firstPointOnSegment = seg3D.PointAt(geometry.Length / 2);
                intersectionPoint = GeomFactory.Default.BuildGeometry(firstPointOnSegment);
            }
            orientation = Segment.GetOrientationAtPoint(intersectionPoint);
            // To keep the drawing on the right side, the offset sign is flipped when the
            // orientation angle is above pi. This only happens when the template has decoration
            // points.
            if (onRightSide && orientation.Value > Math.PI &&
                CsTemplateHelper.GetDecorationPoints(segment.Template, Connection).Count > 0)
            {
                    offset *= -1;
            }
            offsetPoint = GetOffsetPoint(intersectionPoint, orientation, offset);
            return CrossSection.New(Segment, offsetPoint, orientation, autoMirror, scaleFactor, true);
        }

        private static Point GetOffsetPoint(Point intersectionPoint, MathOrientation orientation, double offset)
        {
            // This moves the point by offset along the normal (sin, -cos) of the orientation
            // angle. For example, with angle 0 and offset 5, X is unchanged and Y drops by 5. The
            // passed point is changed in place and returned.
            intersectionPoint.X += offset * Math.Sin(orientation.Value);
            intersectionPoint.Y -= offset * Math.Cos(orientation.Value);

            return intersectionPoint;
        }

        /// <summary>
        /// Deletes all cross sections of this segment
        /// </summary>
        public void DeleteAll()
        {
            // Delete(true) runs on each item while the cached collection is being enumerated.
            foreach (CrossSection cs in CrossSections)
            {
                cs.Delete(true);
            }
        }

        /// <summary>
        /// Adds a new SegmentDuct to the logical cross section. That ducts will be added to every cross section item
        /// of the logical cross section and is needed to duct-ducts them on it
        /// </summary>
        /// <param name="segmentDuct"></param>
        public void AddDuct(SegmentDuct segmentDuct)
        {
            AddDucts(new[] { segmentDuct });
        }

        public void AddDucts(ICollection<SegmentDuct> segmentDucts)
        {
            foreach (CrossSection crosssection in CrossSections)
            {
                crosssection.AddDucts(segmentDucts);
            }
        }

        /// <summary>
        /// Adds a new SegmentConductor to the logical cross section. That conductors will be added to every cross section item
        /// of the logical cross section and is needed to duct-conductors on it
        /// </summary>
        /// <param name="segmentConductor"></param>
        public void AddConductor(SegmentConductor segmentConductor)
        {
            AddConductors(new[] { segmentConductor });
        }

        public void AddConductors(ICollection<SegmentConductor> segmentConductors)
        {
            foreach (CrossSection crosssection in CrossSections)
            {
                crosssection.AddConductors(segmentConductors);
            }
        }

        public void AddDuct(DuctDuct ductDuct)
        {
            foreach (CrossSection crosssection in CrossSections)
            {
                // A nested duct can only be drawn inside its outer duct. Every drawing must
                // already hold the outer duct, otherwise this throws. Drawings handled before the
                // missing one keep the duct that was added to them.
                var outerCsDuct = crosssection.FindCrossSectionDuct(ductDuct.GetOuterDuct());
                if (outerCsDuct == null)
                {
                    throw new CrossSectionDuctNotFoundException(
                        string.Format(Properties.Resources.exception_CantFindOuterCsDuct01, ductDuct.FeatureClass.Caption, ductDuct.FID));
                }
                outerCsDuct.AddDucts(new[] { ductDuct });
            }
        }

        public void AddConductor(DuctConductor ductConductor)
        {
            foreach (CrossSection crosssection in CrossSections)
            {
                // The same rule applies to a conductor in a duct: its duct has to be present on
                // each drawing, or this throws.
                var outerCsDuct = crosssection.FindCrossSectionDuct(ductConductor.GetDuct());
                if (outerCsDuct == null)
                {
                    throw new CrossSectionDuctNotFoundException(
                        string.Format(Properties.Resources.exception_CantFindOuterCsDuct01, ductConductor.FeatureClass.Caption, ductConductor.FID));
                }
                outerCsDuct.AddConductors(new[] { ductConductor });
            }
        }

        /// <summary>
        /// If positionNumber belongs to an assigned feature, only snap point with the same positionnumber is allowed
        /// For all other features the first available unassigned snappoint
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns>True: there is an empty snappoint; False: there is no empty assigned or unassigned snappoint available</returns>
        public bool CheckSnappointAvailable(ref long positionNumber)
        {
            // An assigned position is a fixed slot, so only that exact number is checked for being
            // free. In that case the ref value is never changed.
            if (IsAssignedPositionNumber(positionNumber))
            {
                var assignedSnapPointNums = new List<long>(GetAssignedPositionNumbers(true));
                return assignedSnapPointNums.Contains(positionNumber);
            }

            // For other features the lowest free unassigned position is written back through
            // positionNumber, because the list comes back sorted ascending.
            var unassignedSnapPointNums = new List<long>(GetUnassignedPositionNumbers(true));
            if (unassignedSnapPointNums.Count == 0)
                return false;

            positionNumber = unassignedSnapPointNums[0];
            return true;
        }

        // get segmenduct which belongs to this duct and this segment
        [CanBeNull]
        public SegmentDuct GetSegmentDuct([NotNull] IDuct duct)
        {
            if (duct == null)
                throw new ArgumentNullException("duct");

            var sectionDucts = duct.GetSegmentDucts();
            foreach (SegmentDuct sectionDuct in sectionDucts)
            {
                var segFID = sectionDuct.SegmentFID;
                var segfid = Segment.FID;
                // A segment duct matches only when its segment FID equals this segment's FID and
                // is not null, so an unsaved segment never matches.
                if (segFID == segfid && segFID != null)
                    return sectionDuct;

            }
            return null;
        }

        public SegmentConductor GetSegmentConductor(IConductor conductor)
        {
            var sectionConductors = conductor.GetSegmentConductors();
            foreach (SegmentConductor sectionConductor in sectionConductors)
            {
                var segFID = sectionConductor.SegmentFID;
                var segfid = Segment.FID;
                if (segFID == segfid && segFID != null)
                    return sectionConductor;

            }
            return null;
        }

        // get outerductduct which belongs to this duct and this segment
        public DuctDuct GetOuterDuctDuct(IDuct duct)
        {
            // This returns the first nesting link whose outer duct runs through this segment.
            var ductDucts = duct.GetOuterDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                var outerDuct = ductDuct.GetOuterDuct();
                if (GetSegmentDuct(outerDuct) != null)
                    return ductDuct;
            }
            return null;
        }

        public DuctConductor GetDuctConductor(IConductor conductor)
        {
            var ductConductors = conductor.GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
            {
                var duct = ductConductor.GetDuct();
                if (GetSegmentDuct(duct) != null)
                    return ductConductor;
            }
            return null;
        }

        public void SwapCsDucts(IDuct duct1, IDuct duct2)
        {
            foreach (CrossSection crossSection in CrossSections)
            {
                CrossSectionDuct csDuct1 = crossSection.FindCrossSectionDuct(duct1);
                CrossSectionDuct csDuct2 = crossSection.FindCrossSectionDuct(duct2);
                
                // Both ducts are looked up on every drawing before the swap. A duct that is
                // missing on a drawing is passed as null.
                CrossSection.SwapCrossSectionDuct(csDuct1, csDuct2);
            }

        }

        /// <summary>
        /// Adjusts the featureposition and the number text of the featureposition representation at the cross section
        /// </summary>
        /// <param name="refreshCsDucts">adjusts the position of all the snappointassigned features in all ducts</param>
        public void RefreshCrossSections(bool refreshCsDucts)
        {
            // The number text is refreshed before the feature rules are suspended. The compaction
            // steps below run with moves in the cross section suspended.
            UpdatePositionNumberText();          
            var crosssectionRules = CommonFeatureRules.GetFeatureRules(Connection);  //temporarily suspend featurerules at the cross section

            if (crosssectionRules == null)
                throw new FeatureRulesNotFoundException();

            // The earlier rule activity is saved and given back in finally, so an exception while
            // compacting never leaves the rules suspended.
            bool ruleActivityBeforeSuspend = crosssectionRules.SuspendMoveInCrossSection();
            try
            {
                AdjustElementsOnUnassignedSnappoints();
                if (refreshCsDucts)
                    AdjustElementsInAllDucts();
            }
            finally
            {
                crosssectionRules.ResumeMoveInCrossSection(ruleActivityBeforeSuspend);
            }
        }

        /// <summary>
        /// Adjusts the positions of the feature(s) (duct/conductor) which are assigned to an unassigned/regular snappoint
        /// to the lowest position (unassignedsnappoint.position)
        /// </summary>
        public void AdjustElementsOnUnassignedSnappoints()
        {
            // This compacts the segment's unassigned positions toward the low numbers, keeping
            // their order. For example, with positions [1,2,3,4] and only 2 and 4 occupied, 2
            // moves to 1 and 4 moves to 2.
            long[] snapPointNums = GetUnassignedPositionNumbers(false);

            // This scan index always stays at or ahead of the slot index. The slot index marks the
            // next slot to fill, and the scan index is the next place to look for an occupied
            // slot.
            int? nextOccupiedSnappointIndex = 0;
            for (int snappointIndex = 0; snappointIndex < snapPointNums.Length; snappointIndex++)
            {
                nextOccupiedSnappointIndex = GetNextNotEmptyUnassignedSnappoint(snapPointNums, nextOccupiedSnappointIndex.Value);
                if (!nextOccupiedSnappointIndex.HasValue)
                    break; // no more occupied snappoints found
                // A feature is only moved when an empty slot lies before it. When both indexes are
                // equal the feature already sits in the right place.
                if (nextOccupiedSnappointIndex > snappointIndex)
                {
                    ChangeFeaturePosition(snapPointNums[(int)nextOccupiedSnappointIndex], snapPointNums[snappointIndex]);
                }
                nextOccupiedSnappointIndex += 1;
            }

        }

        public void AdjustElementsInAllDucts()
        {
            FeatureItemCollection<SegmentDuct> sectionDucts = Segment.GetSegmentDucts();
            foreach (SegmentDuct sectionDuct in sectionDucts)
            {
                var duct = sectionDuct.GetDuct();
                AdjustElementsInDuct(duct, true);

            }
        }

        public void AdjustElementsInDuct(IDuct duct, bool recusively)
        {
            if (duct == null || duct.Template == null)
                return;
            // This is the same compaction as for the segment, but run on the duct's own unassigned
            // snap points against its inner conductors and inner ducts.
            long[] positionNumbers = duct.GetUnassignedSnappoint(false);
            int? nextOccupiedSnappointIndex = 0;
            for (int snappointIndex = 0; snappointIndex < positionNumbers.Length; snappointIndex++)
            {
                nextOccupiedSnappointIndex = GetNextEmptyUnassignedSnappoint(duct, positionNumbers, nextOccupiedSnappointIndex.Value);
                if (!nextOccupiedSnappointIndex.HasValue)
                    break; // no more occupied snappoints found
                if (nextOccupiedSnappointIndex > snappointIndex)
                {
                    ChangeFeaturePosition(duct, positionNumbers[(int)nextOccupiedSnappointIndex], positionNumbers[snappointIndex]);
                }
                nextOccupiedSnappointIndex += 1;
            }
            // The inner ducts are compacted after their outer duct, each with its own template.
            // Without a template, the early return at the top skips that duct.
            if (!recusively)
                return;
            FeatureItemCollection<DuctDuct> ductDucts = duct.GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                AdjustElementsInDuct(ductDuct.GetDuct(), true);
            }
        }

        /// <summary>
        /// Changes the position number of the feature at the cross section to the new value.
        /// Also the representation of the feature at the cross section is adjusted too
        /// </summary>
        /// <param name="oldPosition"></param>
        /// <param name="newPosition"></param>
        private void ChangeFeaturePosition(long oldPosition, long newPosition)
        {
            // A segment duct is looked for first. The conductor is only checked when no duct holds
            // the old position, because both share one numbering space.
            SegmentDuct segmentDuct = GetSegmentDuctOnPositionNumber(oldPosition);
            if (segmentDuct != null)
            {
                foreach (CrossSection crosssection in CrossSections)
                {
                    var newSnapPoint = crosssection.GetSnappoint(newPosition);
                    var csDuct = crosssection.FindCrossSectionDuct(segmentDuct);
                    // Each drawing gets the snap point's geometry and FID, so the drawn item
                    // matches the new position number. Any manual horizontal or vertical offset is
                    // reset to 0.
                    csDuct.Geometry = newSnapPoint.Geometry;
                    csDuct.SnappointFID = newSnapPoint.FID;
                    csDuct.Update();
                }
                segmentDuct.PositionNumber = newPosition;
                segmentDuct.OffsetHor = 0;
                segmentDuct.OffsetVer = 0;
                segmentDuct.Update();
                return;
            }
            SegmentConductor segmentConductor = GetSegmentConductorOnPositionNumber(oldPosition);
            if (segmentConductor != null)
            {
                foreach (CrossSection crosssection in CrossSections)
                {
                    var newSnapPoint = crosssection.GetSnappoint(newPosition);
                    var csConductor = crosssection.FindCrossSectionConductor(segmentConductor);
                    csConductor.Geometry = newSnapPoint.Geometry;
                    csConductor.SnappointFID = newSnapPoint.FID;
                    csConductor.Update();
                }
                segmentConductor.PositionNumber = newPosition;
                segmentConductor.OffsetHor = 0;
                segmentConductor.OffsetVer = 0;
                segmentConductor.Update();
            }
        }

        /// <summary>
        /// Changes the position number of the feature at the cross section to the new value.
        /// Also the representation of the feature at the cross section is adjusted too
        /// </summary>
        private void ChangeFeaturePosition(IDuct duct, long oldPosition, long newPosition)
        {
            // A duct can run through several segments, so the inner feature is moved on the
            // drawings of every segment of that duct, not only this one.
            DuctConductor ductConductor = GetDuctConductorOnPositionNumber(duct, oldPosition);
            if (ductConductor != null)
            {
                LineStringFeatureItemCollection<ISegment> segments = duct.GetSegments(false, false);
                foreach (ISegment segment in segments)
                {
                    var logicalCs = segment.GetLogicalCrossSection();
                    foreach (CrossSection crosssection in logicalCs.CrossSections)
                    {
                        CrossSectionDuct outerCsDuct = crosssection.FindCrossSectionDuct(duct);
                        // Drawings that do not show the outer duct or the conductor are skipped.
                        // The nested-duct branch below skips such drawings as well.
                        if (outerCsDuct == null)
                            continue;
                        var newSnapPoint = outerCsDuct.GetSnappoint(newPosition);
                        var csConductor = crosssection.FindCrossSectionConductor(ductConductor);
                        if (csConductor == null)
                            continue;
                        csConductor.Geometry = newSnapPoint.Geometry;
                        csConductor.SnappointFID = newSnapPoint.FID;
                        csConductor.Update();
                    }
                }
                ductConductor.PositionNumber = newPosition;
                ductConductor.OffsetHor = 0;
                ductConductor.OffsetVer = 0;
                ductConductor.Update();
            }
            // This is not an else branch: a conductor and a nested duct on the same old position
            // are both moved.
            DuctDuct ductduct = GetDuctDuctOnPositionNumber(duct, oldPosition);
            if (ductduct != null)
            {
           
                LineStringFeatureItemCollection<ISegment> segments = duct.GetSegments(false, false);
                foreach (ISegment segment in segments)
                {
                    var logicalCs = segment.GetLogicalCrossSection();
                    foreach (CrossSection crosssection in logicalCs.CrossSections)
                    {
                        CrossSectionDuct csDuct = crosssection.FindCrossSectionDuct(duct);
                        if (csDuct == null)
                            continue;
                        var newSnapPoint = csDuct.GetSnappoint(newPosition);                        
                        CrossSectionDuct innerCsDuct = crosssection.FindCrossSectionDuct(ductduct);
                        if (innerCsDuct == null)
                            continue;
                        innerCsDuct.Geometry = newSnapPoint.Geometry;
                        innerCsDuct.SnappointFID = newSnapPoint.FID;
                        innerCsDuct.Update();
                    }
                }
                ductduct.PositionNumber = newPosition;
                ductduct.OffsetHor = 0;
                ductduct.OffsetVer = 0;
                ductduct.Update();
            }
        }

        // return the next unassigned snappoint with an occupied feature
        private int? GetNextNotEmptyUnassignedSnappoint(long[] snapPointNums, int index)
        {
            while (true)
            {
                // This returns null once the scan passes the end of the array, which ends the
                // compaction loop.
                if (index > snapPointNums.Length - 1)
                {
                    return null;
                }
                if (IsPositionNumberOccupied(snapPointNums[index]))
                {
                    return index;
                }
                index += 1;
            }
        }

        // return the next unassigned snappoint of the duct with an occupied feature position
        private int? GetNextEmptyUnassignedSnappoint(IDuct duct, long[] positionNumbers, int index)
        {
            while (true)
            {
                if (index > positionNumbers.Length - 1)
                {
                    return null;
                }
                if (IsPositionNumberOccupied(duct, positionNumbers[index]))
                {
                    return index;
                }
                index += 1;
            }
        }

        /// <summary>
        /// Returns true if position of duct or conductor are on the specified position number
        /// </summary>
        /// <param name="duct">the duct whichs features will be searched</param>
        /// <param name="positionNumber">position in duct</param>
        /// <returns></returns>
        private bool IsPositionNumberOccupied(IDuct duct, long positionNumber)
        {
            DuctConductor conductor = GetDuctConductorOnPositionNumber(duct, positionNumber);
            if (conductor != null)
                return true;
            DuctDuct outerductduct = GetDuctDuctOnPositionNumber(duct, positionNumber);
            return outerductduct != null;
        }

        /// <summary>
        /// Returns a ductconductor which is located on the specified position number
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns>ductConductor with the specified positionNumber or null if position is not used</returns>
        private DuctConductor GetDuctConductorOnPositionNumber(IDuct duct, long positionNumber)
        {
            var ductConductors = duct.GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
            {
                if (ductConductor.PositionNumber != null)
                    if (ductConductor.PositionNumber.Value == positionNumber)
                        return ductConductor;
            }
            return null;
        }

        /// <summary>
        /// Returns a ductduct which is located on the specified position number
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns>ductduct with the specified positionNumber or null if position is not used</returns>
        private DuctDuct GetDuctDuctOnPositionNumber(IDuct duct, long positionNumber)
        {
            var ductDucts = duct.GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                if (ductDuct.PositionNumber != null)
                    if (ductDuct.PositionNumber.Value == positionNumber) 
                        return ductDuct;
            }
            return null;
        }

        /// <summary>
        /// Gets the order of the position number from the template
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns></returns>
        public long GetReversedPositionNumber(long positionNumber)
        {
            // An assigned position maps to its template order. Any other number is returned
            // unchanged.
            if (Templatehelper.PositionNumberToOrderMap.ContainsKey(positionNumber))
                return Templatehelper.PositionNumberToOrderMap[positionNumber];
            else
                return positionNumber; // assume it is an unassigned positionnumber
        }

        /// <summary>
        /// Return the multi-type (assigned/unassigned) FeaturePositions of this LogicalCrossSection model (segment).
        /// </summary>
        /// <param name="onlyEmptyOnes">true indicates that only the empty positions are requested</param>
        /// <returns>Sorted position numbers</returns>
        public long[] GetUnassignedPositionNumbers(bool onlyEmptyOnes)
        {
            List<long> snappoints = Templatehelper.GetUnassignedPositionNumbers();
            var results = new List<long>(snappoints.Count);
            foreach (long positionNumber in snappoints)
            {
                if (onlyEmptyOnes)
                {
                    if (!IsPositionNumberOccupied(positionNumber))
                        results.Add(positionNumber);
                }
                else
                {
                    results.Add(positionNumber);
                }
            }
            // Sorting is needed because the compaction and CheckSnappointAvailable rely on
            // ascending order.
            results.Sort();
            return results.ToArray();
        }

        /// <summary>
        /// Return the assigned FeaturePositions of this LogicalCrossSection model (segment).
        /// </summary>
        /// <param name="onlyEmptyOnes">true indicates that only the empty positions are requested</param>
        /// <returns>Sorted position numbers</returns>
        public long[] GetAssignedPositionNumbers(bool onlyEmptyOnes)
        {
            return GetAssignedPositionNumbers(onlyEmptyOnes, false);
        }

        public long[] GetAssignedPositionNumbers(bool onlyEmptyOnes, bool sortByOrder)
        {
            List<long> snappoints = Templatehelper.GetAssignedPositionNumbers();
            // A SortedList keyed by the position number, or by template order, gives ordered
            // output. A duplicate key would make Add throw.
            SortedList<long, long> results = new SortedList<long, long>(snappoints.Count);
            
            foreach (long positionNumber in snappoints)
            {
                // There are no braces here, so this if guards the whole if/else below. Positions
                // that are filtered out are not added under either key.
                if (!onlyEmptyOnes || !IsPositionNumberOccupied(positionNumber))

                if (sortByOrder)
                    {
                        // Hold PositionNumbers sorted by Order, starting from top (Netfed rule)
                        long inverseOrder = GetReversedPositionNumber(positionNumber);
                        results.Add(inverseOrder, positionNumber);
                    }
                    else
                    {
                        results.Add(positionNumber,positionNumber);
                    }
            }
            // This holds the values in key order, which means order-sorted when sortByOrder is
            // set.
            List<long> reversedOrder = new List<long>(results.Values);

            return reversedOrder.ToArray(); 
        }


        public bool IsPositionNumberOccupied(long positionNumber)
        {
            SegmentDuct sectionDuct = GetSegmentDuctOnPositionNumber(positionNumber);
            if (sectionDuct != null)
                return true;
            SegmentConductor sectionConductor = GetSegmentConductorOnPositionNumber(positionNumber);
            return sectionConductor != null;
        }

        public bool IsAssignedPositionNumber(long positionNumber)
        {
            return Templatehelper.IsAssignedPositionNumber(positionNumber);
        }

        public bool PositionNumberExists(long positionNumber)
        {
            return Templatehelper.PositionNumberCache.ContainsKey(positionNumber);
        }


        /// <summary>
        /// Returns a sectionduct running through this segment which is located on the specified position number
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns>Sectionduct with the specified positionNumber or null if position is not used</returns>
        private SegmentDuct GetSegmentDuctOnPositionNumber(long positionNumber)
        {
            var sectionDucts = Segment.GetSegmentDucts();
            foreach (SegmentDuct sectionDuct in sectionDucts)
            {
                // The comparison uses nullable equality, so features without a position number
                // never match.
                if (sectionDuct.PositionNumber == positionNumber)
                    return sectionDuct;
            }
            return null;
        }

        /// <summary>
        /// Returns the duct from the Segment at a certain FeaturePosition
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns></returns>
        public IDuct GetDuctOnPositionNumber(long positionNumber)
        {
            SegmentDuct sd = GetSegmentDuctOnPositionNumber(positionNumber);
            return (sd != null) ? sd.GetDuct() : null;
        }

        /// <summary>
        /// Returns the conductor from the Segment at a certain FeaturePosition
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns></returns>
        public IConductor GetConductorOnPositionNumber(long positionNumber)
        {
            SegmentConductor sc = GetSegmentConductorOnPositionNumber(positionNumber);
            return (sc != null) ? sc.GetConductor() : null;
        }

        /// <summary>
        /// Returns a sectionconductor running through this segment which is located on the specified position number
        /// </summary>
        /// <param name="positionNumber"></param>
        /// <returns>Sectionconductor with the specified positionNumber or null if position is not used</returns>
        private SegmentConductor GetSegmentConductorOnPositionNumber(long positionNumber)
        {
            var sectionConductors = Segment.GetSegmentConductors();
            foreach (SegmentConductor sectionConductor in sectionConductors)
            {
                if (sectionConductor.PositionNumber == positionNumber)
                    return sectionConductor;
            }
            return null;
        }

        public ICollection<Snappoint> GetSnappoints(long positionNumber, bool onlyEmptyOnes)
        {
            var snappoints = new List<Snappoint>();
            foreach (CrossSection crosssection in CrossSections)
            {
                var snapPoint = crosssection.GetSnappoint(positionNumber);
                if (snapPoint != null)
                {
                    if (onlyEmptyOnes)
                    {
                        if (snapPoint.Empty)
                        {
                            snappoints.Add(snapPoint);
                        }
                    }
                    else
                    {
                        snappoints.Add(snapPoint);
                    }
                }
            }
            return snappoints;
        }

        /// <summary>
        /// Updates the text of the position number at all cross sections
        /// </summary>
        public void UpdatePositionNumberText()
        {
            foreach (CrossSection crosssection in CrossSections)
            {
                crosssection.UpdatePositionNumberText();
            }
        }

        /// <summary>
        /// Gets all cross sections currently assigned to the current Segment instance.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns>One cross section per adapter</returns>
        public static FeatureItemCollection<CrossSection> GetCrossSectionCollection(ISegment segment)
        {
            TBConnection connection = segment.Feature.FeatureClass.Connection;
            // The drawings are loaded by segment FID from the EL_CS_ORIGIN table.
            return  FeatureItem.Get<CrossSection, FeatureItemCollection<CrossSection>>(connection, "EL_CS_ORIGIN", "FID_SEGMENT", segment.FID);
        }

        /// <summary>
        /// Identify if a duct comes from template
        /// </summary>
        /// <param name="duct">duct</param>
        /// <returns></returns>
        public static bool DoesDuctComeFromTemplate([NotNull] IDuct duct)
        {
            if (duct == null) throw new ArgumentNullException("duct");

            LineStringFeatureItemCollection<ISegment> segments = duct.GetSegments(false);
            foreach (ISegment segment in segments)
            {
                // Every segment of the duct needs a model, otherwise this throws. The method
                // returns true as soon as one segment has the duct on a template duct position.
                if (segment.LogicalCrossSection == null)
                    throw new NoTemplateAssociatedException(string.Format(
                        Properties.Resources.
                        Exception_DuctIsAssignedToASegmentWhichHasNoModelDefined,
                        duct.FID, segment.FID));

                HashMap<long, long?> map = segment.GetLogicalCrossSection().Templatehelper.GetCsDuctInfo();
                SegmentDuct sd = segment.GetLogicalCrossSection().GetSegmentDuct(duct);
                if (sd != null && sd.PositionNumber != null && map.ContainsKey(sd.PositionNumber.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Test if a given object equals this instance of <see cref="LogicalCrossSection"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var other = obj as LogicalCrossSection;

            if (other == null)
                return false;

            // Two instances are equal when their segments are equal. If this segment is null, any
            // other LogicalCrossSection counts as equal.
            if (Segment != null && !Segment.Equals(other.Segment))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // The hash is based on identity while Equals compares segments, so equal instances can
            // give different hashes in hashed collections.
            return base.GetHashCode();
        }

        public FeatureItemCollection<CrossSectionDuct> GetCsDuctsForSegmentDuct(long segmentDuctFid)
        {
            // The duct drawings for one segment duct are loaded directly from the EL_CS_DUCT table
            // by its FID.
            FeatureItemCollection<CrossSectionDuct> csDucts = FeatureItem.Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(Connection, "EL_CS_DUCT", "FID_SEGMENT_DUCT", segmentDuctFid);
            return csDucts;
        }

        public FeatureItemCollection<CrossSectionDuct> GetCsDuctsForDuctDuct(long ductDuctFid)
        {
            FeatureItemCollection<CrossSectionDuct> csDucts = FeatureItem.Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(Connection, "EL_CS_DUCT", "FID_DUCT_DUCT", ductDuctFid);
            return csDucts;
        }
    }
}
