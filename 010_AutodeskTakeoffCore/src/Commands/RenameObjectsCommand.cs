/*
 * Undoable command that renumbers the WBS codes of an item's direct children in child order,
 * starting at 1 and optionally prefixed. DoExecute and Redo assign the sequence; DoExecute also
 * records each child's previous WBS so Undo can restore it. Every change is written to the
 * database, announced with a WBSModify event and stamped with the current time. Each pass runs
 * inside a BeginUpdate/EndUpdate pair on the properties control, and mIndex is reset to 1 after
 * each numbering pass.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Data;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.Commands
{
    [DataOperation]
    class RenameObjectsCommand : Commands.Undoable.AChangeModifiedTimeCmd
    {

        #region field
        /// <summary>
        /// Keyed by child entity and filled only in DoExecute, so after a Redo it still holds the
        /// values from before the first rename.
        /// </summary>
        IDictionary<ITakeoffEntity, string> mOldWBSDic;
        ITakeoffEntity mTakeoffItem;
        bool mbUsePrefix = false;
        /// <summary>
        /// Next number to assign; each pass counts up from 1 and is reset afterwards so that a
        /// later Redo starts again at 1.
        /// </summary>
        int mIndex = 1;                       //used for rename sequence 
        string mStrPrefix;
        #endregion

        #region Construct Function
        /// <summary>
        /// Contruct Function
        /// </summary>
        public RenameObjectsCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeOffEntity, string strPrefix, bool bUsePrefix)
            : base(takeoffInstance, false, true, false)
        {
            mTakeoffItem = takeOffEntity;
            mOldWBSDic = new Dictionary<ITakeoffEntity, string>();
            mIndex = 1;                                              //used for rename sequence 
            mbUsePrefix = bUsePrefix;
            mStrPrefix = strPrefix;
        }

        #endregion

        #region override function
        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            string strWBS;
            // Example: prefix "L" with bUsePrefix true and three children gives L1, L2 and L3;
            // with bUsePrefix false the same children get 1, 2 and 3.
            foreach (ITakeoffEntity item in mTakeoffItem.Children)
            {
                // The old value is saved before it is overwritten so Undo can put it back.
                mOldWBSDic[item] = item.WBS;
                strWBS = mIndex.ToString();
                mIndex++;
                if (mbUsePrefix)
                {
                    strWBS = mStrPrefix + strWBS;
                }                
                item.WBS = strWBS;                
                item.ModifyInDatabase();
                // Each child gets its own event carrying a one-item list and its new WBS.
                IList<ITakeoffEntity> lsOut = new List<ITakeoffEntity>();
                lsOut.Add(item);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<Autodesk.Takeoff.Common.Events.WBSModifyEventArgs>("WBSModify", new Common.Events.WBSModifyEventArgs(lsOut, strWBS));
                UpdateLastModifiedTime(item, DateTime.Now);
            }
            // Closes the batch of property updates opened before the loop.
            mTakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
            mIndex = 1;                                              //used for rename sequence                        
        }

        public override void Undo()
        {
            mTakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            string strWBS;
            // Looks up each current child in the saved map; a child added since execute has no
            // entry and keeps its current WBS.
            foreach (ITakeoffEntity item in mTakeoffItem.Children)
            {
                if (!mOldWBSDic.TryGetValue(item, out strWBS))
                {
                    continue;
                }
                item.WBS = strWBS;
                item.ModifyInDatabase();
                IList<ITakeoffEntity> lsOut = new List<ITakeoffEntity>();
                lsOut.Add(item);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<Autodesk.Takeoff.Common.Events.WBSModifyEventArgs>("WBSModify", new Common.Events.WBSModifyEventArgs(lsOut, strWBS));
                UpdateLastModifiedTime(item, DateTime.Now);
            }
            mTakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
        }

        public override void Redo()
        {
            mTakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            string strWBS;
            // Numbers follow the current child order, which can differ from the order at first
            // execute if children changed in between.
            foreach (ITakeoffEntity item in mTakeoffItem.Children)
            {
                strWBS = mIndex.ToString();
                if (mbUsePrefix)
                {
                    strWBS = mStrPrefix + strWBS;
                }
                mIndex++;
                item.WBS = strWBS;
                item.ModifyInDatabase();
                IList<ITakeoffEntity> lsOut = new List<ITakeoffEntity>();
                lsOut.Add(item);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<Autodesk.Takeoff.Common.Events.WBSModifyEventArgs>("WBSModify", new Common.Events.WBSModifyEventArgs(lsOut, strWBS));
                UpdateLastModifiedTime(item, DateTime.Now);
            }
            mTakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
            mIndex = 1;                                              //used for rename sequence 
        }
        #endregion
    }
}
