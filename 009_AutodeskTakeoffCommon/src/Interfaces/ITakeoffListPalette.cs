/*
 * Declares the takeoff list palette: its hosting control, whether objects are shown, and whether a
 * given entity is expanded.
 */
using System.Windows.Forms;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffListPalette
    {
        bool ShowObject { get; }

        bool IsExpanded(ITakeoffEntity entity);

        Control Control { get; }
    }
}
