namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Handler for a remote command that a Client passes on (016's ApplicationDesktop raises it too;
    /// moved here from 016's Events/EventHandlers.cs with RemoteEventArgs).
    /// </summary>
    public delegate void RemoteEventHandler(object sender, RemoteEventArgs e);
}
