/*
 * Converts area takeoff objects into InteropTakeoffInstanceArea records for the project database,
 * either inserting new ones, rewriting already stored ones, or just building the record without
 * saving it. Each path fills the record in the same order: general entity fields first, then
 * instance fields, then area fields, so later steps can rely on earlier ones. Database access
 * always goes through the active project's active connection. DoMapping adds one area rule on top
 * of the base dimension mapping: a value given without a dimension name is treated as the "Area"
 * dimension.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    [Serializable]
    class TakeoffObjectAreaHelper : TakeoffObjectHelper
    {
        public TakeoffObjectAreaHelper(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Protected constructor used for deserializing the object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TakeoffObjectAreaHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region private/protected methods

        protected void _updateInteropInstanceAreaProperty(IAreaTakeoffObject takeoffObject, InteropTakeoffInstanceArea iAreaInstance)
        {
        }

        #endregion

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_AREA;
        }

        /// <summary>
        /// Builds a record only when te is an ITakeoffObject; any other entity returns false
        /// without touching the database.
        /// </summary>
        public override bool Store(ITakeoffEntity te)
        {
            InteropTakeoffEntity iEntity = null;

            ITakeoffObject takeoffObject = te as ITakeoffObject;

            if (takeoffObject != null)
            {
                iEntity = new InteropTakeoffInstanceArea();
            }

            if (iEntity != null)
            {
                _updateInteropEntityProperty(te, iEntity);

                _updateInteropInstanceProperty(te as ITakeoffObject, iEntity as InteropTakeoffInstance);
                _updateInteropInstanceAreaProperty(te as IAreaTakeoffObject, iEntity as InteropTakeoffInstanceArea);

                // Markup is written only after the record itself stores successfully, so a failed
                // insert leaves no orphan markup.
                if (_doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, iEntity))
                {
                    _storeMarkup(takeoffObject);
                    return true;
                }
                return false;
            }
            return false;
        }

        public override bool Modify(ITakeoffEntity te)
        {
            // A negative DatabaseID means the entity has never been stored, so there is no row to
            // modify.
            if (te == null || te.DatabaseID < 0)
            {
                return false;
            }

            ITakeoffObject takeoffObject = te as ITakeoffObject;

            if (takeoffObject != null)
            {
                InteropTakeoffEntity iEntity = new InteropTakeoffInstanceArea();

                _updateInteropEntityProperty(takeoffObject, iEntity);

                _updateInteropInstanceProperty(takeoffObject, iEntity as InteropTakeoffInstance);
                _updateInteropInstanceAreaProperty(takeoffObject as IAreaTakeoffObject, iEntity as InteropTakeoffInstanceArea);

                // Unlike Store, this writes straight through the native connection and does not
                // store markup again.
                if (iEntity.Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
                {
                    return true;
                }
            }
            return false;
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            // Returns null for anything that is not an IAreaTakeoffObject, so callers must check
            // the result.
            if (!(entity is IAreaTakeoffObject)) return null;

            InteropTakeoffInstanceArea iEntity = new InteropTakeoffInstanceArea();

            _updateInteropEntityProperty(entity, iEntity);
            _updateInteropInstanceProperty(entity as ITakeoffObject, iEntity);
            _updateInteropInstanceAreaProperty(entity as IAreaTakeoffObject, iEntity);

            return iEntity;
        }

        public override bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<Autodesk.Takeoff.Utilities.Common.InstanceDwfProperty> objProperties)
        {
            if (takeoffObject == null)
                return false;

            // With no dimension name, a value such as "12.5" is mapped to the "Area" dimension; if
            // both name and value are empty, base handling applies; a given name is used as is.
            if (string.IsNullOrEmpty(dimensionName))
            {
                if (string.IsNullOrEmpty(mappingValue))
                    return base.DoMapping(takeoffObject, dimensionName, mappingValue, objProperties);

                return DoDimensionMapping(takeoffObject, "Area", mappingValue, objProperties);
            }

            return DoDimensionMapping(takeoffObject, dimensionName, mappingValue, objProperties);
        }
    }
}
