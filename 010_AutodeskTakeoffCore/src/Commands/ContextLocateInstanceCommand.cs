using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Locate the selected Instance in the active section
    /// </summary>
    internal class ContextLocateInstanceCommand : ACommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextLocateInstanceCommand"/> class.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        public ContextLocateInstanceCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // The command is enabled from the start and is not switched off here when nothing is
            // selected.
            Enabled = true;
        }

        /// <summary>
        /// Locates the selected objects of the current section. The action is executed when the Execute() method is called.
        /// </summary>
        public override void DoExecute()
        {
            var selSet = mTakeoffInstance.TakeoffCore.SelectionSet;
            // Without a selection set there is nothing to locate, and the command silently does
            // nothing.
            if (selSet != null)
            {
                IList<Common.Interfaces.ITakeoffObject> toLocate = null;
                // The call must return true and give a non-empty list; otherwise no LocateObject
                // event is raised, so an empty selection on this sheet does nothing.
                if (selSet.Provider.ProvideSelectedObjectsOnSection(selSet.SelectedObservable,
                                                                    mTakeoffInstance.TakeoffCore.
                                                                        TakeoffInstanceEditor.CurrentSectionHref,
                                                                    ref toLocate) && toLocate.Count > 0)
                {
                    // Each object is copied into an entity list because the event arguments take
                    // ITakeoffEntity items, not the object list.
                    IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                    foreach (Common.Interfaces.ITakeoffObject t in toLocate)
                    {
                        entities.Add(t);
                    }

                    mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("LocateObject",
                        new LocateObjectEventArgs(entities));
                }
            }
        }

    }
}
