/*
 * Undoably replaces the entity database IDs held by a zone. The constructor copies the zone's
 * current IDs before anything changes. DoExecute applies the new IDs and Undo applies the copy.
 * Both then raise a ModifyZone event listing this single zone.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute]
    public class ModifyZoneCommand : AChangeModifiedTimeCmd
    {
        private IZone mZone = null;
        private ICollection<int> mNewEntitiesId = null;
        private IEnumerable<int> mOldEntitiesId = null;

        public ModifyZoneCommand(ITakeoffInstance takeoffInstance, IZone zone, ICollection<int> newEntitiesId)
            : base(takeoffInstance, false, true, false)
        {
            mZone = zone;
            // The new IDs are kept by reference, so later changes to the caller's collection show
            // up when the command runs.
            mNewEntitiesId = newEntitiesId;
            // Copied into a new List so that applying the new IDs cannot alter what Undo restores.
            mOldEntitiesId = new List<int>(zone.EntityDBIds);
        }

        public override void DoExecute()
        {
            mZone.UpdateEntitiesId(mNewEntitiesId);
            IList<IZone> zones = new List<IZone>();
            zones.Add(mZone);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("ModifyZone", new ZoneEventArgs(zones));
        }

        public override void Undo()
        {
            mZone.UpdateEntitiesId(mOldEntitiesId);
            IList<IZone> zones = new List<IZone>();
            zones.Add(mZone);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("ModifyZone", new ZoneEventArgs(zones));
        }

        public override void Redo()
        {
            // Redo goes through Execute instead of calling DoExecute directly.
            Execute();
        }
    }
}
