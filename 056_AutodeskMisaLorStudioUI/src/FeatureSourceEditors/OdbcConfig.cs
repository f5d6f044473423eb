/*
 * Holds an editable in-memory model of an ODBC feature source configuration and converts it to and
 * from configuration XML through Serialize and Deserialize. The model has a schema name, feature
 * classes mapped to tables, properties mapped to columns, and a coordinate system. The model's
 * setters and add/remove methods report through OdbcConfig.FireConfigChangedEvent, so one
 * ConfigChanged subscription sees edits anywhere in the tree. The tables and columns offered as
 * defaults come from DefaultFeatureClasses. That list is loaded lazily through FeatureSourceEditor
 * while the feature source's configuration document is detached, and the document is restored
 * afterwards. FeatureSource and FeatureSourceEditor must be assigned before the defaults are read
 * or extents are computed; otherwise the failure is swallowed and the defaults come back empty.
 */
using System;
using System.Collections;
using System.IO;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.Site;
using System.Xml.Serialization;
using System.Text;
using Autodesk.MisaLor.Studio.Fdo;
using System.Globalization;
using System.Collections.Generic;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class OdbcConfig
    {
        /// <summary>
        /// Payload of ConfigChanged whose OldValue and NewValue depend on Property. For the name,
        /// table, column and geometry setters, NewValue is the changed object rather than the new
        /// value. Schema and CoordinateSystem carry old and new strings. Additions carry the item
        /// as NewValue, with the index (properties) or null (feature classes) as OldValue. Removals
        /// carry the item as OldValue and its former index as NewValue.
        /// </summary>
        public class ConfigChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The object whose state moved; for PropertyAdded and PropertyRemoved it is the owning
            /// OFeatureClass, not the property.
            /// </summary>
            private object source;
            private ChangedProperty property;
            private object oldValue;
            private object newValue;

            public object Source
            {
                get { return source; }
            }

            public ChangedProperty Property
            {
                get { return property; }
            }

            public object OldValue
            {
                get { return oldValue; }
            }

            public object NewValue
            {
                get { return newValue; }
            }

            public ConfigChangedEventArgs(object source, ChangedProperty property, object oldValue, object newValue)
            {
                this.source = source;
                this.property = property;
                this.oldValue = oldValue;
                this.newValue = newValue;
            }

            /// <summary>
            /// Each member is raised by exactly one setter or method of OdbcConfig or its nested
            /// classes.
            /// </summary>
            public enum ChangedProperty
            {
                Schema,
                FeatureClassAdded,
                FeatureClassRemoved,
                FeatureClassName,
                FeatureClassTable,
                FeatureClassSpecifyGeometry,
                FeatureClassXColumn,
                FeatureClassYColumn,
                FeatureClassZColumn,
                FeatureClassGeometryPropertyName,
                PropertyAdded,
                PropertyRemoved,
                PropertyName,
                PropertyColumn,
                PropertyIsKey,
                CoordinateSystem
            }
        }
        /// <summary>
        /// A feature property mapped to one table column, with a back-reference to its owning
        /// OFeatureClass and to the OdbcConfig it reports changes to. The owner is null until the
        /// property joins a class and is cleared again on removal.
        /// </summary>
        public class OProperty
        {
            private string name;
            private string column;
            private OdbcConfig config;
            private OFeatureClass featureClass;
            private bool isKey;

            public OProperty(OdbcConfig config)
            {
                this.config = config;
                featureClass = null;
                isKey = false;
            }

            public OFeatureClass FeatureClass
            {
                get { return featureClass; }
                set { featureClass = value; }
            }

            public bool IsKey
            {
                get { return isKey; }
                set
                {
                    // Fires only on an actual change, which is why OldValue can be given as
                    // !value; setting true twice on a non-key property fires once, with OldValue
                    // false.
                    if (isKey != value)
                    {
                        isKey = value;
                        config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.PropertyIsKey, !value, value));
                    }
                }
            }

            public int DataType
            {
                get
                {
                    // Looks the type up live from the default class named by the owner's Table, so
                    // FeatureClass must be set first; reading it can trigger the lazy load of
                    // DefaultFeatureClasses.
                    FeatureClass fc = config.GetDefaultFeatureClass(FeatureClass.Table);
                    FeatureProperty fp = config.GetDefaultFeatureProperty(fc, Column);
                    if (fp == null)
                        return 9;
                    return (int)fp.DataType;
                }
            }

            public string Name
            {
                get { return name; }
                set
                {
                    // Unlike IsKey, this fires even when the value is unchanged, and NewValue is
                    // this OProperty rather than the new string; Column below follows the same
                    // contract.
                    string oldValue = name;
                    name = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.PropertyName, oldValue, this));
                }
            }

            public string Column
            {
                get { return column; }
                set
                {
                    string oldValue = column;
                    column = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.PropertyColumn, oldValue, this));
                }
            }
        }

        /// <summary>
        /// A feature class mapped to one table, holding an ordered property list and optional X, Y
        /// and Z columns used when SpecifyGeometry is set. The constructor leaves table, name and
        /// columns null and the geometry property name at DEFAULTGEOMETRYPROPERTYNAME. The instance
        /// is not part of the config until passed to AddOFeatureClass.
        /// </summary>
        public class OFeatureClass
        {
            private string table;
            private string name;
            private bool specifyGeometry;
            private string xColumn;
            private string yColumn;
            private string zColumn;
            private string geometryPropertyName;
            /// <summary>
            /// Untyped list; the loops in this file cast each element to OProperty.
            /// </summary>
            private ArrayList properties;
            private OdbcConfig config;

            public OFeatureClass(OdbcConfig config)
            {
                this.config = config;
                properties = new ArrayList();
                zColumn = null;
                table = name = xColumn = yColumn = null;
                geometryPropertyName = DEFAULTGEOMETRYPROPERTYNAME;
                specifyGeometry = false;
            }

            public string Name
            {
                get { return name; }
                set
                {
                    // Every setter of this class fires unconditionally, with OldValue the previous
                    // value and NewValue this OFeatureClass.
                    string oldValue = name;
                    name = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassName, oldValue, this));
                }
            }

            public string Table
            {
                get { return table; }
                set
                {
                    string oldValue = table;
                    table = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassTable, oldValue, this));
                }
            }

            /// <summary>
            /// When false, Serialize writes no X, Y, Z or geometry fields for this class and
            /// CalculateExtents skips it.
            /// </summary>
            public bool SpecifyGeometry
            {
                get { return specifyGeometry; }
                set
                {
                    bool oldValue = specifyGeometry;
                    specifyGeometry = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassSpecifyGeometry, oldValue, this));
                }
            }

            public string XColumn
            {
                get { return xColumn; }
                set
                {
                    string oldValue = xColumn;
                    xColumn = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassXColumn, oldValue, this));
                }
            }

            public string YColumn
            {
                get { return yColumn; }
                set
                {
                    string oldValue = yColumn;
                    yColumn = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassYColumn, oldValue, this));
                }
            }

            public string ZColumn
            {
                get { return zColumn; }
                set
                {
                    string oldValue = zColumn;
                    zColumn = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassZColumn, oldValue, this));
                }
            }

            public string GeometryPropertyName
            {
                get { return geometryPropertyName; }
                set
                {
                    string oldValue = geometryPropertyName;
                    geometryPropertyName = value;
                    config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassGeometryPropertyName, oldValue, this));
                }
            }

            /// <summary>
            /// Returns the live list; adding to it directly, as Deserialize does, raises no
            /// PropertyAdded event and sets no back-reference.
            /// </summary>
            public ArrayList Properties
            {
                get { return properties; }
            }

            /// <summary>
            /// Builds, but does not add, a property bound to the first column of this class's table
            /// that no existing property already uses. The column is null when the table is not a
            /// default class or when every column is taken. Example: columns A, B and C, with
            /// properties already on A and C, give B.
            /// </summary>
            public OProperty CreateProperty()
            {
                FeatureClass fc = config.GetDefaultFeatureClass(Table);
                string column = null;
                if (fc != null)
                {
                    string[] columns = config.GetDefaultColumns(fc.Name, false);
                    bool found;
                    // first column not already used by a property
                    foreach (string candidate in columns)
                    {
                        found = false;
                        foreach (OProperty existing in Properties)
                        {
                            if (existing.Column == candidate)
                                found = true;
                        }
                        if (!found)
                        {
                            column = candidate;
                            break;
                        }
                    }
                }
                OProperty oProperty = new OProperty(config);
                // The right-hand assignment runs first, so Column is set and fires before Name,
                // both while the new property still has no FeatureClass.
                oProperty.Name = oProperty.Column = column;
                return oProperty;
            }

            public void AddProperty(OProperty property)
            {
                // Appends by inserting at the current count.
                AddProperty(property, Properties.Count);
            }

            public void AddProperty(OProperty property, int position)
            {
                // The back-reference is set before the insert and the event, so handlers can reach
                // the class from the new property.
                property.FeatureClass = this;
                // ArrayList.Insert throws ArgumentOutOfRangeException for a position below zero or
                // above Count; then no event fires, though FeatureClass is already set.
                Properties.Insert(position, property);
                config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.PropertyAdded, position, property));
            }

            public void RemoveProperty(OProperty property)
            {
                // The index is taken before removal so the event can report where the property
                // sat; a property not in the list gives -1, Remove does nothing, and the event
                // still fires.
                int position = Properties.IndexOf(property);
                Properties.Remove(property);
                config.FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.PropertyRemoved, property, position));
                // Cleared only after the event, so handlers still see the former owner.
                property.FeatureClass = null;
            }

            /// <summary>
            /// True when every identity property of the matching default class is mapped by some
            /// property's Column. It is also true when the table is unknown or has no identity
            /// columns. Example: identity columns ID1 and ID2 with only ID1 mapped gives false.
            /// Only the column mapping is checked, not IsKey.
            /// </summary>
            public bool AllKeyPropertiesPresent
            {
                get
                {
                    FeatureClass fc = config.GetDefaultFeatureClass(Table);
                    bool allPresent = true;
                    if (fc != null)
                    {
                        bool found;
                        foreach (FeatureProperty fp in fc.FeatureProperties)
                        {
                            if (fp.IsIdentity)
                            {
                                found = false;
                                foreach (OProperty oProperty in Properties)
                                {
                                    if (oProperty.Column == fp.Name)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    allPresent = false;
                                    break;
                                }
                            }
                        }
                    }
                    return allPresent;
                }
            }
        }

        /// <summary>
        /// Written into FeatureSource.ConfigurationDocument to attach the configuration;
        /// SetConfigurationDocument writes either this or null.
        /// </summary>
        public const string CONFIG = "config";
        public const string DEFAULTGEOMETRYPROPERTYNAME = "Geometry";
        private FeatureSource featureSource;
        /// <summary>
        /// Cached result of the last default-class load; null means not yet loaded or discarded.
        /// </summary>
        private List<FeatureClass> defaultFeatureClasses;
        private FeatureSourceEditor featureSourceEditor;
        private string schema;
        private List<OFeatureClass> oFeatureClasses = new List<OFeatureClass>();
        /// <summary>
        /// Held as WKT text: Serialize writes it as CoordinateSystemWkt and Deserialize reads it
        /// back from there.
        /// </summary>
        private string coordinateSystem;

        /// <summary>
        /// Handlers get no sender argument; ConfigChangedEventArgs.Source identifies the origin.
        /// </summary>
        public delegate void ConfigChangedEventHandler(ConfigChangedEventArgs args);
        public event ConfigChangedEventHandler ConfigChanged;

        public OdbcConfig()
        {
            featureSource = null;
            defaultFeatureClasses = null;
            featureSourceEditor = null;
            schema = null;
            oFeatureClasses = new List<OFeatureClass>();
        }

        public FeatureSource FeatureSource
        {
            get { return featureSource; }
            set 
            { 
                featureSource = value;
            }
        }
        public FeatureSourceEditor FeatureSourceEditor
        {
            get { return featureSourceEditor; }
            set 
            { 
                featureSourceEditor = value;
            }
        }
        public string Schema
        {
            get { return schema; }
            set 
            { 
                // Unlike the other setters, fires only when the value actually changes, with both
                // old and new schema strings.
                string oldValue = schema;
                schema = value; 
                if (oldValue != value)
                    FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.Schema, oldValue, value));
            }
        }
        // the get method for this property is designed specifically to lazy 
        // evalute the value.  This is so that unpacking the configuration 
        // should not require a connection to the datastore.
        public List<FeatureClass> DefaultFeatureClasses
        {
            get 
            { 
                // A null cache triggers a load, but UpdateDefaultFeatureClasses reloads only while
                // DefaultFeatureClassesOutOfDate is set, so a load that produced null keeps
                // returning null until ResetDefaultFeatureClasses.
                if (defaultFeatureClasses == null)
                    UpdateDefaultFeatureClasses();
                return defaultFeatureClasses; 
            }
        }

        public string CoordinateSystem
        {
            get { return coordinateSystem; }
            set 
            { 
                // Fires even when the value is unchanged, with old and new WKT strings.
                string oldValue = coordinateSystem;
                coordinateSystem = value;
                FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.CoordinateSystem, oldValue, value));
            }
        }

        /// <summary>
        /// Live list; Deserialize appends to it directly, so those classes raise no
        /// FeatureClassAdded event.
        /// </summary>
        public List<OFeatureClass> OFeatureClasses
        {
            get { return oFeatureClasses; }
        }

        public void ClearOFeatureClasses()
        {
            // Removal works from a snapshot because RemoveOFeatureClass modifies OFeatureClasses,
            // and changing a List<T> during foreach throws InvalidOperationException; each class
            // removed fires FeatureClassRemoved.
            List<OFeatureClass> list = new List<OFeatureClass>();
            foreach (OFeatureClass oFeatureClass in OFeatureClasses)
                list.Add(oFeatureClass);
            foreach (OFeatureClass oFeatureClass in list)
                RemoveOFeatureClass(oFeatureClass);
        }

        /// <summary>
        /// Rebuilds the model from the data source: every class is removed with events, the default
        /// list is reloaded, and one OFeatureClass is appended per default class in load order.
        /// </summary>
        public void CreateOFeatureClasses()
        {
            ClearOFeatureClasses();
            ResetDefaultFeatureClasses();
            if (DefaultFeatureClasses != null)
            {
                foreach (FeatureClass fc in DefaultFeatureClasses)
                {
                    AddOFeatureClass(CreateOFeatureClass(fc));
                }
            }
        }
        /// <summary>
        /// Maps a default class one to one. Name and table both take the class name, and each
        /// property whose data type is not the enum default becomes an OProperty with the same name
        /// and column.
        /// </summary>
        private OFeatureClass CreateOFeatureClass(FeatureClass fc)
        {
            OFeatureClass ofc = new OFeatureClass(this);
            // These setters fire while ofc is not yet in the config's list.
            ofc.Name = fc.Name;
            ofc.Table = fc.Name;
            OProperty oProperty;
            foreach (FeatureProperty fp in fc.FeatureProperties)
            {
                // skip unknown types
                if (fp.DataType != default(FeatureDataType))
                {
                    oProperty = new OProperty(this);
                    oProperty.Column = fp.Name;
                    oProperty.Name = fp.Name;
                    // The property is added before IsKey is set, so the PropertyIsKey event
                    // arrives with FeatureClass already set; since IsKey starts false, that event
                    // is raised only for identity columns.
                    ofc.AddProperty(oProperty);
                    oProperty.IsKey = fp.IsIdentity;
                }
            }
            return ofc;
        }


        /// <summary>
        /// Reconciles the model with a fresh default load by table name. Default classes with no
        /// OFeatureClass on their table are appended, and classes whose table is gone are removed.
        /// Classes that still match are left as they are, property lists included. A null default
        /// list clears everything.
        /// </summary>
        public void UpdateOFeatureClasses()
        {
            ResetDefaultFeatureClasses();
            if (DefaultFeatureClasses != null)
            {
                // add in any new ones from the class definition
                bool found;
                OFeatureClass ofc;
                foreach (FeatureClass fc in DefaultFeatureClasses)
                {
                    found = false;
                    foreach (OFeatureClass existingOFeatureClass in OFeatureClasses)
                    {
                        if (existingOFeatureClass.Table == fc.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        ofc = CreateOFeatureClass(fc);
                        AddOFeatureClass(ofc);
                    }
                }

                // remove any which no longer exist
                bool found2;
                // Removals are collected first, for the same reason as in ClearOFeatureClasses.
                List<OFeatureClass> toBeRemoved = new List<OFeatureClass>();
                foreach (OFeatureClass ofc2 in OFeatureClasses)
                {
                    found2 = false;
                    foreach (FeatureClass fc2 in DefaultFeatureClasses)
                    {
                        if (fc2.Name.Equals(ofc2.Table))
                        {
                            found2 = true;
                            break;
                        }
                    }
                    if (!found2)
                    {
                        toBeRemoved.Add(ofc2);
                    }
                }
                foreach (OFeatureClass ofc3 in toBeRemoved)
                {
                    RemoveOFeatureClass(ofc3);
                }
            }
            else
            {
                ClearOFeatureClasses();
            }
        }

        /// <summary>
        /// Builds, but does not add, a class for the first default table not yet used by any
        /// OFeatureClass, seeded with its identity columns as key properties. When every table is
        /// used it falls back to the first default class, so two classes can share a table. With no
        /// default classes it returns an empty class with null Table and Name.
        /// </summary>
        public OFeatureClass CreateOFeatureClass()
        {
            OFeatureClass ofc = new OFeatureClass(this);
            if (DefaultFeatureClasses != null && DefaultFeatureClasses.Count > 0)
            {
                FeatureClass fc = DefaultFeatureClasses[0];
                bool found;
                // first default class not already included
                foreach (FeatureClass feacls in DefaultFeatureClasses)
                {
                    found = false;
                    foreach (OFeatureClass ofeacls in OFeatureClasses)
                    {
                        if (ofeacls.Table == feacls.Name)
                            found = true;
                    }
                    if (!found)
                    {
                        // first free featureclass not yet in the list
                        fc = feacls;
                        break;
                    }
                }

                ofc.Table = fc.Name;
                ofc.Name = fc.Name;
                // add the key columns as default properties
                OProperty oProperty;
                foreach (FeatureProperty fp in fc.FeatureProperties)
                {
                    if (fp.IsIdentity)
                    {
                        oProperty = new OProperty(this);
                        oProperty.Column = fp.Name;
                        oProperty.Name = fp.Name;
                        // Here IsKey is set before AddProperty, so PropertyIsKey fires while
                        // FeatureClass is still null, the reverse of the private overload.
                        oProperty.IsKey = fp.IsIdentity;
                        ofc.AddProperty(oProperty);
                    }
                }
            }
            return ofc;
        }

        public void AddOFeatureClass(OFeatureClass fc)
        {
            AddOFeatureClass(fc, OFeatureClasses.Count);
        }
        public void AddOFeatureClass(OFeatureClass fc, int position)
        {
            // List.Insert throws ArgumentOutOfRangeException for a position outside 0 to Count, in
            // which case no event fires.
            OFeatureClasses.Insert(position, fc);
            FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassAdded, null, fc));
        }

        public void RemoveOFeatureClass(OFeatureClass fc)
        {
            // Index taken before removal; an absent class gives -1 and still fires.
            int position = OFeatureClasses.IndexOf(fc);
            OFeatureClasses.Remove(fc);
            FireConfigChangedEvent(new ConfigChangedEventArgs(this, ConfigChangedEventArgs.ChangedProperty.FeatureClassRemoved, fc, position));
        }

        /// <summary>
        /// Public so the nested classes can raise ConfigChanged. With no subscribers it does
        /// nothing; otherwise handlers run synchronously inside the setter or method that made the
        /// change.
        /// </summary>
        public void FireConfigChangedEvent(ConfigChangedEventArgs args)
        {
            if (ConfigChanged != null)
                ConfigChanged(args);
        }

        /// <summary>
        /// Names of the default classes in load order; null when the default list is null, and
        /// empty when it is empty.
        /// </summary>
        public string[] GetDefaultTables()
        {
            string[] strings = null;
            if (DefaultFeatureClasses != null)
            {
                strings = new string[DefaultFeatureClasses.Count];
                int i = 0;
                foreach (FeatureClass fc in DefaultFeatureClasses)
                {
                    strings[i++] = fc.Name;
                }
            }
            return strings;
        }
        /// <summary>
        /// Returns the property names of the default class named featureClassName, skipping
        /// properties whose data type is the enum default; it returns null when that class is not
        /// found. With numericNonKeyOnly set, only Decimal, Double, Single, Int16, Int32 and Int64
        /// columns that are not keys remain.
        /// </summary>
        public string[] GetDefaultColumns(string featureClassName, bool numericNonKeyOnly)
        {
            string[] strings = null;
            ArrayList fcs = null;
            if (DefaultFeatureClasses != null)
            {
                foreach (FeatureClass fc in DefaultFeatureClasses)
                {
                    if (fc.Name == featureClassName)
                    {
                        fcs = fc.FeatureProperties;
                        break;
                    }
                }
            }
            if (fcs != null)
            {
                ArrayList fps = new ArrayList();
                OProperty existingOProperty;
                // If the numericNonKeyOnly is true, enumerate the FeatureClasses, find 
                // the FeatureClass with  the name equal to parameter, then find property 
                // by the parameter, and check whether the property has been already a 
                // key. 
                foreach (FeatureProperty fp in fcs)
                {
                    FeatureDataType dataType = fp.DataType;
                    existingOProperty = null;
                    // Key status prefers the user's choice. If the first OFeatureClass on this
                    // table has a property on the same column, that property's IsKey decides;
                    // otherwise the source's IsIdentity does. Example: an identity column ID whose
                    // mapped property has IsKey cleared is offered, but an unmapped identity
                    // column is not.
                    if (numericNonKeyOnly)
                    {

                        foreach (OFeatureClass ofc in OFeatureClasses)
                        {
                            if (ofc.Table== featureClassName)
                            {
                                foreach (OProperty property in ofc.Properties)
                                {
                                    if (property.Column == fp.Name)
                                    {
                                        existingOProperty = property;
                                        break;
                                    }
                                }
                                // Stops at the first OFeatureClass on the table, even if the
                                // column was not found in it.
                                break;
                            }
                        }
                    }

                    if (dataType != default(FeatureDataType))
                    {
                        if(numericNonKeyOnly)
                        {
                            if (dataType != FeatureDataType.DataType_Decimal &&
                                dataType != FeatureDataType.DataType_Double &&
                                dataType != FeatureDataType.DataType_Single &&
                                dataType != FeatureDataType.DataType_Int16 &&
                                dataType != FeatureDataType.DataType_Int32 &&
                                dataType != FeatureDataType.DataType_Int64)
                                continue;
                            if (existingOProperty != null ?
                                existingOProperty.IsKey :
                                fp.IsIdentity)
                                continue;
                        }

                        fps.Add(fp.Name);
                    }
                }
                // Copied into a string array in the same order.
                strings = new string[fps.Count];
                int i = 0;
                foreach (string s in fps)
                {
                    strings[i++] = s;
                }
            }
            return strings;
        }
        /// <summary>
        /// First default class whose name equals name exactly (ordinal, case-sensitive), or null;
        /// reading DefaultFeatureClasses may trigger the lazy load.
        /// </summary>
        public FeatureClass GetDefaultFeatureClass(string name)
        {
            FeatureClass fc = null;
            if (DefaultFeatureClasses != null)
            {
                foreach (FeatureClass curFc in DefaultFeatureClasses)
                {
                    if (curFc.Name == name)
                    {
                        fc = curFc;
                        break;
                    }
                }
            }
            return fc;
        }

        /// <summary>
        /// First property whose name matches exactly, or null when featureClass is null or lacks
        /// it.
        /// </summary>
        public FeatureProperty GetDefaultFeatureProperty(FeatureClass featureClass, string name)
        {
            FeatureProperty featureProperty = null;
            if (featureClass != null)
            {
                foreach (FeatureProperty fp in featureClass.FeatureProperties)
                {
                    // find the default feature class and look for the property
                    if (fp.Name == name)
                    {
                        featureProperty = fp;
                        break;
                    }
                }
            }
            return featureProperty;
        }

        /// <summary>
        /// Detaches or reattaches the configuration on the stored feature source. The config
        /// argument only chooses between null and CONFIG; its text is not written. The feature
        /// source XML is then saved through fsi, and the stream is closed even if saving throws.
        /// </summary>
        private void SetConfigurationDocument(FeatureSourceInfo fsi, string config)
        {
            Stream stream = null;
            try
            {
                FeatureSource.ConfigurationDocument = config == null ? null : OdbcConfig.CONFIG;
                stream = FeatureSource.WriteXml();
                fsi.Save(null, stream);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Starts true so the first read of DefaultFeatureClasses performs a load.
        /// </summary>
        private bool defaultFeatureClassesOutOfDate = true;
        /// <summary>
        /// Setting true also discards the cached list so the next read reloads; setting false
        /// leaves the cache as it is.
        /// </summary>
        public bool DefaultFeatureClassesOutOfDate
        {
            get { return defaultFeatureClassesOutOfDate; }
            set 
            { 
                defaultFeatureClassesOutOfDate = value;
                if (defaultFeatureClassesOutOfDate)
                    defaultFeatureClasses = null;
            }
        }

        private void UpdateDefaultFeatureClasses()
        {
            if (DefaultFeatureClassesOutOfDate)
            {
                // Replaced with an empty list before the load, so any failure below leaves an
                // empty list rather than the previous contents.
                defaultFeatureClasses = new List<FeatureClass>();
                try
                {
                    string config = FeatureSource.ConfigurationDocument;
                    FeatureSourceInfo fsi = GetSessionFeatureSourceInfo();
                    try
                    {
                        // The configuration is detached so GetFeatureClasses runs against the
                        // feature source with no configuration document; the finally reattaches it
                        // even if the listing throws.
                        if (config != null)
                            SetConfigurationDocument(fsi, null);
                        defaultFeatureClasses = FeatureSourceEditor.GetFeatureClasses(fsi.ToString(), null);
                    }
                    finally
                    {
                        if (config != null)
                            SetConfigurationDocument(fsi, config);
                    }
                }
                catch (Exception) { }
                // Errors above are swallowed and the flag is cleared regardless, so a failed load
                // is not retried until something marks the defaults out of date again.
                DefaultFeatureClassesOutOfDate = false;
            }
        }

        /// <summary>
        /// Runs one aggregate query on className and returns its numeric result. Example: function
        /// MAXIMUM on column X passes the lowercase name maximum alongside the expression
        /// MAXIMUM(X). The first returned value is parsed with invariant culture. A missing result
        /// leaves NaN and throws ArithmeticException, which CalculateExtents catches.
        /// </summary>
        private double GetExtremum(FeatureSourceInfo fsi, string className, string propertyName, string function)
        {
            double extremum = double.NaN;

            // Select the property MIN/MAX value from this feature class
            MemoryStream reader = new MemoryStream();
            fsi.SelectAggregates(className, new string[] { function.ToLowerInvariant() }, new string[] { function + "(" + propertyName + ")" }, null, reader);
            // Rewound so the parser reads the result from its start.
            reader.Position = 0;
            PropertySetType set = PropertySetType.Parse(reader);
            reader.Close();

            if (set != null &&
                set.Properties != null &&
                set.Properties.PropertyCollection != null)
            {
                PropertySetTypePropertiesPropertyCollection prop = (PropertySetTypePropertiesPropertyCollection)set.Properties.PropertyCollection.GetValue(0);
                extremum = double.Parse(prop.Property.Value, NumberFormatInfo.InvariantInfo);
            }

            if (double.IsNaN(extremum))
                throw new ArithmeticException();

            return extremum;
        }

        private double GetMinValue(FeatureSourceInfo fsi, string className, string propertyName)
        {
            return GetExtremum(fsi, className, propertyName, "MINIMUM");
        }

        private double GetMaxValue(FeatureSourceInfo fsi, string className, string propertyName)
        {
            return GetExtremum(fsi, className, propertyName, "MAXIMUM");
        }

        /// <summary>
        /// Computes the union bounding box of the X and Y columns of every class with
        /// SpecifyGeometry, using four aggregate queries per class. Example: class A with X in 0..5
        /// and class B with X in -3..2 give minX -3 and maxX 5.
        /// </summary>
        private void CalculateExtents(out double minX, out double minY, out double maxX, out double maxY)
        {
            // defalt everything to dlg defaults in case we have a problem
            minX = -10000000;
            minY = -10000000;
            maxX = 10000000;
            maxY = 10000000;

            // The accumulators start at the opposite extremes so the first Math.Min or Math.Max
            // takes the queried value. They are copied out only when at least one class
            // contributed and nothing threw, so results are never partly applied.
            double lowestMinX = double.MaxValue, lowestMinY = double.MaxValue;
            double highestMaxX = double.MinValue, highestMaxY = double.MinValue;

            bool exceptionHappened = false;
            bool setExtents = false;
            try
            {
                string config = FeatureSource.ConfigurationDocument;
                FeatureSourceInfo fsi = GetSessionFeatureSourceInfo();
                try
                {
                    // Same detach and reattach of the configuration as in
                    // UpdateDefaultFeatureClasses, with the reattach in finally.
                    if (config != null)
                        SetConfigurationDocument(fsi, null);
                    foreach (OFeatureClass ofc in OFeatureClasses)
                    {
                        if (ofc.SpecifyGeometry)
                        {
                            lowestMinX  = Math.Min(lowestMinX,  GetMinValue(fsi, ofc.Table, ofc.XColumn));
                            lowestMinY  = Math.Min(lowestMinY,  GetMinValue(fsi, ofc.Table, ofc.YColumn));
                            highestMaxX = Math.Max(highestMaxX, GetMaxValue(fsi, ofc.Table, ofc.XColumn));
                            highestMaxY = Math.Max(highestMaxY, GetMaxValue(fsi, ofc.Table, ofc.YColumn));
                            setExtents = true;
                        }
                    }
                }
                finally
                {
                    if (config != null)
                        SetConfigurationDocument(fsi, config);
                }
            }
            catch (Exception) { exceptionHappened = true; }

            if (!exceptionHappened)
            {
                if (setExtents)
                {
                    minX = lowestMinX;
                    minY = lowestMinY;
                    maxX = highestMaxX;
                    maxY = highestMaxY;
                }
            }

        }


        /// <summary>
        /// Converts the model to configuration XML. Geometry columns and the coordinate system code
        /// are written only for classes with SpecifyGeometry, and each property carries its live
        /// DataType lookup. One spatial context is added when a coordinate system is set, and its
        /// extents may come from queries against the data source.
        /// </summary>
        public string Serialize()
        {
            OdbcConfiguration config = new OdbcConfiguration();
            MapCoordinateSystem mcs = null;
            string epsg = null;
            if (CoordinateSystem != null)
            {
                // Built from the WKT; its Code becomes both the spatial context name and the
                // CoordSysCode of each geometry class.
                mcs = new MapCoordinateSystem(CoordinateSystem);
                epsg = mcs.Code;
            }


            bool gotGeometry = false;
            config.SchemaName = Schema;
            OdbcConfigFeatureClass ocfc;
            OdbcConfigProperty ocp;
            
            foreach (OFeatureClass ofc in OFeatureClasses)
            {
                ocfc = new OdbcConfigFeatureClass();
                ocfc.Name = ofc.Name;
                ocfc.Table = ofc.Table;
                if (ofc.SpecifyGeometry)
                {
                    gotGeometry = true;
                    ocfc.XColumn = ofc.XColumn;
                    ocfc.YColumn = ofc.YColumn;
                    ocfc.ZColumn = ofc.ZColumn;
                    ocfc.GeometryPropertyName = ofc.GeometryPropertyName;
                    // Null when no coordinate system is set.
                    ocfc.CoordSysCode = epsg;
                }

                // add properties
                foreach (OProperty oproperty in ofc.Properties)
                {
                    ocp = new OdbcConfigProperty();
                    ocp.Name = oproperty.Name;
                    ocp.Column = oproperty.Column;
                    ocp.IsKey = oproperty.IsKey;
                    // Looked up against the defaults at this point, which can trigger a load, and
                    // is 9 for columns the source does not know.
                    ocp.FdoDataType = oproperty.DataType;
                    ocfc.Properties.Add(ocp);
                }
                
                config.FeatureClasses.Add(ocfc);
            }


            if (mcs != null)
            {
                SpatialContextConfiguration scc = new SpatialContextConfiguration();
                scc.Name = epsg;
                scc.Description = mcs.Description;
                scc.CoordinateSystem = epsg;
                scc.CoordinateSystemWkt = CoordinateSystem;

                // Extents are marked static, with zero XY and Z tolerances.
                scc.IsStaticExtentType = true;
                scc.XYTolerance = 0;
                scc.ZTolerance = 0;
                // supply extents
                if (gotGeometry && !gettingSessionFeatureSourceInfo)
                {
                    // Reached only when some class has geometry and no GetSessionFeatureSourceInfo
                    // call is in progress. CalculateExtents itself makes that call, so the flag
                    // keeps extent queries from nesting inside it. Otherwise the envelope stays as
                    // constructed.
                    double minX, minY, maxX, maxY;
                    CalculateExtents(out minX, out minY, out maxX, out maxY);
                    scc.Envelope.MinX = minX;
                    scc.Envelope.MinY = minY;
                    scc.Envelope.MaxX = maxX;
                    scc.Envelope.MaxY = maxY;
                }

                config.SpatialContextsConfiguration.SpatialContexts.Add(scc);
            }


            
            MemoryStream ms = new MemoryStream();
            config.WriteConfig(ms);
            ms.Position = 0;
            // StreamReader detects the encoding from the written bytes, falling back to UTF-8.
            StreamReader sr = new StreamReader(ms);
            string xml = sr.ReadToEnd();
            ms.Close();

            return xml;
        }

        /// <summary>
        /// Replaces the model from configuration XML; null or empty input leaves everything
        /// untouched. Schema and the cleared classes raise events, but new classes and properties
        /// are appended straight to the lists, so no FeatureClassAdded or PropertyAdded events
        /// fire, though their setters do. Stored data types are not read back; DataType is looked
        /// up again when asked.
        /// </summary>
        public void Deserialize(string xml)
        {
            try
            {
                if (xml != null && xml != "")
                {
                    OdbcConfiguration config = new OdbcConfiguration();
                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                    config.ReadConfig(ms);
                    ms.Close();

                    Schema = config.SchemaName;

                    ClearOFeatureClasses();
                    OFeatureClass ofc;
                    OProperty oProperty;
                    foreach (OdbcConfigFeatureClass ocfc in config.FeatureClasses)
                    {
                        ofc = new OFeatureClass(this);
                        ofc.Name = ocfc.Name;
                        ofc.Table = ocfc.Table;
                        ofc.XColumn = ocfc.XColumn;
                        ofc.YColumn = ocfc.YColumn;
                        ofc.ZColumn = ocfc.ZColumn;
                        // Geometry counts as specified when any of X, Y or Z was stored.
                        ofc.SpecifyGeometry = (ocfc.XColumn != null || ocfc.YColumn != null || ocfc.ZColumn != null);
                        ofc.GeometryPropertyName = ocfc.GeometryPropertyName;
                        foreach (SpatialContextConfiguration scc in config.SpatialContextsConfiguration.SpatialContexts)
                        {
                            // This loop runs once per feature class, so the last spatial context
                            // wins, CoordinateSystem fires repeatedly, and with no feature classes
                            // the coordinate system is not set.
                            CoordinateSystem = scc.CoordinateSystemWkt;
                        }
                        foreach (OdbcConfigProperty ocp in ocfc.Properties)
                        {
                            oProperty = new OProperty(this);
                            // The back-reference is set by hand because AddProperty, which would
                            // also fire PropertyAdded, is not used here.
                            oProperty.FeatureClass = ofc;
                            oProperty.Name = ocp.Name;
                            oProperty.Column = ocp.Column;
                            oProperty.IsKey = ocp.IsKey;
                            ofc.Properties.Add(oProperty);
                        }
                        OFeatureClasses.Add(ofc);
                    }

                }
            }
            catch (Exception)
            {
                // Any parse or mapping failure resets the model to an empty schema and no classes;
                // List.Clear raises no FeatureClassRemoved events, and CoordinateSystem keeps
                // whatever was last assigned.
                Schema = "";
                OFeatureClasses.Clear();
            }
        }
        /// <summary>
        /// Forces the next DefaultFeatureClasses read to reload from the source.
        /// </summary>
        public void ResetDefaultFeatureClasses()
        {
            defaultFeatureClasses = null;
            DefaultFeatureClassesOutOfDate = true;
        }
        /// <summary>
        /// Reports whether the default class for table has any identity property; table must name a
        /// default class, since the lookup result is used without a null check.
        /// </summary>
        public bool HasKey(string table)
        {
            bool keyFound = false;
            FeatureClass fc = GetDefaultFeatureClass(table);
            foreach (FeatureProperty fp in fc.FeatureProperties)
            {
                if (fp.IsIdentity)
                {
                    keyFound = true;
                    break;
                }
            }
            return keyFound;
        }

        /// <summary>
        /// True only while FeatureSourceEditor.GetSessionFeatureSourceInfo runs; Serialize reads it
        /// to skip extent calculation.
        /// </summary>
        private bool gettingSessionFeatureSourceInfo = false;
        private FeatureSourceInfo GetSessionFeatureSourceInfo()
        {
            FeatureSourceInfo fsi = null;
            try
            {
                // Cleared in finally so the flag cannot stay set if the call throws.
                gettingSessionFeatureSourceInfo = true;
                fsi = FeatureSourceEditor.GetSessionFeatureSourceInfo();
            }
            finally
            {
                gettingSessionFeatureSourceInfo = false;
            }
            return fsi;
        }
    }
}
