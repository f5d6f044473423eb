/*
 * Groups a table's attributes under one node. Its text is the attributes resource template
 * formatted with the number of attributes that pass the filter. It also adds a command to create a
 * new attribute.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
    [Serializable]
    public class AttributesTreeNode : GenericCollectionTreeNode<TableAttributeNode, AttributeTreeNode>
    {
        public AttributesTreeNode([NotNull] ObservableCollection<TableAttributeNode> attributeNodes, [NotNull] Func<object, bool> itemFilter)
            : base(attributeNodes, itemFilter, Autodesk.IndustryModelEditor.Properties.Resources.RepresentationOfAttributes, IconNames.Layers)
        { }


        public override int HierarchicalSortOrder
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// Called by the base class for every item that passes the filter, both on refresh and when
        /// items are added.
        /// </summary>
        protected override AttributeTreeNode CreateNewTreeNode(TableAttributeNode node)
        {
            return new AttributeTreeNode(node, this.ItemFilter);
        }

        [TreeNodeMenuItem("CreateAttribute", "MenuItemCreateAttribute", MenuItemGroup.New, ShortCutKeys = Keys.Alt | Keys.A, DisplayIndex = 45)]
        [UsedImplicitly]
        public void AddAttribute([NotNull] object sender, [NotNull] MenuItemEventArgs args)
        {
            if (args.DeclareEnableStatus)
                return;

            var newItem = new TableAttributeNode();
            newItem.InitWithValidatingValues();

            // Adding to Collection is enough: the base class's change handler creates and inserts
            // the child node and updates the count in the text.
            this.Collection.Add(newItem);
        }
    }
}
