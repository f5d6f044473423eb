namespace Autodesk.Map.IM.Forms.Logic
{
    /// <summary>
    /// Base of a web page's server-side logic: the web client creates it by assembly and type name
    /// (WebClient.WebApp.WebGetLogic) and keeps one instance per logic id for the session.
    /// </summary>
    public abstract class ApplicationLogic
    {
    }
}
