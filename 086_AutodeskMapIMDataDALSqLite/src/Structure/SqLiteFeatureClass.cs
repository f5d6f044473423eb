using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure
{
    /// <summary>
    /// Implements the feature class for sqlite
    /// </summary>
    public class SqLiteFeatureClass : CommonFeatureClass 
    {
        private const string biTriggerName = "{0}_BI_FID";
        /// <summary>
        /// The insert trigger fires only when FID is -1. It bumps the shared TB_UFID_S counter,
        /// reinserts the row with the pre-increment value as FID, and raise(ignore) drops the
        /// original row. {1} and {2} must list every non-key column in the same order, or the
        /// copied row loses values.
        /// </summary>
        private const string biTriggerSql =
            "create trigger {0}_BI_FID before insert on {0} for each row\r\n" +
            "when new.FID = -1\r\n" +
            "begin\r\n" +
            "  update TB_SEQUENCE_EMULATION set NEXT_VALUE = NEXT_VALUE+1 where SEQUENCE_NAME = 'TB_UFID_S';\r\n" +
            "  insert into {0} (FID{1})\r\n" +
            "    values ((select NEXT_VALUE-1 from TB_SEQUENCE_EMULATION where SEQUENCE_NAME = 'TB_UFID_S'){2});\r\n" +
            "  select raise(ignore);\r\n" +
            "end";

        /// <summary>
        /// {1} is the feature class id. Any existing TB_UFID row for this FID and class is deleted
        /// first, so a repeated insert leaves a single row with a fresh TOUCH_TS and LOCKED set to
        /// 0.
        /// </summary>
        private const string aiTriggerName = "{0}_AI_FID";
        private const string aiTriggerSql =
            "create trigger {0}_AI_FID after insert on {0} for each row\r\n" +
            "begin\r\n" +
            "  delete from TB_UFID where FID = new.FID and F_CLASS_ID = {1};\r\n" +
            "  insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS, LOCKED)\r\n" +
            "    values (new.FID, {1}, current_timestamp, 0);\r\n" +
            "end";

        /// <summary>
        /// Changing an existing FID rolls back the whole transaction. Updates that keep the FID
        /// unchanged still pass.
        /// </summary>
        private const string buTriggerName = "{0}_BU_FID";
        private const string buTriggerSql =
            "create trigger {0}_BU_FID before update of FID on {0} for each row\r\n" +
            "when new.fid != old.fid\r\n" +
            "begin\r\n" +
            "  select raise(ROLLBACK, 'FID of feature class {0} cannot be changed.');\r\n" +
            "end";

        /// <summary>
        /// The TB_UFID update matches on FID alone, not on class, which relies on FIDs coming from
        /// one shared sequence.
        /// </summary>
        private const string auTriggerName = "{0}_AU_FID";
        private const string auTriggerSql =
            "create trigger {0}_AU_FID after update on {0} for each row\r\n" +
            "begin\r\n" +
            "  update TB_UFID set TOUCH_TS = current_timestamp where FID = new.FID;\r\n" +
            "end";

        /// <summary>
        /// The TB_UFID row is kept after a delete, and only its TOUCH_TS changes, so the deletion
        /// time stays recorded.
        /// </summary>
        private const string adTriggerName = "{0}_AD_FID";
        private const string adTriggerSql =
            "create trigger {0}_AD_FID after delete on {0} for each row\r\n" +
            "begin\r\n" +
            "  update TB_UFID set TOUCH_TS = current_timestamp where FID = old.FID;\r\n" +
            "end";      

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="featureClass">FeatureClass</param>
        public SqLiteFeatureClass(TBConnection connection, FeatureClass featureClass) : base(connection, featureClass) { }

        /// <summary>
        /// Create a new Feature class 
        /// </summary>
        /// <param name="objectAlreadyExists">specifies whether object already exists or not</param>
        /// <returns>Id of the object</returns>
        public override long Create(bool objectAlreadyExists)
        {
            // The extent is reset, the base create runs and the catalog rows are written inside
            // one transaction, so a failure leaves no half-registered class behind.
            using (Autodesk.Map.IM.Data.Provider.Transaction transaction = Connection.BeginTransaction())
            {
                // Infinite bounds mean the class starts with an unbounded extent.
                FC.MinX = double.NegativeInfinity;
                FC.MinY = double.NegativeInfinity;
                FC.MinZ = double.NegativeInfinity;
                FC.MaxX = double.PositiveInfinity;
                FC.MaxY = double.PositiveInfinity;
                FC.MaxZ = double.PositiveInfinity;

                long objectId = base.Create(objectAlreadyExists);
                CreateFdoMetaDataEntries();

                transaction.Commit();
                return objectId;
            }
        }

        /// <summary>
        /// Creates the metadata entries for the given feature class in the SQL Lite File
        /// </summary>
        private void CreateFdoMetaDataEntries()
        {
            // Entries for feature classes and custom tables are in TB_GEOMETRY_COLUMNS, entries for all fields 
            // are in TB_FDO_COLUMNS, 
            // in the latter columns of geometric data type will be skipped.
            if ((FC.Type != FeatureClassType.Label) && (FC.Type != FeatureClassType.Dimension))
            {
                // Annotation and text annotation classes get no TB_GEOMETRY_COLUMNS row, but their
                // non-geometry fields are still written to TB_FDO_COLUMNS.
                SqLiteSchemaInfo sqLiteschemaInfo = Connection.GetSchemaInfo() as SqLiteSchemaInfo;

                sqLiteschemaInfo.CreateGeometryColumnEntry(FC.Name,
                    FC.Attributes.Geometry != null ? FC.Attributes.Geometry.Name : null,
                    GetSqLiteFdoProviderGeometryType(),
                    GetSqLiteFdoProviderGeometryDetailType(),
                    GetCoordDimension(),
                    GetSrid(),
                    GetGeometryFormat());
            }

            CreateFdoColumnsEntries();
        }

        /// <summary>
        /// Creates the metadata entries in TB_FDO_COLUMNS for all fields of this table.
        /// Fields with geometric data types will be skipped here, since there are no
        /// entries for geometric columns in this table.
        /// </summary>
        private void CreateFdoColumnsEntries()
        {
            try
            {
                SqLiteSchemaInfo sqLiteSchemaInfo = Connection.GetSchemaInfo() as SqLiteSchemaInfo;

                foreach (Attribute attribute in FC.Attributes)
                {
                    // Geometry columns are recorded in TB_GEOMETRY_COLUMNS, never in
                    // TB_FDO_COLUMNS.
                    if (attribute.Type != DataType.Geometry)
                    {
                        sqLiteSchemaInfo.CreateFdoColumnEntry(FC.Name, 
                            attribute.Name, 
                            attribute.Type.ToString(), 
                            GetFdoDataType(attribute),
                            GetFdoDataDetails(attribute),
                            attribute.Length,
                            attribute.Precision,
                            attribute.Scale);
                    }
                }
            }
            catch (FieldNotFoundException)
            {
                throw;
            }
        }

        /// <summary>
        /// Drops the registered entry in TB_FDO_COLUMNS of the attribute
        /// </summary>
        private void DropFdoColumnEntry(Autodesk.Map.IM.Data.Attribute attribute)
        {
            Autodesk.Map.IM.Data.DAL.Schema.ITable fdoColumnsTable = Connection.GetSchemaInfo().GetTable(SqLiteConstants.FdoColumnsTableName);
            fdoColumnsTable.Delete("f_table_name = :tableName and f_column_name = :columnName",
                new DataParameter[] {
                    new DataParameter("tableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input),
                    new DataParameter("columnName", DbDataType.String, attribute.Name, System.Data.ParameterDirection.Input) });
        }

        /// <summary>
        /// Drops the registered entry in TB_GEOMETRY_COLUMNS of the attribute
        /// </summary>
        private void DropGeometryColumnEntry(Autodesk.Map.IM.Data.Attribute attribute)
        {
            Autodesk.Map.IM.Data.DAL.Schema.ITable geometryColumnsTabe = Connection.GetSchemaInfo().GetTable(SqLiteConstants.GeometryColumnsTableName);
            geometryColumnsTabe.Delete("f_table_name = :tableName and f_geometry_column = :columnName",
                new DataParameter[] {
                    new DataParameter("tableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input),
                    new DataParameter("columnName", DbDataType.String, attribute.Name, System.Data.ParameterDirection.Input) });
        }

        /// <summary>
        /// Drops the FDO meta data entries of this FeatureClass
        /// </summary>
        private void DropFdoMetaDataEntries()
        {
            // Remove TB_GEOMETRY_COLUMNS entries
            Autodesk.Map.IM.Data.DAL.Schema.ITable geometryColumnsTabe = Connection.GetSchemaInfo().GetTable(SqLiteConstants.GeometryColumnsTableName);
            geometryColumnsTabe.Delete("f_table_name = :tableName",
                new DataParameter[] { new DataParameter("tableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input) });

            // Remove TB_FDO_COLUMNS entries
            Autodesk.Map.IM.Data.DAL.Schema.ITable fdoColumnsTable = Connection.GetSchemaInfo().GetTable(SqLiteConstants.FdoColumnsTableName);
            fdoColumnsTable.Delete("f_table_name = :tableName",
                new DataParameter[] { new DataParameter("tableName", DbDataType.String, FC.Name, System.Data.ParameterDirection.Input) });
        }

        /// <summary>
        /// Drops the FeatureClass in the sqlLite MetaDataBase
        /// </summary>
        public override void Drop()
        {
            using (Autodesk.Map.IM.Data.Provider.Transaction transaction = Connection.BeginTransaction())
            {
                // Catalog rows are removed before the base drop, in the same transaction, so
                // either both happen or neither does.
                DropFdoMetaDataEntries();

                base.Drop();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates or replaces the triggers to support auto increment of primary key
        /// and modification marker when inserting, updating or deleting a feature.
        /// </summary>
        /// <remarks>
        /// Note:
        /// If you rename a feature class or add or delete an attribute, you will need to
        /// call this method again,otherwise the insert of a feature will not work anymore.
        /// </remarks>
        [DelegationMethod]
        public override void CreateOrReplaceTriggers()
        {

            using (Autodesk.Map.IM.Data.Provider.Transaction transaction = Connection.BeginTransaction())
            {
                InternalCreateOrReplaceTriggers();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates a new attribute in this table
        /// </summary>
        /// <param name="attribute">The attribute to be created.</param>
        /// <param name="dalAttribute">The corresponding DAL attribute to be created.</param>
        public override void CreateAttribute(Autodesk.Map.IM.Data.Attribute attribute, Autodesk.Map.IM.Data.DAL.Schema.IAttribute dalAttribute)
        {
            using (Transaction transaction = Connection.BeginTransaction())
            {
                // The trigger rebuild below reads Table.Attributes, so it must run after the base
                // has added the column. Otherwise the insert trigger would not copy the new
                // column.
                base.CreateAttribute(attribute, dalAttribute);

                if (attribute.Type != DataType.Geometry)
                {
                    SqLiteSchemaInfo sqLiteSchemaInfo = Connection.GetSchemaInfo() as SqLiteSchemaInfo;

                    sqLiteSchemaInfo.CreateFdoColumnEntry(FC.Name, 
                        attribute.Name, 
                        attribute.Type.ToString(), 
                        GetFdoDataType(attribute),
                        GetFdoDataDetails(attribute),
                        attribute.Length,
                        attribute.Precision,
                        attribute.Scale);
                }

                InternalCreateOrReplaceTriggers();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Update the attribute on database
        /// </summary>
        /// <param name="attribute">Attribute</param>
        /// <param name="dalAttribute">DAL Attribute</param>
        public override void UpdateAttribute(Autodesk.Map.IM.Data.Attribute attribute, Autodesk.Map.IM.Data.DAL.Schema.IAttribute dalAttribute)
        {
            using (Transaction transaction = Connection.BeginTransaction())
            {
                base.UpdateAttribute(attribute, dalAttribute);

                transaction.Commit();
            }
        }


        /// <summary>
        /// Drop the given attribute
        /// </summary>
        /// <param name="attribute">Attribute</param>
        /// <param name="dalAttribute">DAL Attribute</param>
        public override void DropAttribute(Autodesk.Map.IM.Data.Attribute attribute, Autodesk.Map.IM.Data.DAL.Schema.IAttribute dalAttribute)
        {
            using (Transaction transaction = Connection.BeginTransaction())
            {
                // Only the catalog table that holds this kind of column is cleaned. The trigger
                // rebuild then removes the dropped column from the insert trigger's column list.
                base.DropAttribute(attribute, dalAttribute);

                if (attribute.Type == DataType.Geometry)
                {
                    DropGeometryColumnEntry(attribute);
                }
                else
                {
                    DropFdoColumnEntry(attribute);
                }

                InternalCreateOrReplaceTriggers();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Updates the view (and related support tables in the database) after a change in
        /// the view definition.
        /// This method is called after the view definition query has been prepared (type checked).
        /// The first step is to delete the old metadata for the views and its attributes (in
        /// TB_GEOMETRY_COLUMNS and TB_FDO_COLUMNS), the second step is re-create them
        /// (see CreateFdoMetaDataEntries).
        /// </summary>
        public override void ViewUpdated()
        {
            using (Transaction transaction = Connection.BeginTransaction())
            {
                // Drop comes before create so that the catalog rows match the new view definition
                // and no duplicates are left.
                DropFdoMetaDataEntries();
                CreateFdoMetaDataEntries();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets the geometry format.
        /// </summary>
        private string GetGeometryFormat()
        {
            return SqLiteConstants.FgfGeometryFormat;
        }

        /// <summary>
        /// Returns the checked out SRID. If there is no default CS defined, it will use the well-know ID 0.
        /// </summary>
        /// <returns></returns>
        private long GetSrid()
        {
            // With no default coordinate system, SRID 0 is written.
            if (FC.Connection.DefaultCoordinateSystem != null)
            {
                return FC.Connection.DefaultCoordinateSystem.Id;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the corresponding FDO Provider geometry type ID from the geometry type of the feature class.
        /// </summary>
        /// <returns></returns>
        private int GetSqLiteFdoProviderGeometryType()
        {
            // 15 stays as the value for any class type not listed below, such as annotation types.
            int type = 15;
            switch (FC.Type)
            {
                case FeatureClassType.Attribute:
                case FeatureClassType.Centroid:
                case FeatureClassType.Point:
                    type = 1;
                    break;
                case FeatureClassType.LineString:
                case FeatureClassType.CompoundLineString:
                    type = 2;
                    break;
                case FeatureClassType.Polygon:
                case FeatureClassType.CompoundPolygon:
                    type = 4;
                    break;
                case FeatureClassType.Collection:
                    type = 7;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Returns the corresponding FDO Provider geometry detail type ID from the geometry type of the feature class.
        /// </summary>
        /// <returns></returns>
        private int GetSqLiteFdoProviderGeometryDetailType()
        {
            int type;
            switch (FC.Type)
            {
                case FeatureClassType.Attribute:
                case FeatureClassType.Centroid:
                case FeatureClassType.Point:
                    type = 1;
                    break;
                case FeatureClassType.LineString:
                case FeatureClassType.CompoundLineString:
                    type = 2578;
                    break;
                case FeatureClassType.Polygon:
                case FeatureClassType.CompoundPolygon:
                    type = 5156;
                    break;
                case FeatureClassType.Collection:
                case FeatureClassType.Dimension:
                    type = 7807;
                    break;
                // Unlisted class types get a detail type of 0.
                default:
                    type = 0;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Returns the value for coordinate dimension 
        /// </summary>
        private int GetCoordDimension()
        {
            // Two dimensions give 0. Any other dimension count, such as 3, gives 1.
            return FC.Dimensions == 2 ? 0 : 1;
        }

        /// <summary>
        /// Returns the corresponding FDO Provider data type ID of an attribute.
        /// </summary>
        private int GetFdoDataType(Autodesk.Map.IM.Data.Attribute attribute)
        {
            switch (attribute.Type)
            {
                case DataType.Boolean: return 0;
                case DataType.Date:
                case DataType.DateTime: return 2;
                case DataType.Number:
                    // Double mapping: a scale greater than zero gives 3, precision above 8 with
                    // scale 0 gives 7, and precision 1 to 8 gives 6. Zero precision gives 4.
                    if (attribute.Precision != 0)
                    {
                        if (attribute.Scale != 0)
                        {
                            return 3;
                        }
                        else if (attribute.Precision > 8)
                        {
                            return 7;
                        }
                        else
                        {
                            return 6;
                        }
                    }
                    else
                    {
                         return 4;
                    }
                case DataType.Int32: return 6;
                case DataType.Integer64: return 7;
                case DataType.IntegerSixBytes: return 7;
                case DataType.Null:
                case DataType.Varchar2:
                case DataType.Time:
                case DataType.TimeStamp:
                case DataType.Guid:
                case DataType.Char:
                case DataType.Xml:
                case DataType.NVarchar2:
                    return 9;
                case DataType.Blob:
                case DataType.Raster:
                case DataType.Raw:
                case DataType.Geometry:
                    return 10;
                case DataType.CLObLink:
                case DataType.Clob:
                case DataType.NClob: 
                    return 11;
                default:
                    // New DataType values must be added to this switch, otherwise creating catalog
                    // rows throws an exception.
                    throw new System.ArgumentOutOfRangeException("attribute.Type");
            }
        }

        /// <summary>
        /// Returns the corresponding FDO Provider data detail ID from an attribute.
        /// </summary>
        private int GetFdoDataDetails(Autodesk.Map.IM.Data.Attribute attribute)
        {
            // Primary key columns are marked with detail 2. All other columns get 0.
            if (attribute.IsPrimaryKey)
                return 2;
            else
                return 0;
        }

        /// <summary>
        /// Create the SQLite triggers for auto-increment of the primary key and managing the
        /// update flags for this feature class.
        /// </summary>
        private void InternalCreateOrReplaceTriggers()
        {
            // Create triggers for real tables only, since views have no corresponding triggers and modification
            // attributes.
            if ((Table != null) && !Table.IsView)
            {
                // A new class may not have its id set on FC yet, so it is looked up by table name
                // in TB_DICTIONARY. Without a positive id the triggers cannot name the class in
                // TB_UFID.
                long featClassId = FC.ID;
                if (featClassId <= 0)
                {
                    using (Command command = new Command("select F_CLASS_ID from TB_DICTIONARY where F_CLASS_NAME = :name", Connection))
                    {
                        command.Parameters.Add(new DataParameter("name", DbDataType.String, Table.Name, System.Data.ParameterDirection.Input));
                        using (DataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                featClassId = reader.GetInt64(0);
                            }
                        }
                    }
                }
                if (featClassId <= 0)
                {
                    throw new FeatureClassNotFoundException(Table.Name);
                }

                HashMap<string, string> existingTriggers = GetExistingTriggers(Table.Name);
                KeyValuePair<string, string>[] triggersToCreate = new KeyValuePair<string, string>[] {
                    new KeyValuePair<string, string>(biTriggerName, biTriggerSql),
                    new KeyValuePair<string, string>(aiTriggerName, aiTriggerSql),
                    new KeyValuePair<string, string>(buTriggerName, buTriggerSql),
                    new KeyValuePair<string, string>(auTriggerName, auTriggerSql),
                    new KeyValuePair<string, string>(adTriggerName, adTriggerSql)};

                foreach (KeyValuePair<string, string> triggerToCreate in triggersToCreate)
                {
                    string triggerName = String.Format(CultureInfo.InvariantCulture, triggerToCreate.Key, Table.Name);
                    string triggerSql;
                    // Only the insert trigger takes a column list. The other triggers use {1} as
                    // the class id and ignore any further arguments.
                    if (String.Equals(triggerToCreate.Key, biTriggerName))
                    {
                        StringBuilder extraColumns = new StringBuilder();
                        StringBuilder extraValues = new StringBuilder();
                        // Only the first primary key column is left out of the list, because the
                        // trigger supplies it from the sequence.
                        string primaryKeyColumn = Table.PrimaryKey[0].Name;
                        foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute attribute in Table.Attributes)
                        {
                            if (!String.Equals(primaryKeyColumn, attribute.Name, StringComparison.Ordinal))
                            {
                                extraColumns.Append(", ");
                                extraColumns.Append(attribute.Name);
                                extraValues.Append(", new.");
                                extraValues.Append(attribute.Name);
                            }
                        }
                        triggerSql = String.Format(CultureInfo.InvariantCulture, triggerToCreate.Value, Table.Name, extraColumns, extraValues);
                    }
                    else
                    {
                        triggerSql = String.Format(CultureInfo.InvariantCulture, triggerToCreate.Value, Table.Name, featClassId);
                    }
                    if (existingTriggers.ContainsKey(triggerName))
                    {
                        // The existing SQL is compared without regard to case. A trigger is
                        // dropped and recreated only when its text differs, so running this again
                        // with no changes does nothing.
                        if (String.Equals(existingTriggers[triggerName], triggerSql, StringComparison.OrdinalIgnoreCase))
                        {
                            // SQL is the same. No need for any action here.
                            continue;
                        }
                        else
                        {
                            // SQL is not the same. Need to drop the old trigger first.
                            string sql = String.Format(CultureInfo.InvariantCulture, "drop trigger {0}", triggerName);
                            using (Command command = new Command(sql, Connection))
                            {
                                command.ExecuteNonQuery();
                            }
                        }
                    }

                    // Create the new trigger
                    using (Command command = new Command(triggerSql, Connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a hash map containing the existing custom triggers of a table.
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <returns></returns>
        private HashMap<string, string> GetExistingTriggers(string tableName)
        {
            SqLiteSqlBuilder sqlBuilder = new SqLiteSqlBuilder(Connection);
            string sql = String.Format(CultureInfo.InvariantCulture,
                "select name, sql from sqlite_master where type = 'trigger' and tbl_name = {0}",
                sqlBuilder.GetSqlLiteral(tableName, DbDataType.String, new Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>(() => null)));

            // SQLite names are not case sensitive, so trigger names are matched without regard to
            // case as well.
            HashMap<string, string> triggers = new HashMap<string, string>(StringComparer.OrdinalIgnoreCase);
            using (Command command = new Command(sql, Connection))
            using (DataReader reader = command.ExecuteReader())
            {
                // Collect all the existing triggers
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    string sql2 = reader.GetString(1);
                    triggers.Add(name, sql2);
                }
            }
            return triggers;
        }
    }
}
