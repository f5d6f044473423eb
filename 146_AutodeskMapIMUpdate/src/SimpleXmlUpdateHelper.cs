/*
 * Applies the structural and data changes described by an UpdateVersionNode to a database.
 * RunXmlStructureUpdate runs two steps in a fixed order: first sequences, then tables. For each
 * table, the table is created, altered or dropped, then its attribute columns, its indexes and
 * unique constraints, and finally its data rows, which are matched by primary key. A
 * SimpleStructure object holds the connection and schema info and carries every progress message.
 * Resource elements found in key or cell values are translated through the data model's
 * ResourceTranslator, and relation nodes seen on added or updated attributes are collected into a
 * set keyed by a custom comparer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Row = Autodesk.Map.IM.Data.Row;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// Drives one structure update over a single connection; all schema and row changes go through
    /// the SimpleStructure created in the constructor.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class SimpleXmlUpdateHelper
    {
        /// <summary>
        /// One logger for the class, used for data problems that are logged and skipped and for the
        /// column-length fallback warning.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Owns the connection and schema info after Init, and sends every update message; the
        /// Connection and SchemaInfo properties read from it.
        /// </summary>
        private readonly SimpleStructure simpleStructure;

        /// <summary>
        /// Translates ResourceElement values into localized strings; used for primary key values
        /// and cell values of data rows.
        /// </summary>
        private readonly ResourceTranslator dataModelResourceTranslator;

        /// <summary>
        /// Collects the relation nodes of every attribute node that is not deleted; the comparer
        /// decides which nodes count as duplicates, so Put keeps one entry per equal node.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<RelationNode> relations = new Autodesk.Map.IM.Collections.Generic.HashSet<RelationNode>(RelationNodeComparer.Instance);

        /// <summary>
        /// Rejects a null version node, connection or translator; commonNodeHelper may be null, and
        /// then UpdateTable adds no common attributes.
        /// </summary>
        public SimpleXmlUpdateHelper([NotNull] UpdateVersionNode versionNode, [NotNull] Connection connection, [NotNull] ResourceTranslator dataModelResourceTranslator, [CanBeNull] CommonNodeHelper commonNodeHelper)
        {
            if (versionNode == null)
                throw new ArgumentNullException(nameof(versionNode));
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            if (dataModelResourceTranslator == null)
                throw new ArgumentNullException(nameof(dataModelResourceTranslator));

            this.VersionNode = versionNode;
            this.simpleStructure = new SimpleStructure();
            // CommonNodeHelper is passed to SimpleStructure and is also kept in the property of the
            // same name here.
            this.simpleStructure.Init(connection, commonNodeHelper);
            this.CommonNodeHelper = commonNodeHelper;
            this.dataModelResourceTranslator = dataModelResourceTranslator;
        }

        /// <summary>
        /// Source of the sequence and table nodes walked by UpdateSequences and UpdateTables.
        /// </summary>
        protected UpdateVersionNode VersionNode { get; private set; }

        [NotNull]
		protected Connection Connection
		{
			get => simpleStructure.Connection;
        }

        [NotNull]
		protected virtual ISchemaInfo SchemaInfo
		{
			// Virtual so a derived helper can supply another schema view; UpdateTable and
			// UpdateIndexesAndUniqueConstraints read tables and indexes through it.
			get => simpleStructure.SchemaInfo;
		}

        [CanBeNull]
		protected CommonNodeHelper CommonNodeHelper { get; set; }

        [NotNull]
		protected Autodesk.Map.IM.Collections.Generic.HashSet<RelationNode> Relations
		{
			get => relations;
		}

        /// <summary>
        /// Sequences are updated before tables. A step is skipped once cancellation is requested,
        /// yet the progress value is still set to its maximum at the end, even after a cancel.
        /// </summary>
        internal protected virtual void RunXmlStructureUpdate([NotNull] IStatusDisplay status)
        {
            var statusSequence = new StatusDisplaySequence(status, new double[] { 2, 5 })
            {
                Maximum = 100
            };
            RunUpdateStep(UpdateSequences, statusSequence);
            RunUpdateStep(UpdateTables, statusSequence);
            statusSequence.Value = statusSequence.Maximum;
        }

        /// <summary>
        /// NextTask is called before the delegate runs, so the Maximum and PerformStep calls the
        /// delegate makes apply to the new task. If cancellation was already requested, neither
        /// happens.
        /// </summary>
        protected static void RunUpdateStep([NotNull] GenericDelegate<IStatusDisplay> updateDelegate, [NotNull] StatusDisplaySequence statusSequence)
        {
            if (!statusSequence.CancelRequested)
            {
                statusSequence.NextTask();
                updateDelegate(statusSequence);
            }
        }

        public bool TryGetLocalizedString([NotNull] ResourceElement resourceElement, [CanBeNull] out string localizedString)
        {
            if (resourceElement == null)
                throw new ArgumentNullException(nameof(resourceElement));

            // Returns false when there is no translation. Callers that use this keep the original
            // ResourceElement object as the value in that case.
            return this.dataModelResourceTranslator.TryGetLocalizedString(resourceElement, out localizedString);
        }

        [CanBeNull]
		public string GetLocalizedString([NotNull] ResourceElement resourceElement)
		{
            if (resourceElement == null)
                throw new ArgumentNullException(nameof(resourceElement));

            // Unlike the Try form, this may return null, and AddTableRow writes that null straight
            // into the cell's attribute.
            return this.dataModelResourceTranslator.GetLocalizedString(resourceElement);
		}

        /// <summary>
        /// The base version supplies no caption or description and zero for both unit values. With
        /// these defaults, UpdateTableAttribute leaves caption and description alone and sets a
        /// feature-class attribute's UnitID to 0. Derived classes override this to supply real
        /// values.
        /// </summary>
        protected virtual void GetTableAttributeEnhancedValues(
            [NotNull] TableAttributeNode attrNode,
            [NotNull] Table table,
            [CanBeNull] out string caption,
            [CanBeNull] out string description,
            [CanBeNull] out MeasuringUnitType unitType,
            [CanBeNull] out MeasuringUnit unit)
        {
            caption = null;
            description = null;
            unit = 0;
            unitType = 0;
        }

        /// <summary>
        /// Each sequence node counts as one progress step. A cancel stops the loop between
        /// sequences, so the sequences already handled stay changed.
        /// </summary>
        protected virtual void UpdateSequences([NotNull] IStatusDisplay status)
        {
            status.Maximum = VersionNode.Sequences.Count;

            // The DAL provider is chosen from the connection, and one structure-support object is
            // shared by all the sequences.
            var dalProvider = Factory.GetInstance(simpleStructure.Connection);
            var structureSupport = dalProvider.CreateStructureSupport(simpleStructure.Connection);
            foreach (SequenceNode sequence in VersionNode.Sequences)
            {
                if (status.CancelRequested)
                    break;

                UpdateSequence(structureSupport, sequence);
                status.PerformStep();
            }
        }

        /// <summary>
        /// Add and AddOrUpdate create a missing sequence at StartValue, or 1 when none is given.
        /// Delete drops the sequence only if it exists. Any other operation does nothing, because
        /// the switch has no default branch.
        /// </summary>
        private void UpdateSequence([NotNull] IStructureSupport structureSupport, [NotNull] SequenceNode sequence)
        {
            var sequenceExists = structureSupport.ExistsSequence(sequence.Name);
            switch (sequence.Operation)
            {
                case StructureOperation.Add:
                case StructureOperation.AddOrUpdate:
                    var sequenceStartValue = sequence.StartValue ?? 1;
                    if (!sequenceExists)
                    {
                        structureSupport.CreateSequence(sequence.Name, sequenceStartValue);
                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Properties.Resources.AddedSequenceOnDatabase, sequence.Name);
                        break;
                    }

                    // For an existing sequence, the value is read and then reset. Example: with
                    // start value 100, a read of 5 is raised to 100 and reported; a read of 120 is
                    // reset to 120 with no message. ResetSequence is called in both cases.
                    var sequenceValue = structureSupport.GetSequenceValueAndIncrement(sequence.Name);
                    var sequenceResetTakesPlace = false;
                    if (sequenceValue < sequenceStartValue)
                    {
                        sequenceResetTakesPlace = true;
                        sequenceValue = sequenceStartValue;
                    }

                    structureSupport.ResetSequence(sequence.Name, sequenceValue);
                    if (sequenceResetTakesPlace)
                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Properties.Resources.UpdatedSequenceOnDatabase, sequence.Name);
                    break;
                case StructureOperation.Delete:
                    if (sequenceExists)
                    {
                        structureSupport.DropSequence(sequence.Name);
                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Properties.Resources.DroppedSequenceOnDatabase, sequence.Name);
                    }
                    break;
            }
        }

        /// <summary>
        /// Goes through all Tables.
        ///     Creates, changes or drops the tables and adds, updates or removes the
        ///     entries of the tables from the xml file
        ///     (primary key for each entry)
        /// </summary>
        protected virtual void UpdateTables([NotNull] IStatusDisplay status)
        {
            // One progress step per table node; a cancel stops before the next table, and tables
            // already processed keep their changes.
            status.Maximum = VersionNode.Tables.Count;

            foreach (TableNode tableNode in VersionNode.Tables)
            {
                if (status.CancelRequested)
                    break;

                UpdateTable(tableNode);
                status.PerformStep();
            }
        }

        /// <summary>
        /// A table node must have a name. Add and AddOrUpdate need at least one attribute and
        /// create or adjust the table and its primary key. Delete drops the table and returns at
        /// once. Any other operation opens the existing table without changing its structure. Every
        /// path except Delete then updates attributes, common attributes, indexes and rows, in that
        /// order.
        /// </summary>
        private void UpdateTable([NotNull] TableNode tableNode)
        {
            if (string.IsNullOrEmpty(tableNode.Name))
                throw new IncompleteDefinitionInXmlBasedDataModelException(tableNode, nameof(TableNode.Name));

			Autodesk.Map.IM.Data.DBTable dbTable;

            switch (tableNode.Operation)
            {
				case StructureOperation.Add:
				case StructureOperation.AddOrUpdate:
                    if (tableNode.Attributes.Count == 0)
                        throw new IncompleteDefinitionInXmlBasedDataModelException(tableNode, nameof(TableNode.Name), tableNode.Name, nameof(TableNode.Attributes));

                    var schemaInfo = this.SchemaInfo;
                    // RowID attributes are never passed to the schema layer, so they cannot become
                    // columns, key columns or constraint columns.
                    var attributesToAdd = tableNode.Attributes.Where(tmpAttr => tmpAttr.Type != DataType.RowID).Select(tmpAttr => tmpAttr.ConvertToDalInstance(schemaInfo)).ToList();
                    var primaryKeyNames = tableNode.GetPrimaryKeyNodes().Select(node => node.Name).ToList();
                    // Key attributes are taken from the converted list with a case-sensitive name
                    // match, so a key attribute of type RowID drops out here.
                    var primaryKeyNodes = attributesToAdd.Where(tmpAttr => primaryKeyNames.Contains(tmpAttr.Name)).ToList();
                    // Key names come from the unique index that covers exactly the key columns;
                    // the other unique indexes become unique constraints.
                    var primaryKeyName = GetPrimaryKeyName(primaryKeyNames, tableNode.Indexes);
                    var uniqueConstraints = GetUniqueConstraints(tableNode, attributesToAdd, primaryKeyName).ToList();

                    // Only a missing table is created with all attributes, the key and the
                    // constraints in one call. An existing table only gets missing key columns
                    // and, if needed, a new primary key; its other columns are handled later by
                    // UpdateTableAttributes.
                    if (!schemaInfo.TryGetTable(tableNode.Name, out ITable dalInstance))
                    {
                        dalInstance = schemaInfo.CreateTable(tableNode.Name, attributesToAdd, primaryKeyName, primaryKeyNodes, uniqueConstraints);
                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Properties.Resources.msgCreatedTable1, dalInstance.Name));

                        dbTable = new DBTable(simpleStructure.Connection, dalInstance.Name);
                    }
                    else
                    {
                        foreach (IAttribute newAttribute in primaryKeyNodes)
                        {
                            if (!dalInstance.TryGetAttribute(newAttribute.Name, out _))
                            {
                                dalInstance.AddAttribute(newAttribute);
                            }
                        }

                        var tableHasPrimaryKey = dalInstance.PrimaryKey;
                        // The key is changed when the table has none, or when its column set
                        // differs. Example: an existing key (ID) against XML key names (ID, CODE)
                        // differs in count, so ChangePrimaryKey is called. Names are compared with
                        // case-sensitive Contains.
                        if (tableHasPrimaryKey == null || tableHasPrimaryKey.Count != primaryKeyNames.Count || !tableHasPrimaryKey.All(attribute => primaryKeyNames.Contains(attribute.Name)))
                        {
                            dalInstance.ChangePrimaryKey(primaryKeyName, primaryKeyNodes);
                        }

                        dbTable = new DBTable(simpleStructure.Connection, dalInstance.Name);
                    }
                    break;
				case StructureOperation.Delete:
					simpleStructure.DropDBTable(tableNode.Name);
                    return;  // hier ist alles fertig; also ohne weitere bearbeitung verlassen
                default:
					// Operations other than Add, AddOrUpdate and Delete reach this point; the
					// table is assumed to exist and is only opened.
					dbTable = new Autodesk.Map.IM.Data.DBTable(simpleStructure.Connection, tableNode.Name);
					break;
            }

            UpdateTableAttributes(tableNode.Attributes, dbTable);

            if (this.CommonNodeHelper != null)
            {
                var commonAttributes = this.CommonNodeHelper.GetCommonAttributes(tableNode);
                UpdateTableAttributes(commonAttributes, dbTable);
            }

            // Runs after the columns are updated, so index definitions can refer to columns that
            // were just added.
            UpdateIndexesAndUniqueConstraints(tableNode.Indexes, dbTable);

            // Rows are loaded with Skip, so a table without a primary key has its data rows
            // ignored instead of raising an error.
            UpdateTableRows(StructureUpdateExceptionHandling.Skip, tableNode, dbTable);  // load rows from xml file
        }

        [NotNull]
        /// <summary>
        /// Returns the name of the unique index that covers exactly the primary key columns, or
        /// null when there is none and the schema layer chooses the key name.
        /// </summary>
        [CanBeNull]
        private static string GetPrimaryKeyName([NotNull] ICollection<string> primaryKeyNames, [NotNull] IEnumerable<IndexNode> indexes)
        {
            // Example: for key names (ID, CODE), a unique index on (code, id) matches, because
            // names are compared ignoring case and order. A non-unique index, or a unique index on
            // (ID) alone, does not match. The first match in index order wins.
            IndexNode keyIndex = indexes.FirstOrDefault(index => index.IsUniqueIndex &&
                index.AttributeNames.Count == primaryKeyNames.Count &&
                index.AttributeNames.All(name => primaryKeyNames.Contains(name, StringComparer.OrdinalIgnoreCase)));
            return keyIndex == null ? null : keyIndex.Name;
        }

        /// <summary>
        /// Every unique index except the one named as the primary key becomes a constraint. Its
        /// attributes are matched case-sensitively against the converted attributes, and only the
        /// attributes that match are kept. Example: a unique index on (A, B) where only A exists
        /// gives a constraint on A alone, and an index with no matching attribute is left out.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, IList<IAttribute>>> GetUniqueConstraints(
            [NotNull] TableNode node,
            [NotNull] IEnumerable<IAttribute> attributes,
            [CanBeNull] string primaryKeyName)
        {
            var uniqueConstraints = new List<KeyValuePair<string, IList<IAttribute>>>();
            foreach (IndexNode indexNode in node.Indexes)
            {
                // When primaryKeyName is null, no unique index is excluded, because it equals no
                // index name.
                if (indexNode.IsUniqueIndex && !string.Equals(primaryKeyName, indexNode.Name, StringComparison.OrdinalIgnoreCase))
                {
                    var tmpIndexNode = indexNode;
                    var attributesInIndex = attributes.Where(attribute => tmpIndexNode.AttributeNames.Contains(attribute.Name)).ToList();
                    if (attributesInIndex.Count > 0)
                    {
                        uniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(indexNode.Name, attributesInIndex));
                    }
                }
            }

            return uniqueConstraints;
        }

        /// <summary>
        /// Key and RowID attributes are skipped here because UpdateTable handles key columns itself
        /// and RowID cannot be updated. The "attributes modified" message is logged whenever the
        /// sequence is non-empty, even if every entry was skipped.
        /// </summary>
        protected void UpdateTableAttributes([NotNull] IEnumerable<TableAttributeNode> attributes, [NotNull] Autodesk.Map.IM.Data.Table table)
        {
            foreach (TableAttributeNode attrNode in attributes)
            {
                if (attrNode.IsPrimaryKey || attrNode.Type == DataType.RowID)
                    continue;

                UpdateTableAttribute(attrNode, table);
            }

            if (attributes.Any())
            {
                // The message text differs for a feature class and a plain table.
                if (table is Autodesk.Map.IM.Data.FeatureClass)
                {
                    this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.AttributesOfFeatureClassModified,
                        table.Name));
                }
                else
                {
                    this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.AttributesOfTableModified,
                        table.Name));
                }
            }
        }

        /// <summary>
        /// Add and AddOrUpdate either create the attribute from its DAL form or update the existing
        /// one, overwriting length, precision and scale. Delete removes the attribute if present
        /// and returns. Any other operation changes nothing, but its relation nodes are still
        /// collected, as they are for Add and AddOrUpdate.
        /// </summary>
        private void UpdateTableAttribute([NotNull] TableAttributeNode attrNode, [NotNull] Autodesk.Map.IM.Data.Table table)
        {
            if (attrNode.Type == DataType.RowID)
                throw new InvalidOperationException("An attribute of type RowID can't be used for structure updates.");

            if (string.IsNullOrEmpty(attrNode.Name))
                throw new IncompleteDefinitionInXmlBasedDataModelException(attrNode, nameof(TableAttributeNode.Name));

            if (attrNode.Operation == StructureOperation.Add ||
                attrNode.Operation == StructureOperation.AddOrUpdate)
            {
                // The DAL form supplies type size, precision, scale, default and nullability for
                // both the new and the existing attribute.
                var dalInstance = attrNode.ConvertToDalInstance(this.SchemaInfo);
                Autodesk.Map.IM.Data.Attribute attr;

                // Measuring unit and type
                GetTableAttributeEnhancedValues(attrNode, table, out var caption, out var description, out var unitType, out var unit);

                // add the attribute or modify it, if it already exists to the data model
                attr = table.Attributes[attrNode.Name];
                // Attributes are looked up by the node's name; a null result means the column is
                // new and is added with the enhanced caption and unit values.
                if (attr == null)
                {
                    attr = new Autodesk.Map.IM.Data.Attribute(table, dalInstance, caption, description, unitType, unit);
                    table.Attributes.Add(attr);
                }
                else
                {
                    UpdateTableAttribute(attrNode, table, attr, dalInstance, caption, description, unitType, unit, true);
                }
            }
            else if (attrNode.Operation == StructureOperation.Delete)
            {
                    // find the attribute...
                    Autodesk.Map.IM.Data.Attribute attr = table.Attributes[attrNode.Name];
                    // A missing attribute is not an error for Delete.
                    if (attr != null)
                        table.Attributes.Remove(attr);
                return;  // hier ist alles fertig; also ohne weitere bearbeitung verlassen
            }

            foreach (RelationNode node in attrNode.Relations)
            {
                this.Relations.Put(node);
            }
        }

        /// <summary>
        /// Copies the node's type, default and nullability onto an existing attribute. Length,
        /// precision and scale are copied only when overwriteLengthPrecisionScale is set, and only
        /// for values the DAL form actually has. The caption, description and unit extras apply
        /// only to feature classes. The change is then written with Update.
        /// </summary>
        private void UpdateTableAttribute(
            [NotNull] TableAttributeNode attrNode,
            [NotNull] Table table,
            [NotNull] Attribute attr,
            [NotNull] IAttribute dalInstance,
            [CanBeNull] string caption,
            [CanBeNull] string description,
            MeasuringUnitType unitType,
            MeasuringUnit unit,
            bool overwriteLengthPrecisionScale)
        {
            attr.Type = attrNode.Type;
            if (overwriteLengthPrecisionScale)
            {
                if (dalInstance.Size.HasValue)
                {
                    attr.Length = dalInstance.Size.Value;
                }

                if (dalInstance.Precision.HasValue)
                {
                    attr.Precision = dalInstance.Precision.Value;
                }

                if (dalInstance.Scale.HasValue)
                {
                    attr.Scale = dalInstance.Scale.Value;
                }
            }

            // Default and nullability are always taken from the node, even in the retry call that
            // keeps the old length.
            attr.Default = dalInstance.GetDefaultValue();
            attr.Nullable = dalInstance.Nullable;
            if (table is Autodesk.Map.IM.Data.FeatureClass)
            {
                // when the attribute belongs to a feature class (means has a UnitType or a UnitID
                // assigned, we need to write some values to the database

                if (!string.IsNullOrEmpty(caption))
                {
                    attr.Caption = caption;
                }

                if (!string.IsNullOrEmpty(description))
                {
                    attr.Description = description;
                }

                long unitToSet;

                // Unit choice: an explicit unit wins. Otherwise a unit type is turned into the
                // connection's unit for that type; with neither, the unit is 0. UnitID is set only
                // when the value changes.
                if (unit != 0)
                {
                    unitToSet = (long)unit;
                }
                else if (unitType != 0)
                {
                    unitToSet = (long)((FeatureClass)table).Connection.GetUnit(unitType);
                }
                else
                {
                    unitToSet = 0;
                }

                if (attr.UnitID != unitToSet)
                {
                    attr.UnitID = unitToSet;
                }
            }

            try
            {
                // If the database refuses to shrink a column, the error is reported and the update
                // is retried once with the existing length, precision and scale. A second failure,
                // or a failure while already in the retry, is rethrown.
                attr.Update();
            }
            catch (Autodesk.Map.IM.Exception.DbException.CannotDecreaseColumnLengthException cannotDecreaseColumnLengthException)
            {
                if (overwriteLengthPrecisionScale)
                {
                    var message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorDecreasingColumnLengthFailedTryUpdateTableOtherwise, table.Name, attr.Name);
                    logger.Warn(message, cannotDecreaseColumnLengthException);
                    this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Error, message);

                    // The attributes are reloaded so the retry starts from the database's state
                    // and not from the in-memory values changed above.
                    table.Attributes.Load();
                    attr = table.Attributes.Get(attr.Name);
                    UpdateTableAttribute(attrNode, table, attr, dalInstance, caption, description, unitType, unit, false);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Applies the table's data rows inside one transaction, which is committed only after
        /// every row succeeds. Rows are matched on the single attribute named by the table's
        /// primary key.
        /// </summary>
        private void UpdateTableRows(
            StructureUpdateExceptionHandling handling,
            [NotNull] TableNode tableNode,
            [NotNull] DBTable dbTable)
        {
            // Tables without data rows need neither a key nor a transaction.
            if (tableNode.DataRows.Count == 0)
                return;

            string primaryKeyName = string.Empty;
            if (dbTable.Attributes.PrimaryKey != null)
            {
                primaryKeyName = dbTable.Attributes.PrimaryKey.Name;
            }

            // Without a key name, rows cannot be matched. With ThrowException this is an error;
            // otherwise all rows of the table are silently skipped.
            if (string.IsNullOrEmpty(primaryKeyName))
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                {
                    throw new StructureUpdateException(string.Format(Properties.Resources.errorTableHasNoPrimaryKey, dbTable));
                }

                return;  // cant do anything here, we dont know which is the primary key
            }
            using Transaction transaction = this.Connection.BeginTransaction();
            // when we are here, we have the data model, and we look for data rows
            foreach (RowNode rowNode in tableNode.DataRows)
            {
                object primaryKeyValue = null;
                // The key value comes from the first cell whose name matches the key ignoring case
                // and whose value is not null; later cells for the key are ignored.
                for (int i = 0; i < rowNode.Cells.Count; i++)     // search for the primary key value
                {
                    CellNode cell = rowNode.Cells[i];
                    if (string.Equals(cell.AttributeName, primaryKeyName, StringComparison.OrdinalIgnoreCase) &&
                        rowNode.Cells[i].Value != null)
                    {
                        primaryKeyValue = rowNode.Cells[i].Value;
                        break; // THE PRIMARY KEY MUST BE NOT NULL!!
                    }
                }

                // A row without a key value stops the whole table, whatever the handling mode, and
                // the transaction is not committed.
                if (primaryKeyValue == null)
                {
                    throw new StructureUpdateException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorNoPrimaryKeyValueFoundForInsertOrUpdate, dbTable.Name));
                }

                // Row operations other than Delete, Add and AddOrUpdate are ignored.
                if (rowNode.Operation == StructureOperation.Delete)
                {
                    DeleteTableRow(dbTable, primaryKeyValue);
                }
                else if (rowNode.Operation == StructureOperation.Add ||
                         rowNode.Operation == StructureOperation.AddOrUpdate)
                {
                    // Skip is always passed, so an existing row with the same key is updated
                    // instead of raising an error.
                    AddTableRow(StructureUpdateExceptionHandling.Skip, dbTable, rowNode, primaryKeyValue);
                }
            }
            transaction.Commit();
        }

        /// <summary>
        /// Inserts a row when no row with the key exists and otherwise updates it, unless handling
        /// is ThrowException. Cells with no name or an unknown attribute are logged and skipped,
        /// and key cells are never written. Any failure other than a StructureUpdateException is
        /// wrapped in one that names the table.
        /// </summary>
        private void AddTableRow(
            StructureUpdateExceptionHandling handling,
            [NotNull] DBTable dbTable,
            [NotNull] RowNode rowNode,
            [NotNull] object primaryKeyValue)
        {
            if (dbTable == null)
                throw new ArgumentNullException(nameof(dbTable));
            if (rowNode == null)
                throw new ArgumentNullException(nameof(rowNode));
            if (primaryKeyValue == null)
                throw new ArgumentNullException(nameof(primaryKeyValue));

            // check if primary key is defined in the data model xml as a resource element.
            // if that is true try to find the corresponding translation in the requested language.
            if (primaryKeyValue is ResourceElement resourceElement &&
                this.TryGetLocalizedString(resourceElement, out var localizedString))
            {
                // When a translation is found, the row is looked up by the localized text. When
                // none is found, the ResourceElement object itself is used as the key.
                primaryKeyValue = localizedString;
            }

            try
            {
                // A null result means no row has this key, so the insert branch is taken.
                var dbRow = dbTable.GetRow(primaryKeyValue);
                if (dbRow == null)
                {
                    // create a new row; initialize all attributes except the primary key value
                    dbRow = new Row(dbTable, primaryKeyValue, dbTable.Attributes, false);
                    foreach (CellNode cell in rowNode.Cells)
                    {
                        if (cell.AttributeName == null)
                        {
                            logger.Error("XML file which updates the database contains invalid data. The AttributeName of a Cell is not defined.");
                            continue;
                        }

                        // Attributes are taken from the new row, whose attribute set comes from
                        // the table's attributes.
                        Attribute currentAttribute = dbRow.Attributes[cell.AttributeName];
                        if (currentAttribute == null)
                        {
                            logger.ErrorFormat("Could not find the attribute {0}.{1} on the database.", dbTable.Name, cell.AttributeName);
                        }
                        else if (!currentAttribute.IsPrimaryKey)
                        {
                            // The value can be a ResourceElement, meaning the value has a different translations in different languages.
                            // Try to find the translation in the requested language.
                            var value = cell.Value;
                            if (value is ResourceElement)
                            {
                                // A cell holding a ResourceElement stores its translation, which
                                // may be null when none exists.
                                value = GetLocalizedString((ResourceElement)value);
                            }

                            currentAttribute.Value = value;
                        }
                    }

                    // The row is passed by reference, so InsertRow may replace it; the message
                    // then reports the key value used.
                    dbTable.InsertRow(ref dbRow);
                    this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Properties.Resources.msgTableEntryOfTableAdded, dbTable.Name, primaryKeyValue));
                }
                else
                {
                    // With ThrowException, an existing key is an error; the catch below rethrows
                    // it unchanged.
                    if (handling == StructureUpdateExceptionHandling.ThrowException)
                    {
                        throw new StructureUpdateException(string.Format(Properties.Resources.errorTableEntryWithPKAlreadyExists, dbTable.Name, primaryKeyValue));
                    }

                    // update the existing row
                    foreach (CellNode cell in rowNode.Cells)
                    {
                        if (cell.AttributeName == null)
                        {
                            logger.Error("XML file which updates the database contains invalid data. The AttributeName of a Cell is not defined.");
                            continue;
                        }

                        Attribute currentAttribute = dbRow.Attributes[cell.AttributeName];
                        if (currentAttribute == null)
                        {
                            logger.ErrorFormat("Could not find the attribute {0}.{1} on the database.", dbTable.Name, cell.AttributeName);
                        }
                        else if (!currentAttribute.IsPrimaryKey)
                        {
                            // The value can be a ResourceElement, meaning the value has a different translations in different languages.
                            // Try to find the translation in the requested language.
                            var value = cell.Value;
                            if (value is ResourceElement)
                            {
                                value = GetLocalizedString((ResourceElement)value);
                            }

                            currentAttribute.Value = value;
                        }
                    }

                    // Updates go through the same cell loop as inserts; only cells present in the
                    // node are changed.
                    dbTable.UpdateRow(ref dbRow);
                    this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Properties.Resources.msgTableEntryOfTableUpdated, dbTable.Name, primaryKeyValue));
                }
            }
            catch (System.Exception exception)
            {
                // Errors raised on purpose in this method keep their own message and are not
                // wrapped again.
                if (exception is StructureUpdateException)
                    throw;    // handles here only generic exceptions

                throw new StructureUpdateException(string.Format(Properties.Resources.errorAddingEntryInTableFailed, dbTable.Name), exception);
            }
        }

        /// <summary>
        /// Translates a ResourceElement key in the same way as AddTableRow, then deletes by that
        /// key. The removal message is sent even when no row had the key, because the result of
        /// DeleteRow is not checked.
        /// </summary>
        private void DeleteTableRow([NotNull] DBTable dbTable, [NotNull] object primaryKeyValue)
        {
            if (dbTable == null)
                throw new ArgumentNullException(nameof(dbTable));
            if (primaryKeyValue == null)
                throw new ArgumentNullException(nameof(primaryKeyValue));

            // check if primary key is defined in the data model xml as a resource element.
            // if that is true try to find the corresponding translation in the requested language.
            if (primaryKeyValue is ResourceElement resourceElement &&
                this.TryGetLocalizedString(resourceElement, out var localizedString))
            {
                primaryKeyValue = localizedString;
            }

            dbTable.DeleteRow(primaryKeyValue);
            this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.Log, string.Format(Properties.Resources.msgTableEntryOfTableRemoved, dbTable.Name, primaryKeyValue));
        }

        /// <summary>
        /// If the schema info does not know the table, all of its index nodes are skipped without a
        /// message.
        /// </summary>
        protected virtual void UpdateIndexesAndUniqueConstraints([NotNull] System.Collections.ObjectModel.ObservableCollection<IndexNode> indexNodes, [NotNull] Autodesk.Map.IM.Data.Table table)
        {
            if (SchemaInfo.TryGetTable(table.Name, out ITable dalInstance))
            {
                foreach (IndexNode indexNode in indexNodes)
                {
                    UpdateIndexAndUniqueConstraint(indexNode, dalInstance);
                }
            }
        }

        /// <summary>
        /// Finds the first existing index that has the node's name ignoring case, or exactly the
        /// node's attribute set. Add and AddOrUpdate then leave it alone, drop and recreate it, or
        /// create a new one. Delete removes it. For a primary key or unique constraint, the owning
        /// key or constraint is removed as well as any index still left under its name.
        /// </summary>
        private void UpdateIndexAndUniqueConstraint([NotNull] IndexNode indexNode, [NotNull] ITable table)
        {
            IIndex theFoundIndex = null;
            var indexIsUpToDate = false;
            var isPrimaryKey = false;
            var isUniqueConstraint = false;
            string uniqueConstraintName = null;
            foreach (IIndex index in table.Indexes)
            {
                var indexNameIsEqual = false;
                var attributesAreEqual = false;

                if (string.Equals(index.Name, indexNode.Name, StringComparison.OrdinalIgnoreCase))
                {
                    indexNameIsEqual = true;
                }

                // Attribute sets match when the counts are equal and every index attribute's name
                // appears in the node list, ignoring case and order.
                var attributeCountIsEqual = index.Attributes.Count == indexNode.AttributeNames.Count;

                if (attributeCountIsEqual)
                {
                    if (index.Attributes.All(attribute => indexNode.AttributeNames.Contains(attribute.Name, StringComparer.OrdinalIgnoreCase)))
                    {
                        attributesAreEqual = true;
                    }
                }

                if (indexNameIsEqual || attributesAreEqual)
                {
                    theFoundIndex = index;
                    // Up to date only when both name and attributes match; a match on just one of
                    // them means the index must be replaced.
                    indexIsUpToDate = indexNameIsEqual && attributesAreEqual;
                    // Checks whether the found index is the table's primary key by comparing
                    // attribute objects, not names.
                    isPrimaryKey = table.PrimaryKey != null && table.PrimaryKey.Count == theFoundIndex.Attributes.Count && table.PrimaryKey.All(theFoundIndex.Attributes.Contains);

                    if (!isPrimaryKey)
                    {
                        // Only the first unique constraint with the same attribute set is
                        // recorded, and its name is used for dropping.
                        foreach (KeyValuePair<string, IList<IAttribute>> constraint in table.UniqueConstraints.Where(constraint => constraint.Value.Count == theFoundIndex.Attributes.Count && constraint.Value.All(theFoundIndex.Attributes.Contains)))
                        {
                            isUniqueConstraint = true;
                            uniqueConstraintName = constraint.Key;
                            break;
                        }
                    }

                    // Example: node IX_A, unique on (A), against an existing primary-key index
                    // PK_T on (A). The attributes match but the names do not, so the key already
                    // covers the node and nothing changes.
                    if (attributesAreEqual && !indexNameIsEqual && (isPrimaryKey || isUniqueConstraint))
                    {
                        // the primary key or a unique constraint already covers the attributes under another name
                        indexIsUpToDate = true;
                    }
                    else if (indexIsUpToDate && theFoundIndex.Unique != indexNode.IsUniqueIndex)
                    {
                        // Same name and attributes but different uniqueness, so the index is
                        // rebuilt.
                        indexIsUpToDate = false;
                    }

                    break;
                }
            }

            var indexAlreadyExists = theFoundIndex != null;
            // A unique node whose columns equal the primary key, with no index listed for them, is
            // taken to be the key's implicit index. Add then does nothing, and Delete removes the
            // primary key.
            if (!indexAlreadyExists && indexNode.IsUniqueIndex && table.PrimaryKey != null && table.PrimaryKey.Count == indexNode.AttributeNames.Count && table.PrimaryKey.All(attribute => indexNode.AttributeNames.Contains(attribute.Name, StringComparer.OrdinalIgnoreCase)))
            {
                // table already has a primary key resulting in an implicit index that satisfies the index definition => nothing to do
                indexAlreadyExists = true;
                indexIsUpToDate = true;
                isPrimaryKey = true;
            }

            switch (indexNode.Operation)
            {
                case StructureOperation.Add:
                case StructureOperation.AddOrUpdate:
                    var indexIsUpdated = false;
                    if (indexAlreadyExists)
                    {
                        // Example: node IX_A, non-unique on (A, B), against an existing IX_A on
                        // (A). The names match but the attributes do not, so IX_A is dropped here
                        // and created again below.
                        if (!indexIsUpToDate)
                        {
                            indexIsUpdated = true;

                            // clean up in case of change from unique constraint or primary key
                            if (isPrimaryKey || isUniqueConstraint)
                            {
                                if (isPrimaryKey)
                                {
                                    table.ChangePrimaryKey(null, null);
                                }
                                else
                                {
                                    table.DropUniqueConstraint(uniqueConstraintName);
                                }

                                if (theFoundIndex != null)
                                {
                                    var indexName = theFoundIndex.Name;
                                    var indexAttributes = theFoundIndex.Attributes;
                                    // The index is searched for again after the key or constraint
                                    // is removed, since that may already have removed its index;
                                    // it is dropped only if it is still there.
                                    theFoundIndex = table.Indexes.FirstOrDefault(index => string.Equals(index.Name, indexName, StringComparison.OrdinalIgnoreCase) && index.Attributes.Count == indexAttributes.Count && index.Attributes.All(indexAttributes.Contains));
                                    if (theFoundIndex != null)
                                    {
                                        // normal index
                                        theFoundIndex.Drop();
                                    }
                                }
                            }
                            else
                            {
                                // normal index
                                theFoundIndex.Drop();
                            }

                            // From here on the index counts as missing, so the code below builds
                            // it afresh.
                            theFoundIndex = null;
                            indexAlreadyExists = false;
                        }
                    }

                    if (indexAlreadyExists)
                    {
                        break;
                    }

                    // Columns are matched by case-sensitive name, and a partial set is accepted.
                    // Example: for a node on (A, B) where only A exists, the index is built on A
                    // alone.
                    var attributes = table.Attributes.Where(attribute => indexNode.AttributeNames.Contains(attribute.Name)).ToList();
                    if (attributes.Count > 0)
                    {
                        if (indexNode.IsUniqueIndex)
                        {
                            // isPrimaryKey is still set from the search above, so a replaced
                            // primary key is recreated as the key under the node's name. Any other
                            // unique node becomes a unique constraint.
                            if (isPrimaryKey)
                            {
                                table.ChangePrimaryKey(indexNode.Name, attributes);
                            }
                            else
                            {
                                table.AddUniqueConstraint(indexNode.Name, attributes);
                            }

                            // If the key or constraint did not produce an index with the node's
                            // attributes, a plain unique index is added; for a primary key none is
                            // added.
                            theFoundIndex = table.Indexes.FirstOrDefault(index => index.Attributes.Count == indexNode.AttributeNames.Count && index.Attributes.All(attribute => indexNode.AttributeNames.Contains(attribute.Name, StringComparer.OrdinalIgnoreCase)));
                            if (theFoundIndex == null && !isPrimaryKey)
                            {
                                // normal unique index
                                table.AddIndex(indexNode.Name, true, attributes);
                            }
                        }
                        else
                        {
                            // normal index
                            table.AddIndex(indexNode.Name, false, attributes);
                        }

                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.UserAndLog, indexIsUpdated ? Properties.Resources.UpdatedIndexOnDatabase : Properties.Resources.AddedIndexOnDatabase, indexNode.Name, table.Name);
                    }
                    else
                    {
                        // Reached only when none of the node's attributes exist; the message lists
                        // every attribute the node names.
                        logger.WarnFormat("The table or feature class '{0}' doesn't contain the attributes specified by the index '{1}'.\r\nMissing attributes: {2}\r\nSkipped the creation of this index.", table.Name, indexNode.Name, string.Join(", ", indexNode.AttributeNames));
                    }
                    break;
                case StructureOperation.Delete:
                    // Deleting an index that does not exist is silently ignored.
                    if (indexAlreadyExists)
                    {
                        if (isPrimaryKey || isUniqueConstraint)
                        {
                            if (isPrimaryKey)
                            {
                                table.ChangePrimaryKey(null, null);
                            }
                            else
                            {
                                table.DropUniqueConstraint(uniqueConstraintName);
                            }

                            if (theFoundIndex != null)
                            {
                                var indexName = theFoundIndex.Name;
                                var indexAttributes = theFoundIndex.Attributes;
                                theFoundIndex = table.Indexes.FirstOrDefault(index => string.Equals(index.Name, indexName, StringComparison.OrdinalIgnoreCase) && index.Attributes.Count == indexAttributes.Count && index.Attributes.All(indexAttributes.Contains));
                                if (theFoundIndex != null)
                                {
                                    // normal index
                                    theFoundIndex.Drop();
                                }
                            }
                        }
                        else
                        {
                            // normal index
                            theFoundIndex.Drop();
                        }

                        this.simpleStructure.SendUpdateInfoMessage(UpdateMessageType.UserAndLog, Properties.Resources.DroppedIndexOnDatabase, indexNode.Name, table.Name);
                    }

                    break;
            }
        }

        #region Nested type: RelationNodeComparer

        /// <summary>
        /// Two relation nodes are the same entry when they are the same reference, or when they are
        /// equal and their parents compare equal; when the parents are not null, the grandparents
        /// must compare equal as well.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
        private class RelationNodeComparer : IEqualityComparer<RelationNode>
        {
            [NotNull]
            private static readonly Lazy<RelationNodeComparer> instance = new Lazy<RelationNodeComparer>(() => new RelationNodeComparer());

            private RelationNodeComparer()
            {
            }

            [NotNull]
            internal static RelationNodeComparer Instance
            {
                get => instance.Value;
            }

            public bool Equals([CanBeNull] RelationNode x, [CanBeNull] RelationNode y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                if (!x.Equals(y))
                {
                    return false;
                }

                var xParent = x.Parent;
                var yParent = y.Parent;

                if (!Equals(xParent, yParent))
                {
                    return false;
                }

                // Both parents are null at this point, or both compared equal above; in the first
                // case the nodes count as equal without checking further.
                return xParent == null || Equals(xParent.Parent, yParent.Parent);
            }

            public int GetHashCode([NotNull] RelationNode obj)
            {
                // The hash uses only the node itself, not its parents, so nodes that differ only
                // by parent fall into the same bucket and Equals separates them.
                return obj.GetHashCode();
            }
        }

        #endregion
    }
}
