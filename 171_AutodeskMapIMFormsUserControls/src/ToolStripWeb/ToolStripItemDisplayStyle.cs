/*
 * Display modes for tool strip items: image only, image with text, or text only.
 */
namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    public enum ToolStripItemDisplayStyle
    {
        Image,
        ImageAndText,
        Text,
    }
}
