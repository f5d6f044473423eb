/*
 * Plot form control bound to the dialog control named $PLOTMAPCAPTURE, whose content comes from
 * the registered implementation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[FrmApiControl]
[FrmApiControlName("$PLOTMAPCAPTURE")]
public class FrmMapCaptureControl : FrmBaseControl
{
    private IContainer components;

    /// <summary>
    /// Marked obsolete as an error, so any code that calls this constructor fails to compile.
    /// </summary>
    [Obsolete("Not in use. Do not call", true)]
    public FrmMapCaptureControl()
    {
        this.InitializeComponent();
        this.InstantiateControl(typeof (FrmMapCaptureControl));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof (FrmMapCaptureControl));
        this.SuspendLayout();
        // 
        // FrmMapCaptureControl
        // 
        resources.ApplyResources(this, "$this");
        this.Name = "FrmMapCaptureControl";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
