using System;
using System.Runtime.Serialization;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    class UndefinedTakeoffItem : TakeoffItem, IUndefinedTakeoffItem
    {
        public UndefinedTakeoffItem() : this(Resources.STR_NEW_UNDEFINED_ITEM)
        {}

        public UndefinedTakeoffItem(string name) : base(name)
        {
            mType = TakeoffEntityType.Undefined;

            // Neither quantity has a unit, and no dimension totals are set up, unlike the count
            // item.
            mQuantity1 = new TakeoffQuantity(UnitType.Underfinded, true);
            mQuantity2 = new TakeoffQuantity(UnitType.Underfinded, true);
        }

        // Used during deserialization
        protected UndefinedTakeoffItem(SerializationInfo info, StreamingContext context) : base(info, context){ }

        /**
         *  @return true if the entity type can accept a given child entity.
         *
         *  Implementation of ITakeoffEntity
         */
        public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            // This type adds no child rule of its own.
            return base.CanAddChild(childLevel, childType, isAutoTakeoff);
        }

        /**
         *  Appends a new takeoff entity as a child of this entity.
         *
         *  @param te
         *          the ITakeoffEntity to append as a child of this entity.
         *  @return true if added successfully, otherwise false.
         */
        public override bool AppendChild(ITakeoffEntity te)
        {
            // A child that fails the check never reaches base.AppendChild, and false is returned.
            return CanAddChild(te) && base.AppendChild(te);
        }

        /**
         *  Create a copy of this entity.
         *  @param bCloneObjects
         *          if true, all child entities will be cloned as well.
         *          if false, only simple fields will be copied.
         *  @return the cloned copy of this object.
         */
        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // The constructor supplies the type and undefined quantities; CloneData copies the
            // rest, deep or shallow per bCloneObjects.
            TakeoffEntity clone = new UndefinedTakeoffItem(mName);
            CloneData(clone, bCloneObjects);
            return (clone);
        }
    }
}
