/*
 * Switches the visibility of one difference type in a comparison result as an undoable command.
 * DoExecute swaps the stored value with the current flag, saves the result and raises
 * ComparisonResultModified, so Undo and Redo simply run it again.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.Compare
{
	[DataOperation]
    public class ModifyComparisonVisibleCmd : AUndoableCommand
	{
		#region Private Fields
		private IComparisonResult mComparisonResult;
		private IDocumentEventManager mDocumentEventManager;

		private  DifferenceType mType;
		private bool mValue; 

		#endregion	// Private Fields
		#region Constructor
		public ModifyComparisonVisibleCmd(ITakeoffInstance takeoffInstance, IComparisonResult comparison, DifferenceType type, bool newValue)
			: base(takeoffInstance, false, true, false)
		{
			mDocumentEventManager = takeoffInstance.TakeoffCore.DocumentEventManager;
			mComparisonResult = comparison;
			mType = type;
			mValue = newValue;
		}

		#endregion	// Constructor

		#region IUndoableCommand Interface Implementation Methods

		/// <summary>
		/// Do Execute.
		/// </summary>
		public override void DoExecute()
		{
			if (mComparisonResult.Differences.ContainsKey(mType))
			{
				// Example: Visible is true and mValue is false. Execute sets Visible to false and
				// keeps true, then undo restores true and keeps false. When the type is missing
				// from Differences nothing changes, including mValue, and no event is raised.
				bool old = mComparisonResult.Differences[mType].Visible;
				mComparisonResult.Differences[mType].Visible = mValue;
				mValue = old;
				mComparisonResult.StoreInDatabase(base.TakeoffInstance.ActiveProject.ActiveDbConnection); 
                ((IEventNotifier)mDocumentEventManager).Notify("ComparisonResultModified",
                    new ComparisonResultEventArgs(mComparisonResult)); 
			}
		}

		public override void Undo()
		{
			this.DoExecute();
		}

		public override void Redo()
		{
			this.DoExecute();
		}

		#endregion // IUndoableCommand Interface Implementation Methods

	}
}
