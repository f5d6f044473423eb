// Stand-in for the drawing viewer's hierarchical content browser (Autodesk.Takeoff.Interop): the tree of
// folders, sheets, models and reports that the native viewer keeps beside the drawing, and the mediator
// through which it tells the core what changed. There is no viewer here: the tree is kept in memory, the
// root does the called operations on it and the mediator raises the matching events; dropped files become
// sheet nodes named after the file (nothing is read from them), and no sheet is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Interop
{
    public enum eNodeSectionType
    {
        eNodeSectionType_Folder,
        eNodeSectionType_ModelTab,
        eNodeSectionType_RasterSheetTab,
        eNodeSectionType_VectorSheetTab,
        eNodeSectionType_ReportTab,
        // a file's node that holds its sheets
        eSection
    }

    public abstract class ATreeNode
    {
        public string Title { get; set; }

        public List<HierarchicalContentBrowserNode> Children { get; } = new List<HierarchicalContentBrowserNode>();

        public ATreeNode Parent { get; internal set; }

        // Deletes the node: on the root, the selected nodes.
        public abstract void Delete();
    }

    public class HierarchicalContentBrowserNode : ATreeNode
    {
        public HierarchicalContentBrowserNode(eNodeSectionType type, string title)
        {
            NodeSectionType = type;
            Title = title;
            DateCreated = DateModified = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        public eNodeSectionType NodeSectionType { get; set; }
        public string Description { get; set; }
        public string DateCreated { get; set; }
        public string DateModified { get; set; }
        public string Author { get; set; }
        public string Href { get; set; }
        public string Size { get; set; }
        public Image Thumbnail { get; set; }

        // the viewer's per-sheet values
        internal UnitOfMeasurement Units = (UnitOfMeasurement)(-1);
        internal UnitOfMeasurement DimUnits = (UnitOfMeasurement)(-1);
        internal double Scale = double.NaN;
        internal bool PublishScale;

        public override void Delete()
        {
            HierarchicalContentBrowserNode[] self = { this };
            // Root() is null when the node's chain of parents does not end at a root, for example
            // after Remove cleared its Parent, so deleting a detached node raises nothing.
            Root()?.Remove(self);
        }

        internal HierarchicalContentBrowserRoot Root()
        {
            ATreeNode node = this;
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node as HierarchicalContentBrowserRoot;
        }

        // The viewer redraws the node's thumbnail; here the node keeps the one it has.
        public void ThumbnailChanged()
        {
        }

        public void DescriptionChanged()
        {
            Root()?.Mediator?.RaisePropertiesUpdated(this, TakeoffDocumentProperties.Description);
        }
    }

    public class HierarchicalContentBrowserRoot : ATreeNode
    {
        private readonly List<HierarchicalContentBrowserNode> mSelection = new List<HierarchicalContentBrowserNode>();
        private List<HierarchicalContentBrowserNode> mClipboard = new List<HierarchicalContentBrowserNode>();

        internal HierarchicalContentBrowserMediator Mediator { get; set; }

        public int Precision { get; set; } = -1;

        public void ClearSelection()
        {
            mSelection.Clear();
        }

        public void AddToSelection(HierarchicalContentBrowserNode node)
        {
            if (node != null && !mSelection.Contains(node))
            {
                mSelection.Add(node);
            }
        }

        public override void Delete()
        {
            Remove(mSelection.ToList());
            mSelection.Clear();
        }

        internal void Remove(IList<HierarchicalContentBrowserNode> nodes)
        {
            foreach (HierarchicalContentBrowserNode node in nodes)
            {
                // Clearing Parent cuts the node off from Root(); the Deleted event lists every
                // node given, including any that were already detached.
                node.Parent?.Children.Remove(node);
                node.Parent = null;
            }
            Mediator?.Raise("Deleted", new HierarchicalContentNodeListEventArgs(nodes));
        }

        // Inserts the nodes into the target folder, or beside the target (after it), or at the top.
        private void Insert(IList<HierarchicalContentBrowserNode> nodes, HierarchicalContentBrowserNode target, bool addToFolder)
        {
            // Example: the target is at index 2 of five siblings, and it is not a folder or
            // addToFolder is false. The index starts at 3, so two nodes land at 3 and 4 and the
            // old 3 and 4 move to 5 and 6. No target, or a detached one, appends at the end of the
            // root's children.
            ATreeNode parent = this;
            int index = Children.Count;
            if (target != null && addToFolder && target.NodeSectionType == eNodeSectionType.eNodeSectionType_Folder)
            {
                parent = target;
                index = target.Children.Count;
            }
            else if (target != null && target.Parent != null)
            {
                parent = target.Parent;
                index = parent.Children.IndexOf(target) + 1;
            }
            foreach (HierarchicalContentBrowserNode node in nodes)
            {
                parent.Children.Insert(index++, node);
                node.Parent = parent;
            }
        }

        private static HierarchicalContentBrowserNode TargetOf(HierarchicalContentBrowserNode node)
        {
            // This is the parent of the first node, or null when that parent is the root itself,
            // which is not a browser node.
            return node != null ? node.Parent as HierarchicalContentBrowserNode : null;
        }

        public bool Reorder(IEnumerable<HierarchicalContentBrowserNode> nodes, HierarchicalContentBrowserNode target, bool addToFolder)
        {
            // Nodes are taken out of their lists first, so each ends up in one list only; their
            // Parent stays set until Insert sets it again.
            List<HierarchicalContentBrowserNode> moving = nodes.ToList();
            foreach (HierarchicalContentBrowserNode node in moving)
            {
                node.Parent?.Children.Remove(node);
            }
            Insert(moving, target, addToFolder);
            Mediator?.Raise("Reordered", new HierarchicalContentNodeAddedEventArgs(moving, TargetOf(moving.FirstOrDefault())));
            return true;
        }

        public bool NewFolder(HierarchicalContentBrowserNode target, string name)
        {
            HierarchicalContentBrowserNode folder = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_Folder, name);
            Add(new[] { folder }, target, true);
            Mediator?.Raise("FolderNewed", new HierarchicalContentNodeFolderNewedEventArgs(new[] { folder }));
            return true;
        }

        private void Add(IList<HierarchicalContentBrowserNode> nodes, HierarchicalContentBrowserNode target, bool addToFolder)
        {
            Insert(nodes, target, addToFolder);
            Mediator?.Raise("Added", new HierarchicalContentNodeAddedEventArgs(nodes, TargetOf(nodes.FirstOrDefault())));
        }

        public void Activate(HierarchicalContentBrowserNode node)
        {
            Mediator?.Raise("Activated", new HierarchicalContentNodeEventArgs(node));
        }

        private static HierarchicalContentBrowserNode SheetOf(string file)
        {
            HierarchicalContentBrowserNode sheet = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_VectorSheetTab, Path.GetFileNameWithoutExtension(file));
            sheet.Href = file;
            // nothing is drawn: the sheet's thumbnail is blank
            sheet.Thumbnail = new Bitmap(64, 64);
            return sheet;
        }

        // Each file becomes a folder named after it that holds its sheet.
        public bool DropFile(IEnumerable<string> files, HierarchicalContentBrowserNode target, bool addToFolder)
        {
            List<HierarchicalContentBrowserNode> folders = new List<HierarchicalContentBrowserNode>();
            foreach (string file in files)
            {
                HierarchicalContentBrowserNode folder = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_Folder, Path.GetFileNameWithoutExtension(file));
                HierarchicalContentBrowserNode sheet = SheetOf(file);
                folder.Children.Add(sheet);
                sheet.Parent = folder;
                folders.Add(folder);
            }
            Add(folders, target, addToFolder);
            return folders.Count > 0;
        }

        public bool DropFile(IEnumerable<string> files, HierarchicalContentBrowserNode target, bool addToFolder, IEnumerable<TakeoffFileInfo> passwords)
        {
            // The passwords are ignored here, since no file is opened.
            return DropFile(files, target, addToFolder);
        }

        public bool DropFileWithoutFolder(IEnumerable<string> files, HierarchicalContentBrowserNode target, bool addToFolder)
        {
            List<HierarchicalContentBrowserNode> sheets = files.Select(SheetOf).ToList();
            Add(sheets, target, addToFolder);
            return sheets.Count > 0;
        }

        // A title is valid when it is not empty and no other node beside the target has it.
        public bool CheckTitleValidate(HierarchicalContentBrowserNode target, string title)
        {
            if (string.IsNullOrEmpty(title) || target == null)
            {
                return false;
            }
            ATreeNode parent = target.Parent ?? this;
            // Titles are compared case-sensitively with ==, and a target without a parent is
            // checked against the root's children.
            return !parent.Children.Any(n => n != target && n.Title == title);
        }

        public bool CopyNodes(IEnumerable<HierarchicalContentBrowserNode> nodes, string fileName)
        {
            // The clipboard is kept in memory and fileName is ignored; it holds the nodes
            // themselves, so Cut can detach them and Paste copies them.
            mClipboard = nodes.ToList();
            return true;
        }

        public bool CutNodes(IEnumerable<HierarchicalContentBrowserNode> nodes, string fileName)
        {
            CopyNodes(nodes, fileName);
            Remove(mClipboard);
            return true;
        }

        public bool PasteNodes(HierarchicalContentBrowserNode target, bool addToFolder, string fileName)
        {
            // Each paste adds deep copies of the clipboard nodes, so pasting twice adds two
            // separate sets and the clipboard stays usable.
            List<HierarchicalContentBrowserNode> copies = mClipboard.Select(Copy).ToList();
            Add(copies, target, addToFolder);
            return copies.Count > 0;
        }

        private static HierarchicalContentBrowserNode Copy(HierarchicalContentBrowserNode node)
        {
            HierarchicalContentBrowserNode copy = new HierarchicalContentBrowserNode(node.NodeSectionType, node.Title)
            {
                Description = node.Description, Author = node.Author, Href = node.Href, Size = node.Size, Thumbnail = node.Thumbnail,
                Units = node.Units, DimUnits = node.DimUnits, Scale = node.Scale, PublishScale = node.PublishScale
            };
            foreach (HierarchicalContentBrowserNode child in node.Children)
            {
                HierarchicalContentBrowserNode childCopy = Copy(child);
                copy.Children.Add(childCopy);
                childCopy.Parent = copy;
            }
            return copy;
        }

        public bool IsReport(HierarchicalContentBrowserNode node)
        {
            return node != null && node.NodeSectionType == eNodeSectionType.eNodeSectionType_ReportTab;
        }

        public bool IsRaster(HierarchicalContentBrowserNode node)
        {
            return node != null && node.NodeSectionType == eNodeSectionType.eNodeSectionType_RasterSheetTab;
        }

        public UnitOfMeasurement GetDimUnits(HierarchicalContentBrowserNode node) { return node.DimUnits; }
        public UnitOfMeasurement GetUnits(HierarchicalContentBrowserNode node) { return node.Units; }
        public UnitOfMeasurement GetDimUnitsProperty(HierarchicalContentBrowserNode node) { return node.DimUnits; }
        public UnitOfMeasurement GetUnitsProperty(HierarchicalContentBrowserNode node) { return node.Units; }
        public double GetScale(HierarchicalContentBrowserNode node) { return node.Scale; }
        public bool IsPublishScale(HierarchicalContentBrowserNode node) { return node.PublishScale; }

        /// <summary>
        /// notify is ignored here: a units change raises no event in this stub.
        /// </summary>
        public bool SetDimUnits(HierarchicalContentBrowserNode node, UnitOfMeasurement unit, bool notify) { return SetDimUnitsProperty(node, unit); }
        public bool SetUnits(HierarchicalContentBrowserNode node, UnitOfMeasurement unit, bool notify) { return SetUnitsProperty(node, unit); }

        public bool SetDimUnitsProperty(HierarchicalContentBrowserNode node, UnitOfMeasurement unit)
        {
            if (node == null) return false;
            node.DimUnits = unit;
            return true;
        }

        public bool SetUnitsProperty(HierarchicalContentBrowserNode node, UnitOfMeasurement unit)
        {
            if (node == null) return false;
            node.Units = unit;
            return true;
        }

        public bool SetScale(HierarchicalContentBrowserNode node, double scale)
        {
            if (node == null) return false;
            node.Scale = scale;
            return true;
        }

        public bool SetPublishScale(HierarchicalContentBrowserNode node, bool published)
        {
            if (node == null) return false;
            node.PublishScale = published;
            return true;
        }

        public bool ChangeTitle(HierarchicalContentBrowserNode node, string title)
        {
            if (!CheckTitleValidate(node, title)) return false;
            node.Title = title;
            Mediator?.RaisePropertiesUpdated(node, TakeoffDocumentProperties.Title);
            return true;
        }

        public bool ChangeDescription(HierarchicalContentBrowserNode node, string description)
        {
            if (node == null) return false;
            // Unlike ChangeTitle, this raises no property event; DescriptionChanged on the node
            // raises it.
            node.Description = description;
            return true;
        }

        public void UpdateModifiedDate(HierarchicalContentBrowserNode node)
        {
            if (node != null)
            {
                node.DateModified = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    // What the viewer's browser tells the core. Replace sends a whole new tree (a project opened).
    public class HierarchicalContentBrowserMediator
    {
        private HierarchicalContentBrowserRoot mRoot;

        public HierarchicalContentBrowserMediator()
        {
            Replace(new HierarchicalContentBrowserRoot());
        }

        public HierarchicalContentBrowserRoot Root
        {
            get { return mRoot; }
        }

        public void Replace(HierarchicalContentBrowserRoot root)
        {
            mRoot = root;
            // Setting Mediator lets the tree's operations raise their events through this
            // mediator; a root never handed to Replace raises none.
            root.Mediator = this;
            OnHierarchicalContentReplace?.Invoke(this, new HierarchicalContentEventArgs(root));
        }

        internal void Raise(string change, EventArgs e)
        {
            // An unknown change name raises nothing, and each name expects its own args type, or
            // the cast throws.
            switch (change)
            {
                case "Deleted": OnHierarchicalContentDeleted?.Invoke(this, (HierarchicalContentNodeListEventArgs)e); break;
                case "Reordered": OnHierarchicalContentReordered?.Invoke(this, (HierarchicalContentNodeAddedEventArgs)e); break;
                case "FolderNewed": OnHierarchicalContentFolderNewed?.Invoke(this, (HierarchicalContentNodeFolderNewedEventArgs)e); break;
                case "Added": OnHierarchicalContentAdded?.Invoke(this, (HierarchicalContentNodeAddedEventArgs)e); break;
                case "Activated": OnHierarchicalContentActivated?.Invoke(this, (HierarchicalContentNodeEventArgs)e); break;
            }
        }

        internal void RaisePropertiesUpdated(HierarchicalContentBrowserNode node, TakeoffDocumentProperties property)
        {
            OnHierarchicalContentPropertiesUpdated?.Invoke(this, new HierarchicalContentNodePropertiesUpdateEventArgs(new[] { new NodePropertyPair(node, property) }));
        }

        public event EventHandler<HierarchicalContentEventArgs> OnHierarchicalContentReplace;
        public event EventHandler<HierarchicalContentNodeEventArgs> OnHierarchicalContentActivated;
        public event EventHandler<HierarchicalContentNodeAddedEventArgs> OnHierarchicalContentAdded;
        public event EventHandler<HierarchicalContentNodeAddedEventArgs> OnHierarchicalContentReordered;
        public event EventHandler<HierarchicalContentNodeFolderNewedEventArgs> OnHierarchicalContentFolderNewed;
        /// <summary>
        /// This stub never raises OnSectionsNameChanged or OnSectionNodesAdded.
        /// </summary>
        public event EventHandler<SectionsNameChangedEventArgs> OnSectionsNameChanged;
        public event EventHandler<HierarchicalContentNodeListEventArgs> OnHierarchicalContentDeleted;
        public event EventHandler<HierarchicalContentNodePropertiesUpdateEventArgs> OnHierarchicalContentPropertiesUpdated;
        public event EventHandler<HierarchicalContentNodeListEventArgs> OnSectionNodesAdded;
    }

    public class HierarchicalContentEventArgs : EventArgs
    {
        public HierarchicalContentEventArgs(HierarchicalContentBrowserRoot root) { HierarchicalContentBrowserRoot = root; }
        public HierarchicalContentBrowserRoot HierarchicalContentBrowserRoot { get; }
    }

    public class HierarchicalContentNodeEventArgs : EventArgs
    {
        public HierarchicalContentNodeEventArgs(HierarchicalContentBrowserNode node) { HierarchicalContentBrowserNode = node; }
        public HierarchicalContentBrowserNode HierarchicalContentBrowserNode { get; }
    }

    public class HierarchicalContentNodeListEventArgs : EventArgs
    {
        public HierarchicalContentNodeListEventArgs(IList<HierarchicalContentBrowserNode> nodes) { HierarchicalContentBrowserNodeList = nodes; }
        public IList<HierarchicalContentBrowserNode> HierarchicalContentBrowserNodeList { get; }
    }

    public class HierarchicalContentNodeAddedEventArgs : HierarchicalContentNodeListEventArgs
    {
        public HierarchicalContentNodeAddedEventArgs(IList<HierarchicalContentBrowserNode> nodes, HierarchicalContentBrowserNode target) : base(nodes) { TargetManagedNode = target; }
        public HierarchicalContentBrowserNode TargetManagedNode { get; }
    }

    public class HierarchicalContentNodeFolderNewedEventArgs : HierarchicalContentNodeListEventArgs
    {
        public HierarchicalContentNodeFolderNewedEventArgs(IList<HierarchicalContentBrowserNode> nodes) : base(nodes) { }
    }

    public class NodePropertyPair
    {
        public NodePropertyPair(HierarchicalContentBrowserNode node, TakeoffDocumentProperties type) { ManagedNode = node; TakeoffPropertyType = type; }
        public HierarchicalContentBrowserNode ManagedNode { get; }
        public TakeoffDocumentProperties TakeoffPropertyType { get; }
    }

    public class HierarchicalContentNodePropertiesUpdateEventArgs : EventArgs
    {
        public HierarchicalContentNodePropertiesUpdateEventArgs(IList<NodePropertyPair> pairs) { NodeProperties = pairs; }
        public IList<NodePropertyPair> NodeProperties { get; }
    }

    public class SectionsNameChangedEventArgs : EventArgs
    {
        public SectionsNameChangedEventArgs(IDictionary<string, string> names, bool isCopyPaste) { ChangedSectionsName = names; IsCopyPasteNodes = isCopyPaste; }
        public IDictionary<string, string> ChangedSectionsName { get; }
        public bool IsCopyPasteNodes { get; }
    }
}
