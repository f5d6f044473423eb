using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// The command used when tpanel paste, do paste by HREF
    /// </summary>
    [DataOperation]
    public class PasteSectionCmd : AUndoableCommand
    {
        IDictionary<string,string> mSectionMap;
        IList<string> mNewHrefList;

        public PasteSectionCmd(ITakeoffInstance instance, IDictionary<string,string> sectionMap)
            : base(instance, false, true, false)
        {
            //keep the map from the old HREF to the new one
            mSectionMap = sectionMap;
            //Get all the new HREF
            if (sectionMap != null)
            {
                mNewHrefList = new List<string>();
                foreach (KeyValuePair <string,string> mapItem in mSectionMap)
                {
                    if (!mNewHrefList.Contains(mapItem.Value))
                    {
                        mNewHrefList.Add(mapItem.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Copy the object properties of the source sections to the pasted sections
        /// </summary>
        public override void DoExecute()
        {
            SectionHandleInterface.CopyPasteObjectProperties(this.TakeoffInstance.ActiveProject.ActiveDbConnection,mSectionMap); ;
        }

        /// <summary>
        /// Undo version of the command
        /// </summary>
        public override void Undo()
        {
            SectionHandleInterface.UpdateObjectPropertiesTable(this.TakeoffInstance.ActiveProject.ActiveDbConnection, mNewHrefList,true);
        }

        public override void Redo()
        {
            SectionHandleInterface.UpdateObjectPropertiesTable(this.TakeoffInstance.ActiveProject.ActiveDbConnection, mNewHrefList, false);
        }
    }
}
