/*
 * Takes the first selected entity, or its parent when that entity is not an item, and runs the
 * entity-visibility command on it. It then replaces the selection with that item's children.
 * Nothing happens when the selection is empty or when neither the entity nor its parent is an
 * item.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class SelectObjectCmdHandler : CmdHandler
    {
        public SelectObjectCmdHandler(ITakeoffInstance instance)
            : base(instance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            ITakeoffEntity item = ItemEntity;
            if (item == null) return ;

            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            list.Add(item);

            // Visibility is changed before the children are selected, so the item is made visible
            // before its children become the selection.
            TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.EntityVisibleChangedCmd,
                new TakeoffEntityVisibleCmdContext(list, true, false));

            IList<ITakeoffEntity> selectItemList = new List<ITakeoffEntity>();
            // The children are copied into a new list; an item with no children gives an empty
            // selection.
            foreach (ITakeoffEntity ent in item.Children)
            {
                selectItemList.Add(ent);
            }

            SelectionSet.Select<ITakeoffEntity>(selectItemList);
        }

        private ITakeoffEntity ItemEntity
        {
            get
            {
                ITakeoffItem item = null;
                // add selected item to the view
                var count = SelectionSet.SelectedEntity;
                if (count.Count > 0)
                {
                    // A selected entity that is not itself an item falls back to its parent, so
                    // selecting a part acts on the whole item; that cast may also give null.
                    item = count[0] as ITakeoffItem;
                    if (item == null)
                    {
                        item = count[0].Parent as ITakeoffItem;
                    }
                }
                return item;
            }
        }
    }
}
