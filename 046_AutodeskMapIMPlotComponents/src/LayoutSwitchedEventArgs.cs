using System;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Tells that the plot dialog switched to another layout; handlers add the layout's footer buttons.
    /// </summary>
    public class LayoutSwitchedEventArgs : EventArgs
    {
        private readonly PltFooterController footerController;

        public LayoutSwitchedEventArgs(DialogZones layout, PltFooterController footerController)
        {
            Layout = layout;
            this.footerController = footerController;
        }

        /// <summary>Gets the layout now shown.</summary>
        public DialogZones Layout { get; private set; }

        /// <summary>Adds a button to the dialog's footer.</summary>
        public void AddFooterButton(int btnId, string buttonText)
        {
            footerController.AddButton(btnId, buttonText);
        }
    }
}
