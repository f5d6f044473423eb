/*
 * Describes a text label that can show the value of one model parameter. CreateItem builds the
 * DevExpress label and keeps it, and UpdateValue later rewrites that same label's text from the
 * parameter value, so CreateItem has to run first. Container updates reach it through the
 * UpdatableElement methods, and parameter renames keep ParameterName in step.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    public class LabelSpec: UnconnectedLayoutItemSpec, UpdatableElement
    {
        public string ParameterName { get; set; }

        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.Label; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.Label; }
        }

        internal override UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override LayoutControlItem CreateItem()
        {
            // note that doing this on the designer surface causes it to resize the layout
            // and that displaces the node selections
            label = new SimpleLabelItem();
            label.Text = NameForLabelText;

            if (Font.Font != null)
            {
                label.AppearanceItemCaption.Font = Font.Font;
            }
            return label;
        }

        /// <summary>
        /// Set by CreateItem and read by UpdateValue; when ParameterName is set, UpdateValue needs
        /// CreateItem to have run first.
        /// </summary>
        private SimpleLabelItem label = null;

        public void UpdateValue( FormSpecificationWithConnector connector )
        {
            // With no parameter named, the label keeps its fixed text.
            if (!String.IsNullOrEmpty(ParameterName))
            {
                string newText = UiElementSpecHelper.TextForLabel(connector.InventorConnector.GetParameterValue(ParameterName).Value);
                // DevExpress labels notify of all changes, even when the text value does not change, so we'll avoid this
                if (newText != label.Text)
                {
                    label.Text = newText;
                }
            }
        }

        public bool DependsOnParameter( string parameterName )
        {
            // An empty or null argument stands for every parameter, so this returns true;
            // otherwise only an exact match counts, so "Length" matches only a label bound to
            // "Length".
            return (string.IsNullOrEmpty(parameterName) || (parameterName == ParameterName));
        }

        public override bool RenameParameter( string oldName, string newName )
        {
            bool changed = base.RenameParameter(oldName, newName);
            // The label's own binding counts as a change even when the base reports none.
            if (oldName == ParameterName)
            {
                ParameterName = newName;
                return true;
            }
            return changed;
        }

        public override string InventorObjectDisplayName
        {
            get { return ParameterName; }
        }
    }
}
