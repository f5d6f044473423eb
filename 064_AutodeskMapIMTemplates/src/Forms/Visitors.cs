using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
namespace Autodesk.Map.IM.Templates.Forms
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Collections.Generic;

    //-------------------------------------------------------------------

    /// <summary>
    /// A visitor that collects all nodes, that are checked.
    /// </summary>
    public partial class CheckedVisitor : TemplateTreeVisitor
    {
        #region Fields

        /// <summary>
        /// Null means nodes of every type are collected; otherwise the match is on the exact
        /// runtime type, and subclasses of it are skipped.
        /// </summary>
        private System.Type treeNodeType; // must be a type derived from TemplateTreeNode
        private bool countAll;
        private bool countChecked;
        private bool countUnChecked;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a CheckedVisitor that only
        /// picks nodes of the given type that derives from
        /// TemplateTreeNode
        /// </summary>
        /// <param name="treeNodeType">the derived tree node
        /// type to be picked out</param>
        /// <exception cref="System.ArgumentException">
        /// If parameter does not denote type derived from
        /// TemplateTreeNode
        /// </exception>
        public CheckedVisitor(System.Type treeNodeType)
        {
            // A null type is allowed and means no type filter; only a non-null type that does not
            // derive from TemplateTreeNode is rejected.
            if (null != treeNodeType &&
                !typeof(TemplateTreeNode).IsAssignableFrom(treeNodeType))
            {
                throw new System.ArgumentException(
                    "Parameter does not denote a type derived from " +
                    "TemplateTreeNode",
                    "treeNodeType");
            }

            this.treeNodeType = treeNodeType;
        }

        public CheckedVisitor()
            : this(null)
        {
        }

        #endregion Constructors

        #region Methods

        #region TemplateTreeVisitor Members

        public override void Visit(DocumentNode documentNode)
        {
            this.CountTreeNode(documentNode);
        }

        public override void Visit(FeatureClassNode featureClassNode)
        {
            this.CountTreeNode(featureClassNode);
        }

        public override void Visit(TemplateNode templateNode)
        {
            this.CountTreeNode(templateNode);
        }

        #endregion

        /// <summary>
        /// Returns the list of nodes matching the
        /// given criteria: a) are of type .TreeNodeType.
        /// b) (if demanded): are in a checked/unchecked state.
        /// </summary>
        /// <param name="startAt">The node to start the search.</param>
        /// <param name="returnChecked">If true the method returns the
        /// checked nodes, if false the unchecked.</param>
        /// <returns>The list of nodes.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// if parameter .startAt is null.
        /// </exception>
        public ICollection<TemplateTreeNode> GetNodes(
            TemplateTreeNode startAt, bool returnChecked)
        {
            if (startAt == null)
            {
                throw new System.ArgumentNullException("startAt");
            }

            // Prepare clears the list and all count flags, so each call starts fresh and only one
            // of the checked or unchecked flags is set.
            this.Prepare();

            if (returnChecked)
            {
                this.countChecked = true;
            }
            else
            {
                this.countUnChecked = true;
            }

            startAt.Accept(this);

            // The returned collection is the visitor's own list and is cleared by the next call on
            // this visitor, so copy it if it must be kept.
            return this.nodes;
        }

        /// <summary>
        /// Changes the check state of a tree node. 
        /// </summary>
        /// <param name="startAt">The node at whose level the operation
        /// starts.</param>
        /// <param name="setCheck">if true the node will be checked,
        /// if false unchecked.</param>
        /// <param name="applyToChildren">if true the effect should
        /// be most deep (all children at any level)</param>
        /// <exception cref="System.ArgumentNullException">
        /// if parameter .startAt is null.
        /// </exception>
        public void SetCheck(TemplateTreeNode startAt,
            bool setCheck, bool applyToChildren)
        {
            if (startAt == null)
            {
                throw new System.ArgumentNullException("startAt");
            }

            startAt.Checked = setCheck;

            if (applyToChildren)
            {
                this.SetCheckChildren(startAt, setCheck);
            }
        }

        /// <summary>
        /// Changes the check state of all children of a tree node.
        /// </summary>
        /// <param name="startAt">The node, whose children's state should be
        /// changed.</param>
        /// <param name="setCheck">If true, the nodes state is checked - if 
        /// false, they are unchecked.</param>
        public void SetCheckChildren(TemplateTreeNode startAt,
            bool setCheck)
        {
            // No null check is made here; a null startAt fails at the Accept call below.
            this.Prepare();

            this.countAll = true;
            startAt.Accept(this);

            // Index 0 is skipped only when it is startAt, which the traversal adds first when it
            // matches the type filter, so only the nodes below it change.
            int first = (this.nodes.Count > 0 &&
                object.ReferenceEquals(this.nodes[0], startAt)) ? 1 : 0;
            for (int i = first; i < this.nodes.Count; i++)
            {
                this.nodes[i].Checked = setCheck;
            }
        }

        /// <summary>
        /// Changes the check state of all children of a tree node, that match
        /// the filter of being contained in the argument .toCheck.
        /// </summary>
        /// <param name="startAt">The node, whose children's state should be
        /// changed</param>
        /// <param name="setCheck">If true, the nodes state is checked - if 
        /// false, they are unchecked.</param>
        /// <param name="toCheck">children that will be changed</param>
        public void SetCheck(TemplateTreeNode startAt,
            bool setCheck, ICollection<TemplateTreeNode> toCheck)
        {
            if (startAt == null)
            {
                throw new System.ArgumentNullException("startAt");
            }

            if (toCheck == null)
            {
                throw new System.ArgumentNullException("toCheck");
            }

            this.Prepare();

            this.countAll = true;
            startAt.Accept(this);

            // With a type filter that matches no node under startAt, the list is empty and nothing
            // changes.
            int count = this.nodes.Count;

            if (count == 0)
            {
                return;
            }

            // This set is filled by reference identity, but the loop below tests membership with
            // toCheck.Contains, so the collection's own equality decides which nodes change.
            Autodesk.Map.IM.Collections.Generic.HashSet<TemplateTreeNode> aToolSet =
                new Autodesk.Map.IM.Collections.Generic.HashSet<TemplateTreeNode>(
                    EqualityComparers.ReferenceEqualityComparer<TemplateTreeNode>.
                        Instance);

            foreach (TemplateTreeNode n in toCheck)
            {
                aToolSet.Put(n);
            }

            foreach (TemplateTreeNode n in this.nodes)
            {
                // The set of nodes that can change is the subtree from startAt itself, filtered by
                // type; entries in toCheck outside that subtree are ignored.
                if (toCheck.Contains(n))
                {
                    n.Checked = setCheck;
                }
            }
        }

        private void Prepare()
        {
            this.nodes.Clear();
            this.countChecked = false;
            this.countUnChecked = false;
            this.countAll = false;
        }

        /// <summary>
        /// Visits the argument and its children recursively.
        /// </summary>
        /// <param name="treeNode">The node to visit.</param>
        private void CountTreeNode(TemplateTreeNode treeNode)
        {
            // The check state is read before filtering, and the children are visited whether or
            // not this node is collected, so a filtered parent does not hide matching descendants.
            bool nodeCheck = treeNode.Checked;

            if (null == this.treeNodeType ||
                treeNode.GetType().Equals(this.treeNodeType))
            {
                // In each call exactly one of these flags is set by the caller after Prepare.
                if (this.countAll || (this.countChecked && nodeCheck) ||
                    (this.countUnChecked && !nodeCheck))
                {
                    this.nodes.Add(treeNode);
                }
            }

            // Pre-order depth-first: a node is added before its children, so a matching startAt is
            // always first in the list.
            foreach (TemplateTreeNode n in treeNode.Children)
            {
                n.Accept(this);
            }
        }
        #endregion Methods
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Does a deep scan of a tree and collects all nodes
    /// beneath the given node, that fulfill the filter condition
    /// of being able to be mapped to the templated type
    /// argument T. Is used to assert properties of the template
    /// tree.
    /// </summary>
    public class SpiderVisitor<T> : TemplateTreeVisitor
        where T : TemplateTreeNode
    {
        #region Fields

        private TemplateTreeNode startNode;
        private List<T> collectedNodes = new List<T>();
        private readonly IncludeNodeFilter<T> filter;
        private readonly bool doFilter;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructs an instance to visit the tree beneath
        /// the node passed as argument.
        /// </summary>
        /// <param name="startNode">The node which is taken as root when
        /// collecting the nodes in the visit process.</param>
        /// <param name="filter">A filter, that indicates
        /// inclusion; or null to indicate, that no filter should be applied
        /// before inclusion.</param>
        public SpiderVisitor(TemplateTreeNode startNode,
            IncludeNodeFilter<T> filter)
        {
            if (startNode == null)
            {
                throw new System.ArgumentNullException("startNode");
            }

            this.startNode = startNode;

            this.filter = filter;

            // Decided once here; the filter is readonly, so this flag cannot drift from it.
            this.doFilter = null != this.filter;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The result of visiting the tree:
        /// The list of collected nodes. Is collected anew
        /// whenever the property is queried.
        /// </summary>
        public ICollection<T> CollectedNodes
        {
            get
            {
                // Each read runs the whole traversal again and reuses the same list, so a
                // reference from an earlier read changes on the next one.
                this.collectedNodes.Clear();
                this.startNode.Accept(this);
                return this.collectedNodes;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Visits a node of type TemplateTreeNode.
        /// </summary>
        public override void Visit(TemplateTreeNode templateTreeNode)
        {
            // Unlike CheckedVisitor, this test accepts subclasses of T as well.
            if (typeof(T).IsAssignableFrom(templateTreeNode.GetType()))
            {
                if (!this.doFilter || this.filter((T)templateTreeNode))
                {
                    this.collectedNodes.Add((T)templateTreeNode);
                }
            }

            // DFS traversal.
            foreach (TemplateTreeNode child in templateTreeNode.Children)
            {
                child.Accept(this);
            }
        }

        #endregion Methods
    }
}
