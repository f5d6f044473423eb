/*
 * Converts takeoff items into interop objects and collects the DWF properties of the objects
 * mapped under an item. The update pair copies costs, quantities, time, color and assigned-item
 * IDs onto an InteropTakeoffObject. The property methods come in plain and section-filtered (href)
 * versions. GetAllMappedObjectProperties keeps an item's visible auto-takeoff children and hands
 * them to the core's TakeoffEntityDbHelper for a per-object property lookup.
 * GetAllObjectProperties then flattens those per-object lists into one collection with a single
 * property per name.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    [Serializable]
    class TakeoffItemHelper : TakeoffEntityHelper
    {
        public TakeoffItemHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
            
        }

        protected TakeoffItemHelper(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// All four cost objects are dereferenced without a null check, so an item must supply each
        /// of them. Quantity1, Quantity2 and Time are optional: when one is null, the interop
        /// object's matching value is simply not set by this call.
        /// </summary>
        protected void _updateInteropObjectQuantityProperty(ITakeoffItem item, InteropTakeoffObject interopObject)
        {
            ICost material = item.MaterialCost;
            ICost labor = item.LaborCost;
            ICost equipment = item.EquipmentCost;
            ICost subcontractor = item.SubcontractorCost;

            interopObject.SetMaterialCost(material.QuantityType, material.UnitCost, material.OverrideValue, material.IsOverridden);
            interopObject.SetLaborCost(labor.QuantityType, labor.UnitCost, labor.OverrideValue, labor.IsOverridden);
            interopObject.SetEquipmentCost(equipment.QuantityType, equipment.UnitCost, equipment.OverrideValue, equipment.IsOverridden);
            interopObject.SetSubcontractorCost(subcontractor.QuantityType, subcontractor.UnitCost, subcontractor.OverrideValue, subcontractor.IsOverridden);

            if (item.Quantity1 != null)
            {
                interopObject.SetQuantity1(item.Quantity1.UOM, item.Quantity1.UnitType, item.Quantity1.DefaultFormula, item.Quantity1.OveriddenFormula, item.Quantity1.IsOverridden);
            }
            if (item.Quantity2 != null)
            {
                interopObject.SetQuantity2(item.Quantity2.UOM, item.Quantity2.UnitType, item.Quantity2.DefaultFormula, item.Quantity2.OveriddenFormula, item.Quantity2.IsOverridden);
            }

            ITime time = item.Time;
            if(null != time)
	        {
                // The interop Time takes the item's UnitTime as unitValue; every other field is
                // copied under a matching name.
                Time addTime = new Time();
                addTime.isOverridden = time.IsOverridden;
                addTime.overriddenValue = time.OverrideValue;
                addTime.quantityType = time.QuantityType;
                addTime.unitValue = time.UnitTime;
                addTime.UOM = time.UOM;
                interopObject.ItemTime = addTime;
            }
        }
        /// <summary>
        /// Updates the interop objects properties.
        /// </summary>
        /// <param name="item">The takeoff item.</param>
        /// <param name="interopObject">The interop object.</param>
        protected void _updateInteropObjectProperty(ITakeoffItem item, InteropTakeoffObject interopObject)
        {
            // Quantities and costs are copied first, then the color and assignment flag.
            _updateInteropObjectQuantityProperty(item, interopObject);
            interopObject.Color = item.Color;
            interopObject.EmtpyByAssignment = item.EmptyByAssignment;
            // The assigned-item list is cleared before refilling, so calling this again on the
            // same interop object replaces the old IDs instead of appending to them. Assigned
            // items are recorded only by their DatabaseID.
            interopObject.ClearAssignedItems();

            if (null != item.AssignedItem)
            {
                foreach (ITakeoffItem assignedItem in item.AssignedItem)
                {
                    interopObject.AddAssignedItem(assignedItem.DatabaseID);
                }
            }
        }
        /// <summary>
        /// Gets the unique properties of all objects mapped to the item.
        /// </summary>
        /// <param name="entity">Takeoff item</param>
        /// <returns>Object's properties list</returns>

        public override ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity)
        {
            if (null == entity)
            {
                return new List<InstanceDwfProperty>();
            }

            // Properties are keyed by name and the first one seen wins. For example, if two mapped
            // objects both carry an "Area" property, only the copy from the object enumerated
            // first is kept, in the order of the returned dictionary.
            IDictionary<String, InstanceDwfProperty> uniqueProperties = new Dictionary<String, InstanceDwfProperty>();
            // A non-item entity becomes null through the as-cast, so the mapped lookup returns an
            // empty dictionary and the result is an empty collection.
            var properties = GetAllMappedObjectProperties(entity as ITakeoffItem);
            // The foreach casts each IList value to List<InstanceDwfProperty>, so the lookup must
            // return List instances, or an InvalidCastException is thrown.
            foreach (List<InstanceDwfProperty> objectProperties in properties.Values)
            {
                foreach (InstanceDwfProperty property in objectProperties)
                {
                    if (!uniqueProperties.ContainsKey(property.Name))
                    {
                        uniqueProperties.Add(property.Name, property);
                    }
                }
            }
            return uniqueProperties.Values;
        }

        public override IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity)
        {
            // A null or non-item entity gets an empty dictionary rather than null, so callers can
            // always enumerate the result.
            if (null == entity || !(entity is ITakeoffItem))
            {
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            }

            IDictionary<ITakeoffObject, TakeoffEntityType> mappableTakeoffObjects = new Dictionary<ITakeoffObject, TakeoffEntityType>();
            foreach (ITakeoffEntity child in entity.Children)
            {
                ITakeoffObject mappableObj = child as ITakeoffObject;
                // Only children that are ITakeoffObject instances, visible and auto-takeoff are
                // sent to the lookup; every other child is skipped.
                if (null != mappableObj && mappableObj.Visible && mappableObj.IsAutoTakeoff)
                {
                    // Each object is paired with the parent item's type, not its own.
                    // Dictionary.Add throws ArgumentException if the same child appears twice in
                    // Children.
                    mappableTakeoffObjects.Add(mappableObj, entity.Type);
                }
            }
            // The database helper builds the per-object property lists from these object-to-type
            // pairs.
            return mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetAllMappableObjectProperties(mappableTakeoffObjects);
        }

        /// <summary>
        /// Same de-duplication as the single-argument overload, but it draws only on objects that
        /// lie on the section named by href.
        /// </summary>
        public override ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity, string href)
        {
            if (null == entity)
            {
                return new List<InstanceDwfProperty>();
            }

            IDictionary<String, InstanceDwfProperty> uniqueProperties = new Dictionary<String, InstanceDwfProperty>();
            var properties = GetAllMappedObjectProperties(entity, href);
            foreach (List<InstanceDwfProperty> objectProperties in properties.Values)
            {
                foreach (InstanceDwfProperty property in objectProperties)
                {
                    if (!uniqueProperties.ContainsKey(property.Name))
                    {
                        uniqueProperties.Add(property.Name, property);
                    }
                }
            }
            return uniqueProperties.Values;
        }

        public override IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity, String href)
        {
            if (null == entity || !(entity is ITakeoffItem))
            {
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            }

            IDictionary<ITakeoffObject, TakeoffEntityType> mappableTakeoffObjects = new Dictionary<ITakeoffObject, TakeoffEntityType>();
            foreach (ITakeoffEntity child in entity.Children)
            {
                ITakeoffObject mappableObj = child as ITakeoffObject;
                // The extra IsOnSection(href) test limits the lookup to objects on that one
                // section; the other filters match the unfiltered overload.
                if (null != mappableObj && mappableObj.Visible && mappableObj.IsAutoTakeoff && mappableObj.IsOnSection(href))
                {
                    mappableTakeoffObjects.Add(mappableObj, entity.Type);
                }
            }
            return mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetAllMappableObjectProperties(mappableTakeoffObjects);
        }
    }
}
