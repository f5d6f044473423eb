/*
 * Data holders for a 2D viewport box with its transform, for snap and pick results, offset pairs,
 * paper size and polyline geometry, plus a static helper for markup tools. The helper forwards
 * snap tolerance and line thickness queries to takeoff_2d_markup_utility, moves focus to the
 * viewer and resets the document tool to Select. Its private geometry tests read raw LcLPos2f
 * pointers. They check whether a point lies in a rectangle and whether a segment lies in or
 * crosses one, and they map low-level pick types and result flags to SnapModelType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Pairs a 2D bounding box with a Matrix3 transform. Both can be replaced through the setters,
    /// and MinPoint and MaxPoint always read from the box currently held.
    /// </summary>
    public class Takeoff2DViewport
    {
        Matrix3 m_trans;
        BoundingBox2D m_box;
        
        public Takeoff2DViewport(BoundingBox2D box, Matrix3 trans)
        {
            m_box = box;
            m_trans = trans;
        }

        /// <summary>
        /// GC.KeepAlive keeps this instance reachable until the corner has been read; ToString and
        /// GetHashCode follow the same pattern.
        /// </summary>
        public Point2D MinPoint { get { Point2D v = m_box.Min; GC.KeepAlive(this); return v; } }
        public Point2D MaxPoint { get { Point2D v = m_box.Max; GC.KeepAlive(this); return v; } }

        public Matrix3 Transform
        {
            get { return m_trans; }
            set { m_trans = value; }
        }
        public BoundingBox2D Box
        {
            get { return m_box; }
            set { m_box = value; }
        }

        /// <summary>
        /// The result is the transform text, then a single space, then the box text.
        /// </summary>
        public override string ToString()
        {
            string boxText = m_box.ToString();
            string separator = " ";
            string result = m_trans.ToString() + separator + boxText;
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Only the transform is hashed. Equals requires equal transforms, so equal viewports still
        /// get equal hashes, while viewports that differ only in their box collide.
        /// </summary>
        public override int GetHashCode()
        { int v = m_trans.GetHashCode(); GC.KeepAlive(this); return v; }
        /// <summary>
        /// Two viewports are equal only when the transform, the box minimum and the box maximum all
        /// match. A null or non-viewport argument gives false. Min and max are compared through
        /// Point2D's Equals(object).
        /// </summary>
        public override bool Equals(object obj)
        {
            Takeoff2DViewport r = obj as Takeoff2DViewport;
            if (r == null) return false;
            if (m_trans.Equals(r.m_trans))
            {
                Point2D min = m_box.Min;
                if (min.Equals((object)r.m_box.Min))
                {
                    Point2D max = m_box.Max;
                    if (max.Equals((object)r.m_box.Max))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Holds one snap result: the 3D hit point, the normal there and the kind of feature snapped
    /// to. TakeoffPickGeometryResult holds the same three values plus path figures.
    /// </summary>
    public class TakeoffSnapModelResult
    {
        public Point3D Point
        {
            get { return m_point; }
            set { m_point = value; }
        }
        public UnitVector3D Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }
        public SnapModelType SnapModelType
        {
            get { return m_snapModelType; }
            set { m_snapModelType = value; }
        }
        
        Point3D m_point;
        UnitVector3D m_normal;
        SnapModelType m_snapModelType;
    }

    public class TakeoffVectorPair
    {
        public Vector3D Offset1
        {
            get { return m_Offset1; }
            set { m_Offset1 = value; }
        }

        public Vector3D Offset2
        {
            get { return m_Offset2; }
            set { m_Offset2 = value; }
        }

        private Vector3D m_Offset1;
        private Vector3D m_Offset2;
    }

    public class TakeoffPaperSize
    {
        public double Width
        {
            get { return m_fSheetWidth; }
            set { m_fSheetWidth = value; }
        }

        public double Height
        {
            get { return m_fSheetHeight; }
            set { m_fSheetHeight = value; }
        }

        private double m_fSheetWidth;
        private double m_fSheetHeight;
    }

    /// <summary>
    /// Points starts as an empty list, but the setter accepts any list, including null.
    /// </summary>
    public class TakeoffGeometrySegment
    {
        public TakeoffGeometrySegment()
        {
            m_points = new List<Point2D>();
        }
        public IList<Point2D> Points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        private IList<Point2D> m_points;
    }

    /// <summary>
    /// A new figure has no segments, is a line strip (IsLineStrip true) and is open (IsClosed keeps
    /// the bool default of false).
    /// </summary>
    public class TakeoffGeometryPathFigure
    {
        public TakeoffGeometryPathFigure()
        {
            m_segments = new List<TakeoffGeometrySegment>();
            m_isLineStrip = true;
        }

        public IList<TakeoffGeometrySegment> Segments
        {
            get { return m_segments; }
            set { m_segments = value; }
        }

        public bool IsLineStrip
        {
            get { return m_isLineStrip; }
            set { m_isLineStrip = value; }
        }

        public bool IsClosed
        {
            get { return m_isClosed; }
            set { m_isClosed = value; }
        }

        private IList<TakeoffGeometrySegment> m_segments;
        private bool m_isLineStrip;
        private bool m_isClosed;
    }

    /// <summary>
    /// Combines a snap hit with the picked geometry as path figures; PathFigures starts empty.
    /// </summary>
    public class TakeoffPickGeometryResult
    {
        public TakeoffPickGeometryResult()
        {
            m_lines = new List<TakeoffGeometryPathFigure>();
        }

        public IList<TakeoffGeometryPathFigure> PathFigures
        {
            get { return m_lines; }
            set { m_lines = value; }
        }
        
        public Point3D Point
        {
            get { return m_point; }
            set { m_point = value; }
        }
        public UnitVector3D Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }
        public SnapModelType SnapModelType
        {
            get { return m_snapModelType; }
            set { m_snapModelType = value; }
        }
        
        private Point3D m_point;
        private UnitVector3D m_normal;
        private SnapModelType m_snapModelType;
        private IList<TakeoffGeometryPathFigure> m_lines;
    }

    public class TakeoffPickGeometryLineSeg
    {
        public TakeoffPickGeometryLineSeg(Point2D start, Point2D end)
        {
            m_start = start;
            m_end = end;
        }

        public TakeoffPickGeometryLineSeg()
        {
        }

        public Point2D Start
        {
            get { return m_start; }
            set { m_start = value; }
        }
        public Point2D End
        {
            get { return m_end; }
            set { m_end = value; }
        }

        private Point2D m_start;
        private Point2D m_end;
    }

    /// <summary>
    /// Unlike TakeoffGeometrySegment, Points is exposed as a concrete List&lt;Point2D&gt;; it also
    /// starts empty.
    /// </summary>
    public class TakeoffGeometryPolygon
    {
        public TakeoffGeometryPolygon()
        {
            m_points = new List<Point2D>();
        }

        public List<Point2D> Points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        private List<Point2D> m_points;
    }

    public class Takeoff2DMarkupUtility
    {
        private static int ARC_SIZE = 25;
        private static int m_last_option_changed_id = 0;

        public static void EndGL()
        {
            
        }

        public static double GetSnapTolerance()
        {
            double Result;
            
            Result = takeoff_2d_markup_utility.GetSnapTolerance();
            
            return Result;
        }

        public static int GetLineThickness()
        {
            int Result;
            
            Result = takeoff_2d_markup_utility.GetLineThickness();

            return Result;
        }

        /// <summary>
        /// When GetViewer returns null, no focus change is attempted.
        /// </summary>
        public static unsafe void SetFocusOnViewerWindow()
        {
            LcOwViewer* viewer = LcOwViewer.GetViewer();
            if (viewer != null)
            {
                LcOwViewer.SetFocus(viewer);
            }
        }

        /// <summary>
        /// Calls SetTool back to Navisworks Select Tool, in case document pointer is invalid.
        /// </summary>
        public static void ResetToolBackToNavisworksSelect(Autodesk.Pelvotor.Api.Document document)
        {
            // A null document is ignored; otherwise the document's active tool is set to Select.
            if (document != null)
            {
                document.State.SetTool(Tool.Select);
            }
        }

        /// <summary>
        /// Tests whether a segment touches or crosses an axis-aligned rectangle with inclusive
        /// bounds. Example: the segment (0,0)-(2,2) against x 1..3, y -1..0.5 passes the first
        /// rejection. Then a=2, b=-2, c=0 give corner values 4, 1, 5 and 8, all positive, so the
        /// method returns false.
        /// </summary>
        unsafe private static bool IsSegmentIntersectRect(LcLPos2f* start, LcLPos2f* end, double rect_min_x, double rect_max_x, double rect_min_y, double rect_max_y)
        {
            // Corner values within this tolerance of zero count as lying on the line, so a segment
            // that grazes a corner counts as an intersection.
            double tolerance = LcLVec.GetResabs();

            // both end points lie beyond the same side of the rectangle
            if ((start[0][0] < rect_min_x && end[0][0] < rect_min_x) ||
                (start[0][0] > rect_max_x && end[0][0] > rect_max_x) ||
                (start[0][1] < rect_min_y && end[0][1] < rect_min_y) ||
                (start[0][1] > rect_max_y && end[0][1] > rect_max_y))
            {
                return false;
            }

            // implicit line equation a*x + b*y + c = 0 through both end points
            double a = end[0][1] - start[0][1];
            // With a = dy and b = -dx, c is chosen so that both end points evaluate to zero.
            double b = start[0][0] - end[0][0];
            double c = start[0][1] * end[0][0] - start[0][0] * end[0][1];

            double a_min_x = a * rect_min_x;
            double b_min_y = b * rect_min_y;
            // The corner checks must run before the sign test. A line through a corner leaves that
            // corner near zero, and the strict > 0.0 comparison could then put all four corners on
            // one side and wrongly reject the segment.
            double corner_min_min = b_min_y + a_min_x + c;
            if (corner_min_min >= -tolerance && corner_min_min <= tolerance)
                return true;

            double b_max_y = b * rect_max_y;
            double corner_min_max = b_max_y + a_min_x + c;
            if (corner_min_max >= -tolerance && corner_min_max <= tolerance)
                return true;

            double a_max_x = a * rect_max_x;
            double corner_max_max = a_max_x + b_max_y + c;
            if (corner_max_max >= -tolerance && corner_max_max <= tolerance)
                return true;

            double corner_max_min = a_max_x + b_min_y + c;
            if (corner_max_min >= -tolerance && corner_max_min <= tolerance)
                return true;

            // all corners on the same side of the line means no intersection
            bool side = corner_min_min > 0.0;
            if (side == (corner_min_max > 0.0) && side == (corner_max_max > 0.0) && side == (corner_max_min > 0.0))
                return false;

            // Some corner lies on each side of the line. The earlier span rejection already ruled
            // out segments that stop short of the rectangle, so the segment reaches it.
            return true;
        }

        /// <summary>
        /// Pick types other than triangle, point or line give None. For triangles, pick_results is
        /// tested against three masks. No bit of 0x77 set means the face itself; any bit of 0x07
        /// counts as an edge first; otherwise a bit of 0x70 means a vertex. Example: 0x11 has bits
        /// in both groups and yields TriangleEdge, while 0x08 shares no bit with 0x77 and yields
        /// Triangle.
        /// </summary>
        unsafe private static SnapModelType GetSnapType(LcOcPickTraversal.PickType pick_type, int pick_results)
        {
            SnapModelType v = SnapModelType.None;
            if (pick_type == LcOcPickTraversal.PickType._Triangle)
            {
                if ((pick_results & 0x77) == 0)
                    v = SnapModelType.Triangle;
                else if ((pick_results & 0x07) != 0)
                    v = SnapModelType.TriangleEdge;
                else if ((pick_results & 0x70) != 0)
                    v = SnapModelType.TriangleVertex;
            }
            else if (pick_type == LcOcPickTraversal.PickType._Point)
                v = SnapModelType.Point;
            else
                v = (pick_type == LcOcPickTraversal.PickType._Line) ? SnapModelType.Line : v;
            
            return v;
        }
        /// <summary>
        /// All four sides are inclusive, so border points count as inside. Element 0 is x and
        /// element 1 is y.
        /// </summary>
        unsafe private static bool IsPointInRect(LcLPos2f* point, double rect_min_x, double rect_max_x, double rect_min_y, double rect_max_y)
        {
            bool inside = point[0][0] >= rect_min_x && point[0][0] <= rect_max_x && point[0][1] >= rect_min_y && point[0][1] <= rect_max_y;
            return inside;
        }
        /// <summary>
        /// With contained set, both end points must lie inside the inclusive bounds, and since the
        /// rectangle is convex this keeps the whole segment inside. Otherwise any touch or crossing
        /// is enough.
        /// </summary>
        unsafe private static bool IsSegmentInOrIntersectRect(LcLPos2f* start, LcLPos2f* end, double rect_min_x, double rect_max_x, double rect_min_y, double rect_max_y, bool contained)
        {
            if (contained)
            {
                bool inside = start[0][0] >= rect_min_x && start[0][0] <= rect_max_x && start[0][1] >= rect_min_y && start[0][1] <= rect_max_y &&
                              end[0][0] >= rect_min_x && end[0][0] <= rect_max_x && end[0][1] >= rect_min_y && end[0][1] <= rect_max_y;
                return inside;
            }
            else
            {
                return IsSegmentIntersectRect(start, end, rect_min_x, rect_max_x, rect_min_y, rect_max_y);
            }
        }
    }
}
