// Stand-in for the drawing viewer's auto takeoff mediator (Autodesk.Takeoff.Interop): the viewer raises
// OnAutoTakeoffFired when the user picks a drawing object with an auto takeoff tool active. There is no
// drawing here, so the event is raised only through Fire.
using System;

namespace Autodesk.Takeoff.Interop
{
    public class AutoTakeoffMediator
    {
        public event EventHandler<ObjectPropertiesChangedMessageEventArgs> OnAutoTakeoffFired;

        // What the viewer does on a pick: the picked object's section and node go to the subscribed tools.
        public void Fire(string sectionHref, string selectedNodeId)
        {
            EventHandler<ObjectPropertiesChangedMessageEventArgs> handler = OnAutoTakeoffFired;
            if (handler != null)
            {
                handler(this, new ObjectPropertiesChangedMessageEventArgs(sectionHref, selectedNodeId));
            }
        }
    }

    // The picked object: the section it lies in and its node in the drawing.
    public class ObjectPropertiesChangedMessageEventArgs : EventArgs
    {
        public ObjectPropertiesChangedMessageEventArgs(string sectionHref, string selectedNodeId)
        {
            SectionHREF = sectionHref;
            SelectedNodeID = selectedNodeId;
        }

        public string SectionHREF { get; private set; }

        public string SelectedNodeID { get; private set; }
    }
}
