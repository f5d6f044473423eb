/*
 * A web-side tab page that keeps its owner. The ILayout high-DPI relayout call is routed to a
 * protected method that does nothing, and everything else comes from the base Control.
 */
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Web 
{
    public class TabPage : Control, ITabPage
    {
        private Autodesk.Map.IM.Forms.TabPage mOwner;

        internal TabPage(Autodesk.Map.IM.Forms.TabPage owner)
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
