/*
 * Three display states; Hidden, declared first, is the enum's zero default value.
 */
namespace Autodesk.Map.IM.Forms.Desktop
{
    public enum FlyInMode
    {
        Hidden,
        Window,
        FlyIn
    }
}
