/*
 * Fills an object browse dialog from the root entity alone, ignoring the focused entity; a null
 * dialog or a null root leaves the dialog untouched.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
    class SearchTakeoffItemBrowseDlgHelper : EntityTreeItemBrowseDlgHelper
    {
        public SearchTakeoffItemBrowseDlgHelper(ITakeoffEntity focusedEntity, ITakeoffEntity rootEntity)
            :base(focusedEntity,rootEntity)
        {
        }

        public override void Populate(ObjectBrowseDlg dlg)
        {
            if (dlg == null)
                return;
            
            if (RootEntity != null)
                dlg.Populate(RootEntity, null);

        }
    }
}
