/*
 * Parses a date string against an Oracle date format model by translating the model into a .NET
 * custom format string and handing it to DateTime.TryParseExact with the invariant culture. The
 * translation walks a lazily built trie of Oracle tokens. At each position it takes the longest
 * token that matches, ignoring case. Tokens the trie knows but maps to null make the whole parse
 * fail. Characters that start no token, and text inside double quotes, are copied as
 * backslash-escaped literals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
	internal static class OracleDateHelper
	{
		#region Private Fields

		private static Trie<string, char, string> formatStringTokens;

		#endregion Private Fields

		#region Internal Properties

		internal static Trie<string, char, string> FormatStringTokens
		{
			get
			{
				if (formatStringTokens == null)
				{
					// Characters are compared through OrdinalIgnoreCase on their string form, so
					// "yyyy" matches the same entry as "YYYY". The last lambda rebuilds a key
					// string from its list of characters.
					Trie<string, char, string> strings = new Trie<string, char, string>(static (s) => s.GetEnumerator(), static (x, y) => StringComparer.OrdinalIgnoreCase.Compare(x.ToString(), y.ToString()), static (list) =>
					{
						StringBuilder builder = new StringBuilder(list.Count);
						foreach (var b in list)
						{
							builder.Append(b);
						}
						return builder.ToString();
					});

					// A null value still marks a recognised token, so it is consumed as one unit
					// and then rejected. For example, "DD-MON-YY" fails at MON.
					strings.Add(new KeyValuePair<string, string>("YEAR", null));
					strings.Add(new KeyValuePair<string, string>("YYYY", "yyyy"));
					strings.Add(new KeyValuePair<string, string>("YYY", null));
					strings.Add(new KeyValuePair<string, string>("YY", "yy"));
					strings.Add(new KeyValuePair<string, string>("Y", null));
					strings.Add(new KeyValuePair<string, string>("IYYY", "yyyy"));
					strings.Add(new KeyValuePair<string, string>("IYY", null));
					strings.Add(new KeyValuePair<string, string>("IY", "yy"));
					strings.Add(new KeyValuePair<string, string>("I", null));
					strings.Add(new KeyValuePair<string, string>("RRRR", "yyyy"));
					strings.Add(new KeyValuePair<string, string>("RR", "yy"));
					strings.Add(new KeyValuePair<string, string>("Q", null));
					strings.Add(new KeyValuePair<string, string>("MM", "MM"));
					strings.Add(new KeyValuePair<string, string>("MON", null));
					strings.Add(new KeyValuePair<string, string>("MONTH", null));
					strings.Add(new KeyValuePair<string, string>("RM", null));
					strings.Add(new KeyValuePair<string, string>("WW", null));
					strings.Add(new KeyValuePair<string, string>("W", null));
					strings.Add(new KeyValuePair<string, string>("IW", null));
					strings.Add(new KeyValuePair<string, string>("D", null));
					strings.Add(new KeyValuePair<string, string>("DAY", null));
					strings.Add(new KeyValuePair<string, string>("DD", "dd"));
					strings.Add(new KeyValuePair<string, string>("DDD", null));
					strings.Add(new KeyValuePair<string, string>("DY", null));
					strings.Add(new KeyValuePair<string, string>("J", null));
					// HH and HH12 both map to the 12-hour "hh", while HH24 maps to the 24-hour
					// "HH".
					strings.Add(new KeyValuePair<string, string>("HH", "hh"));
					strings.Add(new KeyValuePair<string, string>("HH12", "hh"));
					strings.Add(new KeyValuePair<string, string>("HH24", "HH"));
					// Oracle's MI (minutes) becomes .NET "mm", whereas Oracle's MM (month) becomes
					// .NET "MM".
					strings.Add(new KeyValuePair<string, string>("MI", "mm"));
					strings.Add(new KeyValuePair<string, string>("SS", "ss"));
					strings.Add(new KeyValuePair<string, string>("SSSSS", null));
					// Each FFn maps to n F specifiers, so the number of fraction digits carries
					// over.
					strings.Add(new KeyValuePair<string, string>("FF1", "F"));
					strings.Add(new KeyValuePair<string, string>("FF2", "FF"));
					strings.Add(new KeyValuePair<string, string>("FF3", "FFF"));
					strings.Add(new KeyValuePair<string, string>("FF4", "FFFF"));
					strings.Add(new KeyValuePair<string, string>("FF5", "FFFFF"));
					strings.Add(new KeyValuePair<string, string>("FF6", "FFFFFF"));
					strings.Add(new KeyValuePair<string, string>("FF7", "FFFFFFF"));
					strings.Add(new KeyValuePair<string, string>("AM", "tt"));
					strings.Add(new KeyValuePair<string, string>("A.M.", null));
					strings.Add(new KeyValuePair<string, string>("PM", "tt"));
					strings.Add(new KeyValuePair<string, string>("P.M.", null));
					strings.Add(new KeyValuePair<string, string>("TZD", null));
					strings.Add(new KeyValuePair<string, string>("TZH", null));
					strings.Add(new KeyValuePair<string, string>("TZM", null));
					strings.Add(new KeyValuePair<string, string>("TZR", null));

					// The barrier keeps the fully filled trie from being published before its
					// entries. Concurrent first callers may each build a trie, and the last
					// assignment wins.
					System.Threading.Thread.MemoryBarrier();
					formatStringTokens = strings;
				}

				return formatStringTokens;
			}
		}

		#endregion Internal Properties

		#region Internal Methods

		internal static bool TryParse(string dateTime, string format, out DateTime result)
		{
			if (format == null)
			{
				result = default;
				return false;
			}

			StringBuilder builder = new StringBuilder();

			var current = FormatStringTokens.Root;
			for (int i = 0; i < format.Length; i++)
			{
				// The inner loop follows the trie from position i for as long as characters match
				// and remembers the last node that carries a value. For "HH24:MI" at i=0 it passes
				// HH (match 1) and HH2 (no value), reaches HH24 (match 3) and stops at ':'.
				int match = -1;
				string value = null;

				var node2 = current;
				for (int j = i; j < format.Length; j++)
				{
					if (!node2.TryGetChild(format[j], ref node2))
					{
						break;
					}

					if (node2.HasValue)
					{
						match = j;
						value = node2.Value;
					}
				}

				if (match == -1)
				{
					// A double quote opens a literal run. The quote characters are dropped and
					// each character inside is escaped.
					if (format[i] == '"')
					{
						while (true)
						{
							i++;
							// An unterminated quote makes the whole parse fail.
							if (i == format.Length)
							{
								result = default;
								return false;
							}

							if (format[i] == '"')
							{
								break;
							}

							builder.Append('\\');
							builder.Append(format[i]);
						}
					}
					else
					{
						// An unmatched character is escaped so .NET treats it literally; "HH24:MI"
						// becomes "HH\:mm".
						builder.Append('\\');
						builder.Append(format[i]);
					}

					continue;
				}

				if (value == null)
				{
					// unsupported
					result = default;
					return false;
				}

				builder.Append(value);
				// Setting i to the token's last index lets the loop increment step past the whole
				// token.
				i = match;
			}

			// TryParseExact reports a mismatch by returning false rather than by throwing, and
			// DateTimeStyles.None applies no whitespace or time-zone adjustments.
			return DateTime.TryParseExact(dateTime, builder.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
		}
		#endregion Internal Methods
	}
}
