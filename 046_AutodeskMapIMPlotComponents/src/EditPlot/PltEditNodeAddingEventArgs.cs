using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// This class is created during notifications of some event types (currently only adding plot elements by user), 
    /// it contains enough information of the node being added and provides utilities to insert/append nodes needed to be added on the fly
    /// </summary>
    public class PltEditNodeAddingEventArgs : System.ComponentModel.CancelEventArgs
    {
        #region delayed events implementation

        /// <summary>
        /// Nodes that are requested to be  inserted
        /// </summary>
        internal List<KeyValuePair<List<INodeInformation>, bool>> nodesToInsert = null;
        /// <summary>
        /// Nodes that are requested to be appended
        /// </summary>
        internal List<KeyValuePair<List<INodeInformation>, bool>> nodesToAppend = null;

        // insures that the temporary property is not used out of scope
        private UniversalController universalController = null;

        /// <summary>
        /// Shared by both constructors. Exactly one of targetController and parentEditorTreeNode is
        /// set, and AddEventListenerNodes uses the controller only when the parent is null.
        /// </summary>
        private void CtorInit(UniversalController targetController, INodeInformation parentEditorTreeNode, INodeInformation newPlotEditorChildNode)
        {
            universalController = targetController;
            PlotEditorParentTreeNode = parentEditorTreeNode;
            PlotEditorNewTreeNode = newPlotEditorChildNode;
        }

        #endregion

        /// <summary>
        /// Gets  the parent node editor tree node of the newly added node.
        /// </summary>
        [CanBeNull]
        public INodeInformation PlotEditorParentTreeNode { get; private set; }

        /// <summary>
        /// Gets the newly added editor tree node
        /// </summary>
        [NotNull]
        public INodeInformation PlotEditorNewTreeNode { get; private set; }

        /// <summary>
        /// USed to notify logic about a new node without a parent tree node
        /// </summary>
        /// <param name="targetController"> the target controller that will accept the new node</param>
        /// <param name="newPlotEditorChildNode">the newly added node</param>
        public PltEditNodeAddingEventArgs([NotNull]UniversalController targetController, [NotNull]INodeInformation newPlotEditorChildNode)
            : base(false)
        {
            if (targetController == null)
                throw new System.ArgumentNullException("targetController");
            if (newPlotEditorChildNode == null)
                throw new System.ArgumentNullException("newPlotEditorChildNode");
            CtorInit(targetController, null, newPlotEditorChildNode);
        }

        /// <summary>
        /// USed to notify logic about a new node with a valid parent tree node
        /// </summary>
        /// <param name="parentEditorTreeNode">the  tree node of the parent of the newly added node</param>
        /// <param name="newPlotEditorChildNode">the newly added node</param>
        public PltEditNodeAddingEventArgs([NotNull]INodeInformation parentEditorTreeNode, [NotNull]INodeInformation newPlotEditorChildNode)
            : base(false)
        {
            if (newPlotEditorChildNode == null)
                throw new System.ArgumentNullException("newPlotEditorChildNode");
            if (parentEditorTreeNode == null)
                throw new System.ArgumentNullException("parentEditorTreeNode");
            CtorInit(null, parentEditorTreeNode, newPlotEditorChildNode);
        }

        #region utilities to insert/append nodes in this new context or on level above or bottom of the new node

        /// <summary>
        /// used to schedule additions of new tree nodes. Insertion will happen in the new node context if insertIntoChildNodeList is true or parents context if false
        /// </summary>
        /// <param name="nodesToInsertArg">nodes to be inserted</param>
        /// <param name="insertIntoChildNodeList">a flag to denote intended parent of the valid nodes</param>
        public void InsertNodes(
            [NotNull] IList<INodeInformation> nodesToInsertArg, 
            bool insertIntoChildNodeList)
        {
            if (nodesToInsertArg == null)
                throw new System.ArgumentNullException("nodesToInsertArg");
            // An empty list schedules nothing, and the list of pending insertions stays null.
            if (nodesToInsertArg.Count == 0) return;
            if (nodesToInsert == null)
                nodesToInsert = new List<KeyValuePair<List<INodeInformation>, bool>>();
            // The argument is copied, so later changes to the caller's list do not affect the
            // scheduled insertion.
            List<INodeInformation> newNodesToInsert = new List<INodeInformation>(nodesToInsertArg);

            nodesToInsert.Add(new KeyValuePair<List<INodeInformation>,bool>(
                newNodesToInsert,
                insertIntoChildNodeList));

        }
        /// <summary>
        /// used to schedule adding new tree nodes. Adding will happen in the new node context if addToChildNode is true or parents context if false
        /// </summary>
        /// <param name="nodesToAppendArg">nodes to be appended</param>
        /// <param name="addToChildNode">a flag to denote intended parent of the valid nodes</param>
        public void AppendNodes(
            [NotNull] IList<INodeInformation> nodesToAppendArg, 
            bool addToChildNode)
        {
            if (nodesToAppendArg == null)
                throw new System.ArgumentNullException("nodesToAppendArg");
            if (nodesToAppendArg.Count == 0) return;
            if (nodesToAppend == null)
                nodesToAppend = new List<KeyValuePair<List<INodeInformation>, bool>>();
            // Copied for the same reason as in InsertNodes.
            List<INodeInformation> newNodesToInsert = new List<INodeInformation>(nodesToAppendArg);

            nodesToAppend.Add(new KeyValuePair<List<INodeInformation>,bool>(
                newNodesToInsert,
                addToChildNode));

        }

        /// <summary>
        /// !!if this one is not invoked, it will be invoked automatically when parents logic is done
        /// used to insert the objects scheduled in this class into the "visible on screen" abstract tree
        /// </summary>
        internal void AddEventListenerNodes()
        {
            // Parent-level placement is allowed by default.
            AddEventListenerNodes(true);
        }
        /// <summary>
        /// used to insert the objects scheduled in this class into the "visible on screen" abstract tree
        /// </summary>
        /// <param name="allowParentSiblings"> choice  instert yor appents to the Parents level or this levelp</param>
        internal void AddEventListenerNodes(bool allowParentSiblings)
        {
            // A null parent means the new node sits at the root, so parent-level nodes go into the
            // controller's root collection.
            bool atRootNodesContext = this.PlotEditorParentTreeNode == null;
            if (nodesToInsert != null)
            {
                foreach (KeyValuePair<List<INodeInformation>, bool> newNodesToInsert in nodesToInsert)
                {
                    List<INodeInformation> newNodesToInsertList = newNodesToInsert.Key;
                    bool insertIntoChildNodeList = newNodesToInsert.Value;
                    // Walking backwards while inserting at index 0 keeps each list in its original
                    // order ahead of the existing subnodes. For example, [A, B] inserted before
                    // [X] gives [A, B, X].
                    for (int i = newNodesToInsertList.Count - 1; i >= 0; i--)
                    {
                        INodeInformation newNode = newNodesToInsertList[i];
                        // With allowParentSiblings false, every node goes under the new node,
                        // whatever flag it was scheduled with.
                        if (insertIntoChildNodeList || !allowParentSiblings) this.PlotEditorNewTreeNode.GetSubnodes().Insert(0, newNode);
                        else if (!atRootNodesContext) this.PlotEditorParentTreeNode.GetSubnodes().Insert(0, newNode);
                        else universalController.Nodes.Insert(0, newNode);
                    }
                }
            }
            
            if (nodesToAppend != null)
            {
                 foreach (KeyValuePair<List<INodeInformation>, bool> newNodesToAppend in nodesToAppend)
                {
                    List<INodeInformation> newNodesToAppendList = newNodesToAppend.Key;
                    bool insertIntoChildNodeList = newNodesToAppend.Value;
                    for (int i = newNodesToAppendList.Count - 1; i >= 0; i--)
                    {
                        INodeInformation newNode = newNodesToAppendList[i];
                        // Appended nodes follow the same target rules as inserted ones: the new
                        // node, then the parent, then the controller root.
                        if (insertIntoChildNodeList || !allowParentSiblings) this.PlotEditorNewTreeNode.GetSubnodes().Add(newNode);
                        else if (!atRootNodesContext) this.PlotEditorParentTreeNode.GetSubnodes().Add(newNode);
                        else universalController.Nodes.Add(newNode);
                    }
                }
            }
           
        }
        
        #endregion
    }
}
