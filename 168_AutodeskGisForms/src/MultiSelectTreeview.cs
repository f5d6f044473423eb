/*
 * A TreeView that keeps its own multiple selection in place of the native single selection, and
 * limits that selection to nodes sharing one parent. selNodes maps each selected node's hash code
 * to a TreeNodeW that remembers its image indices. selNode is the focus node behind keyboard moves
 * and Shift ranges. OnBeforeSelect cancels native selection while MultiSelect is on and sends
 * mouse picks to DoSelection, which applies a Ctrl toggle, a Shift range or a plain single
 * selection. ChangeSelectedNode then sets the native selection with doUnderlyingSelection raised,
 * so OnBeforeSelect lets that one change through.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// Summary description for MultiSelectTreeview.
	/// </summary>
	[System.ComponentModel.ToolboxItem( false )]
	public class MultiSelectTreeView : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Raised only inside ChangeSelectedNode, so OnBeforeSelect hands that one native selection
		/// change to the base class instead of cancelling it.
		/// </summary>
		private bool doUnderlyingSelection = false;

		/// <summary>
		/// Anchor of a Shift range; a plain click, or a Ctrl toggle that selects, sets it.
		/// </summary>
		private TreeNode selectStartNode = null;
		/// <summary>
		/// Node highlighted while a drag passes over it; it is unhighlighted afterwards unless it
		/// belongs to the selection.
		/// </summary>
		private TreeNode hoverNode = null;
		/// <summary>
		/// Keys are TreeNode.GetHashCode() values and values are TreeNodeW wrappers; every insert,
		/// lookup and removal uses that same key.
		/// </summary>
		private Hashtable selNodes;
		/// <summary>
		/// Focus node for arrows, Shift ranges and the native SelectedNode; DoSelection can set it
		/// before it is in selNodes.
		/// </summary>
		private TreeNode selNode;

		/// <summary>
		/// When false, selection falls back to the native single selection and most overrides pass
		/// events straight to the base class.
		/// </summary>
		public bool MultiSelect = true;
		/// <summary>
		/// Lets a right click on an unselected node select it.
		/// </summary>
		public bool RightSelect;
		private const int WM_KEYDOWN = 0x100;
		private const int VK_LEFT = 0x25;
		private const int VK_RIGHT = 0x27;

		[System.ComponentModel.Browsable( false )]
		public TreeNode SelectedNode
		{
			set
			{
				// Hides the base property; a non-null node replaces the whole selection through
				// SelNode.
				SelNode = value;
			}


			get
			{
				return SelNode;
			}
		}

		public ArrayList GetSelectedNodes()
		{
			// Order follows Hashtable enumeration, not tree order.
			ArrayList returnValue = new ArrayList();

			foreach( TreeNodeW treeNode in selNodes.Values )
			{
				returnValue.Add( treeNode.Node );
			}

			return returnValue;
		}

		public void SetSelectedNodes( ArrayList value )
		{
			if( value == null )
			{
				return; // nothing to do
			}

			// All but the last node are added without moving focus, and the last becomes selNode.
			// The existing selection is kept, but any node whose parent differs from the current
			// selection clears what came before it.
			for( int i = 0 ; i < value.Count - 1 ; i++ )
			{
				SelectNode( value[i] as TreeNode, false );
			}

			if( value.Count > 0 )
			{
				SelectNode( value[value.Count - 1] as TreeNode, true );
			}
		}

		[System.ComponentModel.Browsable( false )]
		private TreeNode SelNode
		{
			get
			{
				return selNode;
			}

			set
			{
				// Assigning the current focus node again does nothing; null deselects that node
				// but leaves selNode pointing at it.
				if( value != selNode )
				{
					if( value != null )
					{
						SelectNode( value );
					}

					else
					{
						DeselectNode( selNode, true );
					}
				}
			}
		}

		//*********************************************************************
		[System.ComponentModel.Browsable( false )]
		public int SelectedNodeCount
		//*********************************************************************
		{
			get
			{
				int returnValue;

				// With MultiSelect off, counts the native selection instead of selNodes.
				if( MultiSelect )
				{
					returnValue = selNodes.Count;
				}

				else
				{
					returnValue = base.SelectedNode != null ? 1 : 0;
				}

				return returnValue;
			}
		}

		public MultiSelectTreeView()
		{
			// Double-buffered painting keeps the frequent node recoloring from flickering.
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.DoubleBuffer, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
			SetStyle( ControlStyles.Selectable, true );
			SetStyle( ControlStyles.SupportsTransparentBackColor, true );


			selNodes = new Hashtable();
			selNode = null;
			this.selectStartNode = null;
		}









		//*********************************************************************
		//Private Instance Methods
		//*********************************************************************
		#region Private Instance Methods

		private void SelectNode( TreeNode n )
		{
			if( n != null )
			{
				// Plain selection: clears everything, adds the node and makes it both focus and
				// native selection.
				DeselectAllNodes();
				// Add throws on an existing key, but the clear above leaves the table empty.
				selNodes.Add( n.GetHashCode(), new TreeNodeW( n ) );
				ChangeSelectedNode( n );
			}
		}

		//*********************************************************************
		private void SelectNode( TreeNode n, bool changeSelNode )
		//*********************************************************************
		{
			if( n != null )
			{
				if( MultiSelect )
				{
					// Clear the selection if the new node does not share the parent of the
					// nodes already selected.
					if( selNodes.Count > 0 )
					{
						bool sharedParent = false;

						// Only the first enumerated entry is compared, since every selected node
						// already shares one parent.
						foreach( TreeNodeW treeNode in selNodes.Values )
						{
							sharedParent = SharedParent( n, treeNode.Node );
							break; // just examine the first selected node
						}

						if( !sharedParent )
						{
							DeselectAllNodes();
						}
					}

					// Skipping a node that is already present avoids a duplicate-key exception.
					if( !selNodes.ContainsKey( n.GetHashCode() ) )
					{
						selNodes.Add( n.GetHashCode(), new TreeNodeW( n ) );
					}

					HighlightNode( n );

					if( changeSelNode )
					{
						ChangeSelectedNode( n );
					}
				}

				else
				{
					// Single-select mode: the native selection is set first, then the hidden
					// SelectedNode records the node through SelectNode(n), which also replaces the
					// contents of selNodes.
					SelectedNode = base.SelectedNode = n;
				}
			}
		}

		//*********************************************************************
		private void DeselectNode( TreeNode n, bool changeSelNode )
		//*********************************************************************
		{
			bool deselect = false;

			// Returns early on null, an empty selection or a node that is not selected.
			if( n != null && SelectedNodeCount > 0 && IsNodeSelected( n ) )
			{
				deselect = true;
			}

			else
			{
				return;
			}

			if( deselect && selNodes.ContainsKey( n.GetHashCode() ) )
			{
				// Restores the unselected image before the wrapper is dropped.
				TreeNodeW.DoSelect( selNodes[n.GetHashCode()] as TreeNodeW, false );
				selNodes.Remove( n.GetHashCode() );
				UnhighlightNode( n );
			}
		}

		//*********************************************************************
		private void ToggleSelection( TreeNode node, bool changeSelNode )
		//*********************************************************************
		{
			if( IsNodeSelected( node ) )
			{
				DeselectNode( node, changeSelNode );
			}

			else
			{
				SelectNode( node, changeSelNode );
				// A Ctrl-selected node becomes the anchor for the next Shift range.
				selectStartNode = this.selNode;
			}
		}

		//*********************************************************************
		public void DeselectAllNodes()
		//*********************************************************************
		{
			// Restores the image and colors of every entry before the table is emptied.
			foreach( TreeNodeW treeNode in selNodes.Values )
			{
				TreeNodeW.DoSelect( treeNode, false );
				UnhighlightNode( treeNode.Node );
			}

			selNodes.Clear();
		}

		//*********************************************************************
		public bool RemoveNode( TreeNode node )
		//*********************************************************************
		{
			// True if the node itself or any descendant was selected; e.g. removing a parent with
			// one selected child returns true.
			bool wasSelected = SeekAndClearSelection( node );

			if( wasSelected )
			{
				// The selection moves to the previous visible node, or to the next one when there
				// is none, before removal; with neither, SelectNode ignores the null.
				TreeNode p = node.PrevVisibleNode;

				if( p == null )
				{
					p = node.NextVisibleNode;
				}

				SelectNode( p, true );
			}

			node.Remove();

			return wasSelected;
		}

		//*********************************************************************
		public bool RemoveNodes( ArrayList nodes )
		//*********************************************************************
		{
			bool needToSelectNewNode = false;

			foreach( TreeNode node in nodes )
			{
				// Once any removed node held part of the selection, the result stays true.
				needToSelectNewNode |= RemoveNode( node );
			}

			return needToSelectNewNode;
		}

		//*********************************************************************
		private bool RemoveNodes( TreeNodeCollection toClear )
		//*********************************************************************
		{
			if( toClear == null )
			{
				return false;
			}

			bool needToSelectNewNode = false;

			foreach( TreeNode t in toClear )
			{
				needToSelectNewNode |= RemoveNode( t );
			}

			return needToSelectNewNode;
		}

		// This method removes the node from the selection if it is selected; otherwise
		// it removes any of the node's selected descendants from the selection.
		//*********************************************************************
		private bool SeekAndClearSelection( TreeNode node )
		//*********************************************************************
		{
			if( IsNodeSelected( node ) )
			{
				TreeNodeW.DoSelect( selNodes[node.GetHashCode()] as TreeNodeW, false );
				selNodes.Remove( node.GetHashCode() );
				UnhighlightNode( node );

				return true;
			}

			// Descendants are searched only when the node itself was not selected.
			bool rtn = false;

			foreach( TreeNode t in node.Nodes )
			{
				rtn = rtn | SeekAndClearSelection( t );
			}

			return rtn;
		}

		//*********************************************************************
		// Overridden Methods
		//*********************************************************************
		#region Overriden Methods
		// This method handles what happens when the treeview receives focus.
		protected override void OnGotFocus( System.EventArgs e )
		{
			if( MultiSelect )
			{
				// Reapplies colors to selected nodes; HighlightNode reads Focused to choose them,
				// and images are left alone.
				HighlightSelection( true, false );
			}

			base.OnGotFocus( e );
		}

		// This method handles what happens when the treeview loses focus.
		protected override void OnLostFocus( System.EventArgs e )
		{
			if( MultiSelect )
			{
				// Clears the colors of selected nodes while the control is unfocused; selNodes is
				// unchanged.
				HighlightSelection( false, false );
			}

			base.OnLostFocus( e );
		}

		protected override void OnEnter( System.EventArgs e )
		{
			if( MultiSelect )
			{
				HighlightSelection( true, false );
			}

			base.OnEnter( e );
		}

		protected override void OnLeave( System.EventArgs e )
		{
			if( MultiSelect )
			{
				HighlightSelection( false, false );
			}

			base.OnLeave( e );
		}

		// This method replaces the underlying selection with the multiple selection.
		//*********************************************************************
		protected override void OnBeforeSelect( TreeViewCancelEventArgs e )
		//*********************************************************************
		{
			if( MultiSelect && !doUnderlyingSelection )
			{
				// Keyboard-driven selections are cancelled without selecting, because OnKeyDown
				// and WndProc move the selection themselves.
				if( e.Action != TreeViewAction.ByKeyboard )
				{
					DoSelection( e.Node );
				}

				// In multi-select mode native selection is cancelled unless ChangeSelectedNode is
				// running.
				e.Cancel = true;
			}

			if( doUnderlyingSelection || !MultiSelect )
			{
				base.OnBeforeSelect( e );
			}
		}


		// The DoSelection method applies the selection rules to a node that is
		// chosen with the mouse or the keyboard.
		//*********************************************************************
		private void DoSelection( TreeNode node )
		//*********************************************************************
		{
			base.SelectedNode = null;

			// Modifier state is read when the call is made, so calls from OnKeyDown with Shift
			// held extend a range.
			bool ctrlState = ( Control.ModifierKeys & Keys.Control ) == Keys.Control;
			bool shiftState = ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift;

			// With no focus node yet, the clicked node serves as its own reference.
			if( selNode == null )
			{
				selNode = node;
			}

			bool sharedParent = SharedParent( node, selNode );

			if( ( ctrlState == true ) && ( shiftState == false ) )
			{
				// A Ctrl toggle is refused for a node whose parent differs from the current
				// selection's.
				if( TogglePermitted( node ) )
				{
					ToggleSelection( node, true );
				}
			}

			else if( shiftState == true )
			{
				// The range end is the clicked node when it shares the focus node's parent,
				// otherwise a boundary sibling chosen by GetClosestNode.
				TreeNode closest = GetClosestNode( node );

				if( closest != null )
				{
					// Ctrl+Shift adds the range to the existing selection instead of replacing it.
					if( !ctrlState )
					{
						DeselectAllNodes();
					}

					if( selectStartNode == null )
					{
						selectStartNode = selNode;
					}

					// The range covers the anchor's sibling collection between the two indices;
					// e.g. anchor index 5 and end index 2 select indices 2 through 5.
					TreeNode start = selectStartNode;
					TreeNodeCollection siblings = GetSiblingNodes( start );
					int min = start.Index;
					int max = closest.Index;

					if( max < min ) // make sure the indices are in order
					{
						int ttemp = min;
						min = max;
						max = ttemp;
					}

					for( int i = min ; i <= max ; i++ )
					{
						SelectNode( siblings[i], false );
					}

					// The range end becomes the focus node, so the next Shift step continues from
					// it.
					ChangeSelectedNode( closest );
				}
			}

			else
			{
				// Plain click: single selection and a new anchor.
				DeselectAllNodes();
				SelectNode( node, true );
				selectStartNode = selNode;
			}

			// Applies highlight colors and selected images to the whole selection.
			HighlightSelection( true, true );
		}

		//*********************************************************************
		protected override void OnKeyDown( KeyEventArgs e )
		//*********************************************************************
		{
			if( ( selNode != null ) && MultiSelect )
			{
				switch( e.KeyCode )
				{
				case Keys.Down:
				{
					TreeNode nextNode = selNode.NextVisibleNode;

					// Ctrl with an arrow is left to the base class.
					if( nextNode != null && !e.Control )
					{
						TreeNode tNode = null;

						// Shift+Down moves only to the next sibling, keeping the range under one
						// parent; plain Down follows the next visible node into children or other
						// branches.
						if( e.Shift )
						{
							tNode = GetFollowingSiblingNode( selNode, true );
						}

						else
						{
							tNode = nextNode;
						}

						if( tNode != null )
						{
							DoSelection( tNode );
						}
					}
				}

				break;

				case Keys.Up:
				{
					TreeNode prevNode = selNode.PrevVisibleNode;

					if( prevNode != null && !e.Control )
					{
						TreeNode tNode = null;

						if( e.Shift )
						{
							// Shift+Up steps to the previous sibling only.
							tNode = GetFollowingSiblingNode( selNode, false );
						}

						else
						{
							tNode = prevNode;
						}

						if( tNode != null )
						{
							DoSelection( tNode );
						}
					}
				}

				break;

				// Selects every sibling of the focus node; this runs on the A key whatever
				// modifiers are held.
				case Keys.A:
				{
					TreeNodeCollection siblings = GetSiblingNodes( selNode );

					foreach( TreeNode n in siblings )
					{
						SelectNode( n, false );
					}

					ChangeSelectedNode( selNode );
				}

				break;
				}
			}

			// Base handling still runs after the custom moves.
			base.OnKeyDown( e );
		}

		//*********************************************************************
		protected override void WndProc( ref Message m )
		//*********************************************************************
		{
			// VK_LEFT = 0x25, VK_RIGHT = 0x27
			bool LeftHit = new IntPtr( VK_LEFT ) == m.WParam;
			bool RightHit = new IntPtr( VK_RIGHT ) == m.WParam;
			bool ctrlState = ( Control.ModifierKeys & Keys.Control ) == Keys.Control;

			// Only Left or Right key-downs without Ctrl, with a focus node and in multi-select
			// mode, are intercepted; everything else goes to the base.
			if( ( m.Msg != WM_KEYDOWN || !( LeftHit || RightHit ) ) || ctrlState || ( selNode == null ) || !MultiSelect )
			{
				base.WndProc( ref m );
				return;
			}

			bool shiftState = ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift;

			// With Shift held, the intercepted key is consumed and nothing happens.
			if( ( !ctrlState ) && ( !shiftState ) )
			{
				TreeNode selectedTn = selNode;
				int numChildren = selectedTn.Nodes.Count;

				// Left collapses an expanded node, otherwise moves to its parent; Right expands a
				// collapsed node, otherwise moves to its first child, which is the next visible
				// node.
				if( LeftHit )
				{
					if( selectedTn.IsExpanded )
					{
						selectedTn.Collapse();
					}

					else if( selectedTn.Parent != null )
					{
						// Through the hidden SelectedNode this replaces the selection with the
						// parent.
						SelectedNode = selectedTn.Parent;
					}
				}

				else if( RightHit )
				{
					if( !selectedTn.IsExpanded )
					{
						selectedTn.Expand();
					}

					else if( numChildren > 0 )
					{
						SelectedNode = selectedTn.NextVisibleNode;
					}
				}
			}

			// Returning without calling base.WndProc keeps the native control from also handling
			// the key.
			return;
		}

		//*********************************************************************
		protected override void OnMouseUp( MouseEventArgs e )
		//*********************************************************************
		{
			if( MultiSelect )
			{
				TreeNode node = this.GetNodeAt( e.X, e.Y );

				if( node != null )
				{
					if( e.Button == MouseButtons.Left )
					{
						// On a left release the native selection is cleared; the custom selection
						// was already applied in OnBeforeSelect.
						base.SelectedNode = null;
					}

					else if( RightSelect && e.Button == MouseButtons.Right )
					{
						// A right click on a selected node only moves focus; on an unselected node
						// it takes the same path as a left click, including the modifier keys.
						if( IsNodeSelected( node ) )
						{
							ChangeSelectedNode( node );
						}

						else
						{
							OnBeforeSelect( new TreeViewCancelEventArgs( node, false, TreeViewAction.ByMouse ) );
						}
					}
				}
			}

			base.OnMouseUp( e );
		}


		// Handle what happens when the the drag action.
		//*********************************************************************
		protected override void OnItemDrag( ItemDragEventArgs e )
		//*********************************************************************
		{
			TreeNode node = ( TreeNode )e.Item;

			// Dragging an unselected node first selects it as a click would, so the dragged node
			// is part of the selection.
			if( !IsNodeSelected( node ) )
			{
				OnBeforeSelect( new TreeViewCancelEventArgs( node, false, TreeViewAction.ByMouse ) );
			}

			base.OnItemDrag( e );
		}


		// Handle what happens when the item is in the drag over state.  In this case
		// the tree view will need to be scrolled up or down if the cursor is positioned
		// on top, or on the bottom, of the borders of the control.  In addition, the node
		// color will also need to be recolored to match the selection scheme of the control.
		//*********************************************************************
		protected override void OnDragOver( DragEventArgs drgevent )
		//*********************************************************************
		{
			Point pt = new Point( drgevent.X, drgevent.Y );
			// Drag coordinates arrive in screen space.
			pt = PointToClient( pt );

			TreeNode node = GetNodeAt( pt.X, pt.Y );
			// Taken before hoverNode changes, so a previously hovered node that is selected keeps
			// its colors.
			bool wasSelected = IsNodeSelected( hoverNode );

			if( node != null )
			{
				if( pt.X > this.ClientRectangle.Left && pt.X < this.ClientRectangle.Right )
				{
					// Scroll zones are half a row high at the top and bottom edges; e.g. with
					// 16-pixel rows, a cursor within 8 pixels of the top brings the previous node
					// into view.
					int halfRowHeight = node.Bounds.Height / 2;

					if( pt.Y > this.ClientRectangle.Top && pt.Y < this.ClientRectangle.Top + halfRowHeight && node.PrevVisibleNode != null )
					{
						node.PrevVisibleNode.EnsureVisible();
					}

					else if( pt.Y < this.ClientRectangle.Bottom && pt.Y > this.ClientRectangle.Bottom - halfRowHeight && node.NextVisibleNode != null )
					{
						node.NextVisibleNode.EnsureVisible();
					}
				}

				if( hoverNode != node )
				{
					if( hoverNode != null && !wasSelected )
					{
						UnhighlightNode( hoverNode );
					}

					HighlightNode( node );
					hoverNode = node;
				}
			}

			else
			{
				if( !wasSelected )
				{
					// UnhighlightNode ignores a null hoverNode.
					UnhighlightNode( hoverNode );
				}

				hoverNode = null;
			}

			base.OnDragOver( drgevent );
		}

		// Handle what happens when a drop on the target event occurs.
		//*********************************************************************
		protected override void OnDragDrop( DragEventArgs drgevent )
		//*********************************************************************
		{
			// A hovered node that is part of the selection keeps its highlight after the drop.
			if( hoverNode != null && !IsNodeSelected( hoverNode ) )
			{
				UnhighlightNode( hoverNode );
			}

			base.OnDragDrop( drgevent );
		}

		// Handle what happens when the drag operation enters the control.  In this
		// case related to the tree node colors.
		//*********************************************************************
		protected override void OnDragEnter( DragEventArgs drgevent )
		//*********************************************************************
		{
			Point pt = PointToClient( new Point( drgevent.X, drgevent.Y ) );
			TreeNode node = this.GetNodeAt( pt.X, pt.Y );

			if( node != null )
			{
				if( node != hoverNode && !IsNodeSelected( node ) )
				{
					UnhighlightNode( node );
				}

				HighlightNode( node );
				hoverNode = node;
			}

			base.OnDragEnter( drgevent );
		}

		// Handle what happens when the drag action leaves the tree view area and the
		// node color needs to be restored.
		//*********************************************************************
		protected override void OnDragLeave( System.EventArgs e )
		//*********************************************************************
		{
			if( hoverNode != null && !IsNodeSelected( hoverNode ) )
			{
				UnhighlightNode( hoverNode );
			}

			base.OnDragLeave( e );
		}
		#endregion

		//*********************************************************************
		public bool IsNodeSelected( TreeNode node )
		//*********************************************************************
		{
			bool returnValue = false;

			if( node != null )
			{
				if( MultiSelect )
				{
					// Looks up the same hash-code key used on insertion.
					returnValue = selNodes.ContainsKey( node.GetHashCode() );
				}

				else
				{
					// Single-select mode compares with the focus node only.
					returnValue = node == selNode;
				}
			}

			return returnValue;
		}

		private void ChangeSelectedNode( TreeNode toSelect )
		{
			selNode = toSelect;
			// The flag lets this one assignment reach the base class through OnBeforeSelect; it is
			// lowered right after, so later native selections are cancelled again.
			doUnderlyingSelection = true;
			base.SelectedNode = toSelect;
			doUnderlyingSelection = false;
		}

		//*********************************************************************
		private int GetNodeLevel( TreeNode node )
		//*********************************************************************
		{
			// Depth: -1 for null, 0 for a root node, e.g. 2 for a grandchild of a root.
			if( node == null )
			{
				return -1;
			}

			if( node.Parent == null )
			{
				return 0;
			}

			return 1 + GetNodeLevel( node.Parent );
		}

		/// Used in the DoSelection procedure, determines the node closest to the
		/// original selected node from the clicked node.
		//*********************************************************************
		private TreeNode GetClosestNode( TreeNode clicked )
		//*********************************************************************
		{
			if( clicked == null )
			{
				return null;
			}

			// Same parent as the focus node: the clicked node itself is the range end.
			if( clicked.Parent == SelectedNode.Parent )
			{
				return clicked;
			}

			int selNodeLvl = GetNodeLevel( SelectedNode );
			int cNodeLvl = GetNodeLevel( clicked );

			TreeNode c = clicked;
			TreeNode s = SelectedNode;

			TreeNodeCollection selSiblings = GetSiblingNodes( SelectedNode );

			// Lifts the clicked node to the focus node's depth.
			while( cNodeLvl > selNodeLvl )
			{
				c = c.Parent;
				cNodeLvl--;
			}


			// If that ancestor is a sibling of the focus node, an ancestor above the focus node
			// gives the sibling just after it, because the click lies inside the ancestor's
			// branch. An ancestor at or after the focus node is returned as is. E.g. focus at
			// index 4 and a click under sibling 1 give index 2.
			if( c.Parent == s.Parent )
			{
				if( c.Index < s.Index )
				{
					return GetSiblingNodes( c )[c.Index + 1];
				}

				else
				{
					return c;
				}
			}

			int s2NodeLvl = selNodeLvl;

			// Otherwise the focus side is lifted to the same depth, and both then climb together
			// until they share a parent.
			while( s2NodeLvl > cNodeLvl )
			{
				s = s.Parent;
				s2NodeLvl--;
			}


			while( s2NodeLvl >= 0 )
			{
				if( c.Parent == s.Parent )
				{
					break;
				}

				s2NodeLvl--;
				c = c.Parent;
				s = s.Parent;
			}

			// A clicked branch that comes first ends the range at the focus node's first sibling,
			// otherwise at its last.
			if( c.Index <= s.Index )
			{
				return selSiblings[0];
			}

			if( c.Index > s.Index )
			{
				return selSiblings[selSiblings.Count - 1];
			}

			return null;
		}

		//*********************************************************************
		private void HighlightSelection( bool doHighlight, bool alterImages )
		//*********************************************************************
		{
			if( selNodes.Count > 0 )
			{
				foreach( TreeNodeW t in selNodes.Values )
				{
					if( doHighlight )
					{
						HighlightNode( t.Node );
					}

					else
					{
						UnhighlightNode( t.Node );
					}

					if( alterImages )
					{
						TreeNodeW.DoSelect( t, doHighlight );
					}
				}
			}
		}

		//*********************************************************************
		private void HighlightNode( TreeNode node )
		//*********************************************************************
		{
			if( node != null )
			{
				if( this.Focused )
				{
					// Focused picks the active highlight colors; an unfocused tree gives selected
					// nodes the Control background.
					node.BackColor = SystemColors.Highlight;
					node.ForeColor = SystemColors.HighlightText;
				}

				else
				{
					node.BackColor = SystemColors.Control;
					node.ForeColor = this.ForeColor;
				}
			}
		}

		//*********************************************************************
		private void UnhighlightNode( TreeNode node )
		//*********************************************************************
		{
			if( node != null )
			{
				// Resets the node to the tree's own colors.
				node.BackColor = this.BackColor;
				node.ForeColor = this.ForeColor;
			}
		}

		//*********************************************************************
		private bool SharedParent( TreeNode n1, TreeNode n2 )
		//*********************************************************************
		{
			if( n1 == null || n2 == null )
			{
				return false;
			}

			if( n1 == n2 )
			{
				return true;    // never mind!
			}

			return n1.Parent == n2.Parent;
		}


		//*********************************************************************
		private bool TogglePermitted( TreeNode n )
		//*********************************************************************
		{
			if( selNodes.Count < 1 )
			{
				return true;    // no nodes have been selected, so you can't have violated a toggle rule!
			}

			// first retrieve a selected node
			TreeNode selectedNode = null;

			foreach( object selectedTreeNode in selNodes.Values )
			{
				selectedNode = ( ( TreeNodeW )selectedTreeNode ).Node; // the last one enumerated
			}

			// return true if the two nodes share the same parent
			return SharedParent( selectedNode, n );
		}


		// This function is used to step up or down to the next sibling node
		//*********************************************************************
		private TreeNode GetFollowingSiblingNode( TreeNode n, bool down )
		//*********************************************************************
		{
			if( n == null )
			{
				return null;
			}

			TreeNode rtn;
			int index = n.Index;
			TreeNodeCollection tNodes = GetSiblingNodes( n );

			if( down )
			{
				// Returns null past either end of the sibling list instead of wrapping.
				if( index + 1 >= tNodes.Count )
				{
					rtn = null;
				}

				else
				{
					rtn = tNodes[index + 1];
				}
			}

			else
			{
				if( ( index - 1 ) < 0 )
				{
					rtn = null;
				}

				else
				{
					rtn = tNodes[index - 1];
				}
			}

			return rtn;
		}

		// This function is used to retrieve the collection of nodes at the same level
		// within the tree
		//*********************************************************************
		private TreeNodeCollection GetSiblingNodes( TreeNode n )
		//*********************************************************************
		{
			if( n == null )
			{
				return null;
			}

			if( n.Parent == null )  //n is at the root, take the nodes from this tree
			{
				return this.Nodes;
			}

			else
			{
				return n.Parent.Nodes;
			}
		}
		#endregion
	}
}
