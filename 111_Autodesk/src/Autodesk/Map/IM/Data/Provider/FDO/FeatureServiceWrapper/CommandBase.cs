/*
 * Turns parameterised filter conditions into literal text for commands, and records per-item
 * failures of bulk commands. BuildConditionTemplate splits a condition into text pieces. Each
 * piece is tagged with the index of the parameter that follows it. The template overload of
 * ResolveParameters joins the pieces again, inserting each parameter's serialized constant. The
 * ref overload chains the two and rewrites the caller's string. Both methods match pieces to
 * parameters by their position in the collection, so both must see the collection in the same
 * order.
 */
using Autodesk.Map.IM.Exception;
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    internal abstract class CommandBase
    {
        /// <summary>
        /// Called for each failed item of a bulk loop. On an Oracle connection, the first failure
        /// with native code 4068 or 29549 records nothing. Instead it steps j back so that the
        /// caller's loop increment reruns the same item, and it clears firstTry so that a second
        /// failure is recorded. Any other failure is stored with its index in a list that is
        /// created on first use.
        /// </summary>
        protected static void HandleBulkException(ref bool firstTry, ref int j,
            ref List<KeyValuePair<int, System.Exception>> exceptions, FeatureServiceWrapperException featureServiceWrapperException,
            Autodesk.Map.IM.Data.DAL.Schema.Common.CommonTable table)
        {
            if (firstTry)
            {
                //tweaked for orcl - wait for serialization to finish before continuing
                long? errNum = featureServiceWrapperException.NativeErrorCode;
                if (string.Equals("Oracle", table.Connection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
                {
                    if (errNum == 4068 || errNum == 29549)
                    {
                        //decrement the counter as we will try this command twice
                        j--;
                        firstTry = false;
                        return;
                    }
                }
            }

            if (exceptions == null)
            {
                exceptions = new List<KeyValuePair<int, System.Exception>>();
            }
            exceptions.Add(new KeyValuePair<int, System.Exception>(j, featureServiceWrapperException));
        }

        protected string GetTableSchemaName(DAL.Schema.ITable table)
        {
            return FdoProviderSpecificsFactory.GetInstance(table.Connection.CommonConnection).GetFdoSchemaName(table);
        }

        /// <summary>
        /// Yields "schema:table", where the schema comes from the provider specifics of the table's
        /// connection.
        /// </summary>
        protected string GetTableClassName(DAL.Schema.ITable table)
        {
            return GetTableSchemaName(table) + ":" + table.Name;
        }
        /// <summary>
        /// Leaves condition untouched when there are no parameters. Otherwise it replaces condition
        /// with the resolved text, which is empty if condition was null or empty.
        /// </summary>
        protected virtual void ResolveParameters(ref string condition, ICollection<DataParameter> parameters,
            DAL.Schema.ITable table)
        {
            if (parameters != null && parameters.Count > 0)
            {
                List<KeyValuePair<string, int>> ct = BuildConditionTemplate(condition, parameters);
                condition = ResolveParameters(table, ct, parameters);
            }
        }
        /// <summary>
        /// Returns null for an empty condition. Returns a single piece with index -1 when there are
        /// no parameters.
        /// </summary>
        protected virtual List<KeyValuePair<string, int>> BuildConditionTemplate(string condition, ICollection<DataParameter> parameters)
        {
            if (string.IsNullOrEmpty(condition))
            {
                return null;
            }
            List<KeyValuePair<string, int>> template = new List<KeyValuePair<string, int>>();
            if (parameters == null || parameters.Count == 0)
            {
                template.Add(new KeyValuePair<string, int>(condition, -1));

                return template;
            }
            // A null entry leaves a null slot that no name can match, yet keeps later indices
            // aligned with the collection. A leading ':' is dropped from each name.
            string[] parameterNames = new string[parameters.Count];

            int j = 0;

            foreach (DataParameter param in parameters)
            {
                if (param == null)
                {
                    j++;
                    continue;
                }
                string name = param.ParameterName;
                if (!string.IsNullOrEmpty(name) && name[0] == ':')
                    name = name.Substring(1);
                parameterNames[j] = name;
                j++;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < condition.Length; i++)
            {
                char c = condition[i];

                // Quoted literals are copied as they are, so a colon inside quotes is never read
                // as a parameter. A doubled quote stays inside the literal, and an unclosed quote
                // runs to the end.
                if (c == '\'')
                {
                    sb.Append('\'');

                    while (++i != condition.Length)
                    {
                        c = condition[i];
                        sb.Append(c);

                        if (c == '\'')
                        {
                            //Two quotes in a row means they meant a literal ' in the string, not the end of the string
                            if (i < condition.Length - 1 && condition[i + 1] == '\'')
                            {
                                i++;
                                sb.Append('\'');
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    continue;
                }
                else if (c == ':')
                {
                    // A name is the run of letters, digits and underscores after ':'. i is stepped
                    // back so that the outer loop handles the character that ended the name.
                    StringBuilder parameterName = new StringBuilder();

                    while (++i != condition.Length)
                    {
                        c = condition[i];

                        if (!char.IsLetterOrDigit(c) && c != '_')
                        {
                            i--;
                            break;
                        }

                        parameterName.Append(c);
                    }

                    string parameter = parameterName.ToString();

                    j = -1;

                    // Names match without regard to case, and the first match wins. Example: with
                    // parameters [":ID"], the condition "A = :id AND B = 'x:y'" gives the pieces
                    // ("A = ", 0) and (" AND B = 'x:y'", -1).
                    for (int k = 0; k < parameterNames.Length; k++)
                    {
                        if (string.Equals(parameter, parameterNames[k], StringComparison.OrdinalIgnoreCase))
                        {
                            j = k;
                            break;
                        }
                    }

                    // An unknown name is written back as plain text, so ":other" reaches the
                    // output unchanged.
                    if (j == -1)
                    {
                        sb.Append(':');
                        sb.Append(parameter);
                        continue;
                    }
                    template.Add(new KeyValuePair<string, int>(sb.ToString(), j));
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(c);
                }
            }
            // Text after the last parameter gets index -1, which means no value follows it.
            if (sb.Length > 0)
            {
                template.Add(new KeyValuePair<string, int>(sb.ToString(), -1));
            }

            return template;
        }

        /// <summary>
        /// Returns empty when the template or the parameters are missing. Each non-null parameter
        /// is serialized as a typed constant through Expression.Constant and Serialize. A null
        /// parameter becomes a numbered brace placeholder instead.
        /// </summary>
        protected virtual string ResolveParameters(Autodesk.Map.IM.Data.DAL.Schema.ITable table, List<KeyValuePair<string, int>> conditionTemplate, ICollection<DataParameter> parameters)
        {
            if (conditionTemplate == null || conditionTemplate.Count == 0 || parameters == null || parameters.Count == 0)
            {
                return string.Empty;
            }

            string[] paramValues = new string[parameters.Count];

            int j = 0;
            foreach (DataParameter param in parameters)
            {
                if (param == null)
                {
                    paramValues[j++] = "{" + j.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}";
                    continue;
                }
                DAL.Queries.Expression constantExpression = DAL.Queries.Expression.Constant(param.Value, param.DbDataType);

                string serializedValue = constantExpression.Serialize();

                paramValues[j++] = serializedValue;
            }

            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kvp in conditionTemplate)
            {
                sb.Append(kvp.Key);

                if (kvp.Value >= 0)
                {
                    sb.Append(paramValues[kvp.Value]);
                }
            }

            return sb.ToString();
        }
    }
}
