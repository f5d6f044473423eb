/*
 * Undoable command that attaches markup views to takeoff objects, taking a map from each markup to
 * its target object. Execute adds each markup its object lacks and stores that object. It then
 * pastes the clipboard processor's auto-takeoff data for markups in the map that have a database
 * id, clears that data, updates the last-modified time of the objects touched, and raises
 * EntitiesViewsAdded. Undo removes the markups and raises EntitiesViewsDelete. Redo re-adds them
 * and raises EntitiesViewsAdded, but it does not store objects, paste data or change times.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Common = Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd
{
    [Autodesk.Takeoff.Utilities.Attributes.DataOperation]
    internal class AddMarkupViewCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Keyed by markup, so each markup has exactly one target object, while one object may
        /// receive several markups.
        /// </summary>
        private IDictionary<Common.Data.Markup, Common.Interfaces.ITakeoffObject> mDicNewMarkupObject;
        public AddMarkupViewCmd(Common.Interfaces.ITakeoffInstance takeoffInstance,
            IDictionary<Common.Data.Markup, Common.Interfaces.ITakeoffObject> dicNewMarkupObject)
            :base(takeoffInstance,false,true,false)
        {
            mDicNewMarkupObject = dicNewMarkupObject;
        }

        /// <summary>
        /// Execute this command
        /// </summary>
        public override void DoExecute()
        {
            using (MonitorItemTimer lMonitorItemTimer = new MonitorItemTimer("Do Add View: "))
            {
                MetricMonitor.Instance.Push(lMonitorItemTimer);

                List<Common.Interfaces.ITakeoffEntity> lChildParentEntityList
                    = new List<Common.Interfaces.ITakeoffEntity>();

                foreach (KeyValuePair<Common.Data.Markup, Common.Interfaces.ITakeoffObject> kvp in mDicNewMarkupObject)
                {
                    // Markups already on their object are skipped. That object is then neither
                    // stored again nor added to the time update for that entry.
                    if (!kvp.Value.MarkupInstanceBrokerList.Contains(kvp.Key))
                    {
                        kvp.Value.MarkupInstanceBrokerList.Add(kvp.Key);

                        // Collects each touched object once, even when several markups go to the
                        // same object, so its time is updated once.
                        if (!lChildParentEntityList.Contains(kvp.Value))
                        {
                            lChildParentEntityList.Add(kvp.Value);
                        }

                        // Store runs once per added markup. An object that receives three new
                        // markups is therefore stored three times.
                        mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Store(kvp.Value, true);
                    }
                }

                IList<Common.Data.Markup> lAutoTakeOfflist = base.TakeoffInstance.TakeoffCore.MarkupCCPProcessor.GetAutoTakeoffData();
                foreach (Common.Data.Markup lMarkup in lAutoTakeOfflist)
                {
                    // Only auto-takeoff data for markups in this command's map is pasted, and a
                    // DataBaseId of -1 excludes a markup.
                    if (mDicNewMarkupObject.ContainsKey(lMarkup) && -1 != lMarkup.DataBaseId)
                    {
                        base.TakeoffInstance.TakeoffCore.GeometryProcessor.PasteAutoTakeoffObject(lMarkup);
                    }
                }
                // The data is cleared after the loop, so entries that were not pasted above are
                // discarded as well.
                base.TakeoffInstance.TakeoffCore.MarkupCCPProcessor.ClearAutoTakeoffData();

                // Every touched object gets the same timestamp.
                UpdateLastModifiedTime(lChildParentEntityList, DateTime.Now);

                IList<Common.Data.Markup> lMarkupList = new List<Common.Data.Markup>(mDicNewMarkupObject.Keys);
                // The event lists every markup in the map, including ones skipped because they
                // were already attached.
                base.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(TakeoffCoreEvents.EntitiesViewsAdded, new MarkupViewsEventArgs(lMarkupList));

                MetricMonitor.Instance.Pop();

            }

        }

        /// <summary>
        /// Only detaches the markups and raises the delete event. Stored objects, pasted
        /// auto-takeoff data and modified times are left as Execute set them.
        /// </summary>
        public override void Undo()
        {
            foreach (KeyValuePair<Common.Data.Markup, Common.Interfaces.ITakeoffObject> kvp in mDicNewMarkupObject)
            {
                if (kvp.Value.MarkupInstanceBrokerList.Contains(kvp.Key))
                {
                    kvp.Value.MarkupInstanceBrokerList.Remove(kvp.Key);
                }
            }
            IList<Common.Data.Markup> lMarkupList = new List<Common.Data.Markup>(mDicNewMarkupObject.Keys);
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(TakeoffCoreEvents.EntitiesViewsDelete, new MarkupViewsEventArgs(lMarkupList));
        }

        /// <summary>
        /// Re-attaches markups missing from their objects and raises EntitiesViewsAdded for every
        /// key in the map.
        /// </summary>
        public override void Redo()
        {
            foreach (KeyValuePair<Common.Data.Markup, Common.Interfaces.ITakeoffObject> kvp in mDicNewMarkupObject)
            {
                if (!kvp.Value.MarkupInstanceBrokerList.Contains(kvp.Key))
                {
                    kvp.Value.MarkupInstanceBrokerList.Add(kvp.Key);
                }
            }
            IList<Common.Data.Markup> lMarkupList = new List<Common.Data.Markup>(mDicNewMarkupObject.Keys);
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(TakeoffCoreEvents.EntitiesViewsAdded, new MarkupViewsEventArgs(lMarkupList));
        }
    }
}
