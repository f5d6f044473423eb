using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Extracts one or more records of type Relation out of a cadastral database
	/// and generates an XML representation of those records.
	/// </summary>
	public class XmlRelationExport : XmlTableExport
	{
		#region Constants

		/// <summary>
		/// Holds the name of the table containing all table relationships.
		/// </summary>
		public const String RelationsTableName = "TB_RELATIONS";

		/// <summary>
		/// Holds the name of the column containing the unique ID of a record in table TB_RELATIONS.
		/// </summary>
		public const String ID = "ID";

		/// <summary>
		/// Holds the name of the column containing the name of the driving table
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String PARENT_TABLE_NAME = "PARENT_TABLE_NAME";

		/// <summary>
		/// Holds the name of the column containing the name of the driving column
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String PARENT_COLUMN_NAME = "PARENT_COLUMN_NAME";

		/// <summary>
		/// Holds the name of the column containing the name of the driven table
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String CHILD_TABLE_NAME = "CHILD_TABLE_NAME";

		/// <summary>
		/// Holds the name of the column containing the name of the driven column
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String CHILD_COLUMN_NAME = "CHILD_COLUMN_NAME";

		/// <summary>
		/// Holds the name of the column indicating the behavior when
		/// records are deleted in a parent table and child records do exist
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String DELETE_CHILD = "DELETE_CHILD";

		/// <summary>
		/// Holds the name of the column indicating the behavior when new
		/// records are created in a parent table
		/// in a record of type Record (table TB_RELATIONS).
		/// </summary>
		public const String CREATE_CHILD = "CREATE_CHILD";

		/// <summary>
		/// Holds the name of the column indicating whether a record of type Record
		/// (table TB_RELATIONS) is active and in effect.
		/// </summary>
		public const String ACTIVE = "ACTIVE";

		#endregion

		#region Utility methods

		/// <summary>
		/// Collects the IDs of the given relations so they can be passed to the table export as row
		/// IDs. A null sequence yields null, which the base export receives as its row ID list.
		/// </summary>
		private static IEnumerable<Int64> GetRelationIds(IEnumerable<Relation> relations)
		{
			if (null == relations)
			{
				return null;
			}

			// A set is used so that a relation listed more than once contributes its ID only once.
			Collections.Generic.HashSet<Int64> relationIds = new Collections.Generic.HashSet<Int64>();
			foreach (Relation relation in relations)
			{
				relationIds.Put(relation.ID);
			}
			return relationIds;
		}

		/// <summary>
		/// Runs inside the constructor initializer, so a null relation is rejected before the base
		/// constructor or the table lookup runs.
		/// </summary>
		private static Int64 VerifyRelationNotNull(Relation relation)
		{
			if (null == relation)
			{
				throw new ArgumentNullException("relation");
			}

			return relation.ID;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Each constructor exports rows of TB_RELATIONS; the relation IDs become the row IDs of
		/// that table export.
		/// </summary>
		public XmlRelationExport(TBConnection tbConnection, Int64 relationId)
			: base(tbConnection, GetDBTable(tbConnection, RelationsTableName), new Int64[] { relationId })
		{
		}

		public XmlRelationExport(TBConnection tbConnection, Relation relation)
			: base(tbConnection, GetDBTable(tbConnection, RelationsTableName), new Int64[] { VerifyRelationNotNull(relation) })
		{
		}

		/// <summary>
		/// A null sequence of relations passes a null row ID list to the base export.
		/// </summary>
		public XmlRelationExport(TBConnection tbConnection, IEnumerable<Relation> relations)
			: base(tbConnection, GetDBTable(tbConnection, RelationsTableName), GetRelationIds(relations))
		{
		}

		public XmlRelationExport(TBConnection tbConnection, IEnumerable<Int64> relationIds)
			: base(tbConnection, GetDBTable(tbConnection, RelationsTableName), relationIds)
		{
		}

		#endregion
	}
}
