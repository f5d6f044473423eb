/*
 * Hosts a runtime control built by the registry for a given API type, and shows a not-connected
 * label until one is supplied. Subclasses call InstantiateControl from their constructors after
 * InitializeComponent, so the label exists before it is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

public class FrmBaseControl : UserControl
{
    private Control specificControl;
    private IContainer components;
    private Label lblNotConnected;

    public FrmBaseControl() => this.InitializeComponent();

    public Control RuntimeControl => this.specificControl;

    protected void InstantiateControl(Type frmApiControlType)
    {
        // Null when no implementation is registered, which leaves the label visible and
        // RuntimeControl null.
        object control = FrmControlRegistry.Instance.InstantiateControl(frmApiControlType);
        if (control != null && control is Control)
        {
            try
            {
                this.SuspendLayout();
                this.lblNotConnected.Visible = false;
                Control control1 = (Control)control;
                this.Controls.Add(control1);
                // Keeps the control's designed size as its minimum, so docking with Fill never
                // shrinks it below that size.
                control1.MinimumSize = control1.Size;                
                control1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                control1.Location = new Point(0, 0);
                control1.Dock = DockStyle.Fill;
                this.specificControl = control1;
            }
            finally
            {
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
        else
        {
            // An instance that is not a Control is disposed here, since nothing else holds it.
            switch (control)
            {
                case IDisposable _:
                    ((IDisposable)control).Dispose();
                    break;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmBaseControl));
        this.lblNotConnected = new Label();
        this.SuspendLayout();
        // 
        // lblNotConnected
        // 
        resources.ApplyResources(this.lblNotConnected, "lblNotConnected");
        this.lblNotConnected.Name = "lblNotConnected";
        // 
        // FrmBaseControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new SizeF(96f, 96f);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.Controls.Add((Control) this.lblNotConnected);
        this.Name = "FrmBaseControl";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
