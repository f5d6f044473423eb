/*
 * Renames every child of one takeoff entity in order, building each name from an optional prefix
 * and an optional running number that starts at 1. DoExecute records each child's prior name in a
 * dictionary before overwriting it, Undo restores from that dictionary, and Redo rebuilds the same
 * names again. Each pass wraps its writes in BeginUpdate/EndUpdate on the properties control. For
 * each child it persists the entity, raises a name-modify event for that child alone and stamps
 * its modified time with the current clock.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Utilities.Attributes;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Core.Commands
{
    [DataOperation]
    internal class RelabelDescriptionCommand : AChangeModifiedTimeCmd
    {
        ITakeoffEntity mTakeoffItem = null;
        /// <summary>
        /// Original names keyed by child entity. Undo looks up every current child here, so it
        /// expects the same children that DoExecute saw.
        /// </summary>
        IDictionary<ITakeoffEntity, string> mOldDescriptionDic;
        string mStrPrefix;
        bool mbUsePrefix;
        bool mbIncr;
        /// <summary>
        /// Position counter for a pass. It is reset to 1 after DoExecute and Redo so the next pass
        /// numbers from 1 again.
        /// </summary>
        int mIndex;

        public RelabelDescriptionCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeOffEntity, string strPrefix, bool bUsePrefix, bool bIncr)
            : base(takeoffInstance, false, true, false)
        {
            mTakeoffItem = takeOffEntity;
            mOldDescriptionDic = new Dictionary<ITakeoffEntity, string>();
            mIndex = 1;
            mbUsePrefix = bUsePrefix;
            mStrPrefix = strPrefix;
            mbIncr = bIncr;
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            foreach (ITakeoffEntity entity in mTakeoffItem.Children)
            {
                mOldDescriptionDic[entity] = entity.Name;

                // Example with three children and prefix "A-": both flags set gives "A-1", "A-2",
                // "A-3"; prefix only gives "A-" for all three; neither flag gives empty names.
                string strNewDescription = string.Empty;
                if (mbIncr)
                {
                    strNewDescription = mIndex.ToString();
                }

                // Incremented even when numbering is off, so the number always matches the child's
                // position in the children list.
                mIndex ++;
                if (mbUsePrefix)
                {
                    strNewDescription = mStrPrefix + strNewDescription;
                }

                entity.Name = strNewDescription;
                entity.ModifyInDatabase();
                List<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(entity);
                // A single-entity list per notification, so listeners receive one event per
                // renamed child.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(EventIdentifier.NameModifyEvent, new NameModifyEventArgs(entityList));
                UpdateLastModifiedTime(entity, DateTime.Now);
            }

            TakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
            mIndex = 1;
        }

        public override void Undo()
        {   
            TakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            foreach (ITakeoffEntity entity in mTakeoffItem.Children)
            {
                string strOriginalDescription = mOldDescriptionDic[entity];

                entity.Name = strOriginalDescription;
                entity.ModifyInDatabase();
                List<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(entity);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(EventIdentifier.NameModifyEvent, new NameModifyEventArgs(entityList));
                // Undo stamps the current time rather than restoring the previous modified time.
                UpdateLastModifiedTime(entity, DateTime.Now);
            }

            TakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
        }

        public override void Redo()
        {
            TakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            // Names are rebuilt from the stored prefix and flags. mOldDescriptionDic keeps the
            // originals recorded by DoExecute, which Undo still uses after a Redo.
            foreach (ITakeoffEntity entity in mTakeoffItem.Children)
            {
                string strNewDescription = string.Empty;
                if (mbIncr)
                {
                    strNewDescription = mIndex.ToString();
                }

                mIndex++;
                if (mbUsePrefix)
                {
                    strNewDescription = mStrPrefix + strNewDescription;
                }

                entity.Name = strNewDescription;
                entity.ModifyInDatabase();
                List<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(entity);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(EventIdentifier.NameModifyEvent, new NameModifyEventArgs(entityList));
                UpdateLastModifiedTime(entity, DateTime.Now);
            }

            TakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
            mIndex = 1;
        }
    }
}
