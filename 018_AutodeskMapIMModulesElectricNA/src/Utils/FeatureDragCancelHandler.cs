/*
 * Delegate type for handlers taking a sender and FeatureDragCancelEventArgs.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.Utils
{
    public delegate void FeatureDragCancelHandler(object sender, FeatureDragCancelEventArgs e);
}
