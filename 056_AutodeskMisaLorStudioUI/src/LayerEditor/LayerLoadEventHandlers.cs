/*
 * Delegates for layer load events and for layer reload notices.
 */
namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    public delegate void LayerLoadEventHandler(object sender, LayerLoadEventArgs e) ;
    public delegate void LayerReloadedEventHandler() ;
}
