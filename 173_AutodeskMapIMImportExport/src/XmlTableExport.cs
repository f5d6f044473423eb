/*
 * Turns a database table, optionally narrowed to given row ids, into a TableNode for XML
 * serialization. The constructors check the table and hand its name and row ids to the base
 * export. They keep the DBTable for Export, which loads it through TBConnectionUtils with the
 * base's RowIDs and copies the StripOnExport flag onto the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Serializes an Autodesk cadastral database table and all its records to XML.
	/// </summary>
	public class XmlTableExport : XmlAbstractTableExport<TableNode>
	{
		#region Fields

		private DBTable table;

		#endregion

		#region Utility methods

		/// <summary>
		/// Derived exports such as the relation export call this inside their constructor
		/// initializers. It rejects a null connection, a null name or an empty name before a
		/// DBTable is built.
		/// </summary>
		protected internal static DBTable GetDBTable(TBConnection tbConnection, String tableName)
		{
			if (null == tbConnection)
			{
				throw new ArgumentNullException("tbConnection");
			}
			if (null == tableName)
			{
				throw new ArgumentNullException("tableName");
			}
			if (0 == tableName.Length)
			{
				throw new ArgumentException("The parameter must not be an empty string", "tableName");
			}

			return new DBTable(tbConnection, tableName);
		}

		/// <summary>
		/// Runs inside the constructor initializer, so a null table throws ArgumentNullException
		/// there instead of failing on Name.
		/// </summary>
		private static DBTable VerifyNotNull(DBTable table)
		{
			if (null == table)
			{
				throw new ArgumentNullException("table");
			}

			return table;
		}

		#endregion

		#region Constructors

		public XmlTableExport(TBConnection tbConnection, DBTable table)
			: this(tbConnection, table, (IEnumerable<Int64>)null)
		{
		}

		public XmlTableExport(TBConnection tbConnection, DBTable table, Int64 rowId)
			: this(tbConnection, table, new Int64[] { rowId })
		{
		}

		public XmlTableExport(TBConnection tbConnection, DBTable table, IEnumerable<Int64> rowIds)
			: base(tbConnection, VerifyNotNull(table).Name, rowIds)
		{
			this.table = table;
		}

		#endregion

		#region Properties

		public DBTable Table
		{
			get { return table; }
		}

		#endregion

		#region Implementation of XmlAbstractTableExport<TableNode>

		public override TableNode Export()
		{
			TBConnectionUtils connUtils = new TBConnectionUtils(TBConnection);
			TableNode tableNode = connUtils.LoadTable(this.table, true, true, RowIDs, true);
			// The writer may set StripOnExport just before calling Export, so the flag is read
			// here rather than at construction.
			tableNode.StripResourcesOnSerialize = this.StripOnExport;
			return tableNode;
		}


		public override object Clone()
		{
			XmlTableExport clone = (XmlTableExport)base.Clone();
			return clone;
		}

		#endregion
	}
}
