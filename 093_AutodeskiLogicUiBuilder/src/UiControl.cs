/*
 * Base for form controls that wrap a ControlSpec. Derived classes create the WinForms control, and
 * SetControlProperties records it so that enabling, tooltips, fonts and disposal act on it.
 * InitializeLayout applies font, size constraints and text position to the layout item. When a
 * parameter changes, CheckIfShouldBeDisabled tests the connection: a lost connection strikes out
 * the caption and disables the control, a regained one restores it, and only a connected control
 * goes on to the enabling-parameter check. ConnectionIsOk carries the last result between calls,
 * and ClearConnectionCheckFlag resets it so the next check counts as the first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    public abstract class UiControl : UiElement, UpdatableElement
    {
        private ControlSpec controlSpec;

        /// <summary>
        /// Reads and writes go straight through to the spec, so any change is kept in the spec.
        /// </summary>
        public Locations TextLocation
        {
            get => this.controlSpec.TextLocation;
            set => this.controlSpec.TextLocation = value;
        }

        public UiControl(ControlSpec controlSpec)
            : base(controlSpec)
        {
            this.controlSpec = controlSpec;
        }

        internal Control Control { get; private set; }
        /// <summary>
        /// Null means no check has run yet, or the flag was cleared. Otherwise it holds the last
        /// TestConnection result.
        /// </summary>
        protected bool? ConnectionIsOk { get; set; }

        /// <summary>
        /// The base returns null. Derived controls build their control here, normally finishing
        /// with SetControlProperties.
        /// </summary>
        public virtual Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            return null;
        }

        public virtual void UpdateValue(FormSpecificationWithConnector connector)
        {
        }

        public virtual bool DependsOnParameter(string parameterName)
        {
            return this.controlSpec.DependsOnParameter(parameterName);
        }

        // Test if the connection to the parameter is ok for the given form spec.
        internal virtual bool TestConnection(FormSpecificationWithConnector connector)
        {
            // Default case is that the connection is ok. This works for text controls
            // and figures in the future.
            // Override this for controls that test the connection,
            // like parameter text edit controls and dropdown lists
            return true;
        }

        internal void ClearConnectionCheckFlag()
        {
            this.ConnectionIsOk = null;
        }

        // Sets flag based on the connection with the given connector, sets enabled/disabled accordingly.
        // Regardless of enabled/disable status (so long as the connection checks true),
        // updates if depending on the parameter.
        internal override void CheckIfShouldBeDisabled(string parameterName, FormSpecificationWithConnector connector)
        {
            // Launcher pages skip both the connection check and the enabling check.
            if (connector.FormSpecification.IsLauncherPage)
            {
                return;
            }

            bool connectionOk = this.TestConnection(connector);
            // On the first check only a failure changes the look, because the control starts in
            // the connected style.
            if (this.ConnectionIsOk == null)
            {
                if (!connectionOk)
                {
                    this.MarkAsDisconnected();
                }
            }
            else if ((bool) this.ConnectionIsOk != connectionOk)
            {
                // The control is restyled only when the state changes: true to false marks it
                // disconnected, false to true marks it reconnected. An unchanged state leaves the
                // font and enabled state alone.
                if (!connectionOk)
                {
                    this.MarkAsDisconnected();
                }
                else
                {
                    this.MarkAsReconnected();
                }
            }

            this.ConnectionIsOk = connectionOk;
            // A disconnected control stays disabled, because the enabling-parameter check, which
            // could re-enable it, runs only when connected.
            if ((bool) this.ConnectionIsOk)
                base.CheckIfShouldBeDisabled(parameterName, connector);
        }

        internal virtual System.Drawing.Font MarkAsDisconnected()
        {
            // Strikeout is added to the caption's existing style, keeping bold or italic.
            // MarkAsReconnected clears only that bit using & ~Strikeout.
            this.BaseLayoutItem.AppearanceItemCaption.Font = new System.Drawing.Font(this.BaseLayoutItem.AppearanceItemCaption.Font, this.BaseLayoutItem.AppearanceItemCaption.Font.Style | FontStyle.Strikeout);
            this.SetEnabled(false);
            return this.BaseLayoutItem.AppearanceItemCaption.Font;
        }

        internal virtual System.Drawing.Font MarkAsReconnected()
        {
            this.BaseLayoutItem.AppearanceItemCaption.Font = new System.Drawing.Font(this.BaseLayoutItem.AppearanceItemCaption.Font, this.BaseLayoutItem.AppearanceItemCaption.Font.Style & ~FontStyle.Strikeout);
            this.SetEnabled(true);
            return this.BaseLayoutItem.AppearanceItemCaption.Font;
        }

        internal override void SetEnabled(bool enabled)
        {
            // Until SetControlProperties has set Control, enabling or disabling does nothing.
            if (this.Control is not null)
            {
                if (this.Control.Enabled != enabled)
                {
                    this.Control.Enabled = enabled;
                }
            }
        }

        internal override Locations TextLocationForChildren
        {
            get
            {
                return this.TextLocation;
            }
        }

        // Called by layout control item InitializeLayout to handle the LayoutControlItem-specific parts of initialization
        public virtual void InitializeLayout(LayoutControlItem controlItem)
        {
            this.ApplyAppearance(controlItem);
            controlItem.TextLocation = this.TextLocation;
        }

        // Called by CreateControl to handle Control-specific part of initialization.
        public virtual void SetControlProperties(Control control, string controlName)
        {
            this.Control = control;
            control.Name = controlName;
            // The Tag points back to this element, so code that holds only the control can find
            // it.
            control.Tag = this;
            if (control as BaseControl != null && !String.IsNullOrEmpty(this.ToolTip))
            {
                (control as BaseControl).ToolTip = this.ToolTip;
            }
        }

        public void ApplyAppearance(LayoutControlItem controlItem)
        {
            // A default font takes the parent group's font. An explicit font is applied only when
            // it resolves to a Font; otherwise nothing is set.
            if (this.Font.IsDefault)
            {
                if (controlItem.Parent != null)
                {
                    LayoutControlAppearance.SetFont(controlItem, this.Control, (controlItem.Parent as LayoutControlGroup).AppearanceGroup.Font);
                }
            }
            else if (this.Font.Font is not null)
            {
                LayoutControlAppearance.SetFont(controlItem, this.Control, this.Font.Font);
            }

            this.ApplySizeConstraints();

            if (!String.IsNullOrEmpty(this.ToolTip))
            {
                controlItem.OptionsToolTip.ToolTip = this.ToolTip;

                LayoutControl layout = controlItem.Owner as LayoutControl;
                // The layout's tooltip controller is copied to the control only when the layout
                // has one. BaseControl and TrackBarWithText are checked separately.
                if (layout != null && layout.ToolTipController != null)
                {
                    if (Control as BaseControl != null)
                    {
                        (Control as BaseControl).ToolTipController = layout.ToolTipController;
                    }
                    if (Control as TrackBarWithText != null)
                    {
                        (Control as TrackBarWithText).ToolTipController = layout.ToolTipController;
                    }
                }
            }
        }

        public DevExpress.XtraEditors.BaseControl CreateTextEditControl(string controlName, bool readOnly, FormControlHandlers controlHandlers)
        {
            DevExpress.XtraEditors.TextEdit edit;
            // The theme decides the editor class. Both are TextEdit, so the rest of the setup is
            // shared.
            if (IsInventorThemeActive)
            {
                edit = new Autodesk.iLogic.CommonUI.UI.CommonTextEdit();
            }
            else
            {
                edit = new DevExpress.XtraEditors.TextEdit();
            }

            controlHandlers.AddBaseEditHandlers(edit);
            edit.Properties.ReadOnly = readOnly;
            edit.Properties.ValidateOnEnterKey = true;
            if (readOnly)
            {
                // Read-only fields are taken out of the tab order.
                edit.TabStop = false;
            }
            // When the form's handlers are read-only but this field is not, the read-only
            // appearance is turned off so the field still looks editable.
            if (controlHandlers.ReadOnly && !readOnly)
            {
                edit.Properties.UseReadOnlyAppearance = false;
            }

            SetControlProperties(edit, controlName);

            return edit;
        }

        protected System.Drawing.Size GetVerticalSizeByFont(int lineCount)
        {
            // Line counts below 1 are treated as 1.
            if (lineCount < 1) lineCount = 1;
            System.Drawing.Size sizeOfLine = TextRenderer.MeasureText("TyqYMW", GetFont());
            // Height is the line height × lineCount × 1.3, truncated; for example, a 15-pixel line
            // and 2 lines give 39. Width is 0. The sample text has both tall and descending
            // letters, so the measured height covers both.
            return new System.Drawing.Size(0, (int)(sizeOfLine.Height * lineCount * 1.3));
        }

        public void ControlDispose()
        {
            if (this.Control != null)
            {
                this.Control.Dispose();
                // Clearing Control after disposal makes a second call do nothing and makes
                // SetEnabled skip the disposed control.
                this.Control = null;
            }
        }
    }
}
