#region Using


#endregion

namespace Autodesk.Takeoff.Common.Events.CoreEvents
{
    /// <summary>
    /// String keys used to register and raise core application events.
    /// </summary>
    public class CoreEventIdentifier
    {
        // Preference changed event
        public const string PreferenceChangedEvent = "PreferenceChanged";

        // Tool changed ( viewer navigation )
        public const string ToolChanging = "ToolChanging";

        // Fired when the main menu is shown.
        public const string MainMenuShown = "MainMenuShown";
    }
}
