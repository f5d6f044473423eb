/*
 * Property-grid view of a label that can be bound to a parameter by name, in addition to the font
 * properties from its base.
 */
using System;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using WindowsFormsUtils;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class LabelSpecEditView : UiElementSpecEditViewWithFont
    {
        private LabelElement labelSpec;

        [GlobalizedProperty(CategoryId = "BehaviorCategory")]
        [TypeConverter(typeof(NameListStringConverter))]
        public string LabelParameterName
        {
            get
            {
                // A null or empty name is shown as the localized NoneInParentheses text, so the
                // grid never shows a blank.
                if (String.IsNullOrEmpty(labelSpec.ParameterName))
                    return Autodesk.iLogic.Common.Resources.Strings.NoneInParentheses;
                return labelSpec.ParameterName;
            }
            set
            {
                // Choosing that entry or clearing the field stores String.Empty, so null input is
                // saved as empty and reads back as the none entry.
                if (String.IsNullOrEmpty(value) || (value == Autodesk.iLogic.Common.Resources.Strings.NoneInParentheses))
                    labelSpec.ParameterName = String.Empty;
                else
                    labelSpec.ParameterName = value;
            }
        }

        public LabelSpecEditView(LabelElement labelSpec, InventorConnector connector)
            : base(labelSpec, connector, null)
        {
            this.labelSpec = labelSpec;
        }
    }
}
