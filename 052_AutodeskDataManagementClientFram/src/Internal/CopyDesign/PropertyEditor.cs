/*
 * Abstract base for copy-design property editors: a transparent container that hosts one inner
 * editor, built by the subclass's Create and docked to fill it. The constructor calls Create
 * before the subclass constructor body runs, so subclasses build and store their controls inside
 * Create. A read-only TextEdit is created on first use of the ReadOnly setter and swapped in front
 * of the inner editor to show the current value as text. Enter keys from the inner editor raise
 * EnterKeyPressed through editor_KeyPress, and inner value changes are raised as this container's
 * TextChanged through editor_ValueChanging. The settings flags are only stored here; callers set
 * them after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Properties = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    public abstract class PropertyEditor : Control
    {
        protected Properties.PropertyDefinition m_propDef;
        protected System.Windows.Forms.PictureBox m_errorIcon;
        protected System.Windows.Forms.Panel m_imagePanel;
        protected Control m_actualEditor;
        protected bool m_notifyOnEnter;
        protected bool m_requiresValue;
        protected bool m_enforceConstraints = true;
        protected bool m_enforceListOfValues;
        protected bool m_isValid = true;
        protected int m_validatingDelay;
        protected bool m_bShowBlankLinesInLists = true;

        ToolTip m_toolTip = new System.Windows.Forms.ToolTip();
        /// <summary>
        /// Decides whether showImage toggles the whole image panel or only the error icon.
        /// </summary>
        private PropertyEditorFactory.EErrorIconStyle m_errorIconStyle = PropertyEditorFactory.EErrorIconStyle.UseExistingSpace;

        private TextEdit m_readOnlyEditor;
        private string m_missingRequiredValueErrorText;

        private Vault.Currency.Entities.EntityCategory m_entityCategory = Vault.Currency.Entities.EntityCategory.EmptyCategory;
        
        public PropertyEditor(Vault.Currency.Properties.PropertyDefinition propDef)
        {
            this.m_propDef = propDef;
            // Virtual call from the constructor: the subclass's Create runs before its own
            // constructor body, so Create must not rely on anything that body sets.
            m_actualEditor = this.Create();
            m_actualEditor.Dock = DockStyle.Fill; // fill the container
            this.Controls.Add(m_actualEditor);
            // The container takes the inner editor's natural size so it can be laid out before
            // docking takes effect.
            this.Height = m_actualEditor.Height;
            this.Width = m_actualEditor.Width;
            this.GotFocus += new EventHandler(PropertyEditor_GotFocus);
            // The container itself is skipped when tabbing; focus that does reach it is passed on
            // by PropertyEditor_GotFocus.
            this.TabStop = false;

            //make transparent
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }

        public Control ActualEditor
        {
            get
            {
                return m_actualEditor;
            }
        }
        public bool IsValid
        {
            get
            {
                return m_isValid;
            }
        }
        public Vault.Currency.Properties.PropertyDefinition PropertyDefinition
        {
            get { return m_propDef; }
        }
        public bool NotifyOnEnter
        {
            set { m_notifyOnEnter = value; }
        }
        public virtual bool ShowBlankLinesInLists
        {
            set { m_bShowBlankLinesInLists = value; }
        }

        /// <summary>
        /// Gets and sets the error message that is displayed when the RequiredValue condition is not met.
        /// </summary>
        public string MissingRequiredValueErrorText
        {
            get { return m_missingRequiredValueErrorText; }
            set { m_missingRequiredValueErrorText = value; }
        }

        public virtual bool ReadOnly
        {
            get
            {
                // Read-only is reported only when the swap-in editor exists, is visible and is
                // itself read-only.
                return m_readOnlyEditor != null && m_readOnlyEditor.Visible && m_readOnlyEditor.ReadOnly;
            }
            set
            {
                // The swap-in editor is made on the first set even when the value is false, and it
                // is kept from then on.
                if (m_readOnlyEditor == null)
                {
                    m_readOnlyEditor = new TextEdit();
                    m_readOnlyEditor.Dock = DockStyle.Fill;
                    m_readOnlyEditor.ReadOnly = true;
                    this.Controls.Add(m_readOnlyEditor);
                }

                if (value)
                {
                    m_actualEditor.Visible = false;
                    m_readOnlyEditor.Visible = true;
                    m_readOnlyEditor.BringToFront();

                    // This is a snapshot taken at switch time and does not follow later changes;
                    // for example, a boolean editor shows "True" from bool.ToString, not its
                    // localized display string.
                    m_readOnlyEditor.Text = (Value != null ? Value.ToString() : string.Empty);

                }
                else
                {
                    m_readOnlyEditor.Visible = false;
                    m_actualEditor.Visible = true;
                    m_actualEditor.BringToFront();
                }

            }
        }

        public bool RequiresValue
        {
            get
            {
                return m_requiresValue;
            }
            set
            {
                m_requiresValue = value;
            }
        }

        /// <summary>
        /// Gets and sets whether constraints are enforced on this property editor. If this propoerty editor only will allow certain values, such
        /// as a dropdown with a limitted list.
        /// </summary>
        public bool EnforceConstraints
        {
            get
            {
                return m_enforceConstraints;
            }
            set
            {
                m_enforceConstraints = value;
            }
        }

        /// <summary>
        /// Gets and sets whether the property editor is required to conform to a list of values.
        /// this would be either the value constraints provided by a given property definition or 
        /// a locked property definition of type list.
        /// </summary>
        public bool EnforceListOfValues
        {
            get
            {
                return m_enforceListOfValues;
            }
            set
            {
                m_enforceListOfValues = value;
            }
        }

        public virtual bool IsEquivalentEditor(PropertyEditor obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Two editors are equivalent only when their runtime types match exactly, not their
            // settings or values.
            return this.GetType() == obj.GetType();
        }

        protected void setErrorMessage(string message)
        {
            // The message is attached to the error icon, so it appears when hovering over that
            // icon.
            m_toolTip.Active = false;
            m_toolTip.SetToolTip(m_errorIcon, message);
            m_toolTip.Active = true;
        }

        internal void showImage(bool visible)
        {
            // UseExistingSpace hides or shows the whole panel; the other style toggles only the
            // icon.
            if (m_errorIconStyle == PropertyEditorFactory.EErrorIconStyle.UseExistingSpace)
                m_imagePanel.Visible = visible;
            else
                m_errorIcon.Visible = visible;
        }

        public abstract Control Create();

        protected void genericControlInitialization(Control control)
        {
            control.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.editor_KeyPress);
            control.CausesValidation = true;
        }

        void PropertyEditor_GotFocus(object sender, EventArgs e)
        {
            if (this.ReadOnly)
            {
                m_readOnlyEditor.Focus();
            }
            else
            {
                m_actualEditor.Focus();
            }

        }

        protected void editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the Enter key; it is consumed only when notification is on and
            // someone subscribed, otherwise it passes through to the inner editor.
            if (e.KeyChar == 13 && m_notifyOnEnter)
            {
                if (this.EnterKeyPressed != null)
                {
                    EnterKeyPressed(this, e);
                    e.Handled = true;
                }
            }
        }

        public event System.EventHandler EnterKeyPressed;
        #region IPropertyEditor Members


        public abstract object Value
        {
            get;
            set;
        }

        public abstract string XmlValue
        {
            get;
            set;
        }

        protected void editor_ValueChanging(object sender, EventArgs e)
        {
            // Inner editor events are raised again as this container's TextChanged with empty
            // arguments, so listeners only need to subscribe to the container.
            this.OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The shown subclasses return null when their editor is blank, so callers must handle a
        /// missing condition.
        /// </summary>
        public abstract Vault.Currency.CopyDesign.SearchCondition GetSearchCondition(Properties.PropertyDefinition propDef);

        public abstract void Reset();

        #endregion
    }
}
