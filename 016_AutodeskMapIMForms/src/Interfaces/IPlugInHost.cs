namespace Autodesk.Map.IM.Forms.Interfaces
{
    /// <summary>
    /// What hosts plug-ins: the application, a document or a dialog. A plug-in receives its host in
    /// <see cref="IPlugIn.PlugInInit"/> and casts it to the host it is made for.
    /// </summary>
    public interface IPlugInHost
    {
    }
}
