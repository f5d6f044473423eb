using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI element of a logical form control: writes the control into the page on each round trip.
    /// </summary>
    public class Control : IControl
    {
        private readonly Autodesk.Map.IM.Forms.Control mOwner;

        internal Control(Autodesk.Map.IM.Forms.Control owner)
        {
            mOwner = owner;
        }

        public Autodesk.Map.IM.Forms.Control Owner => mOwner;

        public virtual void PreRender(Page page)
        {
        }

        public virtual void PreRenderEvents(Page page)
        {
        }

        public virtual void Render(Page page)
        {
        }

        public virtual void PostRender(Page page)
        {
        }
    }
}
