using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The studio's caption bar over a panel of an editor or dialog.
    /// </summary>
    [ToolboxItem(false)]
    public class StudioCaptionBar : Autodesk.Gis.Forms.CaptionBar
    {
        public StudioCaptionBar()
        {
            this.Name = "StudioCaptionBar";
        }
    }
}
