/*
 * Removes chosen markup views from takeoff objects as an undoable, dirtying step and reports the
 * change through the core event manager. DoExecute looks at each entity that is an ITakeoffObject,
 * removes the markups whose URI is in the href list and records them per object in mDicObj. Undo
 * adds the recorded markups back and raises EntitiesViewsAdded. Redo removes them again and raises
 * EntitiesViewsDelete. Both work from mDicObj and do not search again.
 */
namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Attributes;
    using Autodesk.Takeoff.Utilities.Types;
    [DataOperationAttribute]
    public class DeleteTakeoffEntityViewsCmd : AUndoableCommand
    {
        private IList<ITakeoffEntity> mDeletedEntities;
        private IList<string> mHref;
        /// <summary>
        /// Maps each processed object to the markups removed from it; DoExecute fills it, and Undo
        /// and Redo only read it.
        /// </summary>
        private Dictionary<ITakeoffObject, IList<Markup>> mDicObj = new Dictionary<ITakeoffObject, IList<Markup>>();

        public DeleteTakeoffEntityViewsCmd(ITakeoffInstance instance, IList<ITakeoffEntity> deletedEntities,
             IList<string> href)
            : base(instance, false, true, false)
        {
            Enabled = true;
            mDeletedEntities = deletedEntities;
            mHref = href;
        }

        public override void Undo()
        {
            foreach (KeyValuePair<ITakeoffObject, IList<Markup>> v in mDicObj)
            {
                foreach (Markup m in v.Value)
                {
                    v.Key.MarkupInstanceBrokerList.Add(m);
                }
            }

            List<Markup> markups = new List<Markup>();
            foreach (IList<Markup> ms in mDicObj.Values)
            {
                markups.AddRange(ms);
            }
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<MarkupViewsEventArgs>("EntitiesViewsAdded", new MarkupViewsEventArgs(markups));
        }

        public override void Redo()
        {
            foreach (KeyValuePair<ITakeoffObject, IList<Markup>> v in mDicObj)
            {
                foreach (Markup m in v.Value)
                {
                    v.Key.MarkupInstanceBrokerList.Remove(m);
                }
            }
            List<Markup> markups = new List<Markup>();
            foreach (IList<Markup> ms in mDicObj.Values)
            {
                markups.AddRange(ms);
            }
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<MarkupViewsEventArgs>("EntitiesViewsDelete", new MarkupViewsEventArgs(markups));
        }

        public override void DoExecute()
        {
            foreach(ITakeoffEntity entity in mDeletedEntities)
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                if (obj == null)
                    continue;
                List<Markup> viewList = new List<Markup>();

                // Example: with hrefs {a, b} and an object holding markups with URIs a and c, only
                // a is collected and removed, so mDicObj records that object with [a]; an object
                // with no match is recorded with an empty list.
                foreach (Markup b in obj.MarkupInstanceBrokerList)
                {
                    if (mHref.Contains(b.URI))
                        viewList.Add(b);
                }

                // Matches are gathered first and removed in a second pass, so the broker list is
                // not changed while it is being enumerated.
                foreach (Markup b in viewList)
                    obj.MarkupInstanceBrokerList.Remove(b);

                // Add throws if the same object appears twice in the entity list, or if DoExecute
                // runs a second time on this instance.
                mDicObj.Add(obj, viewList);
            }
            List<Markup> markups= new List<Markup>();
            foreach (IList<Markup> ms in mDicObj.Values)
            {
                markups.AddRange(ms);
            }
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<MarkupViewsEventArgs>("EntitiesViewsDelete", new MarkupViewsEventArgs(markups));
        }
    }
}
