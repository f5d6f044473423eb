/*
 * Reads a table's schema and, on request, its rows from a provider connection and turns them into
 * node objects. LoadTable builds the attribute nodes first, then uses that same attribute list to
 * decide which cells each row node gets, and then adds index nodes. Every node built here goes
 * through ValidateAndTryToFix, which checks the node's string properties against their validation
 * attributes and may rewrite them in place. Relation loading and the default-index filter are
 * virtual hooks that here return an empty collection and false, so derived classes decide what
 * they add. Index and sequence loading are switched by the ReadIndexes and ReadSequences flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using log4net;
using System.Reflection;
using DALIndex = Autodesk.Map.IM.Data.DAL.Schema.IIndex;
using IIndex = Autodesk.Map.IM.Data.DAL.Schema.IIndex;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Helper class to transform <see cref="Autodesk.Map.IM.Update.Xml.StructureNode"/>s from and to 
    /// <see cref="Autodesk.Map.IM.Data.DAL.Schema.ITable"/> and <see cref="Autodesk.Map.IM.Data.Table"/>
    /// </summary>
    public partial class ConnectionUtils
    {
        #region fields

        /// <summary>
        /// Shared by all instances, and used in place of the external logger when none is given.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        [NotNull]
        private readonly Connection connection;
        [NotNull]
        private readonly ILog externalLogger;

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Provider-based connection</param>
        public ConnectionUtils([NotNull] Connection connection) : this(connection, null) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Provider-based connection</param>
        /// <param name="externalLogger">An External <see cref="ILog"><c>logger</c></see>.<br/>
        /// If <see langword="null"/>, then the <see cref="logger">internal logger</see> will be used.</param>
        public ConnectionUtils([NotNull] Connection connection, [CanBeNull] ILog externalLogger)
        {
            if (connection == null) throw new ArgumentNullException("connection");

            // A null logger is replaced here, so the externalLogger field is never null after
            // construction and can be used without checks.
            if (externalLogger == null)
                externalLogger = logger;

            this.connection = connection;
            this.externalLogger = externalLogger;
            // Intersection reading starts switched on for every new instance.
            ReadIntersections = true;
        }

        #endregion
        #region Connection

        /// <summary>
        /// Provider-based connection
        /// </summary>
        [NotNull]
        public Connection Connection
        {
            get { return connection; }
        }
        #endregion

        #region Load Tables

        /// <summary>
        /// Load a table
        /// </summary>
        [NotNull]
        public TableNode LoadTable([NotNull] DBTable dbTable)
        {
            // Covers the usual case: no system attributes, no null cells, all rows, and data
            // included.
            return LoadTable(dbTable, false, false, null, true);
        }
        /// <summary>
        /// Load a table
        /// </summary>
        /// <param name="dbTable">The table to load</param>
        /// <param name="includeSystemAttributes">Should the attributes, marked with <code>IsSystemAttribute</code>, be loaded as well.</param>
        /// <param name="loadNullValues">Load null/DBnull values (Attr2 = None, Attr3 = null)</param>
        /// <param name="rowIds">If not null, only rows with the specific RowIds are loaded</param>
        /// <param name="loadTableData">Load the data as well.</param>
        [NotNull]
        public TableNode LoadTable([NotNull] DBTable dbTable, bool includeSystemAttributes, bool loadNullValues, [CanBeNull] ICollection<long> rowIds, bool loadTableData)
        {
            if (dbTable == null) throw new ArgumentNullException("dbTable");

            // Attributes are loaded before the data because LoadTableData builds cells only for
            // attributes in this list. System attributes and XML-typed attributes dropped here
            // therefore never appear as cells either.
            var table = new TableNode
            {
                Name = dbTable.Name,
                Attributes = LoadTableAttributes(dbTable, includeSystemAttributes)
            };
            // When loadTableData is false, DataRows keeps whatever the node initializer gave it,
            // and rowIds and loadNullValues are not used.
            if (loadTableData)
                table.DataRows = LoadTableData(dbTable, table.Attributes, rowIds, loadNullValues);
            table.Indexes = LoadIndexes(dbTable);
            // The table node is validated last, after its rows and indexes are attached. The
            // result is not checked, so a table that fails validation is still returned.
            ValidateAndTryToFix(table);
            return table;
        }

        #endregion
        #region Load Attributes

        /// <summary>
        /// Load the attributes of a table
        /// </summary>
        [NotNull]
        protected ObservableCollection<TableAttributeNode> LoadTableAttributes([NotNull] Table table, bool includeSystemAttributes)
        {
            var entries = new ObservableCollection<TableAttributeNode>();
            foreach (Data.Attribute entry in table.Attributes)
            {
                // System attributes are skipped before any node is built for them.
                if (!includeSystemAttributes && entry.IsSystemAttribute)
                    continue;

                TableAttributeNode attributeEntry = LoadTableAttribute(entry);
                // XML-typed attributes are still fully built, including their relations, and only
                // then dropped, so they reach neither the result nor the row cells.
                if (attributeEntry.Type == DataType.XmlType)
                    continue;

                entries.Add(attributeEntry);
            }

            return entries;
        }

        /// <summary>
        /// Load an Attribute
        /// </summary>
        [NotNull]
        private TableAttributeNode LoadTableAttribute([NotNull] Data.Attribute attribute)
        {
            var attributeEntry = new TableAttributeNode
            {
                IsPrimaryKey = attribute.IsPrimaryKey,
                Name = attribute.Name,
                Caption = {Text = attribute.Caption},
                Description = {Text = attribute.Description},
                Length = attribute.Length,
                Nullable = attribute.Nullable,
                Precision = attribute.Precision,
                Scale = attribute.Scale,
                Type = attribute.Type,
                Default = attribute.Default,
                Relations = LoadChildRelations(attribute)
            };
            // Unit is read only when UnitID is nonzero; otherwise MeasuringUnitType keeps its
            // default.
            if (attribute.UnitID != 0)
            {
                attributeEntry.MeasuringUnitType = attribute.Unit.UnitType;
            }
            // Validation can rewrite string properties in place, so if Name is changed here, the
            // changed name is the one later used to look up row values in LoadTableEntries.
            ValidateAndTryToFix(attributeEntry);
            return attributeEntry;
        }

        #endregion
        #region Load Table Data

        /// <summary>
        /// Load the tabe data of the specified table
        /// </summary>
        [NotNull]
        protected ObservableCollection<RowNode> LoadTableData([NotNull] DBTable table, [NotNull] ObservableCollection<TableAttributeNode> attributes, [CanBeNull] ICollection<long> rowIds, bool loadDbNull)
        {
            var rows = new ObservableCollection<RowNode>();
            // A null rowIds loads every row. A non-null collection is handed to GetRows to
            // restrict the rows, so an empty collection is passed on as it is and is not treated
            // as "all rows".
            Rows tableRows = (rowIds == null) ? table.GetRows(true) : table.GetRows(true, rowIds);
            foreach (Row row in tableRows)
            {
                // Rows keep the order in which GetRows yields them.
                rows.Add(LoadTableDataRow(row, attributes, loadDbNull));
            }
            return rows;
        }

        /// <summary>
        /// Load a row of the specified table
        /// </summary>
        [NotNull]
        protected RowNode LoadTableDataRow([NotNull] Row row, [NotNull] ObservableCollection<TableAttributeNode> attributes, bool loadDbNull)
        {
            var rowNode = new RowNode { Cells = LoadTableEntries(row, attributes, loadDbNull) };
            ValidateAndTryToFix(rowNode);
            return rowNode;
        }

        /// <summary>
        /// Load the cells of the row
        /// </summary>
        [NotNull]
        private static ObservableCollection<CellNode> LoadTableEntries([NotNull] Row row, [NotNull] IEnumerable<TableAttributeNode> attributes, bool loadDbNull)
        {
            var cells = new ObservableCollection<CellNode>();
            foreach (var attributeEntry in attributes)
            {
                // Attributes without a name cannot be looked up in the row, so they are skipped.
                if (string.IsNullOrEmpty(attributeEntry.Name))
                    continue;
                var attribute = row.Attributes[attributeEntry.Name];
                // An attribute the row does not have produces no cell and no error.
                if (attribute == null)
                    continue;

                // When loadDbNull is false, a DBNull value gives no cell at all. A row can
                // therefore hold fewer cells than there are attributes, and cells are matched by
                // AttributeName, not by position.
                if (!loadDbNull && attribute.IsDBNull)
                    continue;

                cells.Add(LoadTableEntry(attribute));
            }
            return cells;
        }

        /// <summary>
        /// Load a Cell of a row
        /// </summary>
        [NotNull]
        private static CellNode LoadTableEntry([NotNull] Data.Attribute attribute)
        {
            // The cell copies the row attribute's current Value as it is; no type conversion
            // happens here.
            var cell = new CellNode
            {
                AttributeName = attribute.Name,
                Value = attribute.Value
            };
            ValidateAndTryToFix(cell);
            return cell;
        }

        #endregion
        #region Validate Them
        
        /// <summary>
        /// Use reflexion to validate Nodes (attributes of the class have to be marked with the <see cref="T:IValidationAttribute"/> interface)
        /// <br/>The value of the property will be changed, if a fix is avaiable.
        /// <br/>This is done up to 3 times max.
        /// </summary>
        public static bool ValidateAndTryToFix([NotNull] StructureNode node)
        {
            // Only string properties that carry at least one IValidationAttribute can change. For
            // a string property without one, value stays null, the inner foreach runs over
            // nothing, and the property is never set.
            foreach (var property in node.GetProperties())
            {
                if (!property.PropertyType.Equals(typeof(string)))
                    continue; // Only validate string fields
                var validationAttributes = property.GetCustomAttributes(typeof(IValidationAttribute), true);
                string newValue = (validationAttributes.Length <= 0) ? null
                    : (string)property.GetValue(node, null);
                string value = newValue;
                string oldValue = value;
                // fixAttempts counts fixes per property across all of its validation attributes,
                // not per attribute.
                int fixAttempts = 0;
                // try to fix up to 3 times...
                while (true)
                {
                    bool retry = false;
                    foreach (var attribute in validationAttributes)
                    {
                        var validationAttribute = (IValidationAttribute)attribute;
                        ValidationResult result = validationAttribute.Validate(property.Name, node, value);
                        if (result.ValidationFailed)
                        {
                            // The post-increment lets attempts 0, 1 and 2 through, so a property
                            // can be fixed three times. On the fourth failure, short-circuit
                            // evaluation means TryFixError is not called at all.
                            if (fixAttempts++ < 3 && result.TryFixError(value, out newValue))
                            {
                                value = newValue;
                                retry = true;
                                // Leaving the foreach after a fix restarts validation from the
                                // first attribute, so validators that already passed also see the
                                // fixed value.
                                break;
                            }
                            // A failure that cannot be fixed ends the whole method with false at
                            // once. Properties already processed keep their new values, and later
                            // properties are not checked.
                            return false;
                        }
                    }
                    if (!retry)
                        break;
                }
                // The property is written only when its value actually changed.
                if (!string.Equals(oldValue, value))
                    property.SetValue(node, value, null);
            }
            // True means every validated string property passed, possibly after fixes.
            return true;
        }

        #endregion
        #region Export Dependencies (Relations)

        /// <summary>
        /// Load all the Dependencies of the attribute
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public virtual ObservableCollection<RelationNode> LoadChildRelations([NotNull] Data.Attribute attribute)
        {
            // Returns a new empty collection in this class; a derived class can override it to
            // supply the relations of each attribute.
            return new ObservableCollection<RelationNode>();
        }
        #endregion

        #region Indexes

        /// <summary>
        /// Load table indexes
        /// </summary>
        [NotNull]
        protected ObservableCollection<IndexNode> LoadIndexes([NotNull] Table table)
        {
            var nodes = new ObservableCollection<IndexNode>();

            // With ReadIndexes off, an empty collection is returned without querying the schema.
            if (!ReadIndexes)
                return nodes;

            ITable dalTable;
            // Indexes come from the schema info, looked up by table name. If no schema table has
            // that name, the result is empty.
            if (Connection.GetSchemaInfo().TryGetTable(table.Name, out dalTable))
            {
                foreach (IIndex index in dalTable.Indexes)
                {
                    // Indexes the filter flags are left out. The base filter flags none, so every
                    // index is kept unless a subclass overrides IsTopobaseDefaultIndex.
                    if (IsTopobaseDefaultIndex(table, index))
                        continue;

                    var node = new IndexNode { Name = index.Name, IsUniqueIndex = index.Unique };
                    // Attribute names keep the order in which the index lists its attributes.
                    foreach (IAttribute attribute in index.Attributes)
                    {
                        node.AttributeNames.Add(attribute.Name);
                    }
                    ValidateAndTryToFix(node);
                    nodes.Add(node);
                }
            }

            return nodes;
        }
        /// <summary>
        /// Checks if the index is a default index of Topobase.
        /// </summary>
        protected virtual bool IsTopobaseDefaultIndex([NotNull] Table table, [NotNull] DALIndex index)
        {
            return false;
        }

        #endregion
        #region Sequences
        /// <summary>
        /// Load the sequences of the connection
        /// </summary>
        [NotNull]
        public ObservableCollection<SequenceNode> LoadSequences([CanBeNull] IStatusDisplay status = null)
        {
            if (!ReadSequences)
            {
                // Even when sequences are skipped, the display is moved to its maximum so the
                // caller's progress shows as finished.
                if (status != null) status.Value = status.Maximum; // mark as completed
                return new ObservableCollection<SequenceNode>();
            }

            var nodes = new ObservableCollection<SequenceNode>();
            // Sequence names come from the structure support that the provider factory creates for
            // this connection.
            var support = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            ICollection<string> sequences = support.GetSequenceNames();

            // A missing display is replaced by a dummy so the progress calls below need no null
            // checks.
            if (status == null)
                status = new DummyStatusDisplay();
            status.Value = 0;
            // Maximum is set to the number of names, and PerformStep runs once per sequence, so
            // the display ends at its maximum.
            status.Maximum = sequences.Count;

            foreach (string seq in sequences)
            {
                var node = new SequenceNode { Name = seq };
                ValidateAndTryToFix(node);
                nodes.Add(node);
                status.PerformStep();
            }

            return nodes;
        }
        #endregion
    }
}
