using System;

using Autodesk.Map.IM.Exception;

using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Queries.Support;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
	/// <summary>
	/// A table implementation to be used within queries.
	/// </summary>
	public class QTable : AbstractQueryTable
	{
		/// <summary>
		/// The name may be null; the string constructors do not check it.
		/// </summary>
		private readonly string name;
		private readonly string alias;

		#region constructors

		/// <overloads>Initializes a new instance of the <b>QTable</b> class.</overloads>
		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified table name.
		/// </summary>
		/// <param name="name">The label of this instance.</param>
		[DelegationMethod]
		public QTable (string name) : this(name, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified table name.
		/// </summary>
		/// <param name="name">The label of this instance.</param>
		/// <param name="alias">The label alias for this instance.</param>
		public QTable (string name, string alias) {
			this.name = name;
			this.alias = alias;
		}
		
		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified <see cref="ITable"/> object.
		/// </summary>
		/// <param name="table">An <see cref="ITable"/> object.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="table"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public QTable ([NotNull] ITable table) : this(table, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified <see cref="ITable"/> object.
		/// </summary>
		/// <param name="table">An <see cref="ITable"/> object.</param>
		/// <param name="alias">The label alias for this instance.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="table"/> is a reference to <b>null</b>.</exception>
		public QTable ([NotNull] ITable table, string alias) {
			if (table == null)
				throw new ArgumentNullException("table");

			// Only the name is taken from the ITable; the schema object itself is not kept.
			name = table.Name;
			this.alias = alias;
		}

		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified <see cref="Table"/> object.
		/// </summary>
		/// <param name="table">A <see cref="Table"/> object.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="table"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public QTable ([NotNull] Table table) : this(table, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <b>QTable</b> class
		/// using the specified <see cref="Table"/> object.
		/// </summary>
		/// <param name="table">A <see cref="Table"/> object.</param>
		/// <param name="alias">The label alias for this instance.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="table"/> is a reference to <b>null</b>.</exception>
		public QTable ([NotNull] Table table, string alias) {
			if (table == null)
				throw new ArgumentNullException("table");

			ITable itable = table.ITable;

			// The wrapped ITable's name is preferred, with the wrapper's own name used only when
			// there is no ITable.
			if (itable != null)
				name = itable.Name;
			else
				name = table.Name;

			this.alias = alias;
		}
		#endregion

		/// <summary>
		/// Returns the name of this instance. The provider should use the parent table's
		/// <see cref="ITable.Schema"/> value to convert this name to a form that matches
		/// the provider's syntax requirements.
		/// </summary>
		/// <remarks>
		/// Useful when constructing data source queries the same way as the data source
		/// does, yet not chained to a data source already, and thus cannot resolve the
		/// <see cref="Name"/> property.
		/// </remarks>
		public override string Name {
			get { return name; }
		}

		/// <summary>
		/// Returns the alias of this instance.
		/// </summary>
		public override string Alias {
			get { return alias; }
		}

		/// <summary>
		/// Constructs a new identical <see cref="QTable"/> instance taking on the
		/// specified alias. 
		/// </summary>
		/// <param name="alias">The unique table reference inside a <see cref="Query"/>.</param>
		/// <returns>A new aliased <see cref="Table"/>.</returns>
		[DelegationMethod]
		public virtual QTable Aliased (string alias) {
			// The copy is built from the name alone, so a derived type or extra state is not
			// carried over unless overridden.
			return new QTable (Name, alias);
		}
	}
}
