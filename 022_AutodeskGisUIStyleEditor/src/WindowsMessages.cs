namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Window message numbers that the editors look at.
    /// </summary>
    internal enum WM
    {
        KEYDOWN = 0x0100
    }

    /// <summary>
    /// Virtual key codes that the editors look at.
    /// </summary>
    internal enum VK
    {
        ENTER = 0x0D
    }
}
