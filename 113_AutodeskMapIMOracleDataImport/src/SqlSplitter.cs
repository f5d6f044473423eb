using System;
using System.Collections;
using System.Text;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// Splits a script into its statements at the semicolons that stand outside quoted literals
    /// and "--" comments; the statements come back trimmed, without their semicolon, empty ones dropped.
    /// </summary>
    public class SqlSplitter
    {
        public ArrayList SplitSqls(string sql)
        {
            ArrayList list = new ArrayList();
            StringBuilder sb = new StringBuilder();
            bool inQuote = false, inComment = false;
            foreach (char c in sql + ";")
            {
                if (inComment)
                {
                    if (c == '\n') { inComment = false; sb.Append(c); }
                    continue;
                }
                if (c == '\'') inQuote = !inQuote;
                if (!inQuote && c == '-' && sb.Length > 0 && sb[sb.Length - 1] == '-')
                {
                    sb.Length--;
                    inComment = true;
                    continue;
                }
                if (!inQuote && c == ';')
                {
                    string statement = sb.ToString().Trim();
                    if (statement.Length > 0) list.Add(statement);
                    sb.Length = 0;
                    continue;
                }
                sb.Append(c);
            }
            return list;
        }
    }
}
