namespace Autodesk.Map.IM.Api
{
    /// <summary>
    /// A paper that can not serve the plot asked for (a pixel-based plot needs a paper with a registered media
    /// size); the plot dialog plug-in refuses to save such a plot.
    /// </summary>
    public class PaperNotSupportedException : System.Exception
    {
    }
}
