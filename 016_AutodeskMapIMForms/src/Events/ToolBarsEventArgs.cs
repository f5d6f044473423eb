/*
 * Event data carrying a ToolBars object in a public field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ToolBarsEventArgs : EventArgs
    {
        public ToolBars ToolBars;
    }
}
