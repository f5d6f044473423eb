using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common;

/// <summary>
/// Makes it possible to create, drop and update relations.
/// </summary>
/// <remarks>
/// <para>
/// A relation is a link between two tables (a child and a parent table), which
/// can be used to link rows in geometry tables to rows in other tables. It
/// works much like a one to many relationship between two SQL tables, where
/// the parent table generally only contains the singular row that the children
/// all share. This is typically the case with feature attributes.
/// </para>
/// <para>
/// Some common use cases are:
/// </para>
/// <list type="number">
/// <item>
/// <term>One to many</term>
/// <description>Used to separate features being non-spatial integral to each other. e.g. parcels and buildings.</description>
/// </item>
/// <item>
/// <term>One to one</term>
/// <description>Used to separate features that need a more detailed attribute definintion.</description>
/// </item>
/// </list>
/// </remarks>
public class CommonRelation : IRelation
{
	private readonly TBConnection tbConnection;

	private readonly Relation relation;

	private const string SFX_DEFAULT_INDEX = "_IX";

	/// <summary>
	/// Gets the connection.
	/// </summary>
	protected TBConnection TBConnection => tbConnection;

	/// <summary>
	/// Gets the relation.
	/// </summary>
	protected Relation Relation => relation;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Data.DAL.Structure.Common.CommonRelation" /> class.
	/// </summary>
	/// <param name="connection">The connection.</param>
	/// <param name="relation">The relation.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="connection" /> is <c>null</c>.</exception>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="relation" /> is <c>null</c>.</exception>
	public CommonRelation(TBConnection connection, Relation relation)
	{
		if (connection == null)
		{
			throw new ArgumentNullException("connection");
		}
		if (relation == null)
		{
			throw new ArgumentNullException("relation");
		}
		tbConnection = connection;
		this.relation = relation;
	}

	/// <summary>
	/// Create the database relation.
	/// </summary>
	/// <returns>
	/// The newly created relation or <c>null</c> if it could not be created.
	/// </returns>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while creating the relation.</exception>
	public virtual long? Create()
	{
		TBRelationsTable tBRelationsTable = new TBRelationsTable(tbConnection);
		// The index is created before the row is inserted, and an index that already exists on the
		// column alone is reused.
		CreateChildRelationIndex(relation.ChildTableName, relation.ChildColumnName);
		return tBRelationsTable.Insert(relation);
	}

	private void CreateChildRelationIndex(string childTableName, string childColumnName)
	{
		ITable table = Extensions.GetSchemaInfo(tbConnection).GetTable(childTableName);
		// Views and synonyms cannot carry indexes.
		if (table.IsView || table.IsSynonym)
		{
			return;
		}
		if (table.Indexes.FirstOrDefault((IIndex index) => index.Attributes.Count == 1 && string.Equals(index.Attributes[0].Name, childColumnName, StringComparison.InvariantCultureIgnoreCase)) != null)
		{
			return;
		}
		int normalIndexCount = getNormalIndexCount(table);
		// Names follow TABLE_IXn, with n one above the highest number in use; for example, with
		// _IX1 and _IX3 present the new index is _IX4.
		table.AddIndex(childTableName + "_IX" + ++normalIndexCount, false, new[] { table.GetAttribute(childColumnName) });
	}

	private int getNormalIndexCount(ITable childTable)
	{
		string indexKey = childTable.Name + "_IX";
		// Any index starting with TABLE_IX must have a numeric remainder, or int.Parse throws.
		IEnumerable<int> source = from index in childTable.Indexes.Where((IIndex index) => index.Name.StartsWith(indexKey, StringComparison.InvariantCultureIgnoreCase))
			select int.Parse(index.Name.Substring(indexKey.Length));
		if (source.Count() != 0)
		{
			return source.Max();
		}
		return 0;
	}

	/// <summary>
	/// Drop the database relation.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the relation was dropped or <c>false</c> if it does not exist
	/// or the operation failed
	/// </returns>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while dropping the relation.</exception>
	/// <exception cref="T:System.InvalidOperationException">If the ID of the relation has not been set.</exception>
	public virtual bool Drop()
	{
		TBRelationsTable tBRelationsTable = new TBRelationsTable(tbConnection);
		return tBRelationsTable.DeleteRow(relation.ID);
	}

	/// <summary>
	/// Updates the relation.
	/// </summary>
	/// <exception cref="T:Autodesk.Map.IM.Exception.DbException.DbException">Database error occurred while updating the relation.</exception>
	/// <exception cref="T:System.InvalidOperationException">If the ID of the relation has not been set.</exception>
	public virtual bool Update()
	{
		TBRelationsTable tBRelationsTable = new TBRelationsTable(tbConnection);
		Row row = tBRelationsTable.GetRow(relation.ID);
		if (row == null)
		{
			return false;
		}
		// DELETE_CHILD holds the relation type; split and merge modes are stored as their string
		// forms.
		row.Attributes.Get("DELETE_CHILD").Value = relation.RelationType;
		row.Attributes.Get("SPLIT_MODE").Value = RelationModeExtensions.GetAsString(relation.SplitMode);
		row.Attributes.Get("MERGE_MODE").Value = RelationModeExtensions.GetAsString(relation.MergeMode);
		// ACTIVE is stored as 1 or 0.
		row.Attributes.Get("ACTIVE").Value = ((!relation.Active) ? ((object)0) : ((object)1));
		return tBRelationsTable.UpdateRow(ref row);
	}
}
