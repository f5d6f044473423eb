/*
 * Builds and writes a component record for the project database. Each public entry point first
 * checks that the entity is a component with both an owner and a referenced item, then builds the
 * record through Wrap. Store inserts a new row through the base class's store routine, Modify
 * rewrites a row the component already has, and GenerateInteropWrapper hands the record out
 * without writing it.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores a component of an item's assembly under its owner item, with its own costs and
    /// quantities and the item it stands for.
    /// </summary>
    [Serializable]
    class TakeoffComponentHelper : TakeoffItemHelper
    {
        public TakeoffComponentHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Used when the helper is deserialized; it adds nothing to the state the base class
        /// restores.
        /// </summary>
        protected TakeoffComponentHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_COMPONENT;
        }

        public override bool Store(ITakeoffEntity te)
        {
            ITakeoffComponent component = te as ITakeoffComponent;
            if (component == null || component.Owner == null || component.Reference == null)
            {
                return false;
            }
            return _doStore(mTakeoffInstance.ActiveProject.ActiveDbConnection, te, Wrap(component));
        }

        public override bool Modify(ITakeoffEntity te)
        {
            ITakeoffComponent component = te as ITakeoffComponent;
            // A negative DatabaseID means the component has no row yet, so it has to go through
            // Store first; Modify only rewrites an existing row.
            if (component == null || component.DatabaseID < 0 || component.Owner == null || component.Reference == null)
            {
                return false;
            }
            return Wrap(component).Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection);
        }

        public override object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            ITakeoffComponent component = entity as ITakeoffComponent;
            // Null for exactly the entities Store would reject, so no record is handed out that
            // could not be stored.
            return component == null || component.Owner == null || component.Reference == null ? null : Wrap(component);
        }

        private InteropTakeoffObjectComponent Wrap(ITakeoffComponent component)
        {
            InteropTakeoffObjectComponent record = new InteropTakeoffObjectComponent();
            _updateInteropEntityProperty(component, record);
            _updateInteropObjectProperty(component, record);
            // The owner item is both parent and owner of the row; the referenced item's ID records
            // which item the component stands for.
            record.ParentID = component.Owner.DatabaseID;
            record.OwnerID = component.Owner.DatabaseID;
            record.ComponentID = component.Reference.DatabaseID;
            // The referenced item's type picks the record's type: a Linear item gives the linear
            // object type, while Undefined or any type not listed falls to the undefined object
            // type.
            switch (component.Reference.Type)
            {
                case TakeoffEntityType.Count: record.ComponentType = eEntityType.EntityType_TAKEOFF_OBJECT_COUNT; break;
                case TakeoffEntityType.Linear: record.ComponentType = eEntityType.EntityType_TAKEOFF_OBJECT_LINEAR; break;
                case TakeoffEntityType.Area: record.ComponentType = eEntityType.EntityType_TAKEOFF_OBJECT_AREA; break;
                case TakeoffEntityType.Volume: record.ComponentType = eEntityType.EntityType_TAKEOFF_OBJECT_VOLUME; break;
                default: record.ComponentType = eEntityType.EntityType_TAKEOFF_OBJECT_UNDEFINED; break;
            }
            return record;
        }
    }
}
