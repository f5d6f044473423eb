/*
 * Handles the import-file command by collecting file paths, either from a multi-select import
 * dialog that opens in the last import directory or from an ImportFileContext. Any path list is
 * then wrapped, together with a design review command, into an ImportFileCommand inside one
 * UndoableCommandBlock and pushed. A context also supplies the target element, add style and
 * folder flag; the dialog path uses fixed defaults for these.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    internal class ImportFileCmdHandler : CmdHandler
    {
        public ImportFileCmdHandler(ITakeoffInstance takeoffInstance)
            :
            base(takeoffInstance)
        { }

        public override void OnCommand(Common.Interfaces.CmdContext context)
        {
            IList<string> fileNameLists = new List<string>();
            // The `as` cast turns a null context or a context of any other type into null, and
            // either case falls through to the dialog branch.
            ImportFileContext importFilecontext = context as ImportFileContext;
            if (importFilecontext == null)
            {
                Autodesk.Takeoff.Core.Framework.FileImportDlg fileDialog =
                    new Framework.FileImportDlg(this.TakeoffInstance);
                fileDialog.Multiselect = true;
                fileDialog.FileName = string.Empty;
                fileDialog.InitialDirectory = this.TakeoffInstance.TakeoffSettings.ImportDialogLastDirectory;

                // If the dialog is cancelled, the list stays empty, and the empty-list check below
                // ends the command.
                if (fileDialog.ShowImportDialog(this.TakeoffInstance.TakeoffForm.Form) == System.Windows.Forms.DialogResult.OK)
                {
                    string[] fileNames = fileDialog.GetFileNames();
                    foreach (string name in fileNames)
                    {
                        fileNameLists.Add(name);
                    }
                }
            }
            else
            {
                // The context's list is used as it stands and may be null; the check below covers
                // that case.
                fileNameLists = importFilecontext.FileList;  
            }

            // With no files nothing is built or pushed, so the command leaves no entry for undo.
            if (fileNameLists == null || fileNameLists.Count == 0)
            {
                return;
            }

            if (fileNameLists != null &&
                fileNameLists.Count > 0)
            {
                //Create the progress change form
                ExtractPropertiesProgressChangeForm progressChangeForm = new ExtractPropertiesProgressChangeForm(this.TakeoffInstance);
                UndoableCommandBlock command = new UndoableCommandBlock();
                Commands.DesignReviewCommand designReveiwCommand = new DesignReviewCommand(this.TakeoffInstance, false, true, false);

                Common.Interfaces.Documents.IDocumentElement targetElement = null;
                // No target: the files are appended to the document tree (AsChild, this version's name
                // for adding under the target, the root when there is none).
                Autodesk.Takeoff.Common.Interfaces.Documents.PasteStyle addStyle = Common.Interfaces.Documents.PasteStyle.AsChild;
                // Dialog-path defaults: no target element, the AsChild style and inFolder set to
                // true; a context overrides all three.
                bool inFolder = true;

                if (importFilecontext != null)
                {
                    targetElement = importFilecontext.TargetElement;
                    addStyle = importFilecontext.AddStyle;
                    inFolder = importFilecontext.InFolder;
                }

                ImportFileCommand cmd = new ImportFileCommand( this.TakeoffInstance, fileNameLists, targetElement, addStyle, inFolder,progressChangeForm.AddedSectionList);
                
                // The design review command is added before the import command, so it comes first
                // in the block's command list.
                command.AddCommand(designReveiwCommand);
                command.AddCommand(cmd);
                PushCommand(command);
                
            }
        }
    }
}
