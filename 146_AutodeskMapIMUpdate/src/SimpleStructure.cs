using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update
{
    /// <summary> 
    /// Supports simple structure updates.
    /// Structure updates add or drop tables, add sequences and create, replace or drop indexes.
    /// </summary>
    public class SimpleStructure
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public SimpleStructure()
        {
        }

        /// <summary>
        /// Init - call before use
        /// </summary>
        public void Init([NotNull] Connection connection, [CanBeNull] CommonNodeHelper commonNodeHelper)
        {
            if ((connection == null)) throw new ArgumentNullException("connection");
            Connection = connection;
            CommonNodeHelper = commonNodeHelper;
        }

        # region Public properties

        /// <summary>
        /// DB connection that is used for doing the structure updates.
        /// </summary>
        [NotNull]
        public Connection Connection { get; private set; }

        /// <summary>
        /// Node helper that was passed on init.
        /// </summary>
        [CanBeNull]
        public CommonNodeHelper CommonNodeHelper { get; private set; }

        /// <summary>
        /// Convenient access to schema info via connection.
        /// </summary>
        [NotNull]
        public ISchemaInfo SchemaInfo
        {
            get { return Connection.GetSchemaInfo(); }
        }

        # endregion

        # region Static public event

        public static event UpdateMessageEventHandler UpdateInfoMessageEvent; 

        # endregion

        /// <summary>
        /// Sends an user info message that is shown in the gui during the update process. The message will also be logged with level info.
        ///</summary> 
        public void SendUpdateInfoMessage([NotNull] string message)
        {
            SendUpdateInfoMessage(UpdateMessageType.UserAndLog, message);
        }

        /// <summary>
        /// Sends an user info message that is shown in the gui and written to the log file.
        ///</summary> 
        [StringFormatMethod("message")]
        public void SendUpdateInfoMessage([NotNull] string message, [CanBeNull] params object[] args)
        {
            SendUpdateInfoMessage(UpdateMessageType.UserAndLog, message, args);
        }

        /// <summary>
        /// Sends an user info message that is shown in the gui during the update process or written to the log file.
        /// </summary> 
        /// <param name="type">Indicates whether the message should be shown to the user in the gui, logged to the log file, or both.
        /// The message will just be shown once, but depending on the type the message may appear in both log and gui.
        /// </param>
        [StringFormatMethod("message")]
        public void SendUpdateInfoMessage(UpdateMessageType type, [NotNull] string message, [CanBeNull] params object[] args)
        {
            // Empty messages are ignored, not raised. With debug logging enabled, the stack trace
            // is logged so the caller can be found.
            if (string.IsNullOrEmpty(message))
            {
                if (logger.IsDebugEnabled)
                {
                    var stackTrace = new System.Diagnostics.StackTrace();
                    logger.DebugFormat("Tried to show an empty string in a structure update. Stack trace:{0}{1}",
                                       Environment.NewLine, stackTrace);
                }
                return;
            }

            // The static event is copied to a local first, so a handler unsubscribing on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            var updateInfoMessageEvent = UpdateInfoMessageEvent;
            // Without subscribers the message is dropped, and nothing is written to the log here
            // either, even for the Log or UserAndLog types.
            if (updateInfoMessageEvent == null) return;

            // The message is formatted only when args are given. A message without args is passed
            // through as it is, so literal braces in it do not throw a FormatException.
            if (args != null && args.Length != 0)
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, message, args);

            updateInfoMessageEvent(this, new UpdateInfoMessageEventArgs(message, type));
        }

        /// <summary>
        /// Adds a FDO DB table that has an "ID" column as primary key of integer type.
        /// </summary>
        /// <returns>The new created table</returns>
        public DBTable AddDBTable(string tableName)
        {
            return AddDBTable(tableName, "ID", DataType.IntegerSixBytes);
        }

        /// <summary>
        /// See <see cref="AddDBTable(string)"/>.
        /// </summary>
        public DBTable AddDBTable(StructureUpdateExceptionHandling handling, string tableName)
        {
            return AddDBTable(handling, tableName, "ID", DataType.IntegerSixBytes);
        }

        /// <summary>
        /// Adds a FDO DB table with the given name.
        /// </summary>
        /// <returns>The new created table</returns>
        public DBTable AddDBTable(string tableName, string primaryKeyColumnName, DataType dataTypeForPrimaryKey)
        {
            return AddDBTable(StructureUpdateExceptionHandling.Skip, tableName, primaryKeyColumnName, dataTypeForPrimaryKey);
        }

        /// <summary>
        /// See <see cref="AddDBTable(string,string,DataType)"/>.
        /// </summary>
        public DBTable AddDBTable(StructureUpdateExceptionHandling handling, string tableName, string primaryKeyColumnName, DataType dataTypeForPrimaryKey)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            if (string.IsNullOrEmpty(primaryKeyColumnName)) throw new ArgumentNullException("primaryKeyColumnName");

            // create table and columns
            try
            {
                // set the database specific column widths and decimal points
                int? columnWidth = null;
                int? columnScale = null;
                int? characterLength = null;
                // Integer and unknown types get a width of 10 with scale 0. Bytes and CLOB keys
                // get a character length of 36 instead, with no width or scale.
                switch (dataTypeForPrimaryKey)
                {
                    case DataType.IntegerSixBytes:
                        columnWidth = 10;
                        columnScale = 0;
                        break;
                    case DataType.Raw:
                    case DataType.Clob:
                        characterLength = 36;
                        break;
                    default:
                        columnWidth = 10;
                        columnScale = 0;
                        break;
                }

                // create new table and columns
                ISchemaInfo schema = SchemaInfo;
                IAttribute primaryKeyColumn = schema.CreateAttribute(primaryKeyColumnName, false, dataTypeForPrimaryKey, columnWidth, columnScale, characterLength, null);
                string primaryKeyName = null;
                // Oracle limits identifiers to 30 characters, and the "_P" suffix adds 2, so only
                // names of at most 28 characters get an explicit key name. A 28-character table
                // name yields a 30-character key name. A longer name passes null, and the schema
                // layer chooses the key name.
                if (tableName.Length <= 28) // primary key name will be tableName+"_P" and must be at most 30 chars for Oracle
                    primaryKeyName = tableName + "_P";
                ITable existingTable;
                if (!schema.TryGetTable(tableName, out existingTable))
                {
                    schema.CreateTable(tableName,
                                       new[] { primaryKeyColumn },
                                       primaryKeyName,
                                       new[] { primaryKeyColumn },
                                       null);

                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgCreatedTable1, tableName));
                }
                else
                {
                    // Under Skip an existing table is not an error. It is adjusted so that it has
                    // the pk column and a primary key on it, and it is then returned like a new
                    // table.
                    if (StructureUpdateExceptionHandling.ThrowException == handling)
                    {
                        throw new TableAlreadyExistsException(tableName);
                    }
                    IAttribute existingPrimaryKeyColumn;
                    if (!existingTable.TryGetAttribute(primaryKeyColumn.Name, out existingPrimaryKeyColumn))
                    {
                        // The pk column is added only when no column of that name exists. An
                        // existing column with the same name keeps its own definition, even if its
                        // data type differs from dataTypeForPrimaryKey.
                        existingTable.AddAttribute(primaryKeyColumn);
                        existingPrimaryKeyColumn = primaryKeyColumn;
                    }
                    // must check the primary key
                    IList<IAttribute> existingPrimaryKey = existingTable.PrimaryKey;
                    // The key column is compared by name, ignoring case. ChangePrimaryKey runs only
                    // when the table has no key, a multi-column key, or a key on another column.
                    if (existingPrimaryKey == null || existingPrimaryKey.Count != 1 || !string.Equals(existingPrimaryKey[0].Name, existingPrimaryKeyColumn.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        existingTable.ChangePrimaryKey(primaryKeyName, new[] {existingPrimaryKeyColumn});
                    }
                }
                return new DBTable(Connection, tableName);
            }
            catch (System.Exception e)
            {
                // A StructureUpdateException, including one thrown above, is rethrown unchanged.
                // This keeps it from being wrapped a second time with the generic "adding table
                // failed" message.
                if (e is StructureUpdateException) throw;
                // Any other failure is wrapped with the table name, so callers only need to catch
                // StructureUpdateException.
                throw new StructureUpdateException(string.Format(Properties.Resources.msgAddingTableFailed1, tableName), e);
            }
        }

        /// <summary>
        /// Drops the database table with the given name.
        /// </summary>
        public void DropDBTable(string tableName)
        {
            DropDBTable(StructureUpdateExceptionHandling.Skip, tableName);
        }

        /// <summary>
        /// See <see cref="DropDBTable(string)"/>.
        /// </summary>
        public void DropDBTable(StructureUpdateExceptionHandling handling, string tableName)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            try
            {
                var dbTable = new DBTable(Connection, tableName);
                // A missing table is only an error under ThrowException. Under Skip the call does
                // nothing and sends no message.
                if (dbTable.Exists())
                {
                    dbTable.Drop();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgDroppedTable, tableName));
                }
                else
                {
                    if (StructureUpdateExceptionHandling.ThrowException == handling)
                        throw new TableNotExistsException(tableName);
                }
            }
            catch (System.Exception e)
            {
                if (e is StructureUpdateException) throw;
                throw new StructureUpdateException(string.Format(Resources.msgDroppingTableFailed, tableName), e);
            }
        }

        /// <summary>
        /// See <see cref="AddSequence(string,long)"/> with startId being 1.
        /// </summary>
        public void AddSequence(string sequenceName)
        {
            AddSequence(sequenceName,1);
        }

        /// <summary>
        /// Adds a new db sequence with the given name and start id.
        /// </summary>
        public void AddSequence(string sequenceName, long startId)
        {
            AddSequence(StructureUpdateExceptionHandling.Skip,sequenceName,startId);
        }

        /// <summary>
        /// See <see cref="AddSequence(string,long)"/> with startId being 1.
        /// </summary>
        public void AddSequence(StructureUpdateExceptionHandling handling, string sequenceName)
        {
            AddSequence(handling, sequenceName, 1);
        }

        /// <summary>
        /// See <see cref="AddSequence(string,long)"/>.
        /// </summary>
        public void AddSequence(StructureUpdateExceptionHandling handling,string sequenceName, long startId)
        {
            if (string.IsNullOrEmpty(sequenceName)) throw new ArgumentNullException("sequenceName");
            // The provider is created before the try block, so failures while creating it are not
            // caught as NameAlreadyUsedException.
            IStructureSupport provider = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            try
            {
                provider.CreateSequence(sequenceName, startId);
            }
            catch (NameAlreadyUsedException ex)
            {
                logger.Info("Sequence "+ sequenceName+" already exists.",ex);
                if(handling == StructureUpdateExceptionHandling.Skip)
                {
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// See <see cref="CreateReplaceIndex(StructureUpdateExceptionHandling,bool,string,string,IEnumerable{string},bool)"/> with StructureUpdateExceptionHandling being skip
        /// and parameter columns being split to strings separated by commas
        /// </summary>
        [Obsolete("Use CreateReplaceIndex with overloaded IEnumerable<string> columns", true)]
        public void CreateReplaceIndex(bool replace, string tableName, string indexName, string columns, bool unique)
        {
            CreateReplaceIndex(StructureUpdateExceptionHandling.Skip, replace, tableName, indexName, columns, unique);
        }

        /// <summary>
        /// See <see cref="CreateReplaceIndex(StructureUpdateExceptionHandling,bool,string,string,IEnumerable{string},bool)"/>.
        /// </summary>
        [Obsolete("Use CreateReplaceIndex with overloaded IEnumerable<string> columns", true)]
        public void CreateReplaceIndex(StructureUpdateExceptionHandling handling, bool replace, string tableName, string indexName, [NotNull] string columns, bool unique)
        {
            if (columns == null) throw new ArgumentNullException("columns");
            // RemoveEmptyEntries drops empty parts, so "A,,B" gives two columns. Surrounding
            // blanks are trimmed later, when the names are matched.
            CreateReplaceIndex(handling, replace, tableName, indexName, columns.Split(new[] {',' }, StringSplitOptions.RemoveEmptyEntries), unique);
        }

        /// <summary>
        /// See <see cref="CreateReplaceIndex(StructureUpdateExceptionHandling,bool,string,string,IEnumerable{string},bool)"/> with StructureUpdateExceptionHandling being skip.
        /// </summary>
        public void CreateReplaceIndex(bool replace, string tableName, string indexName, IEnumerable<string> columns, bool unique)
        {
            CreateReplaceIndex(StructureUpdateExceptionHandling.Skip, replace, tableName, indexName, columns, unique);
        }

        /// <summary>
        /// Creates an index with the given name on the given columns of the table.
        /// </summary>
        /// <param name="replace">If set to true, an index with the same name will be replaced.</param>
        public void CreateReplaceIndex(StructureUpdateExceptionHandling handling, bool replace, string tableName, string indexName, IEnumerable<string> columns, bool unique)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            if (string.IsNullOrEmpty(indexName)) throw new ArgumentNullException("indexName");

            var dbTable = new DBTable(Connection, tableName);
            // A missing table is only logged under Skip. Under ThrowException it raises
            // TableNotExistsException, and this check runs outside the try block, so that
            // exception is not wrapped.
            if (!dbTable.Exists())
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                {
                    throw new TableNotExistsException(tableName);
                }
                SendUpdateInfoMessage(UpdateMessageType.Log,
                                      string.Format(Resources.errorTableNotExist1, tableName)
                                        + " " + Resources.msgNoActionTaken);
                return;
            }
            var schemaInfo = Connection.GetSchemaInfo();
            ITable table;
            // The schema info can disagree with DBTable.Exists. In that case the call always
            // throws, whatever the handling mode.
            if (!schemaInfo.TryGetTable(tableName, out table))
            {
                throw new StructureUpdateException(string.Format(Resources.errorTableNotExist1, tableName));
            }

            try
            {
                if (replace)
                {
                    // non existing index does not cause an error
                    DropIndex(tableName, indexName);
                }
                else
                {
                    IIndex index = GetIndex(table, indexName);
                    if (index != null)
                    {
                        if (handling == StructureUpdateExceptionHandling.ThrowException)
                        {
                            throw new IndexAlreadyExistsException(indexName);
                        }
                        SendUpdateInfoMessage(UpdateMessageType.Log,
                                              string.Format(Resources.errorIndexAlreadyExists1, indexName) +
                                              " " + Resources.msgNoActionTaken);
                        return;
                    }
                }

                // Column names that match no table column are silently left out, so the index can
                // end up with fewer columns than requested, or with none. The columns keep the
                // order given by the caller.
                ICollection<IAttribute> columnsInTable = new List<IAttribute>();
                IList<IAttribute> tableColumns = table.Attributes;
                foreach (var column in columns)
                {
                    var columnName = column.Trim();
                    foreach (var tableColumn in tableColumns)
                    {
                        // Names are compared ignoring case, and each requested name is trimmed
                        // first.
                        if (string.Equals(tableColumn.Name, columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            columnsInTable.Add(tableColumn);
                        }
                    }
                }
                table.AddIndex(indexName, unique, columnsInTable);
            }
            catch (System.Exception e)
            {
                if (e is StructureUpdateException) throw;
                throw new StructureUpdateException(
                    string.Format(Resources.msgCreatingIndexFailed1, indexName), e);
            }
        }

        /// <summary>
        /// Drops the index with the given name.
        /// </summary>
        public void DropIndex(string tableName, string indexName)
        {
            try
            {
                ITable table;
                // A missing table is not an error. The method returns without dropping anything or
                // sending a message.
                if (!SchemaInfo.TryGetTable(tableName, out table)) return;
                // non existing index does not cause an error
                IIndex index = GetIndex(table, indexName);
                if (index != null)
                {
                    index.Drop();
                    SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Resources.msgDroppedIndex1, indexName));
                }
            }
            catch (System.Exception e)
            {
                if (e is StructureUpdateException) throw;
                throw new StructureUpdateException(string.Format(Resources.msgDroppingIndexFailed1, indexName), e);
            }
        }

        /// <returns>Null, if index not exists</returns>
        [CanBeNull]
        private IIndex GetIndex([NotNull] ITable table, string indexName)
        {
            if (table == null) throw new ArgumentNullException("table");
            // method because no getIndex available and getting the index collection also allows to do a drop index with the index itself
            IIndex index = null;
            // The search is a linear scan that stops at the first name match ignoring case. It
            // returns null when nothing matches, including when indexName is null.
            foreach (IIndex ix in table.Indexes)
            {
                if (!string.Equals(ix.Name, indexName, StringComparison.OrdinalIgnoreCase)) continue;
                index = ix;
                break;
            }
            return index;
        }
    }
}
