/*
 * Plugin kinds, where AddInPlugin is the only member and has value zero.
 */
namespace Autodesk.Pelvotor.Api.Plugins
{
    public enum PluginType
    {
        AddInPlugin,
    }
}
