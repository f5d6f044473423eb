using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.User;

namespace Autodesk.Takeoff.Core.Document
{
	#region class DocumentDataProcessor
	// This class provides the public API around the data processing performed on the
	// ContentBrowser via the DocumentManager
	internal class DocumentDataProcessor : Common.Interfaces.Documents.IDocumentDataProcessor
	{
		#region members
		HierarchicalContentBrowserMediator mMediator;	// the mediator implements COM callbacks into the .NET
		ITakeoffCore mTakeoffCore = null;
		IDocumentManager mDocumentManager = null;
		#endregion

		#region constructor/destructor
		// Our document data processor requires a model to manipulate data in, a way to gain access to the
		// unmanaged/interop version of the root node of the model.
		// The interop versions of the model are not comfortable to manipulate directly for invocation
		// of our document API, so we prefer types that are exposed on IDocumentManager instead
		// of working directly with either the Windows Forms UI nor the interop model
		public DocumentDataProcessor(ITakeoffCore takeoffCore, IDocumentManager documentManager, HierarchicalContentBrowserMediator mediator)
		{
			mTakeoffCore = takeoffCore;
			mDocumentManager = documentManager;
			mMediator = mediator;
		}
		#endregion

		#region properties
		/// <summary>
		/// This is null when the manager is not a DocumentManager. Every FindNode call goes through
		/// this property.
		/// </summary>
		SectionBuilder Builder
		{
			get
			{
				DocumentManager dManager = mDocumentManager as DocumentManager;
				if (dManager != null)
				{
					return dManager.Builder;
				}
				return null;
			}
		}

		public int Precision
		{
			get
			{
				return  Root.Precision;
			}
			set
			{
				int precision = this.Precision;
				// -1 is treated as precision not yet set, so the value is always written in that
				// case.
				if (precision == -1 || precision != value)
				{
					Root.Precision = value;
				}
			}
		}

		HierarchicalContentBrowserRoot Root
		{
			get
			{
				return mMediator.Root;
			}
		}
		#endregion

		#region methods
		// Reorder the list of nodes
		// reorderNodes	to be reordered
		// dropTargetNode	the position that the first nodes will be placed after or before
		// addStyle	whether the nodes will be placed after the dropNode (add) or before (insert)
		public bool Reorder(IEnumerable<IDocumentElement> reorderNodes, IDocumentElement dropTargetNode, PasteStyle addStyle)
		{
			// Every document operation follows the same pattern: resolve each IDocumentElement to
			// its interop node through Builder.FindNode, then ask the mediator's Root to do the
			// work. Elements that cannot be resolved are dropped silently by the helpers below.
			if (reorderNodes == null)
			{
				return false;
			}
			// A null dropTargetNode is allowed and passes a null target to Root. If a target was
			// given but cannot be resolved, the reorder fails instead of dropping the nodes
			// somewhere else.
			HierarchicalContentBrowserNode targetNode = Builder.FindNode( dropTargetNode ) ;

			if ( dropTargetNode != null && targetNode == null )
			{
				return false ;
			}
			IEnumerable<HierarchicalContentBrowserNode> movingNodes = GetMutexInteropNodes(reorderNodes, dropTargetNode);

			// Only PasteStyle.AsBrother places the nodes before the target. Every other style adds
			// them after the target or into it.
			bool addToFolder = true;
			if (addStyle == PasteStyle.AsBrother)
			{
				addToFolder = false;
			}

			bool success = Root.Reorder(movingNodes, targetNode, addToFolder);

			return success;
		}
		
		// Delete the provided node and all children recursively
		// deleteNodes	the list of nodes to delete
		public bool Delete(IEnumerable<IDocumentElement> deleteNodes)
		{
			if (deleteNodes == null)
			{
				return false ;
			}
			IEnumerable<HierarchicalContentBrowserNode> nodesToDelete = GetInteropNodes(deleteNodes);

			// Root deletes whatever is currently selected, so the selection is cleared first.
			// Otherwise nodes that were already selected would be deleted along with the requested
			// ones.
			Root.ClearSelection();
			foreach (HierarchicalContentBrowserNode node in nodesToDelete)
			{
				Root.AddToSelection(node);
			}

			(Root as ATreeNode).Delete();
			return true;
		}

		// Create a virtual folder and ask its parent folder to add it as a child.
		//targetNode		the folder it's going to be created in
		//newFolderName	the name of the folder going to be created
		public bool CreateNewFolder(IDocumentElement targetNode, string newFolderName )
		{
			if ( targetNode != null && targetNode.SectionType != SectionType.Folder )
			{
				IDocumentElement actualFolderNode = targetNode.Parent;
				targetNode = actualFolderNode;
			}

			HierarchicalContentBrowserNode renameNode = Builder.FindNode( targetNode );

			bool returnStatus = Root.NewFolder(renameNode, newFolderName);

			return returnStatus ;
		}

