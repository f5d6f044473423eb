/*
 * Edits legend items as an undoable step. Execute sends the modified data to the CompositeViewer's
 * UpdateLegend, and undo sends the source data under the same operation name. Both lists are kept
 * as given and exposed read-only.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
	internal class ModifyLegendItemCommand : AUndoableCommand
	{
		IList<LegendItemData> mModifyData = null;
		IList<LegendItemData> mSourceData = null;

		public ModifyLegendItemCommand(ITakeoffInstance takeoffInstance, IList<LegendItemData> source,IList<LegendItemData> modify)
			: base(takeoffInstance)
		{
			mSourceData = source;
			mModifyData = modify;
		}

		public override void DoExecute()
		{
			// The cast result is used without a null check, so the viewer control must be a
			// CompositeViewer when this runs.
			var viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
			viewer.UpdateLegend("MODIFYLEGENDITEM", mModifyData);
		}

		public override void Undo()
		{
			var viewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
			viewer.UpdateLegend("MODIFYLEGENDITEM", mSourceData);
		}

		public override void Redo()
		{
			// Redo goes through base.Execute instead of calling DoExecute directly.
			base.Execute();
		}

		#region properties
		public IList<LegendItemData> SourceData { get { return mSourceData; } }

		public IList<LegendItemData> ModifyData { get { return mModifyData; } }

		#endregion
	}
}
