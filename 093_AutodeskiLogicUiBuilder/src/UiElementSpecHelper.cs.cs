/*
 * Small helpers for the element tree. They build the two cell values of a default tree row,
 * replace a picture control with a picture source when it sits under a picture folder or source,
 * and escape ampersands for label text.
 */
using System;

using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    internal static class UiElementSpecHelper
    {
        internal static object[] DefaultTreeListRow(UiElementSpec uiSpec)
        {
            object[] values = new object[2];
            values[0] = uiSpec.DisplayName;
            values[1] = uiSpec.InventorObjectDisplayName;
            return values;
        }

        /// <summary>
        /// A PictureControl whose parent tag is a PictureFolder or PictureSource is turned into a
        /// new PictureSource built from it. Every other case returns the input unchanged.
        /// </summary>
        internal static UiElement AdjustType(UiElement newSpec, TreeListNode parentNode)
        {
            if (parentNode != null)
            {
                PictureControl ruleSpec = newSpec as PictureControl;
                if (ruleSpec != null)
                {
                    PictureFolder pictureFolderSpec = parentNode.Tag as PictureFolder;
                    PictureSource pictureSourceSpec = parentNode.Tag as PictureSource;

                    if (pictureFolderSpec != null || pictureSourceSpec != null)
                    {
                        return new PictureSource(ruleSpec);
                    }
                }
            }
            return newSpec;
        }

        internal static bool AdjustType(TreeListNode node)
        {
            if (node.ParentNode != null)
            {
                UiElement uiElementSpec = node.Tag as UiElement;
                UiElement newSpec = AdjustType(uiElementSpec, node.ParentNode);
                // This is a reference comparison, so true means the tag was replaced by a new
                // object.
                if (newSpec != uiElementSpec)
                {
                    node.Tag = newSpec;
                    return true;
                }
            }
            return false;
        }

        internal static string TextForLabel(string text)
        {
            // For example, "A&B" becomes "A&&B", so WinForms shows a literal ampersand instead of
            // treating it as a mnemonic marker.
            if (text.IndexOf('&') >= 0)
            {
                return text.Replace("&", "&&");
            }
            return text;
        }
    }
}
