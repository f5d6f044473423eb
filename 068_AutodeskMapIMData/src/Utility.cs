using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Diagnostics;
using Autodesk.Map.IM.Data.Provider;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Utility describes every utility in the network.
    /// </summary>
    /// <example>
    /// Creating a utility for an electrical utility based in colored lines displayed in autocad.
    /// 
    /// <code>
    /// TBConnection connection = new TBConnection(filepath, params);
    /// FeatureClass pointfeatureclass = new FeatureClass(connection);
    /// pointfeatureclass.Name = "Electric Container";
    /// pointfeatureclass.Type = FeatureClassType.Point;
    /// pointfeatureclass.ID = connection.FeatureClasses.Add(pointfeatureclass);
    /// FeatureClass linefeatureclass = new FeatureClass(connection);
    /// linefeatureclass.Name = "Electric Connection";
    /// linefeatureclass.Type = FeatureClassType.LineString;
    /// linefeatureclass.ID = connection.FeatureClasses.Add(linefeatureclass);
    /// Topology topology = connection.CreateLogicalTopology("Electric Network", pointfeatureclass, linefeatureclass);
    /// Utility utility = new Utility(connection, "Electric", pointfeatureclass.ID.Value, linefeatureclass.ID.Value, topology.ID);
    /// connection.Utilities.Add(utility);
    /// foreach (Entity entity in connection.DocumentDictionary.Layers["Electric"].Entities)
    /// {
    ///     UtilityEntity utilityEntity = new UtilityEntity(connection, utility.ID, null, FeatureClassType.Point, entity.Id);
    ///     utility.Dictionary.Add(utilityEntity);
    /// }
    /// 
    /// FeatureClass attrfeatureclass = new FeatureClass(connection);
    /// attrfeatureclass.Name = "Fire Resource Attributes";
    /// attrfeatureclass.Type = FeatureClassType.Non;
    /// attrfeatureclass.Attributes.Add("IconWidth", DataType.Number, 10);
    /// attrfeatureclass.Attributes.Add("IconHeight", DataType.Number, 10);
    /// attrfeatureclass.Attributes.Add("LastInspection", DataType.Number, 10);
    /// connection.FeatureClasses.Add(attrfeatureclass);
    /// UtilityEntity attrUtilityEntity = new UtilityEntity(connection, utility.ID, attrfeatureclass.ID.Value, FeatureClassType.Point);
    /// utility.Dictionary.Add(attrUtilityEntity);
    /// 
    /// connection.Save();
    /// 
    /// using (QueryInfo info = new QueryInfo())
    /// {
    ///     QTable attrUtilityTable = new QTable(utilityEntity.AttrFeatureClass.Name);
    ///     info.AddTable(attrUtilityTable);
    ///     QTable geomUtilityTable = new QTable(utilityEntity.GeomFeatureClass.Name);  
    ///     info.AddTable(geomUtilityTable);
    /// 
    ///     QAttribute[] attributes = new QAttribute[] { new QAttribute(geomUtilityTable), new QAttribute(attrUtilityTable) };
    /// 
    ///     using (DataReader reader = connection.CreateQuery(info, attributes))
    ///     {
    ///         while (reader.Read())
    ///         {
    ///             IconWidth = reader.GetDouble("IconWidth");
    ///             IconHeight = reader.GetDouble("IconHeight");
    ///             LastInspection = reader.GetDouble("LastInspection");
    ///             
    ///             Console.WriteLine("Electrical utility container has IconWidth: {0}, IconHeight: {1} and was last inspected at {2}", IconWidth, IconHeight, LastInspection);
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
    [DebuggerDisplay("Name: {Name}, Topology: {Topology.Name}, PointFC: {PointFeatureClass.Name}, LineFC: {LineFeatureClass.Name}")]
    [Field(ATTR_ID, typeof(Int64), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field(ATTR_NAME, typeof(String), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_F_CLASS_ID_POINT, typeof(Int64))]
    [Field(ATTR_F_CLASS_ID_LINE, typeof(Int64))]
    [Field(ATTR_TOPOLOGY_ID, typeof(Int64))]
    [Field(ATTR_MAIN_UTIL_ID, typeof(Int64))]
    public class Utility : MetaDataEntry
    {
        /// <summary>
        /// The attribute name for the ID field.
        /// </summary>
        internal const String ATTR_ID = "ID";

        /// <summary>
        /// The attribute name for the Name field.
        /// </summary>
        internal const String ATTR_NAME = "NAME";

        /// <summary>
        /// The attribute name for the PointFeatureClassID field.
        /// </summary>
        internal const String ATTR_F_CLASS_ID_POINT = "F_CLASS_ID_POINT";

        /// <summary>
        /// The attribute name for the LineFeatureClassID field.
        /// </summary>
        internal const String ATTR_F_CLASS_ID_LINE = "F_CLASS_ID_LINE";

        /// <summary>
        /// The attribute name for the TopologyID field.
        /// </summary>
        internal const String ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";

        /// <summary>
        /// The attribute name for the MainUtilityID field.
        /// </summary>
        internal const String ATTR_MAIN_UTIL_ID = "MAIN_UTIL_ID";

        /// <summary>
        /// These are the bookkeeping attribute names that AddUtilityAttributes puts on the geometry
        /// classes. IsCompatibleTopology also expects F_CLASS_ID_ATTR as the split attribute.
        /// </summary>
        public const String sGeomFeatureClass_FCIDAttr = "F_CLASS_ID_ATTR";
        public const String sGeomFeatureClass_FIDAttr = "FID_ATTR";
        internal const String sGeomFeatureClass_UtilityInfo = "UTILITY_INFO";
        internal const String sSchemaGeomFeatureClass_FCIDGeom = "F_CLASS_ID_GEOM";
        internal const String sSchemaGeomFeatureClass_FIDGeom = "FID_GEOM";

        /// <summary>
        /// The FeatureClass that is used to store geometry for connections.
        /// </summary>
        [CanBeNull]
        private FeatureClass _pointFClass;

        /// <summary>
        /// The FeatureClass that is used to store geometry for containers.
        /// </summary>
        [CanBeNull]
        private FeatureClass _lineFClass;

        /// <summary>
        /// The UtilityDictionary for the utility.
        /// </summary>
        [CanBeNull]
        private UtilityDictionary _dictionary;

        /// <summary>
        /// The LogicalTopology of the utility.
        /// </summary>
        [CanBeNull]
        private LogicalTopology _topology;

        /// <summary>
        /// A list of all UtilitySchemas on this Utility.
        /// </summary>
        [NotNull]
        private readonly ArrayList _utilitySchemas = new ArrayList();

        /// <summary>
        /// The TBConnection.
        /// </summary>
        private readonly TBConnection _tbConnection;

        /// <summary>
        /// This constructor leaves every field unset, so the ID getters return -1 until values are
        /// loaded or assigned.
        /// </summary>
        internal Utility([NotNull]TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            this._tbConnection = connection;
        }

        public Utility([NotNull]TBConnection connection, [NotNull]String name, Int64 pointFeatureClassID, Int64 lineFeatureClassID, Int64 topologyID)
            : this(connection)
        {
            // An empty name is rejected as well as a null one. Both cases throw
            // ArgumentNullException.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Order matters here: TopologyID is assigned last, and its setter loads the topology
            // at once. An unknown ID, or one that is not a logical topology, throws from this
            // constructor.
            Name = name;
            PointFeatureClassID = pointFeatureClassID;
            LineFeatureClassID = lineFeatureClassID;
            TopologyID = topologyID;
        }

        /// <summary>
        /// Gets the ID of the Utility.
        /// </summary>
        public Int64 ID
        {
            get
            {
                // -1 means the utility has not been saved yet.
                return this.GetValueType<Int64>(ATTR_ID, -1);
            }
        }

        /// <summary>
        /// Gets or sets the name for the Utility.
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_UTIL", "NAME")]
        public String Name
        {
            get
            {
                // Names are indexed with an invariant uppercase normalizer. For example,
                // "Electric" and "ELECTRIC" collide as duplicates.
                return GetObject<String>(ATTR_NAME);
            }
            set
            {
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the point FeatureClass. This FeatureClass is used to persist Utility container geometry.
        /// </summary>
        [AttributeValidationRule("TB_UTIL", "F_CLASS_ID_POINT")]
        public Int64 PointFeatureClassID
        {
            get
            {
                return this.GetValueType<Int64>(ATTR_F_CLASS_ID_POINT, -1);
            }
            set
            {
                this[ATTR_F_CLASS_ID_POINT] = value;
                // The cached class is dropped so that PointFeatureClass resolves the new ID on its
                // next read.
                this._pointFClass = null;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the line FeatureClass. This FeatureClass is used to persist Utility connection geometry.
        /// </summary>
        [AttributeValidationRule("TB_UTIL", "F_CLASS_ID_LINE")]
        public Int64 LineFeatureClassID
        {
            get
            {
                return this.GetValueType<Int64>(ATTR_F_CLASS_ID_LINE, -1);
            }
            set
            {
                this[ATTR_F_CLASS_ID_LINE] = value;
                // The cached class is dropped so that LineFeatureClass resolves the new ID on its
                // next read.
                this._lineFClass = null;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the topology of this Utility.
        /// </summary>
        [AttributeValidationRule("TB_UTIL", "TOPOLOGY_ID")]
        public Int64 TopologyID
        {
            get
            {
                return this.GetValueType<Int64>(ATTR_TOPOLOGY_ID, -1);
            }
            set
            {
                this[ATTR_TOPOLOGY_ID] = value;
                // The topology loads eagerly so a bad ID fails at assignment time. A negative ID
                // clears the cached topology.
                LoadTopology(TopologyID);
            }
        }

        /// <summary>
        /// Gets the FeatureClass that is used for persisting Utility container geometry.
        /// </summary>
        [CanBeNull]
        public FeatureClass PointFeatureClass
        {
            get
            {
                if (this._pointFClass == null)
                {
                    // The lookup is cached only when it finds a class. A null result is looked up
                    // again on the next read.
                    this._pointFClass = this._tbConnection.FeatureClasses[PointFeatureClassID];
                }
                return this._pointFClass;
            }
        }

        /// <summary>
        /// Gets the FeatureClass that is used for persisting Utility connection geometry.
        /// </summary>
        [CanBeNull]
        public FeatureClass LineFeatureClass
        {
            get
            {
                if (this._lineFClass == null)
                {
                    this._lineFClass = this._tbConnection.FeatureClasses[LineFeatureClassID];
                }
                return this._lineFClass;
            }
        }

        /// <summary>
        /// Gets the UtilityDictionary of this utility.
        /// </summary>
        [NotNull]
        public UtilityDictionary Dictionary
        {
            get
            {
                if (this._dictionary == null)
                {
                    // The dictionary is created bound to this utility, so it only sees entries
                    // whose UTIL_ID matches this utility's ID.
                    this._dictionary = new UtilityDictionary(this._tbConnection, this);
                }
                return this._dictionary;
            }
        }

        /// <summary>
        /// Gets the Topology of this utility.
        /// </summary>
        [CanBeNull]
        public LogicalTopology Topology
        {
            get
            {
                if (this._topology == null)
                {
                    // When TopologyID is negative, this reload runs on every read and the result
                    // stays null.
                    LoadTopology(TopologyID);
                }
                return this._topology;
            }
        }

        /// <summary>
        /// Loads the topology with the given ID.
        /// </summary>
        /// <exception cref="Autodesk.Map.IM.Data.TopologyNotFoundException">Thrown when topology with the given ID is not found.</exception>
        /// <exception cref="Autodesk.Map.IM.Data.WrongTopologyTypeException">Thrown when the topology with the given ID is not a <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology"/>.</exception>
        private void LoadTopology(Int64 topologyID)
        {
            // A negative ID, including the -1 default for an unset value, means there is no
            // topology. It is not treated as an error.
            if (topologyID >= 0)
            {
                Topology topology = this._tbConnection.Topologies[topologyID];
                if (topology == null) throw new TopologyNotFoundException(topologyID.ToString());
                if (!(topology is LogicalTopology)) throw new WrongTopologyTypeException();
                this._topology = topology as LogicalTopology;
            }
            else
            {
                this._topology = null;
            }
        }


        /// <summary>
        /// Gets the main utility for this one if available.
        /// </summary>
        [CanBeNull]
        public virtual Utility MainUtility
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a collection of UtilitySchemas on this Utility.
        /// </summary>
        [NotNull]
        public virtual ICollection UtilitySchemas
        {
            // Callers receive a read-only wrapper over the live list, so they can see changes but
            // cannot add or remove items.
            get { return ArrayList.ReadOnly(_utilitySchemas); }
        }

        public TBConnection TBConnection
        {
            get
            {
                return _tbConnection;
            }
        }

        /// <summary>
        /// Adds the geometry class attributes to both the point and line feature classes.
        /// </summary>
        public void AddUtilityAttributes()
        {
            // Both classes must exist. If either ID fails to resolve, the overload below throws
            // ArgumentNullException.
            AddUtilityAttributes(this.PointFeatureClass);
            AddUtilityAttributes(this.LineFeatureClass);
        }

        public virtual void AddUtilityAttributes([NotNull]FeatureClass geomFeatureClass)
        {
            if (geomFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(geomFeatureClass));
            }
            // Only point and line classes are accepted. Attribute-only classes are rejected.
            if (geomFeatureClass.Type != FeatureClassType.Point && FeatureClassType.LineString != geomFeatureClass.Type)
            {
                throw new ArgumentException("Wrong feature class type", nameof(geomFeatureClass));
            }

            // Each attribute is added only when missing, so calling this repeatedly does nothing
            // after the first call.
            if (!geomFeatureClass.Attributes.Contains(sGeomFeatureClass_FCIDAttr))
            {
                geomFeatureClass.Attributes.Add(sGeomFeatureClass_FCIDAttr, DataType.Number, 10);
            }

            if (!geomFeatureClass.Attributes.Contains(sGeomFeatureClass_FIDAttr))
            {
                geomFeatureClass.Attributes.Add(sGeomFeatureClass_FIDAttr, DataType.Number, 10);
            }

            // UTILITY_INFO goes on line classes only. Point classes get just the two ID
            // attributes.
            if (FeatureClassType.LineString == geomFeatureClass.Type)
            {
                if (!geomFeatureClass.Attributes.Contains(sGeomFeatureClass_UtilityInfo))
                {
                    geomFeatureClass.Attributes.Add(sGeomFeatureClass_UtilityInfo, DataType.Number, 10);
                }
            }
        }

        /// <summary>
        /// Adds all the default features rules to PointFeatureClass and LineFeatureClass.
        /// </summary>
        /// <returns>Returns true if added successfully. If one or more rule def wasn't found because of older dll versions false is returned.</returns>
        public virtual bool AddDefaultFeatureRules()
        {
            // The && short-circuits. If the delete rules are not found, the label rules are never
            // attempted, and the method returns false.
            if (this.AddDeleteAttributeFeatureRule() && AddUpdateLabelFeatureRule())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the delete attribute virtual table featur rules to PointFeatureClass and LineFeatureClass
        /// </summary>
        /// <returns>Returns true if added successfully. If one or more rule def wasn't found because of older dll versions false is returned.</returns>
        protected virtual bool AddDeleteAttributeFeatureRule()
        {
            RuleDef bdDeleteAttribute = this._tbConnection.RuleDefs["DeleteAttribute_BD", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            RuleDef adDeleteAttribute = this._tbConnection.RuleDefs["DeleteAttribute_AD", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            // Rules are attached only when every required definition exists. This way a class
            // never ends up with only half of a before/after pair.
            if (bdDeleteAttribute != null && adDeleteAttribute != null)
            {
                this._tbConnection.RuleBases.Add(bdDeleteAttribute, PointFeatureClass);
                this._tbConnection.RuleBases.Add(adDeleteAttribute, PointFeatureClass);
                this._tbConnection.RuleBases.Add(bdDeleteAttribute, LineFeatureClass);
                this._tbConnection.RuleBases.Add(adDeleteAttribute, LineFeatureClass);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the update label feature rules to PointFeatureClass and LineFeatureClass
        /// </summary>
        /// <returns>Returns true if added successfully. If one or more rule def wasn't found because of older dll versions false is returned.</returns>
        protected virtual bool AddUpdateLabelFeatureRule()
        {
            RuleDef bduUpdateAttributeLabel = this._tbConnection.RuleDefs["UpdateAttributeLabel_BU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            RuleDef bddUpdateAttributeLabel = this._tbConnection.RuleDefs["UpdateAttributeLabel_BD", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            RuleDef aduUpdateAttributeLabel = this._tbConnection.RuleDefs["UpdateAttributeLabel_AU", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            RuleDef addUpdateAttributeLabel = this._tbConnection.RuleDefs["UpdateAttributeLabel_AD", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.GeometryFeatureRules"];
            // All four label rule definitions must be present, or neither class gets any of them.
            if (bduUpdateAttributeLabel != null && bddUpdateAttributeLabel != null && aduUpdateAttributeLabel != null && addUpdateAttributeLabel != null)
            {
                this._tbConnection.RuleBases.Add(bduUpdateAttributeLabel, PointFeatureClass);
                this._tbConnection.RuleBases.Add(bddUpdateAttributeLabel, PointFeatureClass);
                this._tbConnection.RuleBases.Add(aduUpdateAttributeLabel, PointFeatureClass);
                this._tbConnection.RuleBases.Add(addUpdateAttributeLabel, PointFeatureClass);
                this._tbConnection.RuleBases.Add(bduUpdateAttributeLabel, LineFeatureClass);
                this._tbConnection.RuleBases.Add(bddUpdateAttributeLabel, LineFeatureClass);
                this._tbConnection.RuleBases.Add(aduUpdateAttributeLabel, LineFeatureClass);
                this._tbConnection.RuleBases.Add(addUpdateAttributeLabel, LineFeatureClass);
                return true;
            }
            return false;
        }

        protected internal override void OnInserted()
        {
            // After insert, the point and line classes receive the bookkeeping attributes. This
            // throws if either class ID does not resolve.
            AddUtilityAttributes(this.PointFeatureClass);
            AddUtilityAttributes(this.LineFeatureClass);
        }

        protected internal override void OnDeleting()
        {
            // This utility's entries are cleared first, then the connection-wide dictionary is
            // reset. The reset makes the shared view reload without this utility's rows.
            this.Dictionary.Clear();
            this.TBConnection.UtilityDictionary.Reset();
        }

        /// <summary>
        /// A topology is compatible only if its base classes are exactly the given point and line
        /// classes, and each split attribute is unset or F_CLASS_ID_ATTR, compared case-insensitively.
        /// Any other base class returns false.
        /// </summary>
        public static bool IsCompatibleTopology([NotNull]LogicalTopology topology, [CanBeNull]FeatureClass pointFeatureClass, [CanBeNull]FeatureClass lineFeatureClass)
        {
            if (topology == null) throw new ArgumentNullException(nameof(topology));
            bool foundPoint = false;
            bool foundLine = false;
            foreach (FeatureClass baseClass in topology.BaseClasses)
            {
                if (baseClass.Equals(pointFeatureClass)) foundPoint = true;
                else if (baseClass.Equals(lineFeatureClass)) foundLine = true;
                else return false;
                // This indexer is used directly, with no null check on the result.
                TopologyDef def = topology.TopologyDefs[baseClass];
                if (def.SplitAttributeName == null) continue;
                else if (!String.Equals(def.SplitAttributeName, sGeomFeatureClass_FCIDAttr, StringComparison.InvariantCultureIgnoreCase)) return false;
            }
            // Both classes must have appeared. A topology whose only base class is the point class
            // returns false here.
            return foundPoint && foundLine;
        }

    }
}
