/*
 * Classifies how two 3D geometries (points, lines and polygons) relate, returning a
 * SpatialRelation from overloaded static Relate methods that share no state and take the tolerance
 * through every call. Overloads for reversed argument order mostly delegate and swap the answer:
 * point–line calls line–point and maps Contains to Inside, and polygon–line calls line–polygon and
 * maps Coveredby to Covers and Inside to Contains. Polygon–polygon first compares outer rings
 * alone in RelateNoInnerRing, then refines that answer against the holes, using
 * GetInnerRingContiansRelation for the Contains and Inside cases. Intersact supplies the
 * line–plane intersection that RelateNoInnerRing needs when the two outer rings are not coplanar.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// 背景：
    /// 两个几何的空间关系判断，采用线代数模型，几何分为0维、1维、
    /// 2维，两个几何空间关系分为九种：重合、离开、联通、相交、相等、包含、
    /// 包括、挨着、交叉。
    /// 封装原则：
    /// 各维度几何的空间关系判断封装到各自几何里面；几何为空间对象的集合，
    /// 其空间关系判断封装到几何的各子对象的空间关系叠加处理。
    /// 处理原则：
    /// a) 先根据包围盒判断因为包围盒判断对于齐、离开的处理性能占优；
    /// b) 再通过各维度的几何判断，因为重合、包含、包括、相交是基于线段之间
    /// 相交的增减处理得出，几何中线段之间相交性能最差，因此这三种情况均直接
    /// 返回；而离开、联通（比如点和面），几何是集合，可以先根据集合中的某
    /// 一对象初步判断；而将线分为线段，点分为线端点，是为了借助线段之间的
    /// 相交判断，由于第二条线和第一区域内有联系的，必然和第一条线对应的区
    /// 域内的线段相交或者在它们内部
    /// ，需要注意的是，作为线的围绘的面，需要特别处理；
    /// c) 由于面是由多个线组成，而线是由点组成，而点之间的关系是确认的，
    /// 因此需要注意的是共线不能作为面和线，面和面之间关系的确认的依据；
    /// d) 最后比较变换前后的空间关系储存到关系矩阵，判断空间关系；为了
    /// 处理敏速，一旦判定可以直接返回。
    /// e) 同一维度的几何之间的空间关系需要特别处理，因为算法过程中采用的叠加的原理，
    /// 相等需要逐一判断，因为高阶的几何的空间关系判断是由低阶几何空间关系叠加而成
    /// 的，而重合和接触或者包含和相等很难区分，因此需要一一判断；再结合上几条考虑，
    /// 考虑到在向量上的一个维度的几何之间关系已经确定；前五条判定原则，可以充分利用，
    /// 以提高性能。
    /// </summary>
    public class SpatialRelationDecision
    {
        /// <summary>
        /// 点和面的空间关系
        /// </summary>
        /// <param name="point"></param>
        /// <param name="polygon"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Point3D point, Polygon3D polygon, Tolerance tolerance)
        {
            // A point is rejected as Disjoint only when it is below all three box minimums at
            // once, or above all three maximums at once. With a box spanning 0..10 on each axis,
            // (-1,-1,-1) returns Disjoint here, but (-1,5,5) goes on to the full tests below.
            BoundingBox3D<Polygon3D> boxCal = polygon.CalculateBoundingBox();
            // a) 先根据包围盒判断因为包围盒判断对于齐、离开的处理性能占优；
            if ((point.X < boxCal.MinX && point.Y < boxCal.MinY && point.Z < boxCal.MinZ) ||
             (point.X > boxCal.MaxX && point.Y > boxCal.MaxY && point.Z > boxCal.MaxZ))
            {
                return SpatialRelation.Disjoint;
            }
            // b) 再通过各维度的几何判断，因为重合、包含、包括、相交是基于线段之间
            // 相交的增减处理得出，几何中线段之间相交性能最差，因此这三种情况均
            // 直接返回；
            if (polygon.IsInPolygon(point, tolerance))
            {
                // A point that IsInPolygon accepts returns Inside before any ring test runs, so
                // Touch is only reachable for points it rejects.
                return SpatialRelation.Inside;
            }

            // The outer ring is walked segment by segment, and each straight segment's closest
            // point is compared with the point within tolerance.
            Line3D outer = polygon.OuterRing;
            for (int i = 0; i < outer.Count; i++)
            {
                StraightSegment3D segment = outer[i] as StraightSegment3D;
                // Segments that are not StraightSegment3D are skipped, so a point lying only on
                // such a segment gets no Touch from this loop.
                if (segment == null) continue;
                if (segment.CalculateClosestPoint(point).Equals(point, tolerance))
                {
                    return SpatialRelation.Touch;
                }
            }
            // Each hole ring is scanned the same way as the outer ring, and a point on any hole
            // boundary is also Touch.
            for (int i = 0; i < polygon.InnerRingCount; i++)
            {
                Line3D innerLine = polygon.GetInnerRing(i);
                for (int j = 0; j < innerLine.Count; j++)
                {
                    StraightSegment3D segment = innerLine[j] as StraightSegment3D;
                    if (segment == null) continue;
                    if (segment.CalculateClosestPoint(point).Equals(point, tolerance))
                    {
                        return SpatialRelation.Touch;
                    }
                }
            }
            // A point inside the bounding box that is neither in the polygon nor on any straight
            // ring segment yields Unknown, not Disjoint.
            return SpatialRelation.Unknown;
        }

        /// <summary>
        /// 面和点的空间关系处理
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Polygon3D polygon, Point3D point, Tolerance tolerance)
        {
            // Unlike the point–polygon overload, the boundary tests run only after IsInPolygon
            // accepts the point, so a boundary point becomes Touch only if IsInPolygon includes
            // it; otherwise the result is Disjoint.
            if (polygon.IsInPolygon(point, tolerance))
            {
                // The whole outer ring is queried through Line3D.CalculateClosestPoint, so every
                // segment type counts here, not only straight ones.
                if (polygon.OuterRing.CalculateClosestPoint(point).Equals(point, tolerance))
                {
                    return SpatialRelation.Touch;
                }
                else
                {
                    for (int i = 0; i < polygon.InnerRingCount; i++)
                    {
                        Line3D innerRing = polygon.GetInnerRing(i);
                        if (innerRing.CalculateClosestPoint(point).Equals(point, tolerance))
                        {
                            return SpatialRelation.Touch;
                        }
                    }
                    // Contains means accepted by IsInPolygon and not within tolerance of the outer
                    // ring or of any hole.
                    return SpatialRelation.Contains;
                }
            }
            else
            {
                return SpatialRelation.Disjoint;
            }
        }

        /// <summary>
        /// 两点之间空间位置关系的处理
        /// </summary>
        /// <param name="pointOne"></param>
        /// <param name="pointTwo"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Point3D pointOne, Point3D pointTwo, Tolerance tolerance)
        {
            // Two points are either Equal within tolerance or Disjoint; no other relation is
            // possible.
            if (pointOne.Equals(pointTwo, tolerance))
            {
                return SpatialRelation.Equal;
            }
            else
            {
                return SpatialRelation.Disjoint;
            }
        }

        /// <summary>
        /// 点和线空间位置关系的处理
        /// </summary>
        /// <param name="point"></param>
        /// <param name="lineString"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Point3D point, Line3D lineString, Tolerance tolerance)
        {
            // The line–point result is reused: Contains becomes Inside and everything else
            // Disjoint, so a point at a line's endpoint is Inside rather than Touch.
            if (Relate(lineString, point, tolerance) == SpatialRelation.Contains)
            {
                return SpatialRelation.Inside;
            }
            else
            {
                return SpatialRelation.Disjoint;
            }
        }

        /// <summary>
        /// 线和点的空间关系
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Line3D line, Point3D point, Tolerance tolerance)
        {
            // The line is prepared with EnsureHasTree before its closest-point query; each line
            // overload here calls it on its lines before using them.
            line.EnsureHasTree();
            // Any point within tolerance of the line, endpoints included, is Contains; there is no
            // separate boundary case.
            if (line.CalculateClosestPoint(point).Equals(point, tolerance))
            {
                return SpatialRelation.Contains;
            }
            return SpatialRelation.Disjoint;
        }
        /// <summary>
        /// 线和面的空间位置关系的处理
        /// 通过包围盒和内外环是否与该线相交可以确定大多数空间关系
        /// 剩余的有<see cref="SpatialRelation.Coveredby"/>和<see cref="SpatialRelation.Touch"/>
        /// 需要进一步判断
        /// <paramref name="line"/>的点是否全部在面内确定是<see cref="SpatialRelation.Coveredby"/>还是<see cref="SpatialRelation.Touch"/>
        /// </summary>
        /// <param name="line">判断的参照线</param>
        /// <param name="polygon">判断的多边形</param>
        /// <param name="tolerance">误差</param>
        /// <returns>相关关系</returns>
        public static SpatialRelation Relate(Line3D line, Polygon3D polygon, Tolerance tolerance)
        {
            line.EnsureHasTree();
            // Two main branches: the line accepted by IsInPolygon, which always ends in Inside, or
            // not accepted, where outer-ring contacts and holes decide the result.
            if (polygon.IsInPolygon(line, tolerance))
            {
                // Interactions between the outer ring and the line drive the isSame flag; an
                // Intersect ends the scan immediately.
                List<LineSegment3DInteraction> outerRingInteractions = polygon.OuterRing.FindInteractions(line, tolerance);
                bool isSame = true;
                foreach (LineSegment3DInteraction interaction in outerRingInteractions)
                {
                    if (interaction.Type == Interaction3D.Intersect)
                    {
                        isSame = false;
                        break;
                    }
                    else if (interaction.Type == Interaction3D.SuperPose)
                    {
                        // An overlapping (SuperPose) interaction is passed over only if all four
                        // endpoints, start and end of both segments in the interaction, lie within
                        // tolerance of the outer ring; otherwise isSame becomes false.
                        Point3D point = polygon.OuterRing.CalculateClosestPoint(interaction.SecondSegment.Start);
                        if (point.Equals(interaction.SecondSegment.Start, tolerance))
                        {
                            point = polygon.OuterRing.CalculateClosestPoint(interaction.SecondSegment.End);
                            if (point.Equals(interaction.SecondSegment.End, tolerance))
                            {
                                point = polygon.OuterRing.CalculateClosestPoint(interaction.FirstSegment.Start);
                                if (point.Equals(interaction.FirstSegment.Start, tolerance))
                                {
                                    point = polygon.OuterRing.CalculateClosestPoint(interaction.FirstSegment.End);
                                    if (point.Equals(interaction.FirstSegment.End, tolerance))
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        isSame = false;
                        break;
                    }
                }
                if (!isSame)
                {
                    return SpatialRelation.Inside;
                }
                else
                {
                    if (polygon.InnerRingCount > 0)
                    {

                        for (int i = 0; i < polygon.InnerRingCount; i++)
                        {
                            Line3D inerRing = polygon.GetInnerRing(i);
                            // Each hole is wrapped in its own Polygon3D and the line is related to
                            // it by a recursive call.
                            Polygon3D polygonInner = new Polygon3D(inerRing);
                            SpatialRelation relation = Relate(line, polygonInner, tolerance);
                            if (relation == SpatialRelation.Inside)
                            {
                                return SpatialRelation.Inside;
                            }
                        }
                        return SpatialRelation.Inside;
                    }
                    else
                    {
                        return SpatialRelation.Inside;
                    }
                }
            }
            else
            {
                // The line is not accepted by IsInPolygon; whether it meets the outer ring decides
                // between the boundary cases and the hole scan.
                List<LineSegment3DInteraction> outerRingInteractions = polygon.OuterRing.FindInteractions(line, tolerance);
                if (outerRingInteractions.Count > 0)
                {
                    // isContains stays true only if no outer-ring interaction is an Intersect.
                    bool isContains = true;
                    foreach (LineSegment3DInteraction interaction in outerRingInteractions)
                    {
                        if (interaction.Type == Interaction3D.Intersect)
                        {
                            isContains = false;
                            break;
                        }
                    }
                    if (isContains)
                    {
                        // With contacts but no crossing, IsInOuterRing separates a line lying
                        // along the boundary inside the ring (Coveredby) from one that only meets
                        // it from outside (Touch).
                        if (polygon.IsInOuterRing(line, true, tolerance))
                        {
                            return SpatialRelation.Coveredby;
                        }
                        else
                        {
                            return SpatialRelation.Touch;
                        }
                    }
                    else
                    {
                        // A line that crosses the outer ring is also reported as Coveredby.
                        return SpatialRelation.Coveredby;
                    }
                }
                else
                {
                    // No outer-ring contact: each hole is tested as its own polygon, and the first
                    // non-Disjoint answer is returned. A line inside a hole that also meets that
                    // hole's ring becomes Touch instead of Inside.
                    for (int i = 0; i < polygon.InnerRingCount; i++)
                    {
                        Line3D inerRing = polygon.GetInnerRing(i);
                        Polygon3D polygonInner = new Polygon3D(inerRing);
                        SpatialRelation relation = Relate(line, polygonInner, tolerance);
                        if (relation == SpatialRelation.Inside)
                        {
                            List<LineSegment3DInteraction> innerInteractions = inerRing.FindInteractions(line, tolerance);
                            if (innerInteractions.Count > 0)
                            {
                                return SpatialRelation.Touch;
                            }
                        }
                        if (relation != SpatialRelation.Disjoint)
                        {
                            return relation;
                        }
                    }
                    // Disjoint is returned when the outer ring is not met and every hole gives
                    // Disjoint, which includes a polygon with no holes.
                    return SpatialRelation.Disjoint;
                }
            }
        }
        /// <summary>
        /// 多边形和线的空间位置关系
        /// </summary>
        /// <param name="polygon">参照多边形</param>
        /// <param name="line">判断的线</param>
        /// <param name="tolerance">公差</param>
        /// <returns>空间位置关系</returns>
        public static SpatialRelation Relate(Polygon3D polygon, Line3D line, Tolerance tolerance)
        {
            // The result of the line–polygon test is mirrored: Coveredby becomes Covers and Inside
            // becomes Contains, while Touch, Disjoint and other values pass through unchanged.
            line.EnsureHasTree();
            SpatialRelation result = Relate(line, polygon, tolerance);
            switch (result)
            {
                case SpatialRelation.Coveredby:
                    result = SpatialRelation.Covers;
                    break;
                case SpatialRelation.Inside:
                    result = SpatialRelation.Contains;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 线和线的空间位置关系的处理
        /// </summary>
        /// <param name="lineOne"></param>
        /// <param name="lineTwo"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static SpatialRelation Relate(Line3D lineOne, Line3D lineTwo, Tolerance tolerance)
        {
            lineOne.EnsureHasTree();
            lineTwo.EnsureHasTree();

            // Lines with no segment interactions are Disjoint; every other result needs at least
            // one interaction.
            List<LineSegment3DInteraction> interactions = lineOne.FindInteractions(lineTwo, tolerance);
            if (interactions.Count > 0)
            {
                // Equality is tested only after an interaction is found, and before any crossing
                // check, so equal lines are never reported as crossing.
                if (lineOne.Equals(lineTwo, tolerance))
                {
                    return SpatialRelation.Equal;
                }
                foreach (LineSegment3DInteraction interaction in interactions)
                {
                    // Any interaction of type Intersect returns OverlapBdyDisjoint at once, before
                    // the containment and touch tests.
                    if (interaction.Type == Interaction3D.Intersect)
                    {
                        return SpatialRelation.OverlapBdyDisjoint;
                    }
                }
                // lineOne is Inside lineTwo when both endpoints of every segment of lineOne lie
                // within tolerance of lineTwo; only segment endpoints are checked, not the points
                // between them.
                bool container = true;
                foreach (LineSegment3D segment in lineOne)
                {
                    if (lineTwo.CalculateClosestPoint(segment.Start).Equals(segment.Start, tolerance) &&
                        lineTwo.CalculateClosestPoint(segment.End).Equals(segment.End, tolerance))
                    {
                        continue;
                    }
                    else
                    {
                        container = false;
                        break;
                    }
                }
                if (container)
                {
                    return SpatialRelation.Inside;
                }
                // The same endpoint test with the roles swapped gives Contains. Because Inside is
                // tested first, it wins if both tests pass for lines that are not Equal.
                bool included = true;
                foreach (LineSegment3D segment in lineTwo)
                {
                    if (lineOne.CalculateClosestPoint(segment.Start).Equals(segment.Start, tolerance) &&
                        lineOne.CalculateClosestPoint(segment.End).Equals(segment.End, tolerance))
                    {
                        continue;
                    }
                    else
                    {
                        included = false;
                        break;
                    }
                }
                if (included)
                {
                    return SpatialRelation.Contains;
                }
                // Touch when either line has an endpoint on the other. For collinear (0,0)-(2,0)
                // and (1,0)-(3,0), if the overlap is not reported as Intersect: (0,0) is off
                // lineTwo and (3,0) is off lineOne, so neither containment holds, but lineOne's
                // end (2,0) lies on lineTwo, giving Touch.
                if (lineTwo.CalculateClosestPoint(lineOne.Start).Equals(lineOne.Start, tolerance) ||
                    lineTwo.CalculateClosestPoint(lineOne.End).Equals(lineOne.End, tolerance) ||
                    lineOne.CalculateClosestPoint(lineTwo.Start).Equals(lineTwo.Start, tolerance) ||
                    lineOne.CalculateClosestPoint(lineTwo.End).Equals(lineTwo.End, tolerance))
                {
                    return SpatialRelation.Touch;
                }
                // Lines that meet without crossing, containment or a shared endpoint are reported
                // as OverlapBdyDisjoint.
                return SpatialRelation.OverlapBdyDisjoint;
            }
            else
            {
                return SpatialRelation.Disjoint;
            }
        }
        /// <summary>
        /// 面和面的空间位置关系的判断
        /// </summary>
        /// <param name="polygonOne">第一个面</param>
        /// <param name="polygonTwo">第二个面</param>
        /// <param name="tolerance">公差</param>
        /// <returns>空间关系</returns>
        public static SpatialRelation Relate(Polygon3D polygonOne, Polygon3D polygonTwo, Tolerance tolerance)
        {
            // Outer rings are compared first; the holes are examined only when at least one
            // polygon has any, and only to refine that first answer.
            SpatialRelation result = RelateNoInnerRing(polygonOne, polygonTwo, tolerance);
            if (polygonOne.InnerRingCount > 0 || polygonTwo.InnerRingCount > 0)
            {
                switch (result)
                {
                    case SpatialRelation.Contains:
                        // When outer rings give Contains, the holes of polygonOne decide how
                        // polygonTwo actually sits in it.
                        result = GetInnerRingContiansRelation(polygonOne, polygonTwo, tolerance);
                        break;
                    case SpatialRelation.Coveredby:
                        // Coveredby is kept unless some hole of polygonTwo meets polygonOne's
                        // outer ring other than by Touch or SuperPose, lies inside polygonOne, or
                        // meets a hole of polygonOne other than by Touch or SuperPose; each of
                        // these returns OverlapBdyDisjoint.
                        for (int i = 0; i < polygonTwo.InnerRingCount; i++)
                        {
                            Line3D innerRing = polygonTwo.GetInnerRing(i);
                            List<LineSegment3DInteraction> outerInteractions = polygonOne.OuterRing.FindInteractions(innerRing, tolerance);
                            if (outerInteractions.Count > 0)
                            {
                                foreach (LineSegment3DInteraction interaction in outerInteractions)
                                {
                                    if (interaction.Type != Interaction3D.Touch && interaction.Type != Interaction3D.SuperPose)
                                    {
                                        return SpatialRelation.OverlapBdyDisjoint;
                                    }
                                }
                            }
                            if (polygonOne.IsInPolygon(innerRing, tolerance))
                            {
                                return SpatialRelation.OverlapBdyDisjoint;
                            }
                            for (int j = 0; j < polygonOne.InnerRingCount; j++)
                            {
                                List<LineSegment3DInteraction> innerInteractions = innerRing.FindInteractions(polygonOne.GetInnerRing(j), tolerance);
                                if (innerInteractions.Count > 0)
                                {
                                    foreach (LineSegment3DInteraction interaction in innerInteractions)
                                    {
                                        if (interaction.Type != Interaction3D.Touch && interaction.Type != Interaction3D.SuperPose)
                                        {
                                            return SpatialRelation.OverlapBdyDisjoint;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case SpatialRelation.Covers:
                        // Covers is refined like Coveredby with the roles swapped: the holes of
                        // polygonOne are tested against polygonTwo's outer ring, interior and
                        // holes.
                        for (int i = 0; i < polygonOne.InnerRingCount; i++)
                        {
                            Line3D innerRing = polygonOne.GetInnerRing(i);
                            List<LineSegment3DInteraction> outerInteractions = polygonTwo.OuterRing.FindInteractions(innerRing, tolerance);
                            if (outerInteractions.Count > 0)
                            {
                                foreach (LineSegment3DInteraction interaction in outerInteractions)
                                {
                                    if (interaction.Type != Interaction3D.Touch && interaction.Type != Interaction3D.SuperPose)
                                    {
                                        return SpatialRelation.OverlapBdyDisjoint;
                                    }
                                }
                            }
                            if (polygonTwo.IsInPolygon(innerRing, tolerance))
                            {
                                return SpatialRelation.OverlapBdyDisjoint;
                            }
                            for (int j = 0; j < polygonTwo.InnerRingCount; j++)
                            {
                                List<LineSegment3DInteraction> innerInteractions = innerRing.FindInteractions(polygonTwo.GetInnerRing(j), tolerance);
                                if (innerInteractions.Count > 0)
                                {
                                    foreach (LineSegment3DInteraction interaction in innerInteractions)
                                    {
                                        if (interaction.Type != Interaction3D.Touch && interaction.Type != Interaction3D.SuperPose)
                                        {
                                            return SpatialRelation.OverlapBdyDisjoint;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case SpatialRelation.Equal:
                        // Polygons equal hole for hole stay Equal. Otherwise, for equal outer
                        // rings, any hole of polygonOne lying inside polygonTwo, or meeting any
                        // hole of polygonTwo, is reported as crossing; otherwise Equals stands.
                        if (polygonOne.Equals(polygonTwo, tolerance))
                        {
                            break;
                        }
                        for (int i = 0; i < polygonOne.InnerRingCount; i++)
                        {
                            Line3D innerRing = polygonOne.GetInnerRing(i);
                            if (polygonTwo.IsInPolygon(innerRing, tolerance))
                            {
                                return SpatialRelation.OverlapBdyDisjoint;
                            }
                            for (int j = 0; j < polygonTwo.InnerRingCount; j++)
                            {
                                if (innerRing.FindInteractions(polygonTwo.GetInnerRing(j), tolerance).Count > 0)
                                {
                                    return SpatialRelation.OverlapBdyDisjoint;
                                }
                            }
                        }
                        break;
                    case SpatialRelation.Inside:
                        // With the roles swapped, polygonTwo is treated as the container, and a
                        // Contains answer is turned back into Inside; Touch, OverlapBdyIntersect,
                        // OverlapBdyDisjoint and Disjoint are returned as they are.
                        result = GetInnerRingContiansRelation(polygonTwo, polygonOne, tolerance);
                        if (result == SpatialRelation.Contains)
                        {
                            result = SpatialRelation.Inside;
                        }
                        break;
                    default:
                        break;

                }
            }
            return result;
        }

        /// <summary>
        /// 判断有岛的的面的do包含关系
        /// </summary>
        /// <param name="one">第一个面</param>
        /// <param name="other">第二个面</param>
        /// <param name="tolerance">公差</param>
        /// <returns>返回的关系不会出现相等</returns>
        private static SpatialRelation GetInnerRingContiansRelation(Polygon3D one, Polygon3D other, Tolerance tolerance)
        {
            // Collects one or more relations from the holes of the containing polygon one, then
            // reduces them to a single answer. A hole that neither meets other nor contains any of
            // its area adds nothing.
            List<SpatialRelation> relations = new List<SpatialRelation>();
            bool isCopy = true;
            for (int i = 0; i < one.InnerRingCount; i++)
            {
                Line3D inerRing = one.GetInnerRing(i);
                // A hole that meets other's outer ring adds Touch if none of the contacts is an
                // Intersect, or OverlapBdyIntersect otherwise, and no further test is made for
                // that hole.
                List<LineSegment3DInteraction> outerInteractions = other.OuterRing.FindInteractions(inerRing, tolerance);
                if (outerInteractions.Count > 0)
                {
                    foreach (LineSegment3DInteraction interaction in outerInteractions)
                    {
                        if (interaction.Type == Interaction3D.Intersect)
                        {
                            isCopy = false;
                            break;
                        }
                    }
                    if (isCopy)
                    {
                        relations.Add(SpatialRelation.Touch);
                    }
                    else
                    {
                        relations.Add(SpatialRelation.OverlapBdyIntersect);
                    }
                    continue;
                }
                // other covering the hole's area adds OverlapBdyDisjoint; otherwise each hole of
                // other that meets this hole adds one OverlapBdyDisjoint.
                if (other.IsInPolygon(inerRing, tolerance))
                {
                    relations.Add(SpatialRelation.OverlapBdyDisjoint);
                }
                else
                {
                    for (int j = 0; j < other.InnerRingCount; j++)
                    {
                        if (inerRing.FindInteractions(other.GetInnerRing(j), tolerance).Count > 0)
                        {
                            relations.Add(SpatialRelation.OverlapBdyDisjoint);
                        }
                    }
                }
            }
            // If no hole interacts with other, the result depends only on whether other's outer
            // ring lies within one: Contains, or else Disjoint.
            if (relations.Count == 0)
            {
                if (one.IsInPolygon(other.OuterRing, tolerance))
                {
                    return SpatialRelation.Contains;
                }
                else
                {
                    return SpatialRelation.Disjoint;
                }
            }
            isCopy = true;
            // Precedence is OverlapBdyIntersect, then OverlapBdyDisjoint, then Touch. For [Touch,
            // OverlapBdyDisjoint] the answer is OverlapBdyDisjoint, for [Touch, Touch] it is
            // Touch, and any OverlapBdyIntersect returns at once.
            foreach (SpatialRelation relation in relations)
            {
                switch (relation)
                {
                    case SpatialRelation.OverlapBdyIntersect:
                        return relation;
                    case SpatialRelation.OverlapBdyDisjoint:
                        isCopy = false;
                        break;
                    default:
                        break;
                }
            }
            if (isCopy)
            {
                return SpatialRelation.Touch;
            }
            return SpatialRelation.OverlapBdyDisjoint;

        }
        /// <summary>
        /// 判断没有岛的面的相关关系
        /// </summary>
        /// <param name="one">第一个要判断的面</param>
        /// <param name="other">第二个要判断的面</param>
        /// <param name="tol">公差</param>
        /// <returns>点的相关关系</returns>
        private static SpatialRelation RelateNoInnerRing(Polygon3D one, Polygon3D other, Tolerance tol)
        {
            // Holes are ignored throughout; only the outer rings of the two polygons are compared.
            if (one.OuterRing.Equals(other.OuterRing, tol))
            {
                return SpatialRelation.Equal;
            }
            // other's ring lying within one's ring gives Covers if the rings share any
            // interaction, or Contains if they do not.
            if (one.IsInOuterRing(other.OuterRing, true, tol))
            {
                List<LineSegment3DInteraction> outerInteractions = one.OuterRing.FindInteractions(other.OuterRing, tol);
                return outerInteractions.Count > 0 ? SpatialRelation.Covers : SpatialRelation.Contains;
            }
            // The mirror case: one within other gives Coveredby when the rings meet, Inside when
            // they do not.
            if (other.IsInOuterRing(one.OuterRing, true, tol))
            {
                List<LineSegment3DInteraction> outerInteractions = other.OuterRing.FindInteractions(one.OuterRing, tol);
                return outerInteractions.Count > 0 ? SpatialRelation.Coveredby : SpatialRelation.Inside;
            }
            // Neither ring contains the other. extended ends up true only when there is at least
            // one interaction and none is an Intersect, which gives Touch.
            List<LineSegment3DInteraction> interactions = one.OuterRing.FindInteractions(other.OuterRing, tol);
            bool extended = true;
            foreach (LineSegment3DInteraction interaction in interactions)
            {
                if (interaction.Type == Interaction3D.Intersect)
                {
                    extended = false;
                    break;
                }
            }
            if (interactions.Count == 0)
            {
                extended = false;
            }
            if (extended)
            {
                return SpatialRelation.Touch;
            }
            else
            {
                // The plane is built from the first segment's start and end and the second
                // segment's end of one's outer ring, so that ring needs at least two segments.
                Plane oneFourPlane = new Plane(one.OuterRing[0].Start, one.OuterRing[0].End, one.OuterRing[1].End);
                // If other's ring lies in one's plane within tolerance, the rings are coplanar:
                // any interaction (by now including a crossing) gives OverlapBdyIntersect, and
                // none gives Disjoint.
                if (other.OuterRing.IsInTolerance(oneFourPlane, tol))
                {
                    if (interactions.Count > 0)
                    {
                        return SpatialRelation.OverlapBdyIntersect;
                    }
                    return SpatialRelation.Disjoint;
                }
                else
                {
                    // The rings are not coplanar: any contact between them is Touch.
                    if (interactions.Count > 0)
                    {
                        return SpatialRelation.Touch;
                    }
                    // With no contact, each straight segment of other's ring is intersected with
                    // one's plane, and the resulting point is tested against one.
                    foreach (LineSegment3D segment in other.OuterRing)
                    {
                        StraightSegment3D straightSegment = segment as StraightSegment3D;
                        if (straightSegment == null) continue;
                        double mileage = 0;
                        Point3D point = new Point3D();
                        if (Intersact(straightSegment.Straight, oneFourPlane, tol, out mileage, out point))
                        {

                            // A NaN mileage means the segment lies in the plane: Touch if both of
                            // its ends are inside one, otherwise the next segment is tried.
                            if (double.IsNaN(mileage))
                            {
                                if (one.IsInPolygon(segment.Start, tol) &&
                                    one.IsInPolygon(segment.End, tol))
                                {
                                    return SpatialRelation.Touch;
                                }
                                continue;
                            }
                            // A point where other's segment pierces one's plane that lies inside
                            // one gives OverlapBdyDisjoint.
                            if (one.IsInPolygon(point, tol))
                            {
                                return SpatialRelation.OverlapBdyDisjoint;
                            }
                        }
                    }
                    // Disjoint when no segment of other reaches the inside of one.
                    return SpatialRelation.Disjoint;
                }
            }
        }
        /// <summary>
        /// Intersects a line with a plane by writing the plane as n·x + d = 0. It returns false
        /// only when the line is parallel and off the plane; it returns true with t = NaN when the
        /// line lies in the plane, and true with a finite t and the intersection point otherwise.
        /// </summary>
        private static bool Intersact(Straight3D straight, Plane plane, Tolerance tol, out double t, out Point3D intersection)
        {
            // unit is the dot product of the line direction and the plane normal; zero means
            // parallel. It is compared against tol.Value directly, so the cutoff depends on the
            // lengths of both vectors.
            double unit = straight.Vector.DotProduct(plane.Normal);
            // d is chosen so that the plane's own point satisfies n·p + d = 0.
            double d = -plane.Normal.DotProduct(new Vector3D(plane.Point.X, plane.Point.Y, plane.Point.Z));//a*x1+b*y1+c*z1+d=0 
            Vector3D vector = new Vector3D(straight.Point.X, straight.Point.Y, straight.Point.Z);

            if (Math.Abs(unit) < Math.Abs(tol.Value)) //通过向量展开式将unit表示为一个未知数的式子t为0,认为不相交
            {
                intersection = Point3D.Undefined;
                if (Math.Abs(vector.DotProduct(plane.Normal) + d) < Math.Abs(tol.Value)) //t为NaN
                {
                    t = double.NaN;
                    return true;                                     // 直线在平面上 
                }
                t = double.NaN;
                return false;                                    // 直线在平面外 
            }

            // Solving n·(P0 + t·v) + d = 0 gives t. For the plane z = 0 (normal (0,0,1), point at
            // the origin, d = 0) and a line through (1,1,2) with direction (0,0,-1): unit = -1 and
            // t = -(2 + 0) / -1 = 2, so the intersection is (1,1,0).
            t = -(vector.DotProduct(plane.Normal) + d) / unit;

            straight.Vector.Multiply(t);
            // The intersection is formed from the line's point and its direction vector, with
            // Multiply(t) applied to that vector first.
            intersection = new Point3D(straight.Point, straight.Vector);
            return true;
        }
    }
}
