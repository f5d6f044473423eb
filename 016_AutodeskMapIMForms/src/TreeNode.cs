/*
 * Wraps a Windows Forms tree node so that one object can serve both the desktop tree and an HTML
 * tree rendered for the web. Text, tooltip and check state are stored on the wrapped node in
 * either mode, while expansion, picture, context menu and load state are kept in fields. Child
 * nodes sit in a TreeNodes collection, which mirrors each add and remove onto the wrapped node's
 * own children and sets the child's parent links. Render walks the node and its children
 * recursively and appends HTML and script calls to a buffer. The constructor registers the node
 * with Server under its Guid, and Dispose removes that registration.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A node that can be placed within a <see cref="TreeView"/> to enable hierarchical presentation of information.
    /// </summary>
    public class TreeNode : GuidBase, IDisposable
    {
        /// <summary>
        /// The constructor sets this default by writing the field directly, so no image index is
        /// resolved for the desktop node until PictureFile is assigned.
        /// </summary>
        string mPictureFile = "";
        /// <summary>
        /// Null means click support depends on whether any Click handler is attached; see
        /// SupportsClickEvent.
        /// </summary>
        bool? mClickable = null;
        /// <summary>
        /// Kept apart from the wrapped node; Render reads it to pick the expanded connector images
        /// and the initial display of the child container.
        /// </summary>
        bool mExpanded;
        Menu mContextMenu;
        TreeNodes mNodes;
        /// <summary>
        /// Holds the menu Guid only while the assigned menu has items; Render emits a menu-show
        /// call only when this is non-empty.
        /// </summary>
        string mGuidContextMenu = "";
        /// <summary>
        /// Backing store for text, tooltip and check state in both desktop and web mode.
        /// </summary>
        System.Windows.Forms.TreeNode mWinNode = new System.Windows.Forms.TreeNode();
        TreeNodes mParentNodes;
        TreeNode mParentNode;
        object mTag;
        Hashtable mData;
        TreeNodeWeb mWeb;
        /// <summary>
        /// When false, Render adds a lazy-load call to the expand script of a node that has
        /// children.
        /// </summary>
        bool mLoaded = true;
        /// <summary>
        /// Makes Render treat the node as a parent even when it has no child nodes, so an expander
        /// is drawn before any children exist.
        /// </summary>
        bool mForceHasChildren = false;

        bool mIsCurrentNode = false;
        /// <summary>
        /// Render uses this to draw the node text highlighted.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                return mIsCurrentNode;
            }
            set
            {
                mIsCurrentNode = value;
            }
        }


        /// <summary>
        /// Created on first read, so callers never receive null.
        /// </summary>
        public Hashtable Data
        {
            get
            {
                if (mData == null)
                {
                    mData = new Hashtable();
                }
                return mData;
            }
        }

        /// <summary>
        /// TreeNodes.Add assigns the collection that now holds this node.
        /// </summary>
        internal TreeNodes ParentNodes
        {
            get
            {
                return mParentNodes;
            }
            set
            {
                mParentNodes = value;
            }
        }

        /// <summary>
        /// Write-only; TreeNodes.Add sets it to the collection's owner, and ParentNode then reports
        /// it.
        /// </summary>
        internal TreeNode SetParentNode
        {
            set
            {
                mParentNode = value;
            }
        }

        public TreeNode ParentNode
        {
            get
            {
                return mParentNode;
            }
        }
        /// <summary>
        /// Event that is fired when the user lazy loads the node within the client application.
        /// </summary>
        public event EventHandler LazyLoad;


        /// <summary>
        /// Event that is fired when the user clicks on a node within the client application.
        /// </summary>
        public event EventHandler Click;


        /// <summary>
        /// Registers the node with Server under its Guid; Dispose removes that entry again.
        /// </summary>
        public TreeNode()
        {
            Server.AddEvent(this.Guid, this);
            // Lets code that holds only the Windows node reach this wrapper through Tag.
            mWinNode.Tag = this;
            // Copies the index before any picture is chosen, so the selected and unselected images
            // match.
            mWinNode.SelectedImageIndex = WinNode.ImageIndex;
            if (string.IsNullOrEmpty(mPictureFile))
            {
                mPictureFile = "Attribute.gif";
            }
        }

        internal System.Windows.Forms.TreeNode WinNode
        {
            get
            {
                return mWinNode;
            }
        }

        /// <summary>
        /// The treeviews AXTreeNode instance.
        /// </summary>
        /// <remarks>
        /// The AXTreeNode can be used for direct access to the Microsoft AX in the Windows client application. This property is not available within ASP.NET.
        /// </remarks>
        public System.Windows.Forms.TreeNode Desktop
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                System.Windows.Forms.TreeNode desktop;
                // In web mode no Windows node is exposed, and a Visual Basic error is raised
                // instead.
                if (Server.IsWeb())
                {
                    desktop = null;
                    Information.Err().Raise(-2147221503, null, "Calling Property Desktop is not possible in Web Mode");
                }
                else
                {
                    desktop = mWinNode;
                }
                return desktop;
            }
        }

        /// <summary>
        /// The web part of the node; only available in web mode.
        /// </summary>
        public TreeNodeWeb Web
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                // Created on first read and reused after that; in desktop mode a Visual Basic
                // error is raised instead.
                if (Server.IsWeb())
                {
                    if (mWeb == null)
                    {
                        mWeb = new TreeNodeWeb(this);
                    }
                    return mWeb;
                }
                else
                {
                    Information.Err().Raise(-2147221503, null, "Calling Property Web is not possible in Desktop Mode");
                    return null;
                }
            }
        }

        /// <summary>
        /// True if this node is checked; otherwise false.
        /// </summary>
        public bool Checked
        {
            get
            {
                return mWinNode.Checked;
            }
            set
            {
                mWinNode.Checked = value;
            }
        }

        /// <summary>
        /// Indicates if the node is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return mExpanded;
            }
            // Setting true also expands the Windows node; setting false only clears the flag and
            // leaves the Windows node as it is.
            set
            {
                mExpanded = value;
                if (mExpanded)
                {
                    mWinNode.Expand();
                }
            }
        }

        /// <summary>
        /// The picture attached to the treenode. A file name without extension gets ".gif" in web mode and ".ico" in desktop mode.
        /// </summary>
        public string PictureFile
        {
            get
            {
                return mPictureFile;
            }
            // An extension is added only when the value has no dot: "Folder" becomes "Folder.gif"
            // on the web and "Folder.ico" on the desktop, while "Folder.png" and null or empty
            // values stay unchanged.
            set
            {
                mPictureFile = value;
                if (!string.IsNullOrEmpty(mPictureFile) && !mPictureFile.Contains("."))
                {
                    if (Server.IsWeb())
                    {
                        mPictureFile += ".gif";
                    }
                    else
                    {
                        mPictureFile += ".ico";
                    }
                }
                // On the desktop the file name is turned into an image-list index at once.
                if (Server.IsDesktop()) SetWinNodePic();
            }
        }

        /// <summary>
        /// Uses the same index for the selected state, so the icon does not change when the node is
        /// selected.
        /// </summary>
        private void SetWinNodePic()
        {
            mWinNode.ImageIndex = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(mPictureFile);
            mWinNode.SelectedImageIndex = WinNode.ImageIndex;
        }

        /// <summary>
        /// The treenodes text.
        /// </summary>
        public string Text
        {
            get
            {
                return mWinNode.Text;
            }
            set
            {
                mWinNode.Text = value;
            }
        }

        /// <summary>
        /// The treenodes tooltip text.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return mWinNode.ToolTipText;
            }
            set
            {
                mWinNode.ToolTipText = value;
            }
        }


        public bool? Clickable
        {
            get
            {
                return mClickable;
            }
            set
            {
                mClickable = value;
            }
        }

        /// <summary>
        /// An explicit Clickable value wins; otherwise the node counts as clickable only while at
        /// least one Click handler is subscribed. Render and PerformClick both depend on this.
        /// </summary>
        internal bool SupportsClickEvent
        {
            get
            {
                if (Clickable.HasValue)
                {
                    return Clickable.Value;
                }
                else
                {
                    return (Click != null);
                }
            }
        }


        /// <summary>
        /// Internal flag to mark a node as loaded
        /// </summary>
        public bool IsLoaded
        {
            // Write-only; setting it to false makes Render emit the lazy-load script call for this
            // node.
            set
            {
                mLoaded = value;
            }
        }

        public bool ForceHadChildren
        {
            set
            {
                mForceHasChildren = value;
            }
        }

        /// <summary>
        /// Can be used to save user data.
        /// </summary>
        public object Tag
        {
            get
            {
                return mTag;
            }
            set
            {
                mTag = value;
            }
        }


        internal string GuidContextMenu
        {
            get
            {
                return mGuidContextMenu;
            }
        }

        /// <summary>
        /// Assigns the contextmenu to the treenode.
        /// </summary>
        public Menu ContextMenu
        {
            get
            {
                return mContextMenu;
            }
            // A menu with no items is stored but gets no Guid, so Render draws no context-menu
            // call for it.
            set
            {
                mContextMenu = value;
                if (value == null)
                {
                    mGuidContextMenu = "";
                }
                else
                {
                    if (value.MenuItems.Count > 0)
                    {
                        mGuidContextMenu = value.Guid;
                    }
                    else
                    {
                        mGuidContextMenu = "";
                    }
                }
            }
        }

        /// <summary>
        /// The child nodes of the treenode.
        /// </summary>
        public TreeNodes Nodes
        {
            // Created on first read with this node as owner, so children added through it are
            // linked here.
            get
            {
                if (mNodes == null)
                {
                    mNodes = new TreeNodes(this);
                }
                return mNodes;
            }
        }

        private string expandState(TreeNodes nodes)
        {

            string strBuffer = string.Empty;

            foreach (TreeNode lNode in nodes)
            {
                strBuffer = string.Format("{0}saveExpandState('{1}');", strBuffer, lNode.Guid);
                if (lNode.Nodes.Count > 0)
                {
                    strBuffer = string.Format("{0}{1}", strBuffer, expandState(lNode.Nodes));
                }
            }

            return strBuffer;
        }

        /// <summary>
        /// Appends this node's HTML, then its children's HTML recursively, to buffer; the returned
        /// string stays empty. parentHtml is the indentation prefix built from the ancestors. It is
        /// empty for the root, which gets no connector image, and it grows by one blank or line
        /// image per level. rootGuid names the tree's script functions, and lastChild selects the
        /// corner images.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Render(Stream buffer, string rootGuid, string parentHtml, bool lastChild, bool checkBoxes, bool showPictures, bool isMinWebCode)
        {
            string render = "";
            string onlick;
            // The expand script shows the child container "el" plus Guid and records the state.
            // Unloaded nodes also request lazy loading, and in minimal code mode loaded nodes call
            // the tree's Refreshing function. Leaf nodes only record the state.
            if (Nodes.Count > 0 || mForceHasChildren)
            {
                onlick = "expandIt('el" + this.Guid + "'); saveExpandState('" + this.Guid + "');";
                if (mLoaded == false)
                {
                    onlick = onlick + " tv_" + rootGuid + "_LazyLoad('" + this.Guid + "');";
                }
                else if (isMinWebCode)
                {
                    onlick = onlick + " tv_" + rootGuid + "_Refreshing('" + this.Guid + "');";
                }
            }
            else
            {
                onlick = "void(0); saveExpandState('" + this.Guid + "');";
            }

            // The ancestor prefix goes first so the connector and label line up under their
            // parent.
            buffer.Append(parentHtml + "\r\n");
            if (!string.IsNullOrEmpty(parentHtml))
            {
                if (!lastChild)
                {
                    if (Nodes.Count > 0 || mForceHasChildren)
                    {
                        buffer.Append("<a href=\"javascript:" + onlick + "\" class='tn1'>");

                        if (mExpanded)
                        {
                            buffer.Append("<img id='treeNodeImgel" + this.Guid + "' src='Pics/TreeNodeParentExpand.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_ParentNode + "' border='0' /></a>\r\n");
                        }
                        else
                        {
                            buffer.Append("<img id='treeNodeImgel" + this.Guid + "' src='Pics/TreeNodeParent.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_ParentNode + "' border='0' /></a>\r\n");
                        }
                    }
                    else
                    {
                        buffer.Append("<a href=\"javascript:void(0)\" style='cursor:default;'>");
                        buffer.Append("<img src='Pics/TreeNode.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_TreeNode + "' border='0' /></a>\r\n");
                    }
                }
                else
                {
                    if (Nodes.Count > 0 || mForceHasChildren)
                    {
                        buffer.Append("<a href=\"javascript:" + onlick + "\" class='tn1'>");
                        if (mExpanded)
                        {
                            buffer.Append("<img id='treeNodeImgel" + this.Guid + "' src='Pics/TreeLastNodeParentExpand.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_LastParentNode + "' border='0' /></a>\r\n");
                        }
                        else
                        {
                            buffer.Append("<img id='treeNodeImgel" + this.Guid + "' src='Pics/TreeLastNodeParent.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_LastParentNode + "' border='0' /></a>\r\n");
                        }
                    }
                    else
                    {
                        buffer.Append("<a href=\"javascript:void(0);\" style='cursor:default;'> ");
                        buffer.Append("<img src='Pics/TreeLastNode.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_TreeLastNode + "' border='0' /></a>\r\n");
                    }
                }
            }

            // Two anchors, "ch" and "uc" plus Guid, both call checkIt with the same arguments;
            // only the one that matches Checked starts out visible.
            if (checkBoxes)
            {
                buffer.Append("<a id='ch" + this.Guid + "' href=\"javascript:checkIt(window.document._Generic.NCV_" + this.Guid + ",ch" + this.Guid + ",uc" + this.Guid + ");\" class='tn1' style='");
                if (this.Checked)
                {
                    buffer.Append("display:inline;");
                }
                else
                {
                    buffer.Append("display:none;");
                }

                buffer.Append("'>");
                buffer.Append("<img src='Pics/Checked.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_Checked + "' border='0' />");
                buffer.Append("</a>\r\n");

                buffer.Append("<a id='uc" + this.Guid + "' href=\"javascript:checkIt(window.document._Generic.NCV_" + this.Guid + ",ch" + this.Guid + ",uc" + this.Guid + ");\" class='tn1' style = '");
                if (this.Checked)
                {
                    buffer.Append("display:none;");
                }
                else
                {
                    buffer.Append("display:inline;");
                }
                buffer.Append("'>");
                buffer.Append("<img src='Pics/UnChecked.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_UnChecked + "' border='0' />");
                buffer.Append("</a>\r\n");


            }

            // The picture anchor uses the same script as the connector, so clicking the icon also
            // expands the node.
            buffer.Append("<a href=\"javascript:" + onlick + "\" class='tn1'>");
            if (showPictures && !string.IsNullOrEmpty(this.PictureFile))
            {
                buffer.Append("<img src='Pics/" + this.PictureFile + "' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_PictureFile + "' border='0' />");
            }
            buffer.Append("</a>\r\n");

            var app = Application.Active;
            buffer.Append("<a href=\"javascript:" + onlick + "\"");
            // Clickable nodes report through ActiveItemClicked, passing the event; other nodes
            // report through InActiveItemClicked. In Internet Explorer the call goes on
            // onmousedown only. Other browsers get it on onmousedown, and then an oncontextmenu
            // attribute is opened that repeats the call and closes after the optional menu call.
            if (this.SupportsClickEvent)
            {
                if (app != null && app.Web.Browser == BrowserType.InternetExplorer)
                {
                    buffer.Append(" onmousedown=\"");
                }
                else
                {
                    buffer.Append(" onmousedown=\"");
                    buffer.Append("tv_" + rootGuid + "_ActiveItemClicked('" + this.Guid + "',event);\"");
                    buffer.Append(" oncontextmenu=\"");
                }

                buffer.Append("tv_" + rootGuid + "_ActiveItemClicked('" + this.Guid + "',event);");
                // The menu is placed using clientX and clientY in Internet Explorer and pageX and
                // pageY in other browsers.
                if (!string.IsNullOrEmpty(mGuidContextMenu))
                {
                    if (app != null && app.Web.Browser == BrowserType.InternetExplorer)
                    {
                        buffer.Append("mnu_" + mGuidContextMenu + "_Show(this,event,event.button,event.clientX,event.clientY);");
                    }
                    else
                    {
                        buffer.Append("mnu_" + mGuidContextMenu + "_Show(this,event,event.button,event.pageX,event.pageY);");
                    }
                }

                buffer.Append("\"");
            }
            else
            {
                // In other browsers a non-clickable node reacts only to the context menu and not
                // to a plain mouse down.
                if (app != null && app.Web.Browser == BrowserType.InternetExplorer)
                {
                    buffer.Append(" onmousedown=\"");
                }
                else
                {
                    buffer.Append(" oncontextmenu=\"");
                }

                buffer.Append("tv_" + rootGuid + "_InActiveItemClicked('" + this.Guid + "');");
                if (!string.IsNullOrEmpty(mGuidContextMenu))
                {
                    if (app != null && app.Web.Browser == BrowserType.InternetExplorer)
                    {
                        buffer.Append("mnu_" + mGuidContextMenu + "_Show(this,event,event.button,event.clientX,event.clientY);");
                    }
                    else
                    {
                        buffer.Append("mnu_" + mGuidContextMenu + "_Show(this,event,event.button,event.pageX,event.pageY);");
                    }
                }
                buffer.Append("\"");
            }
            // The tooltip and the text pass through Tools.ToHtml before they go into the markup.
            if (!string.IsNullOrEmpty(this.ToolTipText))
            {
                buffer.Append(" title='" + Tools.ToHtml(this.ToolTipText) + "'");
            }
            // The selected node is drawn white on blue; all others are drawn in black.
            if (this.IsSelected)
            {
                buffer.Append(" style='font-family:arial; font-size:xx-small;text-decoration:none; color:White; background-color:#316AC5'>");
            }
            else
            {
                buffer.Append(" style='font-family:arial; font-size:xx-small;text-decoration:none; color:Black;'>");
            }
            buffer.Append(Tools.ToHtml(this.Text) + "</a><br/>\r\n");


            // Builds the prefix passed to the children. The root's children get a single space.
            // Children of a last child get a blank image, so no line continues below it. Other
            // children get a vertical line image.
            if (string.IsNullOrEmpty(parentHtml))
            {
                parentHtml = " ";
            }
            else if (lastChild)
            {
                parentHtml = parentHtml + "<a href=\"javascript:void(0);\" style='cursor:default;'>";
                parentHtml = parentHtml + "<img src='Pics/Blank.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_Blank + "' border='0' /></a>\r\n";
            }
            else
            {
                parentHtml = parentHtml + "<a href=\"javascript:void(0);\" style='cursor:default;'>";
                parentHtml = parentHtml + "<img src='Pics/TreeLine.gif' alt='" + Autodesk.Map.IM.Forms.My.Resources.Resources.AltText_TreeLine + "' border='0' /></a>\r\n";
            }

            int i, Count;
            // The container is written for any parent node, even one with no children yet, so
            // later content has a place to go.
            if (Nodes.Count > 0 || mForceHasChildren)
            {
                if (this.Expanded)
                {
                    buffer.Append("<div id = 'el" + this.Guid + "' style = 'white-space:nowrap;display:inline;'>\r\n");
                }
                else
                {
                    buffer.Append("<div id = 'el" + this.Guid + "' style = 'white-space:nowrap;display:none;'>\r\n");
                }

                Count = Nodes.Count;
                i = 0;
                if (Count > 0)
                {
                    // In minimal code mode the children of a collapsed node are skipped and its
                    // container stays empty; otherwise every child is written. With three
                    // children, i reaches 3 only on the last one, so only that child is rendered
                    // with lastChild true.
                    if (Expanded || !isMinWebCode)
                    {
                        foreach (TreeNode tn in Nodes)
                        {
                            i = i + 1;
                            // Each child receives the extended prefix and the same rootGuid and
                            // flags, so the recursion goes down to every visible level.
                            tn.Render(buffer, rootGuid, parentHtml, i == Count, checkBoxes, showPictures, isMinWebCode);
                        }
                    }
                }
                buffer.Append("</div>\r\n");
            }
            return render;
        }

        /// <summary>
        /// Raises Click only when SupportsClickEvent holds, so an explicit Clickable of false
        /// suppresses attached handlers.
        /// </summary>
        internal void PerformClick()
        {
            if (SupportsClickEvent)
            {
                Server.RaiseEv(Click, this, null);
            }
        }

        /// <summary>
        /// Raised whenever this is called, whatever IsLoaded or Clickable hold.
        /// </summary>
        internal void PerformLoading()
        {
            Server.RaiseEv(LazyLoad, this, null);
        }


        #region IDisposable Support
        private bool disposedValue = false;
        /// <summary>
        /// Managed disposal detaches every Click and LazyLoad handler. In both paths the child
        /// collection, which disposes each child in turn, is released and the Guid is removed from
        /// Server. The flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (Click != null)
                    {
                        foreach (Delegate h in Click.GetInvocationList())
                        {
                            Click -= (EventHandler)h;
                        }
                    }

                    if (LazyLoad != null)
                    {
                        foreach (Delegate h in LazyLoad.GetInvocationList())
                        {
                            LazyLoad -= (EventHandler)h;
                        }
                    }

                }
                if (mNodes != null) mNodes.Dispose();
                Server.RemoveEvent(this.Guid);
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
