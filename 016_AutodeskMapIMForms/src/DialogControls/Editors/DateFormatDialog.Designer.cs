using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

internal partial class DateFormatDialog : System.Windows.Forms.Form
{
    private IContainer components;

    [AccessedThroughProperty("ButtonOK")]
    private System.Windows.Forms.Button _ButtonOK;

    [AccessedThroughProperty("ButtonCancel")]
    private System.Windows.Forms.Button _ButtonCancel;

    [AccessedThroughProperty("ListFormat")]
    private System.Windows.Forms.ListBox _ListFormat;

    [AccessedThroughProperty("ButtonHelp")]
    private System.Windows.Forms.Button _ButtonHelp;

    internal virtual System.Windows.Forms.Button ButtonOK
    {
        get => _ButtonOK;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonOK_Click;
            if (_ButtonOK != null)
            {
                _ButtonOK.Click -= handler;
            }
            _ButtonOK = value;
            if (_ButtonOK != null)
            {
                _ButtonOK.Click += handler;
            }
        }
    }

    internal virtual System.Windows.Forms.Button ButtonCancel
    {
        get => _ButtonCancel;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonCancel_Click;
            if (_ButtonCancel != null)
            {
                _ButtonCancel.Click -= handler;
            }
            _ButtonCancel = value;
            if (_ButtonCancel != null)
            {
                _ButtonCancel.Click += handler;
            }
        }
    }

    internal virtual System.Windows.Forms.ListBox ListFormat
    {
        get => _ListFormat;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ListFormat_SelectedIndexChanged;
            if (_ListFormat != null)
            {
                _ListFormat.SelectedIndexChanged -= handler;
            }
            _ListFormat = value;
            if (_ListFormat != null)
            {
                _ListFormat.SelectedIndexChanged += handler;
            }
        }
    }

    internal virtual System.Windows.Forms.Button ButtonHelp
    {
        get => _ButtonHelp;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = ButtonHelp_Click;
            if (_ButtonHelp != null)
            {
                _ButtonHelp.Click -= handler;
            }
            _ButtonHelp = value;
            if (_ButtonHelp != null)
            {
                _ButtonHelp.Click += handler;
            }
        }
    }

    [field: AccessedThroughProperty("TextValue")]
    internal virtual System.Windows.Forms.TextBox TextValue
    {
        get;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateFormatDialog));
        ButtonOK = new System.Windows.Forms.Button();
        ButtonCancel = new System.Windows.Forms.Button();
        ListFormat = new System.Windows.Forms.ListBox();
        TextValue = new System.Windows.Forms.TextBox();
        ButtonHelp = new System.Windows.Forms.Button();
        base.SuspendLayout();
        ButtonOK.BackColor = System.Drawing.SystemColors.Control;
        resources.ApplyResources(ButtonOK, "ButtonOK");
        ButtonOK.Name = "ButtonOK";
        ButtonOK.UseVisualStyleBackColor = true;
        ButtonCancel.BackColor = System.Drawing.SystemColors.Control;
        resources.ApplyResources(ButtonCancel, "ButtonCancel");
        ButtonCancel.Name = "ButtonCancel";
        ButtonCancel.UseVisualStyleBackColor = true;
        resources.ApplyResources(ListFormat, "ListFormat");
        ListFormat.Name = "ListFormat";
        resources.ApplyResources(TextValue, "TextValue");
        TextValue.Name = "TextValue";
        TextValue.ReadOnly = true;
        resources.ApplyResources(ButtonHelp, "ButtonHelp");
        ButtonHelp.Name = "ButtonHelp";
        ButtonHelp.UseVisualStyleBackColor = true;
        resources.ApplyResources(this, "$this");
        BackColor = System.Drawing.SystemColors.Control;
        base.Controls.Add(ButtonHelp);
        base.Controls.Add(TextValue);
        base.Controls.Add(ListFormat);
        base.Controls.Add(ButtonCancel);
        base.Controls.Add(ButtonOK);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        base.Name = "DateFormatDialog";
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
