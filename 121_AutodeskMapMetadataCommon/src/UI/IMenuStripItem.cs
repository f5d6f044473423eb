/*
 * Contract for a menu strip item drawn by its owning control: it holds bounds, hover, tooltip and
 * enabled state, paints through DrawGlyph and takes clicks through Click.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    #region using directives

    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    public interface IMenuStripItem
    {
        event MenuStripItemClickedEventHandler ItemClicked;

        bool IsMouseOver { get; set; }

        string ToolTipText { get; set; }

        bool Enabled { get; set; }

        Control Owner { get; set; }

        Rectangle Bounds { get; set; }

        void DrawGlyph(Graphics g);

        void Click(MenuStripItemClickedEventArgs e);
    }
}
