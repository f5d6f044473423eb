/*
 * Selects every takeoff entity in the current section. The section href from the instance editor
 * is wrapped in a one-element list, the entity processor collects that section's entities, and the
 * selection set receives them.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
	/// <summary>
	/// Summary description for SelectAllInstancesCommand.
	/// </summary>
	internal class SelectAllInstancesCommand : ACommand
	{
		#region Constructors

		public SelectAllInstancesCommand( ITakeoffInstance takeoffInstance) : base( takeoffInstance)
		{
			Enabled = false;
		}

		#endregion
		
		public override void DoExecute()
		{
			IList<ITakeoffEntity> selectedEntities = new List<ITakeoffEntity>();
            IList<string> currentSectionHref = new List<string>();
            currentSectionHref.Add( mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref);
			// selectedEntities is passed by ref, so the processor may fill or replace the list
			// before it is selected.
			mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(currentSectionHref, ref selectedEntities);
            mTakeoffInstance.TakeoffCore.SelectionSet.Select(selectedEntities);
		}

	}
}
