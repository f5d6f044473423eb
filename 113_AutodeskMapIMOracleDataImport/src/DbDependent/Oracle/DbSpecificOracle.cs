/*
 * Builds Oracle SQL for the import: it grants the source user access to the target user's tables,
 * converts text columns to numbers and fills relation columns. CreateGrants first counts the
 * privileges the source user already holds on each table the target user owns. It then walks the
 * target's tables in name order, grants the four privileges wherever fewer than four are held, and
 * records a matching revoke for each grant that succeeds. Progress goes to the MigrationManager's
 * progress bar and log file, and failures go to its error file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.OracleDataImport.DbDependent.Base;
using DbSpecific = Autodesk.Map.IM.OracleDataImport.DbDependent.Base.DbSpecific;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.OracleDataImport.Properties;

namespace Autodesk.Map.IM.OracleDataImport.DbDependent.Oracle
{
    class DbSpecificOracle : DbSpecific
    {
        public DbSpecificOracle(Autodesk.Map.IM.Data.Provider.Connection connection)
            : base(connection)
        { }

        public override bool SupportsGrants() 
        {
            return true;
        }

        public override void CreateGrants(MigrationManager migrationManager, ConnectionTools srcCnTools, ConnectionTools trgCnTools, List<string> revokeList)
        {
            // Both connections must be Oracle; otherwise nothing is granted and revokeList stays
            // unchanged.
            if ((srcCnTools.Connection.Identifier.DatabaseType == "Oracle") &&
                (trgCnTools.Connection.Identifier.DatabaseType == "Oracle"))
            {

                // Maps a table name to how many of the four privilege rows were found for it.
                Hashtable tables = new Hashtable();

                //Check if all needed Grants are there
                string argTableName;
                RecordReader recordReader = new RecordReader(srcCnTools.Connection);
                Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle srcId = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)srcCnTools.Connection.Identifier;
                Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle trgId = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)trgCnTools.Connection.Identifier;
                // Names are compared in upper case, and single quotes are doubled so they stay
                // inside the literals.
                string sql = "select table_name from user_tab_privs where upper(GRANTEE)='" + srcId.UserName.ToUpper().Replace("'", "''") + "' and upper(OWNER)='" + trgId.UserName.ToUpper().Replace("'", "''") + "' and privilege in ('DELETE','INSERT','SELECT','UPDATE')";
                recordReader.Open(sql);
                while (recordReader.Read())
                {
                    argTableName = recordReader.StrValue(0);
                    if (!tables.ContainsKey(argTableName))
                    {
                        tables.Add(argTableName, 1);
                    }
                    else
                    {
                        // Each row is one privilege, so a table with all four reaches 4.
                        int act = (int)tables[argTableName];
                        tables[argTableName] = act + 1;
                    }
                }
                recordReader.Close();

                // Tables whose names contain $ are left out here and in the loop below, so the
                // progress total matches the rows walked.
                int count = trgCnTools.IntValue("select count(*) from user_tables where table_name not like '%$%'");
                
                int iCount = 0;
                recordReader = new RecordReader(trgCnTools.Connection);
                recordReader.Open("select table_name from user_tables where table_name not like '%$%' order by table_name");
                
                while (recordReader.Read())
                {
                    iCount++;
                    migrationManager.SetProgressBarValue(iCount, count);
                    bool bCreate = false;
                    argTableName = recordReader.StrValue(0);
                    if (!tables.ContainsKey(argTableName))
                    {
                        bCreate = true;
                    }
                    else
                    {
                        int act = (int)tables[argTableName];
                        // For example, a table with only SELECT and UPDATE counts 2, so all four
                        // privileges are granted again.
                        if (act < 4)
                        {
                            bCreate = true;
                        }
                    }

                    if (bCreate == true)
                    {
                        migrationManager.AddInfo(String.Format(Resources.CreateGrantsForTable, trgId.UserName + "." + argTableName));
                        sql = "grant select,insert,update,delete ON "
                            + argTableName + " TO " + srcId.UserName;
                        migrationManager.LogFile.WriteLine(sql);
                        try
                        {
                            trgCnTools.Execute(sql);
                            // The revoke is added only after the grant ran without error, so the
                            // list holds one revoke per successful grant.
                            revokeList.Add("revoke select,insert,update,delete ON "
                                + argTableName + " FROM " + srcId.UserName);
                        }
                        catch (System.Exception ex)
                        {
                            // A failed grant is logged, and the loop goes on with the next table.
                            migrationManager.ErrFile.WriteLine(sql);
                            migrationManager.ErrFile.WriteLine(Resources.Error + ":" + ex.Message);
                            migrationManager.LogFile.WriteLine(Resources.Error + ":" + ex.Message);
                        }
                    }
                }
                recordReader.Close();
                // Resets the progress bar once every table has been handled.
                migrationManager.SetProgressBarValue(0, 0);

            }
        }


        public override string CreateToNumberConversionExpression(string columnName, bool isNullable)
        {
            // translate removes signs, points and digits and keeps spaces, which trim then strips.
            // A value made only of those characters gives a null length and is converted: '12.5'
            // becomes 12.5. '12a' leaves 'a', length 1, and gives null or 0. A null column stays
            // null in both branches.
            if (isNullable)
            {
                return "to_number(decode(length(trim(translate(" + columnName + ",' +-.0123456789',' '))),null," + columnName + ",null))";
            }
            else
            {
                return "to_number(decode(length(trim(translate(" + columnName + ",' +-.0123456789',' '))),null," + columnName + ",0))";
            }
        }

        public override string GetRelationUpdateSql(string targetTable, string targetItemColumnName, string relTable, string targetTempColumn)
        {
            // Sets the item column to the largest fid whose t2t_fid equals the row's temp column.
            // Only rows where the item column is null or -1 change. A temp value of -1 or below,
            // or no match, yields null.
            return "update " + targetTable + " a set " + targetItemColumnName + "=" + 
                "(select max(fid) from " + relTable + " where  t2t_fid=a." + targetTempColumn + " and " + 
                "a." + targetTempColumn + ">-1) " +
                "where (" + targetItemColumnName + " is null) or (" + targetItemColumnName + "=-1)";
        }
    }
}
