/*
 * Workflow data holding an ordered list of feature container items; it backs both the desktop and
 * web controls named in its attribute. It is complete only when every item reports complete. It
 * loads and saves settings by passing the same theme, key and current user to each item. It raises
 * its own data-changed event whenever any item reports a created or deleted feature. Item events
 * are subscribed in Add and unsubscribed in Remove and Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;


namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    [WorkflowUserControlAttribute(typeof (FeatureContainersCtrlDesktop), typeof (FeatureContainersCtrlWeb))]
    public sealed class FeatureContainersData : WorkflowData, ICollection<IFeatureContainerItem>
    {
        #region Fields

        private readonly List<IFeatureContainerItem> featureContainerItems;

        #endregion

        #region Properties

        /// <summary>
        /// Linear, case-insensitive search on Key; if keys repeat, the first match wins, and null
        /// is returned when nothing matches.
        /// </summary>
        public IFeatureContainerItem this[string key]
        {
            get
            {
                foreach (IFeatureContainerItem featureContainerItem in featureContainerItems)
                {
                    if (featureContainerItem.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return featureContainerItem;
                    }
                }
                return null;
            }
        }

        public IFeatureContainerItem this[int index]
        {
            get { return featureContainerItems[index]; }
            // The setter replaces an entry without changing event subscriptions, unlike Add and
            // Remove.
            set { featureContainerItems[index] = value; }
        }

        /// <summary>
        /// An empty collection counts as complete.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                foreach (IFeatureContainerItem data in featureContainerItems)
                {
                    if (!data.DataComplete)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #endregion

        #region Constructor

        public FeatureContainersData(WorkflowSupport workflowSupport, string key, string settingsThema,
            string settingsKey, int capacity)
            : base(workflowSupport, key, settingsThema, settingsKey)
        {
            // Capacity only preallocates; the list grows beyond it.
            featureContainerItems = new List<IFeatureContainerItem>(capacity);
        }

        #endregion

        #region Data Methods

        public override void RetrieveSettings()
        {
            foreach (var item in featureContainerItems)
            {
                item.RetrieveSettings(SettingsThema, SettingsKey, Dependency.CurrentUser);
            }
        }

        public override void SaveSettings()
        {
            foreach (var item in featureContainerItems)
            {
                item.SaveSettings(SettingsThema, SettingsKey, Dependency.CurrentUser);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// A feature created or deleted in any item is reported as a change of this whole data
        /// object.
        /// </summary>
        private void ContainerDataItemChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        #endregion

        #region IEnumerable-Implementation

        public IEnumerator<IFeatureContainerItem> GetEnumerator()
        {
            // The cast boxes the list's struct enumerator as the generic interface.
            return (IEnumerator<IFeatureContainerItem>) featureContainerItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection-Implementation

        public void Add(IFeatureContainerItem item)
        {
            // Null is rejected before any event subscription is attempted.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Adding the same item twice subscribes twice and stores it twice, so one feature
            // event then raises two data-changed notifications.
            item.FeatureCreated += ContainerDataItemChanged;
            item.FeatureDeleted += ContainerDataItemChanged;

            featureContainerItems.Add(item);
        }

        public void Clear()
        {
            // Every item is detached from the change handler before the list is emptied.
            foreach (var item in featureContainerItems)
            {
                item.FeatureCreated -= ContainerDataItemChanged;
                item.FeatureDeleted -= ContainerDataItemChanged;
            }
            featureContainerItems.Clear();
        }

        public bool Contains(IFeatureContainerItem item)
        {
            return featureContainerItems.Contains(item);
        }

        public void CopyTo(IFeatureContainerItem[] array, int arrayIndex)
        {
            featureContainerItems.CopyTo(array, arrayIndex);
        }

        public bool Remove(IFeatureContainerItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Unsubscribing happens even when the item is not in the list; in that case the method
            // returns false.
            item.FeatureCreated -= ContainerDataItemChanged;
            item.FeatureDeleted -= ContainerDataItemChanged;

            return featureContainerItems.Remove(item);
        }

        public int Count
        {
            get { return featureContainerItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }
}
