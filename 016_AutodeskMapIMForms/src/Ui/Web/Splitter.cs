/*
 * A web-side splitter that keeps its owner and adds no rendering, events or state beyond what the
 * base Control provides.
 */
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Web 
{
    public class Splitter : Control, ISplitter
    {
        private Autodesk.Map.IM.Forms.Splitter mOwner;

        internal Splitter(Autodesk.Map.IM.Forms.Splitter owner)
            : base(owner)
        {
            mOwner = owner;
        }
    }
}
