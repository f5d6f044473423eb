using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Events
{
	/// <summary>
	/// Event argument object that provides the events available for command execution.
	/// </summary>
	public class CommandExecuteEventArgs : EventArgs
	{
		#region Member Variables

		/// <summary>
		/// Holds the command the event describes. Every property reads it live, so later changes to
		/// its text or parameters show up in the output.
		/// </summary>
		private readonly Command _command;

		#endregion Member Variables

		/// <summary>
		/// No null check here, so a null command only fails later, when a property is read.
		/// </summary>
		public CommandExecuteEventArgs(Command command)
		{
			_command = command;
		}

		/// <summary>
		/// Gets (encapsulated) the original command text (without any modifications).
		/// </summary>
		public string OriginalCommandText
		{
		 	get
		 	{
                return _command.CommandText;
            }
		}

		/// <summary>
		/// Gets the command text of this command event argument object.
		/// </summary>
		/// <remarks>
		/// The command text will be modified as follows to conform to a more readable format:
		/// <list type="bullet">
		/// <item><description>If command is of type <see cref="CommandType.StoredProcedure"/>
		/// the command text will be converted into the following form:
		/// <para><c>call :P1, :P2, ... = ProcedureName(arg1, arg2, ...) -- parameter1 = value1, parameter2 = value2, ...</c></para>
		/// </description></item>
		/// <item><description>If command is of a different <see cref="CommandType"/> the command text
		/// will be converted in the following form:
		/// <para><c>CommandText; -- parameter1 = value1, parameter2 = value2, ...</c></para>
		/// </description></item>
		/// </list>
		/// </remarks>
		public string CommandText { get { return GetCommandText(24); } }

		/// <summary>
		/// Gets the command text of this command event argument object.
		/// </summary>
		/// <param name="maxArrayLength">the maximum number of parameters to display.</param>
		/// <returns>the command text of this command event argument object.</returns>
		public string GetCommandText(int maxArrayLength)
		{
			// Builds the readable text in two steps: the command itself, then a trailing comment
			// listing the parameter values.
			StringBuilder sb = new StringBuilder();
			switch (_command.CommandType)
			{
				case CommandType.StoredProcedure:
					// Only ReturnValue parameters go before the "="; Input, Output and InputOutput
					// all go inside the parentheses.
					List<DataParameter> outputParameters = new List<DataParameter>();
					List<DataParameter> inputParameters = new List<DataParameter>();

					foreach (DataParameter parameter in _command.Parameters)
					{
						if (parameter.Direction == ParameterDirection.ReturnValue)
						{
							outputParameters.Add(parameter);
						}
						else
						{
							inputParameters.Add(parameter);
						}
					}
					// Example: text "MyProc;" with return parameter R and inputs A and B gives
					// "call :R = MyProc(A, B)".
					sb.Append("call ");
					// With no return parameters the "=" is left out entirely, giving "call
					// MyProc(A, B)".
					if (outputParameters.Count != 0)
					{
						for (int i = 0; i < outputParameters.Count; i++)
						{
							if (i != 0)
							{
								sb.Append(", ");
							}

							sb.Append(':');
							sb.Append(outputParameters[i].ParameterName);
						}
						sb.Append(" = ");
					}
					sb.Append(_command.CommandText.Trim());
					// A trailing ';' would otherwise end up before the argument list, as in
					// "MyProc;(A)".
					if (sb.Length > 0 && sb[sb.Length - 1] == ';')
					{
						 sb.Length--; // remove trailing ';'
					}
					sb.Append('(');
					for (int i = 0; i < inputParameters.Count; i++)
					{
						if (i != 0)
						{
							sb.Append(", ");
						}

						sb.Append(inputParameters[i].ParameterName);
					}
					sb.Append(')');
					break;
				default:
					sb.Append(_command.CommandText.Trim());
					// The length check keeps empty command text empty, instead of turning it into
					// a lone ";".
					if (sb.Length > 0 && sb[sb.Length - 1] != ';')
					{
						sb.Append(';');
					}
					break;
			}
			// Parameters not shown in the comment still appear by name in the call form above.
			if (_command.Parameters.Count != 0)
			{
				// Show all parameters of direction in/inout that are not blob/clob or supported user data as comment
								List<DataParameter> displayParameters = new List<DataParameter>();
				foreach (DataParameter parameter in _command.Parameters)
				{
					// Output and ReturnValue parameters are never listed, because they carry no
					// input value.
					if (parameter.Direction == ParameterDirection.Input ||
						parameter.Direction == ParameterDirection.InputOutput)
					{
						DbDataType dbDataType = parameter.DbDataType;
						switch (dbDataType)
						{
							// BLOB and CLOB values are skipped here with continue. Geometry and
							// Raster are skipped too, by leaving the switch without adding them.
							case DbDataType.BLOB:
							case DbDataType.CLOB:
								continue;
							case DbDataType.Geometry:
							case DbDataType.Raster:
								break;
							default:
								displayParameters.Add(parameter);
								break;
						}
					}
				}
				// The SQL builder is created only when at least one value will be rendered.
				if (displayParameters.Count != 0)
				{
					 Data.DAL.ISqlBuilder sqlBuilder = Data.DAL.Factory.GetInstance(_command.Connection).CreateSqlBuilder(_command.Connection);

					sb.Append(" -- ");
					for (int i = 0; i < displayParameters.Count; i++)
					{
						if (i != 0)
						{
							// Shows the first maxArrayLength values, then "..." appended straight
							// after the last value. With 24, a 30-entry list ends "P24 = x...". A
							// value of 0 or less never matches, so every parameter is shown.
							if (i == maxArrayLength)
							{
								sb.Append("...");
								break;
							}

							sb.Append(", ");
						}
						DataParameter parameter = displayParameters[i];
						sb.Append(parameter.ParameterName);
						sb.Append(" = ");
						// A value that cannot be turned into a literal is shown as "...", so one
						// bad value never stops the text from being built.
						try
						{
							string sqlValue = sqlBuilder.GetSqlLiteral(parameter.Value, parameter.DbDataType, null);
							sb.Append(sqlValue);
						}
						catch
						{
							sb.Append("...");
						}
					}
				}
			}
			return sb.ToString();
		}
	}
}
