using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Selection;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Table = Autodesk.Map.IM.Data.Table;

namespace Autodesk.Map.IM.Update.Xml.Utils {
    public partial class ConnectionUtils {
      /// <summary>
      /// Initializes a new instance of the <see cref="ConnectionUtils"/> class.
      /// </summary>
      /// <param name="connection">The connection.</param>
      public ConnectionUtils([NotNull] Connection connection)
          : this(connection, null) {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ConnectionUtils"/> class.
      /// </summary>
      /// <param name="connection">The connection.</param>
      /// <param name="externalLogger">The external logger. Pass null to use built-in logger.</param>
      public ConnectionUtils([NotNull] Connection connection, [CanBeNull]ILog externalLogger) {
        if (connection == null) {
          throw new ArgumentNullException("connection");
        }
        if (externalLogger == null) {
          // Falls back to the shared class logger, so externalLogger is never null after
          // construction.
          externalLogger = logger.Value;
        }
        this.connection = connection;
        this.externalLogger = externalLogger;
        // Intersections are read by default. ReadIndexes and ReadSequences are not set here.
        ReadIntersections = true;
      }

      /// <summary>
      /// Gets the connection.
      /// </summary>
      /// <value>The connection.</value>
      [NotNull]
      public Connection Connection {
        get { return connection; }
      }

      /// <summary>
      /// Loads the table.
      /// </summary>
      /// <param name="dbTable">The DB table.</param>
      /// <returns>A model of all elements in the database related to the table.</returns>
      [NotNull]
      public TableNode LoadTable([NotNull] DBTable dbTable) {
        return LoadTable(dbTable, false, false, null, true);
      }

      /// <summary>
      /// Loads the table.
      /// </summary>
      /// <param name="dbTable">The DB table.</param>
      /// <param name="includeSystemAttributes">if set to <c>true</c> [include system attributes].</param>
      /// <param name="loadNullValues">by default DBNull values are not loaded</param>
      /// <param name="rowIds">Specify row ids of you want to load only specific rows. Do not load table Images!</param>
      /// <param name="loadTableData">If false the DataRows collection will be empty</param>
      /// <returns>
      /// A model of all elements in the database related to the table.
      /// </returns>
      [NotNull]
      public TableNode LoadTable([NotNull] DBTable dbTable, bool includeSystemAttributes, bool loadNullValues, [CanBeNull] ICollection<long> rowIds, bool loadTableData) {
        if (dbTable == null) {
          throw new ArgumentNullException("dbTable");
        }
        TableNode tableNode = new TableNode {
          Name = ((Table)dbTable).Name,
          Attributes = LoadTableAttributes(dbTable, includeSystemAttributes),
        };

        if (loadTableData) {
          // The row cells are built from the already filtered attribute list, so the attributes
          // must be loaded first. System attributes are excluded from the data unless
          // includeSystemAttributes is set.
          tableNode.DataRows = LoadTableData(dbTable, tableNode.Attributes, rowIds, loadNullValues);
        }

        tableNode.Indexes = LoadIndexes(dbTable);
        // The table node is validated last, after its attributes, rows and indexes have each been
        // validated as they were built.
        ValidateAndTryToFix(tableNode);

        return tableNode;
      }

      /// <summary>
      /// Loads the table attributes.
      /// </summary>
      /// <param name="table">The table.</param>
      /// <param name="includeSystemAttributes">if set to <c>true</c> [include system attributes].</param>
      /// <returns>All attributes of the table</returns>
      [NotNull]
      protected ObservableCollection<TableAttributeNode> LoadTableAttributes([NotNull] Table table, bool includeSystemAttributes) {
        var ret = new ObservableCollection<TableAttributeNode>();

        foreach (var attribute in table.Attributes) {
          if (includeSystemAttributes || !attribute.IsSystemAttribute) {
            var an = LoadTableAttribute(attribute);
            // Blob columns are left out of the model, so LoadTableEntries never produces cells for
            // them either, since it only walks the attributes returned here.
            if (an.Type != DataType.Blob) {
              // we only support blobs in images
              ret.Add(an);
            }
          }
        }
        return ret;
      }

      /// <summary>
      /// Loads the table attribute.
      /// </summary>
      /// <param name="attribute">The attribute.</param>
      /// <returns>Structure of the attribute.</returns>
      [NotNull]
      private TableAttributeNode LoadTableAttribute([NotNull] Attribute attribute) {
        TableAttributeNode tableAttributeNode = new TableAttributeNode {
          IsPrimaryKey = attribute.IsPrimaryKey,
          Name = attribute.Name,
          Caption = {
            Text = attribute.Caption
          },
          Description = {
            Text = attribute.Description
          },
          Length = attribute.Length,
          Nullable = attribute.Nullable,
          Precision = attribute.Precision,
          Scale = attribute.Scale,
          Type = attribute.Type,
          Default = attribute.Default,
          Relations = LoadChildRelations(attribute)
        };

        // A UnitID of 0 means the attribute has no unit, so Unit is only read when it is non-zero,
        // and MeasuringUnitType keeps its default otherwise.
        if (attribute.UnitID != 0) {
          tableAttributeNode.MeasuringUnitType = attribute.Unit.UnitType;
        }

        ValidateAndTryToFix(tableAttributeNode);
        return tableAttributeNode;
      }

      /// <summary>
      /// Loads the table data.
      /// </summary>
      /// <param name="table">CDatabase id of the table.</param>
      /// <param name="attributes">The attributes.</param>
      /// <param name="rowIds">The row ids.</param>
      /// <param name="loadDbNull">if set to <c>true</c> [load db null].</param>
      /// <returns>Data of the table</returns>
      [NotNull]
      protected ObservableCollection<RowNode> LoadTableData([NotNull] DBTable table, [NotNull] ObservableCollection<TableAttributeNode> attributes, [CanBeNull] ICollection<long> rowIds, bool loadDbNull) {
        var ret = new ObservableCollection<RowNode>();
        // With a row id list only those rows are fetched. An empty list yields no rows, whereas
        // null loads the whole table.
        var rows = rowIds == null ? table.GetRows(true) : table.GetRows(true, rowIds);

        foreach (var row in rows) {
          ret.Add(LoadTableDataRow(row, attributes, loadDbNull));
        }

        return ret;
      }

      /// <summary>
      /// Loads the table data row.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="attributes">The attributes.</param>
      /// <param name="loadDbNull">must be boolean, DBNull values are not saved, so this value is ignored in a separate destination table</param>
      /// <returns>Data of the single row</returns>
      [NotNull]
      protected RowNode LoadTableDataRow([NotNull] Row row, [NotNull] ObservableCollection<TableAttributeNode> attributes, bool loadDbNull) {
        RowNode rowNode = new RowNode {
          Cells = LoadTableEntries(row, attributes, loadDbNull)
        };
        ValidateAndTryToFix(rowNode);
        return rowNode;
      }

      /// <summary>
      /// Loads the table entries.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="attributes">The attributes.</param>
      /// <param name="loadDbNull">if set to <c>true</c> load db null values.</param>
      /// <returns>Entries of the row</returns>
      [NotNull]
      private static ObservableCollection<CellNode> LoadTableEntries([NotNull] Row row, [NotNull] IEnumerable<TableAttributeNode> attributes, bool loadDbNull) {
        var ret = new ObservableCollection<CellNode>();
        foreach (var attribute in attributes) {
          // Attributes without a name cannot be looked up in the row and produce no cell.
          if (string.IsNullOrEmpty(attribute.Name)) {
            continue;
          }
          var rowAttribute = row.Attributes[attribute.Name];
          if (rowAttribute == null) {
            continue;
          }
          // When loadDbNull is false, DBNull values are skipped entirely rather than stored as a
          // cell, so the number of cells can differ from row to row.
          if (!loadDbNull && rowAttribute.IsDBNull) {
            continue;
          }
          ret.Add(LoadTableEntry(rowAttribute));
        }

        return ret;
      }

      /// <summary>
      /// Loads the table entry.
      /// </summary>
      /// <param name="attribute">The attribute.</param>
      /// <returns>Structure of the entry</returns>
      [NotNull]
      private static CellNode LoadTableEntry([NotNull] Attribute attribute) {
        CellNode cellNode = new CellNode {
          AttributeName = attribute.Name,
          Value = attribute.Value
        };
        ValidateAndTryToFix(cellNode);
        return cellNode;
      }

      /// <summary>
      /// adjust the value to valida format.
      /// </summary>
      /// <param name="node">The node to validate.</param>
      /// <returns>Returns true, if the node is valid, otherwise false</returns>
      public static bool ValidateAndTryToFix([NotNull] StructureNode node) {
        // get the Validation items
        int safetyCounter;
        PropertyInfo[] properties = node.GetProperties();
        foreach (var property in properties) {
          if (property.PropertyType.Equals(typeof(string))) {
            // validate all parameter that are error validatable
            object[] validationMessages = property.GetCustomAttributesCached(typeof(IValidationAttribute), true);
            // Strings are read only when the property carries validation attributes; otherwise
            // value stays null and the loop below has nothing to check or write back.
            string value = validationMessages.Length > 0 ? (string) property.GetValue(node, null) : null; //we do not want to insert empty values, they are actually saved as ' '
            var newValue = value;
            var originalValue = value;
            safetyCounter = 0;
            bool restart;
            // Each successful fix restarts validation from the first attribute, because a repaired
            // value may now fail a rule that passed before. The retry loop ends once every
            // attribute passes in one pass.
            do {
              restart = false;
              foreach (IValidationAttribute validationAttribute in validationMessages) {
                // get error message and pass it to the ui
                ValidationResult validationResult = validationAttribute.Validate(property.Name, node, newValue);
                if (!validationResult.ValidationFailed) {
                  continue;
                }
                string fixedValue;
                // The counter is shared by all attributes of this property and only grows on
                // failures, so at most three repairs are tried per property. On the fourth failure
                // the method returns false even if a fix were possible, which stops two rules from
                // undoing each other forever.
                if ((safetyCounter++ < 3) && validationResult.TryFixError(newValue, out fixedValue)) {
                  newValue = fixedValue;
                  restart = true;
                  break;
                }

                // Returning here leaves the remaining properties unchecked, and any fixes already
                // made to this property are discarded because SetValue is never reached.
                return false;
              }
            } while (restart);

            // The property is written back only when a repair changed the value, so valid nodes
            // are never touched through their setters.
            if (!string.Equals(originalValue, newValue)) {
              property.SetValue(node, newValue, null);
            }
          }
        }
        return true;
      }

      /// <summary>
      /// Loads the child relations.
      /// </summary>
      /// <param name="attribute">The attribute.</param>
      /// <returns>Returns an empty collection as gdb and sde provider have no relations</returns>
      [NotNull]
      public virtual ObservableCollection<RelationNode> LoadChildRelations([NotNull] Attribute attribute) {
        // The base class always returns a new empty collection. Subclasses override this for
        // providers that support relations.
        return new ObservableCollection<RelationNode>();
      }

      /// <summary>
      /// Loads the indexes.
      /// </summary>
      /// <param name="table">The table.</param>
      /// <returns>All indexes relevant to the table</returns>
      [NotNull]
      protected ObservableCollection<IndexNode> LoadIndexes([NotNull] Table table) {
        ObservableCollection<IndexNode> ret = new ObservableCollection<IndexNode>();

        // When index reading is turned off, an empty collection is returned and the schema info is
        // never queried.
        if (!ReadIndexes) {
          return ret;
        }

        ITable schemaTable;
        // A table that is missing from the schema info yields no indexes rather than an error.
        if (Connection.GetSchemaInfo().TryGetTable(table.Name, out schemaTable)) {
          foreach (var index in schemaTable.Indexes) {
            // Subclasses can exclude indexes that always have to exist. The base implementation
            // keeps every index.
            if (IsTopobaseDefaultIndex(table, index)) {
              continue;
            }

            IndexNode indexNode = new IndexNode {
              Name = index.Name,
              IsUniqueIndex = index.Unique
            };

            foreach (var attribute in index.Attributes) {
              indexNode.AttributeNames.Add(attribute.Name);
            }
            ValidateAndTryToFix(indexNode);
            ret.Add(indexNode);
          }
        }
        return ret;
      }

      /// <summary>
      /// Gets a value indicating whether the specified index is a topobase 
      /// index that always has to exist.
      /// </summary>
      /// <param name="table">The table.</param>
      /// <param name="index">The index.</param>
      /// <returns>
      ///   <c>true</c> if the specified table is topobase default index; otherwise, <c>false</c>.
      /// </returns>
      protected virtual bool IsTopobaseDefaultIndex([NotNull] Table table, [NotNull] IIndex index) {
        return false;
      }

      /// <summary>
      /// Loads the sequences.
      /// </summary>
      /// <param name="status">The status.</param>
      /// <returns>Collection of sequences</returns>
      [NotNull]
      public ObservableCollection<SequenceNode> LoadSequences([CanBeNull] IStatusDisplay status = null) {
        // When sequence reading is disabled, the status is set straight to its maximum so progress
        // displays as complete.
        if (!ReadSequences) {
          if (status != null) {
            status.Value = status.Maximum;
          }
          return new ObservableCollection<SequenceNode>();
        }

        ObservableCollection<SequenceNode> ret = new ObservableCollection<SequenceNode>();
        var structureSupport = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
        var sequenceNames = structureSupport.GetSequenceNames();
        // A dummy display stands in for a missing status, which lets the loop below report
        // progress without null checks.
        status = status ?? new DummyStatusDisplay();
        status.Value = 0;
        // The maximum equals the number of sequences, so one PerformStep per sequence fills the
        // bar exactly.
        status.Maximum = sequenceNames.Count;

        foreach (var sequenceName in sequenceNames) {
          SequenceNode sequenceNode = new SequenceNode {
            Name = sequenceName
          };
          ValidateAndTryToFix(sequenceNode);
          ret.Add(sequenceNode);
          status.PerformStep();
        }

        return ret;
      }

      [NotNull]
      private static readonly Lazy< ILog> logger = new Lazy< ILog>(() => LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));
    }
}
