/*
 * Keeps user preferences as named categories of name/value pairs in memory and persists them to an
 * XML file in the application folder. Every read and write first loads the file once, lazily. Set
 * changes only memory, so callers must call Save to persist, while Clear empties the set and saves
 * at once. When ProfileName is set, category names are prefixed with it, so several profiles share
 * one file without colliding. Load and Save swallow every exception, so a missing, unreadable or
 * unwritable file leaves defaults in effect rather than failing.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Internal;
    using Microsoft.Win32;

    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ApplicationPreferencesService : IApplicationPreferencesService
    {
        public ApplicationPreferencesService()
        {
            // The default file name is combined with the configured application folder in
            // getPersistentFileName.
            m_fileName = "ApplicationPreferences.xml";
        }

        public ApplicationPreferencesService(string fileName)
        {
            m_fileName = fileName;
        }

        public void Clear()
        {
            // Marking the set as loaded before Save lets Save write the now-empty set; otherwise
            // Save would return without touching the file.
            m_loaded = true;
            m_categories.Clear();
            Save();
        }

        public void Set(string catName, string prefName, object prefValue)
        {
            if (string.IsNullOrEmpty(catName))
                throw new ArgumentException("categoryName");
            if (string.IsNullOrEmpty(prefName))
                throw new ArgumentException("prefName");

            // Loading first means the file's contents sit under this new value instead of being
            // loaded over it later; an explicit Load call afterwards still discards unsaved
            // changes, since Load clears the categories.
            if (!m_loaded)
                Load();

            string cat = getProfiledCategoryName(catName);
            if (!m_categories.ContainsKey(cat))
                m_categories[cat] = new Dictionary<string, object>();

            m_categories[cat][prefName] = prefValue;
        }

        public bool Get(string catName, string prefName, bool defaultValue)
        {
            if (!m_loaded)
                Load();

            string cat = getProfiledCategoryName(catName);
            bool value = defaultValue;
            try
            {
                if (m_categories.ContainsKey(cat) && m_categories[cat].ContainsKey(prefName))
                    value = bool.Parse(m_categories[cat][prefName].ToString());
            }
            catch { }
            return value;
        }

        public int Get(string catName, string prefName, int defaultValue)
        {
            if (!m_loaded)
                Load();

            string cat = getProfiledCategoryName(catName);
            int value = defaultValue;
            try
            {
                if (m_categories.ContainsKey(cat) && m_categories[cat].ContainsKey(prefName))
                    value = int.Parse(m_categories[cat][prefName].ToString());
            }
            catch { }
            return value;
        }

        public string Get(string catName, string prefName, string defaultValue)
        {
            if (!m_loaded)
                Load();

            string cat = getProfiledCategoryName(catName);
            string value = defaultValue;
            try
            {
                if (m_categories.ContainsKey(cat) && m_categories[cat].ContainsKey(prefName))
                    value = m_categories[cat][prefName].ToString();
            }
            catch { }
            return value;
        }

        public object Get(string catName, string prefName, object defaultValue)
        {
            if (!m_loaded)
                Load();

            string cat = getProfiledCategoryName(catName);
            object value = defaultValue;
            try
            {
                if (m_categories.ContainsKey(cat) && m_categories[cat].ContainsKey(prefName))
                    value = m_categories[cat][prefName];
            }
            catch { }
            return value;
        }

        public bool HasCategory(string categoryName)
        {
            if (!m_loaded)
                Load();

            return m_categories.ContainsKey(getProfiledCategoryName(categoryName));
        }

        public void Load()
        {
            try
            {
                // This is set before reading so that a missing or corrupt file still counts as
                // loaded and is not retried on each Get; a failure partway through keeps the
                // categories read so far.
                m_loaded = true;
                m_categories.Clear();
                XmlDocument doc = new XmlDocument();
                String fileName = getPersistentFileName().FullPath;
                if (!File.Exists(fileName))
                    return;

                doc.Load(fileName);
                XmlNode categories = doc.DocumentElement;
                if (categories == null)
                    return;

                foreach (XmlNode category in XmlUtils.SelectNodes(categories, "Category"))
                {
                    Dictionary<string, object> prefs = new Dictionary<string, object>();
                    // Category IDs in the file already carry any profile prefix, so they are
                    // stored without adding it again; a duplicate ID replaces the earlier
                    // category.
                    m_categories[category.Attributes["ID"].Value] = prefs;
                    foreach (XmlNode pref in XmlUtils.SelectNodes(category, "Property"))
                        prefs[pref.Attributes["Name"].Value] = pref.Attributes["Value"].Value;
                }
            }
            catch
            {
            }
        }

        public void Save()
        {
            // Without a prior load the in-memory set may not reflect the file, so nothing is
            // written rather than overwriting it.
            if (!m_loaded)
                return;

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode xmlDeclarationNode = doc.CreateXmlDeclaration("1.0", null, null);
                doc.InsertBefore(xmlDeclarationNode, null);
                XmlNode catNode = doc.CreateElement(null, "Categories", PreferenceNamespace);
                doc.AppendChild(catNode);

                foreach (string category in m_categories.Keys)
                {
                    XmlNode catRoot = XmlUtils.AddAttribNode(catNode, "Category", "ID", category);
                    Dictionary<string, object> prefs = m_categories[category];
                    if (prefs != null)
                    {
                        foreach (KeyValuePair<string, object> p in prefs)
                        {
                            XmlNode pref = XmlUtils.AddNode(catRoot, "Property");
                            XmlUtils.AddAttribValue(pref, "Name", p.Key);
                            // Values are written through the helper as given, and they come back
                            // as strings on the next Load.
                            XmlUtils.AddAttribValue(pref, "Value", p.Value);
                        }
                    }
                }
                var persistentFile = getPersistentFileName().FullPath;
                var vaultDir = new FileInfo(persistentFile);
                // The application folder may not exist on first save, so its directory is created
                // before writing.
                if (!vaultDir.Directory.Exists)
                {
                    vaultDir.Directory.Create();
                }
                doc.Save(persistentFile);
            }
            catch
            {
            }
        }

        public string ProfileName { get; set; }

        /// <summary>
        /// This is protected and virtual so a subclass can place the file elsewhere; the default
        /// resolves under ApplicationFolderPath from the library configuration.
        /// </summary>
        protected virtual FilePathAbsolute getPersistentFileName()
        {
            return new FilePathAbsolute(Path.Combine(Library.ApplicationConfiguration.ApplicationFolderPath.FullPath, m_fileName));
        }

        private string getProfiledCategoryName(string cat)
        {
            // For example, ProfileName "Admin" and category "Grid" give "Admin.Grid"; without a
            // profile the name is used unchanged.
            return (string.IsNullOrEmpty(ProfileName) ? string.Empty : ProfileName + ".") + cat;
        }

        private const string PreferenceNamespace = "http://schemas.vendor.example/msd/plm/Preferences/2006-04-11";

        Dictionary<string, Dictionary<string, object>> m_categories = new Dictionary<string, Dictionary<string, object>>();
        string m_fileName;
        bool m_loaded;
    }
}
