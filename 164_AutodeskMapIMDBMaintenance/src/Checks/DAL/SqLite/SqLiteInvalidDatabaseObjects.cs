/*
 * Reports SQLite views that no longer compile. View names are collected first so the sqlite_master
 * reader is disposed before each view is tested with EXPLAIN on the same connection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqLite
{
  public class SqLiteInvalidDatabaseObjects : CommonInvalidDatabaseObjects
  {
    public override bool IsSupported(Data.TBConnection connection)
    {
      return true;
    }

    public override void Analyze(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
      List<string> viewNames = new List<string>();

      using (Command cmd = new Command("select name from sqlite_master where type = 'view'", invalidDatabaseObjects.Connection))
      using (DataReader reader = cmd.ExecuteReader())
      {
        while (reader.Read())
        {
          string viewName = reader.GetString(0);
          viewNames.Add(viewName);
        }
      }

      foreach (string viewName in viewNames)
      {
        string escapedViewName = viewName.Replace("\"", "\"\"");
        try
        {
          // EXPLAIN compiles the select without running it, so each view is tested without reading
          // its data, and a compile failure surfaces as DatabaseException.
          using (Command cmd = new Command(string.Format(CultureInfo.InvariantCulture, "explain select * from \"{0}\"", escapedViewName), invalidDatabaseObjects.Connection))
          using (DataReader reader = cmd.ExecuteReader())
          {
            while (reader.Read())
            {
            }
          }
        }
        catch(Autodesk.Map.IM.Exception.DbException.DatabaseException)
        {
          // Views that fail are reported with OracleObjectType.View and their unescaped name.
          invalidDatabaseObjects.Results.Add(new Result(InvalidDatabaseObjects.OracleObjectType.View, viewName));
        }
      }
    }
  }
}
