/*
 * Signature for handlers of a menu strip item click with event data.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion

    public delegate void MenuStripItemClickedEventHandler(object sender, MenuStripItemClickedEventArgs e);
}
