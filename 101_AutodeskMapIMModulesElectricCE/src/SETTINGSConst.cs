/*
 * Holds the settings theme name used by this module.
 */
namespace Autodesk.Map.IM.Modules.ElectricCE
{
    class SETTINGSConst
    {
        internal const string SETTINGS_THEME = "Autodesk.Map.IM.Modules.ElectricCE";
    }
}
