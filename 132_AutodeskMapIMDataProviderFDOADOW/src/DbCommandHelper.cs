/*
 * Rewrites a stored procedure call so that boolean parameters go through temporary BOOLEAN
 * variables, converting to and from 0/1 values inside a DECLARE ... BEGIN ... END block.
 */
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    internal class DbCommandHelper
    {
        /// <summary>
        /// Text without boolean parameters comes back unchanged; otherwise each ":name" placeholder
        /// is swapped for temp_name, so an input "flag" turns "p(:flag)" into "DECLARE temp_flag
        /// BOOLEAN; BEGIN IF (:flag != 0) ... END IF; p(temp_flag) END;".
        /// </summary>
        internal static void UpdateStoredProcedureTextForBoolean(IDataParameterCollection parameters, string storedProcedureText, out string modifiedText)
        {
            StringBuilder declare = new StringBuilder();
            StringBuilder assignment = new StringBuilder();
            StringBuilder postCall = new StringBuilder();
            string ret = storedProcedureText;
            bool hasBoolParam = false;
            foreach (IDataParameter parameter in parameters)
            {
                if (parameter.DbType == DbType.Boolean)
                {
                    hasBoolParam = true;
                    const string Colon = ":";
                    // ParameterName is taken without a leading colon; the colon is added here to
                    // form the placeholder.
                    string param = Colon + parameter.ParameterName;
                    string boolVar = "temp_" + parameter.ParameterName;
                    declare.Append(boolVar + " BOOLEAN; ");
                    if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                    {
                        assignment.Append(" IF (" + param + @" != 0) THEN " + boolVar + " := TRUE; ELSE " + boolVar + " :=FALSE; END IF; ");
                        // Only whole placeholders are replaced, so ":flag" leaves ":flag2" alone.
                        ret = Regex.Replace(ret, Regex.Escape(param) + @"(?![\w$#])", m => boolVar);
                    }
                    // Output and return values are copied back after the call as 1 for true and 0
                    // for false; an InputOutput placeholder was already replaced above, so this
                    // second replace finds nothing.
                    if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.ReturnValue || parameter.Direction == ParameterDirection.InputOutput)
                    {
                        postCall.Append(" IF(" + boolVar + ") THEN " + param + " := 1; ELSE " + param + " := 0; END IF; ");
                        ret = Regex.Replace(ret, Regex.Escape(param) + @"(?![\w$#])", m => boolVar);
                    }
                }
            }
            modifiedText = hasBoolParam ? "DECLARE " + declare.ToString() + " BEGIN " + assignment.ToString() + ret + postCall.ToString() + " END; " : storedProcedureText;
        }
    }
}
