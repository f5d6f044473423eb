// Stand-in for the DWG host library's embedded drawing host (RealDWG), which the administrator
// starts with the host's install folder. There is no DWG engine here: there is nothing to start.
namespace Autodesk.IDM.RealDWGEmbedded
{
    public static class EmbeddedHostService
    {
        public static void Initialize(string realDWGLocation)
        {
        }
    }
}
