using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.ViewModel;

namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// Defines the contract to be implemented by the data source used to
	/// populate a design view model with depencency data about a vault design object.
	/// </summary>
	public abstract class DesignViewModelItemsSource : ViewModelItemsSource, IDesignViewModelItemsSource
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DesignViewModelItemsSource"/> class.
		/// </summary>
		/// <param name="fileGraphList">The list of file association graph objects identifying file association relationships and whether a file exists on the vault or not.</param>
		/// <param name="requestedFiles">The start list of files to process File Dependency graph on Vault server</param>
		/// <param name="dataController">The data controller utilized to obtain common information from the vault server.</param>
		public DesignViewModelItemsSource( IList<IFileAssociationGraph> fileGraphList,
						  DataController dataController,
						  IList<IFile> requestedFiles )
			: base( fileGraphList, dataController, requestedFiles )
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the list of root design items to display in the tree view portion of the file dependancy details portion of the
		/// file dependancy model dialog.
		/// </summary>
		public IList<IFileDataNodeTree> FileItemDependencyTrees { get; protected set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Refresh the values in particular depending on the method used to load them.
		/// </summary>
		public override void Build( )
		{
			// The loop below reads FileStatusTrees and LoadedItems, which this method does not
			// fill itself, so base.Build runs first.
			base.Build( );

			// A new list is made on every call, so calling Build again replaces the trees instead
			// of adding to them.
			FileItemDependencyTrees = new List<IFileDataNodeTree>( );

			for ( int i = 0; i < FileStatusTrees.Count; i++ )
			{
				// Find the associations by traversing the graph
				var tree = FileStatusTrees[i];

				// The root and every parent and child in the associations must have an entry in
				// LoadedItems, because they are read through its indexer with no check.
				IFileDataNodeTree fileTree = new FileDataNodeDependencyTree( LoadedItems[tree.Root] );

				// Each association becomes one parent-child edge of the tree, in the order the
				// graph lists them.
				foreach ( var association in tree.Associations )
				{
					FileDataNode parent = LoadedItems[association.Parent];
					FileDataNode child = LoadedItems[association.Child];

					fileTree.Add(new FileDataNodeAssociation(parent, child ));
				}

				FileItemDependencyTrees.Add( fileTree );
			}
		}

		/// <summary>
		/// Builds the child files.
		/// </summary>
		/// <param name="graph">The Currency Graph</param>
		/// <param name="parent">The Parent for which to build the child list.</param>
		/// <param name="parentNode">The parent node</param>
		protected void BuildTreeSource( IFileAssociationGraph graph, IFile parent, TreeItemNode parentNode )
		{
			// Build the stack for any further children
			foreach ( var association in graph.GetChildren( parent ) )
			{
				// The explicit cast throws InvalidCastException if the loaded entry for a child is
				// not an ItemDataNode.
				var newNode = new TreeItemNode( (ItemDataNode)LoadedItems[association.Child] );
				parentNode.Items.Add( newNode );

				// The tree is built depth first, so a child's whole subtree is added before its
				// next sibling.
				BuildTreeSource( graph, association.Child, newNode );
			}
		}
		#endregion Methods
	}

	/// <summary>
	/// Defines the contract to be implemented by the data source used to
	/// populate a view model with Check-in properties to be updated about a vault objects.
	/// </summary>
	public class CheckInItemsSource : DesignViewModelItemsSource
	{
		#region Constructors

		//----------------------------------------------------------------------
		public CheckInItemsSource( IList<IFileAssociationGraph> fileAssocTrees,
						  DataController dataController,
						  IList<IFile> requestedFiles )
			: base( fileAssocTrees, dataController, requestedFiles )
		{ }

		#endregion Constructors

		#region Methods

		// Select All mandatory files and their children that are locked/checked out by somebodyelse to perform a successful checkin
		//----------------------------------------------------------------------
		protected override List<FileDataNode> GetMandatoryFiles( )
		{
			// This list may hold the same file more than once; duplicates are removed at the
			// Distinct below.
			List<IFile> mandatoryFiles = new List<IFile>();
			for ( int i = 0; i < FileStatusTrees.Count; i++ )
			{
				// Find the associations by traversing the graph
				var fileGraph = FileStatusTrees[i];

				// The query is lazy and runs again each time it is enumerated, here by AddRange
				// and by GetAllChildren. With IFile as an interface, == compares references, so a
				// requested file counts only if the graph holds that same object.
				var _traversedFiles = RequestedSourceFiles.Where( file => fileGraph.Files.Any( t => t == file ) );

				mandatoryFiles.AddRange( _traversedFiles );
				// If A is the parent of B and C, and both are parents of D, D is added twice here.
				mandatoryFiles.AddRange( GetAllChildren( fileGraph, _traversedFiles ) );
			}

			// The count before Distinct is only an upper bound for the capacity.
			List<FileDataNode> mandatoryFileNodes = new List<FileDataNode>(mandatoryFiles.Count);
			foreach ( var file in mandatoryFiles.Distinct() )
			{
				var fileNode = LoadedItems[file];
				//Check if the file is selected but cannot be deselected.
				if (  !fileNode.AllowSelect && fileNode.IsSelected )
				{
					mandatoryFileNodes.Add( fileNode );
				}
			}
			return mandatoryFileNodes;
		}

		//----------------------------------------------------------------------
		protected override bool CanParticipate( IFileStatus fileStatus )
		{
			// Check-in participation comes straight from the file status.
			return fileStatus.CanParticipateCheckIn;
		}

		//----------------------------------------------------------------------
		protected override bool AllowSelect( IFileStatus fileStatus, bool isParticipant )
		{
			// A participant can be selected only if the file exists on the vault. A participant
			// that does not exist stays selected but locked, so it is listed by GetMandatoryFiles.
			return isParticipant && fileStatus.Exists;
		}

		//----------------------------------------------------------------------
		protected override bool GetSelectionByDefault( FileDataNode item )
		{
			// Default selection follows participation, not AllowSelect, so participants that
			// cannot be deselected still start selected.
			return item.IsParticipant;
		}

		/// <summary>
		/// Retrieves the complete graph of all the children associated in the file graphs for any parent file item in the requested list of participants.
		/// </summary>
		/// <param name="fileAssociationGraph">The file association graph to traverse.</param>
		/// <param name="parentFiles">The parent files whose children are collected.</param>
		/// <returns>All children of the parent files, at any depth.</returns>
		private IEnumerable<IFile> GetAllChildren( IFileAssociationGraph fileAssociationGraph, IEnumerable<IFile> parentFiles)
		{
			List<IFile> children = new List<IFile>();
			foreach ( var file in parentFiles )
			{
				// Traverse its children
				var traversedFiles = fileAssociationGraph.Associations.Where( t => t.Parent == file ).Select( t => t.Child );
				children.AddRange( traversedFiles );
				// Recursion runs until a level has no children left; an empty parent list returns
				// an empty list.
				children.AddRange( GetAllChildren( fileAssociationGraph, traversedFiles ));
			}
			return children;
		}
		#endregion Methods
	}

	/// <summary>
	/// Defines the contract to be implemented by the data source used to
	/// populate a view model with Check-out properties to be updated about a vault objects.
	/// </summary>
	public class CheckOutItemsSource : DesignViewModelItemsSource
	{
		#region Constructors
		//========================================================================
		public CheckOutItemsSource( IList<IFileAssociationGraph> fileGraphList,
						  DataController dataController,
						  IList<IFile> requestedFiles )
			: base( fileGraphList, dataController, requestedFiles )
		{ }
		#endregion Constructors

		#region Methods

		//----------------------------------------------------------------------
		protected override bool CanParticipate( IFileStatus fileStatus )
		{
			// Check-out participation comes straight from the file status.
			return fileStatus.CanParticipateCheckOut;
		}

		//----------------------------------------------------------------------
		protected override bool AllowSelect( IFileStatus fileStatus, bool isParticipant )
		{
			// Any participant may be selected; existence on the vault is not required here, unlike
			// check-in.
			return isParticipant;
		}

		//----------------------------------------------------------------------
		protected override void InitializeFileItem( FileDataNode item, IFileStatus fileStatus )
		{
		}

		//----------------------------------------------------------------------
		protected override bool GetSelectionByDefault( FileDataNode item )
		{
			// Every file that may be selected starts selected.
			return item.AllowSelect;
		}
		#endregion Methods
	}

	/// <summary>
	/// Defines the contract to be implemented by the data source used to
	/// populate a view model with property update data about a vault objects.
	/// </summary>
	public class UpdatePropertiesItemsSource : DesignViewModelItemsSource
	{
		#region Constructors

		//----------------------------------------------------------------------
		public UpdatePropertiesItemsSource( IList<IFileAssociationGraph> fileGraphList,
						  DataController dataController,
						  IList<IFile> requestedFiles )
			: base( fileGraphList, dataController, requestedFiles )
		{ }

		#endregion Constructors

		#region Methods

		//----------------------------------------------------------------------
		protected override bool CanParticipate( IFileStatus fileStatus )
		{
			// A file takes part in a property update if it can be checked out, or if it exists on
			// the vault and can be checked in. A check-in participant that does not exist is left
			// out.
			return fileStatus.CanParticipateCheckOut || (fileStatus.Exists && fileStatus.CanParticipateCheckIn);
		}

		//----------------------------------------------------------------------
		protected override bool AllowSelect( IFileStatus fileStatus, bool isParticipant )
		{
			// Any participant may be selected.
			return isParticipant;
		}

		//----------------------------------------------------------------------
		protected override void InitializeFileItem( FileDataNode item, IFileStatus fileStatus )
		{	}

		//----------------------------------------------------------------------
		protected override bool GetSelectionByDefault( FileDataNode item )
		{
			// Every file that may be selected starts selected.
			return item.AllowSelect;
		}
		#endregion Methods
	}

	/// <summary>
	/// Defines the contract to be implemented by the data source used to
	/// populate a view model with Undo-Checkout properties to be updated about a vault objects.
	/// </summary>
	public class UndoCheckOutItemsSource : DesignViewModelItemsSource
	{
		#region Constructors

		//----------------------------------------------------------------------
		public UndoCheckOutItemsSource( IList<IFileAssociationGraph> fileGraphList,
						  DataController dataController,
						  IList<IFile> requestedFiles )
			: base( fileGraphList, dataController, requestedFiles )
		{ }

		#endregion Constructors

		#region Methods

		//----------------------------------------------------------------------
		protected override bool CanParticipate( IFileStatus fileStatus )
		{
			// Undo-checkout participation comes straight from the file status.
			return fileStatus.CanParticipateUndoCheckOut;
		}

		//----------------------------------------------------------------------
		protected override void InitializeFileItem( FileDataNode item, IFileStatus fileStatus )
		{ }

		//----------------------------------------------------------------------
		protected override bool AllowSelect( IFileStatus fileStatus, bool isParticipant )
		{
			// Any participant may be selected.
			return isParticipant;
		}

		//----------------------------------------------------------------------
		protected override bool GetSelectionByDefault( FileDataNode item )
		{
			// Every file that may be selected starts selected.
			return item.AllowSelect;
		}
		#endregion Methods
	}

	/// <summary>
	/// Represents an association between a parent and a child FileDataNode.
	/// </summary>
	public class FileDataNodeAssociation : IFileDataNodeAssociation
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FileDataNodeAssociation"/> class.
		/// </summary>
		/// <param name="parent">The parent file.</param>
		/// <param name="child">The child file.</param>
		public FileDataNodeAssociation(FileDataNode parent, FileDataNode child)
		{
			// The nodes are stored as given; neither is checked for null.
			Parent = parent;
			Child = child;
		}

		#endregion Constructors

		#region Properties

		// The parent file of the association
		public FileDataNode Parent { get; private set; }

		// The child file of the association
		public FileDataNode Child { get; private set; }

		#endregion Properties
	}
}
