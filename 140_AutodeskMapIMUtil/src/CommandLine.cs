using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Util	{
	/// <summary>
	/// Command line parameter parse utility class. Command line should format as 
	/// "Param1={Value1}; Param2={Value2}" will work. Redundant space will be omitted
	/// when parsing.
	/// </summary>
    public class CommandLine
    {
		/// <summary>
		/// Get value from current application command line. Return blank string when the parameter
		/// does not exist.
		/// </summary>
		/// <param name="key">Parameter</param>
		/// <returns>Value</returns>
		public string GetParameter(string key)
		{
			// Keys are matched case-insensitively. A missing key gives an empty string, never
			// null, so an absent parameter and "Key=" look the same.
			key = key.Trim().ToUpper();
			foreach(KeyValuePair< string, string > item in this.GetParameters())
			{
				if(item.Key.ToUpper() == key)
					return item.Value;
			}

			return "";
		}

		/// <summary>
		/// Get value from command line string. Return blank string when the parameter
		/// does not exist.
		/// </summary>
		/// <param name="commandLine">Command line</param>
		/// <param name="key">Parameter</param>
		/// <returns>Value</returns>
		public string GetParameter(string commandLine, string key)
		{
			key = key.Trim().ToUpper();
			foreach(KeyValuePair< string, string > item in this.GetParameters(commandLine))
			{
				if(item.Key.ToUpper() == key)
					return item.Value;
			}

			return "";
		}

		/// <summary>
		/// Get current application command line.
		/// </summary>
		/// <returns>Command line</returns>
        [SuppressMessage("Microsoft.Security", "CA2104", Justification="Security Warning KB: No user input is involved.")]
		public string GetCommandLine()
		{
			// Element 0 is the unquoted program path. Removing it from the raw command line leaves
			// only the parameters, and Replace removes every occurrence of it.
			string fullPath = Environment.GetCommandLineArgs()[0];
			string commandline = Environment.CommandLine.Replace(fullPath, "").Trim();
			// A quoted program path leaves its two quotes behind, so "C:\app.exe" A={1} becomes ""
			// A={1}, and the quotes are dropped here.
			if (commandline.StartsWith("\"\"", StringComparison.Ordinal))
			{
				commandline = commandline.Substring(2).Trim();
			}

			return commandline;
		}

		/// <summary>
		/// Get parameters and values from current application command line.
		/// </summary>
		/// <returns>Parameters and values</returns>
		public Dictionary< string, string >  GetParameters()
		{
            return GetParameters(GetCommandLine());
		}

		/// <summary>
		/// Get parameters and values from command line string.
		/// </summary>
		/// <param name="commandLine">Command line</param>
		/// <returns>Parameters and values</returns>
		public Dictionary< string, string >  GetParameters(string commandLine)
		{
			Dictionary< string, string > dic = new Dictionary<string, string>();

            // The closing ';' makes the loop flush the last pair, so "A=1" is read the same as
            // "A=1;".
            if (!commandLine.EndsWith(";", StringComparison.Ordinal))
			{
				commandLine += ";";
			}

			StringBuilder buffer = new StringBuilder();
			// This counts brace depth, and a ';' inside braces does not end a pair. "A={x;y}; B=2"
			// gives A="x;y" and B="2". Text after a brace that never closes is never added.
			int levelOfConfig = 0;
			foreach(char current in commandLine)
			{
				if(levelOfConfig == 0)
				{
					if(current == ';')
					{
						string key = "";
						string value = "";
						int pos = buffer.ToString().IndexOf("=", StringComparison.Ordinal);

						// A segment with no '=', or one starting with '=', becomes a key with an
						// empty value. An empty segment such as ";;" adds the key "".
						if(pos > 0)
						{
							key = buffer.ToString().Substring(0, pos);
							value = buffer.ToString().Substring(pos + 1);
							// One brace is removed at each end, and only if it sits right after
							// '='. "A= {x}" keeps " {x}".
							if(value.StartsWith("{", StringComparison.Ordinal))
								value = value.Substring(1);
							if(value.EndsWith("}", StringComparison.Ordinal))
								value = value.Substring(0, value.Length - 1);
						}
						else
						{
							key = buffer.ToString();
							value = "";
						}
                        key = key.Trim();
						// A repeated key keeps its last value. Keys are trimmed but keep their
						// case.
						if(dic.ContainsKey(key))
						{
							dic[key] = value;
						}
						else
						{
							dic.Add(key, value);
						}

						buffer = new StringBuilder();
					}
					else
					{
						if(current == '{')
							levelOfConfig ++;
						buffer.Append(current.ToString());
					}
				}
				else
				{
					if(current == '{')
						levelOfConfig ++;
					else if(current == '}')
						levelOfConfig --;
					buffer.Append(current.ToString());
				}
			}

			return dic;
		}
	}
}
