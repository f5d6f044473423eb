using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
	/// <summary>
	/// One file of a dependency-tree dialog: its status, whether it takes part in the operation,
	/// whether the user may change its selection, and whether it is selected.
	/// </summary>
	public class FileDataNode
	{
		public FileDataNode(IFile file, IFileStatus status)
		{
			File = file;
			Status = status;
		}

		public IFile File { get; private set; }

		public IFileStatus Status { get; private set; }

		public bool IsParticipant { get; set; }

		public bool AllowSelect { get; set; }

		public bool IsSelected { get; set; }
	}

	/// <summary>
	/// A file node as the dialog's tree and list show it.
	/// </summary>
	public class ItemDataNode : FileDataNode
	{
		public ItemDataNode(IFile file, IFileStatus status)
			: base(file, status)
		{
		}
	}

	/// <summary>
	/// A node of the dialog's tree: an item and the nodes of the files it uses.
	/// </summary>
	public class TreeItemNode
	{
		public TreeItemNode(ItemDataNode item)
		{
			Item = item;
			Items = new List<TreeItemNode>();
		}

		public ItemDataNode Item { get; private set; }

		public IList<TreeItemNode> Items { get; private set; }
	}

	/// <summary>
	/// A link between two file nodes.
	/// </summary>
	public interface IFileDataNodeAssociation
	{
		FileDataNode Parent { get; }

		FileDataNode Child { get; }
	}

	/// <summary>
	/// The file nodes of one graph: its root and its links.
	/// </summary>
	public interface IFileDataNodeTree
	{
		FileDataNode Root { get; }

		IList<IFileDataNodeAssociation> Associations { get; }

		void Add(IFileDataNodeAssociation association);
	}

	public class FileDataNodeDependencyTree : IFileDataNodeTree
	{
		public FileDataNodeDependencyTree(FileDataNode root)
		{
			Root = root;
			Associations = new List<IFileDataNodeAssociation>();
		}

		public FileDataNode Root { get; private set; }

		public IList<IFileDataNodeAssociation> Associations { get; private set; }

		public void Add(IFileDataNodeAssociation association)
		{
			Associations.Add(association);
		}
	}

	/// <summary>
	/// An items source whose files show as dependency trees.
	/// </summary>
	public interface IDesignViewModelItemsSource
	{
		IList<IFileDataNodeTree> FileItemDependencyTrees { get; }
	}

	/// <summary>
	/// The files a dependency-tree dialog shows, from the file graphs it is given: Build loads one
	/// node per file with the file's status, and the operation's rules decide whether it takes
	/// part, may be selected and starts selected; the mandatory files are those the operation
	/// cannot do without.
	/// </summary>
	public abstract class ViewModelItemsSource
	{
		protected ViewModelItemsSource(IList<IFileAssociationGraph> fileGraphList, DataController dataController, IList<IFile> requestedFiles)
		{
			FileStatusTrees = fileGraphList;
			DataController = dataController;
			RequestedSourceFiles = requestedFiles ?? new List<IFile>();
		}

		public IList<IFileAssociationGraph> FileStatusTrees { get; private set; }

		public DataController DataController { get; private set; }

		public IList<IFile> RequestedSourceFiles { get; private set; }

		public IDictionary<IFile, FileDataNode> LoadedItems { get; private set; }

		public IList<FileDataNode> MandatoryFiles { get; private set; }

		public IEnumerable<FileDataNode> SelectedItems
		{
			get { return LoadedItems.Values.Where(n => n.IsSelected); }
		}

		public virtual void Build()
		{
			LoadedItems = new Dictionary<IFile, FileDataNode>();
			foreach (IFile file in FileStatusTrees.SelectMany(g => g.Files))
			{
				if (LoadedItems.ContainsKey(file))
					continue;
				IFileStatus status = DataController.GetFileStatus(file);
				var node = new ItemDataNode(file, status);
				node.IsParticipant = CanParticipate(status);
				node.AllowSelect = AllowSelect(status, node.IsParticipant);
				InitializeFileItem(node, status);
				node.IsSelected = GetSelectionByDefault(node);
				LoadedItems[file] = node;
			}
			MandatoryFiles = GetMandatoryFiles();
		}

		protected abstract bool CanParticipate(IFileStatus fileStatus);

		protected abstract bool AllowSelect(IFileStatus fileStatus, bool isParticipant);

		protected virtual void InitializeFileItem(FileDataNode item, IFileStatus fileStatus)
		{
		}

		protected abstract bool GetSelectionByDefault(FileDataNode item);

		protected virtual List<FileDataNode> GetMandatoryFiles()
		{
			return new List<FileDataNode>();
		}
	}
}
