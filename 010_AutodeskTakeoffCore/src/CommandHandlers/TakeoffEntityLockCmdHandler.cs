using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Commands;
    using Autodesk.Takeoff.Utilities.Controls;
    using Properties;
    using System.Windows.Forms;

    /// <summary>
    /// Handles locking and unlocking of takeoff entities.
    /// </summary>
    class TakeoffEntityLockCmdHandler : CmdHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TakeoffEntityLockCmdHandler"/> class.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        public TakeoffEntityLockCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance) 
        {
        }

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnCommand(CmdContext context) 
        {
            // Contexts of any other type, or with no source entities, are ignored and no command
            // is pushed.
            TakeoffEntityLockedCmdContext lockContext = context as TakeoffEntityLockedCmdContext;

            if (lockContext != null && lockContext.SoureceEntities != null)
            {
                // Each collected entity is paired with its new lock value. Child entries are added
                // without a duplicate check, so an entity reached from two sources appears twice.
                IList<KeyValuePair<ITakeoffEntity, bool>> entities = new List<KeyValuePair<ITakeoffEntity, bool>>();
                //To show a notification if there is any selected worksheet/quantity/takeoff item origin from catalog.
                bool bIsFromCatalog = false;

                //Collect all the child entities, will set to SetValue() together, if should change the entity's lock value.
                foreach (ITakeoffEntity e in lockContext.SoureceEntities)
                {
                    // Each source toggles from its own current state, so a mixed selection locks
                    // some entities and unlocks others.
                    CollectLockChangedEntities(entities, e);
                    // Checks only entities that are locked now, and so are about to be unlocked,
                    // while the alert setting is on. It stops checking after the first hit.
                    if (!bIsFromCatalog && e.Locked && TakeoffInstance.TakeoffSettings.ShowAlertUnlockEntityFromCatalogDlg)
                        bIsFromCatalog = ToCheckEntityOrigin(e);
                }

                if (bIsFromCatalog)
                {
                    using (AlertDlgWithShowAgainOption dlg = new AlertDlgWithShowAgainOption())
                    {
                        dlg.Text = Resources.STR_ASERRTUNLOCKENTITY;
                        dlg.AlertMessage = Resources.STR_ALERT_UNLOCKENTITY;

                        // Cancel drops the whole operation, and nothing is pushed.
                        if (dlg.ShowDialog() == DialogResult.Cancel)
                            return;

                        // Clearing the show-again option turns the alert off in the settings for
                        // all later unlocks.
                        if (!dlg.ShowThisDlgAgain)
                            TakeoffInstance.TakeoffSettings.ShowAlertUnlockEntityFromCatalogDlg = false;
                    }
                }

                // The command receives both the computed list and the original source entities.
                TakeoffEntityLockCommand cmd = new TakeoffEntityLockCommand(TakeoffInstance, entities, lockContext.SoureceEntities);
                PushCommand(cmd);
            }
        }


        /// <summary>
        /// Collect lock changed entities, will set value later(same time), if should change lockOptionChanged,
        /// Since lock TS or item need not check the lock flag of their parent/child
        /// Optimize, each link parent entity can lock, unlock each time, not limit all links parent is locked/unlocked 
        /// </summary>
        /// <param name="entities">The collected entities with their new lock value.</param>
        /// <param name="sourceEntity">The entity whose lock value is toggled.</param>
        private void CollectLockChangedEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEntity)
        {
            if (sourceEntity == null)
                return;

            // The new value is the opposite of the source's current lock state.
            bool bLocked = !sourceEntity.Locked;
            entities.Add(new KeyValuePair<ITakeoffEntity, bool>(sourceEntity, bLocked));

            //when locking, lock the parent entities too; the child entities always follow.
            if(bLocked)
                ToCollectParentEntities(entities, sourceEntity,bLocked);
            // When unlocking, parents keep their state; only the source and its descendants are
            // unlocked.
            ToCollectChildEntities(entities, sourceEntity, bLocked);

        }


        /// <summary>
        /// To collect the parent entities recursively
        /// </summary>
        /// <param name="entities">The collected entities with their new lock value.</param>
        /// <param name="sourceEn">The entity whose parents are collected.</param>
        /// <param name="bLocked">The new lock value.</param>
        private void ToCollectParentEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEn,bool bLocked)
        {
            ITakeoffEntity parentEntity = sourceEn.Parent;
            // The walk stops at the root, which is never collected, and at any parent already in
            // the list, so a shared ancestor is added only once.
            if (parentEntity == null || parentEntity == TakeoffEntityProcessor.RootEntity || ContainsKey(entities, parentEntity))
                return;

            entities.Add(new KeyValuePair<ITakeoffEntity, bool>(parentEntity, bLocked));

            ToCollectParentEntities(entities, parentEntity, bLocked);
        }


        /// <summary>
        /// To collect the child entities recursively
        /// </summary>
        /// <param name="entities">The collected entities with their new lock value.</param>
        /// <param name="sourceEn">The entity whose children are collected.</param>
        /// <param name="bLocked">The new lock value.</param>
        private void ToCollectChildEntities(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity sourceEn, bool bLocked)
        {
            IEnumerable<ITakeoffEntity> childrenEntities = sourceEn.Children;
            if (childrenEntities == null)
                return;

            // Every descendant gets the same value whatever its own lock state; the recursion is
            // as deep as the tree.
            foreach (ITakeoffEntity child in childrenEntities)
            {
                entities.Add(new KeyValuePair<ITakeoffEntity, bool>(child, bLocked));
                ToCollectChildEntities(entities, child, bLocked);
            }
        }
        /// <summary>
        /// A linear scan that compares by reference, because an interface cannot overload ==.
        /// </summary>
        private bool ContainsKey(IList<KeyValuePair<ITakeoffEntity, bool>> entities, ITakeoffEntity key)
        {
            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in entities)
            {
                if (kvp.Key == key)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// ToCheckEntityOrigin
        /// </summary>
        /// <param name="entity">The entity to check.</param>
        /// <returns>True if the entity or any of its children comes from a template.</returns>
        private bool ToCheckEntityOrigin(ITakeoffEntity entity)
        {
            // Depth-first search that returns true on the first entity found to come from a
            // template.
            if (entity.FromTemplate)
                return true;

            IEnumerable<ITakeoffEntity> childrenEntities = entity.Children;
            if (childrenEntities == null)
                return false;
            foreach (ITakeoffEntity child in childrenEntities)
            {
                if (ToCheckEntityOrigin(child))
                    return true;
            }

            return false;
        }
    }
    
}
