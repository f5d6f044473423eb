/*
 * Builds the table for compound polygon and compound linestring feature classes. The constructor
 * adds measurement columns that depend on the type and dimensions, plus INVALID_GEOMETRY_ERROR,
 * and rejects every other type. When the table has been created, OnFeatureTableCreated fixes the
 * class type in the dictionary and creates a LineString slave class. It records the master–slave
 * pair in TB_COMPOUND, inserts a relation from the master's FID to the slave's FID_PARENT, and
 * subscribes to FeatureClasses.Added. That handler runs once, for the master only. It adds
 * FID_PARENT to the slave and attaches the rules of a named rule group, using the slave ID and
 * name stored by the creation step.
 */
using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Represents the Virtual Compound FeatureTable
    /// </summary>
    internal class VirtualCompoundFeatureTable : GeometryFeatureTable
    {
        /// <summary>
        /// The suffix is appended to the master name to form the slave class name, so "ROAD" gives
        /// "ROAD_L".
        /// </summary>
        internal const string SFX_SLAVE_TABLE     = "_L";
        internal const string KEY_SLAVE_CLASS     = "slave";
        /// <summary>
        /// The prefix of the slave caption; for a master captioned "Road" the slave becomes "single
        /// segment [ Road ]".
        /// </summary>
        internal const string CAPTION_SINGLE_SEGMENT_COMPOUND = "single segment";

        /// <summary>
        /// Rule group names looked up in the Added handler: the polygon group for CompoundPolygon,
        /// the line group for CompoundLineString.
        /// </summary>
        private const string polyGroupName = "Generate compound polygon";
        private const string lineGroupName = "Generate compound linestring";

        /// <summary>
        /// Set in OnFeatureTableCreated and read in FeatureClasses_Added, so the handler depends on
        /// the creation step having run first.
        /// </summary>
        private long   slaveFCId;
        private string slaveFCName;

        /// <summary>
        /// Constructor of Virtual Compound FeatureClass
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        internal VirtualCompoundFeatureTable(FeatureClass featureClass) : base(featureClass)
        {
            // Only the two compound types are accepted; any other type throws
            // NotSupportedException before any columns are added.
            switch (FeatureClass.Type)
            {
                case FeatureClassType.CompoundPolygon:
                    this.Attributes.Add(PolygonFeatureTable.DEFAULT_AREA_COLUMN,
                        Properties.StructureResources.ColumnAREACaption,
                        Properties.StructureResources.ColumnAREADescription,
                        MeasuringUnitType.Area, DataType.Number, 20, 8, true, null);
                    break;
                case FeatureClassType.CompoundLineString:
                    // Exactly 2 dimensions gets a single length column; any other value, such as
                    // 3, gets separate 2D and 3D length columns.
                    if (2 == this.FeatureClass.Dimensions)
                    {
                        this.Attributes.Add(LineFeatureTable.DEFAULT_LENGTH_COLUMN,
                            Properties.StructureResources.ColumnLENGTHCaption,
                            Properties.StructureResources.ColumnLENGTHDescription,
                            MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                    }
                    else
                    {
                        this.Attributes.Add(LineFeatureTable.DEFAULT_LENGTH2D_COLUMN,
                            Properties.StructureResources.ColumnLENGTH2DCaption,
                            Properties.StructureResources.ColumnLENGTH2DDescription,
                            MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                        this.Attributes.Add(LineFeatureTable.DEFAULT_LENGTH3D_COLUMN,
                            Properties.StructureResources.ColumnLENGTH3DCaption,
                            Properties.StructureResources.ColumnLENGTH3DDescription,
                            MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
            // Added for both supported types, after the type-specific columns.
            this.Attributes.Add("INVALID_GEOMETRY_ERROR", DataType.Varchar2, 2000, 0, true, null);
        }

        protected override void OnFeatureTableCreated(object sender, TidEventArgs e)
        {
            // e.TID is the new master class ID. Its dictionary row has F_CLASS_TYPE rewritten with
            // this class's type code; if the row is missing, this step is skipped.
            TBDictionaryTable dictTable = new TBDictionaryTable(Connection);
            Row row = dictTable.GetRow(e.TID);
            if(row != null)
            {
                row.Attributes.Get("F_CLASS_TYPE").Value = FeatureClass.GetFeatureClassType(this.FeatureClass.Type);
                dictTable.UpdateRow(ref row);
            }

            this.slaveFCName = this.FeatureClass.Name + SFX_SLAVE_TABLE;
            string caption = string.Format("{0} [ {1} ]", CAPTION_SINGLE_SEGMENT_COMPOUND,
                                                                 this.FeatureClass.Caption);
            // The slave is a plain LineString class in the master's topic, with the master ID
            // passed as the final argument.
            FeatureClass slaveFC = new FeatureClass(this.FeatureClass.Connection,
                                                        this.slaveFCName,
                                                        caption,
                                                        FeatureClassType.LineString,
                                                        this.FeatureClass.ParentTopic, 
                                                        e.TID);

            IFeatureClass featureClass = Factory.GetInstance(Connection).CreateFeatureClass(this.TBConnection, slaveFC);
            // The slave's new ID is kept for the TB_COMPOUND row and for the Added handler.
            this.slaveFCId = featureClass.Create(false);

            DBTable cTable = new DBTable(Connection, "TB_COMPOUND");
            Row cRow = cTable.CreateRow();
            // If no row can be created, the method returns early. No relation is inserted and no
            // handler is registered, so the slave never gets FID_PARENT or rules.
            if (cRow == null) return;

            cRow.Attributes.Get("PARENT_F_CLASS_ID").Value = e.TID;
            cRow.Attributes.Get("CHILD_F_CLASS_ID").Value = this.slaveFCId;
            cTable.InsertRow(ref cRow);

            TBRelationsTable relTable = new TBRelationsTable(Connection);
            // The relation names FID_PARENT on the slave before that column exists; the column is
            // added later, in FeatureClasses_Added.
            relTable.Insert(this.FeatureClass.Name, 
                            FeatureTable.DEFAULT_FID_COLUMN,
                            slaveFC.Name, 
                            "FID_PARENT", 
                            "D", 
                            RelationSplitMode.None,
                            RelationMergeMode.None, true);

            // Register to event. Not possible to insert attributes into created, but not yet configured, FeatureClass.
            // The slave FC is configured, when master FC is added to the TBConnection in CreateFeatureClass-method
            this.TBConnection.FeatureClasses.Added += FeatureClasses_Added;
        }

        /// <summary>
        /// Added fires for every feature class on the connection, so any class other than this
        /// master is ignored.
        /// </summary>
        void FeatureClasses_Added(object sender, FeatureClassEventArgs e)
        {
            if (e.FeatureClass.ID != this.FeatureClass.ID)
                return;

            // The handler unsubscribes before doing its work, so it runs at most once per master.
            this.TBConnection.FeatureClasses.Added -= FeatureClasses_Added;

            // The slave is looked up by the ID stored during creation.
            FeatureClass slaveFC = e.FeatureClass.Connection.FeatureClasses[slaveFCId];
            slaveFC.Attributes.Add("FID_PARENT",
                                   Properties.StructureResources.ColumnParentFIDCaption,
                                   Properties.StructureResources.ColumnParentFIDDescription,
                                   MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

            // Get the CompoundsSlave rules and add them to the slave FeatureClass
            string ruleGroupName = (this.FeatureClass.Type == FeatureClassType.CompoundPolygon) ? polyGroupName : lineGroupName;
            // If the group does not exist, no rules are added, but RuleBases.Reset still runs.
            RuleGroup ruleGroup = this.TBConnection.RuleGroups[ruleGroupName];

            if (ruleGroup != null)
            {
                var ruleDefs = this.TBConnection.RuleDefs[ruleGroup];
                foreach (RuleDef ruleDef in ruleDefs)
                {
                    // Each rule definition in the group becomes an active rule bound to the slave
                    // class, with the slave's name set as parameter 1.
                    RuleBase rule = new RuleBase(this.TBConnection)
                    {
                        Active = true,
                        FeatureClassId = this.slaveFCId,
                        RuleDef = ruleDef
                    };

                    // Add the FC name as parameter for the compound rules
                    rule.SetParameter(1, this.slaveFCName);
                    this.TBConnection.RuleBases.Add(rule);
                }
            }

            // Runs after all additions, whether or not any rules were added.
            this.TBConnection.RuleBases.Reset();
        }
    }
}
