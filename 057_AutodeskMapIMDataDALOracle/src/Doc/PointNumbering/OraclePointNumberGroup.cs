/*
 * Asks database functions in the system user's schema for point numbers of one point number group,
 * keyed by an upper-cased prefix. Both methods check the prefix the same way and fill in a range
 * of 1 to 999999 for any bound the group leaves unset. They then call a stored function named
 * after the system connection's Oracle user. One method passes a value for the function to check
 * against the group's increment state. The other reads the next value back through a return
 * parameter.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Doc.PointNumbering.Common;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Data.Provider;
using Convert = System.Convert;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Doc.PointNumbering
{
	public class OraclePointNumberGroup : CommonPointNumberGroup
	{
		//!!!Function must be attached with the corresponding SYSTEM !!!!
		/// <summary>
		/// Oracle function name
		/// </summary>
		public const string FUNCTION_POINTNUMBERNEXTVALUE = "TBPointNumber.pointNumberNextValue";

		/// <summary>
		/// Oracle function name
		/// </summary>
		public const string FUNCTION_POINTNUMBERCHECKINCREMENTVALUE = "TBPointNumber.pointNumberCheckIncrementValue";


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pointNumberGroup">The point number group.</param>
		public OraclePointNumberGroup(PointNumberGroup pointNumberGroup)
			: base(pointNumberGroup)
		{
		}

		/// <summary>
		/// Write preset point number increment value to database by "prefix"
		/// </summary>
		/// <param name="prefix">prefix</param>
		/// <param name="value">preset increment value</param>
		public override void CheckAndUpdateNextIncrementValue(string prefix, long value)
		{
			// A null or empty prefix throws ArgumentNullException, and a prefix of 21 or more
			// characters throws ArgumentException before any database call is made.
			if (string.IsNullOrEmpty(prefix))
				throw new ArgumentNullException("prefix");
			if (prefix.Length > 20)
				throw new ArgumentException("Prefix contains too many characters.", "prefix");

			// Upper-casing sends the same prefix for "ab" and "AB".
			prefix = prefix.ToUpperInvariant();
			// Each unset bound takes its default on its own, so a group with only RangeMaximum =
			// 500 sends rangeMin 1 and rangeMax 500.
			long rangeMin = 1;
			if (PointNumberGroup.RangeMinimum != null)
				rangeMin = PointNumberGroup.RangeMinimum.Value;
			long rangeMax = 999999;
			if (PointNumberGroup.RangeMaximum != null)
				rangeMax = PointNumberGroup.RangeMaximum.Value;

			// The cast requires the system connection to carry an Oracle identifier; any other
			// identifier throws InvalidCastException.
			ConnectionIdentifier.Oracle user =
				(ConnectionIdentifier.Oracle)PointNumberGroup.TBConnection.TBSysConnection.Identifier;
			// For a user named SYSUSER this gives
			// "SYSUSER.TBPointNumber.pointNumberCheckIncrementValue".
			string commandText = user.UserName + "." +
				OraclePointNumberGroup.FUNCTION_POINTNUMBERCHECKINCREMENTVALUE;

			using (Command cmd = new Command(commandText, PointNumberGroup.TBConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;

				cmd.Parameters.Add(new DataParameter("groupID", DbDataType.Int64, PointNumberGroup.ID, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("prefixPN", DbDataType.String, prefix, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("rangeMin", DbDataType.Int64, rangeMin, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("rangeMax", DbDataType.Int64, rangeMax, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("checkValue", DbDataType.Int64, value, System.Data.ParameterDirection.Input));

				// No result is read, so the only way a failure shows is an exception from this
				// call.
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns the next increment value of the current configured pointnumbergroup
		/// </summary>
		/// <param name="prefix">prefix</param>
		/// <returns>next increment value</returns>
		public override long? GetNextIncrementValue(string prefix)
		{
			if (string.IsNullOrEmpty(prefix))
				throw new ArgumentNullException("prefix");
			if (prefix.Length > 20)
				throw new ArgumentException("Prefix contains too many characters.", "prefix");

			// The checks and defaults here match CheckAndUpdateNextIncrementValue, so both
			// functions receive the same prefix and range for a given group.
			prefix = prefix.ToUpperInvariant();
			long rangeMin = 1;
			if (PointNumberGroup.RangeMinimum != null)
				rangeMin = PointNumberGroup.RangeMinimum.Value;
			long rangeMax = 999999;
			if (PointNumberGroup.RangeMaximum != null)
				rangeMax = PointNumberGroup.RangeMaximum.Value;

			ConnectionIdentifier.Oracle user =
				(ConnectionIdentifier.Oracle)PointNumberGroup.TBConnection.TBSysConnection.Identifier;
			string commandText = user.UserName + "." +
				OraclePointNumberGroup.FUNCTION_POINTNUMBERNEXTVALUE;

			using (Command cmd = new Command(commandText, PointNumberGroup.TBConnection))
			{
				cmd.CommandType = System.Data.CommandType.StoredProcedure;

				cmd.Parameters.Add(new DataParameter("groupID", DbDataType.Int64,
					PointNumberGroup.ID, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("prefixPN", DbDataType.String, prefix,
					System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("rangeMin", DbDataType.Int64, rangeMin,
					System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DataParameter("rangeMax", DbDataType.Int64, rangeMax,
					System.Data.ParameterDirection.Input));

				// After execution, this ReturnValue parameter holds the function's result, and
				// that is the value returned below.
				DataParameter dataParameter = new DataParameter("RESULT", DbDataType.Int64, System.Data.ParameterDirection.ReturnValue);
				cmd.Parameters.Add(dataParameter);

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (IncrementRangeIsFullException)
				{
					return null;
				}
				return Convert.ToInt64(dataParameter.Value);
			}
		}
	}
}
