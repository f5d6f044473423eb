using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    /// <summary>
    /// Parses a NetworkSearchCondition object, to get the details of the stop condition
    /// </summary>
    internal class StopConditionParser
    {
        /// <summary>
        /// Guards ParseCondition so the work runs only once per instance, even if it is called
        /// again.
        /// </summary>
        private bool parsed;
        private readonly Document document;
        private readonly NetworkSearchCondition stopCondition;
        private string userId;
        private FeatureClass featureClass;
        private Data.Attribute fcAttr;
        private string attrCondition;
        private Domain parentDomain;
        private List<DomainEntry> domainEntries;

        /// <summary>
        /// Initializes a new instance of the <see cref="StopConditionParser"/> class.
        /// </summary>
        /// <param name="document">Data page document instance</param>
        /// <param name="stopCondition"><see cref="NetworkSearchCondition"/> instance</param>
        internal StopConditionParser(Document document, NetworkSearchCondition stopCondition)
        {
            this.document = document;
            this.stopCondition = stopCondition;

            // Parsing runs in the constructor, so a malformed statement throws
            // StopConditionParseException before any accessor can be read.
            ParseCondition();
        }

        #region Accessor methods

        /// <summary>
        /// Gets the user id for which the Stop condition is created.
        /// </summary>
        internal string UserId
        {
            get
            {
                return userId;
            }
        }

        /// <summary>
        /// Gets the specific feature class from the attribute criteria query.
        /// </summary>
        internal FeatureClass FeatureClass
        {
            get
            {
                return featureClass;
            }
        }

        /// <summary>
        /// Gets the specific attribute from the attribute criteria query.
        /// </summary>
        internal Data.Attribute Attribute
        {
            get
            {
                return fcAttr;
            }
        }

        /// <summary>
        /// Gets user entered domain codes from the attribute criteria query.
        /// </summary>
        internal List<DomainEntry> DomainEntries
        {
            get
            {
                return domainEntries;
            }
        }

        /// <summary>
        /// Gets user entered attribute text from the attribute criteria query.
        /// </summary>
        internal string AttrCondition
        {
            get
            {
                return attrCondition;
            }
        }

        /// <summary>
        /// Gets the parent domain of an attribute having a related attribute from the attribute criteria query.
        /// </summary>
        internal Domain ParentDomain
        {
            get
            {
                return parentDomain;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Reads the key=value pairs held in the comment block of the SQL statement and resolves
        /// them against the connection. On any failure every result field is reset to null and a
        /// StopConditionParseException is thrown.
        /// </summary>
        private void ParseCondition()
        {
            if (parsed)
            {
                return;
            }
            parsed = true;

            try
            {
                // Extract the code bit from the SQL statement
                Regex r = new Regex(@"/\*(.*)\*/", RegexOptions.Singleline);
                Match m = r.Match(stopCondition.SqlStatement);
                if (!m.Success)
                {
                    throw new StopConditionParseException();
                }

                // Now split into the name value pairs
                Dictionary<string, string> nameValues = new Dictionary<string, string>();
                foreach (string splitbit in m.Groups[1].Value.Split(';'))
                {
                    // Splitting at the first '=' only keeps any later '=' inside the value. For
                    // example "Values=a=b" gives key "Values" and value "a=b".
                    string[] bits = splitbit.Split(new[] { '=' }, 2);
                    if (bits.Length >= 2)
                    {
                        string key = bits[0].Trim();
                        string value = bits[1].Trim();
                        // On a duplicate key the first occurrence wins and later ones are ignored.
                        if (!nameValues.ContainsKey(key))
                        {
                            nameValues.Add(key, value);
                        }
                    }
                }

                // Get ourselves the useful values
                string userIdString;
                // All four keys are required. A missing one fails the whole parse, even though an
                // empty value is still accepted.
                if (!nameValues.TryGetValue("UserId", out userIdString))
                {
                    throw new StopConditionParseException();
                }
                string featureClassName;
                if (!nameValues.TryGetValue("FeatureClassName", out featureClassName))
                {
                    throw new StopConditionParseException();
                }
                string attribute;
                if (!nameValues.TryGetValue("AttributeName", out attribute))
                {
                    throw new StopConditionParseException();
                }
                string valuesText;
                if (!nameValues.TryGetValue("Values", out valuesText))
                {
                    throw new StopConditionParseException();
                }

                // Find all our goodies
                FeatureClass fc = document.Connection.FeatureClasses[featureClassName];
                if (fc == null)
                {
                    throw new StopConditionParseException();
                }
                Data.Attribute fcAtt = fc.Attributes[attribute];
                if (fcAtt == null)
                {
                    throw new StopConditionParseException();
                }

                // Find any relation - if yes, then get the domain values, otherwise just get the attribute
                List<Relation> relations = document.Connection.Relations[fc.Name, fcAtt.Name];
                // With no relation the condition is free text. With one or more relations it is
                // treated as a list of domain codes.
                if (relations.Count == 0)
                {
                    // No relation, so anything could be entered into the condition, so default it at 
                    // the value that's up to the first comma - and if we only get 1 value and there's
                    // everything else, we've got it all wrong, but let's not go checking further, as 
                    // we may be missing something still
                    if (string.IsNullOrEmpty(valuesText))
                    {
                        attrCondition = String.Empty;
                    }
                    else
                    {
                        // Only the text before the first comma is kept. For example "12,abc" gives
                        // "12".
                        string[] valueParts = valuesText.Split(new[] { ',' }, 2);
                        if (valueParts.Length == 0)
                        {
                            throw new StopConditionParseException();
                        }
                        attrCondition = valueParts[0];
                    }
                }
                else
                {
                    // First see if weve got a parent domain
                    if (relations.Count == 1)
                    {
                        // The parent domain is taken only when there is exactly one relation. With
                        // several relations it stays null.
                        parentDomain = relations[0].ParentDomain;
                    }

                    // Make a new domain entries list
                    domainEntries = new List<DomainEntry>();
                    if (!string.IsNullOrEmpty(valuesText))
                    {
                        // Now split the code value into the values, removing values with 
                        // commas which usually end up at the end of the value as the VBA 
                        // version of this app tacked them on to separate values
                        foreach (string codeValue in valuesText.Split(new[] { ';', ',' }))
                        {
                            if (string.IsNullOrEmpty(codeValue))
                            {
                                continue;
                            }

                            // Try to get the value, and catch badly coded codes
                            long code;
                            // Codes that do not parse as long are dropped silently instead of
                            // failing the parse.
                            if (!long.TryParse(codeValue.Trim(), out code))
                            {
                                continue;
                            }
                            DomainEntry domEntry = parentDomain.Entries[code];
                            // Codes with no matching entry in the domain are dropped, so
                            // DomainEntries can end up shorter than the stored list.
                            if (domEntry == null)
                            {
                                continue;
                            }
                            domainEntries.Add(domEntry);
                        }
                    }
                }

                // Put all the values together
                userId = userIdString;
                // These fields are set only after every check has passed, so a failed parse never
                // leaves a partly filled result.
                featureClass = fc;
                fcAttr = fcAtt;
            }
            catch (System.Exception exc)
            {
                // Sort out all the internal stuff again
                userId = null;
                featureClass = null;
                fcAttr = null;
                attrCondition = null;
                parentDomain = null;
                domainEntries = null;

                // Rethrow the passed stop condition parse exc again
                if (exc is StopConditionParseException)
                {
                    // A StopConditionParseException is rethrown as is. Any other exception is
                    // wrapped so callers only ever need to catch this one type.
                    throw;
                }

                throw new StopConditionParseException(exc);
            }
        }
        #endregion

        #region Member Classes
        /// <summary>
        /// Exception to indicate that the Stop condition cannot be parsed 
        /// </summary>
        [Serializable]
        internal sealed class StopConditionParseException : IndustryModelException
        {
            internal StopConditionParseException()
                : base(Resources.TRStopConditionParseExceptionText)
            {
            }

            internal StopConditionParseException(System.Exception innerException)
                : base(Resources.TRStopConditionParseExceptionText, innerException)
            {
            }
        }
        #endregion
    }
}
