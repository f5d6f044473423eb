using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    /// <summary>
    /// Implementation of the DataCheck class for the Oracle object model.
    /// </summary>
    public class OracleDataCheck : CommonDataCheck
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDataCheck"/> class.
        /// </summary>
        /// <param name="connection">Connection to an Oracle database.</param>
        /// <param name="dataCheck">The dataCheck enriched with more detailed information from an Oracle database.</param>
        public OracleDataCheck(TBConnection connection, DataCheck dataCheck)
            : base(connection, dataCheck)
        {
        }

        /// <summary>
        /// Evaluates a command statement and returns the IDs of all returning features.
        /// </summary>
        /// <param name="statement">The statement with which the data check command is evaluated.</param>
        /// <param name="checkSyntax">Indicates if the syntax check is performed.</param>
        /// <returns>A collection of IDs of all features which passed the filter.</returns>
        public override ICollection<long> EvaluateDataCheckStatement(string statement, bool checkSyntax)
        {
            var idsCollection = new List<long>();

            using (var command = TBConnection.CreateCommand())
            {
                // Only the syntax flag is formatted into the text, as a literal 1 or 0; the
                // statement itself goes as a bind parameter.
                command.CommandText = string.Format("SELECT * FROM table(datacheck.evaluateDataCheckStmt(:dataCheckSqlStmt, {0}))", checkSyntax ? "1" : "0");
                command.Parameters.Add(new DataParameter("dataCheckSqlStmt", DbDataType.String, statement, System.Data.ParameterDirection.Input));

                using (var dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // The first column of each row is taken as the feature ID; an empty result
                        // returns an empty list.
                        idsCollection.Add(System.Convert.ToInt64(dataReader.GetValue(0)));
                    }

                    return idsCollection;
                }
            }
        }

        /// <summary>
        /// Prepares a statement for the syntax check.
        /// </summary>
        /// <param name="statement">The data check statement.</param>
        /// <returns>Returns the prepared data check statement.</returns>
        public override string PrepareSyntaxCheck(string statement)
        {
            var preparedStatement = new StringBuilder();
            preparedStatement.Append(statement);
            // Case-insensitive: where or group in any case, surrounded by whitespace, are
            // recognized.
            var regularExpression = new Regex(@"\s+(where|group)\s+", RegexOptions.IgnoreCase);
            var match = regularExpression.Match(statement);

            if (!match.Success)
            {
                // A statement with no where or group clause is limited to one row, e.g. "select id
                // from t" becomes "select id from t where rownum = 1".
                preparedStatement.Append(" where rownum = 1");
            }
            
            return preparedStatement.ToString();
        }
    }
}
