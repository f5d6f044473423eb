using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Exception;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// Converts a model FC which was loaded using the t&amp;fc model load process.
    /// </summary>
    public class ModelTableConverter
    {
        #region Constants

        /// <summary>
        /// The SQL statement used to update rows.
        /// </summary>
        private const string updateSql = "UPDATE {0} SET {1} WHERE {2} = :{3}";

        /// <summary>
        /// A fragment of an SQL statement used to set as specified attribute.
        /// </summary>
        /// <remarks>
        /// <para>Exfes.Arguments:<list type="1"><item><term>0</term><description>The name of the attribute to set.</description></item></list></para>
        /// </remarks>
        private const string updateSqlFragmentToSet = "{0} = :{0}";

        /// <summary>
        /// The SQL statement used to select reference records based on a source table and a field name.
        /// </summary>
        /// <remarks>
        /// <para>Exfes.Arguments:<list type="1"><item><term>0</term><description>The name of the source table.</description></item><item><term>1</term><description>The field used to find the reference records.</description></item></list></para>
        /// </remarks>
        private const string findReferenceRecordsSql = "SELECT tb_ref.id, tb_ref_fld.field_value\nFROM tb_ref tb_ref\nINNER JOIN tb_ref_fld tb_ref_fld ON (tb_ref.id = tb_ref_fld.ref_id)\nWHERE tb_ref.table_name = '{0}' AND tb_ref_fld.field_name = '{1}'";

        /// <summary>
        /// The SQL statement used to copy a value from one attribute to another
        /// </summary>
        /// <remarks>
        /// <para>Exfes.Arguments:<list type="1"><item><term>0</term><description>The table name.</description></item><item><term>1</term><description>The destination attribute.</description></item><item><term>2</term><description>The source attribute.</description></item></list></para>
        /// </remarks>
        private const string copyValueSql = "UPDATE {0} set {1} = {2}";

        /// <summary>
        /// SQL used to determine the number of records in a table.
        /// </summary>
        /// <remarks>
        /// <para>Exfes.Arguments:<list type="1"><item><term>0</term><description>The name of the table.</description></item></list></para>
        /// </remarks>
        private const string recordCountSql = "SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// The table containing reference field informnation.
        /// </summary>
        private const string referenceFieldTableName = "TB_REF_FLD";

        /// <summary>
        /// The name of the attribute which identifies to which feature a reference information is associated.
        /// </summary>
        private const string ATTR_REF_ID = "REF_ID";

        /// <summary>
        /// The name of the attribute which contains reference field names.
        /// </summary>
        private const string ATTR_FIELD_NAME = "FIELD_NAME";

        /// <summary>
        /// The name of the attribute which contains the actual value in a reference record.
        /// </summary>
        private const string ATTR_FIELD_VALUE = "FIELD_VALUE";

        /// <summary>
        /// The name of the attribute which contains job versions.
        /// </summary>
        private const string ATTR_JOB_VERSION = "JOB_VERSION";

        /// <summary>
        /// The name of the parameter used with <see cref="refFieldSearchClause"/>.
        /// </summary>
        private const string refFieldSearchClauseParemeterName = "refRecId";

        /// <summary>
        /// The predicate used to find specific reference records.
        /// </summary>
        private const string refFieldSearchClause = "REF_ID = :refRecId";

        #endregion // Constants

        #region Fields

        /// <summary>
        /// Used to send notification messages.
        /// </summary>
        private readonly GenericDelegate<string> updateMessageDelegate;

        /// <summary>
        /// The connection for updating the datasource.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// The name of the main feature class.
        /// </summary>
        private readonly string mainFcName;

        /// <summary>
        /// The name feature class which contains the model attributes.
        /// </summary>
        private readonly string modelFcName;

        /// <summary>
        /// The attributes which are not to be added to the main feature class.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> attributesToDrop;

        /// <summary>
        /// The attributes which are not to be copied to the main feature class.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> attributesToNotCopy;

        /// <summary>
        /// The attributes which are not to be created in the main feature class.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> attributesToNotCreate;
       

        /// <summary>
        /// An optional model name attribute in the model fc which is to be renamed.
        /// </summary>
        private string oldModelNameAttribute = null;

        /// <summary>
        /// An optional new model name attribute in the main fc.
        /// </summary>
        private string modelNameAttribute = null;

        /// <summary>
        /// Name of the attribute in the model fc which identifies the relation parent.
        /// </summary>
        private string parentAttributeName = "FID";

        /// <summary>
        /// Name of the attribute in the model fc which identifies the relation child.
        /// </summary>
        private string childAttributeName = "FID_MODEL";

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ModelTableConverter"/> instance.
        /// </summary>
        /// <param name="connection">The connection for updating the datasource.</param>
        /// <param name="mainFcName">The name of the main feature class.</param>
        /// <param name="modelFcName">The name of the loaded model table.</param>
        /// <param name="updateMessageDelegate">Used to send notification messages.</param>
        internal ModelTableConverter(TBConnection connection,string mainFcName,string modelFcName,GenericDelegate<string> updateMessageDelegate)
        {
            if (connection == null) {
                throw new ArgumentNullException("connection");
            }

            if (mainFcName == null) {
                throw new ArgumentNullException("mainFcName");
            }

            if (modelFcName == null) {
                throw new ArgumentNullException("modelFcName");
            }

            this.connection = connection;
            this.mainFcName = mainFcName;
            this.modelFcName = modelFcName;
            this.updateMessageDelegate = updateMessageDelegate;

            // All three sets share a case-insensitive comparer, so attribute names match
            // regardless of case.
            attributesToDrop = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(new AttributeNameEqualityComparer());
            attributesToNotCopy = attributesToDrop.Clone();
            attributesToNotCreate = attributesToDrop.Clone();
        }
        

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// The attributes which are not to be added to the main feature class.
        /// </summary>
        public Autodesk.Map.IM.Collections.Generic.HashSet<string> AttributesToDrop
        {
            get {
                return attributesToDrop;
            }
        }

        /// <summary>
        /// The attributes which are not to be copied to the main feature class.
        /// </summary>
        public Autodesk.Map.IM.Collections.Generic.HashSet<string> AttributesToNotCopy
        {
            get {
                return attributesToNotCopy;
            }
        }

        /// <summary>
        /// The attributes which are not to be created in the main feature class.
        /// </summary>
        public Autodesk.Map.IM.Collections.Generic.HashSet<string> AttributesToNotCreate
        {
            get {
                return attributesToNotCreate;
            }
        }
        

        /// <summary>
        /// An optional model name attribute in the model fc which is to be renamed.
        /// </summary>
        public string OldModelNameAttribute
        {
            get {
                return oldModelNameAttribute;
            }
            set {
                oldModelNameAttribute = value;
            }
        }

        /// <summary>
        /// An optional new model name attribute in the main fc.
        /// </summary>
        public string NewModelNameAttribute
        {
            get {
                return modelNameAttribute;
            }
            set {
                modelNameAttribute = value;
            }
        }

        /// <summary>
        /// The name of the attribute in the model fc which identifies the relation parent.
        /// </summary>
        /// <remarks>
        /// <para>Defaults to <code>FID</code>.</para>
        /// </remarks>
        public string ParentAttributeName
        {
            get {
                return parentAttributeName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("parentAttributeName");
                }

                parentAttributeName = value;
            }
        }

        /// <summary>
        /// The name of the attribute in the model fc which identifies the relation child.
        /// </summary>
        /// <remarks>
        /// <para>Defaults to <code>FID_MODEL</code>.</para>
        /// </remarks>
        public string ChildAttributeName
        {
            get {
                return childAttributeName;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("childAttributeName");
                }

                childAttributeName = value;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Performs all steps needed to convert the loaded model table. Errors during the updates will
        /// be thrown.
        /// </summary>
        [DelegationMethod]
        public void Convert()
        {
            AddAttributesToMainFc();

            UpdateValuesOfMainFc();

            UpdateModelFc();
        }

        /// <summary>
        /// Adds attributes of the loaded the target feature class.
        /// </summary>
        /// <remarks>
        /// <para>Also adds relations of the loaded table if such relations have a
        /// foreign key of the target table as an attribute.</para>
        /// </remarks>
        private void AddAttributesToMainFc()
        {
            FeatureClass modelFc = connection.FeatureClasses[modelFcName];
            if (modelFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,modelFcName));
            }

            FeatureClass mainFc = connection.FeatureClasses[mainFcName];
            if (mainFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,mainFcName));
            }

            AttributeNameEqualityComparer attrNameEqualityComparer = new AttributeNameEqualityComparer();

            int attrAddCount = 0;
            List<Attribute> modelAttributes = new List<Attribute>();

            // add attributes to main fc as necessary:
            foreach (Attribute sourceAttribute in modelFc.Attributes) {
                // The model name attribute and excluded names are never created on the main class;
                // the primary key and job version column already belong to every class.
                if (sourceAttribute.IsPrimaryKey ||
                    attrNameEqualityComparer.Equals(sourceAttribute.Name,ATTR_JOB_VERSION) ||
                    attrNameEqualityComparer.Equals(sourceAttribute.Name,modelNameAttribute) ||
                    attributesToDrop.Contains(sourceAttribute.Name) ||
                    attributesToNotCreate.Contains(sourceAttribute.Name)) {

                    continue;
                }

                
                modelAttributes.Add(sourceAttribute);

                Attribute targetAttribute = mainFc.Attributes[sourceAttribute.Name];
                if (targetAttribute != null) {
                    // An existing main column must be able to hold every model value, otherwise
                    // the conversion stops before any relation or value is changed.
                    if (!IsCompatible(sourceAttribute,targetAttribute)) {
                        throw new StructureUpdateException(string.Format(Resources.errorAttributeDifferentDataType3,sourceAttribute.Name,mainFc.Name,modelFc.Name));
                    }
                } else {
                    ++attrAddCount;
                    targetAttribute = CreateAttribute(sourceAttribute,mainFc);
                }
            }

            if (attrAddCount > 0) {
                updateMessageDelegate.Invoke(string.Format(Resources.msgAttributesAddedTo1,mainFc.Name));
            }

            // make relations as necessary:
            foreach (Attribute modelAttribute in modelAttributes) {
                // Only model relations whose child column is one of the attributes carried over
                // are repeated on the main class.
                foreach (Relation r in connection.Relations[modelFcName,false,true]) {
                    if (attrNameEqualityComparer.Equals(modelAttribute.Name,r.ChildColumnName)) {
                        bool relationAlreadyExists = false;
                        // The attribute is read from the main class, where the first loop has
                        // either found or created it.
                        Attribute attr = mainFc.Attributes[modelAttribute.Name];

                        foreach (Relation relation in connection.Relations[mainFcName,false,true]) {
                            if (attrNameEqualityComparer.Equals(modelAttribute.Name,relation.ChildColumnName) && 
                                string.Equals(r.ParentTableName,relation.ParentTableName,StringComparison.InvariantCultureIgnoreCase) &&
                                attrNameEqualityComparer.Equals(r.ParentColumnName,relation.ParentColumnName)) {

                                relationAlreadyExists = true;
                                break;
                            }
                        }

                        if (!relationAlreadyExists) {
                            string relationType;
                            // Relation type "D" is recreated as "N"; every other type is copied
                            // unchanged.
                            if ("D".Equals(r.RelationType,StringComparison.InvariantCulture)) {
                                relationType = "N";
                            } else {
                                relationType = r.RelationType;
                            }
                            
                            Relation rel = new Relation(connection,mainFc.Name,attr.Name,r.ParentTableName,r.ParentColumnName,relationType);
                            connection.Relations.Add(rel);
                            updateMessageDelegate.Invoke(string.Format(Resources.msgRelationFromToAdded3,mainFc.Name,attr.Name,r.ParentTableName));
                        }
                    }  
                }
            }
        }

        /// <summary>
        /// Fills the main FC attributes using the loaded model table alonge with related reference informnation.
        /// </summary>
        /// <exception cref="StructureUpdateException">If either the main FC or the loaded model table could not be found.</exception>
        /// <exception cref="StructureUpdateException">If the value population failed.</exception>
        private void UpdateValuesOfMainFc()
        {
            FeatureClass modelFc = connection.FeatureClasses[modelFcName];
            if (modelFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,modelFcName));
            }

            FeatureClass mainFc = connection.FeatureClasses[mainFcName];
            if (mainFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,mainFcName));
            }

            AttributeNameEqualityComparer attrNameEqualityComparer = new AttributeNameEqualityComparer();

            // find the relation between main and model fc:
            Relation tableRel = null;
            // Only a relation from the main class to the model class on the configured parent and
            // child columns counts; if none exists, no values are copied and the relation column
            // is not removed.
            foreach (Relation r in connection.Relations[mainFc.Name,false,true]) {
                if (r.RelationBetweenFeatureClasses &&
                    r.ParentFeatureClass.Equals(modelFc) &&
                    attrNameEqualityComparer.Equals(r.ParentColumnName,parentAttributeName) &&
                    attrNameEqualityComparer.Equals(r.ChildColumnName,childAttributeName)) {

                    tableRel = r;
                    break;
                }
            }

            if (tableRel == null) {
                // Returning here also skips the reference record update and the column removal
                // below, so a second run after the column is gone does nothing in this step.
                return;
            }

            // polulate all feature attributes of the main fc using the loaded model table:
            List<string> attributesToUpdate = new List<string>();
            foreach (Attribute attr in modelFc.Attributes) {
                if (attr.IsPrimaryKey ||
                    attrNameEqualityComparer.Equals(attr.Name,ATTR_JOB_VERSION) ||
                    attributesToDrop.Contains(attr.Name) ||
                    attributesToNotCopy.Contains(attr.Name) ||
                    !mainFc.Attributes.Contains(attr.Name)) {

                    continue;
                }

                attributesToUpdate.Add(attr.Name);
            }

            if (attributesToUpdate.Count > 0) {
                StringBuilder flds = new StringBuilder();
                foreach (string attrName in attributesToUpdate) {
                    flds.Append(string.Format(updateSqlFragmentToSet,attrName));
                    flds.Append(", ");
                }
                // Every attribute appended ", " after its fragment, so cutting two characters
                // removes only the final separator; the list is non-empty here, so the length
                // never goes below zero.
                flds.Length -= 2;
                Connection conn = connection.Jobs.JobConnection;

                long modelCount = 0;
                // This counts rows of the main feature class, not of the model table; when the
                // main class is empty the row update and its message are skipped entirely.
                using (Command c2 = new Command(string.Format(recordCountSql,mainFc.Name),conn)) {
                    modelCount = System.Convert.ToInt64(c2.ExecuteScalar());
                }

                if (modelCount > 0) {
                    // update rows:
                    string sql = string.Format(updateSql,mainFc.Name,flds,tableRel.ChildColumnName,tableRel.ParentColumnName);
                    using (Command c = conn.CreateCommand()) {
                        c.CommandText = sql;

                        foreach (string attrName in attributesToUpdate) {
                            Attribute attr = modelFc.Attributes.Get(attrName);
                            c.Parameters.Add(new DataParameter(attrName,attr.DbDataType,System.Data.ParameterDirection.Input));
                        }
                        // The key parameter takes its name from the parent column, so it must not
                        // collide with a copied attribute name; the primary key is excluded from
                        // the list, which keeps the default FID name distinct.
                        c.Parameters.Add(new DataParameter(tableRel.ParentColumnName,DbDataType.Int64,System.Data.ParameterDirection.Input));
                        // The command is prepared once and reused for every model feature, with
                        // only the parameter values changing per row.
                        c.Prepare();

                        FeatureList features = modelFc.GetFeatures(false);
                        foreach (Feature f in features) {
                            foreach (string attrName in attributesToUpdate) {
                                Attribute attr = f.Attributes.Get(attrName);
                                c.Parameters[attrName].Value = attr.Value;
                            }

                            // A model feature that no main row points at updates nothing and
                            // raises no error.
                            c.Parameters[tableRel.ParentColumnName].Value = f.FID;
                            c.ExecuteNonQuery();
                        }
                    }

                    updateMessageDelegate.Invoke(string.Format(Resources.msgUpdatedValuesOf1,mainFc.Name));
                }
            } // end if (attributesToUpdate.Count > 0)

            // update associated reference information, if any:
            List<KeyValuePair<long,long>> modelReferenceRowIds = new List<KeyValuePair<long,long>>();
            // Reference records are looked up by the main class name and the relation child
            // column, so the field value is expected to hold a model feature id as text.
            string selectRefIdsSql = string.Format(findReferenceRecordsSql,mainFc.Name,tableRel.ChildColumnName);
            using (Command c = new Command(selectRefIdsSql,connection)) {
                using (DataReader reader = c.ExecuteReader()) {
                    while (reader.Read()) {
                        long refRecId = reader.GetInt64(0);
                        string posiblyFeatureId = reader.GetString(1);
                        long featureId;

                        // Values that are empty or do not parse as an integer are skipped;
                        // NumberStyles.Number also accepts group separators and a trailing ".0"
                        // style fraction only when it is zero.
                        if (!string.IsNullOrEmpty(posiblyFeatureId) && long.TryParse(posiblyFeatureId,System.Globalization.NumberStyles.Number,System.Globalization.CultureInfo.InvariantCulture,out featureId)) {
                            modelReferenceRowIds.Add(new KeyValuePair<long,long>(refRecId,featureId));
                        }
                    }
                }
            }

            if (modelReferenceRowIds.Count > 0) {
                try {
                    // select all relevant features of the model fc:
                    HashMap<long,Feature> modelTableFeatures = new HashMap<long,Feature>(EqualityComparers.Int64EqualityComparer.Instance);
                    foreach (KeyValuePair<long,long> pair in modelReferenceRowIds) {
                        modelTableFeatures.Put(pair.Value,null);
                    }

                    foreach (Feature feature in modelFc.GetFeatures(true,modelTableFeatures.Keys)) {
                        modelTableFeatures[feature.FID] = feature;
                    }

                    // work with reference information directly:
                    DBTable refInfoTable = new DBTable(connection,referenceFieldTableName);
                    // The field name map is rebuilt for each reference record and cleared at the
                    // end of the loop, so rows of one record never leak into the next.
                    HashMap<string,Row> tableReferenceFields = new HashMap<string,Row>(new AttributeNameEqualityComparer());

                    foreach (KeyValuePair<long,long> pair in modelReferenceRowIds) {
                        DataParameter[] pars = new DataParameter[] {new DataParameter(refFieldSearchClauseParemeterName,DbDataType.Int64,pair.Key,System.Data.ParameterDirection.Input)};

                        foreach (Row refFieldRow in refInfoTable.GetRows(refFieldSearchClause,pars)) {
                            // If two rows of one record share a field name, the later row
                            // overwrites the earlier in the map and only that one is updated or
                            // deleted.
                            tableReferenceFields.Put(refFieldRow.Attributes[ATTR_FIELD_NAME].ValueString,refFieldRow);
                        }

                        // update reference informnation of each feature using the values of each attribute of the model table:
                        Feature modelFeature;
                        if (modelTableFeatures.TryGetValue(pair.Value,out modelFeature) && modelFeature != null) {
                            foreach (Attribute modelAttr in modelFeature.Attributes) {
                                if (modelAttr.IsPrimaryKey ||
                                    attrNameEqualityComparer.Equals(modelAttr.Name,ATTR_JOB_VERSION) ||
                                    attributesToDrop.Contains(modelAttr.Name) ||
                                    !mainFc.Attributes.Contains(modelAttr.Name)) {
                                    continue;
                                }

                                Row list;
                                if (tableReferenceFields.TryGetValue(modelAttr.Name,out list)) {
                                    // An existing reference row for a no-copy attribute is left
                                    // untouched, but a missing one is still created with the model
                                    // value.
                                    if (!attributesToNotCopy.Contains(modelAttr.Name)) {
                                        list.Attributes[ATTR_FIELD_VALUE].Value = modelAttr.Value;
                                        refInfoTable.UpdateRow(ref list);
                                    }
                                } else {
                                    // populate a new reference record since there was no entry for this attribute:
                                    list = refInfoTable.CreateRow();
                                    list.Attributes[ATTR_REF_ID].Value = pair.Key;
                                    list.Attributes[ATTR_FIELD_NAME].Value = modelAttr.Name;
                                    list.Attributes[ATTR_FIELD_VALUE].Value = modelAttr.Value;
                                    refInfoTable.InsertRow(ref list);
                                }
                            }
                        }

                        // remove reference information of relation attribute:
                        Row relationReferenceInfo;
                        if (tableReferenceFields.TryGetValue(tableRel.ChildColumnName,out relationReferenceInfo)) {
                            // The reference row holding the relation link is removed because the
                            // relation column itself is dropped from the main class below.
                            refInfoTable.DeleteRow(relationReferenceInfo);
                        }

                        tableReferenceFields.Clear();
                    }
                } finally {
                    // The cached reference rows are reset even when an update fails, since the
                    // table was edited directly instead of through that cache.
                    connection.ReferenceRows.Reset();
                }

                updateMessageDelegate.Invoke(string.Format(Resources.msgUpdatedReferenceRecordsOf1,mainFc.Name));
            } // end if (modelReferenceRowIds.Count > 0)

            // everything done so far would fail if we were to delete columns any sooner:
            Attribute relationAttribute = mainFc.Attributes[tableRel.ChildColumnName];
            mainFc.Attributes.Remove(relationAttribute);
            updateMessageDelegate.Invoke(string.Format(Resources.msgAttributeRemoved2,relationAttribute.Name,mainFc.Name));
        }

        /// <summary>
        /// Updates model FC.
        /// </summary>
        private void UpdateModelFc()
        {
            FeatureClass modelFc = connection.FeatureClasses[modelFcName];
            if (modelFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,modelFcName));
            }

            FeatureClass mainFc = connection.FeatureClasses[mainFcName];
            if (mainFc == null) {
                throw new StructureUpdateException(string.Format(Resources.errorFeatureClassNotExist1,mainFcName));
            }

            // cater for renamed model name attribute:
            if (oldModelNameAttribute != null && modelNameAttribute != null) {
                Attribute oldModelNameAttr = modelFc.Attributes[oldModelNameAttribute];

                if (oldModelNameAttr != null) {
                    Attribute modelNameAttr = modelFc.Attributes[modelNameAttribute];

                    // copy new model name values if necessary:
                    if (oldModelNameAttr != modelNameAttr) {
                        if (modelNameAttr == null) {
                            modelNameAttr = CreateAttribute(oldModelNameAttr,modelNameAttribute,modelFc);
                        }

                        string sql = string.Format(copyValueSql,modelFc.Name,modelNameAttribute,oldModelNameAttribute);
                        using (Command cmd = new Command(sql,connection.Jobs.JobConnection)) {
                            cmd.ExecuteNonQuery();
                        }

                        updateMessageDelegate.Invoke(string.Format(Resources.msgUpdatedValueOf2,modelFc.Name,modelNameAttr.Name));
                    }
                }
            }

            // remove all attributes in model table which we don't want:
            foreach (string attrName in attributesToDrop) {
                Attribute attr = modelFc.Attributes[attrName];
                if (attr != null) {
                    modelFc.Attributes.Remove(attr);
                    updateMessageDelegate.Invoke(string.Format(Resources.msgAttributeRemoved2,attr.Name,modelFc.Name));
                }
            }

            // fc.tb_model = tb_model.model_id
            if (mainFc.ModelFeatureClassID != modelFc.ID) {
                mainFc.ModelFeatureClassID = modelFc.ID;
                mainFc.Update();

                updateMessageDelegate.Invoke(string.Format(Resources.msgMadeFcModelFcOf2,modelFc.Name,mainFc.Name));
            }
        }

        /// <summary>
        /// Creates an attribute in a feature class using properties of a template attribute.
        /// </summary>
        /// <param name="template">The attribute to use as a template.</param>
        /// <param name="fc">The feature class to create a new attribute in.</param>
        /// <returns>Returns the created attribute.</returns>
        private Attribute CreateAttribute(Attribute template, FeatureClass fc)
        {
            return CreateAttribute(template,template.Name,fc);
        }

        /// <summary>
        /// Creates an attribute in a feature class using properties of a template attribute.
        /// </summary>
        /// <param name="template">The attribute to use as a template.</param>
        /// <param name="name">The name of the created attribute.</param>
        /// <param name="fc">The feature class to create a new attribute in.</param>
        /// <returns>Returns the created attribute.</returns>
        private Attribute CreateAttribute(Attribute template, string name, FeatureClass fc)
        {
            if (template == null) {
                throw new ArgumentNullException("template");
            }

            if (name == null) {
                throw new ArgumentNullException("name");
            }

            if (fc == null) {
                throw new ArgumentNullException("fc");
            }

            // A name already present in the class is rejected, so callers must check for an
            // existing column first.
            if (fc.Attributes.Contains(name)) {
                throw new ArgumentOutOfRangeException("name");
            }

            Attribute attr = new Attribute(fc,name,template.Type);
            attr.Caption = template.Caption;
            attr.Default = template.Default;
            attr.Description = template.Description;
            attr.Length = template.Length;
            attr.Nullable = template.Nullable;
            attr.Precision = template.Precision;
            attr.Scale = template.Scale;
            // The unit is copied only when the new attribute's unit is already known.
            if (attr.Unit.Unit != Data.UnitSupport.MeasuringUnit.Unknown)
                attr.UnitID = (long)template.Unit.Unit;
             

            fc.Attributes.Add(attr);

            return attr;
        }

        /// <summary>
        /// Determines whether a column can contain all values from another column.
        /// </summary>
        /// <param name="source">The column to look at.</param>
        /// <param name="target">The column to be contained in.</param>
        /// <returns>Returns true if the target column can contain all values of the source column, otherwise it returns false.</returns>
        private bool IsCompatible(Attribute source, Attribute target)
        {
            // target nullable, source not nullable (ok)
            // target not nullable; source nullable (not)
            // datatypes don't match? -> (not)

            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (target == null) {
                throw new ArgumentNullException("target");
            }

            // A nullable source cannot go into a non-nullable target, while the opposite direction
            // is accepted.
            if (source.Nullable && !target.Nullable) {
                return false;
            }

            switch (source.Type)
            {
                case DataType.Number:
                    // The integer digits and the scale must both fit, e.g. source (8,2) fits
                    // target (10,3): 6 <= 7 and 2 <= 3, while target (10,1) fails on scale.
                    return (target.Type == DataType.Number) &&
                        (source.Precision - source.Scale <= target.Precision - target.Scale) &&
                        (source.Scale <= target.Scale);

                case DataType.Char:
                case DataType.CaselessChar:
                    // Char and caseless char are treated as interchangeable as long as the target
                    // is at least as long.
                    return (target.Type == DataType.Char || target.Type == DataType.CaselessChar) &&
                        source.Length <= target.Length;

                default:
                    return source.Type == target.Type;
            }
        }
        #endregion // Methods

        private class AttributeNameEqualityComparer : IEqualityComparer<string>
        {
            #region IEqualityComparer<string> Members
            public bool Equals(string x, string y)
            {
                return string.Equals(x,y,StringComparison.InvariantCultureIgnoreCase);
            }

            /// <summary>
            /// Hashes use the upper-invariant form so that names equal under the case-insensitive
            /// comparison share a hash; null gets a fixed value.
            /// </summary>
            public int GetHashCode(string obj)
            {
                if (obj == null) {
                    return -313888767;
                }

                return obj.ToUpperInvariant().GetHashCode();
            }
            #endregion
        }
    }
}
