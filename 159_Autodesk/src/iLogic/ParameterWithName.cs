using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace iLogic
{
    /// <summary>
    /// Stores information about a parameter used inside a rule.
    /// This is subclassed by several specific variations of the class.
    /// </summary>
    internal class ParameterWithName
    {
        internal enum ParamType { ParTypeNone, ParTypeCad };
        private bool m_isUsed;
        private bool m_isOutput;
        private string m_origName; // The name of the parameter in iLogic. Example: "d0"
        private string m_name;     // The parameter name that is being used in the separately compiled code. Example: "m_parameter_d0_1" 

        private static string _replacementNamePrefix = "m_parameter" ;
        private const string DefaultReplacementNamePrefix = "m_parameter" ;

        public void ClearStatus()
        {
            m_isUsed = m_isOutput = false;
        }

        public bool IsUsed
        {
            get
            {
                return m_isUsed;
            }
            set
            {
                m_isUsed = value;
            }
        }

        public bool IsOutput
        {
            get
            {
                return m_isOutput;
            }
            set
            {
                m_isOutput = value;
            }
        }

        public string OriginalName
        {
            get
            {
                return m_origName;
            }
            set
            {
                m_origName = value;
         }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        
        internal virtual bool UseAlternateNameForAssignment
        {
            get 
            {
                return false;
            }
        }
 
        public void AddNameToOutputRule(bool beingAssignedTo, bool declareAsProperty, Dictionary<string, string> substituteParamNames, StringBuilder outRule)
        {
            // The substitute name is chosen once and then reused for every later occurrence of
            // this parameter in the same rule.
            if (string.IsNullOrEmpty(m_name))
            {
                // The first usage of a parameter gets a replacement name.
                m_name = GetSubstituteName(substituteParamNames, declareAsProperty);
            }

            outRule.Append(m_name);

            // When assigned to, the property form writes to the companion "_Double" member,
            // otherwise to the object's Value, for example "m_parameter_d0.Value".
            if (beingAssignedTo && this.UseAlternateNameForAssignment)
            {
                if (declareAsProperty)
                {
                    outRule.Append("_Double");
                }
                else
                {
                    outRule.Append(".Value");
                }
            }

            IsUsed = true;
        }

        /// <summary>
        /// Test if specified position of rule has the original name of the parameter.
        /// If there is a match, the reference is replaced with the m_parameter equivalent name.
        /// </summary>
        /// <param name="rule">All the text to search for the original name.</param>
        /// <param name="kc">character position where the original name should start.</param>
        /// <param name="beingAssignedTo">true if the parameter is being assigned to,
        /// and so an accessor method needs to be appended to the replacement name.
        /// Normally this depends on m_isOutput, but is forced to true in MakePublic mode.</param>
        /// <param name="declareAsProperty">true if a parameter should be declared as a Cad Parameter property.
        /// This allows it to be made public in a z.dll.</param>
        /// <param name="outRule">output stream to append the replacement name into.</param>
        /// <returns>true if this parameter was found at this position, false if not.</returns>
        public virtual bool CompareOrigNameInRule(string rule, ref int kc, bool beingAssignedTo, bool declareAsProperty, Dictionary<string, string> substituteParamNames, StringBuilder outRule) 
        {
            bool foundIt = false;

            // An empty original name never matches, and the cheap first-character test rejects
            // most positions before any substring is built.
            if (String.IsNullOrEmpty(m_origName) || rule[kc] != m_origName[0])
            {
                return foundIt;
            }
  
            // If beyond the end size, not found, but we don't care
            if (kc <= rule.Length - m_origName.Length && rule.Substring(kc, m_origName.Length) == m_origName)
            {
                // A match that ends exactly at the end of the rule is treated as followed by a
                // space, so it counts as a whole name.
                char followingChar = ' ';
                if (kc < rule.Length - m_origName.Length)
                {
                    followingChar = rule[kc + m_origName.Length];
                }

                // Only whole names are replaced: "d0" must not match the start of "d01", so a
                // following name character rejects the match.
                if (!StringUtil.IsCharOfCadParam(followingChar, true))
                {
                    AddNameToOutputRule(beingAssignedTo, declareAsProperty, substituteParamNames, outRule);

                    //  Consume earlier part of rule text
                    kc = kc + m_origName.Length; 
                    foundIt = true;
                 }
            }
            return foundIt;
        }

        /// <summary>
        /// Get a name to use for this parameter in the compiled rule in place of the original name.
        /// This can usually just combine the original name with fixed string "m_parameter",
        /// but we still need to take care that it does not have any characters that are not allowed by
        /// csc.exe compiler and that there isn't an identical name already.
        /// </summary>
        /// <param name="substituteParamNames">List of all substitute names. A dictionary indexed by substitute name and valued by original name.</param>
        /// <returns>Name to substitute in the compiled rule.</returns>
        private string GetSubstituteName(IDictionary<string, string> substituteParamNames, bool declareAsProperty)
        {
            // Example: original "Size::A" gives "Size__A", so the replacement is
            // "m_parameter_Size__A".
            string safeName = GetSafeName(m_origName, '_');
            string repName = _replacementNamePrefix + "_" + safeName;
            string head = repName;

            // The first collision tries suffix "_2", then "_3" and so on; there is never a "_1"
            // suffix.
            int i = 1;
            while (ContainsNameExtended(substituteParamNames, repName, declareAsProperty))
            {
                i++;
                repName = head + "_" + i.ToString();
            }

            // Recording the chosen name keeps later parameters from taking it; the map is keyed by
            // substitute name.
            substituteParamNames[repName] = m_origName;
            return repName;
        }

        private bool ContainsNameExtended(IDictionary<string, String> substituteParamNames, string repName, bool declareAsProperty)
        {
            if (substituteParamNames.ContainsKey(repName))
            {
                return true;
            }

            // This can lead to conflicts if we don't check the name here, likely if the parameter
            // names are d0 and d0_Double in the same rule or being made public in the same z.dll.

            if (declareAsProperty)
            {
                // The cad property is named something else that may conflict
                if (substituteParamNames.ContainsKey(repName + "_Double"))
                {
                    return true;
                }

                // repName may be the same as the cad property on a later time through
                const int sufchars = 7 ;
                if (repName.Length > sufchars && repName.EndsWith("_Double", StringComparison.OrdinalIgnoreCase))
                {
                    string cadPropName = repName.Substring(0, repName.Length - sufchars);
                    return substituteParamNames.ContainsKey(cadPropName);
                }
            }

            return false;
        }

        /// <summary>
        /// Converts all characters of an iLogic parameter name that are invalid in code to a safe character.
        /// </summary>
        /// <param name="name">Name of an iLogic parameter</param>
        /// <param name="safeChar">Character to substitute for invalid input characters.</param>
        /// <returns>A copy of name where all invalid characters have been converted to safeChar.</returns>
        private string GetSafeName(string name, char safeChar)
        {
            StringBuilder returnString = new StringBuilder(name.Length);

            foreach (char ch in name)
            {
                // Don't allow the '::' that the user might put into an Inventor parameter name, since it's
                // invalid in the code we generate.
                returnString.Append(StringUtil.IsCharOfCadParam(ch, false) && ch != ':' ? ch : safeChar);
            }

            return returnString.ToString();
        }

        /// <summary>
        /// Chooses a replacement name prefix that does not already occur in the rule text.
        /// </summary>
        /// <param name="ruleText">All the vb.net rule text. This is scanned to see if the name is already in use.</param>
        internal static void FindUniqueReplacementNamePrefix(string ruleText)
        {
            // The prefix is static and shared, so it is reset to the default before each rule is
            // scanned.
            _replacementNamePrefix = DefaultReplacementNamePrefix;
            int newNameIndex = 1;
            // The search ignores case, so rule text containing "M_PARAMETER" also forces the next
            // prefix, for example "m_parameter_2".
            while (ruleText.IndexOf(_replacementNamePrefix, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                newNameIndex++;
                _replacementNamePrefix = string.Format("{0}_{1}", DefaultReplacementNamePrefix, newNameIndex);
            }
        }
    }
}
