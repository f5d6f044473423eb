/*
 * Mirrors the rows of the TB_MIG_CONFIG table on a MigrationManager's target connection as an
 * in-memory list of ConfigItem objects. ConfigItems reads every row when it is constructed. Add
 * inserts a row and appends an item, and Remove deletes the row and all rows keyed by its id in
 * the related migration tables. Each ConfigItem keeps a reference to its collection, which it uses
 * to reject duplicate names and to reach the connection when Update writes a changed property
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.OracleDataImport.Config;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// Structure of config files.
    /// </summary>
    public class ConfigItem
    {
        /// <summary>
        /// Database key of the row, fixed for the item's lifetime; Update uses it as the key when
        /// it writes the row.
        /// </summary>
        private readonly long _id;
        private string _name = null;
        private string _createdFrom = null;
        private bool transformGeometries = false;
        /// <summary>
        /// Owning collection; it supplies the connection used by Update and the name lookup used by
        /// the Name setter.
        /// </summary>
        private readonly ConfigItems _configItems = null;
        private LinkedTables _linkedTables;
        private LinkedDomains _linkedDomains;

        internal ConfigItem(ConfigItems configItems, long id, string name, string createdFrom)
            : this(configItems, id, name, createdFrom, false)
        {
        }

        internal ConfigItem(ConfigItems configItems, long id, string name, string createdFrom, bool transformGeometries)
        {
            _configItems = configItems;
            _id = id;
            _name = name;
            _createdFrom = createdFrom;
            this.transformGeometries = transformGeometries;

            _linkedTables = new LinkedTables(this);
            _linkedDomains = new LinkedDomains(this);
        }

        public ConfigItems GetConfigItems()
        {
            return _configItems;
        }

        public long Id
        {
            get
            {
                return _id;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // A new name is kept only if it differs from the current one and no item in the
                // collection matches it after trimming and ignoring case. Otherwise the assignment
                // is silently ignored. For example, renaming 'Roads' to 'roads' is rejected
                // because the lookup finds this same item. A null value that differs from the
                // current name throws inside the lookup.
                if ((_name != value) && (!_configItems.Contains(value)))
                {
                    _name = value;
                    Update();
                }
            }
        }

        internal LinkedTables LinkedTables
        {
            get
            {
                return _linkedTables;
            }
        }

        internal LinkedDomains LinkedDomains
        {
            get
            {
                return _linkedDomains;
            }
        }

        public string CreatedFrom
        {
            get
            {
                return _createdFrom;
            }
            set
            {
                if (_createdFrom != value)
                {
                    _createdFrom = value;
                    Update();
                }
            }
        }

        public bool IsTransformGeometries
        {
            get
            {
                return transformGeometries;
            }
            set
            {
                if (transformGeometries != value)
                {
                    transformGeometries = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Writes all three editable fields to this item's row, keyed by ID. Each setter calls this
        /// right after a change, so the edit reaches the database immediately.
        /// </summary>
        private void Update()
        {
            var writer = new RecordWriter(_configItems.GetManager().TargetDocument.Connection, "TB_MIG_CONFIG");
            writer.Clear();
            writer.WriteKey("ID", this.Id);
            writer.Write("NAME", _name);
            writer.Write("CREATED_FROM", _createdFrom);
            writer.Write("TRANSFORMGEOMETRIES", transformGeometries);
            writer.Update();
        }
        public override string ToString()
        {
            return this.Name;
        }
        public override bool Equals(object obj)
        {
            var item = obj as ConfigItem;
            if (item == null)
                return false;

            // Equality needs both the ID and the name to match, and the name is compared
            // case-sensitively, unlike the lookup in ConfigItems.
            return (this.Id == item.Id) && (string.Equals(Name, item.Name));
        }
        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares; this throws if the name is null.
            return _id.GetHashCode() ^ _name.GetHashCode();
        }
    }

    /// <summary>
    /// Collection of ConfigItem
    /// </summary>
    public class ConfigItems : IEnumerable
    {
        private MigrationManager _Manager = null;
        private List<ConfigItem> _Items = new List<ConfigItem>();

        /// <summary>
        /// The rows are loaded inside the constructor, so the manager's target document and
        /// connection must already be usable.
        /// </summary>
        internal ConfigItems(MigrationManager manager)
        {
            _Manager = manager;
            Load();
        }

        internal MigrationManager GetManager()
        {
            return _Manager;
        }

        private void Load()
        {
            var reader = new RecordReader(_Manager.TargetDocument.Connection);
            // Rows arrive in name order, but items added later are appended at the end and renamed
            // items are not moved.
            reader.Open("select * from TB_MIG_CONFIG order by name");
            while (reader.Read())
            {
                ConfigItem item = new ConfigItem(this,
                    reader.LngValue("ID"),
                    reader.StrValue("NAME"),
                    reader.StrValue("CREATED_FROM"),
                    reader.BoolValue("TRANSFORMGEOMETRIES"));
                _Items.Add(item);
            }
            reader.Close();
        }
        /// <summary>
        /// Adds oracle config.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ConfigItem Add(string name)
        {
            // The ID is taken from the table's next value before the insert. Only ID and NAME are
            // written, and the new item starts with an empty CreatedFrom and with
            // transform-geometries off.
            long id = _Manager.TargetConnectionTools.NextValue("TB_MIG_CONFIG", "ID");
            RecordWriter writer = new RecordWriter(_Manager.TargetDocument.Connection, "TB_MIG_CONFIG");
            writer.Write("ID", id);
            writer.Write("NAME", name);
            writer.Insert();
            ConfigItem item = new ConfigItem(this, id, name, "");
            _Items.Add(item);
            return item;
        }
        /// <summary>
        /// Removes oracle config from project
        /// </summary>
        /// <param name="item"></param>
        public void Remove(ConfigItem item)
        {
            // Parameters are matched on their id column and the mapping and SQL tables on
            // config_id. The item leaves the list only after every delete has run.
            long id = item.Id;
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_CONFIG where id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_PARAMETER where id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_COLUMN where config_id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_DOMAIN where config_id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_DOMAIN_ENTRY where config_id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_MAPPING_TABLE where config_id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_POST_SQL where config_id=" + id);
            _Manager.TargetConnectionTools.Execute("delete from TB_MIG_PRE_SQL where config_id=" + id);
            // List removal uses ConfigItem.Equals, so it drops the first item whose ID and name
            // both match.
            _Items.Remove(item);
        }
        /// <summary>
        /// Checks by name if Oracle config is exist
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            return this[name] != null;
        }
        /// <summary>
        /// Gets Oracle config item by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ConfigItem this[string name]
        {
            get
            {
                return GetItemByName(name);
            }
        }
        /// <summary>
        /// Gets Oracle config item by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ConfigItem GetItemByName(string name)
        {
            // The search name is trimmed and upper-cased, but stored names are only upper-cased.
            // For example, ' Roads ' finds an item named 'ROADS', while a stored name with
            // surrounding spaces can never match. Returns null when nothing matches.
            name = name.Trim().ToUpper();
            foreach (ConfigItem item in _Items)
            {
                if (name == item.Name.ToUpper())
                    return item;
            }
            return null;
        }
        /// <summary>
        /// Gets enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // This enumerates the live list, so calling Add or Remove during a foreach invalidates
            // the enumerator.
            return _Items.GetEnumerator();
        }
    }
}
