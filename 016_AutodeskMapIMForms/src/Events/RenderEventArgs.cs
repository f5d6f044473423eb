/*
 * Event data with x and y integers plus a Stream and a web Page.
 */
using System;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Events
{
    public class RenderEventArgs : EventArgs
    {
        public int x;
        public int y;
        public Stream Stream;
        public Page Page;
    }
}
