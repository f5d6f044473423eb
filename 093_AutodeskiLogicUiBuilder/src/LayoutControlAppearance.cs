/*
 * Applies fonts to layout groups and items, and copies inherited appearance from a tree node's
 * parent element onto the node's own element. Setting a group's font also sets it on the tabbed
 * group that holds the group and on that tabbed group's page headers, both normal and hot-tracked,
 * so the tabs match the group. Setting an item's font covers its caption, its control and, for a
 * combo box, the drop-down list.
 */
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using DrawingFont = System.Drawing.Font;
using WinFormsControl = System.Windows.Forms.Control;

namespace Autodesk.iLogic.UiBuilder
{
    using DevExpress.XtraEditors;

    using DevExpress.XtraLayout;

    internal static class LayoutControlAppearance
    {
        internal static void SetFont(LayoutControlGroup group, DrawingFont font)
        {
            group.AppearanceGroup.Font = font;
            if (group.IsInTabbedGroup)
            {
                TabbedGroup parent = group.ParentTabbedGroup;
                if (parent != null)
                {
                    parent.AppearanceGroup.Font = font;
                    PageAppearance pageAppearance = parent.AppearanceTabPage;
                    pageAppearance.Header.Font = font;
                    pageAppearance.HeaderHotTracked.Font = font;
                }
            }
        }

        internal static void SetFont(LayoutControlItem controlItem, WinFormsControl control, DrawingFont font)
        {
            controlItem.AppearanceItemCaption.Font = font;
            if (control != null)
            {
                control.Font = font;

                var combo = control as DevExpress.XtraEditors.ComboBoxEdit;
                if (combo != null)
                {
                    combo.Properties.AppearanceDropDown.Font = font;
                }
            }
        }

        /// <summary>
        /// Takes the parent element's FontForChildren and TextLocationForChildren and applies them
        /// to the node's element. Nothing changes for a root node, or when either node's Tag is not
        /// a UiElement.
        /// </summary>
        internal static void SetAppearanceFromParent(TreeListNode node)
        {
            if (node.ParentNode == null)
            {
                return;
            }
            var ucontrol = node.Tag as UiElement;
            if (ucontrol == null)
            {
                return;
            }
            var parentTag = node.ParentNode.Tag as UiElement;
            if (parentTag == null)
            {
                return;
            }
            DrawingFont font = parentTag.FontForChildren;
            ucontrol.Font.Font = font;

            // A container also passes the same font on to its contents, in addition to taking it
            // itself.
            var container = ucontrol as UiElementContainer;
            if (container != null)
            {
                container.ContentsFont.Font = font;
            }

            // Text location is set on the element itself only when it is a UiControl. For a
            // container it is set on the contents.
            var c2 = ucontrol as UiControl;
            if (c2 != null)
            {
                c2.TextLocation = parentTag.TextLocationForChildren;
            }
            if (container != null)
            {
                container.ContentsTextLocation = parentTag.TextLocationForChildren;
            }
        }
    }
}
