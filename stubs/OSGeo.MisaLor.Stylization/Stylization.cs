// Stands in for the map platform's (OSGeo.MisaLor) native stylization library, which the style
// preview drives through native pointers: the renderers, symbol managers and rendering defaults
// are empty handles, and the renderer draws a plain sample of a point, line, area or label style.
using System.Drawing;
using System.Drawing.Drawing2D;

public partial struct RS_Color { public int red, green, blue, alpha; }
public partial struct RS_MarkerDef { }
public partial struct RS_TextDef { }
public partial struct TextBuffer { }
public partial struct Renderer { }
public partial struct SE_Renderer { }
public partial struct SE_BufferPool { }
public partial struct RS_PreviewSymbolManager { }
public partial struct SE_PreviewSymbolManager { }

namespace OSGeo.MisaLor.Stylization
{
    public enum SampleKind { Point, Line, Area, Label }

    /// <summary>
    /// The stand-in renderer: a sample geometry of the given kind in the given color, fitted to
    /// the bounds.
    /// </summary>
    public static partial class PreviewRenderer
    {
        public static void DrawSample(Graphics g, Rectangle bounds, SampleKind kind, Color color)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle inner = Rectangle.Inflate(bounds, -bounds.Width / 6, -bounds.Height / 6);
            using (Pen pen = new Pen(color, 2))
            using (Brush brush = new SolidBrush(color))
            {
                switch (kind)
                {
                    case SampleKind.Point:
                        int d = System.Math.Max(2, System.Math.Min(inner.Width, inner.Height) / 2);
                        g.FillEllipse(brush, inner.Left + (inner.Width - d) / 2, inner.Top + (inner.Height - d) / 2, d, d);
                        break;
                    case SampleKind.Line:
                        g.DrawLine(pen, inner.Left, inner.Top + inner.Height / 2, inner.Right, inner.Top + inner.Height / 2);
                        break;
                    case SampleKind.Area:
                        g.FillRectangle(brush, inner);
                        g.DrawRectangle(pen, inner);
                        break;
                    case SampleKind.Label:
                        using (Font font = new Font(FontFamily.GenericSansSerif, System.Math.Max(4, inner.Height / 2), GraphicsUnit.Pixel))
                        using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        {
                            g.DrawString("Aa", font, brush, inner, format);
                        }
                        break;
                }
            }
        }
    
        /// <summary>
        /// The bounds of symbol path geometries ("M x,y L x,y ..."); the points of the move and
        /// line commands count. Symbol space has Y up, so Top is the high Y and Bottom the low Y.
        /// False when no path has a point.
        /// </summary>
        public static bool GetPathExtents(System.Collections.Generic.IEnumerable<string> geometries, ref RectangleF extents)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (string geometry in geometries)
            {
                System.Collections.Generic.List<float> numbers = new System.Collections.Generic.List<float>();
                char command = ' ';
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(geometry ?? "", @"[MLml]|-?[0-9]*\.?[0-9]+(?:[eE]-?[0-9]+)?"))
                {
                    float value;
                    if (char.IsLetter(m.Value[0]))
                    {
                        command = char.ToUpperInvariant(m.Value[0]);
                        numbers.Clear();
                    }
                    else if ((command == 'M' || command == 'L') && float.TryParse(m.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        numbers.Add(value);
                        if (numbers.Count == 2)
                        {
                            minX = System.Math.Min(minX, numbers[0]); maxX = System.Math.Max(maxX, numbers[0]);
                            minY = System.Math.Min(minY, numbers[1]); maxY = System.Math.Max(maxY, numbers[1]);
                            numbers.Clear();
                        }
                    }
                }
            }
            if (minX > maxX)
                return false;
            extents = RectangleF.FromLTRB(minX, maxY, maxX, minY);
            return true;
        }
    }
}
