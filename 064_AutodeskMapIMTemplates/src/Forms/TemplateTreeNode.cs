/*
 * Base class for wrappers that pair a WinForms TreeNode with the template tree controller, taking
 * parent, child and check state from the underlying node. Each node's Tag must point back to its
 * wrapper, because Parent and Children cast Tag to get wrappers. Derived classes implement Accept
 * for visitor dispatch and must set treeNode in their constructors before any property here is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Templates.Forms
{
    public abstract class TemplateTreeNode : IEquatable<TemplateTreeNode>
    {
        #region Fields

        protected TemplateTreeController treeController;

        /// <summary>
        /// Derived constructors set this field. Every property below dereferences it.
        /// </summary>
        protected internal TreeNode treeNode;

        #endregion

        public abstract void Accept(TemplateTreeVisitor treeVisitor);

        #region Constructor

        internal TemplateTreeNode(TemplateTreeController treeController)
        {
            if (treeController == null)
            {
                throw new ArgumentNullException();
            }

            this.treeController = treeController;
        }

        #endregion

        #region Public Properties

        public bool Checked
        {
            get
            {
                return this.treeNode.Checked;
            }
            set
            {
                this.treeNode.Checked = value;
            }
        }

        public TemplateTreeController ParentTreeController
        {
            get { return this.treeController; }
        }

        public TreeNode TreeViewNode
        {
            get { return this.treeNode; }
        }

        public bool HasParent
        {
            get
            {
                // This is true only when the parent TreeNode is itself wrapped. A top-level node,
                // or a parent whose Tag is something else, gives false.
                return this.treeNode.Parent != null && this.treeNode.Parent.Tag is TemplateTreeNode;
            }
        }

        public TemplateTreeNode Parent
        {
            get
            {
                if (this.treeNode.Parent != null)
                {
                    return this.treeNode.Parent.Tag as TemplateTreeNode;
                }

                return null;
            }
        }

        public bool HasChildren
        {
            get
            {
                return this.treeNode.Nodes.Count != 0;
            }
        }

        public IEnumerable<TemplateTreeNode> Children
        {
            get
            {
                foreach (TreeNode childTreeNode in this.treeNode.Nodes)
                {
                    // For a child whose Tag is not a TemplateTreeNode, this yields null.
                    TemplateTreeNode child = childTreeNode.Tag as TemplateTreeNode;
                    yield return child;
                }
            }
        }

        #endregion

        #region Public Methods

        public TemplateTreeNode GetChildNode(string nodeText)
        {
            if (nodeText == null)
            {
                throw new ArgumentNullException("nodeText");
            }

            foreach (TemplateTreeNode child in this.Children)
            {
                // The match on display text is ordinal and case-sensitive. The first matching
                // child is returned, and null is returned when no child matches.
                if (child.TreeViewNode.Text.Equals(nodeText))
                {
                    return child;
                }
            }

            return null;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Calls to this method are removed from builds where DEBUG is not defined. The body is
        /// empty, so derived classes add their own checks.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        protected virtual void AssertValid()
        {
        }

        #endregion

        #region GetHashCode / Equals

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TemplateTreeNode);
        }

        public bool Equals(TemplateTreeNode other)
        {
            // The class declares no == operator, so this is reference equality, which matches the
            // identity-based hash from GetHashCode.
            return other != null && this == other;
        }

        #endregion
    }
}
