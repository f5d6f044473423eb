/*
 * Menu item attribute for tree nodes that adds no members of its own; each constructor hands its
 * arguments unchanged to the matching MenuItemAttribute constructor.
 */
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    public class TreeNodeMenuItemAttribute : MenuItemAttribute
    {
        public TreeNodeMenuItemAttribute([CanBeNull] string key, [CanBeNull] string captionResourcesName) : base(key, captionResourcesName)
        {
        }

        /// <summary>
        /// Variant that also forwards a MenuItemGroup.
        /// </summary>
        public TreeNodeMenuItemAttribute([CanBeNull] string id,
                                         [CanBeNull] string resourceString,
                                         MenuItemGroup group) : base(id, resourceString, group)
        {
        }
    }
}
