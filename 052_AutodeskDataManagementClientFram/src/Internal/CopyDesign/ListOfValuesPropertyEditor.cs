/*
 * Combo-box editor for a property with a list of allowed values, built on a DevExpress
 * ComboBoxEdit. Create must run before any other member, because Value, XmlValue, Reset and the
 * ShowBlankLinesInLists setter all use the editor it builds. Values move between the UI and stored
 * rule text through XmlValue: numbers are shown in the current culture but stored
 * culture-invariant, and a matching list entry is selected when one exists. GetSearchCondition
 * turns a non-empty stored value into an exact-match condition.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign {
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;
    
    public class ListOfValuesPropertyEditor : PropertyEditor {
        
        private ComboBoxEdit m_editor;
        
        public ListOfValuesPropertyEditor(PropertyDefinition propDef) : 
                base(propDef) {
        }

        public override Control Create() {
            this.m_editor = new ComboBoxEdit();
            // Both selection changes and typed text raise the base change notification, so
            // free-typed edits are reported as well as picks from the list.
            this.m_editor.SelectedValueChanged += new EventHandler(this.editor_ValueChanging);
            this.m_editor.TextChanged += new EventHandler(this.editor_ValueChanging);
            this.m_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            // Free typing is turned off when the list is enforced or the property is a system one,
            // so the user can only pick entries.
            if ((this.EnforceListOfValues || ((this.m_propDef != null) 
                        && this.m_propDef.IsSystem))) {
                this.m_editor.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            }
            if ((this.m_propDef != null)) {
                foreach (object setting in this.m_propDef.ValueList) {
                    this.m_editor.Properties.Items.Add(setting);
                }
                // Masks apply only to non-system properties: numeric ones get a numeric mask plus
                // the key handler below, and date ones get a short-date mask.
                if ((this.m_propDef.IsSystem == false)) {
                    if ((this.m_propDef.DataType == PropertyDefinition.PropertyDataType.Numeric)) {
                        this.m_editor.Properties.Mask.MaskType = MaskType.Numeric;
                        this.m_editor.Properties.Mask.UseMaskAsDisplayFormat = true;
                        this.m_editor.KeyDown += new KeyEventHandler(this.m_editor_KeyDown);
                    }
                    else if ((this.m_propDef.DataType == PropertyDefinition.PropertyDataType.DateTime)) {
                        this.m_editor.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
                        this.m_editor.Properties.Mask.EditMask = "d";
                        this.m_editor.Properties.Mask.UseMaskAsDisplayFormat = true;
                    }
                }
            }
            this.genericControlInitialization(this.m_editor);
            return this.m_editor;
        }
        
        /// <summary>
        /// Delete with the whole text selected clears the value to DBNull at once. Backspace on an
        /// empty or one-character value queues the clear through BeginInvoke, so it runs after the
        /// current key event has finished.
        /// </summary>
        private void m_editor_KeyDown(object sender, KeyEventArgs e) {
            ButtonEdit editor = (sender as ButtonEdit);
            if ((editor == null)) {
                return;
            }
            if ((e.KeyCode == Keys.Delete)) {
                if ((editor.SelectionStart == 0) 
                            && (editor.SelectionLength == editor.Text.Length)) {
                    editor.EditValue = System.DBNull.Value;
                    e.Handled = true;
                    return;
                }
            }
            else if ((e.KeyCode == Keys.Back)) {
                if (((editor.EditValue == null) 
                            || (editor.EditValue.ToString().Length <= 1))) {
                    editor.BeginInvoke(new btnEditClearDelegate(this.btnEditClear), editor);
                    e.Handled = true;
                }
            }
        }
        
        public void btnEditClear(ButtonEdit editor) {
            editor.EditValue = System.DBNull.Value;
        }
        
        public override bool ShowBlankLinesInLists {
            set {
                base.ShowBlankLinesInLists = value;
                if (value) {
                    // The blank entry goes at index 0, ahead of the list values; this setter needs
                    // Create to have run.
                    this.m_editor.Properties.Items.Insert(0, string.Empty);
                }
            }
        }
        
        public override object Value {
            get {
                // A selected list entry's own value comes first. Otherwise the typed text is
                // returned only when XmlValue is non-empty, and an empty string is returned in
                // every other case.
                PropertyDefinition.EnumeratedValue selectedItem = (this.m_editor.SelectedItem as PropertyDefinition.EnumeratedValue);
                if (((selectedItem != null) 
                            && (selectedItem.Value != null))) {
                    return selectedItem.Value;
                }
                if (!CopyDesignUtils.IsNullOrEmpty(this.XmlValue)) {
                    return this.m_editor.Text;
                }
                return string.Empty;
            }
            set {
                // List entries are stored by their value's text. A value that is not an entry, a
                // double or a string reaches XmlValue as null through the as cast.
                PropertyDefinition.EnumeratedValue item = (value as PropertyDefinition.EnumeratedValue);
                if ((item != null)) {
                    this.XmlValue = item.Value.ToString();
                    return;
                }
                // A double is formatted culture-invariant, which is then read back by the
                // XmlValue setter.
                if ((value is double)) {
                    double valuex = ((double)(value));
                    this.XmlValue = valuex.ToString(NumberFormatInfo.InvariantInfo);
                    return;
                }
                this.XmlValue = (value as string);
            }
        }
        
        public override string XmlValue {
            get {
                string valueStr = string.Empty;
                PropertyDefinition.EnumeratedValue item = (this.m_editor.SelectedItem as PropertyDefinition.EnumeratedValue);
                if (((item != null) 
                            && (item.Value != null))) {
                    valueStr = item.Value.ToString();
                }
                else {
                    valueStr = this.m_editor.Text;
                }
                if (((this.m_propDef != null) 
                            && ((this.m_propDef.DataType == PropertyDefinition.PropertyDataType.Numeric) 
                            && (CopyDesignUtils.IsNullOrEmpty(valueStr) == false)))) {
                    // Example: under a culture with a comma decimal separator, typed "1,5" parses
                    // to 1.5 and is stored as "1.5".
                    valueStr = double.Parse(valueStr, NumberStyles.Number, NumberFormatInfo.CurrentInfo).ToString(NumberFormatInfo.InvariantInfo);
                }
                return valueStr;
            }
            set {
                // The text is cleared first so the emptiness check below can tell whether a list
                // entry was selected.
                this.m_editor.Text = null;
                string valueStr = value;
                if (((valueStr != null) 
                            && ((this.m_propDef != null) 
                            && (this.m_propDef.DataType == PropertyDefinition.PropertyDataType.Numeric)))) {
                    // Stored numbers are invariant text; they are parsed that way and reformatted
                    // in the current culture for display and matching. For example, "2.5" becomes
                    // "2,5" under a comma culture, and unparseable text becomes null, which
                    // matches no entry.
                    double val = 0;
                    if (double.TryParse(valueStr, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out val)) {
                        valueStr = val.ToString(NumberFormatInfo.CurrentInfo);
                    }
                    else {
                        valueStr = null;
                    }
                }
                if (((this.m_propDef != null) 
                            && (this.m_propDef.ValueList != null))) {
                    // The first entry whose value text equals the string exactly, by ordinal and
                    // case-sensitive comparison, is selected.
                    foreach (PropertyDefinition.EnumeratedValue v in this.m_propDef.ValueList) {
                        if (((v != null) 
                                    && ((valueStr != null) 
                                    && valueStr.Equals(v.Value.ToString())))) {
                            this.m_editor.SelectedItem = v;
                            break;
                        }
                    }
                }
                // When no entry matched, the raw text is shown only if the list is not enforced;
                // with enforcement, an unmatched value leaves the editor empty.
                if (((CopyDesignUtils.IsNullOrEmpty(this.m_editor.Text) == true) 
                            && (this.m_enforceListOfValues == false))) {
                    this.m_editor.Text = valueStr;
                }
            }
        }
        
        public override SearchCondition GetSearchCondition(PropertyDefinition propDef) {
            SearchCondition sc = null;
            string xmlValue = this.XmlValue;
            if (((this.m_propDef != null) 
                        && (CopyDesignUtils.IsNullOrEmpty(xmlValue) == false))) {
                // An empty value gives no condition, and the method returns null.
                sc = new SearchCondition(propDef, new SearchComparer(SearchType.EQUALS, Resource.CopyDesignRuleConditionIsExactlyEntry), xmlValue);
            }
            return sc;
        }
        
        public override void Reset() {
            this.m_editor.SelectedIndex = -1;
        }
        
        private delegate void btnEditClearDelegate(ButtonEdit editor);
    }
}
