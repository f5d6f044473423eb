using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    /// <summary>
    /// Desktop view of a <see cref="Autodesk.Map.IM.Forms.TreeView"/>: a Windows Forms tree that
    /// holds the nodes' own Windows nodes and reports clicks to the owner.
    /// </summary>
    [ToolboxItem(false)]
    public class TreeView : System.Windows.Forms.TreeView, IControl, ITreeView
    {
        private readonly Autodesk.Map.IM.Forms.TreeView mOwner;
        private bool mShowPictures = true;

        internal TreeView(Autodesk.Map.IM.Forms.TreeView owner)
        {
            mOwner = owner;
            ImageList = ImageListProvider.Imagelist;
            NodeMouseClick += OnNodeMouseClick;
        }

        Autodesk.Map.IM.Forms.Control IControl.Owner
        {
            get { return mOwner; }
        }

        public bool ShowPictures
        {
            get { return mShowPictures; }
            set
            {
                mShowPictures = value;
                ImageList = value ? ImageListProvider.Imagelist : null;
            }
        }

        /// <summary>
        /// Puts the owner's top-level nodes into this tree, in their order.
        /// </summary>
        public override void Refresh()
        {
            BeginUpdate();
            try
            {
                Nodes.Clear();
                foreach (Autodesk.Map.IM.Forms.TreeNode node in mOwner.Nodes)
                {
                    // A Windows node sits in one collection at a time: it leaves the hidden root.
                    node.WinNode.Remove();
                    Nodes.Add(node.WinNode);
                }
            }
            finally
            {
                EndUpdate();
            }
            base.Refresh();
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Autodesk.Map.IM.Forms.TreeNode node = mOwner.GetNode(e.Node);
            if (node != null)
            {
                mOwner.PerformNodeClick(node);
            }
        }
    }
}
