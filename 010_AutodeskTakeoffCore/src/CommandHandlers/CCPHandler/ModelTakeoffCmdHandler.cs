/*
 * Runs a model takeoff for the active project, but only after checking that the instance, project,
 * document manager and activated section all exist and that the section is a model section;
 * otherwise it exits silently or warns.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
	internal class ModelTakeoffCmdHandler : CmdHandler
	{
		public ModelTakeoffCmdHandler(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance){}

		public override void OnCommand(CmdContext context)
		{
            if (TakeoffInstance == null || TakeoffInstance.ActiveProject == null || TakeoffInstance.ActiveProject.DocumentManager == null ||
                TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection == null)
                return;

            // A non-model section gets a warning box and no takeoff.
            if (TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.SectionType != SectionType.Model)
            {
                ErrMsgReporter.ShowExcliamMsgBox(Properties.Resources.STR_MODELTAKEOFF_WARNING);
                return;
            }

		    TakeoffInstance.TakeoffCore.DoModelTakeoff();
		}
	}
}
