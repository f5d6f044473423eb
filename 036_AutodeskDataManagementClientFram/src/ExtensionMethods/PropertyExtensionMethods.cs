using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    /// <summary>
    /// Extension methods for any type that aggregates PropertyDefinition objects
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class PropertyExtensionMethods
    {
        #region PropertyDefinitionFilter

        /// <summary>
        /// Tests if the given property definitions has the specified flag set
        /// </summary>
        /// <param name="baseObject">PropertyDefinitionFilter object to test</param>
        /// <param name="testBit">The bit to check if set</param>
        public static bool IsFlagSet(this PropertyDefinitionFilter baseObject, PropertyDefinitionFilter testBit)
        {
            // True only when every bit in testBit is set. For example, flags 0b0110 tested with
            // 0b0010 gives true, but tested with 0b0011 gives false. A zero testBit is always
            // true.
            return ((baseObject & testBit) == testBit);

        }

        #endregion PropertyDefinitionFilter

        #region PropertyDefinitions

        /// <summary>
        /// Expands and returns the specified property definitions to include the dependent property definitions that are required to calculate them
        /// </summary>
        /// <param name="propDefs">The collection of property definitions to expand the required dependencies for</param>
        /// <returns>propDefs parameter un-modified with the dependencies appended</returns>
        public static IEnumerable<PropertyDefinition> ExpandPropertyDefinitionsToIncludeDependencies(this IEnumerable<PropertyDefinition> propDefs)
        {
            // Only one level of dependencies is added. A dependency's own dependencies are not
            // followed.
            if (propDefs == null) { throw new ArgumentNullException("propDefs"); }

            // Each definition is followed straight away by its new dependencies, so the output
            // order is parent, its deps, next parent, and so on.
            var propIds = new List<PropertyDefinition>();

            foreach (var propDef in propDefs)
            {
                // Add the parent property definition
                propIds.Add(propDef);

                // Add any dependency if it has some and it does not already exist (duplicate property definitions are not permitted by the server and not needed by the client)
                if (propDef.Dependencies != null && propDef.Dependencies.Count() > 0)
                {
                    foreach (var dependency in propDef.Dependencies)
                    {
                        // Checks only against the input, not the output so far. A dependency
                        // shared by two inputs that are not themselves in the input is therefore
                        // appended twice.
                        if (!propDefs.Contains(dependency))
                        {
                            propIds.Add(dependency);
                        }
                    }
                }
            }

            return propIds;
        }

        /// <summary>
        /// Buckets the property definitions based on their retrieval algorithm
        /// </summary>
        /// <param name="propDefs">Property definitions to bucket</param>
        /// <param name="eclassName">entity class to retrieve folder for</param>
        /// <returns>Dictionary whose key equals a retrieval algorithm and value equals an array of property definitions whose respective retrieval algorithm equals the key. There will only be 3 entries in the dictionary (one for each retrieval algorithm)</returns>
        public static IDictionary<PropertyDefinition.ERetrievalAlgorithm, IEnumerable<PropertyDefinition>> BucketPropertyDefinitionsByRetrievalAlgorithm(this IEnumerable<PropertyDefinition> propDefs, string eclassName)
        {
            if (propDefs == null) { throw new ArgumentNullException("propDefs"); }

            // All buckets are created up front, so callers can index any algorithm without
            // checking for the key. Buckets with nothing in them stay as empty lists.
            var bucket = new Dictionary<PropertyDefinition.ERetrievalAlgorithm, IEnumerable<PropertyDefinition>>();

            bucket[PropertyDefinition.ERetrievalAlgorithm.ClientComputed] = new List<PropertyDefinition>();
            bucket[PropertyDefinition.ERetrievalAlgorithm.Standard] = new List<PropertyDefinition>();
            bucket[PropertyDefinition.ERetrievalAlgorithm.Expensive] = new List<PropertyDefinition>();
            bucket[PropertyDefinition.ERetrievalAlgorithm.RequiresOwnThread] = new List<PropertyDefinition>();

            foreach (var propDef in propDefs)
            {
                // The retrieval algorithm depends on the entity class passed in, so the same
                // definition can land in different buckets for different classes.
                switch (propDef.GetRetrievalAlgorithm(eclassName))
                {
                    case PropertyDefinition.ERetrievalAlgorithm.ClientComputed:
                        {
                            ((List<PropertyDefinition>)bucket[PropertyDefinition.ERetrievalAlgorithm.ClientComputed]).Add(propDef);
                            break;
                        }
                    case PropertyDefinition.ERetrievalAlgorithm.Expensive:
                        {
                            ((List<PropertyDefinition>)bucket[PropertyDefinition.ERetrievalAlgorithm.Expensive]).Add(propDef);
                            break;
                        }
                    case PropertyDefinition.ERetrievalAlgorithm.RequiresOwnThread:
                        {
                            ((List<PropertyDefinition>)bucket[PropertyDefinition.ERetrievalAlgorithm.RequiresOwnThread]).Add(propDef);
                            break;
                        }
                    // Standard and any value not listed here share this bucket.
                    default:
                        {
                            ((List<PropertyDefinition>)bucket[PropertyDefinition.ERetrievalAlgorithm.Standard]).Add(propDef);
                            break;
                        }
                }
            }

            return bucket;
        }

        #endregion PropertyDefinitions
    }
}
