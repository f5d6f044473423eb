/*
 * Base class for form controls that run either in a desktop WinForms dialog or in web-rendered
 * pages; the IsDesktop flag decides which of the two paths each member takes. The owning Dialog
 * drives each control through the TBOn* lifecycle methods, and each wrapper forwards to an
 * overridable OnTB* hook only while the control is still valid. A desktop control wraps a lazily
 * created UserControl that hosts a TextBox registered through InitMainControl, whose key and mouse
 * handlers turn keystrokes into record navigation and saving. Properties marked DbSerializable or
 * DbCustomSerializable are copied to and from a Doc.Forms control object through reflection and VB
 * late binding. ICustomTypeDescriptor filters which properties a property grid shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls.ContextMenus;
using Autodesk.Map.IM.Forms.DialogControls.Scripting;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls;

[ToolboxItem(false)]
public class Control : GuidBase, ICustomTypeDescriptor, IDisposable, IValidatableControl, IExposeConnection
{
    /// <summary>
    /// Sets every string field to empty so that later ordinal comparisons against "" never meet
    /// null, and starts with all Supports* flags off; subclasses switch them on through the
    /// protected Enable* setters.
    /// </summary>
    public Control()
    {
        mWebValue = "";
        mValueOriginal = "";
        mValueReference = "";
        mValueRelation = "";
        mValueClipboard = "";
        mWarningText = "";
        mValueConverter = new ControlValueDefaultConverter(this);
        mColumnIndex = 0;
        mToolTipText = "";
        mNextControl = "";
        mPriority = 100;
        mGroupSuspend = "";
        mGroupLocked = "";
        mBaseVisibility = true;
        mIsValid = true;
        mRemoveable = true;
        mName = "";
        mSavingIsRunning = false;
        mNextControlCodeWeb = "";
        mAllowReference = true;
        mColumnName = "";
        mValidationMessage = "";
        mValidationCode = "";
        mHelpFilename = "";
        mHelpContext = "";
        mHelpUrl = "";
        mValueDefault = "";
        mCaption = "";
        mSupportsAlign = false;
        mSupportsDefaultValue = false;
        mSupportsEdit = false;
        mSupportsFilter = false;
        mSupportsDatabase = false;
        mSupportsReference = false;
        mSupportsLocking = false;
        mSupportsGrid = false;
        mSupportsExcelExport = false;
        mSupportsObligation = false;
        mSupportsPrinting = false;
        mSupportsValidation = false;
        mSupportsHelp = false;
        mSupportsWeb = false;
        mSupportsCaption = false;
        // 99 marks desktop mode as not yet determined; this has to be set before InitInternal,
        // because IsDesktop would otherwise read the default 0 and treat the control as web.
        mIsDesktop = 99;
        disposedValue = false;
        // Runs last so that the fields it reads, above all mIsDesktop, already hold their start
        // values.
        InitInternal();
    }

    /// <summary>
    /// Hosts the control's WinForms children; it is created on first access and the same instance
    /// is returned after that.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Forms.UserControl Container
    {
        get
        {
            // Raises a VB runtime error in web mode, so any caller that reaches this getter must
            // check IsDesktop first.
            if (!IsDesktop) Information.Err().Raise(-2147221503, null, "Calling Property Container is not possible in Web Mode");
            return mContainer ?? (mContainer = new System.Windows.Forms.UserControl());
        }
    }

    /// <summary>
    /// Same lazy UserControl as Container, but without the web-mode check, so it can be reached in
    /// either mode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Forms.UserControl ContainerEx => mContainer ?? (mContainer = new System.Windows.Forms.UserControl());

    /// <summary>
    /// Goes through Container, so it raises the same error in web mode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected System.Windows.Forms.Control.ControlCollection Controls => Container.Controls;

    protected string WebValue
    {
        get { return mWebValue; }
        set { mWebValue = value; }
    }

    /// <summary>
    /// The TextBox registered by InitMainControl; it stays null for controls that never call it,
    /// and most members here check for that.
    /// </summary>
    protected System.Windows.Forms.TextBox MainControl => mMaincontrol;

    internal System.Windows.Forms.TextBox MainControlInternal => MainControl;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Windows.Forms.TextBox DesignTimeControl
    {
        get { return mDesignTimeControl; }
        set { mDesignTimeControl = value; }
    }

    /// <summary>
    /// Reads the flag from the dialog's control collection, so Dialog must be set before this is
    /// used.
    /// </summary>
    protected bool DesignTimeMode => Dialog.Controls.DesignTimeMode;

    /// <summary>
    /// Rebuilds the tooltip only when the form holding ctrl is the active form; in any other case
    /// the current tooltip is left as it is.
    /// </summary>
    protected void SetToolTip(System.Windows.Forms.Control ctrl)
    {
        if (Form.ActiveForm != null && Form.ActiveForm == ctrl.FindForm())
        {
            // Disposes the previous ToolTip before creating a new one so that repeated calls, for
            // example on every mouse enter, do not build up tooltip instances.
            if (mToolTip != null)
            {
                mToolTip.RemoveAll();
                mToolTip.Dispose();
            }

            // The warning text is added to the configured tooltip text, so a control with a
            // warning shows both in one tooltip.
            string tipText = ToolTipText + WarningText;
            // A tooltip is created only for non-empty text; with empty text the old one has
            // already been disposed and no new one replaces it.
            if (string.CompareOrdinal(tipText, "") > 0)
            {
                mToolTip = new ToolTip();
                mToolTip.RemoveAll();
                mToolTip.SetToolTip(ctrl, tipText);
            }
        }
    }

    /// <summary>
    /// Desktop-only setup of the tooltip, the caption label and the resize handler; in web mode
    /// none of these objects exist, and members that use them check IsDesktop first.
    /// </summary>
    private void InitInternal()
    {
        if (IsDesktop)
        {
            mToolTip = new ToolTip();
            mCaptionControl = new LinkLabel();
            mCaptionControl.TextAlign = ContentAlignment.TopRight;
            mCaptionControl.LinkColor = Color.Black;
            mCaptionControl.LinkBehavior = LinkBehavior.NeverUnderline;
            // A zero-length link area means no part of the caption text acts as a link, so the
            // LinkLabel looks like a plain right-aligned label.
            mCaptionControl.LinkArea = new LinkArea(0, 0);
            mCaptionControl.AutoSize = true;
            // Keeps the reference marker on the right edge when the container is resized; Dispose
            // removes this handler again.
            Container.SizeChanged += Control_SizeChanged;
        }
    }

    /// <summary>
    /// Web counterpart of SetSigns: in Edit and AddNew mode it writes an "R" marker into the HTML
    /// stream when the control has a reference value.
    /// </summary>
    internal void SetHtmlSigns(RenderEventArgs e)
    {
        DialogMode mode = Dialog.Mode;
        if (mode == DialogMode.Edit || mode == DialogMode.AddNew)
        {
            if (string.CompareOrdinal(ValueReference, "") > 0)
            {
                // Grid cells get the marker without coordinates, because there the cell layout
                // places it.
                if (Dialog.GridMode)
                {
                    e.Stream.AppendLine("<p CLASS=syRf>R</p>");
                    return;
                }

                // Puts the marker just past the right edge and 10 units above the bottom; with
                // Left 100, Width 50, Top 20 and Height 30 the style becomes "Left:150; Top:40;".
                e.Stream.AppendLine("<p CLASS=syRf style = 'Left:" + (Left + Width) + "; Top:" + (Top + Height - 10) + ";'>R</p>");
            }
        }
    }

    /// <summary>
    /// Shows or hides the green "R" reference label in desktop mode; OnTBModeChanged passes true
    /// for Edit, AddNew and ReferenceRecord and false for every other mode.
    /// </summary>
    internal void SetSigns(bool state)
    {
        if (IsDesktop == false)
            return;

        if (state)
        {
            // The label is built once on first need and reused after that; with state false and no
            // label yet, nothing is created.
            if (mReferenceSign == null)
            {
                mReferenceSign = new System.Windows.Forms.Label();
                // The 9 by 10 size is scaled by ControlHiPPIHelper so that the marker keeps its
                // relative size on high-DPI screens.
                mReferenceSign.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new Size(9, 10));
                mReferenceSign.BackColor = Color.FromArgb(128, 255, 128);
                mReferenceSign.Font = new Font("Microsoft Sans Serif", 5F, FontStyle.Regular, GraphicsUnit.Point, 0);
                mReferenceSign.ForeColor = System.Drawing.Color.Black;
                mReferenceSign.Text = "R";
                Container.Controls.Add(mReferenceSign);
                mReferenceSign.BringToFront();
                // Anchors the label to the bottom-right corner of the container; afterwards
                // Control_SizeChanged adjusts only the horizontal position.
                mReferenceSign.Top = Container.Height - mReferenceSign.Height;
                mReferenceSign.Left = Container.Width - mReferenceSign.Width;
            }

            // Shown only when a reference value exists; an empty ValueReference hides it.
            mReferenceSign.Visible = string.CompareOrdinal(ValueReference, "") > 0;
            // In ReferenceRecord mode the field itself displays the reference value, so the marker
            // is hidden there.
            if (Dialog.Mode == DialogMode.ReferenceRecord)
            {
                mReferenceSign.Visible = false;
            }
        }
        else if (mReferenceSign != null)
        {
            mReferenceSign.Visible = false;
        }
    }

    /// <summary>
    /// Never returns null: assigning null puts a new default converter bound to this control in
    /// place.
    /// </summary>
    [NotNull]
    protected internal virtual IControlValueConverter ValueConverter
    {
        get { return mValueConverter; }
        [param: CanBeNull]
        set
        {
            if (value == null)
                mValueConverter = new ControlValueDefaultConverter(this);
            else
                mValueConverter = value;
        }
    }

    /// <summary>
    /// In desktop mode the value is the text box text, or "" when no text box is registered; in web
    /// mode it is the WebValue buffer. A desktop setter without a text box does nothing.
    /// </summary>
    public virtual string Value
    {
        get { return IsDesktop ? mMaincontrol?.Text ?? "" : WebValue; }
        set
        {
            if (IsDesktop)
            {
                if (mMaincontrol != null) mMaincontrol.Text = value;
            }
            else
            {
                WebValue = value;
            }
        }
    }

    /// <summary>
    /// Converts Value with Tools.ToNumber; any exception, for example on non-numeric text, gives 0,
    /// so 0 cannot be told apart from a failed conversion.
    /// </summary>
    public virtual double ValueNumeric
    {
        get
        {
            double tmpResult;
            try
            {
                tmpResult = Autodesk.Map.IM.Forms.Tools.ToNumber(this.Value);
            }
            catch
            {
                tmpResult = 0;
            }

            return tmpResult;
        }
    }

    protected Record Record => mRecord;

    public string ValueClipboard
    {
        get { return mValueClipboard; }
        set { mValueClipboard = value; }
    }

    /// <summary>
    /// The snapshot taken by OnTBSetOriginalValue; Escape in Edit mode writes it back into Value.
    /// </summary>
    public string ValueOriginal => mValueOriginal;

    /// <summary>
    /// Write-only so that subclasses can replace the snapshot while outside code can only read it
    /// through ValueOriginal.
    /// </summary>
    protected string SetValueOriginal
    {
        set { mValueOriginal = value; }
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison: "abc" against "ABC" counts as changed.
    /// </summary>
    public bool ValueChanged =>
        string.CompareOrdinal(ValueOriginal, Value) != 0;

    /// <summary>
    /// When this is non-empty, the reference markers are shown, and in ReferenceRecord mode
    /// DefaultModeChangedHandler copies it into Value or WebValue.
    /// </summary>
    public string ValueReference
    {
        get { return mValueReference; }
        set { mValueReference = value; }
    }

    public string ValueRelation
    {
        get { return mValueRelation; }
        set { mValueRelation = value; }
    }

    /// <summary>
    /// Position of ColumnName among the table's attributes, found in TBOnInit; it stays 0 until
    /// then.
    /// </summary>
    internal int ColumnIndex => mColumnIndex;

    public Autodesk.Map.IM.Data.Attribute ColumnDefinition => mColumnDefinition;

    /// <summary>
    /// Reads straight from the current row through DBValue, so it needs TBOnInit to have set the
    /// record and column index.
    /// </summary>
    public object ColumnValue => DBValue;

    /// <summary>
    /// Reads and writes the attribute of the current row at mColumnIndex; it throws if mRecord is
    /// still null, unlike DataRowAttribute, which returns null then.
    /// </summary>
    protected internal object DBValue
    {
        get { return mRecord.Row.Attributes[mColumnIndex].Value; }
        set { mRecord.Row.Attributes[mColumnIndex].Value = value; }
    }

    /// <summary>
    ///     Gets the associated attribute of the dialogs current row
    /// </summary>
    /// <value>
    ///     The associated <see cref="Data.Attribute"/> or <c>null</c> if either the
    ///     record itself is <c>null</c> or the record some reason does not expose the
    ///     row.
    /// </value>
    [CanBeNull()]
    public Autodesk.Map.IM.Data.Attribute DataRowAttribute =>
        mRecord?.Row?.Attributes[mColumnIndex];

    /// <summary>
    /// Moves the desktop container only; the stored Left, Top, Width and Height properties are not
    /// changed, so RestoreLocation can go back to them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetLocation(int left, int top, int width, int height)
    {
        if (IsDesktop)
        {
            Container.Left = left;
            Container.Height = height;
            Container.Top = top;
            Container.Width = width;
        }
    }

    /// <summary>
    /// Returns the container to the stored layout, with Top moved down by 5: a stored Top of 40
    /// puts the container at 45.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RestoreLocation()
    {
        if (IsDesktop)
        {
            Container.Left = mLeft;
            Container.Top = (mTop + 5);
            Container.Width = mWidth;
            Container.Height = mHeight;
        }
    }

    /// <summary>
    /// Only the horizontal position is updated, so after a height change the marker keeps its old
    /// vertical offset.
    /// </summary>
    private void Control_SizeChanged(object sender, EventArgs e)
    {
        if (mReferenceSign != null)
        {
            mReferenceSign.Left = (Container.Width - mReferenceSign.Width);
        }
    }

    /// <summary>
    /// Handles characters that reach KeyPress after DefaultKeyDownHandler has seen the key.
    /// </summary>
    protected void DefaultKeyPressHandler(object sender, KeyPressEventArgs e)
    {
        switch (e.KeyChar)
        {
            // Tab navigation is done in DefaultKeyDownHandler, so the tab character is marked
            // handled here and is not inserted into the text.
            case (char)Keys.Tab:
                e.Handled = true;
                break;
            // Enter moves focus to the next control, except when sender is a TextBox in multiline
            // mode, where Enter is left to insert a line break.
            case (char)Keys.Enter:
            {
                bool multiline = false;
                if (sender is System.Windows.Forms.TextBox && ((System.Windows.Forms.TextBox)sender).Multiline)
                    multiline = true;
                if (multiline == false)
                {
                    e.Handled = true;
                    ActivateNextControl();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Focus order is decided by the dialog's desktop object; this control only passes itself as
    /// the starting point.
    /// </summary>
    protected void ActivateNextControl()
    {
        Dialog.Desktop.ActivateNextControl(this);
    }

    protected void ActivatePreviousControl()
    {
        Dialog.Desktop.ActivatePreviousControl(this);
    }

    /// <summary>
    /// Maps keys in the text box to dialog actions, and what a key does depends on Dialog.Mode;
    /// keys that are not handled below return without setting Handled.
    /// </summary>
    protected void DefaultKeyDownHandler(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            // Shift+Tab goes backwards; AcceptsTab set in InitMainControl lets the text box
            // receive Tab so that it reaches this switch.
            case Keys.Tab:
                e.Handled = true;
                if (e.Shift)
                    ActivatePreviousControl();
                else
                    ActivateNextControl();
                break;
            // Escape reverts the field to the snapshot in ValueOriginal, and only in Edit mode; in
            // AddNew the typed text stays.
            case Keys.Escape:
                if (Dialog.Mode == DialogMode.Edit)
                    Value = ValueOriginal;
                break;
            // Shift+Up saves in Edit or AddNew; plain Up in View moves one record back. Both
            // checks run one after the other, so Shift+Up in View mode also navigates.
            case Keys.Up:
            {
                if (e.Shift)
                {
                    if (Dialog.Mode == DialogMode.Edit || Dialog.Mode == DialogMode.AddNew)
                    {
                        Dialog.Record.Update();
                        e.Handled = true;
                    }
                }

                if (Dialog.Mode == DialogMode.View)
                {
                    Dialog.Record.MoveRelative(-1);
                    e.Handled = true;
                }

                break;
            }
            // Works like Up, but in AddNew mode a successful save puts the dialog back into AddNew
            // so that the next new record can be typed at once.
            case Keys.Down:
            {
                if (e.Shift)
                {
                    switch (Dialog.Mode)
                    {
                        case DialogMode.Edit:
                            Dialog.Record.Update();
                            e.Handled = true;
                            break;
                        case DialogMode.AddNew:
                        {
                            // Update returns whether the save succeeded; after a failed save the
                            // mode is left as it is and the user can correct the input.
                            if (Dialog.Record.Update())
                                // war im AddNew-Modus
                                Dialog.Mode = DialogMode.AddNew;
                            e.Handled = true;
                            break;
                        }
                    }
                }

                if (Dialog.Mode == DialogMode.View)
                {
                    Dialog.Record.MoveRelative(+1);
                    e.Handled = true;
                }

                break;
            }
            // Right at the end of the text, or with the whole text selected, moves to the next
            // control; inside the text it moves the caret as usual.
            case Keys.Right:
                if (MainControl != null)
                {
                    if (MainControl.SelectionStart == MainControl.Text.Length)
                    {
                        ActivateNextControl();
                    }
                    else if (MainControl.SelectionStart == 0 &
                             MainControl.SelectionLength == MainControl.Text.Length)
                    {
                        ActivateNextControl();
                    }
                }

                break;
            // Left with the caret at position 0 moves to the previous control.
            case Keys.Left:
                if (MainControl != null)
                {
                    if (MainControl.SelectionStart == 0)
                    {
                        ActivatePreviousControl();
                    }
                }

                break;
            // PageUp and PageDown in View mode step ten records at a time; in other modes they
            // fall through to the text box.
            case Keys.PageUp:
            {
                if (Dialog.Mode == DialogMode.View)
                {
                    Dialog.Record.MoveRelative(-10);
                    e.Handled = true;
                }

                break;
            }
            case Keys.PageDown:
            {
                if (Dialog.Mode == DialogMode.View)
                {
                    Dialog.Record.MoveRelative(+10);
                    e.Handled = true;
                }

                break;
            }
            // F5 reloads the record in View mode and saves it in Edit or AddNew; in Filter and
            // GlobalUpdate it is ignored and not marked handled.
            case Keys.F5:
            {
                switch (Dialog.Mode)
                {
                    case DialogMode.Filter:
                    case DialogMode.GlobalUpdate:
                        break;
                    case DialogMode.View:
                        Dialog.Record.Refresh();
                        e.Handled = true;
                        break;
                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                        Dialog.Record.Update();
                        e.Handled = true;
                        break;
                }

                break;
            }
            // F2 leaves the select-all state set by OnTBControlActivate by putting the caret at
            // the end with nothing selected.
            case Keys.F2:
                if (MainControl != null)
                {
                    MainControl.SelectionStart = MainControl.TextLength;
                    MainControl.SelectionLength = 0;
                }

                break;
            // F7, F8 and F9 act on the whole record in any dialog mode and do not set Handled.
            case Keys.F7:
            {
                Dialog.Record.Copy();
                break;
            }
            case Keys.F8:
            {
                // paste from clipboard
                Dialog.Record.Paste();
                break;
            }
            case Keys.F9:
            {
                Dialog.Record.CopyAddNewPaste();
                break;
            }
            // These keys, and any others without a case above, return here and are left to the
            // text box.
            case Keys.End:
            case Keys.F6:
            case Keys.F10:
            case Keys.F11:
            case Keys.F12:
            case Keys.Home:
            case Keys.PrintScreen:
            default:
                return;
        }
    }

    /// <summary>
    /// Default overload that also attaches the key and mouse handlers.
    /// </summary>
    protected void InitMainControl(System.Windows.Forms.TextBox control)
    {
        InitMainControl(control, true);
    }

    /// <summary>
    /// Setting a menu copies its WinForms strip onto the text box only if one is already
    /// registered; InitMainControl does not apply a menu set earlier, so the order of these two
    /// calls matters.
    /// </summary>
    internal IContextMenu ContextMenu
    {
        get { return mContextMenu; }
        set
        {
            mContextMenu = value;
            if (mMaincontrol != null && mContextMenu != null)
            {
                mMaincontrol.ContextMenuStrip = mContextMenu.ContextMenuWin;
            }
        }
    }

    /// <summary>
    /// Registers the text box that Value, the key handlers and the mode colors work on; subclasses
    /// call this once their editor control exists.
    /// </summary>
    protected void InitMainControl(System.Windows.Forms.TextBox control, bool setKeyHandlers)
    {
        mMaincontrol = control;
        if (AlignRight)
            mMaincontrol.TextAlign = HorizontalAlignment.Right;
        else
            mMaincontrol.TextAlign = HorizontalAlignment.Left;

        // Lets Tab reach KeyDown, where DefaultKeyDownHandler turns it into focus navigation.
        mMaincontrol.AcceptsTab = true;

        SetToolTip(control);

        // Each handler is removed before it is added, so calling this twice for the same text box
        // still leaves one subscription per event.
        if (setKeyHandlers)
        {
            control.KeyDown -= mainControl_KeyDown;
            control.KeyPress -= mainControl_KeyPress;
            control.MouseDown -= mainControl_MouseDown;
            control.MouseWheel -= mainControl_MouseWheel;
            control.KeyDown += mainControl_KeyDown;
            control.KeyPress += mainControl_KeyPress;
            control.MouseDown += mainControl_MouseDown;
            control.MouseWheel += mainControl_MouseWheel;
        }

        // The mouse-enter tooltip refresh is attached even when setKeyHandlers is false.
        control.MouseEnter -= mainControl_MouseEnter;
        control.MouseEnter += mainControl_MouseEnter;
    }

    private void mainControl_MouseEnter(object sender, EventArgs e)
    {
        SetToolTip(mMaincontrol);
    }

    /// <summary>
    /// Scrolls through records in View mode. The index moves by Delta/100 and is rounded with
    /// Math.Round: at index 5, Delta 120 gives 3.8 and then 4, and Delta -120 gives 6.2 and then 6.
    /// </summary>
    private void mainControl_MouseWheel(object sender, MouseEventArgs e)
    {
        if (Dialog.Mode == DialogMode.View)
        {
            double newIndex = Dialog.Record.Index - e.Delta / 100.0D;
            long newLngIndex = (long)Math.Round(newIndex);
            Dialog.Record.MoveTo(newLngIndex);
        }
    }

    /// <summary>
    /// Marks this control as the dialog's active one before handling, so dialog-wide actions
    /// triggered by the key know the current field.
    /// </summary>
    private void mainControl_KeyPress(object sender, KeyPressEventArgs e)
    {
        Dialog.Controls.ActiveControl = this;

        // Passes this wrapper, not the text box, as sender.
        DefaultKeyPressHandler(this, e);
    }

    private void mainControl_KeyDown(object sender, KeyEventArgs e)
    {
        Dialog.Controls.ActiveControl = this;

        DefaultKeyDownHandler(this, e);
    }

    /// <summary>
    /// Clicking only updates the active control; focus itself is handled by WinForms.
    /// </summary>
    private void mainControl_MouseDown(object sender, MouseEventArgs e)
    {
        Dialog.Controls.ActiveControl = this;
    }

    /// <summary>
    /// Puts the text box into the state that fits Dialog.Mode: colors, read-only flag and, for some
    /// modes, an emptied value. In web mode only the WebValue buffer is adjusted.
    /// </summary>
    private void DefaultModeChangedHandler()
    {
        if (IsDesktop)
        {
            if (mMaincontrol != null)
            {
                // The mode's colors are applied first; the branches below may overwrite them for
                // locked or mandatory fields.
                mMaincontrol.ForeColor = ModeForeColor;
                mMaincontrol.BackColor = ModeBackColor;
                switch (Dialog.Mode)
                {
                    // Filter mode starts every field empty and editable so that filter criteria
                    // can be typed.
                    case DialogMode.Filter:
                        MainControlReadonly(false);
                        mMaincontrol.Text = "";
                        return;
                    // Without a record there is nothing to show or edit.
                    case DialogMode.NoRecord:
                        MainControlReadonly(true);
                        mMaincontrol.Text = "";
                        return;
                    // Global update starts empty so that only fields the user fills are changed;
                    // locked fields turn read-only and grey, and mandatory ones are highlighted in
                    // light coral.
                    case DialogMode.GlobalUpdate:
                        mMaincontrol.Text = "";
                        if (IsLocked)
                        {
                            MainControlReadonly(true);
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = SystemColors.Control;
                            return;
                        }
                        else if (IsObligate)
                        {
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = Color.LightCoral;
                        }

                        MainControlReadonly(false);
                        return;
                    // Same rules as GlobalUpdate, but the current value stays in place.
                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                        if (IsLocked)
                        {
                            MainControlReadonly(true);
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = SystemColors.Control;
                            return;
                        }
                        else if (IsObligate)
                        {
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = Color.LightCoral;
                        }

                        MainControlReadonly(false);
                        break;
                    // Locked fields are grey and read-only in View mode as well; fields that are
                    // not locked stay editable, and mandatory ones get no highlight here.
                    case DialogMode.View:
                        if (IsLocked)
                        {
                            MainControlReadonly(true);
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = SystemColors.Control;
                        }
                        else
                        {
                            MainControlReadonly(false);
                        }

                        break;
                    // Shows the reference default as the field's value before the lock state is
                    // applied.
                    case DialogMode.ReferenceRecord:
                        Value = ValueReference;
                        if (IsLocked)
                        {
                            MainControlReadonly(true);
                            mMaincontrol.ForeColor = Color.Black;
                            mMaincontrol.BackColor = SystemColors.Control;
                        }
                        else
                        {
                            MainControlReadonly(false);
                        }

                        break;
                }
            }
        }
        else
        {
            // Web mode clears the buffer in Filter, NoRecord and GlobalUpdate, and shows the
            // reference value in ReferenceRecord; Edit, AddNew and View leave it as it is.
            switch (Dialog.Mode)
            {
                case DialogMode.Filter:
                    WebValue = "";
                    break;
                case DialogMode.NoRecord:
                    WebValue = "";
                    break;
                case DialogMode.GlobalUpdate:
                    WebValue = "";
                    break;
                case DialogMode.ReferenceRecord:
                    WebValue = ValueReference;
                    break;
            }
        }
    }

    /// <summary>
    /// Does nothing when no text box is registered or it is already disposed, since the
    /// null-conditional comparison is then false.
    /// </summary>
    private void MainControlReadonly(bool state)
    {
        if (mMaincontrol?.IsDisposed == false)
        {
            mMaincontrol.ReadOnly = state;
            // Child controls inside the text box are disabled while it is read-only and enabled
            // again when it is not.
            foreach (System.Windows.Forms.Control control in mMaincontrol.Controls)
                control.Enabled = !state;
        }
    }

    /// <summary>
    /// Gives "Caption (Name)", for example "Street (txtStreet)".
    /// </summary>
    public override string ToString()
    {
        return Caption + " (" + Name + ")";
    }

    /// <summary>
    /// DbSerializable properties like this one are copied to the Doc.Forms control by
    /// WriteProperties and read back by ReadProperties under the same property name.
    /// </summary>
    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "COLWIDTH")]
    public int ColWidth
    {
        get { return mColWidth; }
        set { mColWidth = value; }
    }

    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "GRIDORDER")]
    public int GridOrder
    {
        get { return mGridOrder; }
        set { mGridOrder = value; }
    }

    internal LinkLabel CaptionControl => mCaptionControl;

    /// <summary>
    /// The setter can only turn the flag off: once false, assigning true is ignored.
    /// </summary>
    public bool Removeable
    {
        get { return mRemoveable; }
        set
        {
            if (!value)
                mRemoveable = false;
        }
    }

    /// <summary>
    /// Cleared by SetInvalid and set again at the start of TBOnInit; while it is false, the TBOn*
    /// wrappers skip their hooks.
    /// </summary>
    public bool IsValid => mIsValid;

    /// <summary>
    /// Marks the control invalid and hands the formatted message to the dialog's control
    /// collection; the control then gets no more lifecycle callbacks until the next TBOnInit.
    /// </summary>
    protected void SetInvalid(string message, params object[] parameter)
    {
        mIsValid = false;
        Dialog.Controls.AddInvalidationMessage(this, message, parameter);
    }

    /// <summary>
    /// Colors come from the dialog's control collection, so every control in a dialog uses the same
    /// colors for a given mode.
    /// </summary>
    protected Color ModeForeColor => Dialog.Controls.ModeForeColor;

    protected Color ModeBackColor => Dialog.Controls.ModeBackColor;

    /// <summary>
    /// Shown in the property grid's Location category but read-only there.
    /// </summary>
    [DbSerializable]
    [Category("Location")]
    [Browsable(true)]
    [ReadOnly(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "LEFT")]
    public int Left
    {
        get { return mLeft; }
        set { mLeft = value; }
    }

    [DbSerializable]
    [Category("Location")]
    [Browsable(true)]
    [ReadOnly(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "TOP")]
    public int Top
    {
        get { return mTop; }
        set { mTop = value; }
    }

    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "HEIGHT")]
    public int Height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "WIDTH")]
    public int Width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    /// <summary>
    /// Most members reach the record, mode and connection through this, so it must be set before
    /// the lifecycle methods or key handlers run.
    /// </summary>
    [Browsable(false)]
    public Dialog Dialog
    {
        get { return mDialog; }
        set { mDialog = value; }
    }

    /// <summary>
    /// Goes through Dialog, so it needs Dialog set; IsVisible and IsLocked use it to check user
    /// group permissions.
    /// </summary>
    [Browsable(false)]
    public Application Application => Dialog.ApplicationObject;

    [Browsable(false)]
    public long Id
    {
        get { return myId; }
        set { myId = value; }
    }

    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "PRIORITY")]
    public int Priority
    {
        get { return mPriority; }
        set { mPriority = value; }
    }

    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "TABID")]
    public int TabId
    {
        get { return mTabId; }
        set { mTabId = value; }
    }

    /// <summary>
    /// Holds the name of another control in the same dialog; NextControlCodeWeb turns it into a web
    /// script call.
    /// </summary>
    [DbSerializable]
    [Category("Base")]
    [Description("DescriptionNextControl")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ControlNameEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "NEXTCONTROL")]
    public string NextControl
    {
        get { return mNextControl; }
        set { mNextControl = value; }
    }

    /// <summary>
    /// Builds the web onkeydown script once and caches it. A single space marks "already computed",
    /// so a missing or unknown NextControl is not looked up again and yields " ".
    /// </summary>
    protected internal string NextControlCodeWeb
    {
        get
        {
            if (string.CompareOrdinal(mNextControlCodeWeb, "") == 0)
            {
                mNextControlCodeWeb = " ";
                if (string.CompareOrdinal(NextControl, "") > 0)
                {
                    Control c = Dialog.Controls.Item(NextControl);
                    if (c != null)
                    {
                        // Gives for example "return NextCtrl(event,'<guid of target>');", using
                        // the target control's Guid rather than its name.
                        mNextControlCodeWeb = "return NextCtrl(event,'" + c.Guid + "');";
                    }
                }
            }

            return mNextControlCodeWeb;
        }
    }

    [DbSerializable]
    [Description("DescriptionToolTipText")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "TOOLTIPTEXT")]
    public string ToolTipText
    {
        get { return mToolTipText; }
        set { mToolTipText = value; }
    }

    /// <summary>
    /// Changing the group updates the container's visibility at once, because IsVisible depends on
    /// it.
    /// </summary>
    [DbSerializable]
    [Category("Base")]
    [Description("DescriptionGroupSuspend")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.GroupSuspendEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "GROUPSUSPEND")]
    public string GroupSuspend
    {
        get { return mGroupSuspend; }
        set
        {
            mGroupSuspend = value;
            // Goes through ContainerVisible, which only touches the container in desktop mode.
            ContainerVisible = IsVisible;
        }
    }

    [DbSerializable]
    [Category("Base")]
    [Description("DescriptionGroupLocked")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.GroupLockedEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "GROUPLOCKED")]
    public string GroupLocked
    {
        get { return mGroupLocked; }
        set { mGroupLocked = value; }
    }

    /// <summary>
    /// The configured visibility; IsVisible can still hide the control because of GroupSuspend.
    /// </summary>
    [DbSerializable]
    [Browsable(false)]
    [AttributeValidationRule("TB_GN_CONTROL", "BASEVISIBILITY")]
    public bool BaseVisibility
    {
        get { return mBaseVisibility; }
        set
        {
            mBaseVisibility = value;
            ContainerVisible = IsVisible;
        }
    }

    /// <summary>
    /// Visible when BaseVisibility is true, unless GroupSuspend names a group for which the current
    /// user has no permission; with an empty GroupSuspend only BaseVisibility counts.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            var tmpVal = mBaseVisibility;
            if (string.CompareOrdinal(mGroupSuspend, "") > 0)
            {
                if (tmpVal && Application.User.UserGroups.HasPermission(mGroupSuspend) == false)
                {
                    // Hat der Anwender die im Controlattribut hinterlegte Gruppe
                    // mit der Permission SUSPEND in der DB, so wird das Control gesperrt, wenn es
                    // Visible ist.
                    tmpVal = false;
                }
            }

            return tmpVal;
        }
    }

    /// <summary>
    /// Subclasses override this to leave the control out of tab-key focus order.
    /// </summary>
    [Browsable(false)]
    public virtual bool HasTabStop => true;

    [DbSerializable]
    [Browsable(true)]
    [Category("_System")]
    [ReadOnly(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "NAME")]
    public virtual string Name
    {
        get { return mName; }
        set { mName = value; }
    }

    /// <summary>
    /// The name of the assembly that defines the runtime type plus ".DLL"; SaveProps stores it
    /// together with ClassNamespace.
    /// </summary>
    [Browsable(false)]
    public string AssemblyName => GetType().Assembly.GetName().Name + ".DLL";

    /// <summary>
    /// Read-only, so ReadProperties skips it because it needs CanWrite, while WriteProperties
    /// stores it.
    /// </summary>
    [DbSerializable]
    [Category("_System")]
    [ReadOnly(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "CLASSNAME")]
    public string ClassName => GetType().Name;

    [Browsable(false)]
    public string ClassNamespace => GetType().Namespace;

    /// <summary>
    /// The second DbSerializable argument names a Supports* switch; when that switch is off, the
    /// property is neither shown, written nor read.
    /// </summary>
    [DbSerializable("DefaultValue", "SupportsDefaultValue")]
    [Category("Specific")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.DefaultValueEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "DEFAULTVALUE")]
    public string ValueDefault
    {
        get { return mValueDefault; }
        set { mValueDefault = value; }
    }

    /// <summary>
    /// Stored as -1 or 0, following the VB convention for True and False; any non-zero value reads
    /// as true.
    /// </summary>
    [DbSerializable("", "SupportsAlign")]
    [Description("DescriptionAlignRight")]
    [Category("Specific")]
    [AttributeValidationRule("TB_GN_CONTROL", "ALIGNRIGHT")]
    public bool AlignRight
    {
        get { return mAlignRight != 0; }
        set { mAlignRight = value ? -1 : 0; }
    }

    /// <summary>
    /// The three help properties are saved only when SupportsHelp is on.
    /// </summary>
    [DbSerializable("", "SupportsHelp")]
    [Description("DescriptionHelpFilename")]
    [Category("Help")]
    [AttributeValidationRule("TB_GN_CONTROL", "HELPFILENAME")]
    public string HelpFilename
    {
        get { return mHelpFilename; }
        set { mHelpFilename = value; }
    }

    [DbSerializable("HELPCONTEXT", "SupportsHelp")]
    [Description("DescriptionHelpContext")]
    [Category("Help")]
    [AttributeValidationRule("TB_GN_CONTROL", "HELPCONTEXT")]
    public string HelpContext
    {
        get { return mHelpContext; }
        set { mHelpContext = value; }
    }

    [DbSerializable("HELPURL", "SupportsHelp")]
    [Description("DescriptionHelpUrl")]
    [Category("Help")]
    [AttributeValidationRule("TB_GN_CONTROL", "HELPURL")]
    public string HelpUrl
    {
        get { return mHelpUrl; }
        set { mHelpUrl = value; }
    }

    /// <summary>
    /// Message and code share the ValidationEditor; TBOnInit builds ValidationClass from them when
    /// SupportsValidation is on.
    /// </summary>
    [DbSerializable("", "SupportsValidation")]
    [Category("Base")]
    [Description("DescriptionValidationMessage")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ValidationEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "VALIDATIONMESSAGE")]
    public string ValidationMessage
    {
        get { return mValidationMessage; }
        set { mValidationMessage = value; }
    }

    [DbSerializable("", "SupportsValidation")]
    [Category("Base")]
    [Description("DescriptionValidationCode")]
    [ReadOnly(true)]
    [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ValidationEditor",
        typeof(System.Drawing.Design.UITypeEditor))]
    [AttributeValidationRule("TB_GN_CONTROL", "VALIDATIONCODE")]
    public string ValidationCode
    {
        get { return mValidationCode; }
        set { mValidationCode = value; }
    }

    /// <summary>
    /// Created in TBOnInit through Tools.CreateValidationScriptingClass; it can stay null, which
    /// TBOnInit allows for.
    /// </summary>
    internal ValidationScripting ValidationClass
    {
        get { return mValidationClass; }
        set { mValidationClass = value; }
    }

    /// <summary>
    /// Looked up by name in the dialog's table definition in TBOnInit; a name that is not found
    /// makes the control invalid.
    /// </summary>
    [DbSerializable("", "SupportsDatabase")]
    [Category("Database")]
    [ReadOnly(true)]
    [AttributeValidationRule("TB_GN_CONTROL", "COLUMNNAME")]
    public virtual string ColumnName
    {
        get { return mColumnName; }
        set { mColumnName = value; }
    }

    /// <summary>
    /// Setting the caption in desktop mode also updates the label text; in web mode only the field
    /// is stored.
    /// </summary>
    [DbSerializable("", "SupportsCaption")]
    [Description("DescriptionCaption")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "CAPTION")]
    public string Caption
    {
        get { return mCaption; }
        set
        {
            mCaption = value;
            if (IsDesktop)
                mCaptionControl.Text = value;
        }
    }

    /// <summary>
    /// The user's group permissions can override the stored flag.
    /// </summary>
    [DbSerializable("IsLocked", "SupportsLocking")]
    [Description("DescriptionIsLocked")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "ISLOCKED")]
    public bool IsLocked
    {
        get
        {
            bool tmpVal = mIsLocked;
            // While properties are being saved, the stored flag is returned as it is, so a lock
            // that comes only from permissions is not written back as configuration.
            if (mSavingIsRunning == false)
            {
                // Hat der Anwender die im Controlattribut hinterlegte Gruppe
                // mit der Permission LOCK in der DB, so wird das Control LOCK-Wert überschrieben.
                if (string.CompareOrdinal(mGroupLocked, "") > 0)
                {
                    // A non-empty GroupLocked replaces the stored flag: the control is locked for
                    // users without that group's permission and unlocked for users with it,
                    // whatever mIsLocked says.
                    tmpVal = !Application.User.UserGroups.HasPermission(mGroupLocked);
                }
            }

            return tmpVal;
        }
        set
        {
            // Locking clears the mandatory flag, because a field the user cannot edit cannot be
            // required.
            mIsLocked = value;
            if (mIsLocked)
                IsMandatory = false;
        }
    }

    /// <summary>
    /// Applies the stored lock flag, not the permission-aware IsLocked, to the text box's read-only
    /// state and background; web mode returns at once.
    /// </summary>
    public void Refresh()
    {
        if (!Dialog.IsDesktop)
            return;

        if (Dialog.IsDesktop)
        {
            if (MainControl != null)
            {
                MainControlReadonly(mIsLocked);
                if (mIsLocked)
                    MainControl.BackColor = SystemColors.Control;
                else
                    MainControl.BackColor = Dialog.Controls.ModeBackColor;
            }
        }
    }

    /// <summary>
    /// Always false for controls without SupportsReference, whatever value was set.
    /// </summary>
    [DbSerializable("", "SupportsReference")]
    [Description("DescriptionAllowReference")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "ALLOWREFERENCE")]
    public bool AllowReference
    {
        get { return SupportsReference ? mAllowReference : false; }
        set { mAllowReference = value; }
    }

    [DbSerializable("", "SupportsGrid")]
    [Description("DescriptionHideAtGrid")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "HIDEATGRID")]
    public bool HideAtGrid
    {
        get { return mHideAtGrid; }
        set { mHideAtGrid = value; }
    }

    /// <summary>
    /// While the control is locked, any assignment stores false; IsObligate below sets the same
    /// field without this check.
    /// </summary>
    [DbSerializable("IsObligate", "SupportsObligation")]
    [Description("DescriptionIsMandatory")]
    [Category("Base")]
    [AttributeValidationRule("TB_GN_CONTROL", "ISOBLIGATE")]
    public virtual bool IsMandatory
    {
        get { return mIsObligate; }
        set
        {
            if (mIsLocked)
            {
                mIsObligate = false;
            }
            else
            {
                mIsObligate = value;
            }
        }
    }

    /// <summary>
    /// Shares its field with IsMandatory but skips the lock check, so it can mark a locked control
    /// as mandatory.
    /// </summary>
    public virtual bool IsObligate
    {
        get { return mIsObligate; }
        set { mIsObligate = value; }
    }

    /// <summary>
    /// Subclasses that support filtering return their criterion here; the base returns empty.
    /// </summary>
    public virtual string FilterValue => "";

    public virtual string GridValue => Value;

    /// <summary>
    /// Takes the text box text when there is one; otherwise desktop mode uses Value and web mode
    /// uses DisplayValue.
    /// </summary>
    public virtual string ExcelExportValue => mMaincontrol != null ? mMaincontrol.Text : IsDesktop ? Value : DisplayValue;

    /// <summary>
    ///     Some Controls like <see cref="Dropdown" /> and <see cref="StaticDropDown" />
    ///     have Display- and Data-Values. DisplayValue returns the visible value in the
    ///     UI, while <see cref="Control.Value" /> returns the Data-Value
    /// </summary>
    /// <returns>Value</returns>
    public virtual string DisplayValue => mMaincontrol != null ? mMaincontrol.Text : Value;

    /// <summary>
    ///     Value to import in database (particularly useful for the established class of dropdown
    ///     controls
    /// </summary>
    public virtual string ExcelImportValue
    {
        set
        {
        }
    }

    /// <summary>
    /// Called through TBOnInitSupport even for invalid controls, so subclasses can set their
    /// Supports* flags before anything else depends on them.
    /// </summary>
    protected virtual void OnTBInitSupport(EventArgs e)
    {
    }

    internal void TBOnInitSupport()
    {
        OnTBInitSupport(null);
    }

    /// <summary>
    /// Default activation focuses the text box and selects all of its text, which is the state the
    /// Right-arrow rule in DefaultKeyDownHandler reacts to.
    /// </summary>
    protected virtual void OnTBControlActivate(EventArgs e)
    {
        if (mMaincontrol != null)
        {
            mMaincontrol.Focus();
            mMaincontrol.SelectionStart = 0;
            mMaincontrol.SelectionLength = mMaincontrol.Text.Length;
        }
    }

    /// <summary>
    /// The hook runs only for a valid control.
    /// </summary>
    internal void TBOnControlActivate()
    {
        if (mIsValid)
            OnTBControlActivate(null);
    }

    protected virtual void OnTBInit(EventArgs e)
    {
    }

    /// <summary>
    /// Resets validity and binds the control to the dialog's current record and column; a column
    /// that cannot be resolved marks the control invalid, and OnTBInit then does not run.
    /// </summary>
    internal void TBOnInit()
    {
        // Valid-Flag zurücksetzen
        mIsValid = true;
        // Keeps the Record object itself, so DBValue always reads whichever row that record
        // currently holds.
        mRecord = Dialog.Record;
        // Zugriff auf die DB nur werben, wenn das SupportsDatabase an ist !!!
        if (SupportsDatabase)
        {
            // If ColumnName is not found, the null check below is what reports it as "Database
            // Column ... not found".
            mColumnIndex = Dialog.TableDefinition.Attributes.IndexOf(ColumnName);
            mColumnDefinition = Dialog.TableDefinition.Attributes[mColumnIndex];
            if (mColumnDefinition == null)
            {
                SetInvalid("Database Column {0} for Table {1} not found", ColumnName, Dialog.TableName);
            }
        }
        else
        {
            // Geometry controls without database support are tied to the attribute named "GEOM".
            if (this is Geometry)
            {
                mColumnDefinition = Dialog.TableDefinition.Attributes["GEOM"];
            }
        }

        // The scripting class gets the dialog only if creation succeeded.
        if (SupportsValidation)
        {
            Tools.CreateValidationScriptingClass(this, false);
            if (ValidationClass != null)
                ValidationClass.Dialog = Dialog;
        }

        // SetInvalid above may have cleared the flag, in which case subclass initialisation is
        // skipped.
        if (IsValid)
            OnTBInit(null);
    }

    protected virtual void OnTBInitPost(EventArgs e)
    {
    }

    internal void TBOnInitPost()
    {
        if (mIsValid)
            OnTBInitPost(null);
    }

    protected virtual void OnTBTabPageChanged(EventArgs e)
    {
    }

    internal void TBOnTabPageChanged()
    {
        if (mIsValid)
            OnTBTabPageChanged(null);
    }

    /// <summary>
    /// Runs on every mode switch: reference marker, then state and colors, then alignment.
    /// </summary>
    protected virtual void OnTBModeChanged(EventArgs e)
    {
        switch (Dialog.Mode)
        {
            case DialogMode.Edit:
            case DialogMode.AddNew:
            case DialogMode.ReferenceRecord:
                SetSigns(true);
                break;
            default:
                SetSigns(false);
                break;
        }

        DefaultModeChangedHandler();
        // Right-aligned controls switch to left alignment in Filter mode, where criteria are
        // typed, and return to right alignment in all other modes.
        if (AlignRight && mMaincontrol != null)
        {
            if (Dialog.Mode == DialogMode.Filter)
                mMaincontrol.TextAlign = HorizontalAlignment.Left;
            else
                mMaincontrol.TextAlign = HorizontalAlignment.Right;
        }
    }

    internal void TBOnModeChanged()
    {
        if (mIsValid)
            OnTBModeChanged(null);
    }

    protected virtual void OnTBResetBuffers(EventArgs e)
    {
    }

    internal void TBOnResetBuffers()
    {
        if (mIsValid)
            OnTBResetBuffers(null);
    }

    protected virtual void OnTBPropertiesLoaded(EventArgs e)
    {
    }

    internal void TBOnPropertiesLoaded()
    {
        if (mIsValid)
            OnTBPropertiesLoaded(null);
    }

    protected virtual void OnTBPropertiesSaving(EventArgs e)
    {
    }

    /// <summary>
    /// Sets the saving flag even for invalid controls, so IsLocked returns the stored value during
    /// the save; TBOnPropertiesSaved clears it again.
    /// </summary>
    internal void TBOnPropertiesSaving()
    {
        mSavingIsRunning = true;
        if (mIsValid)
            OnTBPropertiesSaving(null);
    }

    protected virtual void OnTBPropertiesSaved(EventArgs e)
    {
    }

    /// <summary>
    /// Clears the saving flag first, so IsLocked applies group permissions again before the hook
    /// runs.
    /// </summary>
    internal void TBOnPropertiesSaved()
    {
        mSavingIsRunning = false;
        if (mIsValid)
            OnTBPropertiesSaved(null);
    }

    protected virtual void OnTBRecordDeleted(RecordModifyEventArgs e)
    {
    }

    internal void TBOnRecordDeleted(RecordModifyEventArgs e)
    {
        if (mIsValid)
            OnTBRecordDeleted(e);
    }

    protected virtual void OnTBRecordDeleting(RecordModifyCancelEventArgs e)
    {
    }

    internal void TBOnRecordDeleting(RecordModifyCancelEventArgs e)
    {
        if (mIsValid)
            OnTBRecordDeleting(e);
    }

    protected virtual void OnTBRecordDeletingCanceled(RecordModifyEventArgs e)
    {
    }

    internal void TBOnRecordDeletingCanceled(RecordModifyEventArgs e)
    {
        if (mIsValid)
            OnTBRecordDeletingCanceled(e);
    }

    protected virtual void OnTBRecordGlobalUpdated(EventArgs e)
    {
    }

    internal void TBOnRecordGlobalUpdated()
    {
        if (mIsValid)
            OnTBRecordGlobalUpdated(null);
    }

    protected virtual void OnTBRecordGlobalUpdating(EventArgs e)
    {
    }

    internal void TBOnRecordGlobalUpdating()
    {
        if (mIsValid)
            OnTBRecordGlobalUpdating(null);
    }

    protected virtual void OnTBRecordGlobalUpdatingCanceled(EventArgs e)
    {
    }

    internal void TBOnRecordGlobalUpdatingCanceled()
    {
        if (mIsValid)
            OnTBRecordGlobalUpdatingCanceled(null);
    }

    protected virtual void OnTBRecordInserting(RecordModifyCancelEventArgs e)
    {
    }

    internal void TBOnRecordInserting(RecordModifyCancelEventArgs e)
    {
        if (mIsValid)
            OnTBRecordInserting(e);
    }

    protected virtual void OnTBRecordInsertingCanceled(RecordModifyEventArgs e)
    {
    }

    internal void TBOnRecordInsertingCanceled(RecordModifyEventArgs e)
    {
        if (mIsValid)
            OnTBRecordInsertingCanceled(e);
    }

    protected virtual void OnTBRecordInserted(RecordModifyEventArgs e)
    {
    }

    internal void TBOnRecordInserted(RecordModifyEventArgs e)
    {
        if (mIsValid)
            OnTBRecordInserted(e);
    }

    protected virtual void OnTBRecordMoved(RecordMovedEventArgs e)
    {
    }

    internal void TBOnRecordMoved(RecordMovedEventArgs e)
    {
        if (mIsValid)
            OnTBRecordMoved(e);
    }

    protected virtual void OnTBRecordMovedPost(EventArgs e)
    {
    }

    internal void TBOnRecordMovedPost()
    {
        if (mIsValid)
            OnTBRecordMovedPost(null);
    }

    /// <summary>
    /// Takes the current Value as the baseline for ValueChanged and for Escape.
    /// </summary>
    protected virtual void OnTBSetOriginalValue(EventArgs e)
    {
        SetValueOriginal = Value;
    }

    internal void TBOnSetOriginalValue()
    {
        if (mIsValid)
            OnTBSetOriginalValue(null);
    }

    protected virtual void OnTBRecordUpdating(RecordModifyCancelEventArgs e)
    {
    }

    internal void TBOnRecordUpdating(RecordModifyCancelEventArgs e)
    {
        if (mIsValid)
            OnTBRecordUpdating(e);
    }

    protected virtual void OnTBRecordUpdated(EventArgs e)
    {
    }

    internal void TBOnRecordUpdated()
    {
        if (mIsValid)
            OnTBRecordUpdated(null);
    }

    protected virtual void OnTBRecordUpdatingCanceled(EventArgs e)
    {
    }

    internal void TBOnRecordUpdatingCanceled()
    {
        if (mIsValid)
            OnTBRecordUpdatingCanceled(null);
    }

    protected virtual void OnTBRecordsRequeried(EventArgs e)
    {
    }

    internal void TBOnRecordsRequeried()
    {
        if (mIsValid)
            OnTBRecordsRequeried(null);
    }

    protected virtual void OnTBRecordsRequerying(EventArgs e)
    {
    }

    internal void TBOnRecordsRequerying()
    {
        if (mIsValid)
            OnTBRecordsRequerying(null);
    }

    protected virtual void OnTBDesignTimeInit(EventArgs e)
    {
    }

    /// <summary>
    /// Runs the design hook only while the dialog is in design mode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DesignTimeInit()
    {
        if (DesignTimeMode)
            OnTBDesignTimeInit(null);
    }

    protected virtual void OnTBDesignTimePropertyChanged(EventArgs e)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DesignTimePropertyChanged()
    {
        if (DesignTimeMode)
            OnTBDesignTimePropertyChanged(null);
    }

    protected virtual void OnTBPostRender(PostRenderEventArgs e)
    {
    }

    internal void TBOnPostRender(PostRenderEventArgs e)
    {
        if (mIsValid)
            OnTBPostRender(e);
    }

    /// <summary>
    /// The default render writes the reference marker; subclasses that override this need to call
    /// the base to keep it.
    /// </summary>
    protected virtual void OnTBRender(RenderEventArgs e)
    {
        SetHtmlSigns(e);
    }

    internal void TBOnRender(RenderEventArgs e)
    {
        if (mIsValid)
            OnTBRender(e);
    }

    protected virtual void OnTBPreRenderEvents(PreRenderEventArgs e)
    {
    }

    internal void TBOnPreRenderEvents(PreRenderEventArgs e)
    {
        if (mIsValid)
            OnTBPreRenderEvents(e);
    }

    protected virtual void OnTBPreRender(PreRenderEventArgs e)
    {
    }

    internal void TBOnPreRender(PreRenderEventArgs e)
    {
        if (mIsValid)
            OnTBPreRender(e);
    }

    protected virtual void OnTBGridHeaderClicked(EventArgs e)
    {
    }

    internal void TBOnGridHeaderClicked()
    {
        if (mIsValid)
            OnTBGridHeaderClicked(null);
    }

    protected virtual void OnTBPrinting(PrintingEventArgs e)
    {
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Printing(PrintingEventArgs e)
    {
        if (mIsValid)
            OnTBPrinting(e);
    }

    /// <summary>
    /// Unlike most wrappers, this one does not check validity.
    /// </summary>
    internal void TBOnDesignTimeModeChanged()
    {
        OnDesignTimeModeChanged(null);
    }

    protected virtual void OnDesignTimeModeChanged(EventArgs e)
    {
    }

    /// <summary>
    /// These ICustomTypeDescriptor members pass straight to TypeDescriptor without custom
    /// descriptors; only the property lists below are filtered.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.ComponentModel.AttributeCollection GetAttributes()
    {
        return TypeDescriptor.GetAttributes(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetClassName()
    {
        return TypeDescriptor.GetClassName(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetComponentName()
    {
        return TypeDescriptor.GetComponentName(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public TypeConverter GetConverter()
    {
        return TypeDescriptor.GetConverter(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.ComponentModel.EventDescriptor GetDefaultEvent()
    {
        return TypeDescriptor.GetDefaultEvent(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PropertyDescriptor GetDefaultProperty()
    {
        return TypeDescriptor.GetDefaultProperty(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetEditor(Type editorBaseType)
    {
        return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EventDescriptorCollection GetEvents()
    {
        return TypeDescriptor.GetEvents(this, true);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
    {
        return TypeDescriptor.GetEvents(this, attributes, true);
    }

    /// <summary>
    /// Every descriptor belongs to this control itself.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetPropertyOwner(PropertyDescriptor pd)
    {
        return this;
    }

    /// <summary>
    /// The attribute filter is ignored; the same cached list as GetProperties() is returned.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
    {
        var returnCollection = GetProperties();
        return returnCollection;
    }

    /// <summary>
    /// Builds and caches the property grid list: only properties carrying DbSerializable with its
    /// switch on, DbCustomSerializable, or Designable are included, each wrapped in a
    /// PropertyGridClassDescriptor.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PropertyDescriptorCollection GetProperties()
    {
        // Built once per instance; Supports* flags changed later do not change what the grid
        // shows.
        if (mGlobalizedProps == null)
        {
            try
            {
                PropertyDescriptorCollection properties;
                // Get the collection of properties
                properties = TypeDescriptor.GetProperties(this, true);
                // For each property use a property descriptor of our own that is able to be globalized
                mGlobalizedProps = new PropertyDescriptorCollection(null);
                // Within one property, the loop stops at the first matching attribute, so each
                // property is added at most once.
                foreach (PropertyDescriptor oProp in properties)
                {
                    foreach (System.Attribute attribute in oProp.Attributes)
                        if (attribute is DbSerializable)
                        {
                            var serializable = (DbSerializable)attribute;
                            // A non-empty switch name is read through late binding and converted
                            // to a number, so a true Supports* flag gives -1 and false gives 0.
                            if (string.CompareOrdinal(serializable.SwitchPropertyName, "") > 0)
                            {
                                if (Conversions.ToLong(Versioned.CallByName(this, serializable.SwitchPropertyName, CallType.Get)) == 0)
                                {
                                    // Im dbSerializable ist ein Switch vorhanden und dieser
                                    // ist ausgeschaltet !!! dann kommt das Property auch nicht mit zur Anzeige.
                                    break;
                                }

                                mGlobalizedProps.Add(new Specialized.PropertyGridClassDescriptor(oProp, this));
                                break;
                            }

                            mGlobalizedProps.Add(new Specialized.PropertyGridClassDescriptor(oProp, this));
                            break;
                        }
                        else if (attribute is DbCustomSerializable)
                        {
                            mGlobalizedProps.Add(new Specialized.PropertyGridClassDescriptor(oProp, this));
                            break;
                        }
                        else if (attribute is Designable)
                        {
                            mGlobalizedProps.Add(new Specialized.PropertyGridClassDescriptor(oProp, this));
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are shown in a message box and not thrown; the cache keeps whatever was
                // added before the failure and is returned as it is.
                Microsoft.VisualBasic.Interaction.MsgBox(ex.Message, MsgBoxStyle.ApplicationModal);
            }
        }

        return mGlobalizedProps;
    }

    /// <summary>
    /// Each Supports* flag is public and read-only, with a protected Enable* twin for subclasses;
    /// the names match the switch names given in DbSerializable.
    /// </summary>
    public bool SupportsAlign => mSupportsAlign;

    protected bool EnableAlignSupport
    {
        get { return mSupportsAlign; }
        set { mSupportsAlign = value; }
    }

    public bool SupportsDefaultValue => mSupportsDefaultValue;

    protected bool EnableDefaultValueSupport
    {
        get { return mSupportsDefaultValue; }
        set { mSupportsDefaultValue = value; }
    }

    public bool SupportsEdit => mSupportsEdit;

    protected bool EnableEditSupport
    {
        get { return mSupportsEdit; }
        set { mSupportsEdit = value; }
    }

    public bool SupportsFilter => mSupportsFilter;

    protected bool EnableFilterSupport
    {
        get { return mSupportsFilter; }
        set { mSupportsFilter = value; }
    }

    public bool SupportsDatabase => mSupportsDatabase;

    protected bool EnableDatabaseSupport
    {
        get { return mSupportsDatabase; }
        set { mSupportsDatabase = value; }
    }

    public bool SupportsReference => mSupportsReference;

    protected bool EnableReferenceSupport
    {
        get { return mSupportsReference; }
        set { mSupportsReference = value; }
    }

    public bool SupportsLocking => mSupportsLocking;

    protected bool EnableLockingSupport
    {
        get { return mSupportsLocking; }
        set { mSupportsLocking = value; }
    }

    public bool SupportsGrid => mSupportsGrid;

    protected bool EnableGridSupport
    {
        get { return mSupportsGrid; }
        set { mSupportsGrid = value; }
    }

    public bool SupportsExcelExport => mSupportsExcelExport;

    protected bool EnableExcelExportSupport
    {
        get { return mSupportsExcelExport; }
        set { mSupportsExcelExport = value; }
    }

    public bool SupportsObligation => mSupportsObligation;

    protected bool EnableObligationSupport
    {
        get { return mSupportsObligation; }
        set { mSupportsObligation = value; }
    }

    public bool SupportsPrinting => mSupportsPrinting;

    protected bool EnablePrintingSupport
    {
        get { return mSupportsPrinting; }
        set { mSupportsPrinting = value; }
    }

    public bool SupportsValidation => mSupportsValidation;

    protected bool EnableValidationSupport
    {
        get { return mSupportsValidation; }
        set { mSupportsValidation = value; }
    }

    public bool SupportsHelp => mSupportsHelp;

    protected bool EnableHelpSupport
    {
        get { return mSupportsHelp; }
        set { mSupportsHelp = value; }
    }

    public bool SupportsWeb => mSupportsWeb;

    protected bool EnableWebSupport
    {
        get { return mSupportsWeb; }
        set { mSupportsWeb = value; }
    }

    public bool SupportsCaption => mSupportsCaption;

    protected bool EnableCaptionSupport
    {
        get { return mSupportsCaption; }
        set { mSupportsCaption = value; }
    }

    /// <summary>
    /// Asks Server.IsDesktop() once and caches the answer as -1 for desktop or 0 for web; 99 means
    /// the question has not been asked yet.
    /// </summary>
    protected bool IsDesktop
    {
        get
        {
            if (mIsDesktop == 99) mIsDesktop = (Server.IsDesktop() ? -1 : 0);
            return mIsDesktop != 0;
        }
    }

    /// <summary>
    /// Checks Server.IsDesktop() directly instead of the cached flag, so it can be called from
    /// setters before any other state exists.
    /// </summary>
    internal bool ContainerVisible
    {
        set
        {
            if (Server.IsDesktop())
                Container.Visible = value;
        }
    }

    internal string WarningText
    {
        get { return mWarningText; }
        set { mWarningText = value; }
    }

    /// <summary>
    /// Only in View mode: a warning colors the field dark orange, a locked field turns grey, and
    /// any other field takes the mode color.
    /// </summary>
    internal void SetWarningColor()
    {
        if (mMaincontrol != null && Dialog.Mode == DialogMode.View)
        {
            if (mWarningText.Length > 0)
                mMaincontrol.BackColor = Color.DarkOrange;
            else if (IsLocked)
                mMaincontrol.BackColor = SystemColors.Control;
            else
                mMaincontrol.BackColor = ModeBackColor;
        }
    }

    /// <summary>
    /// Tooltip and warning are joined as in SetToolTip and then converted for HTML output.
    /// </summary>
    internal string WebToolTipText => Autodesk.Map.IM.Forms.Tools.ToHtml(ToolTipText + WarningText);

    /// <summary>
    /// Creates a new Doc.Forms control, names it with a fresh GUID, adds it to the dialog's control
    /// list and takes over its ID, so that SaveProps can write to it.
    /// </summary>
    internal virtual void AddDatabaseEntry()
    {
        var control = new Autodesk.Map.IM.Data.Doc.Forms.Control(Dialog.DataDocFormsDialog);
        control.Name = System.Guid.NewGuid().ToString();
        Dialog.DataDocFormsDialog.Controls.Add(control);
        mDataDocFormsControl = control;
        myId = control.ID;
    }

    internal Autodesk.Map.IM.Data.Doc.Forms.Control DataDocFormsControl
    {
        get { return mDataDocFormsControl; }
        set { mDataDocFormsControl = value; }
    }

    /// <summary>
    /// Saves all properties in this order: set the saving flag, store the type information, write
    /// standard then custom properties, update, clear the flag. DataDocFormsControl must be set
    /// first.
    /// </summary>
    internal void SaveProps()
    {
        TBOnPropertiesSaving();
        DataDocFormsControl.AssemblyName = AssemblyName;
        DataDocFormsControl.ClassNamespace = ClassNamespace;
        WriteProperties();
        WriteCustomProperties();
        DataDocFormsControl.Update();
        TBOnPropertiesSaved();
    }

    /// <summary>
    /// Copies each readable DbSerializable property whose switch is on to the same-named property
    /// of DataDocFormsControl. The target must be a nullable Int64, a nullable Boolean or a String;
    /// any other target type, or a missing property, throws NotImplementedException.
    /// </summary>
    private void WriteProperties()
    {
        // Names written so far; GetProperties on a type also returns inherited properties, so
        // walking up the base types would otherwise process them again.
        ArrayList writtenProperties = new ArrayList();
        writtenProperties.Clear();
        Type type = GetType();
        // Goes from the runtime type up through each base type until System.Object, whose BaseType
        // is null.
        while (true)
        {
            foreach (PropertyInfo pi in type.GetProperties())
            {
                if (pi.CanRead)
                {
                    foreach (DbSerializable s in pi.GetCustomAttributes(typeof(DbSerializable), false))
                    {
                        // alle Attribute werden nur einmal ausgedruckt. Deshalb die Prüfung HasItem !!!
                        if (!writtenProperties.Contains(pi.Name))
                        {
                            bool booX;
                            // An empty switch name means the property is always saved; otherwise
                            // the named Supports* flag decides.
                            if (string.CompareOrdinal(s.SwitchPropertyName, "") == 0)
                                booX = true;
                            else
                                booX = Conversions.ToLong(Versioned.CallByName(this, s.SwitchPropertyName, CallType.Get)) != 0;
                            if (booX)
                            {
                                // diese Properties sind in der Datenquelle.
                                // Diese Namensgebung ist einzuhalten, damit die Import/Export-Routine richtig rüberwerfen kann:
                                string propName = pi.Name;
                                writtenProperties.Add(pi.Name);
                                // geprüft wird der vor-geholte Name ...
                                var t = DataDocFormsControl.GetType().GetProperty(propName);
                                if (t == null)
                                {
                                    throw new NotImplementedException(
                                        "The corresponding control object from namespace Autodesk.Map.IM.Data.Doc.Forms does not implement property " +
                                        propName);
                                }
                                else
                                {
                                    // Das Doc.Forms-Control MUSS eine NULL-fähige Property implementieren um
                                    // die Control-Properties richtig reinzuschreiben :
                                    if (t.PropertyType.IsGenericType &&
                                        t.PropertyType.GetGenericTypeDefinition().FullName.Equals("System.Nullable`1"))
                                    {
                                        // Integer properties of any width go through ToLong into
                                        // the Int64? target.
                                        if (t.PropertyType.FullName.Contains("System.Int64"))
                                        {
                                            long? n = null;
                                            n = Conversions.ToLong(Versioned.CallByName(this, pi.Name, CallType.Get));
                                            t.SetValue(DataDocFormsControl, n, null);
                                        }
                                        else if (t.PropertyType.FullName.Contains("System.Boolean"))
                                        {
                                            bool? n = null;
                                            n = Conversions.ToBoolean(Versioned.CallByName(this, pi.Name, CallType.Get));
                                            t.SetValue(DataDocFormsControl, n, null);
                                        }
                                        else
                                        {
                                            throw new NotImplementedException(
                                                String.Format("No code to convert to a property of this type."));
                                        }
                                    }
                                    else if (string.CompareOrdinal(t.PropertyType.FullName, "System.String") == 0)
                                    {
                                        // String targets take the property value converted by
                                        // Conversions.ToString.
                                        string stringValue = Conversions.ToString(Versioned.CallByName(this, pi.Name, CallType.Get));
                                        t.SetValue(DataDocFormsControl, stringValue, null);
                                    }
                                    else
                                    {
                                        throw new NotImplementedException(
                                            String.Format("No code to convert to a property of this type."));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (type.BaseType == null)
                break;
            type = type.BaseType;
        }

        // Update is also called again by SaveProps after the custom properties are written.
        DataDocFormsControl.Update();
    }

    /// <summary>
    /// Packs every readable DbCustomSerializable property into one "Name|value|Name|value|" string
    /// stored in CustomProps; ReadCustomProperties splits it again.
    /// </summary>
    private void WriteCustomProperties()
    {
        string s;
        // The packed string grows one "Name|value|" pair per property, in the order the type walk
        // finds them.
        string n = "";
        ArrayList writtenProperties = new ArrayList();
        writtenProperties.Clear();
        Type type = GetType();
        while (true)
        {
            foreach (PropertyInfo pi in type.GetProperties())
            {
                // The same written-names list as in WriteProperties keeps inherited properties
                // from being packed twice.
                if (pi.GetCustomAttributes(typeof(DbCustomSerializable), false).Length > 0 &&
                    pi.CanRead == true
                    // alle Attribute werden nur einmal ausgedruckt. Deshalb die Prüfung HasItem !!!
                    && !writtenProperties.Contains(pi.Name))
                {
                    writtenProperties.Add(pi.Name);
                    switch (pi.PropertyType.FullName)
                    {
                        // Hier wird der Inhalt in einen String umgewandelt, geschuetzt und abgelegt
                        case "System.Int16":
                        // Integers are stored as whole numbers, for example 42 becomes "42".
                        case "System.Int32":
                        case "System.Int64":
                        case "System.Long":
                            s = Conversions.ToString(Conversions.ToLong(Versioned.CallByName(this, pi.Name, CallType.Get)));
                            break;
                        // Booleans go through ToLong, so true is stored as "-1" and false as "0";
                        // Val reads both back.
                        case "System.Boolean":
                            s = Conversions.ToString(Conversions.ToLong(Versioned.CallByName(this, pi.Name, CallType.Get)));
                            break;
                        // The decimal comma that some cultures produce is replaced by a point,
                        // which Val reads back in any culture: 1,5 becomes "1.5".
                        case "System.Double":
                            s = Conversions.ToString(Operators.ConcatenateObject(Versioned.CallByName(this, pi.Name, CallType.Get), ""));
                            s = s.Replace(",", ".");
                            break;
                        case "System.String":
                            s = Conversions.ToString(Operators.ConcatenateObject(Versioned.CallByName(this, pi.Name, CallType.Get), ""));
                            break;
                        // Enums are stored as their numeric value; other types raise a VB runtime
                        // error, and if that is caught, s stays empty.
                        default:
                            s = "";
                            if (pi.PropertyType.BaseType == null)
                            {
                                Information.Err().Raise(-2147221503, null,
                                    "Can not serialize Type " + pi.PropertyType.FullName + " for " +
                                    Value.GetType().FullName + " -> " + pi.Name);
                            }
                            else if (string.CompareOrdinal(pi.PropertyType.BaseType.FullName, "System.Enum") == 0)
                            {
                                s = Conversions.ToString(Conversions.ToLong(Versioned.CallByName(this, pi.Name, CallType.Get)));
                            }
                            else
                            {
                                Information.Err().Raise(-2147221503, null,
                                    "Can not serialize Type " + pi.PropertyType.FullName + " for " +
                                    Value.GetType().FullName + " -> " + pi.Name);
                            }

                            break;
                    }

                    // Pipe-Zeichen und Rautezeichen im Property-Value ersetzen
                    if (Strings.InStr(s, "|") > 0 || Strings.InStr(s, "#") > 0)
                    {
                        // Escapes the reserved characters so that the pipe separator cannot appear
                        // inside a value: "|" becomes "#0", "#" becomes "#1", LF "#2", CR "#3".
                        // For example "a|b" becomes "a#0b". Line breaks are rewritten only when
                        // the value also contains a pipe or hash.
                        var x = s;
                        // alten String neu aufbauen !!! ... oh böse
                        s = "";
                        foreach (var ch in x)
                        {
                            switch (ch)
                            {
                                case '|':
                                    // | durch # und 0 ersetzen
                                    s += "#0";
                                    continue;
                                case '#':
                                    // # durch # und 1 ersetzen
                                    s += "#1";
                                    continue;
                                case '\n':
                                    // Zeilen-Umbruch mit #2 ersetzen
                                    s += "#2";
                                    continue;
                                case '\r':
                                    // Zeilen-Umbruch mit #3 ersetzen
                                    s += "#3";
                                    continue;
                                default:
                                {
                                    s += ch;
                                    continue;
                                }
                            }
                        }
                    }

                    // Each pair ends with a pipe, so the packed string always ends with "|".
                    n = n + pi.Name + "|" + s + "|";
                }
            }

            if (type.BaseType == null)
                break;
            type = type.BaseType;
        }

        // Replaces the whole CustomProps string, so custom properties that are no longer found on
        // the type are dropped.
        DataDocFormsControl.CustomProps = n;
        DataDocFormsControl.Update();
    }

    /// <summary>
    /// Reverse of WriteProperties: each writable DbSerializable property with its switch on is set
    /// from the same-named property of DataDocFormsControl through VB late binding, which does the
    /// type conversion.
    /// </summary>
    internal void ReadProperties()
    {
        ArrayList writtenProperties = new ArrayList();
        writtenProperties.Clear();
        Type type = GetType();
        while (true)
        {
            foreach (PropertyInfo pi in type.GetProperties())
            {
                // Requires CanWrite, so read-only properties such as ClassName are written but
                // never read back.
                if (pi.CanWrite)
                {
                    foreach (DbSerializable s in pi.GetCustomAttributes(typeof(DbSerializable), false))
                    {
                        // alle Attribute werden nur einmal eingelesen. Deshalb die Prüfung HasItem !!!
                        if (!writtenProperties.Contains(pi.Name))
                        {
                            bool booX;
                            // The Supports* switch is read from the current instance, so
                            // subclasses must set their flags before this runs.
                            if (string.CompareOrdinal(s.SwitchPropertyName, "") == 0)
                                booX = true;
                            else
                                booX = Conversions.ToLong(Versioned.CallByName(this, s.SwitchPropertyName, CallType.Get)) != 0;
                            if (booX)
                            {
                                // diese Properties sind in der Datenquelle.
                                // Diese Namensgebung ist einzuhalten, damit die Import/Export-Routine richtig rüberwerfen kann:
                                string propName = pi.Name;
                                writtenProperties.Add(pi.Name);
                                // geprüft wird der vor-geholte Name ...
                                var t = DataDocFormsControl.GetType().GetProperty(propName);
                                if (t == null)
                                {
                                    throw new NotImplementedException(
                                        "The corresponding control object from namespace Autodesk.Map.IM.Data.Doc.Forms does not implement property " +
                                        propName);
                                }
                                else
                                {
                                    switch (pi.PropertyType.FullName)
                                    {
                                        // Strings go through Dialog.GetEmptyIfNothing before they
                                        // are assigned.
                                        case "System.String":
                                            Versioned.CallByName(this, pi.Name, CallType.Let,
                                                Dialog.GetEmptyIfNothing(Conversions.ToString(t.GetValue(DataDocFormsControl,
                                                    null))));
                                            break;
                                        // Numbers, booleans and enums are passed as read and
                                        // converted by CallByName when assigned.
                                        case "System.Int16":
                                        case "System.Int32":
                                        case "System.Int64":
                                        case "System.Long":
                                            Versioned.CallByName(this, pi.Name, CallType.Let, t.GetValue(DataDocFormsControl, null));
                                            break;
                                        case "System.Double":
                                            Versioned.CallByName(this, pi.Name, CallType.Let, t.GetValue(DataDocFormsControl, null));
                                            break;
                                        case "System.Boolean":
                                            Versioned.CallByName(this, pi.Name, CallType.Let, t.GetValue(DataDocFormsControl, null));
                                            break;
                                        // Types that are not listed raise a VB runtime error,
                                        // except enums, which are assigned from their stored
                                        // value.
                                        default:
                                            if (pi.PropertyType.BaseType == null)
                                            {
                                                Information.Err().Raise(-2147221503, null,
                                                    "Can not deserialize Type " + pi.PropertyType.FullName + " for " +
                                                    Value.GetType().FullName + " -> " + pi.Name);
                                            }
                                            else if (string.CompareOrdinal(pi.PropertyType.BaseType.FullName,
                                                         "System.Enum") == 0)
                                            {
                                                Versioned.CallByName(this, pi.Name, CallType.Let,
                                                    t.GetValue(DataDocFormsControl, null));
                                            }
                                            else
                                            {
                                                Information.Err().Raise(-2147221503, null,
                                                    "Can not deserialize Type " + pi.PropertyType.FullName + " for " +
                                                    GetType().FullName + " -> " + pi.Name);
                                            }

                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (type.BaseType == null)
                break;
            type = type.BaseType;
        }
    }

    /// <summary>
    /// Reverse of WriteCustomProperties: splits CustomProps into name/value pairs, undoes the
    /// escaping, and assigns each value to the DbCustomSerializable property whose name matches
    /// without regard to case.
    /// </summary>
    internal void ReadCustomProperties()
    {
        // A null or empty CustomProps skips parsing; the property walk below then finds no entries
        // and changes nothing.
        string props = DataDocFormsControl.CustomProps;
        var propsData = new Hashtable();
        propsData.Clear();
        // Any properties ?
        if (string.IsNullOrEmpty(props) == false)
        {
            // Aufbau z.B.: Name|Inhalt|Name|Inhalt|...
            string[] prps = Strings.Split(props, "|");
            // Because the packed string ends with "|", Split gives one empty element at the end.
            // For "A|1|B|2|" the parts are A, 1, B, 2 and "", UBound is 4, the bound is 2, and i
            // takes 0 and 2.
            for (int i = 0, loopTo = Information.UBound(prps, 1) - 2; i <= loopTo; i += 2)
            {
                // The odd-numbered element is the value that follows the name at i.
                string s = prps[i + 1];
                // Reservierte Zeichen zurueckwandeln
                if (Strings.InStr(s, "#") > 0)
                {
                    // Reads the escaped text from left to right: "#" plus one digit becomes one
                    // character, and any other character is copied.
                    string rest = s;
                    s = "";
                    while (true)
                    {
                        if (string.CompareOrdinal(rest, "") == 0)
                            break;
                        // An escape pair is consumed as two characters; a digit other than 0 to 3
                        // after "#" adds nothing.
                        if (string.CompareOrdinal(rest[0] + "", "#") == 0)
                        {
                            switch (rest[1])
                            {
                                case '0':
                                    // | einsetzen
                                    s += "|";
                                    break;
                                case '1':
                                    // # einsetzen
                                    s += "#";
                                    break;
                                case '2':
                                    // LF einsetzen
                                    s += "\n";
                                    break;
                                case '3':
                                    // CR einsetzen
                                    s += "\r";
                                    break;
                            }

                            // 2 Zeichen weg ...
                            rest = Strings.Mid(rest, 3);
                        }
                        else
                        {
                            // Copies one plain character and moves on by one.
                            s += rest[0] + "";
                            rest = Strings.Mid(rest, 2); // 1 Zeichen weg..
                        }
                    }
                }

                // Keys are upper-cased and trimmed so that the lookup below ignores case;
                // Hashtable.Add throws if the same name appears twice.
                string key = prps[i] ?? "";
                key = key.ToUpper().Trim();
                // keine doppelten Eintraege zulassen ..
                propsData.Add(key, s);
            }
        }

        // Alle Props durchsuchen
        var writtenProperties = new ArrayList();
        writtenProperties.Clear();
        Type type = GetType();
        while (true)
        {
            foreach (PropertyInfo pi in type.GetProperties())
            {
                // Only writable custom properties are considered, and each name once across the
                // type walk.
                if (pi.CanWrite && pi.GetCustomAttributes(typeof(DbCustomSerializable), false).Length > 0
                                && !writtenProperties.Contains(pi.Name))
                {
                    writtenProperties.Add(pi.Name);
                    // Upper-cased to match the keys built above; properties that have no stored
                    // entry keep their current value.
                    string propName = pi.Name.ToUpper();
                    // ist der Name ......
                    if (propsData.ContainsKey(propName))
                    {
                        // werden die Props natuerlich nur eingelesen, wenn das PropertyInfo vorhanden ist ..
                        switch (pi.PropertyType.FullName)
                        {
                            // Strings are assigned unchanged after unescaping.
                            case "System.String":
                                Versioned.CallByName(this, pi.Name, CallType.Let, propsData[propName]);
                                break;
                            case "System.Int16":
                            case "System.Int32":
                            case "System.Int64":
                            case "System.Long":
                                // Numbers and booleans go through Val, so "-1" for a boolean
                                // becomes true and text that does not start with a number becomes
                                // 0.
                                Versioned.CallByName(this, pi.Name, CallType.Let, Conversion.Val(propsData[propName]));
                                break;
                            case "System.Double":
                                Versioned.CallByName(this, pi.Name, CallType.Let, Conversion.Val(propsData[propName]));
                                break;
                            case "System.Boolean":
                                Versioned.CallByName(this, pi.Name, CallType.Let, Conversion.Val(propsData[propName]));
                                break;
                            // Enums are read back from their stored number; other types raise a VB
                            // runtime error.
                            default:
                                if (pi.PropertyType.BaseType == null)
                                {
                                    Information.Err().Raise(-2147221503, null,
                                        "Can not deserialize Type " + pi.PropertyType.FullName + " for " +
                                        Value.GetType().FullName + " -> " + pi.Name);
                                }
                                else if (string.CompareOrdinal(pi.PropertyType.BaseType.FullName, "System.Enum") == 0)
                                {
                                    Versioned.CallByName(this, pi.Name, CallType.Let, Conversion.Val(propsData[propName]));
                                }
                                else
                                {
                                    Information.Err().Raise(-2147221503, null,
                                        "Can not deserialize Type " + pi.PropertyType.FullName + " for " +
                                        Value.GetType().FullName + " -> " + pi.Name);
                                }

                                break;
                        }
                    }
                }
            }

            if (type.BaseType == null)
                break;
            type = type.BaseType;
        }
    }

    /// <summary>
    /// Copies the displayed text, not the data value, so for controls with separate display and
    /// data values the user gets what is shown.
    /// </summary>
    public virtual void CopyValue()
    {
        System.Windows.Forms.Clipboard.SetDataObject(DisplayValue);
    }

    /// <summary>
    /// Writes the text on the clipboard into the control's value (the counterpart of CopyValue
    /// for the paste key and the context menu's paste entry).
    /// </summary>
    public virtual void PasteValue()
    {
        Value = System.Windows.Forms.Clipboard.GetText();
    }

    /// <summary>
    /// Raises the same VB error number as the other web-mode checks when
    /// ProductInfo.CurrentlyRunning equals the product value tested here.
    /// </summary>
    protected internal void DesktopCheck()
    {
        if (Autodesk.Map.IM.Config.Product.MapMaker == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
        {
            Information.Err().Raise(-2147221503, null, "Calling a Desktop related Property is not possible in Web Mode");
        }
    }

    #region IDisposable Support

    /// <summary>
    /// Detaches every handler this class attached, then disposes the tooltip; the flag makes
    /// further calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // Web-mode controls create no WinForms objects, so there is nothing to release.
            if (IsDesktop)
            {
                if (disposing)
                {
                    if (Container != null)
                    {
                        Container.SizeChanged -= Control_SizeChanged;
                    }

                    if (mMaincontrol != null)
                    {
                        mMaincontrol.KeyDown -= mainControl_KeyDown;
                        mMaincontrol.KeyPress -= mainControl_KeyPress;
                        mMaincontrol.MouseDown -= mainControl_MouseDown;
                        mMaincontrol.MouseWheel -= mainControl_MouseWheel;
                        mMaincontrol.MouseEnter -= mainControl_MouseEnter;
                    }
                }

                // The tooltip is disposed even when disposing is false.
                if (mToolTip != null)
                {
                    mToolTip.Dispose();
                }
            }
        }

        // Set after the block so that a second call skips all cleanup.
        disposedValue = true;
    }

    // This code added by Visual Basic to correctly implement the disposable pattern.
    public void Dispose()
    {
        // Do not change this code.  Put cleanup code in Dispose (bool disposing) above.
        Dispose(true);
        // Finalization is suppressed because Dispose(true) has already done the cleanup.
        GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Created on first use with double-checked locking; the lock object is static, so creation is
    /// serialised across all instances.
    /// </summary>
    private PropertyValidationManager PropertyValidationManager
    {
        get
        {
            if (mPropertyValidationManager == null)
            {
                lock (validationManagerLock)
                {
                    if (mPropertyValidationManager == null)
                    {
                        mPropertyValidationManager = new PropertyValidationManager(this);
                    }
                }
            }

            return mPropertyValidationManager;
        }
    }

    /// <summary>
    /// Runs the full validation again on each read before returning the result.
    /// </summary>
    public bool IsValidControl
    {
        get
        {
            PropertyValidationManager.Validate();
            return PropertyValidationManager.IsValid;
        }
    }

    /// <summary>
    /// Builds a new list on each read from the results of the last validation run; it does not
    /// validate by itself, so read IsValidControl first.
    /// </summary>
    public IList<string> ErrorMessages
    {
        get
        {
            var errors = new List<string>();
            foreach (var error in PropertyValidationManager.ValidatorResultsInError)
            {
                errors.Add(error.ErrorMessage);
            }

            return errors;
        }
    }

    /// <summary>
    /// Joins all current error messages with the platform line break into one text.
    /// </summary>
    public string FormattedErrorMessage
    {
        get
        {
            var errorList = ErrorMessages;
            // The array has one slot more than the list holds, so the joined text ends with a line
            // break after the last message.
            var errorMessages = new string[errorList.Count + 1];
            errorList.CopyTo(errorMessages, 0);
            return string.Join(Environment.NewLine, errorMessages);
        }
    }


    #region IExposeConnection Support

    /// <summary>
    /// Uses the dialog's connection, so Dialog must be set.
    /// </summary>
    public Connection Connection => Dialog.Connection;

    #endregion

    #region Private Fields

    /// <summary>
    /// The stored counterpart that WriteProperties and ReadProperties copy to and from, set through
    /// AddDatabaseEntry or the DataDocFormsControl property.
    /// </summary>
    protected Data.Doc.Forms.Control mDataDocFormsControl;
    private string mWebValue;

    // enthaelt die Anzeige-Werte als Brutto-Werte im Controls-spezifischen Format
    private string mValueOriginal;

    // der Standardwert beim Zuweisen einer Referenz.
    private string mValueReference;

    // der Wert, der zum korrespondierenden Beziehungsobjekt des Geometrie-Controls gehört
    private string mValueRelation;

    // ValueClipboard beinhaltet den Wert des letzten Dialogs der in die Clipbrd kopiert wurde
    private string mValueClipboard;

    // Zeigt ein grünes "R" im Control an wenn die Referenzfunktion genutzt wird
    private System.Windows.Forms.Label mReferenceSign;

    // Controlspezifische Tooltips
    private ToolTip mToolTip;

    private System.Windows.Forms.TextBox mDesignTimeControl;

    /// <summary>
    /// Stays null for controls that never call InitMainControl; Value, the colors and the key
    /// handling all depend on it.
    /// </summary>
    private System.Windows.Forms.TextBox mMaincontrol;

    /// <summary>
    ///     This member holds a UserControl for the Desktop-Dialog-Environment.
    /// </summary>
    private System.Windows.Forms.UserControl mContainer;

    // Controlspezifische :
    private LinkLabel mCaptionControl;

    /// <summary>
    /// Applied to the text box only by the ContextMenu setter.
    /// </summary>
    private IContextMenu mContextMenu = null;

    private string mWarningText;

    /// <summary>
    /// Never null: the constructor and the ValueConverter setter both put a default converter in
    /// place.
    /// </summary>
    private IControlValueConverter mValueConverter;
    /// <summary>
    /// Taken from Dialog.Record in TBOnInit; DBValue reads the current row through it.
    /// </summary>
    private Record mRecord;
    private Autodesk.Map.IM.Data.Attribute mColumnDefinition;
    /// <summary>
    /// Index into the table's attributes, set in TBOnInit when database support is on.
    /// </summary>
    private int mColumnIndex;
    private int mColWidth;
    private string mToolTipText;
    private string mNextControl;
    private long myId;
    private int mTabId;
    private int mGridOrder;
    private int mPriority;
    private string mGroupSuspend;
    private string mGroupLocked;
    private bool mBaseVisibility;
    private string mGuid;
    private Dialog mDialog;
    private bool mIsValid;
    private int mLeft;
    private int mTop;
    private int mHeight;
    private int mWidth;
    private bool mRemoveable;
    private string mName;
    /// <summary>
    /// True only between TBOnPropertiesSaving and TBOnPropertiesSaved; while set, IsLocked ignores
    /// GroupLocked.
    /// </summary>
    private bool mSavingIsRunning;
    /// <summary>
    /// Empty until first read; a single space means computed with no target.
    /// </summary>
    private string mNextControlCodeWeb;
    private bool mIsLocked;
    private bool mAllowReference;
    private bool mHideAtGrid;
    private bool mIsObligate;
    private string mColumnName;
    private string mValidationMessage;
    private string mValidationCode;
    private string mHelpFilename;
    private string mHelpContext;
    private string mHelpUrl;
    /// <summary>
    /// Stored as -1 or 0 rather than bool, matching how AlignRight writes it.
    /// </summary>
    private int mAlignRight;
    private string mValueDefault;
    private string mCaption;
    private ValidationScripting mValidationClass;
    /// <summary>
    /// Cache for GetProperties; it stays null until first requested.
    /// </summary>
    private PropertyDescriptorCollection mGlobalizedProps;
    private bool mSupportsAlign;
    private bool mSupportsDefaultValue;
    private bool mSupportsEdit;
    private bool mSupportsFilter;
    private bool mSupportsDatabase;
    private bool mSupportsReference;
    private bool mSupportsLocking;
    private bool mSupportsGrid;
    private bool mSupportsExcelExport;
    private bool mSupportsObligation;
    private bool mSupportsPrinting;
    private bool mSupportsValidation;
    private bool mSupportsHelp;
    private bool mSupportsWeb;
    private bool mSupportsCaption;
    /// <summary>
    /// Three states: 99 not yet determined, -1 desktop, 0 web.
    /// </summary>
    private int mIsDesktop;
    private bool disposedValue;
    /// <summary>
    /// Created lazily by the PropertyValidationManager property.
    /// </summary>
    private PropertyValidationManager mPropertyValidationManager;

    /// <summary>
    /// Static, so one lock serves lazy creation in every Control instance.
    /// </summary>
    private static object validationManagerLock = new object();

    #endregion
}
