namespace Autodesk.Takeoff.Core.Navigator.UI
{
    /// <summary>
    /// The marquee colours' places in the viewing options' list, in the order of its icons, colours
    /// and names; ColorIndexCount is how many there are.
    /// </summary>
    public enum ItemColorIndex
    {
        ColorRed,
        ColorGreen,
        ColorBlue,
        ColorIndexCount
    }
}
