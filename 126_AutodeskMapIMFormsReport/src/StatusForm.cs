/*
 * Shows a status window for long work that runs on the UI thread. Setting StatusText updates the
 * label and pumps pending window messages, so the label repaints and a click on Cancel can be
 * handled during that work. The Cancel button sets the Cancel property, which raises Canceled.
 * Callers can either subscribe to Canceled or poll Cancel between steps.
 */
using Autodesk.Gis.Map.HiPPI;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
  [DesignerGenerated]
  internal class StatusForm : System.Windows.Forms.Form
  {
    private IContainer components;
    private Button _ButtonCancel;
    private Label _LabelInfo;
    private Panel _Panel1;
    /// <summary>
    /// Starts false. Only the Cancel setter changes it.
    /// </summary>
    private bool mCancel;

    public StatusForm()
    {
      this.mCancel = false;
      this.InitializeComponent();
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && this.components != null)
          this.components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (StatusForm));
      this.ButtonCancel = new System.Windows.Forms.Button();
      this.LabelInfo = new System.Windows.Forms.Label();
      this.Panel1 = new System.Windows.Forms.Panel();
      this.Panel1.SuspendLayout();
      this.SuspendLayout();
      componentResourceManager.ApplyResources((object) this.ButtonCancel, "ButtonCancel");
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonCancel.UseVisualStyleBackColor = true;
      componentResourceManager.ApplyResources((object) this.LabelInfo, "LabelInfo");
      this.LabelInfo.Name = "LabelInfo";
      this.Panel1.Controls.Add((System.Windows.Forms.Control) this.ButtonCancel);
      componentResourceManager.ApplyResources((object) this.Panel1, "Panel1");
      this.Panel1.Name = "Panel1";
      componentResourceManager.ApplyResources((object) this, "$this");
      this.AutoScaleDimensions = new SizeF(Convert.ToSingle(HiDpi.GetMonitorStandardDpiX()), Convert.ToSingle(HiDpi.GetMonitorStandardDpiY()));
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.ControlBox = false;
      this.Controls.Add((System.Windows.Forms.Control) this.LabelInfo);
      this.Controls.Add((System.Windows.Forms.Control) this.Panel1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Name = nameof (StatusForm);
      this.Panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    internal virtual Button ButtonCancel
    {
      get
      {
        return this._ButtonCancel;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonCancel_Click);
        Button buttonCancel = this._ButtonCancel;
        if (buttonCancel != null)
          buttonCancel.Click -= eventHandler;
        this._ButtonCancel = value;
        Button buttonCancel2 = this._ButtonCancel;
        if (buttonCancel2 == null)
          return;
        buttonCancel2.Click += eventHandler;
      }
    }

    internal virtual Label LabelInfo
    {
      get
      {
        return this._LabelInfo;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        this._LabelInfo = value;
      }
    }

    internal virtual Panel Panel1
    {
      get
      {
        return this._Panel1;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] set
      {
        this._Panel1 = value;
      }
    }

    public event EventHandler Canceled;

    /// <summary>
    /// Canceled is raised only when the value is set to true, and again on each further assignment
    /// of true. Setting false clears the flag without raising anything.
    /// </summary>
    public bool Cancel
    {
      get
      {
        return this.mCancel;
      }
      set
      {
        this.mCancel = value;
        if (!this.mCancel)
          return;
        EventHandler handler = this.Canceled;
        if (handler == null)
          return;
        handler((object) this, EventArgs.Empty);
      }
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      this.Cancel = true;
    }

    /// <summary>
    /// DoEvents can run other handlers, including ButtonCancel_Click, before this setter returns,
    /// so Cancel may have changed by the time the caller continues.
    /// </summary>
    public string StatusText
    {
      set
      {
        this.LabelInfo.Text = value;
        Application.DoEvents();
      }
    }
  }
}
