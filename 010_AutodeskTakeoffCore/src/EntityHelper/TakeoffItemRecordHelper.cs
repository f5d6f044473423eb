using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores items of one kind in the project database as records of one kind, and makes the
    /// kind's objects when an object is redefined under such an item.
    /// </summary>
    [Serializable]
    abstract class TakeoffItemRecordHelper<TItem, TRecord> : TakeoffItemHelper
        where TItem : class, ITakeoffItem
        where TRecord : InteropTakeoffObject, new()
    {
        protected TakeoffItemRecordHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemRecordHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The kind of the items, and of the objects made under them.</summary>
        protected abstract TakeoffEntityType ItemType { get; }

        /// <summary>The dimension a new object is mapped on; none for items of no kind.</summary>
        protected abstract string DefaultMappingDimension { get; }

        /// <summary>Copies what only this kind of item stores.</summary>
        protected virtual void FillRecord(TItem item, TRecord record)
        {
        }

        public override bool Store(ITakeoffEntity te)
        {
            TItem item = te as TItem;
            if (item == null)
            {
                return false;
            }
            return _doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, Wrap(item));
        }

        public override bool Modify(ITakeoffEntity te)
        {
            TItem item = te as TItem;
            if (item == null || item.DatabaseID < 0)
            {
                return false;
            }
            return Wrap(item).Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection);
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            TItem item = entity as TItem;
            return item == null ? null : Wrap(item);
        }

        protected override ITakeoffObject CreateTakeoffObject(out string defaultMappingDimension, EntitySource source)
        {
            defaultMappingDimension = DefaultMappingDimension;
            return TakeoffEntityBuilder.CreateTakeoffObject(mTakeoffInstance, ItemType, source);
        }

        private TRecord Wrap(TItem item)
        {
            TRecord record = new TRecord();
            _updateInteropEntityProperty(item, record);
            _updateInteropObjectProperty(item, record);
            FillRecord(item, record);
            return record;
        }
    }
}
