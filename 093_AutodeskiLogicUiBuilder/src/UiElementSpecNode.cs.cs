/*
 * Wraps a tree node so that a font or text location can be applied to every node below it.
 * ApplyRecursive walks the child nodes depth-first and wraps each one as it goes. It applies the
 * action at every level except the starting node. UiSpecElementAttributes carries the single value
 * being applied, built from either a font or a location.
 */
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    internal class UiElementSpecNode
    {
        TreeListNode treeListNode;
        public UiElementSpecNode(TreeListNode node)
        {
            this.treeListNode = node;
        }
        public void SetFontRecursive(Font font)
        {
            ApplyRecursive(SetFont, 0, this, new UiSpecElementAttributes(font));
        }
        public void SetTextLocationRecursive(Locations location)
        {
            ApplyRecursive(SetTextLocation, 0, this, new UiSpecElementAttributes(location));
        }
        /// <summary>
        /// The level starts at 0 and the start node is skipped. For a root with two children that
        /// each have one child, the action runs four times and never on the root.
        /// </summary>
        static void ApplyRecursive(Action<UiElementSpecNode, UiSpecElementAttributes> action, int level, UiElementSpecNode specNode, UiSpecElementAttributes value)
        {
            if (level != 0)
            {
                action(specNode, value);
            }
            foreach (var childObj in specNode.treeListNode.Nodes)
            {
                UiElementSpecNode childNode = new UiElementSpecNode((TreeListNode)childObj);
                ApplyRecursive(action, level + 1, childNode, value);
            }
        }
        static void SetFont(UiElementSpecNode specNode, UiSpecElementAttributes attribs)
        {
            // Both the element's own font and, for containers, the font of its contents are set to
            // the same Font.
            specNode.UiElement.Font.Font = attribs.Font;
            UiElementContainer container = specNode.UiElement as UiElementContainer;
            if (container != null)
            {
                container.ContentsFont.Font = attribs.Font;
            }
        }
        static void SetTextLocation(UiElementSpecNode specNode, UiSpecElementAttributes attribs)
        {
            // Only UiControl elements have a text location. Other elements are passed over without
            // error.
            UiControl control = specNode.UiElement as UiControl;
            if (control != null)
            {
                control.TextLocation = attribs.TextLocation;
            }
            UiElementContainer container = specNode.UiElement as UiElementContainer;
            if (container != null && attribs.Font != null)
            {
                container.ContentsFont.Font = attribs.Font;
            }
        }

        /// <summary>
        /// Null when the node's tag is not a UiElement.
        /// </summary>
        internal UiElement UiElement { get { return this.treeListNode.Tag as UiElement; } }
    }
    internal class UiSpecElementAttributes
    {
        public readonly Font Font;
        public readonly Locations TextLocation;
        public UiSpecElementAttributes(Font font)
        {
            this.Font = font;
        }
        public UiSpecElementAttributes(Locations textLocation)
        {
            this.TextLocation = textLocation;
        }
    }
}
