/*
 * Event data pairing entities with a boolean state each, plus a separate list of source entities.
 * Both are stored as passed and exposed read-only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class StatesChangedEntitiesArgs : EventArgs
    {
        private IEnumerable<KeyValuePair<ITakeoffEntity, bool>> mEntities = null;
        private readonly IList<ITakeoffEntity> mSourceEntities = null;

        public StatesChangedEntitiesArgs(IEnumerable<KeyValuePair<ITakeoffEntity, bool>> entities, IList<ITakeoffEntity> sourceEntities)
        {
            this.mEntities = entities;
            this.mSourceEntities = sourceEntities;
        }

        public IList<ITakeoffEntity> SourceEntities
        {
            get
            {
                return this.mSourceEntities;
            }
        }

        /// <summary>
        /// The sequence is returned as given, so a lazily evaluated one is run again on every
        /// enumeration.
        /// </summary>
        public IEnumerable<KeyValuePair<ITakeoffEntity, bool>> Entities
        {
            get
            {
                return this.mEntities;
            }
        }
    }
}
