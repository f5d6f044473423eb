// Stand-in for the drawing viewer's entity mediator (Autodesk.Takeoff.Interop's TakeoffEntityMediator and
// MTakeoffMarkupInstance): the viewer tells the core which markups the user picked on the canvas and which
// one the user asked to see the properties of, and hands over the canvas's geometry editor when a project
// begins loading. There is no drawing here, so the events are raised only through Select, ShowProperty and
// BeginProjectLoad.
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Interop
{
    public class TakeoffEntityMediator
    {
        public event EventHandler<TakeoffInstanceSelectionChangedEventArgs> OnTakeoffInstanceSelectionChanged;

        public event EventHandler<TakeoffInstanceShowPropertyEventArgs> OnShowProperty;

        public void Select(IList<MTakeoffMarkupInstance> instances)
        {
            OnTakeoffInstanceSelectionChanged?.Invoke(this, new TakeoffInstanceSelectionChangedEventArgs(instances));
        }

        public void ShowProperty(MTakeoffMarkupInstance instance)
        {
            OnShowProperty?.Invoke(this, new TakeoffInstanceShowPropertyEventArgs(instance));
        }

        // Raised when a project begins loading, with the geometry editor of the canvas; here only through
        // BeginProjectLoad.
        public event EventHandler<TakeoffGeometryEditorEventArgs> OnProjectBeginLoad;

        public void BeginProjectLoad(TakeoffGeometryEditor editor)
        {
            OnProjectBeginLoad?.Invoke(this, new TakeoffGeometryEditorEventArgs(editor));
        }
    }

    // A markup on the canvas: its node in the sheet, the sheet's href and what kind of thing it is.
    public class MTakeoffMarkupInstance
    {
        public MTakeoffMarkupInstance(int nodeID, string uri, SelectionType type)
        {
            NodeID = nodeID;
            URI = uri;
            Type = type;
        }

        public int NodeID { get; }
        public string URI { get; }
        public SelectionType Type { get; }
    }

    public class TakeoffInstanceSelectionChangedEventArgs : EventArgs
    {
        public TakeoffInstanceSelectionChangedEventArgs(IList<MTakeoffMarkupInstance> selected)
        {
            MTakeoffInstanceSelectedList = selected;
        }

        public IList<MTakeoffMarkupInstance> MTakeoffInstanceSelectedList { get; }
    }

    public class TakeoffInstanceShowPropertyEventArgs : EventArgs
    {
        public TakeoffInstanceShowPropertyEventArgs(MTakeoffMarkupInstance instance)
        {
            Instance = instance;
        }

        public MTakeoffMarkupInstance Instance { get; }
    }
}
