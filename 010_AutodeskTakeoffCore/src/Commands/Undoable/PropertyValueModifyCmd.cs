/*
 * Applies and reverts a batch of design-property edits, each given as an original and a new
 * InstanceDwfProperty for one takeoff entity. DoExecute and Redo push the new values and Undo
 * pushes the originals, all through UpdateDesignProperties. That method turns each entry into a
 * PropertyData to persist and a change record mapping the replaced value to the applied one. The
 * batch is then saved through the entity database helper, announced as a
 * DesignPropertyValueChanged event, and the project is marked dirty, in that order. The save and
 * notify steps are virtual so subclasses can replace them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// For handling undo redo properties
    /// </summary>
    internal class PropertyValueModifyCmd : AUndoableCommand
    {
        /// <summary>
        /// Supplied by the caller and used unchanged by every Do, Undo and Redo. A null list makes
        /// all three do nothing.
        /// </summary>
        protected List<PropertyChangedData> mChangedProperties;
        public PropertyValueModifyCmd(ITakeoffInstance takeoffInstance, List<PropertyChangedData> designProperties)
            : base(takeoffInstance, false, true, false)
        {             
            mChangedProperties = designProperties;
        }

        public override void DoExecute()
        {
            UpdateDesignProperties(false);
        }

        public override void Undo()
        {
            UpdateDesignProperties(true);
        }

        public override void Redo()
        {
            UpdateDesignProperties(false);
        }

        protected virtual   void UpdateDesignProperties(bool isUndo)
        {
            if (mChangedProperties != null)
            {
                List<PropertyData> propertyList = new List<PropertyData>();
                List<PropertyValueChangedEventAgrs.PropertyValueChangedData> propertyValueChangedList = new List<PropertyValueChangedEventAgrs.PropertyValueChangedData>();
                foreach (PropertyChangedData data in mChangedProperties)
                {
                    PropertyValueChangedEventAgrs.PropertyValueChangedData propertyValueChanged = new PropertyValueChangedEventAgrs.PropertyValueChangedData();
                    InstanceDwfProperty oldValue = null;
                    InstanceDwfProperty newValue = null;
                    // Undo swaps the roles. With original A and new B, DoExecute saves B and
                    // reports A→B, while Undo saves A and reports B→A.
                    if (isUndo)
                    {
                        newValue = data.OriginalProprty;
                        oldValue = data.NewProperty;
                    }
                    else
                    {
                        newValue = data.NewProperty;
                        oldValue = data.OriginalProprty; 
                    }
                    PropertyData changedProp = new PropertyData();
                    changedProp.Property = newValue;
                    changedProp.PropField = data.PropField;
                    changedProp.TakeoffEntity = data.TakeoffEntity;
                    propertyList.Add(changedProp);

                    propertyValueChanged.AggregatePropertySetID = data.AggregatePropertySetID;

                    // The dictionary is created fresh for each entry, so the lookup always misses
                    // and each change record carries exactly one pair. The replaced value must be
                    // non-null, because Dictionary rejects null keys.
                    propertyValueChanged.oldValue2NewValues = new Dictionary<InstanceDwfProperty, InstanceDwfProperty>();
                    InstanceDwfProperty oldValueInvalid;
                    if (!propertyValueChanged.oldValue2NewValues.TryGetValue(oldValue, out oldValueInvalid))
                    {
                        propertyValueChanged.oldValue2NewValues.Add(oldValue, newValue);
                    }
                    propertyValueChangedList.Add(propertyValueChanged);                                    
                }

                // An empty change list skips the save, the event and the dirty flag.
                if (propertyList.Count > 0)
                {
                    SaveProperties(propertyList);
                    NotifyUI(propertyValueChangedList);
                    TakeoffInstance.ActiveProject.IsDirty = true;
                }
            }
        }

        protected virtual void SaveProperties(List<PropertyData> changedPropCollection)
        {
            if (changedPropCollection == null)
            {
                return;
            }

            if (changedPropCollection.Count < 1)
            {
                return;
            }

            List<InstanceDwfProperty> property = new List<InstanceDwfProperty>();
            foreach (PropertyData data in changedPropCollection)
            {
                // Entries whose applied property is null are left out of the save but still appear
                // in the change event.
                if (data != null && data.Property != null)
                {
                    property.Add(data.Property);
                }
            }

            // Only the property objects reach the save call; PropField and TakeoffEntity are not
            // passed on.
            TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.SaveDesignProperties(property); 
        }

        /// <summary>
        /// Notify other views.
        /// </summary>
        protected virtual void NotifyUI(List<PropertyValueChangedEventAgrs.PropertyValueChangedData> changedPropValues)
        {
            PropertyValueChangedEventAgrs eventArgs = new PropertyValueChangedEventAgrs(changedPropValues);
            TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(EventIdentifier.DesignPropertyValueChanged, eventArgs);   
        }

        internal class PropertyChangedData
        {
            /// <summary>
            /// This field defaults to Category when the caller does not set it.
            /// </summary>
            public PropertyField PropField = PropertyField.Category;
            public InstanceDwfProperty OriginalProprty;
            public InstanceDwfProperty NewProperty;
            public ITakeoffEntity TakeoffEntity;
            public int AggregatePropertySetID;
        }
        internal class PropertyData
        {
            public PropertyField PropField = PropertyField.Category;
            public InstanceDwfProperty Property;
            public ITakeoffEntity TakeoffEntity;
        }
    }

    /// <summary>
    /// For handling design properties.
    /// </summary>
    internal class DesignPropertyModifyCmd : PropertyValueModifyCmd
    {
        /// <summary>
        /// Passes its arguments straight to the base and overrides nothing, so it behaves exactly
        /// like PropertyValueModifyCmd.
        /// </summary>
        public DesignPropertyModifyCmd(ITakeoffInstance takeoffinstane, List<PropertyChangedData> propertyList)
            :base(takeoffinstane,propertyList)
        {
        }
    }
}
