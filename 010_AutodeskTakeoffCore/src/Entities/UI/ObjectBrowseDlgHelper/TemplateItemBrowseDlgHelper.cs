using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
    /// <summary>
    /// Offers the project's items as the template items that selected model items are assigned
    /// to (or selected objects are moved under), starting from the entity tree's root.
    /// </summary>
    internal class TemplateItemBrowseDlgHelper : EntityTreeItemBrowseDlgHelper
    {
        public TemplateItemBrowseDlgHelper(ITakeoffEntity focusedEntity, ITakeoffEntity rootEntity)
            : base(focusedEntity, rootEntity)
        {
        }
    }
}
