/*
 * Names the attribute set and the attributes that hold a rule's text, execution text, flags,
 * parameter keys, reference assemblies and code-block data; the private constructor prevents
 * instances.
 */
namespace iLogic.RuleStorage
{
    class RuleAttributeNames
    {
        public const string RuleAttribSetName = "iLogicRule";
        public const string ruleTextName = "iLogicRuleText";
        public const string ruleExecTextName = "iLogicRuleExecText";
        public const string ruleFlagsName = "iLogicRuleFlags";
        public const string ruleParamsName = "iLogicRuleParams";
        public const string ruleRefAssemsName = "iLogicRuleRefAssems";
        public const string ruleCodeblocksName = "iLogicRuleCodeblocks";

        RuleAttributeNames()
        {
        }
    }
}
