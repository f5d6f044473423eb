/*
 * Edits a yes/no property through a drop-down that only offers the localized true and false
 * display strings, with an optional blank entry first. The shown text is the single source of
 * state: Value maps it to true, false or null, and XmlValue maps it to "1", "0" or an empty string
 * and parses stored text back with XmlConvert. GetSearchCondition turns a non-blank choice into an
 * equality condition on the displayed string. Selection changes are relayed as the container's
 * TextChanged through the base class's editor_ValueChanging.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    using System.Xml;
    using DevExpress.XtraEditors.Controls;

    public class BooleanPropertyEditor : PropertyEditor
    {
        /// <summary>
        /// Assigned in Create, which the base constructor calls, so it already exists before this
        /// class's constructor body runs.
        /// </summary>
        ComboBoxEdit m_editor;

        public BooleanPropertyEditor(PropertyDefinition propDef)
            : base(propDef)
        {
        }
        public override Control Create()
        {
            m_editor = new ComboBoxEdit();
            m_editor.SelectedValueChanged += new System.EventHandler(editor_ValueChanging);
            // Disabling the text box limits the text to the list items, which is what the string
            // comparisons in Value and XmlValue rely on.
            m_editor.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            m_editor.Properties.Items.Add(Resource.BooleanTrueDisplay);
            m_editor.Properties.Items.Add(Resource.BooleanFalseDisplay);
            genericControlInitialization(m_editor);
            return m_editor;
        }

        public override bool ShowBlankLinesInLists
        {
            set
            {
                base.ShowBlankLinesInLists = value;
                if (value)
                {
                    // The empty item goes at index 0 so it appears first and lets the user clear
                    // the choice; passing false adds nothing and does not remove an existing
                    // blank.
                    m_editor.Properties.Items.Insert(0, string.Empty);
                }
            }
        }

        public override object Value
        {
            get
            {
                // A blank or missing selection yields null, so callers can tell "no value" apart
                // from false.
                if (CopyDesignUtils.IsNullOrEmpty(m_editor.Text))
                {
                    return null;
                }
                // Any non-empty text other than the true display string counts as false.
                return m_editor.Text == Resource.BooleanTrueDisplay;
            }
            set
            {
                bool boolValue;
                if (value is bool)
                {
                    boolValue = (bool)value;
                    m_editor.Text = boolValue ? Resource.BooleanTrueDisplay : Resource.BooleanFalseDisplay;
                }
                else
                {
                    string strBoolValue = value as string;
                    if (strBoolValue != null)
                    {
                        // Strings go through XmlValue, so "1" or "true" selects the true entry and
                        // "0" or "false" the false one.
                        this.XmlValue = strBoolValue;
                    }
                    else
                    {
                        // A null value passes both type checks and leaves the current selection as
                        // it is; any other type throws.
                        if (null != value)
                        {
                            throw new System.InvalidCastException();
                        }
                    }
                }
            }
        }

        public override string XmlValue
        {
            get
            {
                string strValue = this.m_editor.Text;
                if (strValue == Resource.BooleanFalseDisplay)
                    return "0";
                else if (strValue == Resource.BooleanTrueDisplay)
                    return "1";
                else
                    return String.Empty;
            }
            set
            {
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
                // FormatException for other text such as "yes".
                this.m_editor.Text = CopyDesignUtils.IsNullOrEmpty(value) ?
                        null : XmlConvert.ToBoolean(value) ? Resource.BooleanTrueDisplay : Resource.BooleanFalseDisplay;
            }
        }
        public override Vault.Currency.CopyDesign.SearchCondition GetSearchCondition(PropertyDefinition propDef)
        {
            Vault.Currency.CopyDesign.SearchCondition condition = null;
            // The condition compares against the localized display text, not the "1"/"0" stored
            // form; a blank editor yields no condition.
            if (m_editor.Text != string.Empty)
            {
                condition = new Vault.Currency.CopyDesign.SearchCondition(propDef, new Vault.Currency.CopyDesign.SearchComparer(Vault.Currency.CopyDesign.SearchType.EQUALS, Resource.CopyDesignRuleConditionIsExactlyEntry), m_editor.Text);
            }
            return condition;
        }

        public override void Reset()
        {
            // Deselecting the item is how this editor returns to having no value.
            m_editor.SelectedIndex = -1;
        }
    }
}
