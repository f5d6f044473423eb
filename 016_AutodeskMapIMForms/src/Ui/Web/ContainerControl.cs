using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web view of a control that holds other controls (forms, fly-ins, option pages): each render
    /// phase runs over the owner's child controls in their order.
    /// </summary>
    public class ContainerControl : Control
    {
        internal ContainerControl(Autodesk.Map.IM.Forms.Control owner) : base(owner)
        {
        }

        /// <summary>
        /// The active application, whose web session the page belongs to.
        /// </summary>
        protected Autodesk.Map.IM.Forms.Application Application
        {
            get { return Autodesk.Map.IM.Forms.Application.Active; }
        }

        public override void PreRender(Page page)
        {
            foreach (Autodesk.Map.IM.Forms.Control child in Owner.Controls)
            {
                child.Web?.PreRender(page);
            }
        }

        public override void PreRenderEvents(Page page)
        {
            foreach (Autodesk.Map.IM.Forms.Control child in Owner.Controls)
            {
                child.Web?.PreRenderEvents(page);
            }
        }

        public override void Render(Page page)
        {
            foreach (Autodesk.Map.IM.Forms.Control child in Owner.Controls)
            {
                child.Web?.Render(page);
            }
        }

        public override void PostRender(Page page)
        {
            foreach (Autodesk.Map.IM.Forms.Control child in Owner.Controls)
            {
                child.Web?.PostRender(page);
            }
        }
    }
}
