using System;
using System.Text;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public static class Extensions
    {
        /// <summary>
        /// Gets the sql server document settings for the specified connection.
        /// </summary>
        [NotNull]
        public static SqlServerDocumentSettings ReadDocumentSettings([NotNull] this Connection connection)
        {
            object att;
            // Loops until settings of the right type are attached; if another caller attaches
            // first, AttachData fails and the next pass returns that caller's instance.
            while (!connection.TryGetAttachedData(typeof (IDocumentSettings), out att)
                   || att == null || !(att is SqlServerDocumentSettings))
            {
                SqlServerDocumentSettings res = new SqlServerDocumentSettings(connection);

                bool tbFound = false;
                // TB_INFO data already held by a TBConnection takes precedence over the database
                // table.
                if (connection is TBConnection)
                {
                    TBConnection tbCon = connection as TBConnection;
                    Infos infos = tbCon.Infos;
                    if (infos != null)
                    {
                        // There is TBInfo-data present in this TBConnection and it
                        // has to be used instead of the data in the database.
                        foreach (Info info in infos)
                        {
                            tbFound = true;
                            res.SetValueFromTbInfo(info.Param, info.ValueChar, info.ValueNumber);
                        }
                    }
                }
                
                // Reached when the connection is not a TBConnection, has no Infos, or its Infos
                // were empty.
                if (!tbFound)
                {
                    try
                    {
                        using (Command command = new Command("select PARAM, VALUE_CHAR, VALUE_NUMBER from TB_INFO", connection))
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The below .GetString(0) calls for the PARAM-Column, even though it's an ID column in the Sql Server DB,
                                // are legacy calls. In earlier versions of this table PARAM was a text column, but in 2012/06 it was changed to an ID
                                
                                string param = reader.GetString(0);
                                // GetString is also used for PARAM, which is an ID column; see the
                                // comment above.
                                string valueChar = reader.GetString(1);
                                double? valueNumber = reader.IsDBNull(2) ? (double?)null : reader.GetDouble(2);

                                res.SetValueFromTbInfo(param, valueChar, valueNumber);
                            }
                        }
                    }
                    catch (DatabaseException)
                    {
                       // ignore no TB_INFO table found
                    }
                }

                // The final argument false appears to mean no overwrite; a false result loops to
                // read the data attached by someone else.
                if (connection.AttachData(typeof (IDocumentSettings), res, false))
                {
                    // Subscribing only after a successful attach ensures one handler per attached
                    // settings object.
                    if (connection is TBConnection)
                        ((TBConnection) connection).MetaTablesCleared += MetaTablesCleared;
                    return res;
                }
            }

            return (SqlServerDocumentSettings) att;
        }

        /// <summary>
        /// Drops the cached settings when meta tables are cleared so the next read reloads them,
        /// then unsubscribes so the handler fires once.
        /// </summary>
        private static void MetaTablesCleared([NotNull] object sender, [NotNull] EventArgs e)
        {
            TBConnection tbCon = (TBConnection) sender;
            tbCon.RemoveAttachedData(typeof (Autodesk.Map.IM.Data.DAL.Sys.IDocumentSettings));
            tbCon.MetaTablesCleared -= MetaTablesCleared;
        }
    }
}
