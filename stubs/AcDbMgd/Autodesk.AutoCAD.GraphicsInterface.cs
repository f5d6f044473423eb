// Stands in for the CAD host's graphics interface (Autodesk.AutoCAD.GraphicsInterface): drawables and the
// transient graphics that the host draws over a drawing. The stand-in draws nothing; it keeps the transients
// added and not yet erased.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Something the host can draw.</summary>
    public abstract class Drawable
    {
    }

    public enum TransientDrawingMode
    {
        Main = 0,
        Highlight,
        DirectShortTerm,
        DirectTopmost,
        Contrast
    }

    /// <summary>The viewports a transient is drawn in; empty for all of them.</summary>
    public class IntegerCollection : List<int>
    {
    }

    public class TransientManager
    {
        private static readonly TransientManager current = new TransientManager();
        private readonly List<Drawable> transients = new List<Drawable>();

        public static TransientManager CurrentTransientManager
        {
            get { return current; }
        }

        /// <summary>The transients drawn now.</summary>
        public IList<Drawable> Transients
        {
            get { return transients.AsReadOnly(); }
        }

        public bool AddTransient(Drawable drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            if (drawable == null || transients.Contains(drawable))
                return false;
            transients.Add(drawable);
            return true;
        }

        public bool EraseTransient(Drawable drawable, IntegerCollection viewportNumbers)
        {
            return transients.Remove(drawable);
        }

        /// <summary>Draws a transient again after it changed; the stand-in draws nothing.</summary>
        public void UpdateTransient(Drawable drawable, IntegerCollection viewportNumbers)
        {
        }
    }
}
