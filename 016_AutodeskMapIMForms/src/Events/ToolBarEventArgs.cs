/*
 * Event data carrying one ToolBar in a public field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ToolBarEventArgs : EventArgs
    {
        public ToolBar ToolBar;
    }
}
