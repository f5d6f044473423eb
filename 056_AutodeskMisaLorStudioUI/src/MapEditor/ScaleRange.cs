/*
 * Holds a range of map scales that includes its minimum and excludes its maximum, and offers its
 * midpoint, a containment test, a display string and value equality.
 */
using System.Text;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    class ScaleRange
    {
        private double minScale;
        private double maxScale;
        public double MaxScale { get { return maxScale; } }
        public double MinScale { get { return minScale; } }

        public double MeanScale
        {
            get
            {
                return (minScale + maxScale) / 2.0;
            }
        }

        public ScaleRange(double minScale, double maxScale)
        {
            this.minScale = minScale;
            this.maxScale = maxScale;
        }

        public bool Contains(double scale)
        {
            // Half-open test: for the range 1000 - 5000, a scale of 1000 is inside and 5000 is
            // not.
            return scale >= minScale && scale < maxScale;
        }

        public override string ToString()
        {
            // Any maximum of 1.0E12 or more is shown as the localized infinity text.
            return minScale.ToString() + " - " + ((maxScale >= 1.0E12) ? LocalizedStrings.GetString("ZoomScaleRanges.Infinity") : maxScale.ToString());
        }

        public override bool Equals(object obj)
        {
            bool res = false;
            if (obj != null && obj is ScaleRange)
            {
                ScaleRange sr = obj as ScaleRange;
                // Exact double comparison on both bounds.
                res = (sr.maxScale == maxScale) && (sr.minScale == minScale);
            }
            return res;
        }

        public override int GetHashCode()
        {
            // Equal ranges give equal strings, so equal objects share a hash code.
            return ToString().GetHashCode();
        }
    }
}
