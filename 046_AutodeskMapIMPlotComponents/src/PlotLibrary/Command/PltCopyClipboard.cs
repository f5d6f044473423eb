/*
 * Process-wide static holder for tree nodes that copy, copy-link and cut commands hand to a later
 * paste. SetData stores the nodes and the action and raises HasData; Reset clears the nodes and
 * the flag but keeps the last action. A new SetData call replaces whatever was held before.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    public class PltCopyClipboard
    {
        private static ICollection<PltTreeNode> nodes;

        public enum Action
        {
            Copy,
            CopyLink,
            Cut
        }

        private static Action actionToPerform;
        private static bool hasData;

        public static void SetData(ICollection<PltTreeNode> copyNodes, Action action)
        {
            hasData = true;
            actionToPerform = action;
            nodes = copyNodes;
        }

        public static Action ActionToPerform
        {
            get { return actionToPerform; }
        }

        public static bool HasData
        {
            get { return hasData; }
        }

        /// <summary>
        /// ActionToPerform keeps its old value after Reset, so readers should check HasData first.
        /// </summary>
        public static void Reset()
        {
            hasData = false;
            nodes = null;
        }

        public static ICollection<PltTreeNode> Nodes
        {
            get { return nodes; }
        }
    }
}
