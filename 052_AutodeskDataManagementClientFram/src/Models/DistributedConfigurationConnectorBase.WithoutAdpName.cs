/*
 * Base for connectors that mirror a set of local application preferences as a distributed
 * configuration group. Each item is built from the current preference value and stored as an
 * invariant-culture string in m_group under its Id. Its default object goes into
 * m_defaultValuesMap, and a display entry goes into m_displayDataList or into a caller's list. The
 * reset methods overwrite item values with either the strings held by an
 * IDistributedConfigurationManager or the recorded defaults. They then write the values back to
 * ApplicationPreferences, converting each string to the item's Type. The modified checks compare
 * an item's string with the manager's copy.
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
    public abstract class DistributedConfigurationConnectorBase : IDistributedConfigurationConnector
    {
        #region Members
        protected DistributedConfigurationGroup m_group;
        protected List<DistributedConfigurationDataToDisplayBase> m_displayDataList;
        /// <summary>
        /// Holds the default object for each item Id. Only GenerateDistributedConfigurationItem
        /// writes to it, so items added as prebuilt lists have no entry.
        /// </summary>
        protected Dictionary<string, object> m_defaultValuesMap = new Dictionary<string, object>();

        protected string m_GroupDisplayName;
        protected string m_groupId;
        #endregion

        #region Properties
        public abstract PromptDefinition SyncPrompt { get; }

        public string GroupId
        {
            get { return m_groupId; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Throws KeyNotFoundException when the item's Id was never recorded in m_defaultValuesMap.
        /// </summary>
        public object GetDefaultConfigurationValue(DistributedConfigurationItem configItem)
        {
            return m_defaultValuesMap[configItem.Id];
        }

        protected virtual void ApplyDistributedConfigurationItemsToLocal(List<DistributedConfigurationItem> dcItems)
        {
            foreach (DistributedConfigurationItem item in dcItems)
            {
                // Each item's string Value is parsed back to its Type with invariant culture, then
                // stored under the item's category and name.
                ApplicationPreferences.Set(item.Category, item.Name, GetValueFromString(item.Value,item.Type));
            }
        }

        public List<DistributedConfigurationDataToDisplayBase> GetDistributedConfigurationDisplayData()
        {
            return m_displayDataList;
        }

        public DistributedConfigurationGroup GetDistributedConfigurationGroup()
        {
            return m_group;
        }

        public void ResetDistributedConfigurationGroupToDistributedValues(IDistributedConfigurationManager manager, List<string> distributedConfigurationIdsToReset = null)
        {
            Dictionary<string, string> distributedConfigValues = manager.GetDistributedConfigurationCollection(m_group.Id);
            List<DistributedConfigurationItem> updatedDCItems = new List<DistributedConfigurationItem>();
            // Check if the user selected only certain items to reset, if so reset only those
            if (distributedConfigurationIdsToReset != null && distributedConfigurationIdsToReset.Any())
            {
                // A non-null but empty list falls to the else branch and resets every item.
                foreach (string dcID in distributedConfigurationIdsToReset)
                {
                    // Ids the manager holds no value for are skipped. Such items keep their
                    // current value and are not written to local preferences.
                    if (distributedConfigValues.ContainsKey(dcID))
                    {
                        m_group[dcID].Value = distributedConfigValues[dcID];
                        updatedDCItems.Add(m_group[dcID]);
                    }
                    
                }
            }
            // if no specific ids were passed it means that we want to reset all the items in the group
            else
            {
                foreach (DistributedConfigurationItem item in m_group)
                {
                    if (distributedConfigValues.ContainsKey(item.Id))
                    {
                        item.Value = distributedConfigValues[item.Id];
                        updatedDCItems.Add(item);
                    }
                }
            }
            // Only items that received a distributed value are pushed to local preferences; if
            // none matched, nothing is written.
            ApplyDistributedConfigurationItemsToLocal(updatedDCItems);
        }

        public void ResetDistributedConfigurationGroupToDefaultValues(List<string> distributedConfigurationIdsToReset = null)
        {
            List<DistributedConfigurationItem> updatedDCItems = new List<DistributedConfigurationItem>();
            // Check if the user selected only certain items to reset, if so reset only those
            if (distributedConfigurationIdsToReset != null && distributedConfigurationIdsToReset.Any())
            {
                // Ids are not checked against the defaults map here, so every selected id must
                // have a recorded default.
                foreach (string dcID in distributedConfigurationIdsToReset)
                {
                    // The default is stored as an invariant-culture string;
                    // ApplyDistributedConfigurationItemsToLocal converts it back.
                    m_group[dcID].Value = ConversionUtils.ConvertValueToInvariantString(GetDefaultConfigurationValue(m_group[dcID]));
                    updatedDCItems.Add(m_group[dcID]);
                }
            }
            // if no specific ids were passed it means that we want to reset all the items in the group
            else
            {
                foreach (DistributedConfigurationItem item in m_group)
                {     
                    // A null default is passed on here without a check.
                    item.Value = ConversionUtils.ConvertValueToInvariantString(GetDefaultConfigurationValue(item));
                    updatedDCItems.Add(item);
                }
            }
            ApplyDistributedConfigurationItemsToLocal(updatedDCItems);
        }

        /// <summary>
        /// Uses the item's current local string as the value to compare.
        /// </summary>
        public bool IsDistributedConfigurationModified(IDistributedConfigurationManager manager, string distributedConfigId)
        {
            return IsDistributedConfigurationModified(manager, distributedConfigId, m_group[distributedConfigId].Value);
        }

        public bool IsDistributedConfigurationModified(IDistributedConfigurationManager manager, string distributedConfigId, string value)
        {
            Dictionary<string, string> currentDistributedConfigValues = manager.GetDistributedConfigurationCollection(m_groupId);
            // An id the manager does not hold is never reported as modified. Otherwise the strings
            // are compared ordinally: "True" against "False" gives true, and so does "1.0" against
            // "1".
            return currentDistributedConfigValues.ContainsKey(distributedConfigId) && value != currentDistributedConfigValues[distributedConfigId];
        }

        /// <summary>
        /// m_displayDataList, m_groupId and m_GroupDisplayName must already be set, since the
        /// display entry is built from them at this point.
        /// </summary>
        protected void AddDistributedConfiguration(string categotyName, string propertyName, string displayName, Object defaultValue)
        {
            DistributedConfigurationItem dcItem = GenerateDistributedConfigurationItem(categotyName, propertyName, defaultValue);
            m_group[dcItem.Id] = dcItem;
            m_displayDataList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName, displayName, dcItem.Id));
        }

        /// <summary>
        /// Registers the item in the same way as AddDistributedConfiguration, but the display entry
        /// goes to the caller's list instead of m_displayDataList.
        /// </summary>
        protected void AddDistributedConfigurationToDisplayList(List<DistributedConfigurationItemDisplayData> displayList, string categotyName, string propertyName, string displayName, Object defaultValue)
        {
            DistributedConfigurationItem dcItem = GenerateDistributedConfigurationItem(categotyName, propertyName, defaultValue);
            m_group[dcItem.Id] = dcItem;
            displayList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName, displayName, dcItem.Id));
        }

        /// <summary>
        /// Takes prebuilt items as they are. Their Value is not read from preferences, no default
        /// is recorded, and their display entries carry an empty display name.
        /// </summary>
        protected void AddDistributedConfigurationListToDisplayList(List<DistributedConfigurationItemDisplayData> displayItemsList, List<DistributedConfigurationItem> dcList)
        {
            foreach (DistributedConfigurationItem item in dcList)
            {
                m_group[item.Id] = item;
                displayItemsList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName, string.Empty, item.Id));
            }
        }

        /// <summary>
        /// Wraps the prebuilt items in one group display entry titled displayName, which becomes a
        /// single element of m_displayDataList.
        /// </summary>
        protected void AddListOfDistributedConfigurations(List<DistributedConfigurationItem> dcList, string displayName)
        {
            List<DistributedConfigurationItemDisplayData> displayItemsList = new List<DistributedConfigurationItemDisplayData>();

            foreach (DistributedConfigurationItem item in dcList)
            {
                m_group[item.Id] = item;
                displayItemsList.Add(new DistributedConfigurationItemDisplayData(m_groupId, m_GroupDisplayName, string.Empty, item.Id));
            }
            DistributedConfigurationGroupDisplayData groupDisplayData = new DistributedConfigurationGroupDisplayData(m_groupId, m_GroupDisplayName, displayName, displayItemsList);
            m_displayDataList.Add(groupDisplayData);
        }

        protected DistributedConfigurationItem GenerateDistributedConfigurationItem(string category, string name, Object defaultValue)
        {
            // Falls back to defaultValue when no preference is stored, then converts to an
            // invariant-culture string so the Value can be compared with the manager's strings.
            var currentValue = ApplicationPreferences.Get(category, name, defaultValue);
            string currentValueStr = ConversionUtils.ConvertValueToInvariantString((object)currentValue);
            
            // defaultValue must be non-null, because its runtime type becomes the item's Type,
            // which is later used to parse the string back. A later call with the same Id replaces
            // the recorded default.
            DistributedConfigurationItem item = new DistributedConfigurationItem(category, name, currentValueStr, defaultValue.GetType());
            m_defaultValuesMap[item.Id] = defaultValue;
            return item; 
        }

        private object GetValueFromString(string value, Type type)
        {
            // Inverse of the ConvertValueToInvariantString call used when items are generated.
            return ConversionUtils.GetValueFromInvariantCultureString(value, type);
        }
        #endregion
    }
}
