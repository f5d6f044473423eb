/*
 * Wraps a schematic plan's data-layer records as an editable business object: the plan record
 * holds the schema type and logical topology ID, and the location definition holds the name and
 * the line and point feature class IDs. The setters of DLSchemaPlan and DLLocationDef copy those
 * values into fields when the object is built. Edits then go through the properties, which record
 * mementos and raise change events. ResumeValues copies the fields back, and Update saves both
 * records in one transaction. SchemaLineFeatures and SchemaPointFeatures build SchemaFeatureClass
 * wrappers over the feature classes on first use.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.Doc.Topologies;
using log4net;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects
{
    /// <summary>
    /// A Schematic Plan (like a Facility Plan).
    /// </summary>
    public class SchemaPlan : BaseBO
    {
        private static readonly ILog logger = LogManager.GetLogger(
            typeof(SchemaPlan));

        #region members

        private SchemaTypes schemaType;
        private long topologyID;
        private string name;
        private long lineFID;
        private SchemaFeatureClass schemaLineFeatures;
        private long pointFID;
        private SchemaFeatureClass schemaPointFeatures;

        internal Data.Doc.Schematics.SchemaPlan dlSchemaPlan;
        internal LocationDef dlLocationDef;

        #endregion

        /// <summary>
        /// Builds a fresh data-layer plan and, through the private overload, a
        /// SchemaPlanLocationDef around it, so both records start out linked.
        /// </summary>
        internal SchemaPlan(BaseBOList<BaseBO> boList)
            : this(boList, new Data.Doc.Schematics.SchemaPlan())
        {
        }

        private SchemaPlan(BaseBOList<BaseBO> boList, Data.Doc.Schematics.SchemaPlan schemaPlan)
            : this(boList, new SchemaPlanLocationDef(schemaPlan), schemaPlan)
        {
        }

        internal SchemaPlan(BaseBOList<BaseBO> boList, LocationDef locationDef, Data.Doc.Schematics.SchemaPlan schemaPlan)
            : base(boList)
        {
            lock (this)
            {
                // The DL setters below push loaded values through the public SchemaType and Name
                // setters, so this flag is raised around them.
                isInitializing = true;

                DLSchemaPlan = schemaPlan;
                DLLocationDef = locationDef;

                isInitializing = false;
            }
        }

        #region properties

        /// <summary>
        /// Gets / sets the schema type.
        /// </summary>
        public SchemaTypes SchemaType
        {
            get { return schemaType; }
            set
            {
                // Assigning the current value returns early, so no memento or change event is
                // produced.
                if (schemaType == value)
                    return;

                CreateMemento("SchemaType", SchemaType, value);
                schemaType = value;

                FirePropertyChanged("SchemaType");
            }
        }

        /// <summary>
        /// The logical topology associated with this schematic.
        /// </summary>
        public Data.Doc.Topologies.LogicalTopology Topology
        {
            get
            {
                // The "as" cast yields null when the stored ID resolves to a topology that is not
                // a LogicalTopology.
                return Connection.Topologies[topologyID] as Data.Doc.Topologies.LogicalTopology;
            }
            set
            {
                // Compares by ID, so assigning a different instance with the same ID records
                // nothing.
                if (value != null && topologyID == value.ID)
                    return;
                CreateMemento("Topology", Topology, value);
                // Only the ID is kept, and the getter resolves it again from the connection on
                // every read.
                topologyID = value.ID;

                FirePropertyChanged("Topology");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                CreateMemento("Name", Name, value);
                name = value;

                FirePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets / sets the line feature class.
        /// </summary>
        public Autodesk.Map.IM.Data.FeatureClass LineFeatures
        {
            get
            {
                return Connection.FeatureClasses[lineFID];
            }
            set
            {
                if (lineFID == value.ID)
                    return;
                CreateMemento("LineFeatures", LineFeatures, value);
                lineFID = value.ID;
                // Clears the cached wrapper so the next SchemaLineFeatures read builds one over
                // the new class instead of the old one.
                schemaLineFeatures = null;

                FirePropertyChanged("LineFeatures");
            }        
        }

        /// <summary>
        /// Gets the line features as the SchemaFeatureClass.
        /// </summary>
        public SchemaFeatureClass SchemaLineFeatures
        {
            // Building the wrapper loads every feature of the class into its lookup table, so this
            // cost is paid on the first read only, until LineFeatures changes.
            get
            {
                // We build the SchemaLineFeatures class only if requested!
                if (schemaLineFeatures == null)
                    schemaLineFeatures = new SchemaFeatureClass(LineFeatures);
                return schemaLineFeatures;
            }
        }

        /// <summary>
        /// Gets / sets the point feature class.
        /// </summary>
        public Autodesk.Map.IM.Data.FeatureClass PointFeatures
        {
            get
            {
                return Connection.FeatureClasses[pointFID];
            }
            set
            {
                if (pointFID == value.ID)
                    return;
                CreateMemento("PointFeatures", PointFeatures, value);
                pointFID = value.ID;
                // Clears the cached point wrapper for the same reason as the line wrapper.
                schemaPointFeatures = null;

                FirePropertyChanged("PointFeatures");
            }
        }

        /// <summary>
        /// Gets the point features as the SchemaFeatureClass.
        /// </summary>
        public SchemaFeatureClass SchemaPointFeatures
        {
            get
            {
                if (schemaPointFeatures == null)
                    schemaPointFeatures = new SchemaFeatureClass(PointFeatures);
                return schemaPointFeatures;
            }
        }
        #endregion
        
        #region internal helper properties
        internal Data.Doc.Schematics.SchemaPlan DLSchemaPlan
        {
            get
            {
                return dlSchemaPlan;
            }
            set
            {
                dlSchemaPlan = value;
                if (dlSchemaPlan != null)
                {
                    // SchemaType goes through its property, with memento and event, while
                    // topologyID is written straight to the field and so produces neither.
                    SchemaType = (SchemaTypes)DLSchemaPlan.SchemaType;
                    topologyID = DLSchemaPlan.TopologyID;
                }
            }
        }

        internal LocationDef DLLocationDef
        {
            get
            {
                return dlLocationDef;
            }
            set
            {
                dlLocationDef = value;
                if (dlLocationDef != null)
                {
                    Name = DLLocationDef.Name;
                    // The feature class IDs are written to the fields directly, which skips the
                    // mementos and leaves any cached SchemaFeatureClass wrappers in place.
                    lineFID = DLLocationDef.LineFeatureClassID;
                    pointFID = DLLocationDef.PointFeatureClassID;
                }
            }
        }
        #endregion

        /// <summary>
        /// Update saves only the data-layer objects, so property edits reach the database only
        /// after this copy has run.
        /// </summary>
        internal override void ResumeValues()
        {
            if (DLSchemaPlan != null)
            {
                DLSchemaPlan.SchemaType = (int)SchemaType;
                DLSchemaPlan.TopologyID = topologyID;
            }
            if (DLLocationDef != null)
            {
                DLLocationDef.Name = Name;
                DLLocationDef.LineFeatureClassID = lineFID;
                DLLocationDef.PointFeatureClassID = pointFID;
            }
        }

        #region BaseBO implementation

        /// <summary>
        /// Update this item to the database
        /// </summary>         
        protected override bool Update()
        {   
            // Both records are written inside one transaction, so they are saved together or not
            // at all.
            var transaction = Connection.BeginTransaction();
            try
            {
                if (DLLocationDef.IsModified)
                    DLLocationDef.Update();
                if (DLSchemaPlan.IsModified)
                    DLSchemaPlan.Update();
                transaction.Commit();
                return true;
            }
            catch (Exception.DbException.DatabaseException e)
            {
                // On a database error the transaction is rolled back and false is returned, and
                // neither record is kept.
                transaction.Rollback();
                logger.Warn(e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Migration reuses the normal update path.
        /// </summary>
        internal override bool Migrate()
        {
            return Update();
        }

        /// <summary>
        /// Check equality of this object, using the underlying data access layer object if possible.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || (GetType() != obj.GetType()))
                return false;
            // Falls back to base equality when either plan has no location definition or an empty
            // name.
            if ((DLLocationDef == null) || (((SchemaPlan)obj).DLLocationDef == null) ||
                string.IsNullOrEmpty(DLLocationDef.Name) || string.IsNullOrEmpty(((SchemaPlan)obj).DLLocationDef.Name))
                return base.Equals(obj);
            // compare names case-insensitive to meet the data access layer requirements
            return DLLocationDef.Name.ToUpper().Equals(((SchemaPlan)obj).DLLocationDef.Name.ToUpper());
        }

        public override int GetHashCode()
        {
            // Hashes the upper-cased name so that plans equal under Equals share a hash, for
            // example "Plan" and "PLAN".
            if ((DLLocationDef == null) || (string.IsNullOrEmpty(DLLocationDef.Name)))
                return base.GetHashCode();
            return DLLocationDef.Name.ToUpper().GetHashCode();
        }

        #endregion
    }
}
