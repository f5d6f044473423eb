/*
 * Asks the Oracle Spatial database whether a feature's geometry is valid, using the dimension info
 * registered for the feature's table, and maps the answer onto a PolygonState value.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	class GeometryValidator : IDisposable
	{
		private Connection _connection;

		public GeometryValidator(Connection connection)
		{
			_connection = connection;
		}

		internal PolygonState ValidateGeometryOfFeature(Feature f)
		{
			string tableName = f.FeatureClass.Name;
			if (tableName != null)
			{
				// Single quotes are doubled because the table name is placed inside a quoted SQL
				// string literal rather than bound as a parameter.
				tableName = tableName.Replace("'", "''");
			}

			string sql = String.Format(CultureInfo.InvariantCulture,
								@"select SDO_GEOM.VALIDATE_GEOMETRY_WITH_CONTEXT(:geom, (select DIMINFO from USER_SDO_GEOM_METADATA where TABLE_NAME = '{0}')) from DUAL",
								tableName);

			string returnValue;

			using (Command command = new Command(sql, _connection))
			{
				command.Parameters.Add(new DataParameter("geom", DbDataType.Geometry, ((Row)f).Attributes.Geometry.ValueParameterBinding, System.Data.ParameterDirection.Input));
				returnValue = command.ExecuteScalar().ToString();
			}
			returnValue.Trim();

			// The database answers "TRUE" for a valid geometry; any other answer begins with a
			// numeric error code.
			if ("TRUE".Equals(returnValue, StringComparison.InvariantCultureIgnoreCase))
			{
				return PolygonState.NoErrors;
			}

			// returnValue is in this form: "13NotClosed"
			// find end of error code number
			int i = 0;
			// For "13NotClosed" the loop stops at index 2, so the substring is "13" and the state
			// returned is (PolygonState)13. An answer with no leading digit gives an empty
			// substring, which Convert.ToInt32 rejects with a FormatException.
			for (; i < returnValue.Length; i++)
			{
				char c = returnValue[i];
				if (!Char.IsDigit(c))
				{
					break;
				}
			}
			// return error code from substring
			int errCode = Convert.ToInt32(returnValue.Substring(0, i));
			return (PolygonState)errCode;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{ }

		#endregion
	}
}
