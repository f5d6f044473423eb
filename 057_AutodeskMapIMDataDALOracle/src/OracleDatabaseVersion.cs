/*
 * Builds a short "Oracle <version>" label from the full version string reported by the database.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.DAL.Common;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  public class OracleDatabaseVersion : CommonDatabaseVersion
  {
    public OracleDatabaseVersion(string fullVersionString)
      : base(fullVersionString)
    {
    }

    public override string ShortVersionString
    {
      get
      {
        string version = FullVersionString;
        int[] versions = ExtractVersionNumbers(version);
        if (versions.Length > 0)
        {
          string majorVersionString = versions[0].ToString(CultureInfo.InvariantCulture);
          int start = version.IndexOf(majorVersionString, StringComparison.Ordinal);
          int end = start + majorVersionString.Length;
          // If the first number is followed by something other than a dot, the text up to the next
          // space is kept. For example, with versions[0] = 11 in "...11g Enterprise...", the label
          // is "Oracle 11g"; with "11.2.0" it is "Oracle 11".
          if (end < version.Length && version[end] != '.')
          {
            end = version.IndexOf(' ', end);
            if (end < 0)
            {
              end = version.Length;
            }
            string onlyVersionnumber = version.Substring(start, (end - start));
            return string.Format(CultureInfo.InvariantCulture, "Oracle {0}", onlyVersionnumber);
          }
          return string.Format(CultureInfo.InvariantCulture, "Oracle {0}", versions[0]);
        }

        // Used when no number is extracted from the string.
        return "Oracle";
      }
    }
  }
}
