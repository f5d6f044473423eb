/*
 * Numeric spin editor for a property, holding a DevExpress SpinEdit that works in decimal. Value
 * converts that decimal to the .NET type given at construction, and XmlValue reads and writes
 * culture-independent text through XmlConvert. A null EditValue is the shared "no value" state
 * that Reset, both setters and GetSearchCondition use. The range constructor sets bounds and turns
 * off fractional input, while the type-only constructor allows fractions and keeps the full long
 * bounds.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign {
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using Autodesk.DataManagement.Client.Framework.Forms.Controls;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using DevExpress.XtraEditors;
    
    public class SpinPropertyEditor : PropertyEditor {
        
        private SpinEdit m_editor;
        
        /// <summary>
        /// This is the target type for Value; any type other than short, int, long, byte, float or
        /// double makes Value return null.
        /// </summary>
        private Type m_dataType;
        
        /// <summary>
        /// True for the type-only constructor and false for the range constructor; it is compared
        /// in IsEquivalentEditor.
        /// </summary>
        private bool m_float;
        
        private long m_min = -9223372036854775808L;
        
        private long m_max = 9223372036854775807L;
        
        public SpinPropertyEditor(PropertyDefinition propDef, Type dataType) : 
                base(propDef) {
            this.m_dataType = dataType;
            this.m_float = true;
            this.m_editor.Properties.IsFloatValue = this.m_float;
        }

        public SpinPropertyEditor(PropertyDefinition propDef, long minValue, long maxValue, Type dataType) : 
                base(propDef) {
            this.m_dataType = dataType;
            this.m_min = minValue;
            this.m_max = maxValue;
            this.m_float = false;
            this.m_editor.Properties.IsFloatValue = this.m_float;
            this.m_editor.Properties.MinValue = this.m_min;
            this.m_editor.Properties.MaxValue = this.m_max;
        }
        
        public override Control Create() {
            this.m_editor = new SpinEdit();
            new SpinEditNullAdapter(this.m_editor);
            this.m_editor.ValueChanged += new EventHandler(this.editor_ValueChanging);
            this.m_editor.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            // The editor starts empty, so a new editor has no value and produces no search
            // condition.
            this.m_editor.EditValue = null;
            this.genericControlInitialization(this.m_editor);
            return this.m_editor;
        }
        
        public long MinValue {
            get {
                return this.m_min;
            }
            set {
                this.m_min = value;
                // The bound is stored even before Create, but only an existing editor gets the new
                // bound.
                if ((this.m_editor != null)) {
                    this.m_editor.Properties.MinValue = value;
                }
            }
        }
        
        public long MaxValue {
            get {
                return this.m_max;
            }
            set {
                this.m_max = value;
                if ((this.m_editor != null)) {
                    this.m_editor.Properties.MaxValue = value;
                }
            }
        }
        
        public override object Value {
            get {
                if (((this.m_editor.EditValue == null) 
                            || (CopyDesignUtils.IsNullOrEmpty(this.m_editor.EditValue.ToString()) == true))) {
                    return null;
                }
                if ((this.m_dataType == typeof(short))) {
                    // The Convert calls round a decimal to the nearest integer with ties to even,
                    // so 2.5 becomes 2. They throw OverflowException when the value is outside the
                    // target type's range.
                    return Convert.ToInt16(this.m_editor.Value);
                }
                if ((this.m_dataType == typeof(int))) {
                    return Convert.ToInt32(this.m_editor.Value);
                }
                if ((this.m_dataType == typeof(long))) {
                    return Convert.ToInt64(this.m_editor.Value);
                }
                if ((this.m_dataType == typeof(byte))) {
                    return Convert.ToByte(this.m_editor.Value);
                }
                if ((this.m_dataType == typeof(float))) {
                    return Convert.ToSingle(this.m_editor.Value);
                }
                if ((this.m_dataType == typeof(double))) {
                    return Convert.ToDouble(this.m_editor.Value);
                }
                return null;
            }
            set {
                // Null and empty strings clear the editor. Anything else goes through
                // Convert.ToDecimal, which parses strings in the current culture.
                if (((value == null) 
                            || ((value is string) && (CopyDesignUtils.IsNullOrEmpty((string)value) == true)))) {
                    this.m_editor.EditValue = null;
                    return;
                }
                this.m_editor.Value = Convert.ToDecimal(value);
            }
        }
        
        public override string XmlValue {
            get {
                string valueStr = null;
                if ((this.m_editor.EditValue != null)) {
                    // XmlConvert writes invariant text, so 1.5m becomes "1.5" and stored rules
                    // read back the same under any culture.
                    valueStr = XmlConvert.ToString(this.m_editor.Value);
                }
                return valueStr;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    this.m_editor.EditValue = null;
                    return;
                }
                this.m_editor.Value = XmlConvert.ToDecimal(value);
            }
        }
        
        public override SearchCondition GetSearchCondition(PropertyDefinition propDef) {
            SearchCondition sc = null;
            if ((this.m_editor.EditValue != null)) {
                // The condition compares against XmlValue, so the search text is the invariant
                // form.
                sc = new SearchCondition(propDef, new SearchComparer(SearchType.EQUALS, Resource.CopyDesignRuleConditionIsExactlyEntry), this.XmlValue);
            }
            return sc;
        }
        
        public override void Reset() {
            this.m_editor.EditValue = null;
        }
        
        public override bool IsEquivalentEditor(PropertyEditor obj) {
            bool isEquivalent = base.IsEquivalentEditor(obj);
            if (isEquivalent) {
                SpinPropertyEditor typedObj = (obj as SpinPropertyEditor);
                if ((typedObj == null)) {
                    return false;
                }
                // Equivalence needs the base check plus the same float flag and the same bounds;
                // the data type is not compared.
                isEquivalent = ((this.m_float == typedObj.m_float) 
                            && ((this.m_max == typedObj.m_max) 
                            && (this.m_min == typedObj.m_min)));
            }
            return isEquivalent;
        }
    }
}
