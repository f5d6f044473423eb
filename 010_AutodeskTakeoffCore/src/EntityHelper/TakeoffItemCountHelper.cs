/*
 * Builds InteropTakeoffObjectCount records from count takeoff items so they can be stored,
 * modified or handed out as interop wrappers. Store, Modify and GenerateInteropWrapper each create
 * a fresh record and fill it in three passes, in this order: entity fields, then object fields,
 * then count dimensions and symbol through _updateInteropObjectCountProperty. Store writes through
 * the base _doStore on the active project's connection. Modify calls the record's own Store on
 * that connection's native connection. CreateTakeoffObject supplies new count objects through
 * TakeoffEntityBuilder.
 */
using System;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    [Serializable]
    class TakeoffItemCountHelper : TakeoffItemHelper
    {
        #region Contructors

        public TakeoffItemCountHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemCountHelper(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
	    {
	    }
        #endregion

        #region Methods

        /// <summary>
        /// Count, Length and Area are written from the item's base dimension value. When the item's
        /// current value for that type is overridden, its override value is first copied onto the
        /// base value. Every other dimension type is written from the item's current value. A null
        /// value leaves that dimension unset on the record.
        /// </summary>
        protected void _updateInteropObjectCountProperty(ICountTakeoffItem item, InteropTakeoffObjectCount iCountObject)
        {
            IOverridableValue overridedDimvalue, itemDimvalue;

            foreach (TakeoffValueType dimtype in Enum.GetValues(typeof(TakeoffValueType)))
            {
                if (dimtype == TakeoffValueType.Count ||
                    dimtype == TakeoffValueType.Length ||
                    dimtype == TakeoffValueType.Area)
                {
                    overridedDimvalue = item.GetBaseDimensionValue(dimtype);
                    itemDimvalue = item.GetValue(dimtype);

                    if (itemDimvalue != null && itemDimvalue.IsOverridden)
                    {
                        // Only the override value is copied here; the base value's OriginalValue
                        // and UOM are what get written below.
                        overridedDimvalue.OverrideValue = itemDimvalue.OverrideValue;
                    }
                }
                else
                {
                    overridedDimvalue = item.GetValue(dimtype);
                }

                if (overridedDimvalue != null)
                {
                    iCountObject.SetDimension(dimtype,
                        overridedDimvalue.OriginalValue,
                        overridedDimvalue.OverrideValue,
                        overridedDimvalue.UOM,
                        overridedDimvalue.IsOverridden);
                }
            }

            // A symbol of -1 is written as 0, so -1 becomes 0 while 5 stays 5.
            if (item.Symbol != -1)
            {
                iCountObject.Symbol = item.Symbol;
            }
            else
            {
                iCountObject.Symbol = 0;
            }
            // SymbolSize is copied as is, with no -1 handling.
            iCountObject.SymbolSize = item.SymbolSize;

        }

        override public string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_COUNT;
        }
        
        public override bool Store(ITakeoffEntity te)
        {
            InteropTakeoffEntity insertObj = null;
            
            ICountTakeoffItem item = te as ICountTakeoffItem;
            if (item != null)
            {
                // Only count items get a record; for any other entity insertObj stays null and
                // Store returns false.
                insertObj = new InteropTakeoffObjectCount();
            }
            
            if (insertObj != null)
            {
                _updateInteropEntityProperty(te, insertObj);
                _updateInteropObjectProperty(item, insertObj as InteropTakeoffObject);
                _updateInteropObjectCountProperty(item, insertObj as InteropTakeoffObjectCount);

                // The result of _doStore is returned unchanged, true on success and false
                // otherwise.
                if (_doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection,
                    te,
                    insertObj))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public override bool Modify(ITakeoffEntity te)
        {
            // A null entity or one with a negative DatabaseID is rejected before any record is
            // built.
            if (te == null || te.DatabaseID < 0)
            {
                return false;
            }

            ITakeoffItem item = te as ITakeoffItem;
            if (item != null)
            {
                InteropTakeoffEntity modifyEntity = new InteropTakeoffObjectCount();
                _updateInteropEntityProperty(item, modifyEntity);
                _updateInteropObjectProperty(item as ITakeoffItem, modifyEntity as InteropTakeoffObject);
                _updateInteropObjectCountProperty(item as ICountTakeoffItem, modifyEntity as InteropTakeoffObjectCount);

                // Unlike Store, this writes straight through the record's own Store on the native
                // connection rather than through _doStore.
                if (modifyEntity.Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
                {
                    return true;
                }
            }
            return false;
        }

        protected override ITakeoffObject CreateTakeoffObject(out string defaultMappingDimension, EntitySource source)
        {
            // Count objects map by default to the "Count" dimension.
            defaultMappingDimension = "Count";
            return TakeoffEntityBuilder.CreateTakeoffObject(mTakeoffInstance,
                TakeoffEntityType.Count,
                source);
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            ICountTakeoffItem item = entity as ICountTakeoffItem;
            // Entities that are not count items produce no wrapper, and the caller receives null.
            if (item == null)
            {
                return null;
            }
            // The wrapper is filled by the same three passes as Store and Modify, but nothing is
            // written to the database.
            InteropTakeoffObjectCount result = new InteropTakeoffObjectCount();
            _updateInteropEntityProperty(entity, result);
            _updateInteropObjectProperty(entity as ITakeoffItem, result);
            _updateInteropObjectCountProperty(entity as ICountTakeoffItem, result);

            return result;
        }
        #endregion
    }
}
