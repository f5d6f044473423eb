using System.ComponentModel.Design;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    /// <summary>
    /// Root designer of a form's design surface. The host shows its view; the controls placed on
    /// the surface are added to that view.
    /// </summary>
    internal partial class ControlRootDesigner : ComponentDesigner, IRootDesigner
    {
        /// <summary>
        /// The control that shows the design surface.
        /// </summary>
        internal object DesignerView { get; set; }

        /// <summary>
        /// The control the host shows: the designer form around the view once it is created.
        /// </summary>
        internal object ViewControl { get; set; }

        /// <summary>
        /// A service of the design surface, for the view's selection, menu, toolbox and host lookups.
        /// </summary>
        internal object GetServiceVB(System.Type serviceType)
        {
            return GetService(serviceType);
        }

        ViewTechnology[] IRootDesigner.SupportedTechnologies => new ViewTechnology[] { ViewTechnology.Default };

        object IRootDesigner.GetView(ViewTechnology technology)
        {
            return ViewControl ?? DesignerView;
        }
    }
}
