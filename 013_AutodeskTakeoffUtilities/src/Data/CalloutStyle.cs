namespace Autodesk.Takeoff.Utilities.Data
{
    /// <summary>
    /// The nine callout markup styles the callout tool offers; each value is the style's number.
    /// </summary>
    public enum CalloutStyle
    {
        CalloutStyle1 = 1,
        CalloutStyle2 = 2,
        CalloutStyle3 = 3,
        CalloutStyle4 = 4,
        CalloutStyle5 = 5,
        CalloutStyle6 = 6,
        CalloutStyle7 = 7,
        CalloutStyle8 = 8,
        CalloutStyle9 = 9
    }
}
