/*
 * Point numbering modes with explicit integer values 0 to 4, each tagged with a localization key
 * for its description.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering
{
    public enum PointNumberType
    {
        /// <summary>
        /// Explicit values keep each mode's number fixed even if members are reordered.
        /// </summary>
        [LRKeyDescription("PointNumberTypeNone")]
        None = 0,
        [LRKeyDescription("PointNumberTypeDocument")]
        Document = 1,
        [LRKeyDescription("PointNumberTypeGrid100")]
        Grid100 = 2,
        [LRKeyDescription("PointNumberTypeGroup")]
        Group = 3,
        [LRKeyDescription("PointNumberTypeRasterPlan")]
        RasterPlan = 4
    }
}
