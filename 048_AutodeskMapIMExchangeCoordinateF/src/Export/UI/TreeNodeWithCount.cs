using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI
{
    /// <summary>
    /// TreeNodeWithCount extends the standard node with a special text.
    /// </summary>
    internal class TreeNodeWithCount : TreeNode
    {
        /// <summary>
        /// While this is null or empty, UpdateText leaves Text unchanged.
        /// </summary>
        private string rowText;

        /// <summary>
        /// Null counts direct children only. Otherwise the count covers nodes anywhere in the
        /// subtree whose Tag is exactly this type.
        /// </summary>
        private Type tagCountType;

        /// <summary>
        /// Text stays unset until RowText is assigned.
        /// </summary>
        public TreeNodeWithCount()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeWithCount"/> class.
        /// </summary>
        /// <param name="rowText">The row text.</param>
        public TreeNodeWithCount(string rowText)
        {
            this.rowText = rowText;
            this.UpdateText();
        }

        /// <summary>
        /// Gets or sets the type of the tag count.
        /// </summary>
        /// <value>The type of the tag count.</value>
        public Type TagCountType
        {
            get
            {
                return tagCountType;
            }

            set
            {
                tagCountType = value;
                UpdateText();
            }
        }

        /// <summary>
        /// Gets or sets the row text of the node.
        /// </summary>
        /// <value>The row text.</value>
        public string RowText
        {
            get
            {
                return rowText;
            }

            set
            {
                rowText = value;
                UpdateText();
            }
        }

        /// <summary>
        /// Updates the text.
        /// </summary>
        public void UpdateText()
        {
            if (!string.IsNullOrEmpty(rowText))
            {
                // The template receives the row text as the first argument and the count as the
                // second.
                this.Text = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.TreeNodeWithCountTemplate,
                    rowText,
                    GetCount());
            }
        }

        /// <summary>
        /// Gets the count of children with special tag.
        /// </summary>
        /// <returns>Count of corresponding child nodes.</returns>
        private int GetCount()
        {
            int count = 0;
            if (tagCountType == null)
            {
                // Grandchildren are not counted. For example, 2 children with 3 children each
                // gives a count of 2.
                count = this.Nodes.Count;
            }
            else
            {
                // The walk starts at this node, so its own Tag is counted if it matches.
                GetCountOfType(this, ref count);
            }

            return count;
        }

        /// <summary>
        /// Gets the count of children of <see cref="tagCountType"/>.
        /// </summary>
        /// <param name="node">The parent node.</param>
        /// <param name="count">The count.</param>
        private void GetCountOfType(TreeNode node, ref int count)
        {
            // This is an exact type match. Tags of derived types are not counted.
            if (node.Tag != null && node.Tag.GetType().Equals(tagCountType))
            {
                count++;
            }

            foreach (TreeNode child in node.Nodes)
            {
                GetCountOfType(child, ref count);
            }
        }
    }
}
