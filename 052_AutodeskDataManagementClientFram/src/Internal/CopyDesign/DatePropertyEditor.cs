/*
 * Edits a date property with a nullable DevExpress date editor. Value accepts a DateTime, a string
 * parsed in the current culture, or null, and reads an unset date back as null. XmlValue stores
 * the date as UTC text in the invariant culture and reads such text back into local time, which is
 * also the form used for search conditions. m_valueSet records that either setter ran, so the
 * ParentChanged handler only blanks the editor's default date when no value was assigned
 * beforehand. TextChanged relaying is attached in that handler, while spin relaying is attached in
 * Create.
 */
using System;
using System.Globalization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    public class DatePropertyEditor : PropertyEditor
    {
        /// <summary>
        /// Created in Create, which runs from the base constructor before this class's constructor
        /// body.
        /// </summary>
        private DateEdit m_editor;
        /// <summary>
        /// Set by every Value or XmlValue assignment, including one that clears the date.
        /// </summary>
        private bool m_valueSet;

        public DatePropertyEditor(PropertyDefinition propDef)
            : base(propDef)
        {
        }

        public override System.Windows.Forms.Control Create()
        {

            m_editor = new DateEdit();

            // An empty NullText together with AllowNullInput lets the editor show nothing and
            // accept a cleared value.
            m_editor.Properties.NullText = String.Empty;
            m_editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;


            //workaround for bug where date editor doesn't honor this property until
            //it generates the DateCascadePopup, so we override it here the first
            //time the control is put into a container container.
            m_editor.ParentChanged += new EventHandler(m_editor_ParentChanged);
            // Spin changes are relayed from the start; text changes are relayed only once the
            // control has a parent.
            m_editor.Spin += new SpinEventHandler(this.editor_ValueChanging);

            genericControlInitialization(m_editor);

            return m_editor;
        }

        public override object Value
        {
            get
            {
                // DateTime.MinValue is treated as the unset state and reported as null.
                if (DateTime.MinValue == this.m_editor.DateTime)
                {
                    return null;
                }

                return m_editor.DateTime;
            }
            set
            {
                if (null == value)   
                {
                    m_editor.EditValue = null;
                }
                else if (value is DateTime)
                {
                    DateTime date = (DateTime)value;
                    m_editor.DateTime = date;
                }
                else
                {
                    //value is a string
                    string strDate = value as string;
                    if (strDate != null)
                    {
                        if (CopyDesignUtils.IsNullOrEmpty(strDate))
                        {
                            m_editor.EditValue = null;
                        }
                        else
                        {
                            DateTime date;
                            // This path uses the current culture with no time zone adjustment,
                            // unlike the XmlValue setter.
                            if (DateTime.TryParse(strDate, out date))
                            {
                                m_editor.DateTime = date;
                            }
                            else
                            {
                                throw new System.InvalidCastException();
                            }
                        }
                    }
                    else
                    {
                        throw new System.InvalidCastException();
                    }
                }

                // Recorded even when the date was cleared, so the ParentChanged handler will not
                // reset it afterwards.
                m_valueSet = true;
            }
        }

        public override string XmlValue
        {
            get
            {
                string strDate = null;
                // An empty editor returns null rather than an empty string.
                if (this.m_editor.Text != String.Empty)
                {
                    var date = m_editor.DateTime;
                    // Converting before formatting makes the stored text UTC; for example, 10:00
                    // local at UTC+2 is written as 08:00.
                    date = date.ToUniversalTime();
                    // The invariant culture keeps the stored text independent of the user's
                    // regional settings.
                    strDate = date.ToString(DateTimeFormatInfo.InvariantInfo);
                }

                return strDate;
            }
            set
            {
                if (CopyDesignUtils.IsNullOrEmpty(value))
                {
                    m_editor.EditValue = null;
                }
                else
                {
                    //This is quicker than trying to restore the control's localized editing information
                    DateTime date;
                    // AssumeUniversal reads the text as UTC to match the getter, so 08:00 stored
                    // text shows as 10:00 again at UTC+2.
                    if (DateTime.TryParse(value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out date))
                    {
                        m_editor.DateTime = date.ToLocalTime();
                    }
                    else
                    {
                        throw new System.InvalidCastException();
                    }
                }
                m_valueSet = true;
            }
        }

        public override Vault.Currency.CopyDesign.SearchCondition GetSearchCondition(PropertyDefinition propDef)
        {
            Vault.Currency.CopyDesign.SearchCondition condition = null;
            if (m_editor.Text != String.Empty)
            {
                // The condition uses the UTC invariant text from XmlValue rather than the
                // displayed text.
                condition = new Vault.Currency.CopyDesign.SearchCondition(propDef, new Vault.Currency.CopyDesign.SearchComparer(Vault.Currency.CopyDesign.SearchType.DATE_EQUALS, Resource.CopyDesignRuleConditionIsExactlyEntry), this.XmlValue);
            }
            return condition;
        }

        public override void Reset()
        {
            // Setting the editor's configured NullDate puts it back into its empty state.
            m_editor.EditValue = m_editor.Properties.NullDate;
        }

        void m_editor_ParentChanged(object sender, EventArgs e)
        {
            //We need to manually set the value of the editor to "nothing" as
            //it currently defaults to DateTime.Now
            //This MUST be done here due to a DevExpress bug in the 
            //DateCascadePopup, which subsequently turns off focus stealing and other
            //attributes of the ToolForm.
            if (!m_valueSet)
            {
                m_editor.EditValue = null;
            }
            // The editor is blanked above before this subscription, so that reset raises no
            // TextChanged on the container.
            m_editor.TextChanged += new System.EventHandler(this.editor_ValueChanging);
        }
    }
}
