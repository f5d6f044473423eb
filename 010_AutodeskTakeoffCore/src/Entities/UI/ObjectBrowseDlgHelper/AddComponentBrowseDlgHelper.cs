using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
    /// <summary>
    /// Offers the project's items as components of an assembly item: the assembly itself is not
    /// listed, and the items it already holds as components are listed but cannot be ticked.
    /// </summary>
    internal class AddComponentBrowseDlgHelper : EntityTreeItemBrowseDlgHelper
    {
        private IList<ITakeoffEntity> mUnselectableEntities;

        public AddComponentBrowseDlgHelper(ITakeoffItem assemblyItem, ITakeoffEntity rootEntity, IList<ITakeoffEntity> unselectableEntities)
            : base(assemblyItem, rootEntity)
        {
            mUnselectableEntities = unselectableEntities ?? new List<ITakeoffEntity>();
        }

        public override bool IsUnselectable(ITakeoffItem item)
        {
            return mUnselectableEntities.Contains(item);
        }
    }
}
