/*
 * Base class for a connector that exposes one group of distributed settings. It mirrors selected
 * local application preferences as string-valued items in a DistributedConfigurationGroup,
 * remembers each item's typed default, and lists display rows for them. A subclass builds the
 * group once: it creates m_group and m_displayDataList, then calls the Add methods, which read
 * each current local value through GenerateDistributedConfigurationItem. The reset methods
 * overwrite item values from a manager's distributed collection or from the stored defaults. They
 * then write the changed items back to the local preferences, parsing each string with the item's
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    public abstract class DistributedConfigurationConnectorBase: IDistributedConfigurationConnector
    {
        protected DistributedConfigurationGroup m_group;
        /// <summary>
        /// Typed default for each item id, filled only by GenerateDistributedConfigurationItem; a
        /// repeated id overwrites the earlier default.
        /// </summary>
        protected Dictionary<string, object> m_defaultValuesMap = new Dictionary<string, object>();
        /// <summary>
        /// Not created here; a subclass must assign it before calling any method that adds to it,
        /// or those calls fail with a null reference.
        /// </summary>
        protected List<DistributedConfigurationDataToDisplayBase> m_displayDataList;
        protected string m_GroupDisplayName;
        protected string m_groupId;
        public abstract PromptDefinition SyncPrompt { get; }
        public string GroupId => m_groupId;

        public object GetDefaultConfigurationValue(DistributedConfigurationItem configItem)
        {
            // Throws KeyNotFoundException for an id that has no recorded default.
            return m_defaultValuesMap[configItem.Id];
        }

        protected virtual void ApplyDistributedConfigurationItemsToLocal(
            List<DistributedConfigurationItem> dcItems)
        {
            foreach (var item in dcItems)
            {
                // Item values are kept as invariant-culture strings, so each is converted back
                // using its recorded Type before it is written to the local preference.
                ApplicationPreferences.Set(item.Category, item.Name, GetValueFromString(item.Value, item.Type));
            }
        }

        public List<DistributedConfigurationDataToDisplayBase> GetDistributedConfigurationDisplayData()
        {
            // Returns the list itself, not a copy, so changes the caller makes show up in this
            // connector.
            return m_displayDataList;
        }

        public DistributedConfigurationGroup GetDistributedConfigurationGroup()
        {
            return m_group;
        }

        public void ResetDistributedConfigurationGroupToDistributedValues(IDistributedConfigurationManager manager,
            List<string> distributedConfigurationIdsToReset = null)
        {
            var configGroupCollection = manager.GetDistributedConfigurationCollection(m_group.Id);
            var itemsChanged = new List<DistributedConfigurationItem>();
            // A null list and an empty list both mean reset every item. Only items that have an
            // entry in the manager's collection are changed and applied; the rest keep their
            // current value.
            if (distributedConfigurationIdsToReset != null &&
                distributedConfigurationIdsToReset.Any())
            {
                foreach (var id in distributedConfigurationIdsToReset)
                {
                    if (configGroupCollection.ContainsKey(id))
                    {
                        m_group[id].Value = configGroupCollection[id];
                        itemsChanged.Add(m_group[id]);
                    }
                }
            }
            else
            {
                foreach (var item in m_group)
                {
                    if (configGroupCollection.ContainsKey(item.Id))
                    {
                        item.Value = configGroupCollection[item.Id];
                        itemsChanged.Add(item);
                    }
                }
            }

            ApplyDistributedConfigurationItemsToLocal(itemsChanged);
        }

        public void ResetDistributedConfigurationGroupToDefaultValues(List<string> distributedConfigurationIdsToReset =
            null)
        {
            var itemsChanged = new List<DistributedConfigurationItem>();
            if (distributedConfigurationIdsToReset != null &&
                distributedConfigurationIdsToReset.Any())
            {
                // Unlike the distributed reset, listed ids are not filtered, so each one must have
                // a recorded default.
                foreach (var id in distributedConfigurationIdsToReset)
                {
                    // The default is stored as its invariant-culture text and is parsed back to its type
                    // when applied.
                    m_group[id].Value = ConversionUtils.ConvertValueToInvariantString(
                        GetDefaultConfigurationValue(m_group[id]));
                    itemsChanged.Add(m_group[id]);
                }
            }
            else
            {
                foreach (var item in m_group)
                {
                    item.Value = ConversionUtils.ConvertValueToInvariantString(GetDefaultConfigurationValue(item));
                    itemsChanged.Add(item);
                }
            }

            ApplyDistributedConfigurationItemsToLocal(itemsChanged);
        }

        public bool IsDistributedConfigurationModified(IDistributedConfigurationManager manager,
            string distributedConfigId)
        {
            return IsDistributedConfigurationModified(manager, distributedConfigId, m_group[distributedConfigId].Value);
        }

        public bool IsDistributedConfigurationModified(IDistributedConfigurationManager manager,
            string distributedConfigId, string value)
        {
            var configGroupCollection = manager.GetDistributedConfigurationCollection(m_groupId);

            // An id with no distributed entry never counts as modified. Otherwise the strings are
            // compared by ordinal equality: "1" against a distributed "1" gives false, and "0"
            // against it gives true.
            if (configGroupCollection.ContainsKey(distributedConfigId) &&
                value != configGroupCollection[distributedConfigId])
            {
                return true;
            }

            return false;
        }

        protected void AddDistributedConfiguration(string categotyName, string propertyName, string displayName,
            object defaultValue, string adpName = null)
        {
            var dcItem = GenerateDistributedConfigurationItem(categotyName, propertyName, defaultValue);
            // A repeated id replaces the item and its default but still appends a second display
            // row.
            m_group[dcItem.Id] = dcItem;
            m_displayDataList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName,
                displayName, dcItem.Id, adpName));
        }

        /// <summary>
        /// Registers the item the same way as AddDistributedConfiguration, but adds its row to a
        /// list the caller supplies instead of m_displayDataList.
        /// </summary>
        protected void AddDistributedConfigurationToDisplayList(
            List<DistributedConfigurationItemDisplayData> displayList, string categotyName, string propertyName,
            string displayName, object defaultValue, string adpName = null)
        {
            var dcItem = GenerateDistributedConfigurationItem(categotyName, propertyName, defaultValue);
            m_group[dcItem.Id] = dcItem;
            displayList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName,
                displayName, dcItem.Id, adpName));
        }

        protected void AddDistributedConfigurationListToDisplayList(
            List<DistributedConfigurationItemDisplayData> displayItemsList,
            List<DistributedConfigurationItem> dcList)
        {
            // These items are used as given, so they have a recorded default only if they were
            // built by GenerateDistributedConfigurationItem. Their rows have an empty display name
            // and no adp name.
            foreach (var dcItem in dcList)
            {
                m_group[dcItem.Id] = dcItem;
                displayItemsList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName,
                    string.Empty, dcItem.Id, null));
            }
        }

        protected void AddListOfDistributedConfigurations(List<DistributedConfigurationItem> dcList,
            string displayName, string adpName = null)
        {
            var dcDataList = new List<DistributedConfigurationItemDisplayData>();
            foreach (var dcItem in dcList)
            {
                m_group[dcItem.Id] = dcItem;
                dcDataList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName,
                    string.Empty, dcItem.Id, null));
            }

            // All the items appear under one group-level entry that carries displayName and
            // adpName, instead of as separate top-level rows.
            var displayData = new DistributedConfigurationGroupDisplayData(m_groupId, m_GroupDisplayName, displayName,
                dcDataList, adpName);
            m_displayDataList.Add(displayData);
        }

        protected DistributedConfigurationItem GenerateDistributedConfigurationItem(string category,
            string name,
            object defaultValue)
        {
            // The current local preference, read with defaultValue passed as the fallback, becomes
            // the item's starting value as an invariant-culture string.
            var result =
                ConversionUtils.ConvertValueToInvariantString(
                    ApplicationPreferences.Get(category, name, defaultValue));
            // The item's Type comes from the default's runtime type, so defaultValue must not be
            // null. For example, false gives a bool item and an empty string gives a string item.
            var item = new DistributedConfigurationItem(category, name, result, defaultValue.GetType());
            m_defaultValuesMap[item.Id] = defaultValue;
            return item;
        }

        private object GetValueFromString(string value, Type type)
        {
            return ConversionUtils.GetValueFromInvariantCultureString(value, type);
        }
    }
}
