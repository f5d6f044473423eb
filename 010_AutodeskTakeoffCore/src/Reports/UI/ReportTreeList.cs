using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Core.Reports.UI
{
    /// <summary>
    /// This is the TreeList control that is used on the project explorer bar.
    /// </summary>
   internal class ReportTreeList : TreeList
   {
      private TreeListColumn mColumn;

      public ReportTreeList()
      {
         // Create the single, unnamed column.
         mColumn = Columns.Add();

         // Display it.
         mColumn.VisibleIndex = 1;
         // Set it as a sorted column.
         mColumn.SortOrder = SortOrder.Ascending;

         // Resize the column so you don't see the horizontal scroll.
         BestFitVisibleOnly = true;
         // Set additional appearance settings.
         OptionsBehavior.AllowExpandOnDblClick = false;
         OptionsBehavior.Editable = false;
         OptionsSelection.EnableAppearanceFocusedCell = false;
         OptionsSelection.MultiSelect = true;
         OptionsView.ShowColumns = false;
         OptionsView.ShowFocusedFrame = false;
         OptionsView.ShowHorzLines = false;
         OptionsView.ShowIndicator = false;
         OptionsView.ShowVertLines = false;
         OptionsView.AutoWidth = false;

         // Set the lines to make it just look like a tree.
         TreeLineStyle = LineStyle.Percent50;

         // An event handler that draws the node expand/collapse buttons.
         CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(ReportTreeList_CustomDrawNodeButton);
         NodeChanged += new NodeChangedEventHandler(ReportTreeList_NodeChanged);
         MouseClick += new MouseEventHandler(ReportTreeList_MouseClick);
         MouseUp += new MouseEventHandler(ReportTreeList_MouseUp);

         // An event handler that draws the node text.
         CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(ReportTreeList_CustomDrawNodeCell);
         CompareNodeValues += new CompareNodeValuesEventHandler(ReportTreeList_CompareNodeValues);
      }

      public SortOrder SortOrder
      {
         get
         {
            if (mColumn != null)
            {
               return mColumn.SortOrder;
            }
            return SortOrder.None;
         }
         set
         {
            if (mColumn != null)
            {
               mColumn.SortOrder = value;
            }
         }
      }
      
      public bool isConSelect
      {
         get
         {
            if (Selection.Count <= 1)
               return false;
            // The selection counts as contiguous only if every selected node has a selected
            // sibling directly before or after it; one isolated node makes it false, and fewer
            // than two selected nodes is never contiguous.
            foreach (TreeListNode node in Selection)
               if ((node.PrevNode == null || !node.PrevNode.Selected) && (node.NextNode == null || !node.NextNode.Selected))
                  return false;
            return true;
         }
      }

      /// <summary>
      /// Flat list of every node, each parent followed by its descendants, hidden nodes included.
      /// </summary>
      public System.Collections.ArrayList AllNodes
      {
         get
         {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            if (HasChildren)
            {
                foreach (TreeListNode node in Nodes)
                {
                    traverseNode(node, result);
                }
            }
            
            return result;
         }
      }

      /// <summary>
      /// A callback for TraverseTreeListNode.  Primarily used to do bulk operations on TreeList nodes.
      /// </summary>
      /// <param name="node">The TreeList node that is currently being visited.</param>
      public delegate void NodeCallback(TreeListNode node,object obj);
      /// <summary>
      /// Traverses the nodes going down to the child nodes
      /// Calls nop delegate for every node
      /// </summary>
      /// <param name="node">Iterate through the children of this node.</param>
      /// <param name="processChild">Iterate through the children of this node</param>
      public void TraverseTreeListNodeGoingDown(TreeListNode node, bool processChild,NodeCallback nop,object obj)
      {
          if (node == null)
              return;

          if (nop != null) //if there exists a delegate call it
              nop(node,obj);

          if (processChild)
              foreach (TreeListNode childNode in node.Nodes)
              {
                  TraverseTreeListNodeGoingDown(childNode, processChild, nop, obj);
              }
      }

      /// <summary>
      /// Traverses the nodes going up to the parent nodes
      /// Calls nop delegate for every node
      /// </summary>
      /// <param name="node">Start from this node.</param>
      /// <param name="processParent">Iterate through the parents of this node</param>
      public void TraverseTreeListNodeGoingUp(TreeListNode node, bool processParent, NodeCallback nop, object obj)
      {
          if (node == null)
              return;

          if (nop != null) //if there exists a delegate, call it
              nop(node, obj);

          if (processParent)
          {
              TreeListNode parentNode = node.ParentNode;

              TraverseTreeListNodeGoingUp(parentNode, processParent, nop, obj);
          }
      }
        
      public void DisplayNodes(List<int> nodeIDs, bool visible, bool hideEffectParent, NodeCallback nop, object obj, bool callbackOnEmptyParent, bool callbackOnAll)
      {
          if(nodeIDs == null)
              return;
          
          TreeListNode node = null;

          // IDs with no matching node are skipped silently.
          foreach (int id in nodeIDs)
          {
              node = this.FindNodeByID(id);                             
              if (node != null)
                  DisplayNode(node, visible, hideEffectParent, nop, obj, callbackOnEmptyParent, callbackOnAll);
          }
      }
      
      public void DisplayNode(TreeListNode node, bool visible,bool hideEffectParent, NodeCallback nop,object obj,bool callbackOnEmptyParent,bool callbackOnAll)
      {
          if (node == null)
              return;
          // The callback is run for every shown or hidden node only when callbackOnAll is set;
          // otherwise it can still run for parents hidden because they became empty.
          if (callbackOnAll)
          {
              DisplayNodeStatic(node, visible, true /*to all child nodes*/, nop, obj);
          }else
          {
              DisplayNodeStatic(node, visible, true /*to all child nodes*/, null, null);
          }
          if(!visible)
          {
              if (hideEffectParent)
              {
                  if (callbackOnEmptyParent)
                      HideEmptyParentStatic(node.ParentNode, nop, obj);
                  else
                      HideEmptyParentStatic(node.ParentNode, null, null);
              }
          }
      }

      public void AddNodes(TreeListMultiSelection selection)
      {
          if (selection == null)
              return;
              foreach (TreeListNode node in selection)
              {
                  AddNode(node);
              }
      }

      public void AddNode(TreeListNode node)
      {
          if (node == null)
              return;


          TreeListNode parentNode = null;
          TreeListNode clonedNode = null;
          ITakeoffEntity entity = node.Tag as ITakeoffEntity;
          // Assumes every incoming node's Tag is an ITakeoffEntity; a Tag of another type leaves
          // entity null and this line throws.
          ITakeoffEntity parent = entity.Parent;
          TreeListNode existingNode = GetNodeByEntity(entity);

          if (existingNode != null)
          {
              //principally it should not exist. will use this node
          }
          else
          {//node does not exist in treelist.
              // Walks up the entity's ancestors until one already has a node here; the copy goes
              // under the nearest ancestor that is shown, or at root level if none is.
              while (parent != null)
              {
                  parentNode = GetNodeByEntity(parent);
                  if (parentNode != null)
                  {
                      // Only the first column's value and the Tag are copied, so the new node
                      // shares the same entity object as the source node.
                      clonedNode = AppendNode(new object[] { node.GetValue(0)}, parentNode);
                      clonedNode.Tag = node.Tag;
                      break;
                  }
                  else
                      parent = parent.Parent;
              }
              if (parent == null)
              {
                  clonedNode = AppendNode(new object[] { node.GetValue(0)}, null);
                  clonedNode.Tag = node.Tag;
              }

              //if the parent is added after the child is added, move the child under the newly added parent node.  
              ArrayList childParentNodes = new ArrayList();
              ITakeoffEntity ent;
              // Nodes added earlier may be children of this entity that were placed at root level
              // or under a farther ancestor; they are gathered first and moved afterwards so the
              // node list is not changed while it is being enumerated.
              foreach (TreeListNode treeNode in this.AllNodes)
              {
                  ent = treeNode.Tag as ITakeoffEntity;
                  // Each node here is expected to carry an ITakeoffEntity in its Tag, or ent is
                  // null and this line throws.
                  if (ent.Parent == entity)
                  {
                      childParentNodes.Add(treeNode);
                  }

              }
              if (childParentNodes.Count > 0)
              {
                  foreach (TreeListNode move in childParentNodes)
                  {
                      this.MoveNode(move, clonedNode);
                  }
              }
          }
          // Children of the source node are added one by one, so each is found a parent in this
          // tree through its entity, not through its place in the source tree.
          if (node.HasChildren)
          {
              foreach (TreeListNode drillNode in node.Nodes)
              {
                  AddNode(drillNode);
              }
          }
      }

      public TreeListNode GetNodeByEntity(ITakeoffEntity entity)
      {
         // An empty tree returns null without searching.
         if (Nodes.Count > 0)
            return GetNodeByEntity(entity, Nodes);
         return null;
      }

      private TreeListNode GetNodeByEntity(ITakeoffEntity entity, TreeListNodes nodes)
      {
         // Matching is by reference against each Tag, depth first, returning the first hit.
         if (entity == null)
            return null;
         foreach (TreeListNode childNode in nodes)
         {
            if (entity == childNode.Tag)
            {
               return childNode;
            }
            else
            {
               TreeListNode foundNode = GetNodeByEntity(entity, childNode.Nodes);
               if (foundNode != null)
                  return foundNode;
            }            
         }
         return null;
      }

      /// <summary>
      /// Recursively select a node's children.
      /// </summary>
      /// <param name="node">The node whose children should all be selected.</param>
      private void SelectChildren(TreeListNode node)
      {
         if (node == null)
            return;

         foreach (TreeListNode childNode in node.Nodes)
         {
            if (!childNode.Selected)
               childNode.Selected = true;
            SelectChildren(childNode);
         }
      }

      /// <summary>
      /// Recursively deselect a node's children.
      /// </summary>
      /// <param name="node">The node whose children should all be deselected.</param>
      private void DeselectChildren(TreeListNode node)
      {
         if (node == null)
            return;

         foreach (TreeListNode childNode in node.Nodes)
         {
            childNode.Selected = false;
            DeselectChildren(childNode);
         }
      }

      private void traverseNode(TreeListNode node, System.Collections.ArrayList nodesList)
      {
          if (node != null && nodesList != null)
          {
              nodesList.Add(node);

              if (node.HasChildren)
              {
                  foreach (TreeListNode childNode in node.Nodes)
                  {
                      traverseNode(childNode, nodesList);
                  }
              }
          }
    }
      /// <summary>
      /// Show or hide a node, and optionally its children.
      /// </summary>
      /// <param name="node">The node to display or hide, including it's child nodes</param>
      /// <param name="visible">true to show, false to hide.</param>
      /// <param name="processChild"> the flag to indicate if process the children </param>
      private static void DisplayNodeStatic(TreeListNode node, bool visible, bool processChild,NodeCallback nop,object obj)
      {
          // Showing a node first shows any hidden ancestors, one level at a time without touching
          // their other children, so a visible node never sits under a hidden parent.
          if (visible && node.ParentNode != null && !node.ParentNode.Visible) //display all parent nodes first
          {
              DisplayNodeStatic(node.ParentNode, true, false, nop, obj);
          }

          node.Visible = visible;

          if (nop != null) //if there exists a delegate call it
              nop(node, obj);

          if (processChild)
              foreach (TreeListNode childNode in node.Nodes)
              {
                  DisplayNodeStatic(childNode, visible, processChild, nop, obj);
              }
      }

      
      /// <summary>
      /// Hides a node, and check the node's parents.  Any parents that have no visible children
      /// will be hidden as well.
      /// </summary>
      /// <param name="parentNode"></param>
      private static void HideEmptyParentStatic(TreeListNode parentNode, NodeCallback nop, object obj)
      {
          if (parentNode == null)
              return;

          bool emptyParent;

          emptyParent = true;

          // A parent is empty when none of its direct children is visible; hiding it then repeats
          // the check one level up until a parent with a visible child or the root is reached.
          foreach (TreeListNode childNode in parentNode.Nodes)
          {
              if (childNode.Visible)
              {
                  emptyParent = false;
                  break;
              }
          }

          if (emptyParent)
          {
              parentNode.Visible = false;

              if (nop != null) //if there exists a delegate call it
                  nop(parentNode, obj);

              HideEmptyParentStatic(parentNode.ParentNode, nop, obj);
          }
      }


      protected override void OnMouseDoubleClick(MouseEventArgs e)
      {
         // See if ctrl or shift are pressed
         if ((Control.ModifierKeys & Keys.Control) != 0 || (Control.ModifierKeys & Keys.Shift) != 0)
         {
            TreeListHitInfo hitInfo = CalcHitInfo(e.Location);
            TreeListNode node = hitInfo.Node;
            if (node != null)
            {
               // Select the node
               node.Selected = true;
               // And manually select all its children.
               SelectChildren(node);
            }
         }
         
         base.OnMouseDoubleClick(e);
      }

      private void ReportTreeList_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
      {
         if (e.Node.HasChildren)
         {
            if (e.Node.Expanded)
            {
               // Expanded nodes get a down-pointing triangle and collapsed ones a right-pointing
               // triangle, drawn inside a 9 by 9 pixel area at the button's top left.
               Point[] points = new Point[] { new Point(e.Bounds.X + 1, e.Bounds.Y + 1),
                                              new Point(e.Bounds.X + 9, e.Bounds.Y + 1),
                                              new Point(e.Bounds.X + 5, e.Bounds.Y + 9) };
               e.Graphics.FillPolygon(Brushes.Black, points);
            }
            else
            {
               Point[] points = new Point[] { new Point(e.Bounds.X + 1, e.Bounds.Y + 1),
                                              new Point(e.Bounds.X + 1, e.Bounds.Y + 9),
                                              new Point(e.Bounds.X + 9, e.Bounds.Y + 5) };
               e.Graphics.FillPolygon(Brushes.Black, points);
            }
         }
         // Marked handled even for nodes without children, so the control never draws its own
         // button.
         e.Handled = true;
      }

      private void ReportTreeList_NodeChanged(object sender, NodeChangedEventArgs e)
      {
         if (e.ChangeType == NodeChangeTypeEnum.Add)
         {
            // Resize the column to stop it from always displaying a horizontal scroll when the
            // tree is scrolled.
            BestFitColumns();
         }
      }

      private void ReportTreeList_MouseClick(object sender, MouseEventArgs e)
      {
         //We dont want to change the selection for right click.
         //We need the selection for context menu. 
         if (e.Button == MouseButtons.Right) return; 

         TreeListHitInfo hitInfo = CalcHitInfo(e.Location);
         TreeListNode node = hitInfo.Node;

         // If the hit test fails, clear the selection.
         if (node == null)
         {
            Selection.Clear();
            FocusedNode = null;
            return;
         }
         
         // if prefix node clicked directly, return
         // This is to fix a bug where the Prefix node is collapsed when you move the mouse off from expanded state
         if (hitInfo.HitInfoType == HitInfoType.Prefix)
             return;          

         // If control and shift aren't pressed, clear the selection
         // and just select the node that was clicked on.
         if ((Control.ModifierKeys & Keys.Control) == 0 && (Control.ModifierKeys & Keys.Shift) == 0)
         {
            Selection.Clear();
            node.Selected = true;
         }
         else if ((Control.ModifierKeys & Keys.Control) == 0 && (Control.ModifierKeys & Keys.Shift) != 0 &&
                  Selection.Count > 0)
         {
            //if selection happens to a different node then the focussed node
            //change the focus to previously selected node,
            //because onclick of shift or control key we first fire click and
            //then fire mouse up, for mouse up we fire onwards click.
            //so the focus change should be inline with the click event remain intact before we figure out something else.
            if (FocusedNode != Selection[0])
            {
                // Shift-click keeps the focus on the first selected node so the range selection
                // made by the control stays anchored there.
                SetFocusedNode(Selection[0]);
            }
         }
         // If the node wasn't selected the deselect its children
         if (node.Selected == false)
            DeselectChildren(node);
      }

      private void ReportTreeList_MouseUp(object sender, MouseEventArgs e)
      {
         // Recursively select the children of the nodes that clicked on.
         ArrayList selectedNodes = new ArrayList(Selection);
         foreach (TreeListNode node in selectedNodes)
         {
            SelectChildren(node);
         }
      }

      private void ReportTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
      {
         // Grab the text that was initially set on a each node in the TreeList.
         string nodeText = e.CellText.Trim();

         // Fill the background of the node with a solid color, assuming opaque text.
         e.Graphics.FillRectangle(new SolidBrush(e.Appearance.BackColor), e.Bounds);

         // Display the text without the padding.
         Rectangle revisedBounds = new Rectangle(e.Bounds.X, e.Bounds.Y + 2, e.Bounds.Width, e.Bounds.Height);
         TextRenderer.DrawText(e.Graphics,
                               nodeText,
                               e.Appearance.Font,
                               revisedBounds,
                               e.Appearance.ForeColor,
                               TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis);

         e.Handled = true;
      }

        private void ReportTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            TreeListNode node1, node2;
            node1 = e.Node1;
            node2 = e.Node2;
            if (node1 != null && node2 != null)
            {
                // Sibling order follows the natural order of the first column's display text, so
                // "Item 2" comes before "Item 10".
                e.Result = NaturalOrderStringComparer.CompareStrings(node1.GetDisplayText(0), node2.GetDisplayText(0));
            }
        }
   }
}
