/*
 * Event data pairing a previous node with a current node. Both are required non-null and cannot be
 * replaced after construction. A handler can set Cancel, which starts out false.
 */
using System;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
    [System.Diagnostics.DebuggerDisplay("Previous: {PreviousNode.Id}, Current: {CurrentNode.Id}")]
    public class SeriesNodeEventArgs : EventArgs
    {
        public INode PreviousNode { get; private set; }
        public INode CurrentNode { get; private set; }

        public bool Cancel { get; set; }

        public SeriesNodeEventArgs([NotNull] INode previousNode, [NotNull] INode currentNode)
        {
            if (previousNode == null) throw new ArgumentNullException("previousNode");
            if (currentNode == null) throw new ArgumentNullException("currentNode");

            PreviousNode = previousNode;
            CurrentNode = currentNode;
        }
    }
}
