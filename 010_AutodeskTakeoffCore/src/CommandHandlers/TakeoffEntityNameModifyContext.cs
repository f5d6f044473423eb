/*
 * Carries a rename request: the entities to rename and the single new name they all receive. The
 * single-entity constructor wraps its entity in a new one-item list.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityNameModifyContext: CmdContext
    {
        private IList<ITakeoffEntity> mEntities;
        private string mNewName;
        public TakeoffEntityNameModifyContext(ITakeoffEntity entity, string newName)
        {
            mNewName = newName;
            mEntities = new List<ITakeoffEntity>();
            mEntities.Add(entity);
        }

        public TakeoffEntityNameModifyContext(IList<ITakeoffEntity> entities, string newName)
        {
            // The caller's list is kept as given and may be null or empty; the rename handler
            // pushes nothing when it is null.
            mEntities = entities;
            mNewName = newName;
        }

        public IList<ITakeoffEntity> Entities
        {
            get
            {
                return mEntities;
            }
        }
        public string NewName
        {
            get
            {
                return mNewName;
            }
        }
    }
}
