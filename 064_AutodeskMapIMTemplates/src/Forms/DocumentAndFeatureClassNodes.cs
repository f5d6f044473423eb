using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
	/// Represents the root node of a template tree view.
	/// </summary>
	public class DocumentNode : TemplateTreeNode
	{
		#region Constructors

		/// <summary>
		/// The constructor to instantiate a document node, that should appear
		/// at the root of the document with the information from the
		/// TBConnection.
		/// </summary>
		/// <param name="tbConnection">The connection to the database.</param>
		/// <param name="parentTree">the parent of the instance to construct</param>
		/// <exception cref="System.ArgumentNullException">if .parentTree
		/// or .tbConnection are null</exception>
		public DocumentNode(TBConnection tbConnection,
			TemplateTreeController parentTree)
			: base(parentTree)
		{
			// The base constructor has already run with parentTree when this check happens.
			if (parentTree == null)
			{
				throw new ArgumentNullException("parentTree");
			}

			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}

			TreeView aTreeView = parentTree.TreeView;

			// The document node must be the first root of the TreeView; constructing it on a view
			// that already has nodes throws.
			if (0 != aTreeView.Nodes.Count)
			{
				throw new ArgumentException(
					"The TreeView must not contain any nodes, when calling " +
					"this ctor", "parentTree");
			}

			string aValue = tbConnection.DocumentName;

			// A null document name becomes an empty string, so the TreeNode always gets non-null
			// text.
			if (string.IsNullOrEmpty(aValue))
			{
				aValue = string.Empty;
			}

			TreeNode tempTreeNode = new TreeNode(aValue);

			// Tag points back to this object, so code holding only a WinForms TreeNode can reach
			// its TemplateTreeNode.
			tempTreeNode.Tag = this;

			this.treeNode = tempTreeNode;

			aTreeView.Nodes.Add(tempTreeNode);
		}
		#endregion

		#region Methods

        #region Visitor related
        /// <summary>
        /// Gives the visitor the opportunity to visit this instance.
        /// </summary>
        public override void Accept(TemplateTreeVisitor treeVisitor)
        {
            treeVisitor.Visit(this);
        }
        #endregion
		#endregion
	}

	/// <summary>
	/// Encapsulates concepts for a node representing a feature class
	/// in the template tree view.
	/// </summary>
	public class FeatureClassNode : TemplateTreeNode
	{

        #region Constructors

        /// <summary>
		/// remembers the argument as a member
		/// and constructs the text 
		/// of nodes to display in the template tree view
		/// </summary>
		/// <param name="featureClass">The feature class that the node
		/// is representing.</param>
		/// <param name="parent">The parent of the node inside the
		/// template tree view.</param>
		private void CtorInit(FeatureClass featureClass, TemplateTreeNode parent)
		{
			this.featureClass = featureClass;

			// The caption is shown when it is non-empty; otherwise the node falls back to the
			// class's name.
			string name = featureClass.Caption;

			if (string.IsNullOrEmpty(name))
			{
				name = featureClass.Name;
			}

			TreeNode aTreeNode = new TreeNode(name);
			aTreeNode.Tag = this;

			this.treeNode = aTreeNode;

			// the tree node is linked to it's parents tree node now
			parent.treeNode.Nodes.Add(this.treeNode);
		}

		/// <summary>
		/// Passes the controller of the parent (if any) to the base class.
		/// </summary>
		/// <param name="parent">the parent node of this instance.</param>
		private FeatureClassNode(TemplateTreeNode parent) :
			base(parent == null ? null : parent.ParentTreeController)
		{
		}

		/// <summary>
		/// Construct a new instance of a node, that should be at a level
		/// in template tree below a parent feature class node.
		/// </summary>
		/// <param name="featureClass">The feature class, that the tree node
		/// is representing</param>
		/// <param name="parent">The parent of the new node.</param>
		/// <exception cref="System.ArgumentNullException">if parameter
		/// .parent or .featureClass is null</exception>
		public FeatureClassNode(FeatureClass featureClass,
			FeatureClassNode parent)
			: this((TemplateTreeNode)parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (featureClass == null)
			{
				throw new ArgumentNullException("featureClass");
			}

			this.CtorInit(featureClass, parent);
		}

		/// <summary>
		/// Constructs a new instance of a node, that should be at a level
		/// in template tree below a parent.
		/// The node's .FeatureClass is identified by it's ID.
		/// </summary>
		/// <param name="featureClassId">The ID of the feature class, that the
		/// tree node is representing.</param>
		/// <param name="tbConnection">The connection to the runtime data
		/// base.</param>
		/// <param name="parent">The parent of the new node; a document node
		/// or a feature class node.</param>
		/// <exception cref="System.ArgumentNullException">if parameter
		/// .parent or .tbConnection is null</exception>
		public FeatureClassNode(long featureClassId, TBConnection tbConnection,
			TemplateTreeNode parent)
			: this(parent)
		{
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}

			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			// This overload takes any TemplateTreeNode, so it checks the parent's kind here; the
			// typed overloads below get that from the compiler.
			bool parentDoc = (parent is DocumentNode);

			if (!parentDoc && !(parent is FeatureClassNode))
			{
				throw new ArgumentException(
					"Parameter has to be of type DocumentNode or " +
					"FeatureClassNode", "parent");
			}

			// An id unknown to the connection is expected to return null, and that is reported as
			// an ArgumentException on featureClassId.
			FeatureClass aFc = tbConnection.FeatureClasses[featureClassId];

			if (aFc == null)
			{
				throw new ArgumentException(
					"Paramater does not refer to a known feature class",
					"featureClassId");
			}

			this.CtorInit(aFc, parent);
		}

		/// <summary>
		/// Constructs a new instance of a node, that should be at a level
		/// in template tree below a parent feature class node.
		/// The ID is used to retrieve the feature class from the connection.
		/// </summary>
		/// <param name="featureClassId">The ID of the feature class, that the
		/// tree node is representing.</param>
		/// <param name="tbConnection">The runtime data connection that
		/// contains the class.</param>
		/// <param name="parent">The parent of the new node.</param>
		/// <exception cref="System.ArgumentNullException">if parameter
		/// .parent or .tbConnection is null</exception>
		public FeatureClassNode(long featureClassId, TBConnection tbConnection,
			FeatureClassNode parent)
			: this((TemplateTreeNode)parent)
		{
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}

			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			FeatureClass aFc = tbConnection.FeatureClasses[featureClassId];

			if (aFc == null)
			{
				throw new ArgumentException(
					"Paramater does not refer to a known feature class",
					"featureClassId");
			}

			this.CtorInit(aFc, parent);
		}

		/// <summary>
		/// Constructs a new instance of a node, that should be at a level
		/// in template tree below a document node.
		/// The ID is used to retrieve the feature class from the connection.
		/// </summary>
		/// <param name="featureClassId">The ID of the feature class, that the
		/// tree node is representing.</param>
		/// <param name="tbConnection">The runtime data connection that
		/// contains the class.</param>
		/// <param name="parent">The parent of the new node.</param>
		/// <exception cref="System.ArgumentNullException">if parameter
		/// .parent or .tbConnection is null</exception>
		public FeatureClassNode(long featureClassId, TBConnection tbConnection,
			DocumentNode parent) : this((TemplateTreeNode)parent)
		{
			if (tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}

			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			FeatureClass aFc = tbConnection.FeatureClasses[featureClassId];

			if (aFc == null)
			{
				throw new ArgumentException(
					"Paramater does not refer to a known feature class",
					"featureClassId");
			}

			this.CtorInit(aFc, parent);
		}

		/// <summary>
		/// Constructs a new instance of a node, that should be at a level
		/// in template tree below a document node.
		/// </summary>
		/// <param name="featureClass">The feature class, that the tree node
		/// is representing.</param>
		/// <param name="parent">The parent of the new node.</param>
		/// <exception cref="System.ArgumentNullException">if parameter
		/// .parent or .featureClass is null</exception>
		public FeatureClassNode(FeatureClass featureClass, DocumentNode parent)
			: this((TemplateTreeNode)parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (featureClass == null)
			{
				throw new ArgumentNullException("featureClass");
			}

			this.CtorInit(featureClass, parent);
		}
        #endregion

        #region Methods

        #region Visitor related
        /// <summary>
        /// Gives the visitor the opportunity to visit this instance.
        /// </summary>
        public override void Accept(TemplateTreeVisitor treeVisitor)
        {
            treeVisitor.Visit(this);
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// The feature class, this node is representing.
        /// </summary>
        public FeatureClass FeatureClass
		{
			get
			{
				return this.featureClass;
			}
		}

        #endregion

        #region Fields
        private FeatureClass featureClass;
        #endregion
    }
}
