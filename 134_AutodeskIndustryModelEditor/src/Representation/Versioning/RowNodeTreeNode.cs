namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    using System;
    using System.Windows.Forms;

    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Forms.UserControls.Representation;
    using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
    using Autodesk.Map.IM.Forms.UserControls.Utils;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Update.Xml;

    using JetBrains.Annotations;

    /// <summary>
    /// Tree node representation for representation of row node in an
    /// XPathDocument.
    /// </summary>
    [Serializable]
    public class RowNodeTreeNode : Representation.GenericTreeNode<RowNode>, IPaste<CellNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowNodeTreeNode"/> class with a
        /// row XML node as the item.
        /// </summary>
        /// <param name="item"> The row node to be represented by this tree node. </param>
        /// <param name="childrenFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <remarks>
        /// <paramref name="item"/> cannot be null.
        /// </remarks>
        /// <contract>
        /// <requires name="item" condition="not null"/>
        /// <requires name="childrenFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        public RowNodeTreeNode([NotNull] RowNode item, [NotNull] Func<object, bool> childrenFilter)
            : base(item, childrenFilter, GetRepresentation)
        {
            this.SelectedImageIndex = this.ImageIndex = ImageListProvider.GetImageIndex(IconNames.EditDataTable.ToString());
        }

        /// <summary>
        /// Returns text representation of a row, based on the value of its primary key attribute.
        /// </summary>
        /// <param name="node"> The row to be represented. </param>
        /// <param name="childrenFilter">
        /// A method which is given items such as subnodes (<see cref="TagNodes"/>). It provides user-defined node filtering.
        /// </param>
        /// <returns> The node text as a string. </returns>
        /// <contract>
        /// <requires name="node" condition="not null"/>
        /// <requires name="childrenFilter" condition="not null"/>
        /// <ensures condition="not null"/>
        /// </contract>
        [NotNull]
        private static string GetRepresentation([NotNull] RowNode node, [NotNull] Func<object, bool> childrenFilter)
        {
            // The label shows the primary key's value when one exists; otherwise it falls back to
            // a generic row text.
            TableAttributeNode attributeID = node.GetPrimaryKeyAttributeNode();
            if (attributeID != null)
            {
                foreach (var cell in node.Cells)
                {
                    // The attribute name is matched case-insensitively, so "ID" and "id" count as
                    // the same column.
                    if (string.Equals(attributeID.Name, cell.AttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The first matching cell wins; later duplicates with the same attribute
                        // name are ignored.
                        return string.Format(Autodesk.IndustryModelEditor.Properties.Resources.ItemDisplayTextRow01, attributeID.Name, cell.Value);
                    }
                }
            }

            // Also used when a primary key exists but no cell belongs to it.
            return Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfRow;
        }

        /// <summary>
        /// Gets a number by which sorting in hierarchical views is applied, smaller numbers come first.
        /// </summary>
        /// <value>A zero or positive value.</value>
        /// <contract></contract>
        public override int HierarchicalSortOrder
        {
            get
            {
                // Shares 150000 with the row collection node.
                return 150000;
            }
        }

        /// <summary>
        /// Returns true if node can receive a copied or cut node.
        /// </summary>
        /// <returns>True if the clipboard contains a valid CellNode; Otherwise false.</returns>
        /// <contract>
        /// </contract>
        public override bool CanPaste()
        {
            // Only a CellNode on the clipboard allows pasting into a row.
            if (ClipboardHelper.ClipboardContainsData<CellNode>())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// If node can be copied or cut to the clipboard it will be pasted into RowNodeTreeNode.
        /// </summary>
        /// <param name="sender">The sender of this operation.</param>
        /// <param name="args">The event argument containing the parameters of the operation.</param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("Paste", "MenuItemPaste", MenuItemGroup.Paste, ShortCutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)]
        public override void Paste([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
            {
                // The menu item is enabled only while the clipboard holds a CellNode; nothing is
                // pasted during the query.
                args.EnableMenuItem = this.CanPaste();
                return;
            }

            var cellNode = ClipboardHelper.GetData<CellNode>();
            // Reading the clipboard can still return null, so the paste is skipped quietly instead
            // of failing.
            if (cellNode != null)
            {
                this.Paste(cellNode);
            }
        }

        /// <summary>
        /// This method pastes a specific XML node into this node. An appropriate
        /// position for this node is calculated.
        /// </summary>
        /// <param name="newNode"> The new node to be pasted after this node. </param>
        /// <exception cref="System.InvalidOperationException">
        /// No valid position could be found.
        /// </exception>
        /// <contract>
        /// <requires name="newNode" condition="not null"/>
        /// </contract>
        public void Paste([NotNull] CellNode newNode)
        {
            // we need to clone this node before inserting it so the it is in both versions.
            newNode = (CellNode)newNode.Clone();
            // The clone is adjusted before it is initialised and added, so the added cell is a
            // separate object from the clipboard's copy.
            this.FixOperationBeforePaste(newNode);
            // Validating values are initialised after the fix-up and before the add, so observers
            // only ever see a complete cell.
            newNode.InitWithValidatingValues();
            this.Item.Cells.Add(newNode);
        }

        /// <summary>
        /// The XML update node will be deleted as soon as this method is called.
        /// </summary>
        /// <param name="sender"> The sender of this operation. </param>
        /// <param name="args"> The event argument containing the parameters of the operation. </param>
        /// <contract>
        /// <requires name="sender" condition="not null"/>
        /// <requires name="args" condition="not null"/>
        /// </contract>
        [TreeNodeMenuItem("DeleteNode", "MenuItemDelete", MenuItemGroup.Edit, DisplayIndex = 160, ShortCutKeys = System.Windows.Forms.Keys.Delete)]
        [UsedImplicitly]
        public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            // An enable-status query must not delete the row.
            if (args.DeclareEnableStatus)
            {
                return;
            }

            // Deleting the row removes it from the model; the tree follows the collection.
            this.Item.Delete();
        }
    }
}
