using System.Windows.Forms;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// Wraps a tree node with the image indices it had when selected, so selection can swap its
	/// image and later restore it.
	/// </summary>
	public class TreeNodeW
	{
		private TreeNode node;
		private int imageIndex;
		private int selectedImageIndex;

		//*********************************************************************
		#region Getters and Setters

		/// <summary>
		/// Tree node
		/// </summary>
		public TreeNode Node
		{
			get
			{
				return node;
			}


			set
			{
				node = value;
			}
		}

		/// <summary>
		/// Image Index
		/// </summary>
		public int ImageIndex
		{
			get
			{
				return imageIndex;
			}


			set
			{
				imageIndex = value;
			}
		}

		/// <summary>
		/// Selected image index
		/// </summary>
		public int SelectedImageIndex
		{
			get
			{
				return selectedImageIndex;
			}


			set
			{
				selectedImageIndex = value;
			}
		}
		#endregion

		/// <summary>
		/// TreeNodeW constructor
		/// </summary>
		/// <param name="newnode">The tree node to wrap</param>
		//****************************************************************************
		public TreeNodeW( TreeNode newnode )
		//****************************************************************************
		{
			node = newnode;
			selectedImageIndex = newnode.SelectedImageIndex;
			imageIndex = newnode.ImageIndex;

			// -1 means the node uses the tree's default, so the tree's index is copied; the node
			// must already belong to a TreeView.
			if( selectedImageIndex == -1 )
			{
				selectedImageIndex = newnode.TreeView.SelectedImageIndex;
			}

			if( imageIndex == -1 )
			{
				imageIndex = newnode.TreeView.ImageIndex;
			}
		}

		/// <summary>
		/// Performs tree node select
		/// </summary>
		/// <param name="nodeW">The tree node being selected</param>
		/// <param name="toSelect">Determines whether or not to select</param>
		//****************************************************************************
		public static void DoSelect( TreeNodeW nodeW, bool toSelect )
		//****************************************************************************
		{
			// Only ImageIndex changes: selecting shows the stored selected image, deselecting
			// restores the normal one.
			nodeW.node.ImageIndex = toSelect ? nodeW.selectedImageIndex : nodeW.imageIndex;
		}

		/// <summary>
		/// Performs a reset of the node's selection
		/// </summary>
		//****************************************************************************
		public void Reset()
		//****************************************************************************
		{
			node.ImageIndex = imageIndex;
			node.SelectedImageIndex = selectedImageIndex;
		}
	}
}
