using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Vendor;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.PropertiesPalette.DesignProperties
{
    /// <summary>
    /// The vendor to provide data for DesignPropertyView
    /// </summary>
    internal class DesignPropertyVendor : IPropertiesEventVendor
    {
        #region Member Variables
        /// <summary>
        /// The properties replacement thread
        /// </summary>
        private System.Threading.Thread mPropertiesThread;

        /// <summary>
        /// The current takeoff entity properties to show
        /// </summary>
        private IList<ITakeoffEntity> mTakeoffProperties;

        /// <summary>
        /// The current instance properties to show
        /// </summary>
        private IList<int> mDesignProperties;

        /// <summary>
        /// Takeoff core object
        /// </summary>
        private ITakeoffCore mTakeoffCore;
        #endregion

        /// <summary>
        /// The constructor: hook into events of takeoff core
        /// </summary>
        /// <param name="takeoffCore">
        /// The takeoff core to hook into
        /// </param>
        /// <param name="mediator">
        /// The mediator to use in the design picker form
        /// </param>
        public DesignPropertyVendor(ITakeoffCore takeoffCore, PropertiesPaletteMediator mediator)
        {
            //hook into selection change
            takeoffCore.ProjectEventManager.Closed+=new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
            // Selection changes rebuild both id lists and restart the background lookup, so this
            // handler drives most of what the palette shows.
            takeoffCore.SelectionSet.SelectionChanged += new EventHandler<ObservablesSelectedEventArgs>(SelectionSet_SelectionChanged);
            // Renames matter only when they touch an entity related to the current takeoff
            // selection; see TakeoffEventManager_OnNameModify.
            takeoffCore.TakeoffEventManager.OnNameModify += new EventHandler<NameModifyEventArgs>(TakeoffEventManager_OnNameModify);

            //initialize
            this.mPropertiesThread = null;
            // Both lists stay null until the first selection change; every reader below checks for
            // null before counting.
            this.mTakeoffProperties = null;
            this.mTakeoffCore = takeoffCore;
        }

        #region Event Handler
        /// <summary>
        /// Takeoff event on name modify
        /// </summary>
        /// <param name="sender">
        /// The event raiser
        /// </param>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void TakeoffEventManager_OnNameModify(Object sender, NameModifyEventArgs e)
        {
            // With no takeoff entities shown, a rename cannot affect the palette, so nothing is
            // refetched.
            if ((this.mTakeoffProperties == null) || (this.mTakeoffProperties.Count == 0))
            {
                return;
            }

            foreach (ITakeoffEntity property in this.mTakeoffProperties)
            {
                foreach (ITakeoffEntity entity in e.TakeoffEntities)
                {
                    // A rename of an ancestor or descendant also changes what is displayed, so
                    // relation rather than equality decides the refresh.
                    if (this.IsRelatedEntities(property, entity))
                    {
                        // One refresh covers every match; returning here avoids starting the
                        // lookup again for each related pair.
                        this.FireProperties();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Selection set selection changed
        /// </summary>
        /// <param name="sender">
        /// The event raiser
        /// </param>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void SelectionSet_SelectionChanged(Object sender, ObservablesSelectedEventArgs e)
        {
            // The lock only guards the abort and reset of the worker field; the lists below are
            // cleared outside it while no worker should be reading them.
            lock (this)
            {
                if (this.mPropertiesThread != null)
                {
                    // Aborting stops a lookup for the previous selection from publishing stale
                    // properties after the new selection.
                    this.mPropertiesThread.Abort();
                    this.mPropertiesThread = null;
                }
            }

            // The lists are reused rather than replaced, so they are created lazily here and
            // emptied before refilling.
            this.mDesignProperties = (this.mDesignProperties == null) ? new List<int>() : this.mDesignProperties;
            this.mDesignProperties.Clear();
            this.mTakeoffProperties = (this.mTakeoffProperties == null) ? new List<ITakeoffEntity>() : this.mTakeoffProperties;
            this.mTakeoffProperties.Clear();

            // An empty selection clears the palette at once without starting a worker.
            if (e.SelectedItems.Count == 0)
            {
                this.FireEmptyProperties();
                return;
            }

            // Drawing objects give design ids, takeoff objects are kept as entities, and takeoff
            // items contribute their direct children; anything else is ignored.
            foreach (Observable obj in e.SelectedItems)
            {
                INativeObject native = obj as INativeObject;
                if (native != null)
                {
                    // get design properties
                    int hrefID = NativeEntityInterface.GetSectionHrefID(this.mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection, native.Href);
                    // The node id is formatted with the invariant culture so the database lookup
                    // key does not depend on the user's locale.
                    string nodeID = native.ID.ToString(CultureInfo.InvariantCulture);
                    // The aggregate id is resolved from the section href id plus the node id and
                    // stored as the design id to look up later.
                    int designID = AutoTakeoffInterface.GetAggregateID(this.mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection, hrefID, nodeID);
                    this.mDesignProperties.Add(designID);
                }
                else
                {  
                    // Only objects that are not native reach here, so a native object is never
                    // also added as a takeoff entity.
                    ITakeoffObject takeoffObj = obj as ITakeoffObject;
                    if (takeoffObj != null)
                    {
                        // takeoff object
                        this.mTakeoffProperties.Add((ITakeoffEntity)takeoffObj);
                    }
                    else
                    {
                        ITakeoffItem item = obj as ITakeoffItem;
                        if (item != null)
                        {
                            // takeoff items
                            foreach (ITakeoffEntity child in item.Children)
                            {
                                // takeoff object
                                this.mTakeoffProperties.Add((ITakeoffEntity)child);
                            }
                        }
                    }
                }
            }

            // fire properties to be shown
            this.FireProperties();
        }

        /// <summary>
        /// Project event manager closed
        /// </summary>
        /// <param name="sender">
        /// The event raiser
        /// </param>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void ProjectEventManager_Closed(Object sender, ProjectEventArgs e)
        {
            // Dropping both lists makes later renames and requests see nothing to show until the
            // next selection.
            this.mDesignProperties = null;
            this.mTakeoffProperties = null;
            this.FireEmptyProperties();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Check whether the 2 takeoff entities is related
        /// </summary>
        /// <param name="entity">
        /// One takeoff entity of the input
        /// </param>
        /// <param name="setEntity">
        /// The other takeoff entity of the input
        /// </param>
        /// <returns>
        /// True if the input entities are related as ancestor and descendant
        /// </returns>
        private Boolean IsRelatedEntities(ITakeoffEntity entity, ITakeoffEntity setEntity)
        {
            // validate input
            if ((entity == null) || (setEntity == null))
            {
                return false;
            }

            // relative
            if (entity.IsAncestorOf(setEntity) || setEntity.IsAncestorOf(entity))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Fire empty properties
        /// </summary>
        private void FireEmptyProperties()
        {
            // fire empty event args
            this.OnPropertiesDataReplace(PropertiesEventArgs.EmptyArgs);
        }


        /// <summary>
        /// Fire properties
        /// </summary>
        private void FireProperties()
        {
            // fire enable editor
            CancelEventArgs cea = new CancelEventArgs(true);
            // The event args start cancelled, so data is replaced only when a BeginDataReplcae
            // handler clears Cancel; with no handler nothing is fired.
            this.OnBeginDataReplace(cea);
            if (cea.Cancel)
            {
                // cancelled
                return;
            }

            // The finally block raises EndDataReplcae on every path past the cancel check,
            // including the empty case and after starting the worker.
            try
            {
                // Nothing selected in either list publishes empty properties instead of starting a
                // worker.
                if (((this.mTakeoffProperties == null) || (this.mTakeoffProperties.Count == 0))
                    && ((this.mDesignProperties == null) || (this.mDesignProperties.Count == 0)))
                {
                    // nothing to be fired: fire empty args
                    this.FireEmptyProperties();
                    return;
                }

                if (this.mPropertiesThread != null)
                {
                    // This spins the message loop until the earlier worker ends, so UI events can
                    // run during the wait and reenter this class.
                    while (this.mPropertiesThread.IsAlive)
                    {
                        // make sure the thread it aborted
                        Application.DoEvents();
                    }
                    this.mPropertiesThread.Abort();
                }

                // A fresh background thread is made each time; being a background thread, it does
                // not keep the process alive on exit.
                this.mPropertiesThread = new System.Threading.Thread(AsyncFireProperties);
                this.mPropertiesThread.IsBackground = true;
                // Takeoff entities win over design ids when both lists have entries.
                if ((this.mTakeoffProperties != null) && (this.mTakeoffProperties.Count != 0))
                {
                    // A copy is passed as the thread argument, and AsyncFireProperties reads this
                    // argument, not the member lists.
                    Collection<ITakeoffEntity> properties = new Collection<ITakeoffEntity>(this.mTakeoffProperties);
                    this.mPropertiesThread.Start((Object)properties);
                }
                else if ((mDesignProperties != null) && (this.mDesignProperties.Count != 0))
                {
                    Collection<int> designProperties = new Collection<int>(this.mDesignProperties);
                    this.mPropertiesThread.Start((Object)designProperties);
                }
            }
            finally
            {
                // fire disable editor
                this.OnEndDataReplace(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fire the properties in asynchronous call
        /// </summary>
        /// <param name="param">
        /// The input parameter
        /// </param>
        private void AsyncFireProperties(object param)
        {
            try
            {
                IEnumerable<PropertiesCollection> propMap = null;
                // The same takeoff-before-design precedence as FireProperties picks which lookup
                // runs on the worker.
                if (param is IList<ITakeoffEntity>)
                {
                    propMap = this.GetTakeoffProperties(param);
                }
                else if (param is IList<int>)
                {
                    propMap = this.GetDesignProperties(param);
                }

                // Raised on the worker thread, so subscribers that touch controls must marshal to
                // the UI thread.
                this.OnPropertiesDataReplace(new PropertiesEventArgs(propMap, true));
            }
            finally
            {
                //generate DataReplaceEnd Event
                this.OnEndDataReplace(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get the design property collections from the input parameter
        /// </summary>
        /// <param name="param">
        /// The input parameter
        /// </param>
        /// <returns>
        /// The design property collections
        /// </returns>
        private IEnumerable<PropertiesCollection> GetDesignProperties(object param)
        {
            Collection<PropertiesCollection> propMap = new Collection<PropertiesCollection>();

            // The argument must be an IList of int; any other type yields an empty result.
            IList<int> selected = param as IList<int>;
            if ((selected != null) && (selected != null))
            {
                foreach (int designID in selected)
                {
                    long id = -1;
                    // get design properties
                    id = (long)designID;
                    // The connection is read from the active project for every id.
                    DbConnection con = this.mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection as DbConnection;
                    IList<InstanceDwfProperty> properties = AutoTakeoffInterface.GetProperties(con, (int)id);
                    this.AddToMap(propMap, id, properties);
                }
            }

            return propMap;
        }

        /// <summary>
        /// Get the take property collections from the input parameter
        /// </summary>
        /// <param name="param">
        /// The input parameter
        /// </param>
        /// <returns>
        /// The take property collections
        /// </returns>
        private IEnumerable<PropertiesCollection> GetTakeoffProperties(object param)
        {
            Collection<PropertiesCollection> propMap = new Collection<PropertiesCollection>();

            IList<ITakeoffEntity> selected = param as IList<ITakeoffEntity>;
            if (selected != null)
            {
                // The timer pushed here is popped after the loop; the pair brackets the whole
                // property lookup.
                MetricMonitor.Instance.Push(new MonitorItemTimer("GetProperties"));

                foreach (ITakeoffEntity takeoffEntity in selected)
                {
                    ITakeoffItem item = takeoffEntity as ITakeoffItem;
                    if (item != null)
                    {
                        // if the entity is a takeoff item
                        this.SelectTakeoffItem(item, propMap);
                    }
                    else
                    {
                        ITakeoffObject obj = takeoffEntity as ITakeoffObject;
                        if (obj != null)
                        {
                            // if the entity is an object
                            this.SelectTakeoffObject(obj, propMap);
                        }
                    }
                }
                MetricMonitor.Instance.Pop();
            }

            return propMap;
        }

        /// <summary>
        /// Select the given takeoff object
        /// </summary>
        /// <param name="obj">
        /// The given takeoff object
        /// </param>
        /// <param name="propMap">
        /// The property collections to be filled
        /// </param>
        private void SelectTakeoffObject(ITakeoffObject obj, IList<PropertiesCollection> propMap)
        {
            // retrieve the object
            if ((obj == null) || (!obj.IsAutoTakeoff))
            {
                // Only auto-takeoff objects have design data to show; others add no row set.
                return;
            }

            // by defaul: use the id from the instance properties table
            IList<InstanceDwfProperty> properties = null;
            long id = 0;
            DbConnection con = this.mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection as DbConnection;

            // try properties_master reference first
            if ((obj.MarkupInstanceBrokerList.Count != 0) && (obj.MarkupInstanceBrokerList[0] != null))
            {
                // get properties DWF ID from markup
                string hrefURI = obj.MarkupInstanceBrokerList[0].URI;
                long hrefId = NativeEntityInterface.GetSectionHrefID(con, hrefURI);

                long nodeId = obj.MarkupInstanceBrokerList[0].ObjectNodeID;
                // A zero node id skips the aggregate lookup and falls through to the guid lookup
                // below.
                if (nodeId != 0)
                {
                    id = AutoTakeoffInterface.GetAggregateID(con, (int)hrefId, nodeId.ToString(CultureInfo.CurrentCulture));
                    // An aggregate id of -1 hides the object: no guid fallback is tried and no row
                    // set is added.
                    if (id == -1)
                    {
                        // hide it
                        return;
                    }
                    properties = AutoTakeoffInterface.GetProperties(con, (int)id);
                }
            }

            // The guid fallback also runs when the markup list is empty; in that case the id
            // tagged on the rows stays 0.
            if (properties == null)
            {
                // try using guid
                string guid = obj.Guid;
                properties = AutoTakeoffInterface.GetProperties(con, guid);
            }

            if (properties != null)
            {
                // add to the map
                this.AddToMap(propMap, id, properties, obj);
            }
        }

        /// <summary>
        /// Select the given takeoff item
        /// </summary>
        /// <param name="item">
        /// The given takeoff item
        /// </param>
        /// <param name="propMap">
        /// The property collection map to be filled
        /// </param>
        private void SelectTakeoffItem(ITakeoffItem item, IList<PropertiesCollection> propMap)
        {
            // retrieve the object
            if (item == null)
            {
                return;
            }

            // Items nest, so recursion collects every leaf takeoff object below the selected item.
            foreach (ITakeoffEntity child in item.Children)
            {
                // recursive
                ITakeoffItem childItem = child as ITakeoffItem;
                if (childItem != null)
                {
                    this.SelectTakeoffItem(childItem, propMap);
                }
                else
                {
                    ITakeoffObject childObj = child as ITakeoffObject;
                    if (childObj != null)
                    {
                        // add this object
                        this.SelectTakeoffObject(childObj, propMap);
                    }
                }
            }
        }

        /// <summary>
        /// Add to map
        /// </summary>
        /// <param name="propMap">
        /// The property collection map
        /// </param>
        /// <param name="id">
        /// The desing id
        /// </param>
        /// <param name="properties">
        /// The collection of design properties
        /// </param>
        private void AddToMap(IList<PropertiesCollection> propMap, long id, IEnumerable<InstanceDwfProperty> properties)
        {
            this.AddToMap(propMap, id, properties, null);
        }

        /// <summary>
        /// Add to map
        /// </summary>
        /// <param name="propMap">
        /// The property collection map
        /// </param>
        /// <param name="id">
        /// The desing id
        /// </param>
        /// <param name="properties">
        /// The collection of design properties
        /// </param>
        /// <param name="entity">
        /// The takeoff entity
        /// </param>
        private void AddToMap(IList<PropertiesCollection> propMap, long id, IEnumerable<InstanceDwfProperty> properties, ITakeoffEntity entity)
        {
            if (propMap == null)
            {
                return;
            }

            if (properties != null)
            {
                //create table
                PropertiesCollection propTable = new PropertiesCollection();

                // Only takeoff entities get a leading name row, flagged as extra data rather than
                // a design property.
                if (entity != null)
                {
                    //set name row
                    Property nameProp = new Property(Property.TakeoffObjectName, entity.Name);
                    nameProp.IsTakeoffObjectExtraPropertyData = true;
                    propTable.Add(nameProp);
                }

                foreach (InstanceDwfProperty prop in properties)
                {
                    if (!PropertyUtils.IsHiddenProperty(prop.Name, prop.Category))
                    {
                        //formate value
                        string formatValue = PropertyUtils.FormatValue(prop.Value);

                        //create row
                        Property row = new Property(prop.Name, formatValue, prop.NativeDataType, prop.Category, prop.NativeValue, prop.OverrideNativeValue, prop.PropertyID);
                        // Each row carries the design id so edits can be tied back to the record
                        // they came from.
                        row.Tag = id;

                        //set read only flag for id
                        if (prop.Name == "Id")
                        {
                            row.IsReadOnly = true;
                        }

                        //add to table
                        propTable.Add(row);
                    }
                }

                //set table tag with takeoff entity
                propTable.Tag = entity;

                //add to map
                propMap.Add(propTable);
            }
        }
        #endregion
        
        #region IPropertiesEventVendor Members

        /// <summary>
        /// Request properties
        /// </summary>
        public void RequestProperties()
        {
            // A request reuses the last collected selection; it does not read the selection set
            // again.
            this.FireProperties();
        }

        /// <summary>
        /// Occurs when the current selection of the object or row in a grid changes.
        /// </summary>
        public event CancelEventHandler BeginDataReplcae;
        
        /// <summary>
        /// On beginning the data replacement
        /// </summary>
        /// <param name="e">
        /// The event argument 
        /// </param>
        private void OnBeginDataReplace(CancelEventArgs e)
        {
            // fire the event
            if (this.BeginDataReplcae != null)
            {
                this.BeginDataReplcae(this, e);
            }
        }

        /// <summary>
        /// Occurs when the binding of the selected object(s) to the CurrectObject property changes.
        /// </summary>
        public event EventHandler<PropertiesEventArgs> PropertiesDataReplace;
        
        /// <summary>
        /// On replace the properties
        /// </summary>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void OnPropertiesDataReplace(PropertiesEventArgs e)
        {
            // fire the event
            if (this.PropertiesDataReplace != null)
            {
                this.PropertiesDataReplace(this, e);
            }
        }

        /// <summary>
        /// Occurs when the current selection of the object or row in a grid changes.
        /// </summary>
        public event EventHandler<PropertiesEventArgs> PropertiesUpdate;

        /// <summary>
        /// On updating the properties
        /// </summary>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void OnPropertiesUpdate(PropertiesEventArgs e)
        {
            // fire the event
            if (this.PropertiesUpdate != null)
            {
                this.PropertiesUpdate(this, e);
            }
        }

        /// <summary>
        /// Occurs when the current selection of the object or row in a grid changes.
        /// </summary>
        public event EventHandler EndDataReplcae;

        /// <summary>
        /// On ending the data replacement
        /// </summary>
        /// <param name="e">
        /// The event argument
        /// </param>
        private void OnEndDataReplace(EventArgs e)
        {
            // fire the event
            if (this.EndDataReplcae != null)
            {
                this.EndDataReplcae(this, e);
            }
        }

        #endregion
    }
}
