/*
 * A helper for objects of the Undefined kind. It wraps an object in an undefined-instance record,
 * filling the entity part and then the instance part. It writes that record as a new one, then
 * stores the object's markups under the new ID. `Modify` rewrites the existing record without
 * touching the markups.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores objects of no takeoff kind in the project database, with their markups.
    /// </summary>
    [Serializable]
    class TakeoffObjectUndefinedHelper : TakeoffObjectHelper
    {
        public TakeoffObjectUndefinedHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffObjectUndefinedHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_UNDEFINED;
        }

        public override bool Store(ITakeoffEntity te)
        {
            ITakeoffObject takeoffObject = te as ITakeoffObject;
            // The object record must be written first, because `_storeMarkup` files the markups
            // under the `DatabaseID` that `_doStore` assigns.
            if (takeoffObject == null || !_doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, Wrap(takeoffObject)))
            {
                return false;
            }
            // Markup storing reports no result, so `Store` returns true even if the markups were
            // not written.
            _storeMarkup(takeoffObject);
            return true;
        }

        public override bool Modify(ITakeoffEntity te)
        {
            ITakeoffObject takeoffObject = te as ITakeoffObject;
            // An object with a negative ID has no record to modify. It must go through `Store`
            // first.
            if (takeoffObject == null || takeoffObject.DatabaseID < 0)
            {
                return false;
            }
            return Wrap(takeoffObject).Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection);
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            // Only `IUndefinedTakeoffObject` instances are wrapped here, while `Store` and
            // `Modify` accept any `ITakeoffObject`.
            ITakeoffObject takeoffObject = entity as IUndefinedTakeoffObject;
            return takeoffObject == null ? null : Wrap(takeoffObject);
        }

        private InteropTakeoffInstanceUndefined Wrap(ITakeoffObject takeoffObject)
        {
            InteropTakeoffInstanceUndefined record = new InteropTakeoffInstanceUndefined();
            _updateInteropEntityProperty(takeoffObject, record);
            _updateInteropInstanceProperty(takeoffObject, record);
            return record;
        }
    }
}
