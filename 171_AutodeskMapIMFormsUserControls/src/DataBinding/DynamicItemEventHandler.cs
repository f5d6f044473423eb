/*
 * Declares the delegate signature for handlers that take a DynamicItemEventArgs.
 */
namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    public delegate void DynamicItemEventHandler(object sender, DynamicItemEventArgs e);
}
