using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using DevExpress.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// Holds the loaded numbering schemes, and for each entity class id its default scheme and its
    /// set of selected schemes. These are read from and written back to the connection's saved
    /// preferences.
    /// </summary>
    internal class SelectedNumberingSchemesModel
    {
        private bool m_activeOnly = true;
        private Connection m_conn;
        private string m_sectionKey;
        private Dictionary<string, NumberingScheme> m_defaultSchemes = new Dictionary<string, NumberingScheme>();
        private Dictionary<string, HashSet<NumberingScheme>> m_selectedSchemes = new Dictionary<string, HashSet<NumberingScheme>>();
        private bool m_supportsFiles;
        private bool m_supportsItems;
        private IApplicationPreferencesService m_preferences;
        private Task<IEnumerable<NumberingScheme>> m_loadSchemesTasks;
        private const string NumberingSchemesCategory = "CopyDesignNumberingSchemes";
        private const string DefaultSchemeProperty = "DefaultScheme";
        private const string SelectedSchemesProperty = "SelectedSchemes";
        private IEnumerable<NumberingScheme> m_clientNumberingSchemes;

        /// <summary>
        /// Fires when the selected and default schemes have change as a whole as opposed to a series of individual small events.
        /// </summary>
        public event EventHandler SelectedSchemesChanged;

        /// <summary>
        /// When supportedEntityClassIds is null, both FILE and ITEM schemes are loaded. Client
        /// schemes are added before the server ones.
        /// </summary>
        public SelectedNumberingSchemesModel(Connection conn, IEnumerable<string> supportedEntityClassIds, string helpId, object helpContext, IEnumerable<NumberingScheme> clientNumberingSchemes = null, bool activeOnly = true, string persistenceKey = null)
        {
            m_conn = conn;
            m_clientNumberingSchemes = clientNumberingSchemes;
            m_activeOnly = activeOnly;
            m_sectionKey = "SelectedNumberingSchemes";
            // A persistence key gives each caller its own section name, for example
            // "SelectedNumberingSchemes-abc" for the key "abc".
            if (!string.IsNullOrEmpty(persistenceKey))
            {
                m_sectionKey = m_sectionKey + "-" + persistenceKey;
            }

            m_supportsFiles = supportedEntityClassIds == null || supportedEntityClassIds.Contains("FILE");
            m_supportsItems = supportedEntityClassIds == null || supportedEntityClassIds.Contains("ITEM");

            var pm = Framework.Runtime.Instance.Services.Get<IVaultApplicationPreferencesManager>();
            m_preferences = pm.GetVaultPreferences(conn);

            this.SupportedEntityClassIds = supportedEntityClassIds;
            this.HelpId = helpId;
            this.HelpContext = helpContext;
        }

        public Connection VaultConnection
        {
            get
            {
                return m_conn;
            }
        }

        public IEnumerable<string> SupportedEntityClassIds
        {
            get;
            private set;
        }

        public bool SupportsMultipleEntityClasses
        {
            get
            {
                return m_supportsFiles && m_supportsItems;
            }
        }

        public string HelpId { get; private set; }

        public object HelpContext { get; private set; }

        /// <summary>
        /// Attempts to determine if the provided scheme is the default scheme.
        /// </summary>
        /// <param name="scheme"></param>
        /// <returns>Returns <c>true</c> if the provided scheme is the default scheme of its entity class</returns>
        public bool IsDefaultScheme(NumberingScheme scheme)
        {
            // A scheme is the default only if its entity class has an entry. A class with no saved
            // or built-in default match never has one.
            return m_defaultSchemes.ContainsKey(scheme.EntityClass.Id) && m_defaultSchemes[scheme.EntityClass.Id].Equals(scheme);
        }

        public bool IsSchemeSelected(NumberingScheme scheme)
        {
            // This is false for any entity class that was never loaded or set.
            return m_selectedSchemes.ContainsKey(scheme.EntityClass.Id) && m_selectedSchemes[scheme.EntityClass.Id].Contains(scheme);
        }

        /// <summary>
        /// Sets the selected schemes for the model. Because of how vault entity classes are constructed, calling this method guarantees that
        /// entity classes for all provided schemes are added to the model regardless of the supported entity classes that may have been specified when constructing
        /// this model.
        /// </summary>
        /// <param name="schemes"></param>
        public void SetSelectedSchemes(IEnumerable<NumberingScheme> schemes)
        {
            var selectedSchemesByEntityClass = new Dictionary<string, HashSet<NumberingScheme>>();
            foreach (var s in schemes)
            {
                selectedSchemesByEntityClass.Add(s.EntityClass.Id, s);
            }
            // The whole map is replaced, so entity classes left out of schemes lose their
            // selection.
            m_selectedSchemes = selectedSchemesByEntityClass;

            // This raises one event for the whole replacement.
            if (SelectedSchemesChanged != null)
            {
                SelectedSchemesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the default schemes for the model. Because of how vault entity classes are constructed, calling this method guarantees that
        /// entity classes for all provided schemes are added to the model regardless of the supported entity classes that may have been specified when constructing
        /// this model.
        /// </summary>
        /// <param name="schemes"></param>
        public void SetDefaultSchemes(IEnumerable<NumberingScheme> schemes)
        {
            var defaultSchemesByEntityClass = new Dictionary<string, NumberingScheme>();
            foreach (var s in schemes)
            {
                defaultSchemesByEntityClass[s.EntityClass.Id] = s;
            }
            // The whole map is replaced in one step. When two schemes share an entity class, the
            // later one wins.
            m_defaultSchemes = defaultSchemesByEntityClass;
        }

        public Task<IEnumerable<NumberingScheme>> GetSelectedSchemesAsync()
        {
            // The continuation runs only after the shared load finishes, because the load fills
            // the selected schemes per entity class. If the load faults or is cancelled, the
            // returned task is cancelled instead of producing a list.
            return getSchemesAsync().ContinueWith<IEnumerable<NumberingScheme>>((t) =>
            {
                var nonDefaultSelectedSchemes = new List<NumberingScheme>();
                // This returns every selected scheme of every entity class, including any that is
                // also the default. With FILE holding {A} and ITEM holding {B, C}, the result is
                // A, B, C.
                foreach (var entityClassSchemes in m_selectedSchemes.Values)
                {
                    nonDefaultSelectedSchemes.AddRange(entityClassSchemes);
                }
                return nonDefaultSelectedSchemes;
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public Task<IEnumerable<NumberingScheme>> GetDefaltSchemesAsync()
        {
            // The defaults are picked from the loaded list rather than read from the map, so the
            // result follows load order and includes client schemes that are defaults.
            return getSchemesAsync().ContinueWith<IEnumerable<NumberingScheme>>((t) =>
            {
                var defaultSchemes = new List<NumberingScheme>();
                foreach (var scheme in t.Result)
                {
                    if (this.IsDefaultScheme(scheme))
                    {
                        defaultSchemes.Add(scheme);
                    }
                }
                return defaultSchemes;
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
        
        public Task<IEnumerable<NumberingScheme>> GetAllSchemesAsync()
        {
            return getSchemesAsync();
        }

        /// <summary>
        /// Entries are written per entity class first, then persisted in one call.
        /// </summary>
        public void Save()
        {
            saveEntityClassSpecificPreferences();

            if (m_preferences != null)
            {
                m_preferences.Save();
            }
        }

        private void saveEntityClassSpecificPreferences()
        {
            foreach (var key in m_defaultSchemes.Keys)
            {
                // Each class gets its own key, for example "DefaultScheme" followed by the class
                // id.
                m_preferences.Set(NumberingSchemesCategory, DefaultSchemeProperty + key, m_defaultSchemes[key].PersistentID);
            }

            foreach (var key in m_selectedSchemes.Keys)
            {
                // The selection is stored as a comma-separated list of persistent ids, such as
                // "id1,id2". The loader splits on the same separator.
                string schemeIds = string.Join(",", m_selectedSchemes[key].Select((s) => s.PersistentID));
                m_preferences.Set(NumberingSchemesCategory, SelectedSchemesProperty + key, schemeIds);
            }
        }

        /// <summary>
        /// Gets all scheme definitions for the supported entity classes used to instantiate this model,
        /// together with the client numbering schemes. The result is loaded once and reused.
        /// </summary>
        private Task<IEnumerable<NumberingScheme>> getSchemesAsync()
        {
            // The first call starts the load. Every later call gets the same task, so the server
            // is queried and preferences are read at most once per model.
            if (m_loadSchemesTasks != null)
            {
                return m_loadSchemesTasks;
            }

            m_loadSchemesTasks = Task.Factory.StartNew<IEnumerable<NumberingScheme>>(() =>
            {
                var validSchemes = new List<NumberingScheme>();
                // activeOnly limits the server query to activated schemes. Otherwise all schemes
                // are returned.
                NumSchmType activeOnlyFilter = m_activeOnly ? NumSchmType.Activated : NumSchmType.All;

                // check for client numbering schemes
                if (m_clientNumberingSchemes is object)
                {
                    validSchemes.AddRange(m_clientNumberingSchemes);
                }

                // check for file numbering schemes
                if (m_supportsFiles)
                {
                    var eclass = m_conn.ConfigurationManager.GetEntityClass("FILE");

                    var schemes = m_conn.WebServiceManager.NumberingService.GetNumberingSchemes(eclass.Id, activeOnlyFilter);

                    if (schemes != null)
                    {
                        foreach (NumSchm schm in schemes)
                        {
                            validSchemes.Add(new ServerNumberingScheme(schm, eclass));
                        }
                    }

                    // Preferences are resolved against every scheme gathered so far, so a saved id
                    // can match a client scheme as well as a FILE scheme.
                    loadEntityClassSpecificPreferences(eclass, validSchemes);
                }

                // check for item numbering schemes
                if (m_supportsItems)
                {
                    var eclass = m_conn.ConfigurationManager.GetEntityClass("ITEM");

                    var schemes = m_conn.WebServiceManager.NumberingService.GetNumberingSchemes(eclass.Id, activeOnlyFilter);

                    if (schemes != null)
                    {
                        foreach (NumSchm schm in schemes)
                        {
                            validSchemes.Add(new ServerNumberingScheme(schm, eclass));
                        }
                    }

                    // For ITEM, the list also holds the FILE schemes loaded above.
                    loadEntityClassSpecificPreferences(eclass, validSchemes);
                }

                return validSchemes;
            });

            return m_loadSchemesTasks;
        }

        /// <summary>
        /// Fills the default and selected entries for one entity class. This must run after that
        /// class's schemes are in the list, or its saved ids will not match.
        /// </summary>
        private void loadEntityClassSpecificPreferences(Framework.Vault.Currency.Entities.EntityClass eclass, IEnumerable<NumberingScheme> schemes)
        {
            var schemeById = new Dictionary<string, NumberingScheme>();
            foreach (var scheme in schemes)
            {
                // When two schemes share a persistent id, the later one replaces the earlier one
                // here.
                schemeById[scheme.PersistentID] = scheme;
            }

            // get the default scheme
            var defaultSchemePersistentId = NumberingScheme.DefaultPersistentID;
            // The saved default is used if it still names a loaded scheme. Otherwise the built-in
            // default id is tried, and if that is absent too, the class gets no default.
            var savedDefaultSchemePersistentId = m_preferences.Get(NumberingSchemesCategory, DefaultSchemeProperty + eclass.Id, defaultSchemePersistentId);
            if (schemeById.ContainsKey(savedDefaultSchemePersistentId))
            {
                m_defaultSchemes[eclass.Id] = schemeById[savedDefaultSchemePersistentId];
            }
            else if (schemeById.ContainsKey(defaultSchemePersistentId))
            {
                m_defaultSchemes[eclass.Id] = schemeById[defaultSchemePersistentId];
            }

            // get the selected schemes
            var savedSelectedSchemeIds = m_preferences.Get(NumberingSchemesCategory, SelectedSchemesProperty + eclass.Id, defaultSchemePersistentId).Split(','); // default to default scheme
            var savedSelectedSchemes = new HashSet<NumberingScheme>();
            foreach (var id in savedSelectedSchemeIds)
            {
                try
                {
                    if (schemeById.ContainsKey(id))
                    {
                        savedSelectedSchemes.Add(schemeById[id]);
                    }
                }
                catch
                {
                    // the scheme that was added is no longer valid. just remove from property so it doesn't throw more exceptions.
                }
            }
            // The class always gets an entry here, which may be an empty set.
            m_selectedSchemes[eclass.Id] = savedSelectedSchemes;
        }
    }
}
