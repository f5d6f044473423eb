/*
 * Property-grid view of a button tied to a rule by name. It adds the rule name as a read-only
 * entry and a choice of button behavior. The behavior enum is shown by display name and converted
 * back on set through RuleButtonBehaviorName.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    [GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    class iLogicRuleControlSpecEditView : ButtonControlSpecEditView
    {
        protected iLogicRuleControl iLogicRuleControlSpec;

        [GlobalizedProperty(CategoryId = "NameCategory")]
        public string RuleName
        {
            get { return iLogicRuleControlSpec.RuleName; }
        }

        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(RuleButtonBehaviorStringConverter))]
        public string RuleButtonBehavior
        {
            // GetName and GetEnumValue must map the same names in both directions, or a value
            // chosen in the grid would not read back the same.
            get { return RuleButtonBehaviorName.GetName(iLogicRuleControlSpec.RuleButtonBehavior); }
            set { iLogicRuleControlSpec.RuleButtonBehavior = RuleButtonBehaviorName.GetEnumValue(value); }
        }

        protected bool ShouldSerializeRuleButtonBehavior()
        {
            // RunRule is the default behavior; other values count as changes and Reset restores
            // RunRule.
            return iLogicRuleControlSpec.RuleButtonBehavior != Autodesk.iLogic.UiBuilder.RuleButtonBehavior.RunRule;
        }

        protected void ResetRuleButtonBehavior()
        {
            iLogicRuleControlSpec.RuleButtonBehavior = Autodesk.iLogic.UiBuilder.RuleButtonBehavior.RunRule;
        }

        public iLogicRuleControlSpecEditView(iLogicRuleControl rcs, InventorConnector connector, TreeListNode node)
            : base(rcs, connector, node)
        {
            iLogicRuleControlSpec = rcs;
        }
    }
}
