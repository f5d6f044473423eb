using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    /// <summary>
    /// A docked copy-design view with a navigation bar: the dialog re-themes the bar and hands the
    /// view its bar and docking controller.
    /// </summary>
    internal interface INavBarSkin
    {
        void ApplyNavBarTheme();

        void SetBarController(BarAndDockingController barAndDockingController);
    }
}
