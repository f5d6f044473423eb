/*
 * Compares the active sheet against a sheet chosen in a dialog and records the differences as an
 * undoable comparison result. OnCommand first settles which section to compare and activates it.
 * It then saves the project and copies its local file to a ".cmp" file, which is passed to the
 * dialog. The comparison runs on the CompositeViewer the dialog filled, and that viewer is closed
 * and disposed whether or not the dialog was confirmed. The result is named from the source file
 * and sheet and pushed as a CreateSheetComparisonResultCmd.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using System.Windows.Forms;
using System.IO;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Commands.Undoable.Compare;
using Autodesk.Takeoff.Core.Compare.UI;
using Autodesk.Takeoff.Core.Compare;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class CreateSheetCompareCmdHandler : CmdHandler
    {
        public CreateSheetCompareCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {           
        }

        public override void OnCommand(CmdContext context)
        {
            // The section is chosen in this order: the context's compare document, then the
            // focused document element, then the activated section.
            ISection section = null;
            CreateComparisonCmdContext currentContext = context as CreateComparisonCmdContext;
            if (currentContext != null)
            {
                section = currentContext.CompareDocument as ISection;
            }
            
            ITakeoffProject takeoffProject = TakeoffInstance.ActiveProject;
            if (takeoffProject == null)
            {
                return;
            }
            if (section == null)
            {
                section = takeoffProject.DocumentManager.FocusedElement as ISection;
            }
            ISection activeSection = takeoffProject.DocumentManager.ActivatedSection;
            if (activeSection == null)
            {
                // Without an activated section there is nothing to compare against, so the command
                // ends before any file work.
                return;
            }
            if (section == null)
            {
                section = activeSection;
            }
            else if (section != activeSection)
            {
                // ActivateAndWait blocks until the chosen section is active, before the project is
                // saved and copied.
                takeoffProject.DocumentManager.ActivateAndWait(section);
            }

            if (TakeoffInstance.ActiveProject != null)
            {
                // Saving first means the copy made next holds the project's current state.
                TakeoffInstance.ActiveProject.Save(false);
            }
            string projectCopy = TakeoffInstance.ActiveProject.LocalFilePath + ".cmp";
            // I/O and access errors while replacing the copy are ignored, and the dialog still
            // opens with the .cmp path.
            try
            {
                if (File.Exists(projectCopy))
                {
                    File.Delete(projectCopy);
                }
                File.Copy(TakeoffInstance.ActiveProject.LocalFilePath, projectCopy, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            CompositeViewer compositeViewer = new CompositeViewer();
            CompareDialog compareDlg = new CompareDialog(TakeoffInstance, compositeViewer, projectCopy);
            IList<DifferenceItem> diffItems = null;
            // A cancelled dialog leaves diffItems null, which ends the command once the viewer has
            // been released.
            if (compareDlg.ShowDialog() == DialogResult.OK)
            {
                diffItems = TakeoffInstance.TakeoffCore.CompareProcessor.Compare(compositeViewer);
            }

            // A source path equal to the .cmp copy means the user compared against this same
            // project, so the project's FilePath is used as the source name instead of the
            // temporary copy.
            bool isThisProject = ((compositeViewer.SourcePath == projectCopy) ? true : false);
            string srcProject = isThisProject ? TakeoffInstance.ActiveProject.FilePath : compositeViewer.SourcePath;
            string sheetName = compositeViewer.GetSectionTile(compositeViewer.CurrentSectionHref);

            compositeViewer.CloseFile();
            compositeViewer.Dispose();

            if (diffItems == null)
            {
                return;
            }

            // Example: a source file "Site.prj" and sheet title "A1" give the resource text
            // followed by "Site : A1"; GetNameForComparison then derives the stored name from this
            // text and the section href.
            string compareName = Properties.Resources.STR_COMPARE_VERSUS + Path.GetFileNameWithoutExtension(srcProject) + " : " + sheetName;
            string comparisonSheetName = TakeoffInstance.TakeoffCore.CompareProcessor.GetNameForComparison(section.Href, compareName);
            
            SheetComparisonResult sheetCompareResult = null;
            // The this-project constructor leaves out the source path; the other form records it.
            if (isThisProject)
            {
                sheetCompareResult = new SheetComparisonResult(comparisonSheetName, section.Href, sheetName, DateTime.Now);
            }
            else
            {
                sheetCompareResult = new SheetComparisonResult(comparisonSheetName, section.Href, srcProject, sheetName, DateTime.Now);
            }
            foreach (DifferenceItem diffItem in diffItems)
            {
                // Each difference is tagged with the compared section's href and added under its
                // Type.
                diffItem.URI = section.Href;
                sheetCompareResult.Differences.Add(diffItem.Type, diffItem);
            }

            UndoableCommandBlock undoableCommandBlock = new UndoableCommandBlock();
            
            CreateSheetComparisonResultCmd createCmd = new CreateSheetComparisonResultCmd(TakeoffInstance, sheetCompareResult);
            PushCommand(createCmd);

            // The temporary copy is removed after the command is pushed, again ignoring I/O and
            // access errors.
            try
            {
                if (File.Exists(projectCopy))
                {
                    File.Delete(projectCopy);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
