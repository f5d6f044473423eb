using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.Remote
{
    /// <summary>
    /// Where a Client sends its requests: the desktop application (window messages) or the web
    /// client's browser window (script calls).
    /// </summary>
    [ComVisible(true)]
    public enum Target
    {
        Desktop = 0,
        Web = 1
    }
}
