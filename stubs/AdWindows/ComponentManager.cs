// Stand-in for the CAD host's ribbon/tooltip component manager (Autodesk.Windows.ComponentManager):
// only the host service that the profile designer (066) sets; nothing here reads it.
namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static object HostService { get; set; }
    }
}
