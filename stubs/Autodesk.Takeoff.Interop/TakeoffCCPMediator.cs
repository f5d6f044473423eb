// Stand-in for the drawing viewer's copy/cut/paste mediator (Autodesk.Takeoff.Interop): the viewer hands
// its markup clipboard manager over through OnManagerReady and sends the copied markup data through
// OnSendCopyData. There is no drawing here: the manager is ready from the start, so a subscriber gets
// it at once, and a copy sends nothing.
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Interop.ADRAdapter;

namespace Autodesk.Takeoff.Interop
{
    public class TakeoffCCPMediator
    {
        private readonly MarkupCCPManager mManager = new MarkupCCPManager();

        public event EventHandler<CCPManagerReadyEventArgs> OnManagerReady
        {
            add { value(this, new CCPManagerReadyEventArgs(mManager)); }
            remove { }
        }

        // The viewer raises it for each clipboard format of the markups it copies; nothing is copied here.
        public event EventHandler<SendCopyDataEventArgs> OnSendCopyData { add { } remove { } }
    }

    public class CCPManagerReadyEventArgs : EventArgs
    {
        public CCPManagerReadyEventArgs(MarkupCCPManager manager)
        {
            InteropCCPManager = manager;
        }

        public MarkupCCPManager InteropCCPManager { get; private set; }
    }

    public class SendCopyDataEventArgs : EventArgs
    {
        public SendCopyDataEventArgs(string type, object data)
        {
            Type = type;
            Data = data;
        }

        public string Type { get; private set; }

        public object Data { get; private set; }
    }
}

namespace Autodesk.Takeoff.Interop.ADRAdapter
{
    // The viewer's markup clipboard: its formats, and copy, cut and paste of the selected markups. No
    // markup is drawn or selected here, so copy and cut send no data and paste adds nothing.
    public class MarkupCCPManager
    {
        public const string FORMATDIMONLY = "FORMATDIMONLY";
        public const string FORMATEXT = "FORMATEXT";
        public const string FORMATMARKUP = "FORMATMARKUP";
        public const string FORMATMARKUPONLY = "FORMATMARKUPONLY";
        public const string FORMATW2D = "FORMATW2D";

        public void Copy()
        {
        }

        public void Cut()
        {
        }

        public void Paste(IDictionary<string, string> formatData)
        {
        }
    }
}
