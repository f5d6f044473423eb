using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// Path sort order combo items enum
    /// </summary>
    public enum PathSortOrder
    {
        /// <summary>
        /// Paths with the least common segments come first
        /// </summary>
        [LRKeyDescription("PathSortOrderLeastCommonSegmentsFirst")]
        LeastCommonSegmentsFirst = 0,

        /// <summary>
        /// Paths with the most common segments come first
        /// </summary>
        [LRKeyDescription("PathSortOrderMostCommonSegmentsFirst")]
        MostCommonSegmentsFirst = 1,
    }
}
