using System;

namespace Autodesk.Takeoff.Common.Events.CoreEvents
{
	/// <summary>
	/// Application-level events not tied to a project or document.
	/// </summary>
	public interface ICoreEventManager : IEventNotifier
	{
        /// <summary>
        /// Fired when any application preferences have been updated.
        /// </summary>
        event EventHandler<EventArgs> PreferenceChanged;

        /// <summary>
        /// Fired before a new tool is activated.
        /// </summary>
        event EventHandler<ChangingToolEventArgs> ToolChanging;

        /// <summary>
        /// Fired after the Main Menu has been activated.
        /// </summary>
        event EventHandler<EventArgs> MainMenuShown;
    }
}
