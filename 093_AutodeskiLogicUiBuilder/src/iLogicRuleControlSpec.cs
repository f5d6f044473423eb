/*
 * Buttons that run an iLogic rule, found by name here or by path in the external subclass.
 * Connection tests ask the InventorConnector whether the rule exists, and the disconnected and
 * reconnected fonts are also applied to a live button. RuleButtonBehavior decides whether the
 * button counts as an apply or quit button and which FormReturn it produces. The external subclass
 * swaps the name-based calls for path-based ones and never renames.
 */
using System;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.Interfaces;
using System.Drawing;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using System.Xml.Serialization;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class iLogicRuleControlSpec : ButtonControlSpec
    {
        /// <summary>
        /// The name of the rule; not the path.
        /// </summary>
        public string RuleName { get; set; }

        /// <summary>
        /// Serialized with the spec; the three properties at the end derive from it.
        /// </summary>
        public RuleButtonBehavior RuleButtonBehavior { get; set; }

        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Rule; } }

        public override string LocalizedTypeName { get { return UiElementNames.Rule; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        internal override bool TestConnection(FormSpecificationWithConnector connector)
        {
            // The control counts as connected exactly when a rule named RuleName exists for the
            // connector.
            return connector.InventorConnector.RuleExists(RuleName);
        }

        internal override Font MarkAsDisconnected()
        {
            // The base computes the font. It is applied to the button only if one has been
            // created, and returned in either case.
            var font = base.MarkAsDisconnected();
            if (this.Control != null)
            {
                this.Control.Font = font;
            }
            return font;
        }

        internal override Font MarkAsReconnected()
        {
            var font = base.MarkAsReconnected();
            if (this.Control != null)
            {
                this.Control.Font = font;
            }
            return font;
        }

        public virtual void RunRule(InventorConnector connector)
        {
            connector.RunRule(this.RuleName);
        }

        public virtual void EditRule(RuleConnector connector)
        {
            connector.EditRule(this.RuleName);
        }

        public override string InventorObjectDisplayName { get { return RuleName; } }

        /// <summary>
        /// Unlike the parameter specs, there is no base call here. Only an exact match on RuleName
        /// renames the rule, and every occurrence of oldName in the label Name is replaced too.
        /// </summary>
        public override bool RenameRule(string oldName, string newName)
        {
            if (oldName == this.RuleName)
            {
                this.RuleName = newName;

                // also try to update the name if it matches the old name of the rule
                if (!String.IsNullOrEmpty(this.Name))
                {
                    this.Name = this.Name.Replace(oldName, newName);
                }
                return true;
            }
            return false;
        }

        [XmlIgnore]
        public bool IsApplyButton
        {
            // True for both ApplyValues behaviors. ApplyValuesCloseAndRunRule is both an apply and
            // a quit button.
            get { return this.RuleButtonBehavior == RuleButtonBehavior.ApplyValuesAndRunRule || this.RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule; }
        }

        [XmlIgnore]
        public bool IsQuitButton
        {
            // True for both closing behaviors. XmlIgnore keeps these derived flags out of the
            // serialized spec.
            get { return this.RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule || this.RuleButtonBehavior == RuleButtonBehavior.CloseAndRunRule; }
        }

        [XmlIgnore]
        public FormReturn FormReturn
        {
            get
            {
                // Only the two closing behaviors return a result that carries RuleName. Every
                // other behavior, including ApplyValuesAndRunRule, yields FormResult.None.
                if (this.RuleButtonBehavior == RuleButtonBehavior.CloseAndRunRule)
                {
                    // The call to iLogicRules is with the RuleName
                    return new FormReturn(FormResult.CloseAndRunRule, this.RuleName);
                }
                if (this.RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule)
                {
                    // The call to iLogicRules is with the RuleName
                    return new FormReturn(FormResult.ApplyValuesCloseAndRunRule, this.RuleName);
                }
                return new FormReturn(FormResult.None);
            }
        }

    }

    public class iLogicExternalRuleControlSpec : iLogicRuleControlSpec
    {
        /// <summary>
        /// The path of the external rule
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Uses the same tree node type as a rule in the document; only the localized name and the
        /// edit view differ.
        /// </summary>
        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Rule; } }

        public override string LocalizedTypeName { get { return UiElementNames.ExternalRule; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        internal override bool TestConnection(FormSpecificationWithConnector connector)
        {
            // Existence is checked by Path, not by RuleName.
            return connector.InventorConnector.ExternalRuleExists(Path);
        }

        public override void RunRule(InventorConnector connector)
        {
            connector.RunExternalRule(this.Path);
        }

        public override void EditRule(RuleConnector connector)
        {
            connector.EditExternalRule(this.Path);
        }

        /// <summary>
        /// Always false: external rules are addressed by Path, so renaming a rule by name never
        /// changes them.
        /// </summary>
        public override bool RenameRule(string oldName, string newName)
        {
            return false;
        }
    }
}
