using System;

namespace iLogic
{
    /// <summary>
    /// The bits of the stored rule option flags (RuleOptions.Flags).
    /// </summary>
    [Flags]
    internal enum eRuleOptionDataBits
    {
        kQuickRunRule = 0x1,
        kSuppressedRule = 0x2,
        kStraightVbRule = 0x4,
        kFireOthersImmediately = 0x8,
        kDoNotFireOnParamChange = 0x10,
        kNoisyOperation = 0x20,
    }
}
