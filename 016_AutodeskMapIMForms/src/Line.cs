/*
 * Gives one rule control for both front ends: the style, color and thickness live in this logical
 * object, and each setter stores its value and then asks the desktop control to redraw. The web
 * line gets no such call, so it picks up a change only when it next reads these values.
 */
using System.ComponentModel;
using System.Drawing;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical line: a vertical, horizontal or two-tone horizontal rule on a form.
    /// </summary>
    [ToolboxItem(true)]
    public class Line : Control
    {
        public enum LineStyle
        {
            Horizontal,
            Vertical,
            Horizontal3D
        }

        /// <summary>
        /// Defaults here match the DefaultValue attributes below, so the designer writes a value
        /// out only when it differs.
        /// </summary>
        private LineStyle mStyle = LineStyle.Horizontal;

        private Color mColor = Color.Black;

        private int mThickness = 1;

        public Line()
        {
            if (IsDesktop)
            {
                Gui = new Ui.Desktop.Line(this);
            }
            else
            {
                Gui = new Ui.Web.Line(this);
            }
        }

        /// <summary>
        /// Casts whatever base.Desktop holds; the setters below rely on the null-conditional call
        /// to skip the redraw when this is null.
        /// </summary>
        [Browsable(false)]
        public new Ui.Desktop.Line Desktop => (Ui.Desktop.Line)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.Line Web => (Ui.Web.Line)base.Web;

        [DefaultValue(LineStyle.Horizontal)]
        public LineStyle Style
        {
            get { return mStyle; }
            set
            {
                mStyle = value;
                // Redraws so the new style shows at once; with no desktop control, the value is
                // only stored.
                Desktop?.Invalidate();
            }
        }

        public Color Color
        {
            get { return mColor; }
            set
            {
                mColor = value;
                Desktop?.Invalidate();
            }
        }

        /// <summary>
        /// Stored as given: nothing here limits it to a positive width.
        /// </summary>
        [DefaultValue(1)]
        public int Thickness
        {
            get { return mThickness; }
            set
            {
                mThickness = value;
                Desktop?.Invalidate();
            }
        }
    }
}
