/*
 * Renders a hatch pattern to an Image. GenerateImage first looks for a bundled resource named
 * after the hatch and otherwise paints a new bitmap through DrawHatch. DrawHatch fills the clip
 * white, then for each pattern line draws parallel copies stepped by that line's deltas, first
 * downward from the origin and then upward, until a copy no longer meets the clip. Each copy is
 * Y-flipped into screen space, tested against the clip edges by segment intersection, stretched
 * across the clip and, when the line has dash pairs, broken up by drawing its gaps in white.
 */
using System;
using System.Linq;
using System.Drawing;
using Autodesk.Takeoff.Core.Tools.Hatch;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Tools.Hatch
{
    static class AutoCADHatchImageBuilder
    {
        public static Image GenerateImage(ITakeoffHatchData hatch, Size size)
        {
            Image resultImage = null;
            if (resultImage == null)
            {
                // Resource names use underscores where hatch names use hyphens, so a hatch named
                // "A-B" is looked up as "A_B".
                string resString = hatch.Name.Replace("-", "_");
                // A resource image is returned at its own size; the size argument is only used for
                // the drawn fallback.
                var tempImg = Properties.Resources.ResourceManager.GetObject(resString) as Image;
                if (tempImg != null)
                    resultImage = tempImg;
            }

            if (resultImage == null)
            {
                resultImage = new Bitmap(size.Width, size.Height);
                // If drawing throws, the exception is swallowed and the bitmap is returned with
                // whatever was drawn before the failure.
                try
                {
                    using (var graph = Graphics.FromImage(resultImage))
                    {
                        DrawHatch(graph, hatch);
                    }
                }
                catch (Exception)
                {
                }
            }

            return resultImage;
        }

        public static void DrawHatch(Graphics g, ITakeoffHatchData hatch)
        {
            if (g == null || hatch == null || hatch.Lines == null)
            {
                return;
            }
            // Everything is measured from the visible clip, so the output fills whatever area the
            // Graphics exposes, for example the whole bitmap made in GenerateImage.
            g.FillRectangle(Brushes.White, g.VisibleClipBounds);
            float width = g.VisibleClipBounds.Width;
            float height = g.VisibleClipBounds.Height;
            int deltaLine = 1;
            RectangleF clip = g.VisibleClipBounds;
            foreach (AutoCADLine line in hatch.Lines)
            {
                // When both deltas are zero, each offset would give the same line and the offset
                // loop would never move off it, so such lines are skipped.
                if (MathUtilities.CompareDoubleWithPrecision(line.DeltaX, 0d) == 0 && MathUtilities.CompareDoubleWithPrecision(line.DeltaY, 0d) == 0)
                {
                    continue;
                }
                int offset = 0;
                bool offsetDown = true;
                // Offset starts at 0 and walks down by 1 for each drawn copy. The first miss below
                // zero switches to offset 1 and walks up, and the first miss going up ends the
                // loop. If the copy at 0 itself misses, the walk still tries -1 before turning
                // upward.
                while (true)
                {
                    var angle = line.Angle;
                    var deltaY = line.DeltaY;
                    var deltaX = line.DeltaX;

                    // Angle goes straight into Math.Cos and Math.Sin, which treat it as radians.
                    // At zero the raw deltas are used as they are.
                    if (line.Angle != 0)
                    {
                        deltaY = line.DeltaY * Math.Cos(line.Angle) + line.DeltaX * Math.Sin(line.Angle);
                        deltaX = (deltaY - line.DeltaY / Math.Cos(line.Angle)) / Math.Tan(line.Angle);
                    }

                    // The end point lies the larger clip side away from the start, along the angle.
                    // The segment only needs a direction and enough length to meet the clip,
                    // because RefineLine later stretches it across the whole clip.
                    double span = Math.Max(width, height);
                    PointF s = new PointF((float)RefineWithPrecision(line.OriginalX + deltaX * offset), (float)RefineWithPrecision(line.OriginalY + deltaY * offset)),
                        e = new PointF((float)RefineWithPrecision(line.OriginalX + span * Math.Cos(angle) + deltaX * offset), (float)RefineWithPrecision(line.OriginalY + span * Math.Sin(angle) + deltaY * offset));
                    s = TransformCoordinates(clip, s);
                    e = TransformCoordinates(clip, e);
                    // Copies that miss the clip are not drawn; a miss only changes direction or
                    // ends the walk.
                    if (!ContainsLine(clip, s, e))
                    {
                        if (!offsetDown)
                        {
                            break;
                        }
                        else
                        {
                            if (offset == 0)
                            {
                                offset = offset - deltaLine;
                            }
                            else
                            {
                                offsetDown = false;
                                offset = deltaLine;
                            }
                        }
                    }
                    else
                    {
                        RefineLine(clip, ref s, ref e);
                        g.DrawLine(Pens.Black, s, e);
                        // Dashes are read in pairs of dash length and gap, so a list with an odd
                        // count is ignored and the line stays solid.
                        if (line.Dashes != null && line.Dashes.Length % 2 == 0)
                        {
                            // A zero dash length falls back to 0.125 so that it still moves the
                            // walk forward.
                            double dashLen = 0.125;
                            PointF start = s;
                            // The walk follows the drawn line from s to e, whose Y is already flipped.
                            double length = Math.Sqrt(Distance(s, e));
                            double cos = (e.X - s.X) / length, sin = (e.Y - s.Y) / length;
                            // The pattern repeats until the walk point lies farther from s than e
                            // does; the last pair may run past e.
                            while (!ExtendLine(s, e, start))
                            {
                                for (int i = 0; i < line.Dashes.Length; i += 2)
                                {
                                    double dash = dashLen;
                                    if (line.Dashes[i] != 0)
                                    {
                                        dash = line.Dashes[i];
                                    }
                                    PointF d1 = new PointF((float)(start.X + dash * cos), (float)(start.Y + dash * sin));
                                    // d2 is d1 moved by minus the gap value, so a negative gap
                                    // puts d2 further along the line. The white segment from d1 to
                                    // d2 then blanks out that gap.
                                    PointF d2 = new PointF((float)(d1.X + -1 * line.Dashes[i + 1] * cos), (float)(d1.Y + -1 * line.Dashes[i + 1] * sin));
                                    start = d2;

                                    g.DrawLine(Pens.White, d1, d2);
                                }
                            }
                        }
                        // The offset keeps moving in the current direction, down (more negative)
                        // or up, after each drawn copy.
                        offset = offsetDown ? offset - deltaLine : offset + deltaLine;
                    }
                }
            }
        }

        private static bool ContainsLine(RectangleF rec, PointF p1, PointF p2)
        {
            // A cheap bounding-box test rejects segments that are nowhere near the clip before the
            // four edge tests.
            RectangleF l = new RectangleF(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
            if (!rec.IntersectsWith(l))
            {
                return false;
            }
            // The segment counts as meeting the clip if it touches any of the four edges, taken in
            // order top, right, bottom, left.
            if (IntersectWith(new PointF(rec.Left, rec.Top), new PointF(rec.Right, rec.Top), p1, p2))
            {
                return true;
            }
            if (IntersectWith(new PointF(rec.Right, rec.Top), new PointF(rec.Right, rec.Bottom), p1, p2))
            {
                return true;
            }
            if (IntersectWith(new PointF(rec.Right, rec.Bottom), new PointF(rec.Left, rec.Bottom), p1, p2))
            {
                return true;
            }
            if (IntersectWith(new PointF(rec.Left, rec.Bottom), new PointF(rec.Left, rec.Top), p1, p2))
            {
                return true;
            }
            return false;
        }

        private static bool IntersectWith(PointF p1, PointF p2, PointF q1, PointF q2)
        {
            double d1 = Direction(q1, q2, p1);
            double d2 = Direction(q1, q2, p2);
            double d3 = Direction(p1, p2, q1);
            double d4 = Direction(p1, p2, q2);
            // Returns true when the endpoints of either segment lie on opposite sides of the other
            // segment's line.
            if (d1 * d2 < 0 || d3 * d4 < 0)
            {
                return true;
            }
            // A zero direction means the point is collinear with the other segment, so the
            // bounding-range check decides whether it actually lies on it.
            if (d1 == 0 && OnSegment(q1, q2, p1))
            {
                return true;
            }
            if (d2 == 0 && OnSegment(q1, q2, p2))
            {
                return true;
            }
            if (d3 == 0 && OnSegment(p1, p2, q1))
            {
                return true;
            }
            if (d4 == 0 && OnSegment(p1, p2, q1))
            {
                return true;
            }
            return false;
        }

        private static double Direction(PointF pi, PointF pj, PointF pk)
        {
            // The sign of this cross product shows which side of the line pi–pj the point pk lies
            // on; only the signs of products of these values are used.
            return Multi(pi, pk, pi, pj);
        }

        private static bool OnSegment(PointF pi, PointF pj, PointF pk)
        {
            // Only checks the bounding range, so it is meaningful only once collinearity has
            // already been established.
            if (Math.Min(pi.X, pj.X) <= pk.X && pk.X <= Math.Max(pi.X, pj.X) && Math.Min(pi.Y, pj.Y) <= pk.Y && pk.Y <= Math.Max(pi.Y, pj.Y))
            {
                return true;
            }
            return false;
        }

        private static double Multi(PointF p1, PointF p2, PointF q1, PointF q2)
        {
            return (p2.X - p1.X) * (q1.Y - q2.Y) - (q1.X - q2.X) * (p2.Y - p1.Y);
        }

        static int CompareDoubleWithPrecision(double num1, double num2)
        {
            double precision = .00001;
            // Numbers within 0.00001 of each other, exclusive, compare as equal; for example,
            // 2.000003 against 2 gives 0.
            if (num2 - Math.Abs(precision) < num1 && num1 < num2 + Math.Abs(precision))
                return 0;
            return num1.CompareTo(num2);
        }

        static double RefineWithPrecision(double number)
        {
            double intNumber = Math.Round(number);
            // Snaps near-integers, so 2.000003 becomes 2 while 2.4 is returned unchanged.
            if (CompareDoubleWithPrecision(intNumber, number) == 0)
                return intNumber;
            return number;
        }

        private static bool ExtendLine(PointF p1, PointF p2, PointF start)
        {
            // Both sides are squared distances, which compare the same way as the true distances
            // without needing a square root.
            if (Distance(p1, start) > Distance(p1, p2))
            {
                return true;
            }

            return false;
        }

        private static double Distance(PointF p1, PointF start)
        {
            // Returns the squared distance; callers take Math.Sqrt when they need the length
            // itself.
            return (start.X - p1.X) * (start.X - p1.X) + (start.Y - p1.Y) * (start.Y - p1.Y);
        }

        private static void RefineLine(RectangleF clip, ref PointF p1, ref PointF p2)
        {
            // Vertical and horizontal segments are stretched across the clip directly, which
            // avoids dividing by zero in the slope.
            if (p1.X == p2.X)
            {
                p1.Y = clip.Top;
                p2.Y = clip.Bottom;
                return;
            }
            if (p1.Y == p2.Y)
            {
                p1.X = clip.Left;
                p2.X = clip.Right;
                return;
            }
            // Slope and intercept of the line through both points. For example, s=(0,0), e=(10,10)
            // with clip Left 0 and Right 50 gives slope 1, intercept 0 and endpoints (0,0) and
            // (50,50); the Y values may lie outside the clip.
            double line = (p1.Y - p2.Y) / (p1.X - p2.X);
            double k = (p2.X * p1.Y - p1.X * p2.Y) / (p2.X - p1.X);
            p1 = new PointF((float)RefineWithPrecision(clip.Left), (float)RefineWithPrecision(line * clip.Left + k));
            p2 = new PointF((float)RefineWithPrecision(clip.Right), (float)RefineWithPrecision(line * clip.Right + k));
        }

        private static PointF TransformCoordinates(RectangleF clip, PointF p1)
        {
            // Flips Y so that pattern Y grows upward on screen; with a clip height of 100, y=20
            // becomes 80.
            return new PointF(p1.X, clip.Height - p1.Y);
        }
    }
}
