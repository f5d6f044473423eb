/*
 * Drops an intersection from an Oracle database and attaches validation rules to the feature class
 * of a new intersection. Drop calls a stored procedure in the schema of the system connection's
 * Oracle user, then clears cached schema info. AddFeatureRules picks rule definitions by
 * intersection type. For polygon-polygon intersections, IsSpatialInstalled chooses between two ID
 * pairs by probing for SDO_VERSION. All work goes through the TBConnection inherited from
 * CommonIntersection.
 */
using System;
using System.Data;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    public class OracleIntersection : CommonIntersection
    {
        /// <summary>
        /// Rule definition IDs looked up in TBConnection.RuleDefs. The LOCATOR pair is used when
        /// IsSpatialInstalled returns false, and the SPATIAL pair when it returns true.
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_VALIDATE_LOCATOR = 29;
        private const long RULE_DEF_ID_POLYGON_DELETE_LOCATOR = 31;
        private const long RULE_DEF_ID_POLYGON_VALIDATE_SPATIAL = 35;
        private const long RULE_DEF_ID_POLYGON_DELETE_SPATIAL = 36;

        // Layer based koordinate intersection rule defs
        private const long RULE_DEF_ID_LINE_VALIDATE = 33;
        private const long RULE_DEF_ID_LINE_DELETE = 34;

        public OracleIntersection([NotNull] Intersection intersection)
            : base(intersection)
        {
        }



        /// <summary>
        /// Removes the intersection through TBIntersection.DropIntersection, identifying it only by
        /// Intersection.Name.
        /// </summary>
        public override void Drop()
        {
            // The cast throws InvalidCastException if the system connection's identifier is not an
            // Oracle identifier. Its UserName qualifies the procedure name with a schema.
            ConnectionIdentifier.Oracle oracleIdentifier = (ConnectionIdentifier.Oracle)TBConnection.TBSysConnection.Identifier;

            using (Command cmd = new Command(oracleIdentifier.UserName + ".TBIntersection.DropIntersection", TBConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                var intersectionName = new DataParameter("IntersectionName", DbDataType.String, Intersection.Name,
                    ParameterDirection.Input);
                cmd.Parameters.Add(intersectionName);

                cmd.ExecuteNonQuery();
                // Reached only if the procedure did not throw. It discards schema info cached on
                // the connection, so later reads are not served from what was cached before the
                // drop.
                Autodesk.Map.IM.Data.DAL.Extensions.ClearCachedSchemaInfo(TBConnection);
            }
        }

        /// <summary>
        /// A rule is added only when its definition exists in TBConnection.RuleDefs and the feature
        /// class does not already hold it. A repeated call therefore adds no duplicates, and a
        /// missing definition is skipped without error. Types other than PolygonPolygon and
        /// LineLine get no rules.
        /// </summary>
        protected override void AddFeatureRules(FeatureClass intersectionFeatureClass, string intersectionName, string errorFeatureClassName)
        {
            if (Intersection.Type == IntersectionType.PolygonPolygon)
            {
                long ruleDefIdValidate;
                long ruleDefIdDelete;
                // Example: if the probe returns a row, the validate and delete rules use IDs 35
                // and 36; otherwise they use 29 and 31.
                if (IsSpatialInstalled())

                {
                    ruleDefIdValidate = RULE_DEF_ID_POLYGON_VALIDATE_SPATIAL;
                    ruleDefIdDelete   = RULE_DEF_ID_POLYGON_DELETE_SPATIAL;
                }
                else
                {
                    ruleDefIdValidate = RULE_DEF_ID_POLYGON_VALIDATE_LOCATOR;
                    ruleDefIdDelete   = RULE_DEF_ID_POLYGON_DELETE_LOCATOR;
                }

                RuleDef ruleDef = TBConnection.RuleDefs[ruleDefIdValidate];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    // Parameter 1 carries the error feature class name and parameter 2 the
                    // intersection name. The delete rule below sets only parameter 1.
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    ruleBase.SetParameter(2, intersectionName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                ruleDef = TBConnection.RuleDefs[ruleDefIdDelete];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                // --> also add the predefined rules
                ruleDef = TBConnection.RuleDefs[23L];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, intersectionFeatureClass));
                }
                // <-- also add the predefined rules

            }

            else if (Intersection.Type == IntersectionType.LineLine)
            {
                // Same validate/delete pattern as the polygon branch, but with the fixed IDs 33
                // and 34 whether or not spatial is installed, and no extra predefined rule.
                RuleDef ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_LINE_VALIDATE];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    ruleBase.SetParameter(2, intersectionName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_LINE_DELETE];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    TBConnection.RuleBases.Add(ruleBase);
                }
            }
        }

        /// <summary>
        /// The check is true when selecting SDO_VERSION returns a row and false when the query
        /// returns no rows or fails because SDO_VERSION is not available.
        /// </summary>
        private bool IsSpatialInstalled()
        {
            using (Command cmd = TBConnection.CreateCommand())
            {
                cmd.CommandText = "select SDO_VERSION from DUAL";
                // Only MissingOrInvalidColumnNameException counts as not installed. Any other
                // database error propagates out of AddFeatureRules.
                try
                {
                    DataReader reader = cmd.ExecuteReader();
                    return reader.Read();
                }
                catch (Exception.DbException.MissingOrInvalidColumnNameException)
                {
                    return false;
                }
                }
        }
    }
}
