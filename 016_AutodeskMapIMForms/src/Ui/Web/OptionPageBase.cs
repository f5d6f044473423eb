using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Web 
{
    /// <summary>
    /// Web view of an option page. ReLayoutUnderHiPPI is empty, so high-DPI relayout does nothing
    /// here.
    /// </summary>
    public class OptionPageBase : ContainerControl, IOptionPageBase
    {
        private Autodesk.Map.IM.Forms.Base.OptionPageBase mOwner;

        internal OptionPageBase(Autodesk.Map.IM.Forms.Base.OptionPageBase owner)
            : base(owner)
        {
            mOwner = owner;
        }

        protected void ReLayoutUnderHiPPI()
        {
        }

        void ILayout.ReLayoutUnderHiPPI()
        {
            ReLayoutUnderHiPPI();
        }
    }
}
