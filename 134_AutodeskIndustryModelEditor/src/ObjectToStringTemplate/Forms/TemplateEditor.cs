using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate.Forms
{
    /// <summary>
    /// The template editor tool: the factory's templates as a tree (one TemplateTreeNode each,
    /// with their child templates), and the selected template's settings in a property grid.
    /// </summary>
    public class TemplateEditor : Form
    {
        private readonly TreeView treeTemplates = new TreeView();
        private readonly PropertyGrid prgTemplate = new PropertyGrid();
        [CanBeNull]
        private TemplateFactory factory;

        public TemplateEditor()
        {
            this.Text = "Template Editor";
            this.Size = new System.Drawing.Size(800, 600);
            var split = new SplitContainer { Dock = DockStyle.Fill };
            this.treeTemplates.Dock = DockStyle.Fill;
            this.treeTemplates.HideSelection = false;
            this.treeTemplates.AfterSelect += (sender, e) => this.prgTemplate.SelectedObject = (e.Node as CustomTreeNode)?.Object;
            this.prgTemplate.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(this.treeTemplates);
            split.Panel2.Controls.Add(this.prgTemplate);
            this.Controls.Add(split);
        }

        /// <summary>The template shown in the property grid; its node is selected in the tree.</summary>
        [CanBeNull]
        public Template SelectedTemplate
        {
            get { return this.prgTemplate.SelectedObject as Template; }
            set
            {
                this.prgTemplate.SelectedObject = value;
                this.treeTemplates.SelectedNode = Find(this.treeTemplates.Nodes, value);
            }
        }

        /// <summary>Where a selection in the selected template's content starts (a faulty tag, for example).</summary>
        public int SelectedTextStart { get; set; }

        /// <summary>How long that selection is.</summary>
        public int SelectedTextLength { get; set; }

        private static TreeNode Find(TreeNodeCollection nodes, object item)
        {
            foreach (TreeNode node in nodes)
            {
                if (node is CustomTreeNode custom && ReferenceEquals(custom.Object, item))
                    return node;
                TreeNode found = Find(node.Nodes, item);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>The types that templates may be written for.</summary>
        [CanBeNull]
        public Type[] AvailableTypes { get; set; }

        /// <summary>The factory whose templates are edited.</summary>
        [CanBeNull]
        public TemplateFactory Factory
        {
            get { return this.factory; }
            set
            {
                this.factory = value;
                this.treeTemplates.Nodes.Clear();
                if (value == null)
                    return;

                foreach (Template template in value.Templates)
                {
                    var node = new TemplateTreeNode(template, MainForm.FilterShowAllChildren);
                    node.RefreshChildren();
                    this.treeTemplates.Nodes.Add(node);
                }
            }
        }
    }
}
