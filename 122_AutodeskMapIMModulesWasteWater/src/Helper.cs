/*
 * Exposes the module's display name from the localized resources.
 */
namespace Autodesk.Map.IM.Modules.WasteWater;

internal static class Helper
{
        internal static string ModuleName => Properties.Resources.ModuleName;
}
