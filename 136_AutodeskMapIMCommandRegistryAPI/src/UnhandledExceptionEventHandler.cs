namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Represents the method that will handle the event raised when unhandled exception has occurred.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">Information about the event</param>
    public delegate void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs args);
}
