/*
 * Carries the entities whose remarks a command changes, together with the new remarks value.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityRemarksModifyContext : CmdContext
    {
        private IList<ITakeoffEntity> mEntities;
        public IList<ITakeoffEntity> Entities
        {
            get
            {
                return mEntities;
            }
        }

        string mNewValue;
        public string NewValue
        {
            get
            {
                return mNewValue;
            }
        }

        /// <summary>
        /// Wraps the single entity in a new list, so handlers treat one entity and many the same
        /// way.
        /// </summary>
        public TakeoffEntityRemarksModifyContext(ITakeoffEntity entity, string newValue)
        {
            mNewValue = newValue;

            mEntities = new List<ITakeoffEntity>();
            mEntities.Add(entity);
        
        }

        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list show up in Entities.
        /// </summary>
        public TakeoffEntityRemarksModifyContext(IList<ITakeoffEntity> entities, string newValue)
        {
            mEntities = entities;
            mNewValue = newValue;
        }
    }
}
