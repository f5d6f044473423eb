/*
 * Opens an object browse dialog for an item and adds the chosen items to that item's assembly as
 * components, through one undoable command. The owner item comes from the AddComponentContext.
 * Entities already referenced by the assembly's components are passed to the dialog as
 * unselectable. After OK, each selected item is turned into a component, and the finished list is
 * handed to TakeoffAssemblyAddComponentCmd. That command is passed to PushCommand.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.UI;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper;
using Autodesk.Takeoff.Core.UI;
using Autodesk.Takeoff.Core.Entities.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class AddComponentCmdHandler : CmdHandler
    {
        public AddComponentCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        { }

        public override void OnCommand(CmdContext context)
        {
            // The context is read as an AddComponentContext. A null TakeoffItem ends the command
            // before any dialog is shown.
            AddComponentContext addComponentCntx = context as AddComponentContext;
            if (addComponentCntx.TakeoffItem == null)
                return;
            // The browse tree starts at the active project's root entity, so any entity of the
            // project can be offered.
            AddComponentBrowseDlgHelper addComponentDlgHelper = new AddComponentBrowseDlgHelper(addComponentCntx.TakeoffItem,
                    TakeoffInstance.ActiveProject.EntityProcessor.RootEntity,
                    GetUnselectableEntities(addComponentCntx.TakeoffItem));
            ObjectBrowseDlg objectBrowseDlg = new ObjectBrowseDlg(addComponentDlgHelper);
            if (objectBrowseDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && addComponentCntx.TakeoffItem != null)
            {
                IList<ITakeoffItem> selectedItems = objectBrowseDlg.SelectedItems;
                // Cancel, or OK with nothing selected, pushes no command.
                if (selectedItems == null || selectedItems.Count == 0)
                    return;
                // Components are created before the undoable command exists and are handed to it
                // already built.
                IList<ITakeoffComponent> components = CreateComponents(addComponentCntx.TakeoffItem, selectedItems);
                TakeoffAssemblyAddComponentCmd addComponentCmd = new TakeoffAssemblyAddComponentCmd(TakeoffInstance, addComponentCntx.TakeoffItem, components);
                PushCommand(addComponentCmd);
            }
        }

        /// <summary>
        /// Returns the entity each existing component of the item's assembly references. A null
        /// item or a non-assembly item gives an empty list. The Contains check keeps each reference
        /// once, so two components that reference the same item give one entry.
        /// </summary>
        private IList<ITakeoffEntity> GetUnselectableEntities(ITakeoffItem item)
        {
            IList<ITakeoffEntity> unselectableEntities = new List<ITakeoffEntity>();
            if (item == null || !item.IsAssembly)
                return unselectableEntities;
            foreach (ITakeoffComponent component in item.Assembly.Components)
            {
                if (!unselectableEntities.Contains(component.Reference))
                    unselectableEntities.Add(component.Reference);
            }
            return unselectableEntities;
        }

        /// <summary>
        /// Asks the entity processor to create one component per reference item, owned by owner. A
        /// null result is dropped, so three selected items with one failure give a list of two, and
        /// the list can also be empty.
        /// </summary>
        private IList<ITakeoffComponent> CreateComponents(ITakeoffItem owner, IList<ITakeoffItem> referenceItems)
        {
            IList<ITakeoffComponent> outputComponents = new List<ITakeoffComponent>();
            ITakeoffComponent component;
            foreach (ITakeoffItem item in referenceItems)
            {
                component = TakeoffInstance.ActiveProject.EntityProcessor.CreateComponent(owner, item);
                if (component != null)
                    outputComponents.Add(component);
            }
            return outputComponents;
        }
    }
}