		public bool DeselectNodes()
		{
			Root.ClearSelection();
			return true ;
		}

		/// <summary>
		/// This adds to the existing selection without clearing it. It returns false when the
		/// element is null or has no interop node.
		/// </summary>
		public bool SelectNode(IDocumentElement targetNode)
		{
			if ( targetNode != null )
			{
				HierarchicalContentBrowserNode interopNode = Builder.FindNode( targetNode );
				if ( interopNode != null )
				{
					Root.AddToSelection( interopNode );
					return true ;
				}
			}
			return false ;
		}

		public bool Activate(IDocumentElement activateNode)
		{
			HierarchicalContentBrowserNode interopNode = Builder.FindNode(activateNode);
			if ( interopNode != null )
			{
				// The selection is cleared first so that only the activated node is selected when
				// Root activates it.
				if (!DeselectNodes())
				{
					return false;
				}

				if (!SelectNode(activateNode))
				{
					return false ;
				}

				Root.Activate( interopNode );
				return true ;
			}
			return false ;
		}

		// The file list represents a list of filenames which the model converts to URL's and sends
		// to the mediator. 
		public bool ImportFiles(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle)
		{
			if ( fileList == null )
			{
				return false ;
			}
			HierarchicalContentBrowserNode target = Builder.FindNode(targetNode);
			bool addToFolder = true;
			if (addStyle == PasteStyle.AsBrother)
			{
				addToFolder = false;
			}

			// Imports go ahead only while the viewer control is a CompositeViewer. With any other
			// viewer, nothing is dropped and false is returned.
			CompositeViewer viewer = mTakeoffCore.ViewerControl as CompositeViewer;
			if (viewer == null)
			{
				return false;
			}

			bool success = Root.DropFile(fileList, target, addToFolder);
			return success;
		}

		// The file list represents a list of filenames which the model converts to URL's and sends
		// to the mediator. 
		public bool ImportFilesWithPassword(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle, IEnumerable<TakeoffFileInfo> passwordList)
		{
			// Both lists are required here. A null password list fails the import rather than
			// falling back to a plain import.
			if ( fileList == null || passwordList == null)
			{
				return false ;
			}
			HierarchicalContentBrowserNode target = Builder.FindNode(targetNode);
            bool addToFolder = true;
            if (addStyle == PasteStyle.AsBrother)
            {
                addToFolder = false;
            }

			CompositeViewer viewer = mTakeoffCore.ViewerControl as CompositeViewer;
			if (viewer == null)
			{
				return false;
			}

			bool success = Root.DropFile(fileList, target, addToFolder, passwordList);
			return success;
		}

        // The file list represents a list of filenames which the model converts to URL's and sends
        // to the mediator. 
        public bool AddFilesWithoutFolder(IEnumerable<string> fileList, IDocumentElement targetNode, PasteStyle addStyle)
        {
            if (fileList == null)
            {
                return false;
            }
            HierarchicalContentBrowserNode target = Builder.FindNode(targetNode);
            bool addToFolder = true;
            if (addStyle == PasteStyle.AsBrother)
            {
                addToFolder = false;
            }

			CompositeViewer viewer = mTakeoffCore.ViewerControl as CompositeViewer;
			if (viewer == null)
			{
				return false;
			}

            bool success = Root.DropFileWithoutFolder(fileList, target, addToFolder);
            return success;
        }

		// The desired Title represents the title to validate within the node backing structure
		public bool ValidateTitle(IDocumentElement targetNode, string desiredTitle)
		{
			HierarchicalContentBrowserNode target = Builder.FindNode( targetNode ) ;

			bool success = Root.CheckTitleValidate(target, desiredTitle);
			return success;
		}

		// CutEntities gives the interop a list of nodes to store off in its clipboard,
		// and then deletes recursively
		public bool CutNodes(IEnumerable<IDocumentElement> cutNodes, string fileName)
		{
			if (cutNodes == null)
			{
				return false ;
			}
			// GetInteropNodes yields lazily, so nodesToCut is walked once by
			// InternalRemoveEntities and again by Root.CutNodes, and FindNode runs on each walk.
			// Turn it into a list first if a later step changes what FindNode can find.
			IEnumerable<HierarchicalContentBrowserNode> nodesToCut = GetInteropNodes(cutNodes);
			InternalRemoveEntities(nodesToCut);

			return Root.CutNodes(nodesToCut, fileName);
		}

		// CopyEntities gives the interop a list of nodes to store off in its clipboard
		public bool CopyNodes(IEnumerable<IDocumentElement> copyNodes, string fileName)
		{
			if (copyNodes == null)
			{
				return false ;
			}
			IEnumerable<HierarchicalContentBrowserNode> nodesToCopy = GetInteropNodes(copyNodes);

			return Root.CopyNodes(nodesToCopy, fileName);
		}

