using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
	/// <summary>
	/// Command to delete a zone.
	/// </summary>
	[DataOperation]
	public class DeleteZoneCommand : AChangeModifiedTimeCmd
    {
		/// <summary>
		/// This zone is held for the command's lifetime, so undo and redo act on the same object.
		/// </summary>
		private IZone mZone;

		/// <summary>
		/// Constructor to create a new instance from given zone
		/// </summary>
		/// <param name="takeoffInstance">instance of takeoff</param>
		/// <param name="zone">The zone to delete</param>
        public DeleteZoneCommand(ITakeoffInstance takeoffInstance, IZone zone)
            : base(takeoffInstance, false, true, false)
		{
			mZone = zone;
		}

		/// <summary>
		/// The execute function called when a new command is executed.
		/// </summary>
		public override void DoExecute()
		{
            // The zone is removed first and listeners are notified after, so handlers of
            // DeleteZone see the zone already gone.
            TakeoffInstance.TakeoffCore.ZoneProcessor.RemoveZone(mZone);

            IList<IZone> deletedZoneList = new List<IZone>();
            deletedZoneList.Add(mZone);
            this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(TakeoffCoreEvents.DeleteZone, new ZoneEventArgs(deletedZoneList));
		}

		/// <summary>
		/// The function to undo the function.
		/// </summary>
		public override void Undo()
		{
            TakeoffInstance.TakeoffCore.ZoneProcessor.AddZone(mZone);

            IList<IZone> newZoneList = new List<IZone>();
            newZoneList.Add(mZone);
			// Listeners receive CreateZone on undo, so views add the zone back.
			this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(TakeoffCoreEvents.CreateZone, new ZoneEventArgs(newZoneList));
		}

		/// <summary>
		/// The function to redo the action
		/// </summary>
		public override void Redo()
		{
			// Redo runs the full Execute path again, not just DoExecute.
			this.Execute();
		}
	}
}
