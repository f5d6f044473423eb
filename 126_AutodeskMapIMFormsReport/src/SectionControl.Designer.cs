using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Report.Definition;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.Map.HiPPI;


namespace Autodesk.Map.IM.Forms.Report
{
  [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
  internal class SectionControl : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label _LabelHead;
    private System.Windows.Forms.Panel _PanelTop;
    private System.Windows.Forms.Panel _PanelRight;
    private System.Windows.Forms.Panel _PanelInner;
    private System.Windows.Forms.Label _LabelFiller;

    public SectionControl()
    {
      this.SizeChanged += new EventHandler(this.SectionControl_SizeChanged);
      mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);
      mPreferredWidth = Convert.ToInt32(20 * HiDpi.GetMonitorDpiXScale(IntPtr.Zero));

      mIntend = 0;
      mMaxIntend = 0;
      mHeight = -1;
      mAllowHeightChange = true;
      this.InitializeComponent();
      this.Init();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    internal virtual System.Windows.Forms.Label LabelHead
    {
      get
      {
        return this._LabelHead;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler eventHandler = new EventHandler(this.LabelHead_Click);
        Label label = this._LabelHead;
        if (label != null)
          label.Click -= eventHandler;
        this._LabelHead = value;
        label = this._LabelHead;
        if (label == null)
          return;
        label.Click += eventHandler;
      }
    }

    internal virtual System.Windows.Forms.Panel PanelTop
    {
      get
      {
        return this._PanelTop;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler eventHandler = new EventHandler(this.PanelTop_Click);
        Panel panel = this._PanelTop;
        if (panel != null)
          panel.Click -= eventHandler;
        this._PanelTop = value;
        panel = this._PanelTop;
        if (panel == null)
          return;
        panel.Click += eventHandler;
      }
    }

    internal virtual System.Windows.Forms.Panel PanelRight
    {
      get
      {
        return this._PanelRight;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._PanelRight = value;
      }
    }

    internal virtual System.Windows.Forms.Panel PanelInner
    {
      get
      {
        return this._PanelInner;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._PanelInner = value;
      }
    }

    internal virtual System.Windows.Forms.Label LabelFiller
    {
      get
      {
        return this._LabelFiller;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._LabelFiller = value;
      }
    }

    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.Report.SectionControl));
      this.PanelInner = new System.Windows.Forms.Panel();
      this.LabelHead = new System.Windows.Forms.Label();
      this.PanelTop = new System.Windows.Forms.Panel();
      this.LabelFiller = new System.Windows.Forms.Label();
      this.PanelRight = new System.Windows.Forms.Panel();
      this.PanelTop.SuspendLayout();
      this.PanelRight.SuspendLayout();
      this.SuspendLayout();
      // 
      // PanelInner
      // 
      this.PanelInner.BackColor = SystemColors.Control;
      this.PanelInner.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.PanelInner, "PanelInner");
      this.PanelInner.Name = "PanelInner";
      // 
      // LabelHead
      // 
      resources.ApplyResources(this.LabelHead, "LabelHead");
      this.LabelHead.Name = "LabelHead";
      // 
      // PanelTop
      // 
      this.PanelTop.BackColor = Color.Gainsboro;
      this.PanelTop.Controls.Add(this.LabelHead);
      this.PanelTop.Controls.Add(this.LabelFiller);
      resources.ApplyResources(this.PanelTop, "PanelTop");
      this.PanelTop.Name = "PanelTop";
      // 
      // LabelFiller
      // 
      this.LabelFiller.BackColor = Color.Gainsboro;
      resources.ApplyResources(this.LabelFiller, "LabelFiller");
      this.LabelFiller.Name = "LabelFiller";
      // 
      // PanelRight
      // 
      this.PanelRight.Controls.Add(this.PanelInner);
      this.PanelRight.Controls.Add(this.PanelTop);
      resources.ApplyResources(this.PanelRight, "PanelRight");
      this.PanelRight.Name = "PanelRight";
      // 
      // SectionControl
      // 
      this.Controls.Add(this.PanelRight);
      this.Name = "SectionControl";
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new SizeF(Convert.ToSingle(HiDpi.GetMonitorStandardDpiX()),
                        Convert.ToSingle(HiDpi.GetMonitorStandardDpiY()));
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.PanelTop.ResumeLayout(false);
      this.PanelTop.PerformLayout();
      this.PanelRight.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region "SectionControl"
    private void Init()
    {
    }

    private Autodesk.Map.IM.Forms.Report.Definition.Section mSectionDefinition;
    private readonly double mDpiYScale;
    private readonly int mPreferredWidth;

    public Autodesk.Map.IM.Forms.Report.Definition.Section SectionDefinition
    {
      get
      {
        return this.mSectionDefinition;
      }
      set
      {
        this.mSectionDefinition = value;
      }
    }

    private int mIntend;

    public int Intend
    {
      get
      {
        return this.mIntend;
      }
      set
      {
        this.mIntend = value;
        this.LabelFiller.Width = (value * this.mPreferredWidth);
      }
    }

    private int mMaxIntend;

    public int MaxIntend
    {
      get
      {
        return this.mMaxIntend;
      }
      set
      {
        this.mMaxIntend = value;
      }
    }
    #endregion

    private void LabelHead_Click(object sender, EventArgs e)
    {
      this.DoActivate();
    }

    private void PanelTop_Click(object sender, EventArgs e)
    {
      this.DoActivate();
    }

    private void PanelLeft_Click(object sender, EventArgs e)
    {
      this.DoActivate();
    }

    private void PanelIntentFiller_Click(object sender, EventArgs e)
    {
      this.DoActivate();
    }

    public void DoActivate()
    {
      this.SectionDefinition.Zones.Item(0).Activate();
      this.SectionDefinition.Report.PropertyGridSection.SelectedObject = this.SectionDefinition;
      this.SectionDefinition.Report.PropertyGridSectionLabel.Text = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ReportSection + " " + this.SectionDefinition.Caption();
    }

    public void ActivateSection()
    {
      this.PanelTop.BackColor = Color.MediumAquamarine;
    }

    public void DeActivateSection()
    {
      this.PanelTop.BackColor = Color.Gainsboro;
    }


    private double mHeight;
    public double Height
    {
      get
      {
        double borderDpiHeight = (base.Height / this.mDpiYScale); // also add borders

        if (mHeight == -1) // first run
        {
          mHeight = borderDpiHeight;
        }

        if (System.Math.Abs(mHeight - borderDpiHeight) > 3) // handle resizes from outside (exel and adoberobe moving notes or chart's)
        {
          mHeight = borderDpiHeight;
        }

        return mHeight;
      }
      set
      {
        mHeight = value;
        mAllowHeightChange = false;
        base.Height = System.Convert.ToInt32(System.Math.Round(value * mDpiYScale));
        mAllowHeightChange = true;
      }
    }

    private bool mAllowHeightChange;
    private void SectionControl_SizeChanged(object sender, EventArgs e)
    {
      if (mAllowHeightChange)
      {
        mHeight = base.Height / this.mDpiYScale;
      }
    }
  }
}
