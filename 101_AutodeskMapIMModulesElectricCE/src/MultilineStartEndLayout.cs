using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// LayoutStyle
    /// </summary>
    public enum MultilineStartEndLayout
    {
        /// <summary>
        /// None
        /// </summary>
        [LRKeyDescription("MultiConductorNoLayout")]
        None = 0,
        /// <summary>
        /// Radial
        /// </summary>
        [LRKeyDescription("MultiConductorRadialLayout")]
        Radial = 1,
        /// <summary>
        /// Offset
        /// </summary>
        [LRKeyDescription("MultiConductorOffsetLayout")]
        Offset = 2
    }
}
