using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// TakeoffEntityVisibleCmdHandler
    /// </summary>
    class TakeoffEntityVisibleCmdHandler : CmdHandler
    {
        //class constructor
        public TakeoffEntityVisibleCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Execution
        /// </summary>
        /// <param name="context"></param>
        public override void OnCommand(CmdContext context)
        {
            TakeoffEntityVisibleCmdContext visCmdContext = context as TakeoffEntityVisibleCmdContext;
            // Any other context type or a missing source list is ignored and no command is pushed.
            if (visCmdContext != null && visCmdContext.SourceEntities != null)
            {
                // Each pair holds an entity and the visibility it should get; entities already in
                // that state are left out.
                IList<KeyValuePair<ITakeoffEntity, bool>> visibleChangedEn = new List<KeyValuePair<ITakeoffEntity, bool>>();
                foreach (ITakeoffEntity entity in visCmdContext.SourceEntities)
                {
                    CollectVisibleChangedEntities(visibleChangedEn, entity, visCmdContext.NewState);
                }
                TakeoffEntityVisibleCommand entitycommand = new TakeoffEntityVisibleCommand(base.TakeoffInstance, visibleChangedEn, visCmdContext.SourceEntities);
                PushCommand(entitycommand);
            }
        }

        /// <summary>
        /// Collect all STTakeoffEntities whose visible changed besed on the sourceEntity
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="sourceEntity"></param>
        /// <param name="newState"></param>
        private void CollectVisibleChangedEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEntity, bool newState)
        {
            if (sourceEntity == null)
            {
                return;
            }
            bool bVisibleForEn = newState;
            //add this entity self
            if(bVisibleForEn != sourceEntity.Visible)
                entities.Add(new KeyValuePair<ITakeoffEntity, bool>(sourceEntity, bVisibleForEn));
            //Collect the related parent visible changed instances
            // only no child to be shown under false condition
            if (bVisibleForEn == true)
            {
                // Showing an entity also shows its hidden ancestors, so it is not left under a
                // hidden parent; hiding leaves parents as they are.
                ToCollectParentEntities(entities, sourceEntity, bVisibleForEn);
            }
            //Collect the related child Instances
            ToCollectChildEntities(entities, sourceEntity, bVisibleForEn);
        }


        /// <summary>
        /// Collect all STTakeoffEntities whose visible changed besed on the source entity and its parents
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="sourceEn"></param>
        /// <param name="bVisible"></param>
        private void ToCollectParentEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEn, bool bVisible)
        {
            ITakeoffEntity parent = sourceEn.Parent;
            // The walk stops below the root entity, which is never changed.
            if (parent == null || parent == TakeoffEntityProcessor.RootEntity)
            {
                return;
            }
            if (parent.Visible != bVisible)
                entities.Add(new KeyValuePair<ITakeoffEntity, bool>(parent, bVisible));
            // Recurses up one level at a time until a null parent or the root.
            ToCollectParentEntities(entities, parent, bVisible);
        }

        /// <summary>
        /// Collect all STTakeoffEntities whose visible changed besed on the source entity and its children
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="sourceEn"></param>
        /// <param name="bVisible"></param>
        private void ToCollectChildEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEn, bool bVisible)
        {
            IEnumerable<ITakeoffEntity> children = sourceEn.Children;
            if (children == null)
            {
                return;
            }
            foreach (ITakeoffEntity child in children)
            {
                // Children follow the new state in both directions, so the whole subtree is shown
                // or hidden with the source.
                if (child.Visible != bVisible)
                    entities.Add(new KeyValuePair<ITakeoffEntity, bool>(child, bVisible));
                ToCollectChildEntities(entities, child, bVisible);
            }
        }



    }
}
