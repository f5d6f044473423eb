using System;
using System.Text;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	/// <summary>
	/// Acquires the system time stamp from the server  on demand.
	/// </summary>
	public class OracleServerTimeStamp : DAL.Schema.Common.CommonServerTimeStamp
	{
		private readonly DAL.Schema.TimeStampType type;

		#region Constructors
		public OracleServerTimeStamp(Connection connection, string functionName)
			: base(connection, functionName)
		{
			// Only the four built-in function names get a specific type; any other expression is
			// treated as a selected function.
			switch (functionName.Trim().ToUpperInvariant())
			{
				case "CURRENT_TIMESTAMP":
					type = DAL.Schema.TimeStampType.ClientDateTime;
					break;

				case "CURRENT_DATE":
					type = DAL.Schema.TimeStampType.ClientDate;
					break;

				case "SYSTIMESTAMP":
					type = DAL.Schema.TimeStampType.ServerDateTime;
					break;

				case "SYSDATE":
					type = DAL.Schema.TimeStampType.ServerDate;
					break;

				default:
					type = DAL.Schema.TimeStampType.Other;
					break;
			}
		}

		/// <summary>
		/// Clone Constructor
		/// </summary>
		protected OracleServerTimeStamp(OracleServerTimeStamp toClone)
			: base(toClone)
		{
			type = toClone.type;
		}
		#endregion

		#region Properties and Methods

		/// <summary>
		/// Acquires a flag specifying what type of <code>TimeStamp</code>, represented by this object, is.
		/// </summary>
		public override DAL.Schema.TimeStampType FunctionType
		{
			get { return type; }
		}

		#endregion

		#region Overridable implementations
		/// <summary>
		/// Overridden.  Makes a clone of this <code>ServerTimeStamp</code> that contains no computed values.
		/// </summary>
		protected override DAL.Schema.Common.CommonServerTimeStamp InnerClone()
		{
			return new OracleServerTimeStamp(this);
		}

		/// <summary>
		/// Overridden.  Evaluates to obtain the value of the expression.
		/// </summary>
		protected override DateTime InnerEvaluate()
		{
			Connection connection = Connection;
			if (connection == null)
			{
				throw new InvalidOperationException();
			}

			StringBuilder builder = new StringBuilder();
			builder.Append("select ");

			// CURRENT_DATE is read as current_timestamp and SYSDATE as systimestamp, so sub-second
			// precision is kept.
			switch (FunctionName.Trim().ToUpperInvariant())
			{
				case "CURRENT_TIMESTAMP":
				case "CURRENT_DATE":
					builder.Append("current_timestamp");
					break;

				case "SYSTIMESTAMP":
				case "SYSDATE":
					builder.Append("systimestamp");
					break;

				default:
					// Any other function name is put into the query as written, so it must be a
					// valid Oracle expression.
					builder.Append(FunctionName);
					break;
			}

			builder.Append(" from dual");
			using (Command command = new Command(builder.ToString(), Connection))
			{
				object value = command.ExecuteScalar();
				if (value is DateTime)
				{
					return (DateTime)value;
				}

				// Non-DateTime results, such as strings, go through Convert.ToDateTime, which
				// throws if the value cannot be converted.
				return Convert.ToDateTime(value);
			}
		}
		#endregion
	}
}
