using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
	using TreeNode = System.Windows.Forms.TreeNode;
	using TreeView = System.Windows.Forms.TreeView;
	using Button = System.Windows.Forms.Button;
	using Label = System.Windows.Forms.Label;

	/// <summary>
	/// Desktop counterpart of WebDeleteConfirmDialog: lists what is about to be deleted as a tree and
	/// asks the question; Yes confirms, any other close does not.
	/// </summary>
	public class DeleteConfirmDialog : Form
	{
		private readonly Label lblQuestion = new Label();
		private readonly TreeView treeView = new TreeView();

		private DeleteConfirmDialog(Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			Text = Resources.Delete;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			lblQuestion.Dock = DockStyle.Top;
			lblQuestion.AutoSize = false;
			lblQuestion.Height = 40;
			treeView.Dock = DockStyle.Fill;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.AutoSize = true;
			Button btnNo = new Button();
			btnNo.Text = "&No";
			btnNo.DialogResult = DialogResult.No;
			Button btnYes = new Button();
			btnYes.Text = "&Yes";
			btnYes.DialogResult = DialogResult.Yes;
			buttons.Controls.Add(btnNo);
			buttons.Controls.Add(btnYes);
			AcceptButton = btnYes;
			CancelButton = btnNo;

			Controls.Add(treeView);
			Controls.Add(lblQuestion);
			Controls.Add(buttons);
		}

		/// <summary>
		/// Lists copies of the given nodes (the explorer's children of its root).
		/// </summary>
		public DeleteConfirmDialog(Document document, TreeNodeCollection nodes)
			: this(document)
		{
			if (nodes == null)
			{
				throw new ArgumentNullException("nodes");
			}
			foreach (TreeNode node in nodes)
			{
				treeView.Nodes.Add((TreeNode)node.Clone());
			}
			treeView.ExpandAll();
		}

		/// <summary>
		/// Lists a copy of the given subtree.
		/// </summary>
		public DeleteConfirmDialog(Document document, TreeNode tree)
			: this(document)
		{
			if (tree == null)
			{
				throw new ArgumentNullException("tree");
			}
			treeView.Nodes.Add((TreeNode)tree.Clone());
			treeView.ExpandAll();
		}

		/// <summary>
		/// Lists the features under one node per feature class, as the web dialog does; null pairs
		/// are left out.
		/// </summary>
		public DeleteConfirmDialog(Document document, IList<FcFidPair> features)
			: this(document)
		{
			if (features == null)
			{
				throw new ArgumentNullException("features");
			}
			TreeNode root = new TreeNode(Resources.DeleteRootNode);
			Dictionary<FeatureClass, TreeNode> classNodes = new Dictionary<FeatureClass, TreeNode>();
			foreach (FcFidPair pair in features)
			{
				if (pair.IsNullFeaturePair)
				{
					continue;
				}
				TreeNode classNode;
				if (!classNodes.TryGetValue(pair.FeatureClass, out classNode))
				{
					classNode = new TreeNode();
					classNode.Tag = pair.FeatureClass;
					classNodes.Add(pair.FeatureClass, classNode);
					root.Nodes.Add(classNode);
				}
				classNode.Nodes.Add(pair.Fid.ToString(CultureInfo.CurrentCulture));
			}
			foreach (KeyValuePair<FeatureClass, TreeNode> entry in classNodes)
			{
				entry.Value.Text = string.Format(CultureInfo.CurrentCulture, Resources.TreeNodeFeatureClassFormat,
					entry.Key.Caption, entry.Value.Nodes.Count);
			}
			treeView.Nodes.Add(root);
			treeView.ExpandAll();
		}

		/// <summary>
		/// The question shown above the list.
		/// </summary>
		public string Question
		{
			get { return lblQuestion.Text; }
			set { lblQuestion.Text = value; }
		}

		/// <summary>
		/// The listed nodes.
		/// </summary>
		internal TreeNodeCollection Nodes
		{
			get { return treeView.Nodes; }
		}
	}
}
