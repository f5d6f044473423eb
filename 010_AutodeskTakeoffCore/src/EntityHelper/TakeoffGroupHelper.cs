/*
 * Writes takeoff group entities to the project's active database through interop group records,
 * and reports success as a boolean. Store and Modify each build a fresh InteropTakeoffGroup and
 * fill it with _updateInteropEntityProperty from the base helper. They then write it in different
 * ways: Store goes through the inherited _doStore, while Modify writes the interop record straight
 * to the native connection.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    [Serializable]
    class TakeoffGroupHelper : TakeoffEntityHelper
    {
        public TakeoffGroupHelper(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        /// <summary>
        /// Deserialization constructor that goes with the [Serializable] attribute; it only
        /// forwards the serialized state to the base helper.
        /// </summary>
        protected TakeoffGroupHelper(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Stores the group entity into the database
        /// </summary>
        /// <param name="te">Takeoff entity to be stored</param>
        /// <returns>true or false</returns>
        public override bool Store(ITakeoffEntity te)
        {
            InteropTakeoffEntity interopEntity = null;
            // The as-cast yields null for any entity that is not an ITakeoffGroup, including a
            // null argument; interopEntity then stays null and Store returns false.
            ITakeoffGroup group = te as ITakeoffGroup;
            if (null != group)
            {
                interopEntity = new InteropTakeoffGroup();
            }
            if (null != interopEntity)
            {
                // Properties are copied before the write so the record that _doStore receives
                // already holds the entity's current values.
                _updateInteropEntityProperty(te, interopEntity);
                // Store passes the connection wrapper, the original entity and the filled interop
                // record to _doStore, and its result becomes this method's result.
                if (_doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, interopEntity))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Modifies the takeoff entity.
        /// </summary>
        /// <param name="te">Takeoff entity</param>
        /// <returns>true or false</returns>
        public override bool Modify(ITakeoffEntity te)
        {
            if (null == te)
            {
                return false;
            }
            ITakeoffGroup group = te as ITakeoffGroup;
            if (null != group)
            {
                InteropTakeoffEntity interopTakeoffGroup = new InteropTakeoffGroup();
                _updateInteropEntityProperty(te, interopTakeoffGroup);
                // Only a positive DatabaseID leads to a write; with an ID of 0 or below, Modify
                // returns false without touching the database.
                if (group.DatabaseID > 0)
                {
                    // Unlike Store, this path calls the interop record's own Store on the native
                    // connection, so _doStore is never involved in a modify.
                    if (interopTakeoffGroup.Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
