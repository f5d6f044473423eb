namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The views of the properties palette.
    /// </summary>
    public enum PropertiesViewType
    {
        Design = 0,
        Markup = 1,
        Takeoff = 2
    }
}
