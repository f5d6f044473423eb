using System;
using System.Collections;
using System.Text;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Summary description for CalculationUtil.
	/// </summary>
	public class CalculationUtil
	{
		/// <summary>
		/// The constructor is private, so the class cannot be created from outside it.
		/// </summary>
		private CalculationUtil()
		{
		}

		/// <summary>
		/// The calculation itself and every calculation that uses it, directly or through another
		/// one; calculations maps each name to its expression.
		/// </summary>
		public static ArrayList CheckForDependencies(string name, Hashtable calculations)
		{
			ArrayList names = new ArrayList();
			names.Add(name);
			for (int i = 0; i < names.Count; i++)
			{
				foreach (DictionaryEntry entry in calculations)
				{
					string other = (string)entry.Key;
					if (!names.Contains(other) && Rewrite(entry.Value as string, (string)names[i], null, null))
						names.Add(other);
				}
			}
			return names;
		}

		/// <summary>
		/// Points every expression in calculations (name to expression) that uses oldName at
		/// newName; string literals and function names are left as they are.
		/// </summary>
		public static void RenameCalculation(string oldName, string newName, Hashtable calculations)
		{
			foreach (object key in new ArrayList(calculations.Keys))
			{
				StringBuilder renamed = new StringBuilder();
				if (Rewrite(calculations[key] as string, oldName, newName, renamed))
					calculations[key] = renamed.ToString();
			}
		}

		/// <summary>
		/// Scans an FDO expression for identifiers (plain or "quoted") naming the property, skipping
		/// 'string' literals and function names. Returns whether one was found; with output given,
		/// writes the expression there with each such identifier replaced by the replacement.
		/// </summary>
		private static bool Rewrite(string expression, string property, string replacement, StringBuilder output)
		{
			bool found = false;
			if (expression == null)
				return false;
			int pos = 0;
			while (pos < expression.Length)
			{
				char c = expression[pos];
				int start = pos;
				if (c == '\'' || c == '"')
				{
					pos++;
					while (pos < expression.Length)
					{
						if (expression[pos] == c)
						{
							if (pos + 1 < expression.Length && expression[pos + 1] == c)
								pos += 2;
							else
								break;
						}
						else
							pos++;
					}
					pos = Math.Min(pos + 1, expression.Length);
					string token = expression.Substring(start, pos - start);
					if (c == '"' && token.Length >= 2 && token.Substring(1, token.Length - 2).Replace("\"\"", "\"") == property)
					{
						found = true;
						if (output != null)
							output.Append('"').Append(replacement.Replace("\"", "\"\"")).Append('"');
						continue;
					}
					if (output != null)
						output.Append(token);
				}
				else if (char.IsLetter(c) || c == '_')
				{
					while (pos < expression.Length && (char.IsLetterOrDigit(expression[pos]) || expression[pos] == '_'))
						pos++;
					string token = expression.Substring(start, pos - start);
					int next = pos;
					while (next < expression.Length && char.IsWhiteSpace(expression[next]))
						next++;
					bool isFunction = next < expression.Length && expression[next] == '(';
					if (!isFunction && token == property)
					{
						found = true;
						if (output != null)
							output.Append(IsPlainName(replacement) ? replacement : "\"" + replacement.Replace("\"", "\"\"") + "\"");
						continue;
					}
					if (output != null)
						output.Append(token);
				}
				else
				{
					pos++;
					if (output != null)
						output.Append(c);
				}
			}
			return found;
		}

		private static bool IsPlainName(string name)
		{
			if (name.Length == 0 || !(char.IsLetter(name[0]) || name[0] == '_'))
				return false;
			foreach (char c in name)
				if (!char.IsLetterOrDigit(c) && c != '_')
					return false;
			return true;
		}
	}
}
