using System.Windows.Forms;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Define the working area UI interface
    /// </summary>
    public interface IWorkingArea
    {
        /// <summary>
        /// The wrapped control to describe the current working space
        /// </summary>
        System.Windows.Forms.Control CurrentControl { get; set; }

        /// <summary>
        /// The wrapped control the describe the current dock window
        /// </summary>
        System.Windows.Forms.Panel DockWindow { get; }

        /// <summary>
        /// The work panel which holds and displays various working controls
        /// Currently only the Drawing control and Glazing control are used
        /// </summary>
        System.Windows.Forms.Control WorkPanel { get; }

        /// <summary>
        /// Display the dock window to the middle area
        /// </summary>
        void ShowDockWindow();

        /// <summary>
        /// Hide the dock window
        /// </summary>
        void HideDockWindow();
    }
}
