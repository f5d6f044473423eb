/*
 * Picks the entity under which a newly created group or item should be placed. Each public
 * overload returns null for a null argument. Otherwise it hands off to one shared private routine,
 * which first checks the chain of references through DataIsOK and returns null if any link is
 * missing. With more than one selected entity the project's root entity is chosen; otherwise the
 * entity processor decides from the new entity itself.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers.Utilities
{
    internal static class NewGroupItemPositionFinder
    {
        public static ITakeoffEntity FindParent(ITakeoffInstance instance, ITakeoffGroup newGroup)
        {
            if (newGroup == null)
            {
                return null;
            }

            // The cast makes overload resolution pick the private ITakeoffEntity overload instead
            // of calling this method again.
            return FindParent(instance, (ITakeoffEntity)newGroup);
        }

        public static ITakeoffEntity FindParent(ITakeoffInstance instance, ITakeoffItem newItem)
        {
            if (newItem == null)
            {
                return null;
            }

            return FindParent(instance, (ITakeoffEntity)newItem);
        }

        private static ITakeoffEntity FindParent(ITakeoffInstance instance, ITakeoffEntity newEntity)
        {
            ITakeoffEntity parentEntity = null;

            if (!DataIsOK(instance))
            {
                return parentEntity;
            }

            int selectedEntityCount = instance.TakeoffCore.SelectionSet.SelectedEntity.Count;

            // Zero or one selected entity defers to the entity processor; two or more fall back to
            // the root, so three selected entities give RootEntity.
            if (selectedEntityCount > 1)
            {
                parentEntity = instance.ActiveProject.EntityProcessor.RootEntity;
            }
            else
            {
                parentEntity = instance.ActiveProject.EntityProcessor.GetParentFoNewEntity(newEntity);                
            }

            
            return parentEntity;
        }

        /// <summary>
        /// Tests each reference FindParent walks, in walking order, so the short-circuiting ||
        /// stops before any null link is dereferenced.
        /// </summary>
        private static bool DataIsOK(ITakeoffInstance instance)
        {
            if (instance == null
                || instance.ActiveProject == null
                || instance.ActiveProject.EntityProcessor == null
                || instance.TakeoffCore == null
                || instance.TakeoffCore.SelectionSet == null)
            {
                return false;
            }

            return true;
        }
    }
}
