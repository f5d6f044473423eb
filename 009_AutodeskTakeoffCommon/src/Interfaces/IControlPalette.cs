/*
 * Popup-style palette with a title, a size, a location, show and hide, a collection of child
 * controls, a floating flag and a closed event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IControlPalette
    {

        //////////////////////////// Similar to a .NET PopupWindow Class ///////////////////////////////

        string Title { get; set; }

        Size ControlPaletteSize { get; set; }

        Point ControlPaletteLocation { get; set; }

        void Show();

        void Hide();

        Control.ControlCollection Controls { get; }

        ////////////////////////// Unique features to the Takeoff version /////////////////////////////

        bool IsPanelFloat { get; }

        /// <summary>
        /// Plain EventHandler, so subscribers get no details about the close.
        /// </summary>
        event EventHandler PaletteClosed;
    }
}
