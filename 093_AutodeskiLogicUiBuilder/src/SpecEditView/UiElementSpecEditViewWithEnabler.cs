/*
 * Adds the enabling parameter to the font-capable view. The grid shows the localized
 * Strings.NoneInParentheses text in place of an empty name. The setter maps that text, or a null
 * or empty value, back to an empty string, so the stored name is either empty or a real parameter
 * name.
 */
using Autodesk.iLogic.Common.Resources;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing.Design;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView;

[TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
[GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
internal class UiElementSpecEditViewWithEnabler : UiElementSpecEditViewWithFont
{
    [PropertyOrder(18)]
    [GlobalizedProperty(CategoryId = "BehaviorCategory")]
    [TypeConverter(typeof(NameListStringConverter))]
    public virtual string EnablingParameterName
    {
        get
        {
            if (string.IsNullOrEmpty(UiElementSpec.EnablingParameterName))
            {
                return Strings.NoneInParentheses;
            }
            return UiElementSpec.EnablingParameterName;
        }
        set
        {
            // Both null or empty input and the placeholder text store an empty string, so picking
            // the placeholder from the list clears the enabler.
            if (string.IsNullOrEmpty(value) || value == Strings.NoneInParentheses)
            {
                UiElementSpec.EnablingParameterName = string.Empty;
            }
            else
            {
                UiElementSpec.EnablingParameterName = value;
            }
        }
    }

    protected bool ShouldSerializeEnablingParameterName()
    {
        // Default is an empty name, which ResetEnablingParameterName restores.
        return !string.IsNullOrEmpty(UiElementSpec.EnablingParameterName);
    }

    protected void ResetEnablingParameterName()
    {
        UiElementSpec.EnablingParameterName = string.Empty;
    }

    internal UiElementSpecEditViewWithEnabler(UiElement uiSpec, InventorConnector connector, TreeListNode node) : base(uiSpec, connector, node)
    {
    }
}
