/*
 * Carries the dock panel context to selection-change handlers; it is set once at construction.
 */
using System;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
	/// Provides arguments for the DockPanelSelectionChanges event. 
	/// </summary>
    public class DockPanelSelectionChangedEventArgs : EventArgs
    {
        [CLSCompliant(false)]
        public DockPanelSelectionChangedEventArgs(IDockPanelContext context)
        {
            // A null context is refused with an ArgumentException whose message is the parameter
            // name.
            if (context == null)
            {
                throw new ArgumentException("context");
            }

            this.Context = context;
        }

        [CLSCompliant(false)]

        public IDockPanelContext Context { get; }
    }
}
