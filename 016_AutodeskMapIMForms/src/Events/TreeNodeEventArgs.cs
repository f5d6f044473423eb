/*
 * Event data carrying a single TreeNode in its Node field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class TreeNodeEventArgs : EventArgs
    {
        public TreeNode Node;
    }
}
