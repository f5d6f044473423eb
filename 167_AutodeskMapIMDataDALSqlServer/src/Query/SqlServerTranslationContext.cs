/*
 * Translation context for SQL Server queries. While the current location is a where condition, it
 * reports parameter binding as Never, whatever value was set. Cloning keeps the SQL Server type.
 */
using JetBrains.Annotations;

using System;

using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Query
{
	public class SqlServerTranslationContext : CommonTranslationContext
	{
		public SqlServerTranslationContext() { }
		protected SqlServerTranslationContext([NotNull] SqlServerTranslationContext context) : base(context) { }

		#region Properties

		/// <summary>
		/// Only the getter is location-aware. The setter stores the value unchanged, and that value
		/// applies again once translation leaves the where condition.
		/// </summary>
		public override Binding UseParameterBinding
		{
			get
			{
				Location currentLocation=base.CurrentLocation;
				if (currentLocation == Location.WhereCondition)			// SQL Server's "where" immediately resolves concrete values (no lazy evaluation)
					return Binding.Never;
				return base.UseParameterBinding;
			}
			set { base.UseParameterBinding = value; }
		}

		#endregion

		#region Cloning
		/// <summary>
		/// Returns the SQL Server type so the where-condition override survives copying.
		/// </summary>
		public override Object Clone()
		{
			return new SqlServerTranslationContext(this);
		}
		#endregion
	}
}
