/*
 * Event data carrying one or more PropertyChangedData records for document elements, built from a
 * single change or from an existing list.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;


namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class SectionPropertyChangedEventArgs : EventArgs
    {
        private List<PropertyChangedData> mChangeData;


        public SectionPropertyChangedEventArgs(IDocumentElement element, TakeoffDocumentProperties properties, object oldValue, object newValue)
        {
            // The single-change constructor wraps its arguments in a one-entry list, so handlers
            // always read ChangedData as a list.
            List<PropertyChangedData> dataList = new List<PropertyChangedData>();
            dataList.Add(new PropertyChangedData(element, properties, oldValue, newValue));
            this.mChangeData = dataList;
        }

        /// <summary>
        /// Constructor of SectionPropertyChangedEventArgs
        /// </summary>
        /// <param name="changedData">Property changed data</param>
        public SectionPropertyChangedEventArgs(IList<PropertyChangedData> changedData)
        {
            // Copies the caller's list, so later edits to it do not reach handlers; a null list
            // makes the List constructor throw ArgumentNullException.
            this.mChangeData = new List<PropertyChangedData>(changedData);
        }



        /// <summary>
        /// Get the Property changed data list
        /// </summary>
        /// <returns>Property changed data</returns>
        public List<PropertyChangedData> ChangedData
        {
            get { return mChangeData; }
        }
    }
}
