using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// Provides a model that abstracts a list of options for selected (and optionally defaulted) Numbering Schemes.
    /// </summary>
    /// <remarks>
    /// This is to be used by any number of drop-in controls/dialogs that allow users to provide a set of settable
    /// numbering schemes and optionally which number should be used as a "default". One implementation where this
    /// is used is the <see cref="SelectedNumberingSchemesOptions"/>
    ///
    /// The persistence for the defaults and selected settings is currently by Entity Class at the Vault level.
    /// </remarks>
    class SelectedNumberingSchemesModel
    {
        #region Fields
        private Connection m_conn;
        private string m_sectionKey;
        private bool m_supportsFiles;
        private bool m_supportsItems;
        /// <summary>
        /// The load task is created once and then reused, so every caller shares one load and
        /// schemes are fetched from the server only once per model. A task that faulted stays
        /// faulted.
        /// </summary>
        private Task<IEnumerable<NumberingScheme>> m_loadSchemesTasks;
        private const string NumberingSchemesSetting = "CopyDesignNumberingSchemes";
        private IEnumerable<NumberingScheme> m_clientNumberingSchemes;
        #endregion // Fields

        /// <summary>
        /// Raised when a new set of selected schemes is defined.
        /// </summary>
        public event EventHandler SelectedSchemesChanged;

        #region Construction

        /// <summary>
        /// Configures a new model that manages selected Numbering Schemes which optionally can contain a single "default" choice.
        /// </summary>
        /// <param name="conn">The specific Vault connection to use lookup which Numbering Schemes are available.</param>
        /// <param name="supportedEntityClassIds">An ordered list of which Entity Class ID(s) should be supported, (null or empty list supports all Entity Classes)</param>
        /// <param name="helpId">SHD ID to get help for the form, this is currently not used.</param>
        /// <param name="helpContext">SHD context to get help for the form, this is currently not used.</param>
        /// <param name="clientNumberingSchemes">When specified, will be the first entries in the returned list of schemes</param>
        /// <param name="activeOnly">When true, only active numbering schemes will be provided</param>
        /// <param name="persistenceKey">
        /// When specified, it is appended to the section key of this model.
        /// The selected schemes and the default scheme are persisted per Entity Class as Vault options.
        /// </param>
        public SelectedNumberingSchemesModel(Connection conn, IEnumerable<string> supportedEntityClassIds, string helpId, object helpContext,
            IEnumerable<NumberingScheme> clientNumberingSchemes = null, bool activeOnly = true, string persistenceKey = null)
        {
            m_conn = conn;
            m_clientNumberingSchemes = clientNumberingSchemes;
            m_activeOnly = activeOnly;
            m_sectionKey = "SelectedNumberingSchemes";
            if (!string.IsNullOrEmpty(persistenceKey))
            {
                // For example, a persistenceKey of "Parts" gives the section key
                // "SelectedNumberingSchemes-Parts".
                m_sectionKey = m_sectionKey + "-" + persistenceKey;
            }
            // A null list supports both files and items. An empty list contains neither "FILE" nor
            // "ITEM", so it supports neither.
            m_supportsFiles = supportedEntityClassIds == null || supportedEntityClassIds.Contains("FILE");
            m_supportsItems = supportedEntityClassIds == null || supportedEntityClassIds.Contains("ITEM");
            SupportedEntityClassIds = supportedEntityClassIds;
            HelpId = helpId;
            HelpContext = helpContext;
        }
        #endregion // Construction

        #region Properties

        /// <summary>
        /// Gets the Vault Connection that is in use
        /// </summary>
        public Connection VaultConnection => m_conn;

        /// <summary>
        /// Gets the supported EntityClassID values.
        /// </summary>
        public IEnumerable<string> SupportedEntityClassIds { get; private set; }

        /// <summary>
        /// Indicates whether the control supports multiple Entity classes.
        /// </summary>
        public bool SupportsMultipleEntityClasses => m_supportsFiles && m_supportsItems;

        /// <summary>
        /// Gets the help ID.
        /// </summary>
        public string HelpId { get; private set; }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        public object HelpContext { get; private set; }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Indicates whether the specified NumberingScheme corresponds to the server side default for its EntityClass
        /// </summary>
        /// <param name="scheme">A non-null NumberingScheme instance to test</param>
        /// <returns>true when this is the default, otherwise false</returns>
        public bool IsDefaultScheme(NumberingScheme scheme, bool useGlobalDefaultNumberingScheme = false)
        {
            // The global path compares ids with the server-stored default, loading it lazily. The
            // other path compares against defaults set by SetDefaultSchemes or by loading.
            if (useGlobalDefaultNumberingScheme)
            {
                return scheme.PersistentID == GetDefaultSchemeId(scheme);
            }
            else
            {
                return m_defaultSchemes.ContainsKey(scheme.EntityClass.Id) && m_defaultSchemes[scheme.EntityClass.Id].Equals(scheme);
            }
        }

        private bool m_activeOnly = true;
        private Dictionary<string, string> m_serverDefaultSchemeIds = new Dictionary<string, string>();
        private Dictionary<string, NumberingScheme> m_defaultSchemes = new Dictionary<string, NumberingScheme>();
        private Dictionary<string, HashSet<NumberingScheme>> m_selectedSchemes = new Dictionary<string, HashSet<NumberingScheme>>();


        public string GetDefaultSchemeId(NumberingScheme scheme)
        {
            string defaultSchemeId;

            // Results are cached per entity class until Save clears the cache. If no option is
            // stored, NumberingScheme.DefaultPersistentID is used.
            if (!m_serverDefaultSchemeIds.TryGetValue(scheme.EntityClass.Id, out defaultSchemeId))
            {
                defaultSchemeId = (LoadCopyDesignNumberingSchemes(scheme.EntityClass.Id)?.DefaultID ?? NumberingScheme.DefaultPersistentID);

                m_serverDefaultSchemeIds.Add(scheme.EntityClass.Id, defaultSchemeId);
            }
            return defaultSchemeId;
        }

        /// <summary>
        /// Indicates whether the specified NumberingScheme is currently in the selected state.
        /// </summary>
        /// <param name="scheme">A non-null NumberingScheme instance to test</param>
        /// <returns>true when this is the selected, otherwise false</returns>
        public bool IsSchemeSelected(NumberingScheme scheme)
        {
            return m_selectedSchemes.ContainsKey(scheme.EntityClass.Id) && m_selectedSchemes[scheme.EntityClass.Id].Contains(scheme);
        }

        /// <summary>
        /// Updates the "selected" Numbering Schemes when a new set is defined.
        /// </summary>
        /// <remarks>
        /// This raises "SelectedSchemesChanged" when the new schemes are set.
        /// </remarks>
        /// <param name="schemes">A list of schemes that become the selected items</param>
        public void SetSelectedSchemes(IEnumerable<NumberingScheme> schemes)
        {
            var newSelected = new Dictionary<string, HashSet<NumberingScheme>>();
            foreach (var scheme in schemes)
            {
                if (!newSelected.ContainsKey(scheme.EntityClass.Id))
                    newSelected[scheme.EntityClass.Id] = new HashSet<NumberingScheme>();
                newSelected[scheme.EntityClass.Id].Add(scheme);
            }
            m_selectedSchemes = newSelected;
            // With no subscribers the event is null. Handlers run on the calling thread.
            if (SelectedSchemesChanged != null)
            {
                SelectedSchemesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates all stored default Numbering Schemes when a new set is defined.
        /// </summary>
        /// <param name="schemes"></param>
        public void SetDefaultSchemes(IEnumerable<NumberingScheme> schemes)
        {
            var newDefaults = new Dictionary<string, NumberingScheme>();
            foreach (var scheme in schemes)
            {
                // The indexer keeps one default per entity class, so a later scheme of the same
                // class replaces an earlier one.
                newDefaults[scheme.EntityClass.Id] = scheme;
            }
            m_defaultSchemes = newDefaults;
        }

        /// <summary>
        /// Provides a list of selected numbering schemes asynchronously.
        /// </summary>
        /// <returns>A task that yields an enumeration of schemes.</returns>
        public Task<IEnumerable<NumberingScheme>> GetSelectedSchemesAsync()
        {
            // With OnlyOnRanToCompletion, a faulted or cancelled load yields a cancelled task
            // instead of running this. The selection is read after loading has filled it.
            return getSchemesAsync().ContinueWith<IEnumerable<NumberingScheme>>((t) =>
            {
                var retList = new List<NumberingScheme>();
                // This flattens the selections of all entity classes into one list.
                foreach (var list in m_selectedSchemes.Values)
                    retList.AddRange(list);
                return retList;

            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Async provides list of the currently defined default numbering schemes
        /// </summary>
        /// <returns>A task that yields an enumeration of schemes which are the current server defaults.</returns>
        public Task<IEnumerable<NumberingScheme>> GetDefaltSchemesAsync()
        {
            // This compares against the in-memory defaults, not the server ids, because
            // IsDefaultScheme defaults to false.
            return getSchemesAsync().ContinueWith<IEnumerable<NumberingScheme>>((t) =>
            {
                var retList = new List<NumberingScheme>();
                foreach (var n in t.Result)
                {
                    if (IsDefaultScheme(n))
                    {
                        retList.Add(n);
                    }
                }
                return retList;

            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Async access to all Numbering Schemes
        /// </summary>
        /// <returns>A task that yields all numbering schemes.</returns>
        public Task<IEnumerable<NumberingScheme>> GetAllSchemesAsync()
        {
            return getSchemesAsync();
        }

        /// <summary>
        /// Persists the current settings.
        /// </summary>
        /// <remarks>
        /// This persists ONLY the default set and the selected set. Thus, SetDefaultSchemes and SetSelectedSchemes need to called before calling save.
        /// </remarks>
        public void Save()
        {
            // Only entity classes that have a default are written. Each one also needs an entry in
            // the selected schemes, or the lookup throws, the error is shown, and that class is
            // not saved.
            foreach (var key in m_defaultSchemes.Keys)
            {
                SaveCopyDesignNumberingSchemes(key);
            }

            //refresh server values
            m_serverDefaultSchemeIds.Clear();
        }

        #endregion // Methods

        #region Implementation

        /// <summary>
        /// Returns a <see cref="Task"/> with the numbering scheme collection.
        /// If numbering schemes have not yet been loaded, it will also set the lists.
        /// </summary>
        private Task<IEnumerable<NumberingScheme>> getSchemesAsync()
        {
            if (m_loadSchemesTasks != null)
            {
                //If we have created a task already, use it
                return m_loadSchemesTasks;
            }


            // This runs on the thread pool, because the numbering service calls below block.
            m_loadSchemesTasks = Task.Factory.StartNew<IEnumerable<NumberingScheme>>(() =>
            {
                var results = new List<NumberingScheme>();

                var numschmType = m_activeOnly ? NumSchmType.Activated : NumSchmType.All;
                // Client schemes come first, and they are in the list passed to the preference
                // loading, so stored picks can refer to them by PersistentID.
                if (m_clientNumberingSchemes != null)
                {
                    results.AddRange(m_clientNumberingSchemes);
                }

                if (m_supportsFiles)
                {
                    var fileEntityClass = m_conn.ConfigurationManager.GetEntityClass("FILE");
                    var fileServerSchemes = m_conn.WebServiceManager.NumberingService.GetNumberingSchemes(fileEntityClass.Id, numschmType);
                    if (fileServerSchemes != null)
                    {
                        foreach (var scheme in fileServerSchemes)
                        {
                            results.Add(new ServerNumberingScheme(scheme, fileEntityClass));
                        }
                    }
                    //Note: This will reset the "dialog settings"
                    loadEntityClassSpecificPreferences(fileEntityClass, results);

                }

                if (m_supportsItems)
                {
                    var itemEntityClass = m_conn.ConfigurationManager.GetEntityClass("ITEM");
                    var itemServerSchemes = m_conn.WebServiceManager.NumberingService.GetNumberingSchemes(itemEntityClass.Id, numschmType);
                    if (itemServerSchemes != null)
                    {
                        foreach (var scheme in itemServerSchemes)
                        {
                            results.Add(new ServerNumberingScheme(scheme, itemEntityClass));
                        }
                    }
                    //Note: This will reset the "dialog settings"
                    loadEntityClassSpecificPreferences(itemEntityClass, results);
                }

                return results;
            });
            return m_loadSchemesTasks;
        }

        /// <summary>
        /// Loads  default selected and stored schemes. 
        /// </summary>
        /// <remarks>
        /// This will reset the user selected schemes to match the current project settings
        /// </remarks>
        private void loadEntityClassSpecificPreferences(EntityClass eclass, IEnumerable<NumberingScheme> schemes)
        {
            var map = new Dictionary<string, NumberingScheme>(); //just handy to build
            foreach (var scheme in schemes)
            {
                // The map is keyed by PersistentID, so when two schemes share an id, the later one
                // in the list wins.
                map[scheme.PersistentID] = scheme;
            }

            var selectedDefaultScheme = NumberingScheme.DefaultPersistentID;
            var pid = NumberingScheme.DefaultPersistentID;

            var nSettings = LoadCopyDesignNumberingSchemes(eclass.Id);
            var setFromStorage = nSettings?.Selected;
            // When no option is stored, only the default scheme is selected. A failed read returns
            // an empty set instead of null, so in that case nothing is selected.
            if (setFromStorage == null)
            {
                setFromStorage = new HashSet<string>();
                setFromStorage.Add(selectedDefaultScheme);
            }

            var hs = new HashSet<NumberingScheme>();
            foreach (var x in setFromStorage)
            {
                try
                {
                    // Stored ids with no loaded scheme are dropped without notice.
                    if (map.ContainsKey(x))
                        hs.Add(map[x]);
                } catch { }
            }
            m_selectedSchemes[eclass.Id] = hs;

            //Default
            pid = nSettings?.DefaultID ?? selectedDefaultScheme;
            NumberingScheme scheme;
            // This handles a stored default that is not among the loaded schemes, for example a
            // deactivated scheme when only active ones are loaded. It falls back to the built-in
            // default id and writes it back.
            if (!map.TryGetValue(pid, out scheme))
            {
                pid = selectedDefaultScheme;
                scheme = map[pid];
                //Always write this out to the server -- it creates a consistent environment, but is heavy-handed.
                m_defaultSchemes[eclass.Id] = scheme;
                // This runs on the loader thread. It persists every entity class that has a
                // default so far, and it clears the default-id cache before the add below.
                Save();
            }
            else
            {
                m_defaultSchemes[eclass.Id] = scheme;
            }

            // The resolved default id is recorded here, so GetDefaultSchemeId does not read the
            // server option again for this class.
            m_serverDefaultSchemeIds.Add(eclass.Id, pid);
        }

        /// <summary>
        /// Loads the copy design numbering schemes from the server.
        /// </summary>
        /// <returns>The copy design numbering schemes.</returns>
        private CopyDesignNumSchemeSetting LoadCopyDesignNumberingSchemes(string eclassId)
        {
            try
            {
                CopyDesignNumSchemeSetting setting = null;

                // The option name is per entity class. For an id of FILE it is
                // "CopyDesignNumberingSchemes.FILE". Saving writes the same name.
                string support = KnowledgeVaultServiceMethods.GetVaultOption(m_conn, "CopyDesignNumberingSchemes." + eclassId);

                // A missing option yields null, which callers treat as nothing stored.
                if (support != null) {
                    using (var sr = new StringReader(support))
                    {
                        var xmlSer = new XmlSerializer(typeof(CopyDesignNumSchemeSetting));
                        setting = (CopyDesignNumSchemeSetting)xmlSer.Deserialize(sr);
                    }
                }
                return setting;
            }
            catch (Exception ex)
            {
                // Read errors are shown to the user and replaced by the default id with an empty
                // selection.
                var title = Resource.LoadNumberingSchemesErrorTitle;
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, title);

                return new CopyDesignNumSchemeSetting() { DefaultID = NumberingScheme.DefaultPersistentID, Selected = new HashSet<string>() };
            }
        }

        /// <summary>
        /// Save the copy design numbering schemes to the server.
        /// </summary>
        private void SaveCopyDesignNumberingSchemes(string eclassId)
        {
            try
            {
                var selectedDefaultScheme = m_defaultSchemes[eclassId].PersistentID;
                var checkedSchemes = m_selectedSchemes[eclassId].Select(s => s.PersistentID).ToHashSet();

                var newSettings = new CopyDesignNumSchemeSetting { Selected = checkedSchemes, DefaultID = selectedDefaultScheme };
                XmlSerializer xmlSer = new XmlSerializer(typeof(CopyDesignNumSchemeSetting));
                string setting = string.Empty;
                using (var sw = new StringWriter())
                    using (var xmlw = XmlWriter.Create(sw))
                    {
                        xmlSer.Serialize(xmlw, newSettings);
                        setting = sw.ToString();
                    }

                // An error here is shown to the user and the option is left unchanged. Save still
                // clears the default-id cache afterwards.
                KnowledgeVaultServiceMethods.SetVaultOption(m_conn, "CopyDesignNumberingSchemes." + eclassId, setting);
            }
            catch (Exception ex)
            {
                var title = Resource.SaveNumberingSchemesErrorTitle;
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, title);
            }
        }
        #endregion // Implementation

    }

   

}
