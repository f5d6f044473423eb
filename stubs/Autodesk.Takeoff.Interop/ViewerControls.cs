// Stand-in for the drawing viewer's sheet browsers and event arguments (Autodesk.Takeoff.Interop's
// SheetListCtrl, ThumbnailCtrl, LoadItemEventArgs and UIItemEventArgs). The controls list the sheets of
// the viewer they are given; with no viewer here they stay empty.
using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Interop
{
    public class SheetListCtrl : UserControl
    {
        public CompositeViewer CompositeViewer { get; set; }
    }

    public class ThumbnailCtrl : UserControl
    {
        public CompositeViewer CompositeViewer { get; set; }

        public bool LargeThumbnails { get; set; }
    }

    public class LoadItemEventArgs : EventArgs
    {
        public LoadItemEventArgs(string itemType)
        {
            ItemType = itemType;
        }

        // What was loaded or unloaded: "DOCUMENT" or "SECTION".
        public string ItemType { get; private set; }
    }

    public class UIItemEventArgs : EventArgs
    {
        public UIItemEventArgs(string itemName, object state, object data)
        {
            ItemName = itemName;
            State = state;
            Data = data;
        }

        public string ItemName { get; private set; }

        public object State { get; private set; }

        public object Data { get; private set; }
    }
}
