/*
 * Event argument types for the template tree. One reports a node that has been selected, one lets
 * handlers cancel a pending selection, and one carries a proposed new name for a template node so
 * that handlers can cancel the rename.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Templates.Forms
{
    public class TemplateTreeNodeSelectedEventArgs : EventArgs
    {
        private TemplateTreeNode templateTreeNode;

        internal TemplateTreeNodeSelectedEventArgs(TemplateTreeNode templateNode)
        {
            this.templateTreeNode = templateNode;
        }

        public TemplateTreeNode Node
        {
            get { return this.templateTreeNode; }
        }
    }

    public class TemplateTreeNodeSelectingEventArgs : CancelEventArgs
    {
        private TemplateTreeNode templateTreeNode;

        /// <summary>
        /// base(false) starts with Cancel unset, so the selection goes ahead unless a handler sets
        /// it.
        /// </summary>
        internal TemplateTreeNodeSelectingEventArgs(TemplateTreeNode templateNode)
            : base(false)
        {
            this.templateTreeNode = templateNode;
        }

        public TemplateTreeNode Node
        {
            get { return this.templateTreeNode; }
        }
    }

    public class TemplateNodeRenamingEventArgs : CancelEventArgs
    {
        private string newName;
        private TemplateNode templateNode;

        /// <summary>
        /// Both arguments are stored exactly as passed, without null checks.
        /// </summary>
        internal TemplateNodeRenamingEventArgs(string newName, TemplateNode templateNode)
            : base(false)
        {
            this.newName = newName;
            this.templateNode = templateNode;
        }

        public string NewName
        {
            get { return this.newName; }
        }

        public TemplateNode TemplateNode
        {
            get { return this.templateNode; }
        }
    }
}
