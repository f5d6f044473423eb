/*
 * Builds in-memory structure nodes from a live connection. LoadTable reads a table's attributes,
 * optionally its rows, and its indexes into a TableNode, and LoadSequences lists the database
 * sequences. Attributes are read first because the row loader copies cells only for attributes in
 * that list, so anything dropped there (system attributes, geometry) also gets no cells. Every
 * node built is passed through ValidateAndTryToFix, which checks each string property against its
 * validation attributes and writes repaired values back. The ReadIndexes and ReadSequences flags
 * gate the schema reads, and subclasses can add child relations or exclude indexes through the
 * virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;
using ITable = Autodesk.Map.IM.Data.DAL.Schema.ITable;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public partial class ConnectionUtils
    {
        /// <summary>
        /// Fallback log, created on first use, that takes the place of a logger the caller does not
        /// supply.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
        [NotNull] private readonly Connection connection;
        /// <summary>
        /// Holds either the caller's logger or the shared fallback, so the constructor never leaves
        /// it null.
        /// </summary>
        [NotNull] protected readonly ILog externalLogger;

        /// <summary>
        /// Gets or sets whether the indexes of the tables are read.
        /// </summary>
        public bool ReadIndexes { get; set; }

        /// <summary>
        /// Gets or sets whether the sequences are read.
        /// </summary>
        public bool ReadSequences { get; set; }

        /// <summary>
        /// Gets or sets whether the intersections are read.
        /// </summary>
        public bool ReadIntersections { get; set; }

        public ConnectionUtils([NotNull] Connection connection)
            : this(connection, null)
        { }

        /// <summary>
        /// A null connection is rejected, while a null logger is replaced by the fallback. Only
        /// ReadIntersections starts true, and ReadIndexes and ReadSequences stay false until set.
        /// Until then LoadIndexes and LoadSequences return empty collections.
        /// </summary>
        public ConnectionUtils([NotNull] Connection connection, [CanBeNull] ILog externalLogger)
        {
            if (connection == null) throw new ArgumentNullException("connection");

            if (externalLogger == null) externalLogger = logger.Value;
            
            this.connection = connection;
            this.externalLogger = externalLogger;
            ReadIntersections = true;
        }

        [NotNull]
        public Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// loads the table with its attributes, data and indexes
        /// </summary>
        [NotNull]
        public TableNode LoadTable([NotNull] DBTable dbTable)
        {
            // Defaults: no system attributes, DBNull values skipped, every row read and table data
            // loaded.
            return LoadTable(dbTable, false, false, null, true);
        }

        [NotNull]
        public TableNode LoadTable([NotNull] DBTable dbTable, bool includeSystemAttributes, bool loadNullValues, [CanBeNull] ICollection<long> rowIds, bool loadTableData)
        {
            if (dbTable == null) throw new ArgumentNullException("dbTable");

            TableNode tableHandle = new TableNode();
            tableHandle.Name = dbTable.Name;
            // The attribute list must exist before the rows are read, because LoadTableData
            // creates cells only for these attributes.
            tableHandle.Attributes = LoadTableAttributes(dbTable, includeSystemAttributes);
            if (loadTableData)
            {
                tableHandle.DataRows = LoadTableData(dbTable, tableHandle.Attributes, rowIds, loadNullValues);
            }

            // Indexes are read whether or not data was loaded, and the list stays empty unless
            // ReadIndexes is set.
            tableHandle.Indexes = LoadIndexes(dbTable);

            ValidateAndTryToFix(tableHandle);

            return tableHandle;
        }

        [NotNull]
        protected ObservableCollection<TableAttributeNode> LoadTableAttributes([NotNull] Autodesk.Map.IM.Data.Table table, bool includeSystemAttributes)
        {
            ObservableCollection<TableAttributeNode> tableAttributeNodes = new ObservableCollection<TableAttributeNode>();
            foreach (Data.Attribute attribute in table.Attributes)
            {
                // System attributes are skipped unless requested. Geometry is dropped after
                // conversion, so it appears neither as a column nor as a cell in the row data.
                if (!includeSystemAttributes && attribute.IsSystemAttribute) continue;
                TableAttributeNode tableAttributeNode = LoadTableAttribute(attribute);
                if (tableAttributeNode.Type == DataType.Geometry) continue; //do not add the geometry property for table data
                tableAttributeNodes.Add(tableAttributeNode);
            }

            return tableAttributeNodes;
        }

        [NotNull]
        private TableAttributeNode LoadTableAttribute([NotNull] Data.Attribute attribute)
        {
            TableAttributeNode tableAttributeNode = new TableAttributeNode();
            tableAttributeNode.IsPrimaryKey = attribute.IsPrimaryKey;
            tableAttributeNode.Name = attribute.Name;
            tableAttributeNode.Caption.Text = attribute.Caption;
            tableAttributeNode.Description.Text = attribute.Description;
            tableAttributeNode.Length = attribute.Length;
            tableAttributeNode.Nullable = attribute.Nullable;
            tableAttributeNode.Precision = attribute.Precision;
            tableAttributeNode.Scale = attribute.Scale;
            tableAttributeNode.Type = attribute.Type;
            tableAttributeNode.Default = attribute.Default;
            // Relations come from the virtual hook, which gives an empty collection unless a
            // subclass overrides it.
            tableAttributeNode.Relations = LoadChildRelations(attribute);
            // A UnitID of 0 means no unit, so MeasuringUnitType keeps its default. Any other value
            // reads the unit type from the attribute's Unit.
            if ((int)attribute.UnitID != 0)
            {
                MeasuringUnitType measuringUnitType = attribute.Unit.UnitType;
                tableAttributeNode.MeasuringUnitType = measuringUnitType;
            }
            ValidateAndTryToFix(tableAttributeNode);
            return tableAttributeNode;
        }

        #region Base Table Data

        [NotNull]
        protected ObservableCollection<RowNode> LoadTableData([NotNull] DBTable table, [NotNull] ObservableCollection<TableAttributeNode> attributes, [CanBeNull] ICollection<long> rowIds, bool loadDbNull)
        {
            ObservableCollection<RowNode> dataRows = new ObservableCollection<RowNode>();
            // A null rowIds reads every row of the table, and a non-null collection limits the
            // read to those row ids.
            Rows rows = rowIds == null ? table.GetRows(true) : table.GetRows(true, rowIds);
            foreach (Row row in rows)
            {
                // add data row
                dataRows.Add(LoadTableDataRow(row, attributes, loadDbNull));
            }

            return dataRows;
        }

        [NotNull]
        protected RowNode LoadTableDataRow([NotNull] Row row, [NotNull] System.Collections.ObjectModel.ObservableCollection<TableAttributeNode> attributes, bool loadDbNull)
        {
            RowNode rowHandle = new RowNode();
            rowHandle.Cells = LoadTableEntries(row, attributes, loadDbNull);

            ValidateAndTryToFix(rowHandle);

            return rowHandle;
        }

        [NotNull]
        private static ObservableCollection<CellNode> LoadTableEntries([NotNull] Row row, [NotNull] IEnumerable<TableAttributeNode> attributes, bool loadDbNull)
        {
            ObservableCollection<CellNode> tableEntryNodes = new ObservableCollection<CellNode>();
            foreach (TableAttributeNode tableAttribute in attributes)
            {
                // A cell is made only for an attribute that has a name and exists on the row, and
                // DBNull values are skipped unless loadDbNull is set. A row can therefore have
                // fewer cells than attributes. For example, three attributes with one DBNull value
                // give two cells by default.
                if (String.IsNullOrEmpty(tableAttribute.Name)) continue;

                Data.Attribute attribute = row.Attributes[tableAttribute.Name];
                if (attribute == null)
                    continue;

                if (!loadDbNull && attribute.IsDBNull)
                    continue;

                tableEntryNodes.Add(LoadTableEntry(attribute));
            }

            return tableEntryNodes;
        }

        [NotNull]
        private static CellNode LoadTableEntry([NotNull] Data.Attribute attribute)
        {
            CellNode tableEntryNode = new CellNode();
            tableEntryNode.AttributeName = attribute.Name;
            tableEntryNode.Value = attribute.Value;

            ValidateAndTryToFix(tableEntryNode);

            return tableEntryNode;
        }

        #endregion

        /// <summary>
        /// Only string properties are checked. Each failed check gets a fix attempt, and the fixed
        /// value is then re-checked from the first attribute, because a fix for one rule can break
        /// another. At most three fixes are allowed per property. For example, with two rules that
        /// keep undoing each other, fixes 1 to 3 are applied and the fourth failure returns false.
        /// </summary>
        public static bool ValidateAndTryToFix([NotNull] StructureNode node)
        {
            foreach (PropertyInfo propertyInfo in node.GetProperties())
            {
                Type propertyType = propertyInfo.PropertyType;
                if (propertyType.Equals(typeof (string)))
                {
                    object[] validationAttributes = propertyInfo.GetCustomAttributesCached(typeof(IValidationAttribute), true);
                    // A property without validation attributes is not read. The loop then has
                    // nothing to check, and nothing is written back.
                    string oldValue = validationAttributes.Length > 0 ? (string)propertyInfo.GetValue(node, null) : null;
                    string newValue = oldValue;
                    // tries to fix errors up to 3 times, validating again after each fix
                    int fixCount = 0;
                    bool revalidate = true;
                    while (revalidate)
                    {
                        revalidate = false;
                        // test all attributes
                        foreach (IValidationAttribute attribute in validationAttributes)
                        {
                            // check
                            var result = attribute.Validate(propertyInfo.Name, node, newValue);
                            // validation failed?
                            if (!result.ValidationFailed)
                                // no
                                continue;
                            // try to fix error
                            string fixValue;
                            // fixCount rises on every failed check, so the third failure is the
                            // last one that may still be fixed.
                            if (fixCount++ < 3 && result.TryFixError(newValue, out fixValue))
                            {
                                newValue = fixValue;
                                revalidate = true;
                                break;
                            }
                            // An unfixable failure ends validation of the whole node. Later
                            // properties are not checked, and this property keeps its original
                            // value, though earlier properties may already have been updated.
                            return false;
                        }
                    }
                    // Validators receive newValue as an argument. The node itself is updated only
                    // here, and only when the value actually changed.
                    if (!String.Equals(oldValue, newValue))
                        propertyInfo.SetValue(node, newValue, null);
                }
            }
            return true;
        }

        [NotNull]
        public virtual ObservableCollection<RelationNode> LoadChildRelations([NotNull] Data.Attribute attribute)
        {
            // Base hook that attaches no relations. Subclasses override it to supply child
            // relations.
            return new ObservableCollection<RelationNode>();
        }

        [NotNull]
        protected ObservableCollection<IndexNode> LoadIndexes([NotNull] Data.Table table)
        {
            ObservableCollection<IndexNode> indexes = new ObservableCollection<IndexNode>();
            if (!ReadIndexes)
            {
                return indexes;
            }

            ITable dbTable;
            // Index metadata comes from the connection's schema info, looked up by table name. A
            // table missing there yields an empty list.
            if (Connection.GetSchemaInfo().TryGetTable(table.Name, out dbTable))
            {
                foreach (IIndex dbIndex in dbTable.Indexes)
                {
                    if (IsTopobaseDefaultIndex(table, dbIndex))
                        continue;                   
                    IndexNode index = new IndexNode();
                    index.Name = dbIndex.Name;
                    index.IsUniqueIndex = dbIndex.Unique;
                    foreach (IAttribute a in dbIndex.Attributes)
                    {
                        index.AttributeNames.Add(a.Name);
                    }
                    ValidateAndTryToFix(index);
                    indexes.Add(index);
                }
            }

            return indexes;
        }

        /// <summary>
        /// The base hook keeps every index, and subclasses can override it to skip indexes they
        /// treat as defaults.
        /// </summary>
        protected virtual bool IsTopobaseDefaultIndex([NotNull] Data.Table table, [NotNull] IIndex index)
        {
            return false;
        }

        /// <summary>
        ///   Loads the database sequences.
        /// </summary>
        [NotNull]
        public ObservableCollection<SequenceNode> LoadSequences([CanBeNull] IStatusDisplay status = null)
        {
            // With sequences disabled, the status is set straight to its maximum so that progress
            // reads as complete.
            if (!ReadSequences)
            {
                if (status != null)
                {
                    status.Value = status.Maximum;
                }
                return new ObservableCollection<SequenceNode>();
            }

            ObservableCollection<SequenceNode> indexes = new ObservableCollection<SequenceNode>();
            // Sequence names come from the provider's structure support for this connection.
            var structureSupport = Data.DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            var sequenceNames = structureSupport.GetSequenceNames();
            // A dummy display stands in for a missing status so the progress calls need no null
            // checks. Progress runs from 0 up to the sequence count, one step per name.
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = sequenceNames.Count;
            foreach (string sequenceName in sequenceNames)
            {
                SequenceNode seq = new SequenceNode();
                seq.Name = sequenceName;
                ValidateAndTryToFix(seq);
                indexes.Add(seq);
                status.PerformStep();
            }

            return indexes;
        }
    }
}