		// PasteEntities tells the interop the current node to paste to, and what to do with
		// the currently stored entities in its buffer
		public bool PasteNodesTo(IDocumentElement targetNode, PasteStyle addStyle, string fileName)
		{
			HierarchicalContentBrowserNode target = Builder.FindNode( targetNode ) ;

			bool addToFolder = true;
			if (addStyle == PasteStyle.AsBrother)
			{
				addToFolder = false;
			}

			bool success = Root.PasteNodes(target, addToFolder, fileName);

			return success;
		}

		public bool IsReport ( IDocumentElement targetNode)
		{
			HierarchicalContentBrowserNode target = Builder.FindNode( targetNode ) ;

			return Root.IsReport(target);
		}

		public bool IsRaster ( IDocumentElement targetNode)
		{
			HierarchicalContentBrowserNode target = Builder.FindNode( targetNode ) ;

			return Root.IsRaster(target);
		}

		public object GetNodeValue(IDocumentElement getNode, TakeoffDocumentProperties propertyType)
		{
			// A null element, or a property that has no case below, gives null.
			if ( getNode == null )
			{
				return null ;
			}
			HierarchicalContentBrowserNode target = Builder.FindNode( getNode ) ;
			if ( target == null )
			{
				return null ;
			}
			object result = null;
			if (Root != null)
			{
				switch (propertyType)
				{
					case TakeoffDocumentProperties.Thumbnail:
						result = target.Thumbnail;
						break;
					case TakeoffDocumentProperties.DateCreated:
						result = target.DateCreated;
						break;
					case TakeoffDocumentProperties.DisplayUnits:
						result = Root.GetDimUnits(target);
						break;
					case TakeoffDocumentProperties.DrawingUnits:
						result = Root.GetUnits(target);
						break;
					case TakeoffDocumentProperties.DateModified:
						result = target.DateModified;
						break;
					case TakeoffDocumentProperties.Size:
						result = target.Size;
						break;
					case TakeoffDocumentProperties.Title:
						result = (target as ATreeNode).Title;
						break;
					case TakeoffDocumentProperties.Scale:
						result = Root.GetScale(target);
						break;
					case TakeoffDocumentProperties.Author:
						result = target.Author;
						break;
					case TakeoffDocumentProperties.Description:
						result = target.Description;
						break;
					case TakeoffDocumentProperties.IsPublishScale:
						result = Root.IsPublishScale(target);
						break;
				}
			}
			return result;
		}

		public bool SetNodeValue(IDocumentElement setNode, TakeoffDocumentProperties propertyType, object setValue)
		{
			if ( setNode == null )
			{
				return false ;
			}
			HierarchicalContentBrowserNode target = Builder.FindNode( setNode );
			string myValue = setValue as string;
			// Read-only properties (thumbnail, dates, size, author) and values of the wrong type
			// leave the node unchanged and still report true.
			bool result = true;
			if (Root != null)
			{
				switch (propertyType)
				{
					case TakeoffDocumentProperties.Thumbnail:
						break;
					case TakeoffDocumentProperties.DateCreated:
						break;
					case TakeoffDocumentProperties.DisplayUnits:
						// Only values that are defined members of UnitOfMeasurement are applied.
						// Other values are ignored.
						if (Enum.IsDefined(typeof(UnitOfMeasurement), setValue))
						{
							result = Root.SetDimUnits(target, (UnitOfMeasurement)setValue, false);
						}
						break;
					case TakeoffDocumentProperties.DrawingUnits:
						if (Enum.IsDefined(typeof(UnitOfMeasurement), setValue))
						{
							result = Root.SetUnits(target, (UnitOfMeasurement)setValue, false);
						}
						break;
					case TakeoffDocumentProperties.DateModified:
						break;
					case TakeoffDocumentProperties.Size:
						break;
					case TakeoffDocumentProperties.Title:
						if (myValue != null)
						{
							result = Root.ChangeTitle(target, myValue);
						}
						break;
					case TakeoffDocumentProperties.Scale:
						if (setValue is double)
						{
							result = Root.SetScale(target, (double)setValue);
						}
						break;
					case TakeoffDocumentProperties.IsPublishScale:
						if (setValue is bool)
						{
							// The result of SetPublishScale is not kept, so this case always
							// reports true.
							Root.SetPublishScale(target, (Boolean)setValue);
						}
						break;
					case TakeoffDocumentProperties.Author:
						break;
					case TakeoffDocumentProperties.Description:
						if (myValue != null)
						{
							result = Root.ChangeDescription(target, myValue);
							// Listeners are told about the new description only after Root has
							// accepted it.
							if (result)
							{
								target.DescriptionChanged();
							}
						}
						break;
				}
			}
			return result;
		}

