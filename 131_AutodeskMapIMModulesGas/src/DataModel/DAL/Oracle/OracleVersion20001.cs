/*
 * For Oracle, version 20001 re-creates CONCAT_LIST on the update connection. Unlike the 10007
 * body, it closes the cursor after the last fetch, and OR REPLACE lets it overwrite the earlier
 * function.
 */
using System;
using Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Common;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Oracle
{
    internal class OracleVersion20001 : CommonVersion20001
    {
        public override void UpdateStructure(Version20001 version20001)
        {
            const string SqlText = @"CREATE OR REPLACE FUNCTION CONCAT_LIST
  (cur IN SYS_REFCURSOR)
RETURN VARCHAR2
IS
  ret VARCHAR2(32000);
  tmp VARCHAR2(4000);
BEGIN
  LOOP
    FETCH cur INTO tmp;
    EXIT WHEN cur % NOTFOUND;
    ret := ret || tmp;
  END LOOP;
  CLOSE cur;
  RETURN ret;
END;";

            // Line breaks are normalised to \n, as in the 10007 update.
            var batch = SqlText.Replace(Environment.NewLine, "\n");

            using (var command = new Data.Provider.Command(batch, version20001.TBConnection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
