using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.ImportExport.Properties;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// Handler for tables exported with TOPOBASE XML Export.
	/// </summary>
	public class TableHandler : AbstractTableHandler<TableNode> {

		internal TableHandler(ExportRootNodeHandler rootNodeHandler) : base(rootNodeHandler) {}
		
		/// <summary>
		/// Checks whether a table node with the specified name exists among the
		/// set of exported tables.
		/// </summary>
		/// <param name="tableNodeName">The table name to test.</param>
		/// <returns>True if a table node has been found.</returns>
		/// <seealso cref="ContainsMatchingTableNode"/>
		public bool ContainsTable(string tableNodeName) {
			if (tableNodeName == null) {
				throw new ArgumentNullException("tableNodeName");
			}
			if (tableNodeName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string",
					"tableNodeName");
			}

			TableNode hitNode;
			// Any exported table node with this name counts, whether or not the document holds
			// that table.
			return this.ContainsStructureNode(tableNodeName, out hitNode);
		}

		/// <summary>
		/// Returns the set of matching tables being read from the 
		/// <code>&lt;TB_TABLES&gt;</code> entries (and evaluated for consistency!)
		/// in combination with the <code>&lt;TB_TAB_FLD&gt;</code> entries.
		/// </summary>
		/// <returns>The set of detected matching tables.</returns>
		/// <seealso cref="AbstractTableHandler{TableNode}.GetMatchingStructureNodes"/>
		public IEnumerable<DBTable> GetMatchingTables() {
			foreach (Table hitTable in this.GetMatchingStructureNodes()) {
				// Only matches resolved to DBTable instances are yielded; other Table kinds are
				// skipped.
				if (hitTable is DBTable) {
					yield return (DBTable) hitTable;
				}
			}
			yield break;
		}
		
		/// <summary>
		/// Checks whether a <code>&lt;TB_TABLES&gt;</code> could be found which matches
		/// the specified (existing) database table (that is having got the same name, ID
		/// and attributes - both in ID and properties).
		/// </summary>
		/// <param name="dbTable">The database table to test for matching XML exported
		/// <code>&lt;TB_TABLES&gt;</code> entries.</param>
		/// <returns>True if a matching table node has been found, false otherwise.</returns>
		/// <seealso cref="ContainsTable"/>
		public bool ContainsMatchingTableNode(DBTable dbTable) {
			if (dbTable == null) {
				throw new ArgumentNullException("dbTable");
			}

			Table hitTable;
			if (!ContainsMatchingStructureNode(dbTable.Name, out hitTable)) {
				return false;
			}

			// DBTable.Equals doesn't only check the table name:
			return dbTable.Equals(hitTable);
		}
		
		/// <summary>
		/// Returns the set of tables from the <code>&lt;TB_TABLES&gt;</code> entries
		/// not represented by any database table in the related document.
		/// </summary>
		/// <returns>The set of missing database table XML nodes.</returns>
		/// <seealso cref="AbstractTableHandler{TableNode}.GetMissingStructureNodes"/>
		public IEnumerable<TableNode> GetMissingTables() {
			foreach (TableNode tableNode in this.GetMissingStructureNodes()) {
				yield return tableNode;
			}
			yield break;
		}

		/// <summary>
		/// Returns the rows defined for the specified table (usually exported as sub nodes
		/// with the current implementation of <a href="Tables.xsd">Tables.xsd</a>).
		/// </summary>
		/// <param name="dbTable">The table to find rows for.</param>
		/// <returns>The set of rows in the XML data set.</returns>
		/// <seealso cref="AbstractTableHandler{TableNode}.GetRows"/>
		public IEnumerable<RowNode> GetRows(DBTable dbTable) {
			if (dbTable == null) {
				throw new ArgumentNullException("dbTable");
			}

			string tableName = dbTable.Name;
			if (string.IsNullOrEmpty(tableName)) {
				throw new ArgumentException(
						"The DBTable's Name property must be a non-empty string",
						"dbTable");
			}
			// Rows are only returned for tables whose export matches the document table, so a
			// mismatched structure fails instead of returning rows.
			if (!this.ContainsMatchingTableNode(dbTable)) {
				throw new TableNodeNotFoundException(tableName);
			}

			return this.GetRows(tableName);
		}

		/// <summary>
		/// Returns the attribute definitions for the specified table (usually exported as
		/// sub nodes with the current implementation of <a href="Tables.xsd">Tables.xsd</a>).
		/// </summary>
		/// <param name="dbTable">The table to find attribute definitions for.</param>
		/// <returns>The set of attribute definitions in the XML data set.</returns>
		public IEnumerable<TableAttributeNode> GetAttributeDefinitions(DBTable dbTable) {
			if (dbTable == null) {
				throw new ArgumentNullException("dbTable");
			}

			string tableName = dbTable.Name;
			if (string.IsNullOrEmpty(tableName)) {
				throw new ArgumentException(
						"The DBTable's Name property must be a non-empty string",
						"dbTable");
			}
			if (!this.ContainsMatchingTableNode(dbTable)) {
				throw new TableNodeNotFoundException(tableName);
			}

			return this.GetAttributeDefinitions(dbTable.Name);
		}
		
		protected override Table StructureTableNodeRead(TableNode tableNode) {
			string name = tableNode.Name;

			DBTable result = new DBTable(this.RootHandler.TBConnection, name);
			// Nodes naming views or absent tables resolve to null and so count as missing.
			if (result.Exists() && result.IsTable) {
				return result;
			}
			// Not in the target file => null...
			return null;
		}

		protected override ObservableCollection<TableAttributeNode>
				ReadAttributeNodes(TableNode structureNode) {
			return structureNode.Attributes;
		}

		protected override ObservableCollection<RowNode> ReadDataRows(
				TableNode structureNode) {
			return structureNode.DataRows;
		}
		
		protected override string ReadXmlName(TableNode structureNode) {
			string name = structureNode.Name;
			// A nameless table node cannot be matched to anything, so the XML is rejected as
			// invalid.
			if (string.IsNullOrEmpty(name)) {
				throw new InvalidXmlStructureException(Resources.ErrorTableNodeWithoutName);
			}

			return name;
		}
	}
}
