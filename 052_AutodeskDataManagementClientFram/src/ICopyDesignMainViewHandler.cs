/*
 * Declares what a copy-design main view offers its host: toggles for grid lines, banding and
 * automatic column sizing, each with a bool query, plus menu refresh through a DevExpress
 * BarManager, find and replace, an export control and hiding the editor.
 */
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using DevExpress.XtraBars;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    /// <summary>
    /// Defines an interface for the CopyDesignMainView control
    /// </summary>
    public interface ICopyDesignMainViewHandler
    {
        void ToggleShowGridLines();
        bool GridLinesVisible();
        void ToggleShowBanding();
        bool BandingVisible();
        void ToggleAutomaticColumnSizing();
        bool IsAtomaticColumnSizingSet();
        void UpdateMenuItems(BarManager barManager, bool isRootClicked = false);
        IFindAndReplaceProvider GetFindAndReplaceProvider();
        Control GetExportView();
        void HideEditor();
    }
}
