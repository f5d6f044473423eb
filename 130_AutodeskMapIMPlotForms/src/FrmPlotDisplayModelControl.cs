/*
 * Plot form control for the $PltDisplayModelInfo dialog control; once constructed, it hosts
 * whatever implementation is registered for its type.
 */
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[FrmApiControl]
[FrmApiControlName("$PltDisplayModelInfo")]
public class FrmPlotDisplayModelControl : FrmBaseControl
{
    public FrmPlotDisplayModelControl()
    {
        this.InitializeComponent();
        this.InstantiateControl(typeof (FrmPlotDisplayModelControl));
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof (FrmPlotDisplayModelControl));
        this.SuspendLayout();
        // 
        // FrmPlotDisplayModelControl
        // 
        resources.ApplyResources(this, "$this");
        this.Name = "FrmPlotDisplayModelControl";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