		public void UpdateModifiedDate(IDocumentElement updateNode)
		{
			HierarchicalContentBrowserNode target = Builder.FindNode(updateNode);
			if (Root != null)
			{
				Root.UpdateModifiedDate(target);
			}
		}

		public bool SetDimUnitsProperty(IDocumentElement pNode, UnitOfMeasurement dimUnits)
		{
			HierarchicalContentBrowserNode node = Builder.FindNode( pNode ) ;
			return Root.SetDimUnitsProperty(node, dimUnits);
		}

		public UnitOfMeasurement GetDimUnitsProperty(IDocumentElement pNode)
		{
			HierarchicalContentBrowserNode node = Builder.FindNode( pNode ) ;
			return Root.GetDimUnitsProperty(node);
		}

		public bool SetUnitsProperty(IDocumentElement pNode, UnitOfMeasurement units)
		{
			HierarchicalContentBrowserNode node = Builder.FindNode( pNode ) ;
			return Root.SetUnitsProperty(node, units);
		}

		public UnitOfMeasurement GetUnitsProperty(IDocumentElement pNode)
		{
			HierarchicalContentBrowserNode node = Builder.FindNode( pNode ) ;
			return Root.GetUnitsProperty(node);
		}

		#region private
		/// <summary>
		/// This walks every node to be removed and gathers the hrefs of the documents beneath it,
		/// including documents nested in folders and sections. Null hrefs are skipped. It always
		/// returns true.
		/// </summary>
		private bool InternalRemoveEntities(IEnumerable<HierarchicalContentBrowserNode> deleteNodes)
		{
			Collection<string> fixedUpNames = new Collection<string>();

			// collect the hrefs of all nodes into one collection
			foreach (HierarchicalContentBrowserNode node in deleteNodes)
			{
				IEnumerable<string> itemsToDelete = GenerateHrefFromNodes(node);
				if (itemsToDelete != null)
				{
					foreach (string itemToDelete in itemsToDelete)
					{
						if (itemToDelete != null)
						{
							fixedUpNames.Add(itemToDelete);
						}
					}
				}
			}
			// now fixedUpNames contains each href of interest

			return true;
		}

		// This converts a list of UI nodes into interop nodes and checks for nulls
		private IEnumerable<HierarchicalContentBrowserNode> GetInteropNodes(IEnumerable<IDocumentElement> UINodes)
		{
			if (UINodes != null)
			{
				foreach (IDocumentElement UINode in UINodes)
				{
					HierarchicalContentBrowserNode interopNode = Builder.FindNode(UINode);
					if (interopNode != null)
					{
						yield return interopNode;
					}
				}
			}
		}

		// This converts a list of UI nodes into interop nodes and checks for nulls. It also eliminates the mutex node 
		private IEnumerable<HierarchicalContentBrowserNode> GetMutexInteropNodes(IEnumerable<IDocumentElement> UINodes, IDocumentElement mutexNode)
		{
			if (UINodes != null)
			{
				foreach (IDocumentElement UINode in UINodes)
				{
					if (UINode != mutexNode)
					{
						HierarchicalContentBrowserNode interopNode = Builder.FindNode(UINode);
						if (interopNode != null)
						{
							yield return interopNode;
						}
					}
				}
			}
		}

		/// <summary>
		/// A document node with a non-empty href gives one href. A section, a folder, or a node
		/// with no href gives the hrefs of all its children, found by recursion. If such a node has
		/// no children, the result is null, so every caller has to check for null.
		/// </summary>
		private IEnumerable<string> GenerateHrefFromNodes(HierarchicalContentBrowserNode node)
		{
			if (!node.NodeSectionType.Equals(eNodeSectionType.eSection) &&
				!node.NodeSectionType.Equals(eNodeSectionType.eNodeSectionType_Folder) &&
				node.Href != null && node.Href.Length > 0)
			{
				return TranslateString(node.Href);
			}

			// collect the hrefs of all children within folders
			var children = (node as ATreeNode).Children;
			if (children.Count > 0)
			{
				Collection<string> fixedUpChildNames = new Collection<string>();
				foreach (HierarchicalContentBrowserNode child in children)
				{
					IEnumerable<string> childNames = GenerateHrefFromNodes(child);

					// merge all strings of child to current array
					if (childNames != null)
					{
						foreach (string childName in childNames)
						{
							fixedUpChildNames.Add(childName);
						}
					}
				}
				return fixedUpChildNames;
			}
			return null;
		}

		private IEnumerable<HierarchicalContentBrowserNode> TranslateATreeNode(IEnumerable<ATreeNode> nodes)
		{
			foreach (HierarchicalContentBrowserNode node in nodes)
			{
				yield return node;
			}
		}

		private IEnumerable<string> TranslateString(string str)
		{
			yield return str ;		// return as new array
		}
		#endregion
		#endregion

	}
	#endregion
}
