using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// This class is used for customizing the border of the ToolStrip
    /// </summary>
    public class AcMapToolStripBaseRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapToolStripBaseRenderer() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="colors">Specify the color table of this ToolStrip.</param>
        public AcMapToolStripBaseRenderer(ProfessionalColorTable colors) : base(colors)
        {
        }

        /// <summary>
        /// Overwrite this method to render the painting event
        /// </summary>
        /// <param name="e">An instance of ToolStripRenderEventArgs</param>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
