using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// Offers services to shield <see langword="FeatureRules"/> that are replacable server side rules 
    /// and have been removed from the client.
    /// This class works in conjunction with the ClientSide attribute of the backend table rules.
    /// </summary>
    public abstract class ServerSideReplacement : FeatureRulePlugIn
    {
        /// <inherited/>
        public override FeatureRuleDef[] GetRules()
        {
            // Rules with a fixed rule definition are dropped when the database defines that rule
            // as not client side. Rules without a fixed ID, or whose ID is absent from the
            // database, are always kept.
            List<FeatureRuleDef> rules = new List<FeatureRuleDef>();

            foreach (FeatureRuleDef rule in base.GetRules())
            {
                if (rule.FixedRuleDefId.HasValue)
                {
                    RuleDef actualDbRuleDef = Connection.RuleDefs[rule.FixedRuleDefId.Value];
                    if (actualDbRuleDef != null)
                    {
                        if (!actualDbRuleDef.ClientSide)
                        {
                            continue;
                        }
                    }
                }

                rules.Add(rule);
            }

            return rules.ToArray();
        }

        /// <inherited/>
        public override FeatureRuleDef[] GetAllRules()
        {
            // Unfiltered list, so hidden server-side rules remain visible wherever the full set is
            // needed.
            return base.GetRules();
        }

        /// <summary>
        /// Parses an int value in a culture agnostic way.
        /// </summary>
        /// <param name="parameters">The parameter array passed into the rule plugin.</param>
        /// <param name="index">The index of the parameter you want to parse.</param>
        /// <param name="defaultValue">The default value that should be used if the parameter value is 
        /// missing or cannot be parsed.</param> 
        /// <returns>The parsed value or <paramref name="defaultValue"/>.</returns>
        protected int ParseIntParameterValue(string[] parameters, int index, int defaultValue)
        {
            int parameter;

            // The index is range-checked before the array is read. Parsing uses the invariant
            // culture, so the result does not depend on the client's locale. Anything else yields
            // defaultValue.
            if (parameters != null && 
                parameters.Length > index &&
                index >= 0 &&
                int.TryParse(parameters[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out parameter))
            {
                return parameter;
            }

            return defaultValue;
        }

        /// <summary>
        /// The string value of a parameter. Note the fact that any extra spaces are trimmed if present.
        /// </summary>
        /// <param name="parameters">The parameter array passed into the rule plugin.</param>
        /// <param name="index">The index of the parameter you want to parse.</param>
        /// <returns>The trimmed string value at <paramref name="index"/>, or an empty string.</returns>
        protected string ParseStringParameterValue(string[] parameters, int index)
        {
            // An out-of-range index or a null array gives an empty string instead of throwing.
            if (parameters != null && 
                parameters.Length > index &&
                index >= 0)
            {
                return parameters[index].Trim();
            }

            return string.Empty;
        }
    }
}
