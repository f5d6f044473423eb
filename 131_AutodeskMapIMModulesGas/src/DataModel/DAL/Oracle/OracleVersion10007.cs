/*
 * Overrides the empty common version 10007 update for Oracle. It creates or replaces the function
 * CONCAT_LIST on the update's connection. The function fetches each row of a cursor and joins the
 * values with no separator.
 */
using System;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Common;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Oracle
{
    /// <summary>
    /// Implements <seealso cref="IVersion10007"/> specifically for Oracle.
    /// </summary>
    internal class OracleVersion10007 : CommonVersion10007
    {
        public override void UpdateStructure(Version10007 version10007)
        {
            const string SqlText = @"CREATE OR REPLACE FUNCTION CONCAT_LIST
     (cur  SYS_REFCURSOR)
RETURN VARCHAR2
IS
  ret  VARCHAR2(32000);
  tmp  VARCHAR2(4000);
BEGIN
  LOOP
    FETCH cur INTO tmp;
    EXIT WHEN cur%NOTFOUND;
    ret := ret ||tmp;
  END LOOP;
  RETURN ret;
END;";
            // Platform line breaks become plain \n before the function source is sent.
            var batch = SqlText.Replace(Environment.NewLine, "\n");

            using (var command = new Data.Provider.Command(batch, version10007.TBConnection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
