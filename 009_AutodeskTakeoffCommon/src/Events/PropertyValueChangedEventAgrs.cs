/*
 * Event data holding a list of property-change records, each with a dictionary of
 * InstanceDwfProperty pairs and an aggregate property set ID.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// EventArgs for event PropertyValueChanged 
    /// </summary>
    public class PropertyValueChangedEventAgrs : EventArgs
    {
        private List<PropertyValueChangedData> mChangedPropertyDataList;

        /// <summary>
        /// Initial a new instance of PropertValueChangedEventAgrs
        /// </summary>
        /// <param name="changedPropertyData"></param>
        public PropertyValueChangedEventAgrs(List<PropertyValueChangedData> changedPropertyData)
        {
            // Keeps the caller's list itself, so later edits to that list show through
            // ChangedPropertyData.
            this.mChangedPropertyDataList=changedPropertyData;
        }

        public IList<PropertyValueChangedData> ChangedPropertyData
        {
            get{return this.mChangedPropertyDataList;}

        }

        /// <summary>
        /// As a struct, each copy read from the list is separate, but the dictionary inside is
        /// still shared by reference.
        /// </summary>
        public struct PropertyValueChangedData
        {
            public Dictionary<InstanceDwfProperty, InstanceDwfProperty> oldValue2NewValues;
            public int AggregatePropertySetID;
        }
    }
}
