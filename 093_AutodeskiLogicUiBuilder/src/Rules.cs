/*
 * Rule data items that become rule controls. The rule name also serves as the element name, and an
 * external rule passes its path on. External and IsCodeblocks are not used when building the
 * control.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public class iLogicRule : InventorDatum
    {
        public bool External { get; set; }
        public bool IsCodeblocks { get; set; }

        public override UiElement CreateElementSpec()
        {
            return new iLogicRuleControl { Name = Name, RuleName = Name };
        }
    }

    public class iLogicExternalRule : InventorDatum
    {
        public string Path { get; set; }

        public override UiElement CreateElementSpec()
        {
            return new iLogicExternalRuleControl { Name = Name, RuleName = Name, Path = Path };
        }
    }
}
