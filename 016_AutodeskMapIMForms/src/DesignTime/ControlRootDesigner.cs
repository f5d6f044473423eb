using System.ComponentModel.Design;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    /// <summary>
    /// Root designer of a form's design surface. The host shows its view; the controls placed on
    /// the surface are added to that view.
    /// </summary>
    internal class ControlRootDesigner : ComponentDesigner, IRootDesigner
    {
        /// <summary>
        /// The control that shows the design surface.
        /// </summary>
        internal object DesignerView { get; set; }

        ViewTechnology[] IRootDesigner.SupportedTechnologies => new ViewTechnology[] { ViewTechnology.Default };

        object IRootDesigner.GetView(ViewTechnology technology)
        {
            return DesignerView;
        }
    }
}
