using System;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Flags, so several scopes can be combined; All equals 0x1F, the union of the five single
    /// bits, and must grow with any new flag.
    /// </summary>
    [Flags]
    public enum ExchangeScope
    {
        /// <summary>
        /// No data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeNone")]
		None = 0x0,
        /// <summary>
        /// Master data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeMasterData")]
        MasterData = 0x1,
        /// <summary>
        /// Condition data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeConditionData")]
        ConditionData = 0x2,
        /// <summary>
        /// Hydraulic data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeHydraulicData")]
        HydraulicData = 0x4,
        /// <summary>
        /// Operation data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeOperationData")]
        OperationData = 0x8,
        /// <summary>
        /// Classification data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeClassificationData")]
        ClassificationData = 0x10,
        /// <summary>
        /// All data was selected.
        /// </summary>
        [LRKeyDescription("ExchangeScopeAll")]
        All = 0x1F
    }
}
