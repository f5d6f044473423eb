/*
 * Creates, alters and drops tables, columns, indexes and sequences through a ConnectionTools
 * connection. When IgnoreIfExists is true, which is the default, the create methods check the
 * schema first and skip or narrow the work instead of failing. CreateTable adds only a missing
 * column to an existing table, AddColumn skips an existing column, and CreateIndex skips a name or
 * column set that is already indexed. The private AddColumn builds the column definition shared by
 * CreateTable and the public AddColumn. The drop methods find their targets through
 * GetTableSchema, GetAttribute and GetIndexByName on the connection's schema info.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools;

public class DataStructure
{
	private ConnectionTools mConnectionTools;

	private string mIndexTablespace;

	private bool mIgnoreIfExists;

	public ConnectionTools ConnectionTools => mConnectionTools;

	public string IndexTablespace
	{
		get
		{
			return mIndexTablespace;
		}
		set
		{
			mIndexTablespace = value;
		}
	}

	public bool IgnoreIfExists
	{
		get
		{
			return mIgnoreIfExists;
		}
		set
		{
			mIgnoreIfExists = value;
		}
	}

	internal DataStructure(ConnectionTools connectionTools)
	{
		// An empty tablespace and IgnoreIfExists = true are the defaults, and only code in this
		// assembly can construct the object.
		mIndexTablespace = "";
		mIgnoreIfExists = true;
		mConnectionTools = connectionTools;
	}

	public void CreateTable(string tableName, string primaryKeyColumnName, DataType dataType, short size, short scale = 0, bool nullable = true, string defaultValue = "")
	{
		bool mustCreate = true;
		// With IgnoreIfExists on and the table present, the table is not recreated; the named
		// column is added only if the table lacks it. With IgnoreIfExists off, the existence check
		// is skipped and Create runs.
		if (IgnoreIfExists && mConnectionTools.ObjectExists(tableName))
		{
			mustCreate = false;
			DBTable dBTable = new DBTable(ConnectionTools.Connection, tableName);
			if (!dBTable.Attributes.Contains(primaryKeyColumnName))
			{
				Attribute value = AddColumn(dBTable, primaryKeyColumnName, dataType, size, scale, nullable, defaultValue);
				dBTable.Attributes.Add(value);
			}
		}
		if (mustCreate)
		{
			// A new table gets the single column built by AddColumn, registered through AddSimple
			// with true, before Create is issued.
			DBTable dBTable2 = new DBTable(ConnectionTools.Connection, tableName);
			Attribute attr = AddColumn(dBTable2, primaryKeyColumnName, dataType, size, scale, nullable, defaultValue);
			dBTable2.Attributes.AddSimple(attr, true);
			dBTable2.Create();
		}
	}

	/// <summary>
	/// Builds the column definition but does not add it to the table. Number keeps both size and
	/// scale; Blob, Long and DateTime ignore size; any other type keeps size only.
	/// </summary>
	private Attribute AddColumn(Autodesk.Map.IM.Data.Table table, string columnName, DataType dataType, short size, short scale = 0, bool nullable = true, string defaultValue = "")
	{
		Attribute attribute;
		switch (dataType)
		{
		case DataType.Number:
			attribute = new Attribute(table, columnName, DataType.Number, size, scale);
			break;
		case DataType.Blob:
			attribute = new Attribute(table, columnName, DataType.Blob);
			break;
		case DataType.Varchar2:
			// Varchar2 is capped at 4000 here, so a larger size such as 5000 turns the column into
			// a Blob with no length.
			attribute = ((size <= 4000) ? new Attribute(table, columnName, DataType.Varchar2, size) : new Attribute(table, columnName, DataType.Blob));
			break;
		case DataType.Long:
			attribute = new Attribute(table, columnName, DataType.Long);
			break;
		case DataType.DateTime:
			attribute = new Attribute(table, columnName, DataType.DateTime);
			break;
		default:
			attribute = new Attribute(table, columnName, dataType, size);
			break;
		}
		// Only true is written, so nullable = false leaves the Attribute's own default
		// nullability.
		if (nullable)
		{
			attribute.Nullable = true;
		}
		// A binary comparison greater than the empty string means any non-empty value, so an empty
		// defaultValue sets no default.
		if (Operators.CompareString(defaultValue, "", TextCompare: false) > 0)
		{
			attribute.Default = defaultValue;
		}
		return attribute;
	}

	/// <summary>
	/// Does nothing when the schema info has no such table.
	/// </summary>
	public void DropTable(string tableName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.ITable tableSchema = GetTableSchema(tableName);
		tableSchema?.Drop(true);
	}

	/// <summary>
	/// Adds a column to an existing table, or does nothing when IgnoreIfExists is on and the column
	/// already exists.
	/// </summary>
	public void AddColumn(string tableName, string columnName, DataType dataType, short size, short scale = 0, bool nullable = true, string defaultValue = "")
	{
		bool mustCreate = true;
		if (IgnoreIfExists && mConnectionTools.ObjectExists(tableName, columnName))
		{
			mustCreate = false;
		}
		if (mustCreate)
		{
			Autodesk.Map.IM.Data.Table table = null;
			// On a TBConnection, a registered feature class with this name is used as the target,
			// so the column is added through it; otherwise a plain DBTable wraps the name.
			if (ConnectionTools.Connection is TBConnection && ((TBConnection)(object)ConnectionTools.Connection).FeatureClasses[tableName] != null)
			{
				table = ((TBConnection)(object)ConnectionTools.Connection).FeatureClasses[tableName];
			}
			if (table == null)
			{
				table = new DBTable(ConnectionTools.Connection, tableName);
			}
			Attribute item = AddColumn(table, columnName, dataType, size, scale, nullable, defaultValue);
			table.Attributes.Add(item);
		}
	}

	/// <summary>
	/// Loads the existing column, overwrites its type, length, scale, nullability and default by
	/// the same rules as the private AddColumn, then writes the change with Update. IgnoreIfExists
	/// has no effect here.
	/// </summary>
	public void ModifyColumn(string tableName, string columnName, DataType dataType, short size, short scale = 0, bool nullable = true, string defaultValue = "")
	{
		Attribute attribute = new DBTable(ConnectionTools.Connection, tableName).Attributes[columnName];
		// The type starts as the requested one; a VarChar above 4000 becomes LongBinary below.
		attribute.Type = dataType;
		switch (dataType)
		{
		case DataType.Number:
			attribute.Length = size;
			attribute.Scale = scale;
			break;
		default:
			attribute.Type = dataType;
			attribute.Length = size;
			break;
		case DataType.Varchar2:
			// Sizes over 4000 switch the column to Blob and leave its length untouched.
			if (size > 4000)
			{
				attribute.Type = DataType.Blob;
			}
			else
			{
				attribute.Length = size;
			}
			break;
		// These types take no length, so only the type assigned above changes.
		case DataType.Long:
		case DataType.DateTime:
		case DataType.Blob:
			break;
		}
		if (nullable)
		{
			attribute.Nullable = true;
		}
		if (Operators.CompareString(defaultValue, "", TextCompare: false) > 0)
		{
			attribute.Default = defaultValue;
		}
		attribute.Update();
	}

	/// <summary>
	/// Returns null when the table has no such column.
	/// </summary>
	private Autodesk.Map.IM.Data.DAL.Schema.IAttribute GetAttribute(string tableName, string columnName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.IAttribute result = null;
		GetTableSchema(tableName).TryGetAttribute(columnName, out result);
		return result;
	}

	/// <summary>
	/// Does nothing when GetAttribute finds no column.
	/// </summary>
	public void DropColumn(string tableName, string columnName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.IAttribute attribute = null;
		attribute = GetAttribute(tableName, columnName);
		attribute?.Drop(true);
	}

	private Autodesk.Map.IM.Data.DAL.Schema.ITable GetTableSchema(string tableName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.ITable result = null;
		ConnectionTools.Connection.GetSchemaInfo().TryGetTable(tableName, out result);
		return result;
	}

	/// <summary>
	/// Wrapping the list in commas makes only whole names match. For "A,B" the text becomes
	/// ",A,B,", so column A matches ",A," but a column AB does not. Matching ignores case. An index
	/// counts as existing when every one of its columns is in the list, so an index on A alone also
	/// satisfies a request for A,B.
	/// </summary>
	private bool IndexExists(string tableName, string columnNames)
	{
		columnNames = "," + columnNames.ToUpper() + ",";
		Autodesk.Map.IM.Data.DAL.Schema.ITable tableSchema = GetTableSchema(tableName);
		foreach (Autodesk.Map.IM.Data.DAL.Schema.IIndex index in tableSchema.Indexes)
		{
			int matchingColumnCount = 0;
			foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute attribute in index.Attributes)
			{
				if (columnNames.Contains("," + attribute.Name.ToUpper() + ","))
				{
					matchingColumnCount = checked(matchingColumnCount + 1);
				}
			}
			if (matchingColumnCount == index.Attributes.Count)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With IgnoreIfExists on, the checks run in a fixed order and stop at the first hit. Creation
	/// is skipped when any table already has an index of this name, when columnNames equals the
	/// primary key column name, or when an index on the same columns exists.
	/// </summary>
	public void CreateIndex(string indexName, string tableName, string columnNames, bool isUnique = false)
	{
		bool mustCreate = true;
		if (IgnoreIfExists)
		{
			mustCreate = !IndexExists(indexName);
			if (mustCreate)
			{
				DBTable dBTable = new DBTable(ConnectionTools.Connection, tableName);
				// The whole list is upper-cased and compared in binary, so only a single-column
				// request naming the key column can match.
				if (dBTable.Attributes.PrimaryKey != null && Operators.CompareString(dBTable.Attributes.PrimaryKey.Name, columnNames.ToUpper(), TextCompare: false) == 0)
				{
					mustCreate = false;
				}
			}
			if (mustCreate)
			{
				mustCreate = !IndexExists(tableName, columnNames);
			}
		}
		if (!mustCreate)
		{
			return;
		}
		ConnectionTools.Connection.GetSchemaInfo();
		Autodesk.Map.IM.Data.DAL.Schema.ITable tableSchema = GetTableSchema(tableName);
		global::System.Collections.Generic.List<Autodesk.Map.IM.Data.DAL.Schema.IAttribute> list = new global::System.Collections.Generic.List<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>();
		// Each comma-separated name must exist on the table. The first unknown name throws
		// InvalidAttributeNameException, and no index is created.
		string[] array = Strings.Split(columnNames, ",");
		foreach (string text in array)
		{
			Autodesk.Map.IM.Data.DAL.Schema.IAttribute value = null;
			if (tableSchema.TryGetAttribute(text, out value))
			{
				list.Add(value);
				continue;
			}
			throw new InvalidAttributeNameException(text);
		}
		tableSchema.AddIndex(indexName, isUnique, list);
	}

	public void DropIndex(string indexName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.IIndex indexByName = GetIndexByName(indexName);
		indexByName?.Drop();
	}

	/// <summary>
	/// Starts the sequence at 1.
	/// </summary>
	public void CreateSequence(string sequenceName)
	{
		CreateSequence(sequenceName, 1L);
	}

	public void CreateSequence(string sequenceName, long startValue)
	{
		ConnectionTools.Connection.GetSchemaInfo();
		Autodesk.Map.IM.Data.DAL.Structure.IStructureSupport structureSupport = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(ConnectionTools.Connection).CreateStructureSupport(ConnectionTools.Connection);
		// A missing sequence is created at startValue. An existing one is read and advanced, and
		// reset only when the value read is below startValue. Example: at 5 with startValue 100 it
		// is reset to 100; at 150 it stays, having consumed one value.
		if (!structureSupport.ExistsSequence(sequenceName))
		{
			structureSupport.CreateSequence(sequenceName, startValue);
		}
		else if (structureSupport.GetSequenceValueAndIncrement(sequenceName) < startValue)
		{
			structureSupport.ResetSequence(sequenceName, startValue);
		}
	}

	private bool IndexExists(string indexName)
	{
		Autodesk.Map.IM.Data.DAL.Schema.IIndex indexByName = GetIndexByName(indexName);
		return indexByName != null;
	}

	/// <summary>
	/// Scans the indexes of every table and returns the first whose name matches ignoring case, so
	/// index names are looked up schema-wide rather than per table. Returns null when none matches.
	/// </summary>
	private Autodesk.Map.IM.Data.DAL.Schema.IIndex GetIndexByName(string indexName)
	{
		Autodesk.Map.IM.Data.DAL.ISchemaInfo schemaInfo = ConnectionTools.Connection.GetSchemaInfo();
		foreach (Autodesk.Map.IM.Data.DAL.Schema.ITable allTable in schemaInfo.GetAllTables())
		{
			foreach (Autodesk.Map.IM.Data.DAL.Schema.IIndex index in allTable.Indexes)
			{
				if (string.Equals(index.Name, indexName, StringComparison.OrdinalIgnoreCase))
				{
					return index;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Asks the provider's structure support whether the sequence exists, without creating it.
	/// </summary>
	public bool SequenceExists(string sequenceName)
	{
		ConnectionTools.Connection.GetSchemaInfo();
		return Autodesk.Map.IM.Data.DAL.Factory.GetInstance(ConnectionTools.Connection).CreateStructureSupport(ConnectionTools.Connection).ExistsSequence(sequenceName);
	}
}
