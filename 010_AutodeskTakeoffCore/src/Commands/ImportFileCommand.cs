using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Imports files into the document. Undo and redo only flag the added sections in the object
    /// properties table and never re-import.
    /// </summary>
    [DataOperation]
    internal class ImportFileCommand : AUndoableCommand
    {
        #region Data Members
        private IList<string> mFileList;
        private IList<string> mAddedSectionList;
        private IDocumentElement mTargetElement;
        private PasteStyle mAddStyle;
        private bool mInFolder;
        #endregion


		/// <summary>
		/// Creates new instance of ImportFileCommand class.
		/// </summary>
		/// <param name="takeoffInstance">Instance of TakeoffInstance.</param>
		/// <param name="fileList">Files to be imported.</param>
		/// <param name="targetElement">Document element the files are added to.</param>
		/// <param name="addStyle">How the files are added.</param>
		/// <param name="inFolder">Whether the files are added in a folder.</param>
		/// <param name="addedSectionList">Sections added by the import.</param>
        public ImportFileCommand(ITakeoffInstance takeoffInstance, IList<string> fileList, IDocumentElement targetElement, PasteStyle addStyle, bool inFolder, IList<string> addedSectionList)
            : base(takeoffInstance)
		{
            // The command starts disabled. Whatever enables it lies outside this class.
            base.Enabled = false;
            mFileList = fileList;
            // The section list comes from the caller and is not filled by DoExecute, so undo
            // depends on what the caller passed.
            mAddedSectionList = addedSectionList;
            mTargetElement = targetElement;
            mAddStyle = addStyle;
            mInFolder = inFolder;
		}

        #region AUndoableCommand overrides

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void DoExecute()
        {
            // A null or empty file list does nothing and records no timing.
            if (mFileList != null && mFileList.Count > 0)
            {
                MetricMonitor.Instance.Push(new MonitorItemTimer("ImportFiles: "));

                TakeoffInstance.ActiveProject.DocumentManager.ImportFiles(mFileList, mTargetElement, mAddStyle, mInFolder);

                MetricMonitor.Instance.Pop();
            }
        }

        /// <summary>
        /// Undoes the command.
        /// </summary>
        public override void Undo()
        {
            if (mAddedSectionList != null && mAddedSectionList.Count > 0)
            {
                // The final true marks these sections for undo, and Redo passes false for the same
                // list.
                DbService.SectionHandleInterface.UpdateObjectPropertiesTable(TakeoffInstance.ActiveProject.ActiveDbConnection, mAddedSectionList, true);
            }
        }

        /// <summary>
        /// Redoes the command.
        /// </summary>
        public override void Redo()
        {
            if (mAddedSectionList != null && mAddedSectionList.Count > 0)
            {
                DbService.SectionHandleInterface.UpdateObjectPropertiesTable(TakeoffInstance.ActiveProject.ActiveDbConnection, mAddedSectionList, false);
            }
        }
        #endregion
    }
}
