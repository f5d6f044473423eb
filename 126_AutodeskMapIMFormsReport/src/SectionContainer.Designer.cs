using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Report.Definition;
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Report
{
  [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
  internal class SectionContainer : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel _PanelOutter;
    private System.Windows.Forms.Panel _PanelInner;

    public SectionContainer()
    {
      this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    internal virtual System.Windows.Forms.Panel PanelOutter
    {
      get
      {
        return this._PanelOutter;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._PanelOutter = value;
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

    // Unterroutine wird für den Windows Form-Designer benötigt
    // Das Ändern der Funktionsweise der Funktion mit dem Code-Editor
    // oder im Windows Form-Designer, kann dazu führen, dass die Unterroutine wegfällt/|nicht funktioniert.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.Report.SectionContainer));
      this.PanelOutter = new System.Windows.Forms.Panel();
      this.PanelInner = new System.Windows.Forms.Panel();
      this.PanelOutter.SuspendLayout();
      this.SuspendLayout();
      // 
      // PanelOutter
      // 
      resources.ApplyResources(this.PanelOutter, "PanelOutter");
      this.PanelOutter.Controls.Add(this.PanelInner);
      this.PanelOutter.Name = "PanelOutter";
      // 
      // PanelInner
      // 
      this.PanelInner.BackColor = SystemColors.Control;
      resources.ApplyResources(this.PanelInner, "PanelInner");
      this.PanelInner.Name = "PanelInner";
      // 
      // SectionContainer
      // 
      this.Controls.Add(this.PanelOutter);
      this.Name = "SectionContainer";
      resources.ApplyResources(this, "$this");
      this.PanelOutter.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
