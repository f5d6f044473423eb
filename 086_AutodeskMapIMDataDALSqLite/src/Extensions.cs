/*
 * Loads the SQLite document settings for a connection and caches them on the connection as
 * attached data under the IDocumentSettings key. On a cache miss it builds new settings from the
 * TB connection's Infos, or by querying TB_INFO when there are none. It then attaches the result
 * and subscribes to MetaTablesCleared. That handler removes the cached entry and unsubscribes, so
 * the next call rebuilds from fresh metadata.
 */
using System;
using System.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.SqLite.Sys;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Math = System.Math;

namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  public static class Extensions
  {
    public static SqLiteDocumentSettings ReadDocumentSettings(this Connection connection)
    {
      object o;
      // The loop ends only when the attached value is a SqLiteDocumentSettings; a missing entry, a
      // null, or an object of another type causes a rebuild.
      while (!connection.TryGetAttachedData(typeof(IDocumentSettings), out o) || o == null || !(o is SqLiteDocumentSettings))
      {
        var result = new SqLiteDocumentSettings(connection);

        // Stays false when the connection is not a TBConnection, when Infos is null, or when Infos
        // is empty, and in each case the SQL fallback is used.
        bool tbInfoExists = false;

          var tbConnection = connection as TBConnection;
          if (tbConnection != null)
          {
            var tbInfos = tbConnection.Infos;
            if (tbInfos != null)
            {
              foreach (Info info in tbInfos)
              {
                tbInfoExists = true;

                result.SetValueFromTbInfo(info.Param, info.ValueChar, info.ValueNumber);
              }
            }
          }
          if (tbInfoExists == false)
          {
            try
            {
              using (var command = new Command("select PARAM, VALUE_CHAR, VALUE_NUMBER from TB_INFO", connection))
              {
                using (var dataReader = command.ExecuteReader())
                {
                  while (dataReader.Read())
                  {
                    var param = dataReader.GetString(0);
                    var valueChar = dataReader.GetString(1);
                    // A NULL VALUE_NUMBER is passed on as a null double? rather than as 0.
                    var valueNumber = dataReader.IsDBNull(2) ? (double?)null : dataReader.GetDouble(2);
                    result.SetValueFromTbInfo(param, valueChar, valueNumber);
                  }
                }
              }
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException)
            {
              // ignore non-existing TB_INFO table
            }
          }

        // When AttachData returns false, nothing is subscribed and the loop checks the attached
        // data again before deciding whether to rebuild.
        if (connection.AttachData(typeof(IDocumentSettings), result, false))
        {
            var tb = connection as TBConnection;
            if (tb != null)
            {
                tb.MetaTablesCleared += MetaTablesCleared;
            }
            return result;
        }
      }

      // Reached only when a SqLiteDocumentSettings was already attached, so the cast cannot fail.
      return (SqLiteDocumentSettings)o;
    }

    /// <summary>
    /// Detaches cached settings when meta tables are cleared and unhooks itself so it fires once
    /// per subscription.
    /// </summary>
    private static void MetaTablesCleared(object sender, EventArgs e)
    {
        var tb = (TBConnection)sender;
        tb.RemoveAttachedData(typeof(IDocumentSettings));
        tb.MetaTablesCleared -= MetaTablesCleared;
    }
  }
}
