// Stands in for the DevExpress WinForms suite: DevExpress.Utils.Locations, the side a caption stands on (only the members the parts call).
namespace DevExpress.Utils
{
    public enum Locations
    {
        Default,
        Top,
        Left,
        Right,
        Bottom
    }
}
