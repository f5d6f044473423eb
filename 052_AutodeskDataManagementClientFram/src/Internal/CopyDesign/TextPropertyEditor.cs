/*
 * Edits a free-text property in a single TextEdit capped at 4000 characters. Value and XmlValue
 * both read and write the same text, and GetSearchCondition builds a CONTAINS condition from any
 * non-empty text.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    public class TextPropertyEditor : PropertyEditor
    {
        private TextEdit m_editor;

        public TextPropertyEditor(PropertyDefinition propDef)
            : base(propDef)
        {
        }

        public override System.Windows.Forms.Control Create()
        {
            m_editor = new TextEdit();
            m_editor.TextChanged += new System.EventHandler(this.editor_ValueChanging);
            // Input is capped at 4000 characters.
            m_editor.Properties.MaxLength = 4000;
            genericControlInitialization(m_editor);

            return m_editor;
        }

        public override object Value
        {
            get
            {
                return m_editor.Text;
            }
            set
            {
                // Null becomes an empty string and any other object is stored through ToString.
                m_editor.Text = (value != null ? value.ToString() : string.Empty);
            }
        }

        public override string XmlValue
        {
            get
            {
                // The stored form is just the displayed text, with no conversion.
                return this.Value.ToString();
            }
            set
            {
                this.Value = value;
            }
        }

        public override Vault.Currency.CopyDesign.SearchCondition GetSearchCondition(PropertyDefinition propDef)
        {
            Vault.Currency.CopyDesign.SearchCondition condition = null;
            // Empty text gives no condition; otherwise properties whose value contains the text
            // match.
            if (m_editor.Text != String.Empty)
            {
                condition = new Vault.Currency.CopyDesign.SearchCondition(propDef, new Vault.Currency.CopyDesign.SearchComparer(Vault.Currency.CopyDesign.SearchType.CONTAINS, Resource.CopyDesignRuleConditionContainsEntry), m_editor.Text);
            }
            return condition;
        }

        public override void Reset()
        {
            // Clearing the text raises TextChanged on the container through the handler attached
            // in Create.
            m_editor.Text = String.Empty;
        }

    }

}
