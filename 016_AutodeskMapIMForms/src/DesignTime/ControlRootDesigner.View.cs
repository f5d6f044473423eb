using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    internal partial class ControlRootDesigner
    {
        /// <summary>
        /// Creates the design surface for the root component: the designer form with its view,
        /// whose component service is wired once the view exists.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            DesignerForm designerForm = new DesignerForm(this);
            DesignerView = designerForm.DesignerView;
            ViewControl = designerForm;
            designerForm.DesignerView.InitComponentService();
        }
    }
}
