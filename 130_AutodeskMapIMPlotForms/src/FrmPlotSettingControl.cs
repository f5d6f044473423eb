/*
 * Plot form control for the $PltSettingsControl dialog control, which hosts the implementation
 * registered for its own type.
 */
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Plot.Forms;

[FrmApiControl]
[FrmApiControlName("$PltSettingsControl")]
public class FrmPlotSettingControl : FrmBaseControl
{
    public FrmPlotSettingControl()
    {
        this.InitializeComponent();
        this.InstantiateControl(typeof (FrmPlotSettingControl));
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof (FrmPlotSettingControl));
        this.SuspendLayout();
        // 
        // FrmPlotSettingControl
        // 
        resources.ApplyResources(this, "$this");
        this.Name = "FrmPlotSettingControl";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
