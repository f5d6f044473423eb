/*
 * Keeps named groups of name/value settings that are shared through server system options, and
 * caches them both in memory and in XML files on disk for each server. The constructor reads a
 * master list that maps each group id to a version id. A save stamps a new version, writes the
 * group and then the updated master list to the server, and finally writes the local file.
 * ProcessConnector compares the master list version with the cached copy; when the copy is missing
 * or stale it pulls the group from the server and may prompt the user to reset the connector's
 * values. The private load and save helpers show server and file errors to the user and swallow
 * them, returning null or leaving state unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.Connectivity.WebServicesTools;
using AForms = Autodesk.DataManagement.Client.Framework.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
    internal class DistributedConfigurationManager : IDistributedConfigurationManager
    {
        /// <summary>
        /// Suffix of the system option that holds the master list; with the DC prefix it forms that
        /// option's name.
        /// </summary>
        private const string KnowledgeOptionName = "ClientConfigurations";
        /// <summary>
        /// Prefixed to a group id to form both the group's system option name and its local file
        /// name, so group "A" uses option and file "DCA".
        /// </summary>
        private const string DistributedConfigurationPrefix = "DC";

        private Connection m_connection;
        /// <summary>
        /// Maps group id to version id; it is filled in the constructor, or at a save after a failed
        /// load, and changed only by this instance's own saves.
        /// </summary>
        private Dictionary<string, string> m_DCGroupMasterList = new Dictionary<string, string>();
        /// <summary>
        /// True once the master list has been read from the server without error.
        /// </summary>
        private bool m_masterListLoaded;
        /// <summary>
        /// Groups held in memory by group id, whether read from the server or written by this
        /// instance; GetDistributedConfigurationCollection returns these without checking their
        /// version.
        /// </summary>
        private Dictionary<string, DistributedConfigurationGroup> m_loadedFromLocalDCGroups = new Dictionary<string, DistributedConfigurationGroup>();

        public DistributedConfigurationManager(Connection conn)
        {
            m_connection = conn;
            // Reading the master list here means later calls only recognize groups that existed at
            // construction or that this instance has saved since.
            LoadDCGropMasterListFromServer();
        }
        
        /// <summary>
        /// Replaces the whole group: the dictionary becomes a new configuration list, is saved with
        /// a fresh version, and then overwrites the in-memory copy. A null dictionary throws before
        /// anything is saved.
        /// </summary>
        public void SetDistributedConfigurationCollectionByGroupId(string groupId, Dictionary<string,string> configurations)
        {
            DistributedConfigurationGroup group = new DistributedConfigurationGroup();
            group.GroupId = groupId;
            group.Configurations = configurations.Select(x =>
                 new DistributedConfiguration
                 {
                     Name = x.Key,
                     Value = x.Value
                 }).ToList();
            SaveDistributedConfigurationGroup(group);
            m_loadedFromLocalDCGroups[group.GroupId]=group;
        }

        public Dictionary<string, string> GetDistributedConfigurationCollection(string groupId)
        {
            // A cached group is returned as it is, even if the server now holds a newer version;
            // ToDictionary throws if two entries share a name.
            if (m_loadedFromLocalDCGroups.ContainsKey(groupId))
            {
                return m_loadedFromLocalDCGroups[groupId].Configurations.ToDictionary(x => x.Name, y => y.Value);
            }
            else if(m_DCGroupMasterList.ContainsKey(groupId))
            {
                // Only groups in the master list are fetched, and straight from the server, not
                // from the disk file; a successful load is cached in memory and on disk.
                DistributedConfigurationGroup group = LoadDCGroupFromServer(groupId);
                if (group != null)
                {
                    m_loadedFromLocalDCGroups.Add(group.GroupId, group);
                    SaveDCGroupToLocal(group);
                    return group.Configurations.ToDictionary(x => x.Name, y => y.Value);
                }
            }
            // Unknown groups and failed loads give a new empty dictionary, never null.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Does nothing for groups missing from the master list, or when the cached copy's version
        /// matches. A group found only on disk is not added to memory in that case, so it is read
        /// from the file again on every call.
        /// </summary>
        public void ProcessConnector(Interfaces.IDistributedConfigurationConnector connector)
        {
            // Ensure that the group exists
            if (!m_DCGroupMasterList.ContainsKey(connector.GroupId))
            {
                return;
            }

            // Try to find the group in-memory first
            if (!m_loadedFromLocalDCGroups.TryGetValue(connector.GroupId, out DistributedConfigurationGroup group))
            {
                // Not in memory so try to load from disk
                group = LoadDCGroupFromLocal(connector.GroupId);
            }

            // Check if local cached copy doesn't exist or if versions don't match, load from server to get latest
            if (group == null ||
                m_DCGroupMasterList[connector.GroupId] != group.VersionId)
            {
                // Load the latest from server
                DistributedConfigurationGroup loadedGroup = LoadDCGroupFromServer(connector.GroupId);
                // Null means the option was empty or the load failed and was already shown.
                // Otherwise, if the user answers Yes to the prompt, the connector is reset with a
                // null id list and application preferences are saved once afterwards.
                if (loadedGroup == null)
                {
                    return;
                }

                // Cache in memory
                m_loadedFromLocalDCGroups[loadedGroup.GroupId] = loadedGroup;

                // Cache to disk
                SaveDCGroupToLocal(loadedGroup);

                // Check if the user wants to prompt to sync all
                if (AForms.Library.GetAnswer(syncPrompt: connector.SyncPrompt,
                                             values: null,
                                             promptSyncContext: null,
                                             context: "DistributedSetting") == AForms.Currency.PromptAnswer.Yes)
                {
                    // When they agree to bulk sync, then reset each connector now
                    connector.ResetDistributedConfigurationGroupToDistributedValues(manager: this,
                                                                                    distributedConfigurationIdsToReset: null);

                    // Save changes.  This is better than doing it individually because let's you bulk persist.
                    AForms.Library.ApplicationPreferences.Save();
                }
            }
        }

        /// <summary>
        /// Builds ApplicationFolderPath\Servers\&lt;server&gt;\&lt;name&gt;, with the server name
        /// passed through FixFolderName. No vault appears in the path, so all vaults on one server
        /// share these files. Callers pass the prefixed name, such as "DCA" for group "A".
        /// </summary>
        protected virtual FilePathAbsolute getPersistentFileName(string groupId)
        {
            // sample file path: vaultsettings\xml\Servers\ServerName\DCGroupId
            // where xml is the application configuration folder
            string serverPath = string.Format(@"Servers\{0}", WebServiceManager.Internal.FixFolderName(m_connection.Server));
            return new FilePathAbsolute(System.IO.Path.Combine(System.IO.Path.Combine(AForms.Library.ApplicationConfiguration.ApplicationFolderPath.FullPath, serverPath), groupId));
        }

        private void LoadDCGropMasterListFromServer()
        {
            try
            {
                m_DCGroupMasterList.Clear();
                // An empty or missing option means no groups exist yet, which still counts as a
                // successful load.
                string serializedGroup = KnowledgeVaultServiceMethods.GetSystemOption(m_connection, "DC" + KnowledgeOptionName);
                if (string.IsNullOrEmpty(serializedGroup))
                {
                    m_masterListLoaded = true;
                    return;
                }
                // Only the GroupId and VersionId of each entry are kept. Duplicate group ids make
                // ToDictionary throw, and the catch then leaves the list empty and the loaded flag
                // false.
                List<DistributedConfigurationGroup> DCGroupList = FromXML<List<DistributedConfigurationGroup>>(serializedGroup, "DistributedConfigurationGroupList");
                m_DCGroupMasterList = DCGroupList.ToDictionary(x => x.GroupId, y => y.VersionId);
                m_masterListLoaded = true;
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
        }

        private DistributedConfigurationGroup LoadDCGroupFromServer(string groupId)
        {
            try
            {
                // Returns null both for an empty option and after a shown error, so callers cannot
                // tell the two cases apart.
                string serializedGroup = KnowledgeVaultServiceMethods.GetSystemOption(m_connection, DistributedConfigurationPrefix + groupId);
                if (string.IsNullOrEmpty(serializedGroup))
                {
                    return null;
                }
                return FromXML<DistributedConfigurationGroup>(serializedGroup, "DistributedConfigurationGroup");
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
            return null;
        }

        private DistributedConfigurationGroup LoadDCGroupFromLocal(string groupId)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A missing file is a normal cache miss and returns null without a message;
                // unreadable or mismatched XML is shown and also gives null.
                string fileName = this.getPersistentFileName(DistributedConfigurationPrefix + groupId).FullPath;
                if (!File.Exists(fileName))
                {
                    return null;
                }
                doc.Load(fileName);
                return FromXML<DistributedConfigurationGroup>(doc.InnerXml, "DistributedConfigurationGroup");
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
            return null;
        }

        private void SaveDCGropMasterListToServer()
        {
            try
            {
                // Rebuilds entries that hold only GroupId and VersionId, so the master list option
                // carries no configuration values.
                List<DistributedConfigurationGroup> DCGroupListFinal = m_DCGroupMasterList.Select(x =>
                 new DistributedConfigurationGroup { GroupId = x.Key, VersionId = x.Value}).ToList();
                string serializedGroup = ToXML<List<DistributedConfigurationGroup>>(DCGroupListFinal, "DistributedConfigurationGroupList");
                KnowledgeVaultServiceMethods.SetSystemOption(m_connection, "DC" + KnowledgeOptionName, serializedGroup);
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
        }

        private void SaveDistributedConfigurationGroup(DistributedConfigurationGroup group)
        {
            // A new GUID on each save makes every earlier cached copy stale, since
            // ProcessConnector compares versions by string equality.
            group.VersionId = Guid.NewGuid().ToString();

            // The group option is written before the master list is updated; a failure here is
            // shown, but the new version is still recorded below.
            SaveDCGroupToServer(group);

            // A master list that failed to load in the constructor is retried here. It is written
            // back only if it is now loaded, so a server list that could not be read is not
            // replaced by one that holds just this group.
            if (!m_masterListLoaded)
            {
                LoadDCGropMasterListFromServer();
            }
            m_DCGroupMasterList[group.GroupId] = group.VersionId;
            if (m_masterListLoaded)
            {
                SaveDCGropMasterListToServer();
            }

            // The local file is written last, carrying the new version, so a later read from disk
            // matches the master list.
            SaveDCGroupToLocal(group);
        }

        private void SaveDCGroupToServer(DistributedConfigurationGroup group)
        {
            try
            {
                string serializedGroup = ToXML<DistributedConfigurationGroup>(group, "DistributedConfigurationGroup");
                KnowledgeVaultServiceMethods.SetSystemOption(m_connection, DistributedConfigurationPrefix + group.GroupId, serializedGroup);
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
        }

        private void SaveDCGroupToLocal(DistributedConfigurationGroup group)
        {
            try
            {
                string serializedGroup = ToXML<DistributedConfigurationGroup>(group, "DistributedConfigurationGroup");
                XmlDocument doc = new XmlDocument();
                // Parsing into an XmlDocument lets its Save write the file, overwriting any
                // existing one.
                doc.LoadXml(serializedGroup);

                // store it locally
                string fileName = this.getPersistentFileName(DistributedConfigurationPrefix + group.GroupId).FullPath;
                FileInfo fileInfo = new FileInfo(fileName);
                // Creates the server folder on first use.
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }

                doc.Save(fileName);
            }
            catch (Exception err)
            {
                AForms.Library.ShowError(err);
            }
        }

        /// <summary>
        /// The caller sets the root element name, so a list serializes as
        /// DistributedConfigurationGroupList rather than the default
        /// ArrayOfDistributedConfigurationGroup; reading back must use the same name.
        /// </summary>
        private static string ToXML<T>(T obj, string rootNodeName)
        {
            var xmlRoot = new XmlRootAttribute() { ElementName = rootNodeName };

            using (StringWriter stringwriter = new StringWriter(new System.Text.StringBuilder()))
            {
                var serializer = new XmlSerializer(typeof(T), xmlRoot);
                serializer.Serialize(stringwriter, obj);
                return stringwriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize throws InvalidOperationException when the root element does not match
        /// rootNodeName; every caller here catches this and shows it.
        /// </summary>
        private static T FromXML<T>(String xml, string rootNodeName)
        {
            var xmlRoot = new XmlRootAttribute() { ElementName = rootNodeName };
            using (StringReader stringReader = new StringReader(xml))
            {
                var serializer = new XmlSerializer(typeof(T), xmlRoot);
                return (T)serializer.Deserialize(stringReader);
            }
        }
    }
}
