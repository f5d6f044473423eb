/*
 * Finds which drawing view a sheet point, centerline or centermark belongs to, and looks up layers
 * and dimension styles by name with fallbacks. For a point, each view converts it into its own
 * space and tests it against the view's bounds, or against the fence circle for circular detail
 * views. A centerline or centermark finds its view through the drawing curve it is attached to. If
 * it was placed freely on the sheet, the code collects the views around a test point and takes the
 * first. Lookups that match nothing return null, an empty array or a default, but GetDrawingView
 * on an intent whose geometry is none of the handled types throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.iLogic.Core;
using Inventor;

namespace Autodesk.FromIntent.InventorUtils
{
    public static class DrawingDocumentUtil
    {
        /// <summary>
        /// Tests a point given in the view's own space against the view. Width and Height are
        /// treated as centred on the view origin, so the box runs from minus half to plus half on
        /// each axis, widened by the tolerance.
        /// </summary>
        public static bool PointInView(DrawingView pView, Point2d pViewPt, double tolerance)
        {
            double pX = pViewPt.X, pY = pViewPt.Y;
            double hW = pView.Width / 2, nhW = -hW;
            double hH = pView.Height / 2, nhH = -hH;
            // The point and the tolerance are both multiplied by the view scale before comparison:
            // scale 2 and tolerance 0.001 give tol 0.002 and turn point (2, 1) into (4, 2).
            double s = pView.Scale;
            double tol = tolerance * s;
            pX *= s;
            pY *= s;

            bool ret;
            DetailDrawingView detailView = pView as DetailDrawingView;
            if (detailView != null && detailView.CircularFence)
            {
                //get the circle in sheet space and compute if how far the point is
                var parent = detailView.ParentView;
                // Scale and tolerance are recomputed from the parent view, because the point is
                // mapped through the parent into sheet space and measured against the fence there.
                s = parent.Scale;
                tol = tolerance * s;
                Point2d sheetPtIP = parent.DrawingViewToSheetSpace(pViewPt);
                Point2d center = detailView.FenceCenter;
                double r = detailView.FenceRadius;
                ret = sheetPtIP.DistanceTo(center) < (r + tol);
            }
            else
            {
                // The comparisons are strict: with Width 10, Height 6 and scaled point (4, 2), 4
                // lies in (-5.002, 5.002) and 2 in (-3.002, 3.002), so the point counts as inside.
                ret = (pX > nhW-tol) && (pX< hW+tol) && (pY > nhH - tol) && (pY < hH + tol);
            }
            
            return ret; 
        }

        /// <summary>
        /// Returns every view whose bounds contain the sheet point, in the order the sheet's
        /// DrawingViews collection yields them. Overlapping views all appear, callers here take the
        /// first element, and an empty array means no view matched.
        /// </summary>
        public static DrawingView[] CollectViews(Point2d sheetPoint, Sheet sheet, double tolerance)
        {
            List<DrawingView> result = new List<DrawingView>();
            foreach (DrawingView v in sheet.DrawingViews)
            {
                Point2d drawingViewPt = v.SheetToDrawingViewSpace(sheetPoint);
                if (PointInView(v, drawingViewPt, tolerance))
                {
                    result.Add(v);
                }
            }
            return result.ToArray();

        }

        
        /// <summary>
        /// Dispatches on the intent's geometry: a drawing curve gives its parent view directly,
        /// while centerlines and centermarks go through their own overloads, which may return null.
        /// </summary>
        public static DrawingView GetDrawingView(GeometryIntent intent)
        {
            if(intent == null)
                throw new ArgumentNullException(nameof(intent));
            DrawingCurve dc = intent.Geometry as DrawingCurve;
            if (dc != null)
                return dc.Parent;
            Centerline cl = intent.Geometry as Centerline;
            if (cl != null)
                return GetDrawingView(cl);
            Centermark cm = intent.Geometry as Centermark;
            if (cm != null)
                return GetDrawingView(cm);

            //this shouldn't happen but we need everything to be covered
            throw new ArgumentOutOfRangeException(nameof(intent));
        }

        /// <summary>
        /// Resolves the view according to the centerline type; any other type, or a case where
        /// nothing matches, returns null.
        /// </summary>
        public static DrawingView GetDrawingView(Centerline cl)
        {
            CenterlineTypeEnum clType = cl.CenterlineType;
            if (clType == CenterlineTypeEnum.kCenterlineOffset)
            {
                //kCenterlineOffset defined by two fit points (or a combination of fitpoints, centermarks
                //and skeletal centerpoints) and an offset position that defines a new line paralel to 
                //the centerline going through the offset position.
                foreach (object fitPoint in cl.FitPoints)
                {
                    // Only the first fit point that is a centermark or a geometry intent decides
                    // the view; other kinds of fit point are skipped, and an intent fit point is
                    // taken to hold a drawing curve.
                    if (fitPoint is Centermark mark)
                        return GetDrawingView(mark);
                    if (fitPoint is GeometryIntent intent)
                        return (intent.Geometry as DrawingCurve).Parent;
                }
            } else if (clType == CenterlineTypeEnum.kCenterlineTwoLine)
            {
                //CenterlineTwoLine defined by intersection of two lines
                cl.GetBisectorEntities(out var firstGeo, out _);
                // Only the first bisector entity is used, and its geometry is taken as a drawing
                // curve.
                return (firstGeo.Geometry as DrawingCurve).Parent;
            } else if (clType == CenterlineTypeEnum.kCenterlineTwoPoint)
            {
                //this is a 'centerline through two points' - easiest to determine from a midpoint
                var ptStart = cl.StartPoint;
                var ptEnd = cl.EndPoint;
                // Uses the midpoint of the two ends, so start (0, 0) and end (4, 2) give (2, 1).
                // That point is then looked up among the sheet's views with a 0.001 tolerance, and
                // the first match wins.
                var testPoint = iLogicCentral.Instance.InventorServerObject.TransientGeometry
                    .CreatePoint2d((ptStart.X + ptEnd.X)/2, (ptStart.Y+ptEnd.Y)/2);
                var sheet = cl.Parent;
                var views = CollectViews(testPoint, sheet, tolerance: 0.001);
                if (views.Length >= 1) return views[0];
            }

            return null;
        }
        
        /// <summary>
        /// Attached centermarks resolve through their drawing curve and generic ones by their
        /// position on the sheet; other centermark types fall through to null.
        /// </summary>
        public static DrawingView GetDrawingView(Centermark cm)
        {
            CentermarkTypeEnum cmType = cm.CentermarkType;
            switch (cmType)
            {
                case CentermarkTypeEnum.kDrawingCurveCentermark:
                    var geoIntent = cm.AttachedEntity as GeometryIntent;
                    return (geoIntent.Geometry as DrawingCurve).Parent;
                case CentermarkTypeEnum.kGenericCentermark:
                    //a generic centermark will be added to the sheet - we need to find the view by position
                    var testPoint = cm.Position;
                    Sheet s = cm.Parent as Sheet;
                    IList<DrawingView> drawingViews = CollectViews(testPoint, s, 0.001);
                    // If no view contains the position but the sheet has exactly one view, that
                    // view is used; Inventor collections are indexed from 1, so [1] is that single
                    // item.
                    if (drawingViews.Count >= 1) return drawingViews[0];
                    //fallback - assuming a single view on the sheet
                    if (drawingViews.Count == 0 && s.DrawingViews.Count == 1)
                        return s.DrawingViews[1];
                    break;
            }

            return null;
        }

        /// <summary>
        /// Tries the name as given, then with "1:" prefixed, and returns defaultLayer only when
        /// neither lookup matches.
        /// </summary>
        public static Layer FindLayer(DrawingDocument doc, string layerName, Layer defaultLayer)
        {
            Layer result = FindLayer(doc, layerName);
            if (result != null) return result;
            result = FindLayer(doc, "1:" + layerName);
            if (result != null) return result;
            return defaultLayer;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Inventor's")]
        static Layer FindLayer(DrawingDocument doc, string layerName)
        {
            // A null or empty name matches nothing.
            if(string.IsNullOrEmpty(layerName))
                return null;
            // Compares case-insensitively against both Name and InternalName; the first layer in
            // collection order that matches either one wins.
            foreach (Layer l in doc.StylesManager.Layers)
            {
                if(string.Equals(layerName, l.Name, StringComparison.OrdinalIgnoreCase))
                    return l;
                if(string.Equals(layerName, l.InternalName, StringComparison.OrdinalIgnoreCase))
                    return l;
            }
            return null;
        }

        /// <summary>
        /// An empty name, or one that matches no style's Name or InternalName (compared
        /// case-insensitively), falls back to the active standard's default linear dimension style
        /// instead of failing.
        /// </summary>
        public static DimensionStyle FindDimensionStyle(DrawingDocument doc, string styleName)
        {
            if(string.IsNullOrEmpty(styleName))
                return doc.StylesManager.ActiveStandardStyle.ActiveObjectDefaults.LinearDimensionStyle;
            foreach (DimensionStyle s in doc.StylesManager.DimensionStyles)
            {
                if(string.Equals(styleName, s.Name, StringComparison.OrdinalIgnoreCase))
                    return s; 
                if(string.Equals(styleName, s.InternalName, StringComparison.OrdinalIgnoreCase))
                    return s; 
            }
            return doc.StylesManager.ActiveStandardStyle.ActiveObjectDefaults.LinearDimensionStyle;
        }
    }
}
