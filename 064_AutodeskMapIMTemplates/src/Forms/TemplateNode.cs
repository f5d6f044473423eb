/*
 * Wraps one template in a WinForms tree node and inserts it under a feature class node at its
 * alphabetical position among the siblings. Accept sends visitors to the TemplateNode overload.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Map.IM.Data.Doc.Templates;

namespace Autodesk.Map.IM.Templates.Forms
{
    public class TemplateNode : TemplateTreeNode
    {
        private Template template;

        public TemplateNode(Template template, FeatureClassNode parentNode)
            : base(parentNode.ParentTreeController)
        {
            if (template == null)
            {
                throw new System.ArgumentNullException("template");
            }

            if (parentNode == null)
            {
                throw new System.ArgumentNullException("parentNode");
            }

            // Create a TreeNode from the template and add it to the parent node

            string templateName = template.Name;

            TreeNode node = new TreeNode(templateName);
            // Tag links the WinForms node back to this wrapper, because the base class Parent and
            // Children properties recover wrappers by reading Tag.
            node.Tag = this;

            base.treeNode = node;

            int index = 0;
            if (parentNode.HasChildren)
            {
                List<string> nodeTexts = new List<string>();
                nodeTexts.Add(templateName);
                foreach (var child in parentNode.Children)
                {
                    nodeTexts.Add(child.TreeViewNode.Text);
                }

                nodeTexts.Sort();

                // The position in the sorted list becomes the insertion index, which is correct
                // only if the siblings are already sorted. For example, with siblings A and C,
                // adding B gives A, B, C and index 1. IndexOf returns the first match, so a
                // duplicate name goes in before the existing sibling of that name.
                index = nodeTexts.IndexOf(templateName);
            }

            TreeNode parent = parentNode.TreeViewNode;
            parent.Nodes.Insert(index, node);

            this.template = template;
        }

        public Template Template
        {
            get { return this.template; }
        }

        public override void Accept(TemplateTreeVisitor treeVisitor)
        {
            treeVisitor.Visit(this);
        }
    }
}
