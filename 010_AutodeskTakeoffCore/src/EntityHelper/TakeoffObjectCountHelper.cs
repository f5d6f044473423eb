/*
 * Persists count takeoff objects by turning an entity into an InteropTakeoffInstanceCount and
 * writing it to the active project's database. Each path that builds the interop object runs the
 * same three updaters in a fixed order: entity, then instance, then count. Store writes through
 * the base _doStore and then saves the object's markup, while Modify writes straight through the
 * interop object's own Store on the native connection. DoMapping handles the case with no
 * dimension name itself and hands every other case to DoDimensionMapping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// The protected constructor taking SerializationInfo and StreamingContext passes both to the
    /// base so this helper can be deserialized along with the attribute.
    /// </summary>
    [Serializable]
    internal class TakeoffObjectCountHelper : TakeoffObjectHelper
    {
        public TakeoffObjectCountHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffObjectCountHelper(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected void _updateInteropInstanceCountProperty(ICountTakeoffObject takeoffObject, InteropTakeoffInstanceCount iCountInstance)
        {
            //do nothing now
        }

        /// <summary>
        /// The type name comes from the resource file, so it follows the resource culture rather
        /// than being a fixed string.
        /// </summary>
        public override String GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_COUNT;
        }

        /// <summary>
        /// Inserts a record into project database with the given instance's property.
        /// </summary>
        /// <returns>True if the operation succeeds; otherwise false.</returns>
        public override bool Store(ITakeoffEntity te)
        {
            //this will be counted object, count object is a single object
            InteropTakeoffEntity interopEntity = null;
            ITakeoffObject tObject = te as ITakeoffObject;

            // Only an ITakeoffObject gets an interop object; any other entity leaves interopEntity
            // null, and Store returns false without touching the database.
            if (tObject != null)
            {
                interopEntity = new InteropTakeoffInstanceCount();
            }

            if (interopEntity != null)
            {
                // Each later call casts the same object to a narrower interop type, which works
                // because it was created as InteropTakeoffInstanceCount.
                this._updateInteropEntityProperty(te, interopEntity);
                this._updateInteropInstanceProperty(te as ITakeoffObject, interopEntity as InteropTakeoffInstance);
                this._updateInteropInstanceCountProperty(te as ICountTakeoffObject, interopEntity as InteropTakeoffInstanceCount);
                // Markup is stored only after the database write reports success; if _doStore
                // fails, false is returned and no markup is written.
                if (this._doStore(this.mTakeoffInstance.ActiveProject.ActiveDbConnection, te, interopEntity))
                {
                    this._storeMarkup(tObject);
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Updates the record of the given CTakeoffObject within project database.
        /// </summary>
        /// <returns>True if the operation succeeds; otherwise false.</returns>
        public override bool Modify(ITakeoffEntity te)
        {
            // A null entity or a negative DatabaseID is rejected before any interop object is
            // built.
            if (te == null || te.DatabaseID < 0)
                return false;
            ITakeoffObject property = te as ITakeoffObject;
            if (property != null)
            {
                InteropTakeoffEntity iEntity = new InteropTakeoffInstanceCount();
                this._updateInteropEntityProperty(property, iEntity);
                this._updateInteropInstanceProperty(property, iEntity as InteropTakeoffInstance);
                this._updateInteropInstanceCountProperty(property as ICountTakeoffObject, iEntity as InteropTakeoffInstanceCount);
                // Unlike Store, this path does not call _doStore and does not store markup.
                if (iEntity.Store(this.mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
                {
                    return true;
                }
            }
            return false;
        }

        public override Object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            // Anything that is not an ICountTakeoffObject yields null; otherwise the filled
            // wrapper is returned without being written anywhere.
            if (!(entity is ICountTakeoffObject))
                return null;
            InteropTakeoffInstanceCount iCountInstance = new InteropTakeoffInstanceCount();
            _updateInteropEntityProperty(entity, iCountInstance);
            _updateInteropInstanceProperty(entity as ITakeoffObject, iCountInstance);
            _updateInteropInstanceCountProperty(entity as ICountTakeoffObject, iCountInstance);
            return iCountInstance;
        }

        /// <summary>
        /// based on the Count type
        /// </summary>
        /// <param name="takeoffObject"></param>
        /// <param name="dimensionName"></param>
        /// <param name="mappingValue"></param>
        /// <param name="objProperties"></param>
        /// <returns></returns>
        public override bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
        {
            if (takeoffObject == null) return false;
            // if empty dimension value, use the default one.
            if (string.IsNullOrEmpty(dimensionName))
            {
                // The base mapping runs with a null dimension and value but still receives
                // objProperties.
                base.DoMapping(takeoffObject, null, null, objProperties);
                //create the value
                TakeoffValueType valueType = TakeoffValueType.Count;
                IOverridableValue takeoffValue = ((ITakeoffEntity)takeoffObject).GetValue(valueType);
                if (takeoffValue == null)
                    takeoffValue = ValueFactory.CreateValue(valueType);
                if (takeoffValue != null)
                {
                    // A count mapped without a dimension always gets one unit in Each, so a single
                    // placed item reads as 1 Each, and the method returns true.
                    takeoffValue.UOM = UnitOfMeasurement.Each;
                    takeoffValue.OriginalValue = 1;
                    return true;
                }
                return false;
               
            }
            return DoDimensionMapping(takeoffObject, dimensionName, mappingValue, objProperties);
        }
    }
}
