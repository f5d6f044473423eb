using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  /// <summary>
  /// Class providing extension methods for the specific Oracle data access layer.
  /// </summary>
  public static class Extensions
  {

    /// <summary>
    /// Reads the <see cref="IDocumentSettings"/> from the tb_info table.
    /// </summary>
    /// <param name="connection">The connection. Must not be null.</param>
    /// <returns>The <see cref="IDocumentSettings"/> with settings from the database.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "A non null parameter is guaranteed by the extension syntax.")]
    public static OracleDocumentSettings ReadDocumentSettings(this Connection connection)
    {
      object settingsAsObject;
      // Loops until an OracleDocumentSettings is attached to the connection. A null or differently
      // typed attached value is treated as absent and gets rebuilt.
      while (!connection.TryGetAttachedData(typeof(IDocumentSettings), out settingsAsObject)
        || settingsAsObject == null
        || !(settingsAsObject is OracleDocumentSettings))
      {
        var settings = new OracleDocumentSettings(connection);
        using (var command = new Command("SELECT default_tablespace, temporary_tablespace FROM user_users WHERE username = USER", connection))
        {
          using (var reader = command.ExecuteReader())
          {
            // With no user_users row, the tablespace settings keep their defaults.
            if (reader.Read())
            {
              settings.OracleDatabaseSettings.DefaultTablespace = reader.GetString(0);
              settings.OracleDatabaseSettings.TemporaryTablespace = reader.GetString(1);
            }
          }
        }

        // TB_INFO is queried only when the TBConnection has no cached Infos or they are empty,
        // because one cached row already counts as success.
        bool readSuccess = false;
        if (connection is TBConnection)
        {
          TBConnection tbConnection = connection as TBConnection;
          var infos = tbConnection.Infos;
          if (infos != null)
          {
            foreach (var info in infos)
            {
              readSuccess = true;
              settings.SetValueFromTbInfo(info.Param, info.ValueChar, info.ValueNumber);
            }
          }
        }
        if (!readSuccess)
        {
          try
          {
            using (var command = new Command("select PARAM, VALUE_CHAR, VALUE_NUMBER from TB_INFO", connection))
            {
              using (var reader = command.ExecuteReader())
              {
                while (reader.Read())
                {
                  var param = reader.GetString(0);
                  var valueChar = reader.GetString(1);
                  var valueNumber = reader.IsDBNull(2) ? null : (double?)reader.GetDouble(2);
                  settings.SetValueFromTbInfo(param, valueChar, valueNumber);
                }
              }
            }
          }
          catch (Exception.DbException.DatabaseException)
          {
            // Table TB_INFO might not yet exist. This may happen e.g. for CreateTables.
          }
        }
        
        // The handler is subscribed only when this call's settings were attached, so a losing
        // retry does not add a second subscription.
        if (connection.AttachData(typeof(IDocumentSettings), settings, false))
        {
          if (connection is TBConnection)
          {
            (connection as TBConnection).MetaTablesCleared += MetaTablesCleared;
          }
          return settings;
        }
        
        // Else retry - necessary when two threads try to attach new settings at the same time. 
        // Then one succeeds, the other fails and must try again.
      }
      // Reached only once TryGetAttachedData has returned an OracleDocumentSettings, so the cast
      // cannot fail.
      return (OracleDocumentSettings)settingsAsObject;
    }

    private static void MetaTablesCleared(object sender, EventArgs e)
    {
      TBConnection conn = (TBConnection)sender;
      conn.RemoveAttachedData(typeof(IDocumentSettings));
      // The handler unsubscribes itself, so it runs once for each subscription.
      conn.MetaTablesCleared -= MetaTablesCleared;
    }
  }
}
