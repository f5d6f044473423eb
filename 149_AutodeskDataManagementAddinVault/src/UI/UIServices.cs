using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel;
using Autodesk.DataManagement.Addin.Vault.Model;
using VaultFolder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

namespace Autodesk.DataManagement.Addin.UI
{
	/// <summary>
	/// The add-in's dialogs: browsing for a Vault folder, the dependency-tree dialog of an
	/// operation (the files it takes, which may be selected, and a comment) and the plain
	/// check-in dialog (a comment).
	/// </summary>
	public static class UIServices
	{
		/// <summary>
		/// Lets the user pick a folder of the Vault in the client framework's selection dialog;
		/// false when the user picks none.
		/// </summary>
		public static bool BrowseFolder(VaultFolderNavigationModel model, out string selectedVaultPath)
		{
			var settings = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.SelectEntitySettings { InitialBrowseLocation = model.InitialFolder };
			settings.ActionableEntityClassIds.Add(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityClassIds.Folder);
			var results = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.SelectEntity(model.DataController.Connection, settings);
			VaultFolder folder = results == null || results.SelectedEntities == null ? null : results.SelectedEntities.OfType<VaultFolder>().FirstOrDefault();
			selectedVaultPath = folder == null ? null : folder.FullName;
			return folder != null;
		}

		/// <summary>
		/// Shows the operation's files as trees with a check box each and its comment; the comment
		/// goes into the view model's options as edited, the selection on OK.
		/// </summary>
		public static bool ShowDependencyTreeDialog(DependencyTreeViewModel viewModel)
		{
			var tree = new TreeView { Name = "fileTree", CheckBoxes = true, Dock = DockStyle.Fill };
			var nodes = new List<TreeNode>();
			var design = viewModel.ItemsSource as IDesignViewModelItemsSource;
			if (design != null)
			{
				foreach (IFileDataNodeTree fileTree in design.FileItemDependencyTrees)
					tree.Nodes.Add(AddNode(fileTree, fileTree.Root, nodes, new HashSet<FileDataNode>()));
			}
			else
			{
				foreach (FileDataNode item in viewModel.ItemsSource.LoadedItems.Values)
					tree.Nodes.Add(NewNode(item, nodes));
			}
			tree.ExpandAll();
			// a file that may not be selected keeps its check; one file checks alike in every place
			tree.BeforeCheck += (s, e) => e.Cancel = !((FileDataNode)e.Node.Tag).AllowSelect;
			tree.AfterCheck += (s, e) =>
			{
				var item = (FileDataNode)e.Node.Tag;
				item.IsSelected = e.Node.Checked;
				foreach (TreeNode other in nodes.Where(n => n.Tag == item && n.Checked != item.IsSelected))
					other.Checked = item.IsSelected;
			};
			string comment;
			bool accepted = ShowDialog(null, viewModel.Title, viewModel.Comment, tree, out comment);
			viewModel.Comment = comment;
			if (accepted)
				viewModel.Accept();
			return accepted;
		}

		/// <summary>
		/// Asks for the comment of a check-in; the options are the given ones, or new ones, and
		/// stay null when the user cancels. The plain dialog offers none of the flags it is
		/// handed (visualization, job server and the two after it).
		/// </summary>
		public static bool ShowCheckinDialog(out CheckInOptions options, IWin32Window owner, CheckInOptions defaultOption, string checkOutComment,
			bool isVisualizationEnabled, bool isJobServerEnabled, bool keepCheckedOut, bool isReadOnly)
		{
			options = null;
			string comment;
			if (!ShowDialog(owner, "Check In", checkOutComment, null, out comment))
				return false;
			options = defaultOption ?? new CheckInOptions();
			options.Comment = comment;
			return true;
		}

		static TreeNode NewNode(FileDataNode item, List<TreeNode> nodes)
		{
			var node = new TreeNode(item.File.Name) { Tag = item, Checked = item.IsSelected };
			nodes.Add(node);
			return node;
		}

		static TreeNode AddNode(IFileDataNodeTree fileTree, FileDataNode item, List<TreeNode> nodes, HashSet<FileDataNode> path)
		{
			TreeNode node = NewNode(item, nodes);
			path.Add(item);
			foreach (IFileDataNodeAssociation association in fileTree.Associations.Where(a => a.Parent == item && !path.Contains(a.Child)))
				node.Nodes.Add(AddNode(fileTree, association.Child, nodes, path));
			path.Remove(item);
			return node;
		}

		/// <summary>
		/// A dialog of the given content above a comment box and the OK and Cancel buttons; owned
		/// by the given window, if any.
		/// </summary>
		static bool ShowDialog(IWin32Window owner, string title, string comment, Control content, out string newComment)
		{
			using (var form = new Form { Text = title, Width = 480, Height = content == null ? 200 : 480, StartPosition = FormStartPosition.CenterScreen })
			{
				var commentBox = new TextBox { Name = "commentTextBox", Multiline = true, Dock = DockStyle.Bottom, Height = 60, Text = comment ?? string.Empty };
				var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
				var cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
				var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
				buttons.Controls.Add(ok);
				buttons.Controls.Add(cancel);
				if (content != null)
					form.Controls.Add(content);
				form.Controls.Add(commentBox);
				form.Controls.Add(new Label { Text = "Comment:", Dock = DockStyle.Bottom, Height = 18 });
				form.Controls.Add(buttons);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				bool accepted = form.ShowDialog(owner) == DialogResult.OK;
				newComment = commentBox.Text;
				return accepted;
			}
		}
	}
}
