/*
 * Oracle step for version 2.0.1 that creates or replaces the CONCAT_LIST function. The function
 * fetches every row of a ref cursor and appends the values into one VARCHAR2 string, which it
 * returns.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Oracle
{
    internal class OracleVersion20001 : CommonVersion20001
    {
        public override void UpdateStructure(Version20001 version20001)
        {
            string createConcatListFunction = "CREATE OR REPLACE FUNCTION CONCAT_LIST\r\n  (cur  SYS_REFCURSOR)\r\nRETURN VARCHAR2\r\nIS\r\n  ret  VARCHAR2(32000);\r\n  tmp  VARCHAR2(4000);\r\nBEGIN\r\n  LOOP\r\n    FETCH cur INTO tmp;\r\n    EXIT WHEN cur%NOTFOUND;\r\n    ret := ret ||tmp;\r\n  END LOOP;\r\n\r\n  RETURN ret;\r\nEND;";
            // Where Environment.NewLine is \r\n, each such pair in the literal becomes a single \n
            // before the text is sent.
            createConcatListFunction = createConcatListFunction.Replace(Environment.NewLine, "\n");
            using (var cmd = new Command(createConcatListFunction, version20001.TBConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
