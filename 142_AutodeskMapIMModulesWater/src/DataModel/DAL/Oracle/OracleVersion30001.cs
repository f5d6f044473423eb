/*
 * Oracle step for version 3.0.1 that recreates CONCAT_LIST. Compared with the 2.0.1 text, the
 * cursor parameter is declared IN, and the cursor is closed after the fetch loop and before the
 * concatenated string is returned.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Oracle
{
    internal class OracleVersion30001 : CommonVersion30001
    {
        public override void UpdateStructure(Version30001 version30001)
        {
            string createConcatListFunction = "CREATE OR REPLACE FUNCTION CONCAT_LIST\r\n  (cur IN SYS_REFCURSOR)\r\nRETURN VARCHAR2\r\nIS\r\n  ret VARCHAR2(32000);\r\n  tmp VARCHAR2(4000);\r\nBEGIN\r\n\r\n  LOOP\r\n    FETCH cur INTO tmp;\r\n    EXIT WHEN cur % NOTFOUND;\r\n    ret := ret || tmp;\r\n  END LOOP;\r\n\r\n  CLOSE cur;\r\n  RETURN ret;\r\nEND;";
            createConcatListFunction = createConcatListFunction.Replace(Environment.NewLine, "\n");
            using (var cmd = new Command(createConcatListFunction, version30001.TBConnection))
            {
                // CREATE OR REPLACE overwrites an existing CONCAT_LIST instead of failing.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
