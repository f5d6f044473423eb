using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	/// <summary>
	/// An Index belongs to, and thus is a property of, a <code>Table</code>.
	/// </summary>
	public class OracleIndex : DAL.Schema.IIndex
	{
		#region Private Member Variables

		private readonly OracleTable table;
		private readonly string name;
		private readonly OracleAttribute[] attributes;
		private readonly bool unique;

		#endregion

		#region Constructors

		internal OracleIndex(OracleTable table, string name, OracleAttribute[] attributes, bool unique)
		{
			this.table = table;
			this.attributes = attributes;
			this.name = name;
			this.unique = unique;
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Gets the <code>Table</code> that contains this <code>Index</code>.
		/// </summary>
		public OracleTable Table
		{
			get { return table; }
		}

		/// <summary>
		/// Gets the name of this <code>Index</code>.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the list of <code>Attribute</code> objects that this <code>Index</code> is built from.
		/// </summary>
		public List<OracleAttribute> Attributes
		{
			get
			{
				// Returns a new list on each call, so callers can change it without affecting the
				// index.
				OracleAttribute[] attributes = this.attributes;
				List<OracleAttribute> list = new List<OracleAttribute>(attributes.Length);
				for (int i = 0; i < attributes.Length; ++i)
				{
					list.Add(attributes[i]);
				}
				return list;
			}
		}

		/// <summary>
		/// Gets a flag indicating whether the index is unique ( <code>true</code>) or not ( <code>false</code>).
		/// </summary>
		public bool Unique
		{
			get { return unique; }
		}

		/// <summary>
		/// Drops this index from the database.
		/// </summary>
		public void Drop()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("drop index ");
			builder.Append(name);

			// The index name is appended without quoting, so it must already be a valid Oracle
			// identifier.
			using (Command command = new Command(builder.ToString(), table.Connection))
			{
				// The table's state is reset before the drop runs. It stays reset even if the
				// statement then throws.
				table.Reset();
				command.ExecuteNonQuery();
			}
		}
        #region Explicit Interface Members and Methods

        [DelegationMethod]
        DAL.Schema.ITable DAL.Schema.IIndex.Table
        {
            get { return Table; }
        }

        IList<DAL.Schema.IAttribute> DAL.Schema.IIndex.Attributes
        {
            get
            {
                // Builds a copy typed to the interface, so the internal array never escapes
                // through this path either.
                OracleAttribute[] attributes = this.attributes;
                List<DAL.Schema.IAttribute> list = new List<DAL.Schema.IAttribute>(attributes.Length);
                for (int i = 0; i < attributes.Length; ++i )
                {
                    list.Add(attributes[i]);
                }
                return list;
            }
        }

        #endregion

		#endregion
	}
}
