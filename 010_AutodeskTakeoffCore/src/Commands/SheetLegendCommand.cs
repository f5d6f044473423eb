/*
 * Toggles legend visibility for the currently activated section when it is a sheet or raster. The
 * command starts disabled. Each run reads Checked, asks the sheet legend processor to apply the
 * opposite visibility, then flips Checked so the next run reverses it.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    class SheetLegendCommand:ACommand
    {
        public SheetLegendCommand(ITakeoffInstance takeoffInstance)
            :base (takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            // With no project, document manager or activated section the method returns before
            // Checked changes.
            if (mTakeoffInstance.ActiveProject == null)
                return;

            IDocumentManager documentManager = mTakeoffInstance.ActiveProject.DocumentManager;
            if (documentManager == null)
                return;

            bool visible = Checked;

            ISheetLegendProcessor sheetLegendProcessor = mTakeoffInstance.TakeoffCore.SheetLegendProcessor;
            List<string> hrefs = new List<string>();
            ISection currentSection = documentManager.ActivatedSection;
            if (currentSection == null)
                return;

            // Any other section type adds no href, so the processor gets an empty list while
            // Checked still flips below.
            if (currentSection.SectionType == SectionType.Raster || currentSection.SectionType == SectionType.Sheet)
            {
                hrefs.Add(currentSection.Href);
            }

            sheetLegendProcessor.SetLegendVisibility(hrefs, !visible);

            Checked = !visible;
        }

    }
}
