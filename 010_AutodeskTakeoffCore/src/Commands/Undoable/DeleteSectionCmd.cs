/*
 * Deletes and restores a list of sections only through
 * SectionHandleInterface.UpdateObjectPropertiesTable. DoExecute and Redo pass the section list
 * with true, and Undo passes the same list with false. The only state kept is that list, held by
 * reference. The active project's database connection is looked up at each call, so every step
 * uses whatever connection is active at that moment.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute]
    public class DeleteSectionCmd : AUndoableCommand
    {
        private IList<string> mSectionList;

        public DeleteSectionCmd(ITakeoffInstance instance, IList<string> sectionList)
            : base(instance, false, true, false)
        {
            this.Enabled = true;
            this.mSectionList = sectionList;
        }

        public override void DoExecute()
        {
            SectionHandleInterface.UpdateObjectPropertiesTable(this.TakeoffInstance.ActiveProject.ActiveDbConnection, mSectionList, true);
        }

        public override void Undo()
        {
            SectionHandleInterface.UpdateObjectPropertiesTable(this.TakeoffInstance.ActiveProject.ActiveDbConnection, mSectionList, false);
        }

        public override void Redo()
        {
            SectionHandleInterface.UpdateObjectPropertiesTable(this.TakeoffInstance.ActiveProject.ActiveDbConnection, mSectionList, true);
        }       
    }
}
