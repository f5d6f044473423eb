
/*
 * Delegate type for handlers taking a sender and FeatureContainerFeatureAddedEventArgs.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    public delegate void FeatureContainerFeatureAddedEventHandler(object sender,FeatureContainerFeatureAddedEventArgs args);
}
