using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated feature table for a feature class
    /// </summary>
    public abstract class FeatureTable : DBTable
    {
        #region Public Fields
        /// <summary>
        /// The key column name is shared by all generated tables and by the relation entries.
        /// </summary>
        internal static readonly string DEFAULT_FID_COLUMN = "FID";
        #endregion

        #region Event
        /// <summary>
        /// The constructor subscribes OnFeatureTableCreated, so the event always has at least this
        /// handler when it is invoked.
        /// </summary>
        public event EventHandler<TidEventArgs> FeatureTableCreated;

		/// <summary>
		/// Raises the feature table created event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Autodesk.Map.IM.Events.TidEventArgs"/> instance containing the event data.</param>
        protected virtual void OnFeatureTableCreated(object sender, TidEventArgs e)
        { }
        #endregion

        #region Private fields
        private FeatureClass featureClass;
        private TBConnection tbConnection;
        /// <summary>
        /// This stays unset until Create has obtained a dictionary ID. Reading FeatureClassID
        /// before then throws.
        /// </summary>
        private long? fClassID;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the feature class.
        /// </summary>
        /// <value>The feature class.</value>
        public FeatureClass FeatureClass
        {
            get { return featureClass; }
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public TBConnection TBConnection
        {
            get { return tbConnection; }
        }

		/// <summary>
		/// Gets or sets the feature class ID.
		/// </summary>
        /// <value>The feature class ID.</value>
        public long? FeatureClassID
        {
            get 
            {
                // Reading the ID before assignment fails loudly instead of returning null.
                if (!fClassID.HasValue)
                    throw new InvalidOperationException("FeatureClassID can't be got before assigned.");
                
                return fClassID; 
            }

            set { fClassID = value; }
        } 

        #endregion
        public bool IsVirtual { get; set; }
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="FeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
        protected FeatureTable(FeatureClass featureClass)
            : base(featureClass.Connection,featureClass.Name)
        {
            this.featureClass = featureClass;
            this.tbConnection = featureClass.Connection;
           
            // Subclasses hook post-creation work, such as the dimension helper classes, by
            // overriding OnFeatureTableCreated rather than by subscribing.
            this.FeatureTableCreated += new EventHandler<TidEventArgs>( this.OnFeatureTableCreated );
		}
        #endregion

        #region Methods
        #region Public Methods
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns> True/False indicating success.</returns>
        public override bool Create()
        {
            // The dictionary entry is written before the physical table, because the class ID is
            // needed for attribute records and the creation event. A result of -1 means no free
            // class ID was found.
            long classID = this.CreateTBDictionaryEntry();

            // found not free class ID
            if (-1 == classID)
                return false;

            this.FeatureClassID = classID;
            // A virtual table already exists in the database. Only its spatial metadata is
            // registered, and only when it has a GEOM column. No attribute records are written and
            // no event is raised.
            if (IsVirtual)
            {
                Schema.IAttribute geomAttribute = null;
                if(ITable.TryGetAttribute("GEOM",out geomAttribute))
                {
                    Factory.GetInstance(Connection)
                        .CreateStructureSupport(Connection)
                        .CreateOrReplaceSpatialMetaData(geomAttribute);
                }
                return true;
            }
            // If the physical table cannot be created, the method returns false without adding
            // attribute records or raising the event. The dictionary entry written above remains
            // in place.
            if (!base.Create())
                return false;

            // add it's attributes
            this.AddTBAttributes(this.Attributes);

            // Notify that table is created, so "subclasses" can use it.
            if (this.FeatureClassID.HasValue)
                this.FeatureTableCreated.Invoke(this, new TidEventArgs(this.featureClass, this.FeatureClassID.Value));

            return true;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Adds an attribute of the class to TB_ATTRIBUTE table.
        /// </summary>
        /// <param name="attributes">The attribute to add.</param>
        internal virtual void AddTBAttributes(Attributes attributes)
        {
            // Throws on a null collection. The loop below skips RowID columns, so they never get
            // an attribute record.
            if (null == attributes)
                throw new ArgumentNullException("attributes");

            TBAttributeTable attTable = new TBAttributeTable(this.Connection);
            foreach (Attribute att in attributes)
            {
                if (att.Type == DataType.RowID)
                    continue;

                // Rows are written only when the class ID is set, which Create ensures before
                // calling this.
                if (FeatureClassID.HasValue)
                    attTable.Insert(FeatureClassID.Value, att.Name, att.Caption, att.Description, att.UnitID, true);
            }
        }

        /// <summary>
        /// Writes the TB_ dictionary entry for the Feature Class.
        /// </summary>
        /// <returns></returns>
        internal long CreateTBDictionaryEntry()
        {
            TBDictionaryTable dict = new TBDictionaryTable(Connection);
            return dict.Insert(this.featureClass);
        }
        
        /// <summary>
        /// Creates the TB_RELATIONS entry for current table.
        /// </summary>
        /// <param name="parentTableName">Name of the parent table.</param>
        /// <param name="parentColumnName">Name of the parent column.</param>
        /// <param name="childTableName">Name of the child table.</param>
        /// <param name="childColumnName">Name of the child column.</param>
        /// <param name="relationType">Type of the relation.</param>
        internal bool CreateTBRelationEntry(string parentTableName, string parentColumnName, string childTableName, string childColumnName, string relationType)
        {
            TBRelationsTable relTable = new TBRelationsTable(Connection);
            // Returns true only when the insert produced a value. The split and merge modes are
            // always None.
            return relTable.Insert(parentTableName, parentColumnName, childTableName, childColumnName, relationType,RelationSplitMode.None,RelationMergeMode.None,true).HasValue;
        }
        #endregion

        /// <summary>
        /// Adds features found in attributes, but not in present FeatureTables, Attributes collection.
        /// Typically used to add validation, cursor, snap and tid attributes to user defined feature classes.
        /// </summary>
        /// <param name="attributes">The attributes to check</param>
        internal void AddMissingAttributes(Autodesk.Map.IM.Data.Attributes attributes)
        {
            // Only names that are not already present are copied, so columns added by the table
            // constructors are never duplicated. Length is copied separately because the
            // constructor does not take it.
            foreach (Attribute att in attributes)
            {
                if (!this.Attributes.Contains(att.Name))
                {
                    Attribute tAtt = new Attribute(this,att.Name, att.Caption, att.Description, (MeasuringUnit)(int)att.UnitID,att.Type,att.Precision,att.Scale,att.Nullable,att.Default);
                    tAtt.Length = att.Length;
                    this.Attributes.Add(tAtt);
                }
            }
        }

        #endregion

        
    }
}
