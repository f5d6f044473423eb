/*
 * Gives the Oracle factory its own version 30001 update step, used in place of the shared empty
 * step. That step creates or replaces a database function that joins every row fetched from a
 * cursor into one string.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.Oracle
{
    internal class OracleVersion30001 : IVersion30001
    {
        public void UpdateStructure(Version30001 version30001)
        {
            // Fetched values are appended with no separator, and the function closes the cursor
            // itself. The result holds at most 32000 characters and each value at most 4000.
            string sql = @"CREATE OR REPLACE FUNCTION CONCAT_LIST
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

            // Converts platform line endings to bare line feeds before the statement text is sent
            // to the database.
            sql = sql.Replace(System.Environment.NewLine, "\n");

            using (Command createView = new Command(sql, version30001.TBConnection))
            {
                createView.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Factory class for <see cref="OracleWasteWaterDataModelFactory"/>
    /// </summary>
    /// <seealso cref="WasteWaterDataModelFactory"/>
    public class OracleWasteWaterDataModelFactory : WasteWaterDataModelFactory
    {
        /// <summary>
        /// Make the one of the following strings: "Oracle", "PostgreSQL", "SQLite"
        /// </summary>
        protected override string DatabaseType
        {
            get
            {
                return "Oracle";
            }
        }

        public override IVersion30001 GetVersion30001()
        {
            return new OracleVersion30001();
        }
    }
}
