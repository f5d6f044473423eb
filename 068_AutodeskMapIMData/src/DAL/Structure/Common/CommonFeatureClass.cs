/*
 * Manages the database structure of one feature class. It creates, alters and drops columns
 * together with their metadata rows, writes spatial metadata and indexes, creates and refreshes
 * label features, converts a polygon or line class into a compound class, and builds compound
 * geometries from child line features. It also rounds stored geometries and drops the class with
 * its registry rows. Every member works on the connection and feature class held in the two
 * readonly fields, read through the Connection, Table and FC properties. Compound building runs
 * BuildCompound, then CreatePolygonGeometry or CreateLineStringGeometry, then
 * UpdateCompoundParent, with GetConnectedLines, GetMergedLine and AppendLineString joining line
 * ends. Several virtual members return false or -1 or do nothing here.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Tables;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

using JetBrains.Annotations;

using PairD = System.Collections.Generic.KeyValuePair<double, double>;

#endregion

namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    /// <summary>
    /// </summary>
    public class CommonFeatureClass : IFeatureClass
    {
        #region Constants

        /// <summary>
        /// Metadata table name. BuildTbAttributeCondition looks up the type of its F_CLASS_ID
        /// column, and Drop deletes this class's rows from it or detaches rows that use the class
        /// as a model.
        /// </summary>
        private const string TABLE_NAME_TB_DICTIONARY = "TB_DICTIONARY";

        /// <summary>
        /// Measure columns that ConvertToCompoundFeatureClass adds to a compound class and
        /// UpdateCompoundParent fills. AREA is for compound polygons, LENGTH for 2D compound lines,
        /// and LENGTH2D and LENGTH3D for lines whose dimension count is not 2.
        /// </summary>
        private const string DEFAULT_AREA_COLUMN = "AREA";
        private const string DEFAULT_LENGTH_COLUMN = "LENGTH";
        private const string DEFAULT_LENGTH2D_COLUMN = "LENGTH2D";
        private const string DEFAULT_LENGTH3D_COLUMN = "LENGTH3D"; // currently not supported
        /// <summary>
        /// Holds the outcome text of the last compound build: the CompoundNoError text, or the
        /// reason the geometry was left empty. It is added as a 2000-character varchar column.
        /// </summary>
        private const string INVALID_GEOMETRY_ERROR_COLUMN = "INVALID_GEOMETRY_ERROR";

        /// <summary>
        /// Suffix for the child line class created during conversion; for example, a class named
        /// PIPES gets a child class named PIPES_L.
        /// </summary>
        private const string SFX_SLAVE_TABLE = "_L";

        #endregion

        #region Fields

        /// <summary>
        /// The constructor never lets this be null.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Not checked for null, yet nearly every member reads it through FC or Table, so callers
        /// must pass a real feature class.
        /// </summary>
        private readonly FeatureClass featureClass;

        #endregion

        #region Constructor

        /// <summary>
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="featureClass"></param>
        public CommonFeatureClass(TBConnection connection, FeatureClass featureClass)
        {
            // Only the connection is validated; a null feature class is accepted here.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            this.featureClass = featureClass;
        }

        #endregion

        #region Create Attribute

        /// <summary>
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="dalAttribute"></param>
        public virtual void CreateAttribute(Attribute attribute, IAttribute dalAttribute)
        {
            // Table is the feature class's physical table object; without it there is no column to
            // add.
            if (Table == null)
            {
                throw new InvalidOperationException();
            }
            // The registered class is looked up by table name to get the ID written to F_CLASS_ID;
            // a table that is not registered as a feature class is refused before anything is
            // written.
            var fClass = Connection.FeatureClasses[Table.Name];
            if (fClass == null)
            {
                throw new InvalidOperationException();
            }
            // The metadata row is inserted before the physical column is added, with its key taken
            // from the TB_ATTRIBUTE_S sequence, so that a failed column creation can be undone by
            // deleting just this row.
            var tb = new DBTable(connection, "TB_ATTRIBUTE");
            IStructureSupport structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            object seqVal = structureSupport.GetSequenceValueAndIncrement("TB_ATTRIBUTE_S");
            Row row = tb.CreateRow(seqVal);
            row.Attributes.Get("F_CLASS_ID").Value = fClass.ID;
            row.Attributes.Get("NAME").Value = attribute.Name;
            row.Attributes.Get("CAPTION").Value = attribute.Caption;
            row.Attributes.Get("DESCRIPTION").Value = attribute.Description;
            row.Attributes.Get("UNIT_ID").Value = attribute.UnitID;
            tb.InsertRow(ref row, false, false);

            // If adding the physical column throws, the metadata row inserted above is deleted and
            // the original exception is rethrown. This leaves TB_ATTRIBUTE without the new row, as
            // a rollback would.
            try
            {
                Table.AddAttribute(dalAttribute);
            }
            catch
            {
                // If the attribute creation is not successful, roll back the change in TB_ATTRIBUTE. It's like doing a Rollback
                if (row != null)
                {
                    tb.DeleteRow(row);
                }
                throw;
            }
        }

        #endregion

        #region Drop Attribute

        /// <summary>
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="dalAttribute"></param>
        public virtual void DropAttribute(Attribute attribute, IAttribute dalAttribute)
        {
            if (Table == null)
            {
                throw new InvalidOperationException();
            }
            // The class ID and name found here select the relation and metadata rows removed
            // below.
            var fClass = Connection.FeatureClasses[Table.Name];
            if (fClass == null)
            {
                throw new InvalidOperationException();
            }
            // delete actual column
            foreach (IAttribute attr in Table.Attributes)
            {
                if (String.Equals(attr.Name, attribute.Name, StringComparison.OrdinalIgnoreCase))
                {
                    attr.Drop(true);
                    // For a geometry column, the spatial index and spatial metadata are removed
                    // through the same attribute object after its column has been dropped.
                    if (attr.TopobaseDataType == DataType.Geometry)
                    {
                        IStructureSupport structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                        structureSupport.DropSpatialIndex(attr);
                        structureSupport.DropSpatialMetaData(attr);
                    }
                    break;
                }
            }

            // delete relation in TB_RELATIONS
            var tbRelation = new DBTable(connection, "TB_RELATIONS");
            // Removes every TB_RELATIONS row in which this class and column take part, whether as
            // parent or as child; BuildTbRelationCondition builds the condition.
            KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> pair = BuildTbRelationCondition(fClass.Name, attribute.Name);
            tbRelation.DeleteRows(tbRelation.GetRows(pair.Key, pair.Value));

            // delete attribute in TB_ATTRIBUTE
            var tbAttribute = new DBTable(connection, "TB_ATTRIBUTE");
            // Deletes the metadata rows that match this class ID and attribute name.
            pair = BuildTbAttributeCondition(fClass.ID, attribute.Name);
            tbAttribute.DeleteRows(tbAttribute.GetRows(pair.Key, pair.Value));

            // Delete form column 
            foreach (Dialog dialog in connection.DialogList)
            {
                // Only dialogs bound to this class's table are touched, matched by name and
                // ignoring case.
                if (String.Equals(dialog.TableName, fClass.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Matching controls are collected first and removed in a second pass, so the
                    // loop over dialog.Controls is not iterating a collection that Remove may
                    // change.
                    IList<Control> dialogControls = new List<Control>();
                    foreach (Control control in dialog.Controls)
                    {
                        if (String.Equals(control.ColumnName, attribute.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            dialogControls.Add(control);
                        }
                    }
                    foreach (Control control in dialogControls)
                    {
                        control.Remove();
                    }
                }
            }
        }

        #endregion

        #region Update Attribute

        /// <summary>
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="dalAttribute"></param>
        public virtual void UpdateAttribute(Attribute attribute, IAttribute dalAttribute)
        {
            if (Table == null)
            {
                throw new InvalidOperationException();
            }
            var fClass = Connection.FeatureClasses[Table.Name];
            if (fClass == null)
            {
                throw new InvalidOperationException();
            }
            // alter actual column structure
            foreach (IAttribute attr in Table.Attributes)
            {
                // Only the first column whose name matches (ignoring case) is altered to the new
                // definition. If none matches, the physical table is left as it is, but the
                // metadata step below still runs.
                if (String.Equals(attr.Name, attribute.Name, StringComparison.OrdinalIgnoreCase))
                {
                    attr.Alter(dalAttribute, true, true, true);
                    break;
                }
            }

            // update information in TB_ATTRIBUTE
            var tbAttribute = new DBTable(connection, "TB_ATTRIBUTE");
            // The lookup and the NAME written back both use attribute.Name, so a row is found by
            // the same name it is given.
            KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> pair = BuildTbAttributeCondition(fClass.ID, attribute.Name);
            Rows rows = tbAttribute.GetRows(pair.Key, pair.Value);
            // Every matching metadata row gets the same name, caption, description and unit.
            if (rows.Count > 0)
            {
                foreach (Row row in rows)
                {
                    row.Attributes.Get("NAME").Value = attribute.Name;
                    row.Attributes.Get("CAPTION").Value = attribute.Caption;
                    row.Attributes.Get("DESCRIPTION").Value = attribute.Description;
                    row.Attributes.Get("UNIT_ID").Value = attribute.UnitID;
                    Row updateRow = row;
                    tbAttribute.UpdateRow(ref updateRow, false, false, false);
                }
            }
            else
            {
                // To this point, the attribute exists in database but it isn't in TB_ATTRIBUTE. 
                // We need insert into TB_ATTRIBUTE too.
                IStructureSupport structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                // Same insert pattern as CreateAttribute: a new key from the TB_ATTRIBUTE_S
                // sequence and the class ID from the registry lookup above.
                object seqVal = structureSupport.GetSequenceValueAndIncrement("TB_ATTRIBUTE_S");
                Row row = tbAttribute.CreateRow(seqVal);
                row.Attributes.Get("F_CLASS_ID").Value = fClass.ID;
                row.Attributes.Get("NAME").Value = attribute.Name;
                row.Attributes.Get("CAPTION").Value = attribute.Caption;
                row.Attributes.Get("DESCRIPTION").Value = attribute.Description;
                row.Attributes.Get("UNIT_ID").Value = attribute.UnitID;
                tbAttribute.InsertRow(ref row, false, false);
                // The flag is set only on this insert path, marking the attribute as now
                // registered in TB_ATTRIBUTE.
                attribute.IsFoundInTBAttribute = true;
            }
        }

        #endregion

        #region Job

        /// <summary>
        /// </summary>
        /// <param name="lockingType"></param>
        /// <returns></returns>
        public virtual bool JobEnable(FeatureLockingType lockingType)
        {
            // Jobs are reported as unavailable here; a derived class can override this virtual
            // member.
            return false;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public virtual bool JobDisable()
        {
            // Also reports failure without doing anything.
            return false;
        }

        #endregion

        #region Structure featureclass

        /// <summary>
        /// </summary>
        public virtual void InsertOrUpdateSpatialMetaData()
        {
            // A class without a geometry attribute gets no spatial metadata; the call silently
            // does nothing.
            Attribute geometry = featureClass.Attributes.Geometry;
            if (geometry != null)
            {
                IStructureSupport structureSupport = Factory.GetInstance(connection).CreateStructureSupport(connection);
                // Metadata comes entirely from the connection defaults: the dimension, the X, Y
                // and Z extents as (min, max) pairs in that order, the coordinate system, and the
                // tolerance. The cast of the tolerance to decimal throws OverflowException if the
                // double is NaN or outside the decimal range.
                structureSupport.CreateOrReplaceSpatialMetaData(geometry.IAttribute,
                    connection.DefaultDimension,
                    new[]
                    {
                        new PairD(connection.DefaultMinX, connection.DefaultMaxX),
                        new PairD(connection.DefaultMinY, connection.DefaultMaxY),
                        new PairD(connection.DefaultMinZ, connection.DefaultMaxZ)
                    },
                    connection.DefaultCoordinateSystem,
                    (decimal)connection.DefaultSpatialTolerance);
            }
        }

        /// <summary>
        /// </summary>
        public virtual void CreateOrReplaceSpatialIndex()
        {
            // Same rule as above: without a geometry attribute no index is built.
            Attribute geometry = featureClass.Attributes.Geometry;
            if (geometry != null)
            {
                IStructureSupport structureSupport = Factory.GetInstance(connection).CreateStructureSupport(connection);
                structureSupport.CreateOrReplaceSpatialIndex(geometry.IAttribute);
            }
        }

        /// <summary>
        /// Creates the database table and inserts the feature class into the TB_FEATURE_CLASS table.
        /// </summary>
        public virtual long Create(bool objectAlreadyExists)
        {
            // The table object is built from the feature class, and objectAlreadyExists is passed
            // through unchanged to the factory.
            FeatureTable featureTable = FeatureTableFactory.Create(featureClass, objectAlreadyExists);
            // On failure, -1 is returned before the class cache is reset or triggers are created.
            if (!featureTable.Create())
            {
                return -1;
            }
            // Cached class data is reset once the table exists and before triggers are created, so
            // later reads see the new structure.
            featureClass.ResetCachedData();

            CreateOrReplaceTriggers();

            // -1 is also returned when the table reports no feature class ID, so callers cannot
            // tell this case apart from a failed creation.
            var featureClassId = featureTable.FeatureClassID.GetValueOrDefault(-1);

            return featureClassId;
        }

        /// <summary>
        /// </summary>
        public virtual void CreateOrReplaceTriggers()
        { }

        #endregion

        #region Label featureClass

        /// <summary>
        /// </summary>
        /// <param name="autoLabelDefIds"></param>
        public virtual void CreateAutoLabels(List<LabelDef> autoLabelDefIds)
        {
            // Labels every feature of the class. The null condition passed to GetFeatureIDs is the
            // same call UpdateLabelTexts uses to get all parents, and the IDs are copied into a
            // list.
            ICollection<long> fids = new List<long>(FC.GetFeatureIDs(null));
            CreateAutoLabels(autoLabelDefIds, fids);
        }

        /// <summary>
        /// Creates an autolabel for the specified labeldefn and writes the result to the LabelFeatureClass.
        /// </summary>
        /// <param name="autoLabelDefIds"></param>
        /// <param name="fids"></param>
        public virtual void CreateAutoLabels(List<LabelDef> autoLabelDefIds, ICollection<long> fids)
        {
            // The label class is read before the empty check. With a null or empty definition
            // list, the method returns without loading any features.
            FeatureClass labelFc = FC.LabelFeatureClass;
            if (autoLabelDefIds == null || autoLabelDefIds.Count == 0)
            {
                return;
            }

            // Parents are loaded once and reused for each definition; each definition ends in one
            // batch insert of its labels.
            FeatureList parents = FC.GetFeatures(true, fids);
            foreach (var labelDef in autoLabelDefIds)
            {
                var labels = new List<Feature>(parents.Count);
                foreach (var parent in parents)
                {
                    // A parent is skipped when the definition yields no text for it, unless
                    // OverwriteLabelTextWithNull is set. For example, a parent with null label
                    // text and the flag false gets no label; with the flag true it still gets one.
                    if (!labelDef.OverwriteLabelTextWithNull && labelDef.GetLabelText(parent.FID) == null)
                    {
                        continue;
                    }

                    // Each label is a new feature of the label class. CommonLabelDefFeature fills
                    // it from the definition and the parent feature.
                    Feature label = labelFc.CreateFeature();
                    CommonLabelDefFeature labelDefFeature = new CommonLabelDefFeature(label, labelDef);
                    labelDefFeature.ApplyLabelDef(parent);
                    labels.Add(label);
                }
                // Called once per definition, including when every parent was skipped and the list
                // is empty.
                labelFc.InsertFeatures(labels);
            }
        }

        /// <summary>
        /// </summary>
        [BlameCallerForException(typeof(WrongFeatureClassTypeException))]
        public virtual void UpdateLabelTexts()
        {
            // Only valid on a label class; its parent class supplies the parent IDs that the
            // overload below processes.
            if (FC.Type != FeatureClassType.Label)
            {
                throw new WrongFeatureClassTypeException();
            }
            // we really want all parents, the attribute foreign key might be incorrect
            UpdateLabelTexts(FC.ParentFeatureClass.GetFeatureIDs(null));
        }

        /// <summary>
        /// </summary>
        /// <param name="parentFids"></param>
        [BlameCallerForException(typeof(WrongFeatureClassTypeException))]
        public virtual void UpdateLabelTexts([NotNull]ICollection<long> parentFids)
        {
            // The argument is checked before the class type.
            if (parentFids == null)
            {
                throw new ArgumentNullException("parentFids");
            }
            if (FC.Type != FeatureClassType.Label)
            {
                throw new WrongFeatureClassTypeException();
            }
            // Definitions are keyed by ID. ToDictionary throws if two definitions share an ID.
            Dictionary<long, LabelDef> labelDefs = FC.LabelDefinitions.Cast<LabelDef>().ToDictionary(def => def.ID);
            // Partitiate(200) yields the lists of parent IDs that are handled one at a time. Each
            // list loads its parents, selects their labels, and ends with a single UpdateFeatures
            // call.
            foreach (List<long> parentFidsPartition in parentFids.Partitiate(200))
            {
                var labels = new List<Feature>();
                // Parents are keyed by FID. An ID with no stored feature simply drops out, so its
                // labels are not selected by the IN condition on parents.Keys.
                Dictionary<long, Feature> parents = FC.ParentFeatureClass.GetFeatures(false, parentFidsPartition).ToDictionary(f => f.FID);
                // Selects the labels whose definition belongs to this class and whose parent is in
                // the current batch.
                foreach (Feature label in FC.GetFeatures(new QField(FC.Attributes.Get("LABEL_DEF_ID")).In(labelDefs.Keys)
                    & new QField(FC.Attributes.Get("FID_PARENT")).In(parents.Keys)))
                {
                    // The indexer cannot miss, because the query limits FID_PARENT to the keys of
                    // this dictionary.
                    Feature parent = parents[label.Attributes.Get("FID_PARENT").ValueLong];
                    LabelDef def;
                    // The query already limits LABEL_DEF_ID to labelDefs.Keys; a miss here only
                    // skips the label.
                    if (!labelDefs.TryGetValue(label.Attributes.Get("LABEL_DEF_ID").ValueLong, out def))
                    {
                        continue;
                    }
                    // This path calls UpdateLabelText, whereas UpdateLabels calls ApplyLabelDef on
                    // each label.
                    new CommonLabelDefFeature(label, def).UpdateLabelText(parent);
                    labels.Add(label);
                }
                FC.UpdateFeatures(labels, false);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="autoLabelDefs"></param>
        /// <param name="parentFids"></param>
        [BlameCallerForException(typeof(WrongFeatureClassTypeException))]
        public virtual void UpdateLabels(List<LabelDef> autoLabelDefs, [NotNull]ICollection<long> parentFids)
        {
            if (parentFids == null)
            {
                throw new ArgumentNullException("parentFids");
            }
            // Runs on the parent class, the opposite of UpdateLabelTexts; calling it on a label
            // class throws.
            if (FC.Type == FeatureClassType.Label)
            {
                throw new WrongFeatureClassTypeException();
            }

            // A class without a label class has nothing to refresh, so the method returns quietly.
            if (FC.LabelFeatureClass == null)
            {
                return;
            }
            // Only labels of the given definitions are refreshed. A null list makes ToDictionary
            // throw ArgumentNullException, and duplicate IDs make it throw ArgumentException.
            Dictionary<long, LabelDef> labelDefs = autoLabelDefs.ToDictionary(def => def.ID);
            foreach (List<long> parentFidsPartition in parentFids.Partitiate(200))
            {
                var labels = new List<Feature>();
                // Same batching as UpdateLabelTexts, except that parents come from this class and
                // labels come from its label class.
                Dictionary<long, Feature> parents = FC.GetFeatures(false, parentFidsPartition).ToDictionary(f => f.FID);
                foreach (Feature label in FC.LabelFeatureClass.GetFeatures(new QField(FC.LabelFeatureClass.Attributes.Get("LABEL_DEF_ID")).In(labelDefs.Keys)
                    & new QField(FC.LabelFeatureClass.Attributes.Get("FID_PARENT")).In(parents.Keys)))
                {
                    Feature parent = parents[label.Attributes.Get("FID_PARENT").ValueLong];
                    LabelDef def;
                    if (!labelDefs.TryGetValue(label.Attributes.Get("LABEL_DEF_ID").ValueLong, out def))
                    {
                        continue;
                    }

                    // Reapplies the whole definition to the label from its parent.
                    new CommonLabelDefFeature(label, def).ApplyLabelDef(parent);
                    labels.Add(label);
                }
                FC.LabelFeatureClass.UpdateFeatures(labels, true);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="labelFeature"></param>
        /// <param name="point"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        [CanBeNull]
        public virtual Feature InsertLabelFeature([NotNull] Feature labelFeature, [NotNull] Point point, double orientation)
        {
            if (labelFeature == null)
            {
                throw new ArgumentNullException("labelFeature");
            }
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            // labelFeature acts as a carrier: its FID_PARENT and LABEL_DEF_ID values choose the
            // parent and the definition. A missing attribute throws, while a missing parent, label
            // class or definition makes the method return null.
            Attribute fidParentAttribute = labelFeature.Attributes["FID_PARENT"];
            if (fidParentAttribute == null)
            {
                throw new ArgumentException("The FID of the parent feature must be provided in labelFeature");
            }
            Attribute labelDefIdAttribute = labelFeature.Attributes["LABEL_DEF_ID"];
            if (labelDefIdAttribute == null)
            {
                throw new ArgumentException("The FID of the label definition must be provided in labelFeature");
            }
            long fidParent = fidParentAttribute.ValueLong;
            // FC is the parent class here, so the parent is read from this class by FID.
            var parent = FC.GetFeature(fidParent);
            if (parent == null)
            {
                return null;
            }

            if (FC.LabelFeatureClass == null)
            {
                return null;
            }

            long labelDefId = labelDefIdAttribute.ValueLong;
            LabelDef labelDef = Connection.LabelDefs[labelDefId];
            if (labelDef == null)
            {
                return null;
            }

            Feature insertLabelFeature;
            // A primary key of -1 means the label does not exist yet, so a fresh feature of the
            // label class is filled and the carrier only contributes its modified values below.
            // Otherwise the carrier itself is filled and inserted.
            if (labelFeature.Attributes.PrimaryKey.ValueLong == -1)
            {
                // create a new label feature
                insertLabelFeature = FC.LabelFeatureClass.CreateFeature();
            }
            else
            {
                insertLabelFeature = labelFeature;
            }
            var commonLabelDefFeature = new CommonLabelDefFeature(insertLabelFeature, labelDef);

            // Any NaN among X, Y and orientation makes the definition decide the placement. For
            // example, (NaN, 5, 0) ignores the given Y and orientation; only fully numeric input
            // uses the given point and angle.
            if (double.IsNaN(point.X) || double.IsNaN(point.Y) || double.IsNaN(orientation))
            {
                // for automatic labels or label defs without position information
                commonLabelDefFeature.ApplyLabelDef(parent);
            }
            else
            {
                commonLabelDefFeature.ApplyLabelDef(parent, point, orientation);
            }

            // Modified non-key values of the carrier are copied after ApplyLabelDef, so they
            // override what the definition set; a text the caller changed wins. When the carrier
            // is itself the target, each copy assigns a value to itself.
            foreach (Attribute attribute in labelFeature.Attributes)
            {
                if (!attribute.IsPrimaryKey && attribute.Modified)
                {
                    insertLabelFeature.Attributes[attribute.Name].Value = attribute.Value;
                }
            }
            // Inserted through the label class. The feature returned is the one held after the
            // by-ref insert.
            FC.LabelFeatureClass.InsertFeature(ref insertLabelFeature, false, true);
            return insertLabelFeature;
        }

        #endregion

        #region Triggers
        /// <summary>
        /// Enables all triggers for this featureclass.
        /// This methods turns on support for unused ids triggers, and user trigger events
        /// </summary>
        public virtual void EnableTriggers()
        { }

        /// <summary>
        /// Disables all triggers for this feature class (this also includes support for unused ids trigger and user triggers)
        /// </summary>
        public virtual void DisableTriggers()
        { }

        /// <summary>
        /// Enables the compound triggers only for compound features
        /// </summary>
        public virtual void EnableCompoundTrigger()
        {
            // Only validates: a class passes when its parent is a compound line or compound
            // polygon class, otherwise this throws. No trigger is enabled in this implementation.
            if (featureClass.ParentFeatureClass == null
                || (featureClass.ParentFeatureClass.Type != FeatureClassType.CompoundLineString
                && featureClass.ParentFeatureClass.Type != FeatureClassType.CompoundPolygon))
            {
                throw new WrongFeatureClassTypeException();
            }
        }

        /// <summary>
        /// Disables the compound triggers only for compound features
        /// </summary>
        public virtual void DisableCompoundTrigger()
        {
            // Same validation as EnableCompoundTrigger, and nothing is disabled here.
            if (featureClass.ParentFeatureClass == null
                || (featureClass.ParentFeatureClass.Type != FeatureClassType.CompoundLineString
                && featureClass.ParentFeatureClass.Type != FeatureClassType.CompoundPolygon))
            {
                throw new WrongFeatureClassTypeException();
            }
        }

        #endregion

        #region Compounds

        /// <summary>
        /// </summary>
        /// <param name="parentFid"></param>
        public virtual void BuildCompound(long parentFid)
        {
            // Runs on the compound parent class; its child line class comes from the
            // Connection.Compounds registry, and a missing child class throws.
            if (FC.Type != FeatureClassType.CompoundLineString && FC.Type != FeatureClassType.CompoundPolygon)
            {
                throw new WrongFeatureClassTypeException();
            }
            FeatureClass childFc = Connection.Compounds.GetChildFeatureClass(FC);
            if (childFc == null)
            {
                throw new WrongFeatureClassTypeException();
            }
            IEnumerable<Feature> parents;
            // A positive parentFid rebuilds one compound, and returns quietly if that feature is
            // missing. Zero or a negative value rebuilds every feature of the class through
            // Condition.True.
            if (parentFid > 0)
            {
                Feature feature = FC.GetFeature(parentFid);
                if (feature == null)
                {
                    return;
                }
                parents = new[] { feature };
            }
            else
            {
                parents = FC.GetFeatures(true, Condition.True);
            }
            // For each compound, a geometry is assembled from the children whose FID_PARENT equals
            // its FID. The geometry, its measure and the error text are then written back,
            // including when the geometry is null.
            foreach (Feature compound in parents)
            {
                string errorValue;
                if (FC.Type == FeatureClassType.CompoundPolygon)
                {
                    Polygon geometry = CreatePolygonGeometry(childFc, compound.FID, out errorValue);

                    UpdateCompoundParent(compound, geometry, errorValue);
                }
                else
                {
                    LineString geometry = CreateLineStringGeometry(childFc, compound.FID, out errorValue);

                    UpdateCompoundParent(compound, geometry, errorValue);
                }
            }
        }

        /// <summary>
        /// </summary>
        public virtual void ConvertToCompoundFeatureClass()
        {
            // Only polygon and line string classes convert. Any other type throws before anything
            // changes; otherwise the type is changed in memory here and saved by FC.Update after
            // the columns are added.
            switch (FC.Type)
            {
                case FeatureClassType.Polygon:
                    FC.Type = FeatureClassType.CompoundPolygon;
                    break;

                case FeatureClassType.LineString:
                    FC.Type = FeatureClassType.CompoundLineString;
                    break;

                default:
                    throw new WrongFeatureClassTypeException();
            }
            // The rule group is chosen by the new type, and its rule definitions are attached to
            // the child class at the end.
            long ruleGroupId;
            if (FC.Type == FeatureClassType.CompoundPolygon)
            {
                ruleGroupId = 40;

                // AREA is added as a number(20,8) column with an area unit.
                FC.Attributes.Add(DEFAULT_AREA_COLUMN, Resources.ColumnAREACaption, Resources.ColumnAREADescription, MeasuringUnitType.Area, DataType.Number, 20, 8, true, null);
            }
            else
            {
                ruleGroupId = 60;
                // This choice matches UpdateCompoundParent: a dimension count other than 2 gets
                // LENGTH2D and LENGTH3D, otherwise LENGTH alone.
                if (FC.Dimensions != 2)
                {
                    FC.Attributes.Add(DEFAULT_LENGTH2D_COLUMN, Resources.ColumnLENGTH2DCaption, Resources.ColumnLENGTH2DDescription, MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                    FC.Attributes.Add(DEFAULT_LENGTH3D_COLUMN, Resources.ColumnLENGTH3DCaption, Resources.ColumnLENGTH3DDescription, MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                }
                else
                {
                    FC.Attributes.Add(DEFAULT_LENGTH_COLUMN, Resources.ColumnLENGTHCaption, Resources.ColumnLENGTHDescription, MeasuringUnitType.Length, DataType.Number, 20, 8, true, null);
                }
            }
            FC.Attributes.Add(INVALID_GEOMETRY_ERROR_COLUMN, DataType.Varchar2, 2000);

            // Persists the new type and the added columns before the child class is created.
            FC.Update();

            // For example, a parent named ROADS gets a child named ROADS_L, captioned as the
            // compound caption text followed by the parent caption inside brackets.
            String slaveFcName = FC.Name + SFX_SLAVE_TABLE; //suffix
            String caption = string.Format("{0} [ {1} ]", Resources.CaptionSingleSegmentCompound, FC.Caption);

            // The child is a line string class in the same topic as the parent, and the parent's
            // ID is passed along.
            var compoundFc = new FeatureClass(Connection,
                                            slaveFcName,
                                            caption,
                                            FeatureClassType.LineString,
                                            FC.ParentTopic,
                                            FC.ID);

            // FID_PARENT, a number(10,0) column, links each child line to its compound parent.
            compoundFc.Attributes.Add("FID_PARENT", Resources.ColumnParentFIDCaption, Resources.ColumnParentFIDDescription, MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

            // A failed creation throws, and by then the parent class has already been converted
            // and saved.
            if (!compoundFc.Create(false))
            {
                throw new InvalidOperationException("Unable to create compound feature class " + slaveFcName);
            }
            // The pair is registered as a compound, and a relation from child FID_PARENT to parent
            // FID is added with the flags "D" and true.
            Connection.Compounds.Add(FC, compoundFc);
            Connection.Relations.Add(compoundFc.Name, "FID_PARENT", FC.Name, "FID", "D", true);

            //Fill the slave table with the geometry from the parent
            try
            {
                // Existing parent geometry is copied into the child inside one transaction, which
                // commits only after every row has been handled.
                using (Transaction transaction = Connection.BeginTransaction())
                {
                    if (FC.Type == FeatureClassType.CompoundLineString)
                    {
                        // Line classes copy all rows with one INSERT ... SELECT of FID and GEOM,
                        // skipping null geometries.
                        using (var command = new Command("insert into " + slaveFcName + " (FID_PARENT, GEOM)" +
                                                " select FID, GEOM from " + FC.Name +
                                                " where geom is not null", Connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // For polygons, each geometry is read, turned into a LineString and
                        // inserted row by row. The parent GEOM attribute supplies the binding
                        // format for the geometry parameter.
                        IAttribute geomAttr = this.Table.GetAttribute("GEOM");
                        using (var command = new Command("select FID, GEOM from " + FC.Name +
                                                    " where geom is not null", Connection))
                        {
                            using (DataReader dataReader = command.ExecuteReader())
                            {
                                using (var cmdInsert = new Command("insert into " + slaveFcName + " (FID_PARENT, GEOM) values(:fid, :geom)", Connection))
                                {
                                    var sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);

                                    while (dataReader.Read())
                                    {
                                        // Geometries that are not polygons are skipped.
                                        var polygon = dataReader.GetGeometry(1) as Polygon;
                                        if (polygon != null)
                                        {
                                            try
                                            {
                                                LineString geomUnion = new LineString(polygon); // the GEOM seems to consist single rings

                                                cmdInsert.Parameters.Add(new DataParameter("fid", DbDataType.Int64, dataReader.GetInt64(0), System.Data.ParameterDirection.Input));
                                                var geomValue = sqlBuilder.GetParameterBindingValue(geomUnion, DbDataType.Geometry, () => geomAttr);
                                                cmdInsert.Parameters.Add(new DataParameter("geom", DbDataType.Geometry, geomValue, System.Data.ParameterDirection.Input));
                                                cmdInsert.ExecuteNonQuery();
                                            }
                                            catch { }
                                            // Parameters are cleared after each row, so the next
                                            // insert binds a fresh :fid and :geom instead of
                                            // adding to the old ones.
                                            cmdInsert.Parameters.Clear();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
            }
            catch
            {
                throw;
            }

            //Register the compound rules for the child feature class
            var ruleGroup = Connection.RuleGroups[ruleGroupId];
            if (ruleGroup != null)
            {
                var ruleDefs = Connection.RuleDefs[ruleGroup];
                foreach (var ruleDef in ruleDefs)
                {
                    RuleBase ruleBase = new RuleBase(Connection);
                    ruleBase.Active = true;
                    ruleBase.FeatureClassId = compoundFc.ID;
                    ruleBase.RuleDef = ruleDef;
                    ruleBase.SetParameter(1, slaveFcName);
                    Connection.RuleBases.Add(ruleBase);
                }
            }
            // The rule base list is reset after the loop, even when no rules were added.
            Connection.RuleBases.Reset();
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdateCompounds()
        {
            // Reports that no compounds were updated; a derived class can override this virtual
            // member.
            return false;
        }

        #endregion

        #region Perimeter featureclass

        /// <summary>
        /// </summary>
        /// <param name="perimeterId"></param>
        /// <param name="keepHoles"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public virtual long CreatePerimeter(long perimeterId, bool keepHoles, double buffer)
        {
            // -1 signals that no perimeter was created.
            return -1L;
        }

        /// <summary>
        /// </summary>
        /// <param name="perimeterId"></param>
        /// <param name="keepHoles"></param>
        /// <returns></returns>
        public virtual long CreatePerimeter(long perimeterId, bool keepHoles)
        {
            // Same result as the overload with a buffer.
            return -1L;
        }

        #endregion

        #region Existing

        /// <summary>
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public virtual bool JobDisablePossible([CanBeNull]out string message)
        {
            // Always returns false, with the jobs-not-supported text as the message.
            message = Resources.JobsNotSupported;
            return false;
        }

        /// <summary>
        /// </summary>
        public virtual bool ExistsValidSpatialIndex
        {
            get
            {
                // Reports only whether a spatial index exists; this implementation treats
                // existence as validity.
                return FC.ExistsSpatialIndex;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="digits"></param>
        public virtual void RoundGeometry(int digits)
        {
            // update all geoms

            const int batchSize = 200;

            // Two parallel lists: the key at index i belongs to the rounded geometry at index i.
            var primKeyValues = new List<object>();
            var geomValues = new List<object>();

            // we need a dummy condition because of the way UpdateBulk is designed
            DataParameter dualParam;
            // The condition is built once with 1 as the key value. Before each UpdateBulk,
            // dualParam.Value is replaced with the whole batch's array of keys.
            string condition = FC.Connection.BuildSingleCondition(1L,
                          FC.Attributes.PrimaryKey,
                          out dualParam);

            // Only the geometry column is written; values[0] receives the geometry array for that
            // single column.
            IAttribute[] attributes = new[] { FC.Attributes.Geometry.IAttribute };
            object[][] values = new object[attributes.Length][];
            var query = new Query();
            var tableExpression = new QTable(FC);
            var primKeyExpression = new QField(FC.Attributes.PrimaryKey);
            var geomExpression = new QField(FC.Attributes.Geometry);

            int count = 0;
            // Reads the key and geometry of every row in the class.
            foreach (Record record in query.Select(primKeyExpression, geomExpression).From(tableExpression).Execute(Connection))
            {
                long? primKeyValue = record.GetInt64(0);
                Geometry geom = record.GetGeometry(1);

                // need both a valid prim key and geometry
                if (primKeyValue.HasValue && geom != null && geom.ValidateGeometry(FC.SDOTolerance))
                {
                    // Rows with a null key, a null geometry, or a geometry that fails
                    // ValidateGeometry at the class SDO tolerance are skipped and keep their
                    // stored values.
                    primKeyValues.Add(FC.Attributes.PrimaryKey.GetParameterBindingValue(primKeyValue));

                    // Rounding changes the geometry that was read, and it is then converted to its
                    // binding value.
                    geom.RoundGeometry(digits);
                    geomValues.Add(FC.Attributes.Geometry.GetParameterBindingValue(geom));

                    // Flushes every 200 valid rows and then clears both lists. For example, 450
                    // valid rows give batches of 200 and 200 here, and the final 50 are written
                    // after the loop.
                    if (++count == batchSize)
                    {
                        dualParam.Value = primKeyValues.ToArray();
                        values[0] = geomValues.ToArray();

                        FC.ITable.UpdateBulk(attributes, values, condition, new[] { dualParam });

                        primKeyValues.Clear();
                        geomValues.Clear();

                        count = 0;
                    }
                }
            }
            // Writes the last partial batch. When the valid row count is a multiple of 200, the
            // lists are empty and no extra call is made.
            if (primKeyValues.Count > 0)
            {
                dualParam.Value = primKeyValues.ToArray();
                values[0] = geomValues.ToArray();

                FC.ITable.UpdateBulk(attributes, values, condition, new[] { dualParam });
            }
        }

        #region SRID

        /// <summary>
        /// </summary>
        public virtual void ViewUpdated()
        { }

        /// <summary>
        /// </summary>
        /// <param name="srid"></param>
        public virtual void UpdateSridForGeometries(long? srid)
        { }

        /// <summary>
        /// </summary>
        /// <param name="coordinateSystem"></param>
        public virtual void UpdateCoordinateSystem(ICsDescription coordinateSystem)
        {
            // Update the featureclass
            FC.CoordinateSystem = coordinateSystem;
            // The coordinate system is saved on the class first, so the spatial metadata written
            // below reflects it.
            FC.Update();

            // Check if table is a valid spatial table
            if (!FC.IsAttributeTable && FC.Type != FeatureClassType.Dimension)
            {
                // Only classes backed by a real table get metadata and an SRID update. The table
                // is looked up by name, and a missing table, a synonym or a view is skipped.
                ISchemaInfo schemaInfo = FC.Connection.GetSchemaInfo();
                ITable table;
                if (schemaInfo.TryGetTable(FC.Name, out table))
                {
                    if (!table.IsSynonym && !table.IsView)
                    {
                        InsertOrUpdateSpatialMetaData();

                        // A null coordinate system passes a null SRID.
                        UpdateSridForGeometries(coordinateSystem != null ? (long?)coordinateSystem.Id : null);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Protected Properties

        /// <summary>
        /// </summary>
        protected TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// </summary>
        protected ITable Table
        {
            // Read through the feature class on every access and may be null; the attribute
            // methods check it first.
            get { return featureClass.ITable; }
        }

        /// <summary>
        /// </summary>
        protected FeatureClass FC
        {
            get { return featureClass; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// </summary>
        /// <param name="fcId"></param>
        /// <param name="attrName"></param>
        /// <returns></returns>
        protected KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> BuildTbAttributeCondition(long fcId, string attrName)
        {
            // Builds "(F_CLASS_ID condition) and (NAME condition)" with two parameters, returned
            // as the SQL text paired with its parameter list for DBTable.GetRows. The type of
            // F_CLASS_ID is taken from the TB_DICTIONARY schema, and the type of NAME from
            // TB_ATTRIBUTE.
            var sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            ISchemaInfo schemaInfo = Connection.GetSchemaInfo();
            var sb = new StringBuilder();
            // A shared case-insensitive set of names already used, so that GetParameterName never
            // hands out the same name for both conditions.
            var usedParameterNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataParameter parameter;
            var parameters = new List<DataParameter>();

            // ReSharper disable ImplicitlyCapturedClosure
            sb.Append('(');
            sb.Append(sqlBuilder.BuildSingleCondition("F_CLASS_ID",
                DbDataType.Int64, fcId,
                sqlBuilder.GetParameterName("fcId", usedParameterNames),
                schemaInfo.GetLazyAttribute(TABLE_NAME_TB_DICTIONARY, "F_CLASS_ID"),
                out parameter));
            // Parameters are added in the same order as their placeholders appear in the text.
            parameters.Add(parameter);
            sb.Append(") and (");
            sb.Append(sqlBuilder.BuildSingleCondition("NAME",
                DbDataType.String, attrName,
                sqlBuilder.GetParameterName("attrName", usedParameterNames),
                schemaInfo.GetLazyAttribute("TB_ATTRIBUTE", "NAME"),
                out parameter));
            parameters.Add(parameter);
            sb.Append(')');
            // ReSharper restore ImplicitlyCapturedClosure

            return new KeyValuePair<string, System.Collections.Generic.IList<DataParameter>>(sb.ToString(), parameters);
        }

        /// <summary>
        /// Builds the condition matching all entries for the specified attribute in TB_RELATIONS
        /// </summary>
        protected KeyValuePair<string, System.Collections.Generic.IList<DataParameter>> BuildTbRelationCondition(string fcName, string attrName)
        {
            // Builds "(parent table and parent column) or (child table and child column)", where
            // each part is a single condition from BuildSingleCondition. The same class and
            // attribute name are bound twice, giving four parameters whose names are kept distinct
            // by usedParameterNames.
            var sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
            ISchemaInfo schemaInfo = Connection.GetSchemaInfo();
            var sb = new StringBuilder();
            var usedParameterNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataParameter parameter;
            var parameters = new List<DataParameter>();

            // ReSharper disable ImplicitlyCapturedClosure
            sb.Append('(');
            sb.Append(sqlBuilder.BuildSingleCondition("PARENT_TABLE_NAME",
                DbDataType.String, fcName,
                sqlBuilder.GetParameterName("parentTableName", usedParameterNames),
                schemaInfo.GetLazyAttribute("TB_RELATIONS", "PARENT_TABLE_NAME"),
                out parameter));
            parameters.Add(parameter);
            sb.Append(" and ");
            sb.Append(sqlBuilder.BuildSingleCondition("PARENT_COLUMN_NAME",
                DbDataType.String, attrName,
                sqlBuilder.GetParameterName("parentColumnName", usedParameterNames),
                schemaInfo.GetLazyAttribute("TB_RELATIONS", "PARENT_COLUMN_NAME"),
                out parameter));
            parameters.Add(parameter);
            sb.Append(") or (");
            sb.Append(sqlBuilder.BuildSingleCondition("CHILD_TABLE_NAME",
                DbDataType.String, fcName,
                sqlBuilder.GetParameterName("childTableName", usedParameterNames),
                schemaInfo.GetLazyAttribute("TB_RELATIONS", "CHILD_TABLE_NAME"),
                out parameter));
            parameters.Add(parameter);
            sb.Append(" and ");
            sb.Append(sqlBuilder.BuildSingleCondition("CHILD_COLUMN_NAME",
                DbDataType.String, attrName,
                sqlBuilder.GetParameterName("childColumnName", usedParameterNames),
                schemaInfo.GetLazyAttribute("TB_RELATIONS", "CHILD_COLUMN_NAME"),
                out parameter));
            parameters.Add(parameter);
            sb.Append(')');
            // ReSharper restore ImplicitlyCapturedClosure

            return new KeyValuePair<string, System.Collections.Generic.IList<DataParameter>>(sb.ToString(), parameters);
        }

        /// <summary>
        /// </summary>
        public virtual void Drop()
        {
            // Child classes are dropped first, each through its own factory-made IFeatureClass, so
            // a child's Drop runs this same sequence before the parent's rows go.
            foreach (FeatureClass childFC in FC.ChildFeatureClasses)
            {
                IFeatureClass fc = Factory.GetInstance(connection).CreateFeatureClass(connection, childFC);
                fc.Drop();
            }
            // A label class also drops its label definitions and the TB_LABEL rows whose
            // TBL_F_CLASS_ID is this class.
            if (FC.Type == FeatureClassType.Label)
            {
                // drop LabelDef
                foreach (LabelDef def in FC.LabelDefinitions)
                {
                    ILabelDef iDef = Factory.GetInstance(connection).CreateLabelDef(connection, def);
                    iDef.Drop();
                }

                // Drop TB_LABEL
                var tbLabel = new DBTable(connection, "TB_LABEL");
                var tblFeatureClassIdColumnNameParam = new DataParameter("tblFeatureClassIdColumnName", DbDataType.Int64, FC.ID, System.Data.ParameterDirection.Input);
                var parameters = new List<DataParameter>(1);
                parameters.Add(tblFeatureClassIdColumnNameParam);
                tbLabel.DeleteRows("TBL_F_CLASS_ID = :tblFeatureClassIdColumnName", parameters);
            }

            // Drop TB_ATTRIBUTE
            var tbAttribute = new DBTable(connection, "TB_ATTRIBUTE");
            // One condition on the feature class ID column, with a single parameter, is reused for
            // TB_ATTRIBUTE, TB_UFID and TB_DICTIONARY.
            string attributeCondition = Attributes.FeatureClassIdColumnName + " = :fClassId";
            var attributeParameters = new List<DataParameter>(1);
            attributeParameters.Add(new DataParameter("fClassId", DbDataType.Int64, FC.ID, System.Data.ParameterDirection.Input));
            tbAttribute.DeleteRows(attributeCondition, attributeParameters);

            // drop all entries from TB_UFID
            var tbUFID = new DBTable(connection, "TB_UFID");
            tbUFID.DeleteRows(attributeCondition, attributeParameters);

            // Drop TB_RELATIONS
            var tbRelation = new DBTable(connection, "TB_RELATIONS");
            var whereCondition = new StringBuilder();
            // Relations are removed whenever the class appears by table name as either the parent
            // or the child.
            whereCondition.Append("PARENT_TABLE_NAME");
            whereCondition.Append(" = :");
            whereCondition.Append("parentTableName");
            whereCondition.Append(" OR ");
            whereCondition.Append("CHILD_TABLE_NAME");
            whereCondition.Append(" = :");
            whereCondition.Append("childTableName");
            var tblRelationParameters = new List<DataParameter>(2);
            tblRelationParameters.Add(new DataParameter("parentTableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input));
            tblRelationParameters.Add(new DataParameter("childTableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input));
            tbRelation.DeleteRows(whereCondition.ToString(), tblRelationParameters);

            // Drop TB_DICTIONARY
            var tbDictionary = new DBTable(connection, TABLE_NAME_TB_DICTIONARY);
            // Removes the dictionary row that registers this class.
            tbDictionary.DeleteRows(attributeCondition, attributeParameters);

            var modelParameters = new List<DataParameter>(1);
            modelParameters.Add(new DataParameter("fClassId", DbDataType.Int64, FC.ID, System.Data.ParameterDirection.Input));
            // Dictionary rows that use this class as their model are kept; only their
            // MODEL_F_CLASS_ID is set to null.
            Rows tblDictionaryRows = tbDictionary.GetRows(false, "MODEL_F_CLASS_ID = :fClassId", modelParameters);
            int rowCount = tblDictionaryRows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                Row dictRow = tblDictionaryRows[i];
                dictRow.Attributes.Get("MODEL_F_CLASS_ID").Value = null;
                tbDictionary.UpdateRow(ref dictRow);
            }

            // Drop TB_COMPOUND
            var tbCompound = new DBTable(connection, "TB_COMPOUND");
            // Compound registrations are removed whether this class is the parent or the child.
            var tbCompoundCondition = new StringBuilder();
            tbCompoundCondition.Append("PARENT_F_CLASS_ID");
            tbCompoundCondition.Append(" = :");
            tbCompoundCondition.Append("parentFClassId");
            tbCompoundCondition.Append(" OR ");
            tbCompoundCondition.Append("CHILD_F_CLASS_ID");
            tbCompoundCondition.Append(" = :");
            tbCompoundCondition.Append("childFClassId");
            var parametersCase = new List<DataParameter>(2);
            parametersCase.Add(new DataParameter("parentFClassId", DbDataType.Int64, FC.ID, System.Data.ParameterDirection.Input));
            parametersCase.Add(new DataParameter("childFClassId", DbDataType.Int64, FC.ID, System.Data.ParameterDirection.Input));
            tbCompound.DeleteRows(tbCompoundCondition.ToString(), parametersCase);

            // Spatial cleanup runs only for spatial classes whose table exists. Each geometry
            // column loses its index, and then the table loses its spatial metadata.
            if ((FC.Type != FeatureClassType.Attribute) && (FC.Type != FeatureClassType.Dimension) && (!FC.TableDoesNotExist) && (FC.ITable != null))
            {
                // drop spatial index
                IStructureSupport structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                foreach (IAttribute attribute in FC.ITable.Attributes)
                {
                    if (attribute.TopobaseDataType == DataType.Geometry)
                    {
                        structureSupport.DropSpatialIndex(attribute);
                    }
                }

                // drop spatial metadata
                structureSupport.DropSpatialMetaData(FC.ITable);
            }

            // Remove all triggers and events for this table.
            RuleBaseList ruleBases = Connection.RuleBases[FC];
            // Rule bases registered for this class are removed from the connection.
            foreach (RuleBase ruleBase in ruleBases)
            {
                Connection.RuleBases.Remove(ruleBase);
            }

            // The physical table is dropped last, after all registry rows; views are left in
            // place.
            if (FC.ITable != null && !FC.ITable.IsView)
            {
                // Drop the actual table.
                FC.ITable.Drop(true);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="childFeatureClass"></param>
        /// <param name="fidParent"></param>
        /// <param name="errorValue"></param>
        [CanBeNull]
        protected virtual Polygon CreatePolygonGeometry(FeatureClass childFeatureClass, long fidParent, out string errorValue)
        {
            // Selects the child lines whose FID_PARENT equals the compound's FID.
            var childTable = new QTable(childFeatureClass.Name);
            var fidParentAttribute = new QField(childTable, "FID_PARENT");
            IEnumerable<Feature> childFeatures = childFeatureClass.GetFeatures(fidParentAttribute == fidParent);
            // No children leaves the compound without geometry and sets the no-child message.
            if (childFeatures.ToFeatureList().Count == 0)
            {
                errorValue = Resources.CompoundNoChild;
                return null;
            }

            // Check if all the geometries are valid. If not, return null
            foreach (var childFeature in childFeatures)
            {
                // Any child that is not a line string with at least two points aborts the build,
                // and its FID appears in the message.
                if (!IsValidLineFeature(childFeature))
                {
                    errorValue = String.Format(Resources.InvalidGeometryFound, childFeature.FID);
                    return null;
                }
            }

            // isLoops collects finished closed rings, notLoops holds the open chain being walked,
            // and handledFids marks children already used.
            var isLoops = new List<LineString>();
            var notLoops = new List<LineString>();
            var handledFids = new List<long>();
            // The message defaults to the no-error text and is overwritten only when a check
            // fails.
            errorValue = Resources.CompoundNoError;
            double tolerance = childFeatureClass.Tolerance;

            // First handle the lines that are loops
            foreach (var childFeature in childFeatures)
            {
                long childFid = childFeature.FID;
                if (handledFids.Contains(childFid))
                {
                    continue;
                }
                handledFids.Add(childFid);

                var lineString = (LineString)childFeature.Geometry;
                Line2D line = lineString.ToLine2D();
                // A child that is already closed is a ring on its own.
                if (line.IsLoop)
                {
                    isLoops.Add(lineString);
                    continue;
                }

                // Add child polyline to line list
                notLoops.Add(lineString);

                // Now find the connected lines and connect them...
                LinePoint startLinePoint = lineString.StartPoint;
                // Walks a chain from this open line. Each step needs exactly one unhandled child
                // touching the current end point: none gives the not-connected error and more than
                // one gives the too-many-lines error, each reporting the last FID. The chain
                // closes when a piece ends at the start point.
                var found = false;
                long prevChildFid = childFid;
                while (!found)
                {
                    // There should be one and only one line that connects to the end of this line
                    IList<Feature> connectedLines = GetConnectedLines(childFeatures, lineString, handledFids, tolerance);
                    if (connectedLines.Count == 0)
                    {
                        errorValue = string.Format(Resources.CompoundNotConnected, prevChildFid);
                        return null;
                    }
                    if (connectedLines.Count > 1)
                    {
                        errorValue = string.Format(Resources.CompoundTooManyLines, prevChildFid);
                        return null;
                    }

                    Feature connectedLineFeature = connectedLines[0];
                    var connectedLinestring = (LineString)connectedLineFeature.Geometry;
                    // A piece whose end touches the current end is reversed, so the chain runs
                    // forward. Example: A (0,0)->(10,0), B (10,10)->(10,0), C (10,10)->(0,0). B is
                    // reversed to (10,0)->(10,10), C then follows unchanged, and C's end (0,0)
                    // meets A's start, so A+B+C become one ring.
                    if (connectedLinestring.EndPoint.Tolerance2DEquals(lineString.EndPoint, tolerance))
                    {
                        // Reverse the connected lines so they are oriented in the right way
                        connectedLinestring.Reverse();
                    }

                    notLoops.Add(connectedLinestring);

                    if (startLinePoint.Tolerance2DEquals(connectedLinestring.EndPoint, tolerance))
                    {
                        //merge all LineStrings and put it on the isLoops list.
                        LineString mergedLine = GetMergedLine(notLoops);
                        // The merged ring moves to isLoops and the chain is cleared, so the next
                        // open child starts a new chain.
                        isLoops.Add(mergedLine);
                        notLoops.Clear();
                        // add to list of done childs
                        handledFids.Add(connectedLineFeature.FID);
                        found = true;
                    }
                    else
                    {
                        lineString = connectedLinestring;
                        prevChildFid = connectedLineFeature.FID;
                        // add to list of handled Fids to prevent double processing
                        handledFids.Add(prevChildFid);
                    }
                }
            }

            // Now, figure out what the holes are
            if (isLoops.Count <= 0)
            {
                // With no rings, null is returned while the message still holds the no-error text.
                return null;
            }

            // Identify the loop forming the outer boundary
            LineString firstLinestring = isLoops[0];
            Line2D firstLine = firstLinestring.ToLine2D();
            int minXmaxYIndex = 0;
            for (int i = 1; i < isLoops.Count; i++)
            {
                LineString lineString = isLoops[i];
                Line2D line = lineString.ToLine2D();
                if (line.IsInTolerance(firstLine, Tolerance.Create(tolerance)))
                {
                    firstLinestring = lineString;
                    firstLine = line;
                    minXmaxYIndex = i;
                }
            }

            // Orient this so it goes clockwise
            double area = firstLine.CalculateLoopArea();
            // A negative loop area reverses the boundary, while holes below are reversed on a
            // positive area, so the boundary and holes end up with opposite orientation.
            if (area < 0)
            {
                firstLinestring.Reverse();
            }
            var polygon = new Polygon2D(firstLinestring.ToLine2D());

            // Remove the line string containing the boundary, so the list of loops are all the holes
            isLoops.RemoveAt(minXmaxYIndex);

            // We only add single ring holes. More than one Feature are not allowed not be connected, but just because it is a hole,
            // if is not guaranteed to be completely inside the outer boundary.
            foreach (LineString hole in isLoops)
            {
                // Every remaining ring is treated as a hole, one ring per hole.
                area = hole.ToLine2D().CalculateLoopArea();
                if (area > 0)
                {
                    hole.Reverse();
                }
                try
                {
                    polygon.AddInnerRing(hole.ToLine2D());
                }
                catch (InvalidPolygonGeometryException invalidPolygonException)
                {
                    // A hole the polygon refuses ends the build with the exception's message and
                    // no geometry.
                    errorValue = invalidPolygonException.Message;
                    return null;
                }
            }

            return polygon.ToPolygon();
        }

        /// <summary>
        /// </summary>
        /// <param name="childFeatureClass"></param>
        /// <param name="fidParent"></param>
        /// <param name="errorValue"></param>
        [CanBeNull]
        protected virtual LineString CreateLineStringGeometry(FeatureClass childFeatureClass, long fidParent, out string errorValue)
        {
            var childTable = new QTable(childFeatureClass.Name);
            var fidParentAttribute = new QField(childTable, "FID_PARENT");
            // Children are read into a list once, so the ordered loop below can index them.
            IEnumerable<Feature> childFeatureEnum = childFeatureClass.GetFeatures(fidParentAttribute == fidParent);
            FeatureList childFeatures = childFeatureEnum.ToFeatureList();
            foreach (var childFeature in childFeatures)
            {
                // Validity is checked before emptiness; an invalid child aborts with its FID in
                // the message.
                if (!IsValidLineFeature(childFeature))
                {
                    errorValue = String.Format(Resources.InvalidGeometryFound, childFeature.FID);
                    return null;
                }
            }

            if (childFeatures.Count == 0)
            {
                errorValue = Resources.CompoundNoChild;
                return null;
            }

            errorValue = Resources.CompoundNoError;
            double tolerance = childFeatureClass.Tolerance;


            // The first child seeds the line. Each later child, in list order, is tested once
            // against the current ends in four cases: end-start appends, end-end reverses then
            // appends, start-start reverses then prepends, and start-end prepends.
            var firstFeature = childFeatures[0];
            LineString masterGeom = (LineString)firstFeature.Geometry;
            var exceptFids = new List<long>();

            for (int i = 1; i < childFeatures.Count; i++)
            {
                var f = childFeatures[i];
                var currentGeom = (LineString)f.Geometry;
                // Example: master (0,0)->(5,0) and child (5,0)->(9,0) give (0,0)->(9,0), with the
                // shared point replaced by a midpoint. A child that touches neither end when its
                // turn comes is listed as unconnected, even if a later child would have linked it.
                if (masterGeom.EndPoint.Tolerance2DEquals(currentGeom.StartPoint, tolerance))
                {
                    //master.End equals current.Start -> append Linestring
                    AppendLineString(masterGeom, currentGeom);
                }
                else if (masterGeom.EndPoint.Tolerance2DEquals(currentGeom.EndPoint, tolerance))
                {
                    //master.End equals current.End -> reverse current and append LineString
                    currentGeom.Reverse();
                    // Reversing changes the child geometry object itself.
                    AppendLineString(masterGeom, currentGeom);
                }
                else if (masterGeom.StartPoint.Tolerance2DEquals(currentGeom.StartPoint, tolerance))
                {
                    //master.Start equals current.Start -> reverse current and insert LineString before master
                    currentGeom.Reverse();
                    // Prepending is done by appending the master onto the reversed child and then
                    // making the child the master.
                    AppendLineString(currentGeom, masterGeom);
                    masterGeom = currentGeom;
                }
                else if (masterGeom.StartPoint.Tolerance2DEquals(currentGeom.EndPoint, tolerance))
                {
                    //master.Start equals current.End -> insert LineString before master
                    AppendLineString(currentGeom, masterGeom);
                    masterGeom = currentGeom;
                }
                else
                {
                    //no match at all -> add to exception list
                    exceptFids.Add(f.FID);
                }
            }
            if (exceptFids.Count > 0)
            {
                // Unconnected FIDs are appended to the message separated by commas, for example
                // "...7, 9", yet the partly joined line is still returned.
                var sb = new StringBuilder(Resources.CompoundSlaveLineNotConnected);
                for (int i = 0; i < exceptFids.Count; i++)
                {
                    sb.Append(exceptFids[i]);
                    sb.Append(i == exceptFids.Count - 1 ? "" : ", ");
                }
                errorValue = sb.ToString();
            }
            return masterGeom;
        }

        /// <summary>
        /// </summary>
        /// <param name="compound"></param>
        /// <param name="geometry"></param>
        /// <param name="errorValue"></param>
        protected virtual bool UpdateCompoundParent([NotNull]Feature compound, [CanBeNull]Polygon geometry, string errorValue)
        {
            if (compound == null)
            {
                throw new ArgumentNullException("compound");
            }
            // Without the AREA column or the error column, nothing is written and the method
            // returns false.
            Attribute areaAttribute = compound.Attributes[CommonFeatureClass.DEFAULT_AREA_COLUMN];
            Attribute errorAttribute = compound.Attributes[CommonFeatureClass.INVALID_GEOMETRY_ERROR_COLUMN];

            if (areaAttribute == null || errorAttribute == null)
            {
                return false;
            }

            // A null geometry clears both the geometry and the area, but the error text is still
            // stored.
            if (geometry == null)
            {
                compound.Geometry = null;
                areaAttribute.Value = null;
            }
            else
            {
                compound.Geometry = geometry;
                Polygon2D polygon = geometry.ToPolygon2D();
                // The area is computed on the 2D form of the polygon.
                areaAttribute.Value = polygon.CalculateArea();
            }
            errorAttribute.Value = errorValue;

            // The result comes from the feature's own class update.
            return compound.FeatureClass.UpdateFeature(ref compound);
        }

        /// <summary>
        /// </summary>
        /// <param name="compound"></param>
        /// <param name="geometry"></param>
        /// <param name="errorValue"></param>
        protected virtual bool UpdateCompoundParent([NotNull] Feature compound, [CanBeNull] LineString geometry, string errorValue)
        {
            if (compound == null)
            {
                throw new ArgumentNullException("compound");
            }

            // Uses the same dimension rule as ConvertToCompoundFeatureClass: LENGTH2D when the
            // dimension count is not 2, otherwise LENGTH.
            Attribute lengthAttribute = FC.Dimensions != 2 ? compound.Attributes[CommonFeatureClass.DEFAULT_LENGTH2D_COLUMN] : compound.Attributes[CommonFeatureClass.DEFAULT_LENGTH_COLUMN];
            Attribute errorAttribute = compound.Attributes[CommonFeatureClass.INVALID_GEOMETRY_ERROR_COLUMN];

            if (lengthAttribute == null || errorAttribute == null)
            {
                return false;
            }

            if (geometry == null)
            {
                compound.Geometry = null;
                lengthAttribute.Value = null;
            }
            else
            {
                compound.Geometry = geometry;
                Line2D line = geometry.ToLine2D();
                // The length is measured on the 2D line; LENGTH3D is not written here.
                lengthAttribute.Value = line.CalculateLength();
            }
            errorAttribute.Value = errorValue;

            return compound.FeatureClass.UpdateFeature(ref compound);
        }

        /// <summary>
        /// Checks if passed feature is a valid Line feature.
        /// This might be such a case if (geometry is not null) and (geometry is LineString) and (it has at least two points)
        /// </summary>
        /// <param name="lineFeature">Line feature to check</param>
        /// <returns><c>true</c> if feature is line feature; otherwise, <c>false</c></returns>
        protected virtual bool IsValidLineFeature(Feature lineFeature)
        {
            Geometry geometry = lineFeature.Geometry;
            if (ReferenceEquals(lineFeature, geometry))
            {
                return false;
            }

            // A null geometry or any type other than LineString fails the check.
            var lineStringGeom = geometry as LineString;
            if (lineStringGeom == null)
            {
                // geometry must be valid geometry
                // geometry must be of type LINESTRING
                return false;
            }
            // A line needs at least two points; for example, a single-point line string is
            // rejected.
            if (lineStringGeom.Count < 2)
            {
                // geometry must have two or more points
                return false;
            }
            return true;
        }

        /// <summary>
        /// </summary>
        /// <param name="lineFeatures"></param>
        /// <param name="lineString"></param>
        /// <param name="exceptFids"></param>
        /// <param name="tolerance"></param>
        protected virtual List<Feature> GetConnectedLines(IEnumerable<Feature> lineFeatures, LineString lineString, System.Collections.Generic.List<long> exceptFids, double tolerance)
        {
            // Candidates are unhandled features whose start or end point lies within tolerance, in
            // 2D, of the given line's end point. The line just used is in exceptFids, so it never
            // matches itself.
            var connectedLineFeatureList = new List<Feature>();
            foreach (var tmpLineFeature in lineFeatures)
            {
                if (exceptFids.Contains(tmpLineFeature.FID))
                {
                    continue;
                }

                // The cast relies on every child having passed IsValidLineFeature before the walk.
                var candidateLineString = (LineString)tmpLineFeature.Geometry;
                if (lineString.EndPoint.Tolerance2DEquals(candidateLineString.StartPoint, tolerance)
                    || lineString.EndPoint.Tolerance2DEquals(candidateLineString.EndPoint, tolerance))
                {
                    connectedLineFeatureList.Add(tmpLineFeature);
                }
            }
            return connectedLineFeatureList;
        }

        /// <summary>
        /// Merges a list of ordered LineStrings into one single LineString  
        /// </summary>
        /// <param name="lineStrings">List containing ordered lineStrings</param>
        /// <returns>merged LineString. Not an array, each LineSegment contains the last end point as new segment is appended to new point list, 
        /// because this is the begin of the next LineSegment in the original LineString. So a mid point between this two points is calculated, 
        /// but if both lines have Interpretation.CONTROL set, the interpretation of the end point is Interpretation.CONTROL.</returns>
        protected virtual LineString GetMergedLine(ICollection<LineString> lineStrings)
        {
            // The first line is copied whole, and each later one is joined with AppendLineString,
            // so the input must already run head to tail in order.
            var mergedLine = new LineString();
            bool first = true;

            foreach (LineString childGeom in lineStrings)
            {
                if (first)
                {
                    mergedLine.AddRange(childGeom);
                    first = false;
                }
                else
                {
                    AppendLineString(mergedLine, childGeom);
                }
            }
            return mergedLine;
        }

        /// <summary>
        /// Appends the points of <paramref name="append"/> to <paramref name="target"/> as a LineSegment.
        /// </summary>
        /// <param name="target">LineString where the second LineString is appended.</param>
        /// <param name="append">LineString that is appended to the target.</param>
        protected void AppendLineString(LineString target, LineString append)
        {
            // Joins two lines by replacing the target's last point with the midpoint of that point
            // and the appended line's first point, averaging X, Y and Z. The appended line's
            // points are then added from index 1 onward, so n + m points become n + m - 1.
            // Example: end (10,0,0) and start (10.02,0,0) give (10.01,0,0).
            LinePoint lastLinePoint = target.EndPoint;
            LinePoint firstLinePoint = append.StartPoint;
            var middle = new LinePoint((lastLinePoint.X + firstLinePoint.X) * 0.5,
                (lastLinePoint.Y + firstLinePoint.Y) * 0.5,
                (lastLinePoint.Z + firstLinePoint.Z) * 0.5);
            // An arc midpoint at the target end followed by a straight start keeps the arc
            // midpoint; in every other case the appended start's interpretation is used.
            if (lastLinePoint.Interpretation == Interpretations.ArcMidpoint && firstLinePoint.Interpretation == Interpretations.Straight)
            {
                middle.Interpretation = Interpretations.ArcMidpoint;
            }
            else
            {
                middle.Interpretation = firstLinePoint.Interpretation;
            }

            // Only the target changes; the appended line is read but left as it was.
            target[target.Count - 1] = middle;
            for (int i = 1; i < append.Count; i++)
            {
                target.Add(append[i]);
            }
        }

        #endregion
    }
}
