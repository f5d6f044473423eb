/*
 * Works out which content-source properties of a file should receive values from vault properties,
 * and builds one write request for each. GetPropertiesToWriteBack drives the work. It reads the
 * file's Compliance property, pulls equivalence failures from the property service, and grows or
 * shrinks the set of property definitions to write according to the copy rule and the mapping
 * write priorities. It then reads the current values, lays the caller's new values over them, and
 * turns each mapping into a PropWriteReq through CreatePorpWriteReq and
 * doesUDPHavePriorityToWriteBack. Compliance failures become typed constraint objects through
 * CreatePropertyConstraint and GetConstraintValueFromString, while ConvertValueToInvariantString
 * separately formats CompProp values for web service calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    using Folder = Currency.Entities.Folder;

    /// <summary>
    /// These attributes hide the class from IntelliSense and property grids even though it is
    /// public.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class PropertyUtils
    {
        #region Constants

        /// <summary>
        /// Vault option key read by GetDateMappedOption; callers pass the returned string back in
        /// as propertiesDateMappingOption, where it is compared with DATEONLY_VALUE.
        /// </summary>
        private const string DATE_MAPPING_OPTION_NAME = "Autodesk.EDM.UpdateProperties.DateMappingOption";
        private const string DATEONLY_VALUE = "1";

        #endregion Constants

        /// <summary>
        /// Returns the raw option string from the server with no parsing, so matching against
        /// DATEONLY_VALUE happens later, in GetPropertiesToWriteBack.
        /// </summary>
        internal static string GetDateMappedOption(Connection conn)
        {
            return KnowledgeVaultServiceMethods.GetVaultOption(conn, DATE_MAPPING_OPTION_NAME);
        }

        /// <summary>
        /// propertyDefToValueMap holds the caller's new vault values. The method returns the
        /// content-source write requests and fills vaultPropertiesToBeUpdated with one PropertyItem
        /// for each key of that map. Even with an empty map, requests can still come out of
        /// compliance failures when forceCSPWriteback or iLogicRuleStatus applies.
        /// </summary>
        public static System.Collections.Generic.List<Autodesk.Connectivity.WebServices.PropWriteReq> GetPropertiesToWriteBack(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration file, long cntSrcId,
            System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, object> propertyDefToValueMap, Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.Rule rule,
            out System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyItem> vaultPropertiesToBeUpdated, bool forceCSPWriteback, string classId, string propertiesDateMappingOption)
        {
            // Definitions whose current file values must be fetched; keys are first added with
            // null placeholders and then overwritten by one batched value read.
            System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, object> fileProperties = new System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, object>();
            // Case-insensitive map from a content-source moniker to every mapping that targets it.
            // It is filled for each write mapping of each definition to be written, so the later
            // priority check can index it without a missing key.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.ContentSourcePropertyMapping>> contentSourceWritePropDefMappings = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.ContentSourcePropertyMapping>>(System.StringComparer.OrdinalIgnoreCase);
            System.Collections.Generic.Dictionary<string,
                Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.ContentSourcePropertyDefinition> csPropMonikerToCSPropDef =
                    new System.Collections.Generic.Dictionary<string,
                        Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.ContentSourcePropertyDefinition>(
                        System.StringComparer.OrdinalIgnoreCase);
            // Ordered work list of definitions to turn into write requests. It starts with the
            // changed definitions, and its order decides which definition claims a moniker first
            // when two map to the same one.
            System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition> propertiesForPropWriteReq =
                new System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition>();
            // Definitions with a read-from-content-source equivalence failure; only its keys drive
            // a later value lookup.
            System.Collections.Generic.Dictionary<
                Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, string>
                equivFailureMonikers =
                    new System.Collections.Generic.Dictionary<
                        Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, string>();
            // Stays null unless the whole body completes, since every exception is rethrown.
            System.Collections.Generic.List<Autodesk.Connectivity.WebServices.PropWriteReq> result = null;

            // Assigned at once so the out parameter has a value on every path; a list replaces it
            // after the value read.
            vaultPropertiesToBeUpdated = null; //by default null
            try
            {
                // HasEquivalenceError swallows its own exceptions and reports false, so a failed
                // compliance read is treated as compliant and the failure scan is skipped.
                var compliantWithMappings = !HasEquivalenceError(conn, file);
                // The provider's SystemName, together with classId, selects which mappings of each
                // definition apply below.
                var csProvider = conn.ConfigurationManager.GetContentSourceProvider(cntSrcId);

                propertiesForPropWriteReq.AddRange(propertyDefToValueMap.Keys);

                //Read the file's compliance - if its not compliant with mappings, we need to write to those values as well - even if they are  not modified.
                if (!compliantWithMappings)
                {
                    // Passing false asks the service to return failures even while compliance is
                    // still pending.
                    var failures = GetPropertyComplianceFailures(conn, classId, file, false);
                    foreach (PropertyComplianceFailures failure in failures.Values)
                    {
                        foreach (PropertyComplianceFailures.EquivalenceFailure eqFailure in failure.EquivalenceFailures)
                        {
                            // A write or read-write failure means the content source differs from
                            // the vault, so the definition is written back even when the caller
                            // did not change it.
                            if (eqFailure.MappingDirection == Currency.Properties.MappingDirection.WriteToContentSource ||
                                eqFailure.MappingDirection == Currency.Properties.MappingDirection.ReadWrite)
                            {
                                if (!propertiesForPropWriteReq.Contains(failure.PropertyDefinition))
                                {
                                    propertiesForPropWriteReq.Add(failure.PropertyDefinition);
                                }
                            }
                            // Read-only failures are recorded separately because their values are
                            // only fetched, not queued as writes.
                            if (eqFailure.MappingDirection == Currency.Properties.MappingDirection.ReadFromContentSource)
                            {
                                equivFailureMonikers[failure.PropertyDefinition] = eqFailure.Moniker;
                            }
                        }
                    }
                }

                //Disable "WRITE BACK" to content source when write mapping is false and "Force Vault to write back properties to the content source" is ON.
                foreach (PropertyDefinition changedPropDef in propertyDefToValueMap.Keys)
                {
                    // Under a rule that neither resets all properties nor names this definition, a
                    // changed definition is dropped from the work list. It is kept only if some
                    // other active definition writes to the same content-source property with a
                    // larger WritePriority. Example: A writes CSP X at priority 1 and B writes X
                    // at priority 2, so B is appended and A stays.
                    var removePropDefIfNotConfiguredToRule = false;
                    int propDefIndex = -1;
                    if (!rule.ResetAllProperties &&
                        !rule.UserDefinedPropertyBehaviors.Any(p => p.PropertyDef == changedPropDef))
                    {
                        // SystemName is matched with ordinal, case-sensitive Equals. The index is
                        // taken before the inner loop, which only appends to the list, so it is
                        // still valid when RemoveAt uses it.
                        propDefIndex = propertiesForPropWriteReq.FindIndex(t => t.SystemName.Equals(changedPropDef.SystemName));
                        if (propDefIndex != -1)
                            removePropDefIfNotConfiguredToRule = true;
                    }
                    var removePropDefForWriteBack = true;
                    // Only mappings for this class and this content-source provider count.
                    foreach (ContentSourcePropertyMapping mappedCSP in changedPropDef.Mappings.GetContentSourcePropertyMappings(classId, csProvider.SystemName))
                    {
                        if (mappedCSP.IsWriteMapping)
                        {
                            // Gathers every mapping from any definition onto the same
                            // content-source moniker, across entity classes.
                            foreach (ContentSourcePropertyMapping otherPropMapping in conn.PropertyManager.GetPropertyDefinitionsMappedToContentSourceProperty(csProvider, mappedCSP.ContentPropertyDefinition.Moniker))
                            {
                                if (otherPropMapping.IsWriteMapping && otherPropMapping.WritePriority > mappedCSP.WritePriority)
                                {
                                    PropertyDefinition otherPropDef = conn.PropertyManager.GetPropertyDefinitionById(otherPropMapping.PropertyDefinitionId);
                                    // Unknown or inactive competitors neither keep the changed
                                    // definition nor join the work list.
                                    if (otherPropDef != null && otherPropDef.Active)
                                    {
                                        removePropDefForWriteBack = false;
                                        if (!propertiesForPropWriteReq.Contains(otherPropDef))
                                        {
                                            propertiesForPropWriteReq.Add(otherPropDef);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Removal needs both flags: the rule leaves this definition unconfigured and
                    // no higher-priority competitor was found.
                    if (removePropDefIfNotConfiguredToRule && removePropDefForWriteBack)
                    {
                        propertiesForPropWriteReq.RemoveAt(propDefIndex);
                    }
                }

                // For each definition to write, marks it and every same-class definition mapped to
                // its write targets for value fetching. The priority check can then compare
                // competitor values and not only the caller's.
                foreach (PropertyDefinition propDefToWrite in propertiesForPropWriteReq)
                {
                    fileProperties[propDefToWrite] = null;
                    foreach (ContentSourcePropertyMapping mapping in propDefToWrite.Mappings.GetContentSourcePropertyMappings(classId, csProvider.SystemName))
                    {
                        if (mapping.IsWriteMapping)
                        {
                            csPropMonikerToCSPropDef[mapping.ContentPropertyDefinition.Moniker] = mapping.ContentPropertyDefinition;

                            //get any properties that map to the content source property (i.e. Part # and Description maps to "CAD Description" - we need this information so that we can determine which property to write back if mappings conflict)
                            contentSourceWritePropDefMappings[mapping.ContentPropertyDefinition.Moniker] = conn.PropertyManager.GetPropertyDefinitionsMappedToContentSourceProperty(csProvider, mapping.ContentPropertyDefinition.Moniker).ToList();
                            foreach (ContentSourcePropertyMapping csWriteMapping in contentSourceWritePropDefMappings[mapping.ContentPropertyDefinition.Moniker])
                            {
                                // Mappings of other entity classes are skipped here, though they
                                // stay in the list the priority check later receives.
                                if (csWriteMapping.EntityClassId != classId)
                                    continue;

                                PropertyDefinition propDef = conn.PropertyManager.GetPropertyDefinitionById(csWriteMapping.PropertyDefinitionId);
                                fileProperties[propDef] = null;
                            }
                        }
                    }
                }

                // grab the names of write back fields with a value, so we can look up their value from the 
                // vault and overwrite the resulting Custom Property values.
                foreach (PropertyDefinition propDef in equivFailureMonikers.Keys)
                {
                    fileProperties[propDef] = null;
                    foreach (ContentSourcePropertyMapping mapping in propDef.Mappings.GetContentSourcePropertyMappings(classId, csProvider.SystemName))
                    {
                        // Default-value mappings are excluded; only real read or read-write
                        // mappings are recorded.
                        if (!mapping.IsDefaultValueMap && (mapping.MappingDirection == Currency.Properties.MappingDirection.ReadFromContentSource || mapping.MappingDirection == Currency.Properties.MappingDirection.ReadWrite))
                        {
                            csPropMonikerToCSPropDef[mapping.ContentPropertyDefinition.Moniker] = mapping.ContentPropertyDefinition;
                        }
                    }
                }

                //Properties we can pull from the file reference...
                List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity> propValEntityList =
                    new List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity>();
                propValEntityList.Add(file);

                // Avoids a server round trip when nothing needs reading.
                if (fileProperties.Count > 0)
                {
                    foreach (
                        PropertyValue propVal in
                            conn.PropertyManager.GetPropertyValues(propValEntityList.ToList(),
                                                                  fileProperties.Keys.ToList(), null).GetValues(file).Values)
                    {
                        // Overwrites placeholders with values read from the vault; definitions
                        // absent from the response keep null.
                        fileProperties[propVal.PropertyDefinition] = propVal.Value;
                    }
                }

                if (vaultPropertiesToBeUpdated == null)
                {
                    vaultPropertiesToBeUpdated =
                        new System.Collections.Generic.List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyItem>();
                }

                foreach (PropertyDefinition propDef in propertyDefToValueMap.Keys)
                {
                    // The id -1 marks items not tied to a stored property row; the values come
                    // straight from the caller's map.
                    vaultPropertiesToBeUpdated.Add(new PropertyItem(-1, propDef, propertyDefToValueMap[propDef]));
                }

                // Add new (right-hand) values, overwriting old value for that property definition id.
                System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, object> currentValues =
                    new System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, object>(fileProperties);

                // The caller's values win over fetched ones. Example: the vault holds Description
                // "Old" and the caller passes "New", so currentValues holds "New" for Description.
                foreach (
                    PropertyDefinition pd in propertyDefToValueMap.Keys)
                {
                    currentValues[pd] = propertyDefToValueMap[pd];
                }

                // Date-only write-back applies only when the option string equals DATEONLY_VALUE
                // exactly; any other value, including null, writes full DateTime values.
                bool writeBackDateOnly = (propertiesDateMappingOption == DATEONLY_VALUE);
                result = new System.Collections.Generic.List<PropWriteReq>();
                // Set of monikers that the file's own content reports through currently loaded
                // providers; it decides below whether a mapping target exists in the file.
                var filePropertyMonikerSet = GetFilePropertyList(conn, file.EntityMasterId);
                foreach (PropertyDefinition propDefToWrite in propertiesForPropWriteReq)
                {
                    var propDefMappedToCSP = propDefToWrite.Mappings.GetContentSourcePropertyMappings(classId, csProvider.SystemName);
                    // True when at least one of this definition's mappings targets a moniker that
                    // exists in the file.
                    var foundMonikerinFilePropType = propDefMappedToCSP.Any(t => filePropertyMonikerSet.Contains(t.ContentPropertyDefinition.Moniker));
                    foreach (ContentSourcePropertyMapping mapping in propDefMappedToCSP)
                    {
                        // Only the first request for a moniker is kept, so earlier definitions in
                        // the work list take precedence over later ones.
                        if (result.Any(x => x.Moniker.Equals(mapping.ContentPropertyDefinition.Moniker)))
                            continue;

                        // Non-write mappings produce a request only for iLogicRuleStatus, matched
                        // case-insensitively, or when write-back is forced.
                        if (!mapping.IsWriteMapping)
                        {
                            if (String.Compare(propDefToWrite.SystemName, SystemName_iLogicRuleStatus, true) == 0 || forceCSPWriteback)
                            {
                                //Force ilogicrulestatus to go readonly, since it cannot be modified

                                //Write back because Content Source Providers only return system only properties if their mapping's 
                                // directionality is OneWay IN.  The consequence of this is it forces the file to always be readonly.
                                //This is a band-aid to that problem.

                                var en2EnInvalidMappings = !foundMonikerinFilePropType && mapping.ReadPriority == 1;
                                // CanCreate is forced for iLogicRuleStatus, or when none of the
                                // definition's mapped monikers exist in the file and this
                                // mapping's ReadPriority is 1.
                                var forceNewPropToDM = String.Compare(propDefToWrite.SystemName, SystemName_iLogicRuleStatus, true) == 0 || (en2EnInvalidMappings);

                                PropWriteReq newPropWriteReq = CreatePorpWriteReq(currentValues, propDefToWrite, mapping, writeBackDateOnly, forceNewPropToDM);
                                result.Add(newPropWriteReq);
                            }
                        }
                        else
                        {
                            // Write mappings are emitted only if this definition beats its
                            // competitors for the moniker and the mapping or the caller allows the
                            // write.
                            if (doesUDPHavePriorityToWriteBack(conn, mapping, propDefToWrite, mapping.ContentPropertyDefinition,
                                                              contentSourceWritePropDefMappings[mapping.ContentPropertyDefinition.Moniker],
                                                              currentValues,
                                                              forceCSPWriteback))
                            {
                                PropWriteReq newPropWriteReq = CreatePorpWriteReq(currentValues, propDefToWrite, mapping, writeBackDateOnly);
                                result.Add(newPropWriteReq);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Rethrows with the original stack trace; nothing is cleaned up or wrapped.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Create PropWriteReq for property.
        /// </summary>
        /// <param name="currentValues">properties' current values</param>
        /// <param name="propDefToWrite">property to look up value</param>
        /// <param name="mapping">csp prop mapping</param>
        /// <param name="writeBackDateOnly">date version to write</param>
        /// <returns></returns>
        private static PropWriteReq CreatePorpWriteReq(System.Collections.Generic.Dictionary<PropertyDefinition, object> currentValues,
                                           PropertyDefinition propDefToWrite,
                                           ContentSourcePropertyMapping mapping,
                                           bool writeBackDateOnly,
                                           bool forceCreateNew = false)
        {
            // A definition missing from currentValues is written with a null value.
            object valueToWrite = null;
            if (currentValues.ContainsKey(propDefToWrite))
                valueToWrite = currentValues[propDefToWrite];

            // Only a DateTime vault value headed for a String content-source property is
            // shortened, and only when date-only mode is on. Other types pass through unchanged.
            if (valueToWrite != null && writeBackDateOnly && propDefToWrite.DataType == PropertyDefinition.PropertyDataType.DateTime && mapping.ContentPropertyDefinition.DataType == Autodesk.Connectivity.WebServices.DataType.String && valueToWrite is DateTime)
            {
                // ToShortDateString formats with the current thread culture, so the stored text
                // follows the client's regional settings.
                valueToWrite = ((DateTime)valueToWrite).ToShortDateString();
            }

            // CanCreate is true when the caller forces it or the mapping itself is configured to
            // create the property.
            return new PropWriteReq { Moniker = mapping.ContentPropertyDefinition.Moniker, Val = valueToWrite, CanCreate = forceCreateNew || mapping.CreateNew };
        }

        /// <summary>
        /// UDP can write back if its mapping has higher priority than other udp's mapping 
        /// that is mapped to the same csProp and has a value
        /// </summary>
        /// <param name="conn">connection</param>
        /// <param name="mapping">udp's mapping to check for priority</param>
        /// <param name="propDefToWrite">udp being checked to win over others to write</param>
        /// <param name="csPropToWriteTo">csprop that conflicting udps are mapped to</param>
        /// <param name="otherMappingsToCSP">other udps that are mapped to the same csProp</param>
        /// <param name="currentPropValues">current prop values</param>
        /// <returns></returns>
        private static bool doesUDPHavePriorityToWriteBack(Connection conn, ContentSourcePropertyMapping mapping, PropertyDefinition propDefToWrite, ContentSourcePropertyDefinition csPropToWriteTo,
            System.Collections.Generic.List<ContentSourcePropertyMapping> otherMappingsToCSP, System.Collections.Generic.Dictionary<PropertyDefinition, object> currentPropValues, bool forceCSPWriteback)
        {
            // Starts as the winner; competitors below can only take that away.
            var udpHasPriorityToWriteBack = true;

            foreach (ContentSourcePropertyMapping otherCSPropMapping in otherMappingsToCSP)
            {
                // Ignores read-only mappings, this definition's own mapping, and mappings outside
                // the "FILE" class.
                if (!otherCSPropMapping.IsWriteMapping || otherCSPropMapping.PropertyDefinitionId == propDefToWrite.Id || !otherCSPropMapping.EntityClassId.Equals("FILE"))
                    continue;

                PropertyDefinition otherPropDef = conn.PropertyManager.GetPropertyDefinitionById(otherCSPropMapping.PropertyDefinitionId);
                // Inactive competitors never block the write.
                if (!otherPropDef.Active)
                    continue;

                // Against a competitor with a larger WritePriority number, this definition loses
                // only if its own current value is null and the competitor has a value. The loop
                // keeps going, so a later competitor can still decide the outcome.
                if (otherCSPropMapping.WritePriority > mapping.WritePriority)
                {
                    if (currentPropValues.ContainsKey(propDefToWrite) && currentPropValues[propDefToWrite] == null &&
                        currentPropValues[otherPropDef] != null)
                    {
                        udpHasPriorityToWriteBack = false;
                    }
                }
                else if (otherCSPropMapping.WritePriority < mapping.WritePriority)
                {
                    if (currentPropValues.ContainsKey(otherPropDef) && currentPropValues[otherPropDef] != null &&
                        otherPropDef.Active)
                    {
                        udpHasPriorityToWriteBack = false;
                        break;
                    }
                }
            }

            // Even a winning definition is not written unless the caller forces write-back or the
            // mapping creates new content-source properties.
            if (udpHasPriorityToWriteBack && !forceCSPWriteback && !mapping.CreateNew)
            {
                udpHasPriorityToWriteBack = false;
            }

            return udpHasPriorityToWriteBack;
        }

        private static bool HasEquivalenceError(Connection connection, FileIteration fileIter)
        {
            //noncompliant format and mapped data
            //The format of one or more content source (CAD. e.g. Inventor, AutoCad Properties) properties 
            //does not match that of its mapped UDPs, and the values of these properties are also different.
            //noncompliant mapped data
            //The format of one or more content source (CAD) properties match that of its mapped UDPs, but the 
            //values are different
            var hasComplianceErrors = false;
            try
            {
                // Compliance is read as an ordinary property whose system name is "Compliance".
                PropertyDefinition compPropDef = connection.PropertyManager.GetPropertyDefinitionBySystemName("Compliance");
                IEntity entity = fileIter;
                List<IEntity> entities = new List<IEntity>();
                entities.Add(entity);

                List<PropertyDefinition> listPropDefs = new List<PropertyDefinition>();
                listPropDefs.Add(compPropDef);

                // Read property values
                PropertyValues vaultPropertyValues = connection.PropertyManager.GetPropertyValues(entities, listPropDefs, null);
                // A null or non-enumerated value leaves the result false.
                if (vaultPropertyValues.GetValue(fileIter, compPropDef) as PropertyDefinition.EnumeratedValue is PropertyDefinition.EnumeratedValue e)
                {
                    // The enumerated value is converted to an int and cast to ComplianceEnum. Only
                    // the two mapped-data noncompliance states count as equivalence errors.
                    var comp = (ComplianceEnum)Convert.ToInt32(e.Value);
                    hasComplianceErrors = (comp == ComplianceEnum.NoncompliantFormatAndMappedData || comp == ComplianceEnum.NoncompliantMappedData);
                }
            }
            catch { }
            // Any exception inside the try is swallowed above, so the method reports false in that
            // case.
            return hasComplianceErrors;
        }

        /// <summary>
        /// Given a file entity (object), gets the list of compliance failures in the file with respect to 
        /// properties mapped to Content Source Properties. Returns a list instead of concatenated results so
        /// that we can differentiate between internal proeprties and external properties.
        /// </summary>
        /// <param name="eclassId">The entity class</param>
        /// <param name="id">The entity id of the file to check.</param>        
        /// <param name="omitResultsWhenCompliancePending">return a nulll list if compliance is pending</param>
        /// <returns></returns>
        private static System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition,
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures> GetPropertyComplianceFailures(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, string eclassId, IEntity entity, bool omitResultsWhenCompliancePending)
        {
            // One PropertyComplianceFailures entry per property definition, created when the first
            // failure for it is met.
            System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures> propDefToCompFailures = new System.Collections.Generic.Dictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures>();

            System.Collections.Generic.List<long> entityIds = new System.Collections.Generic.List<long>();
            // Failures are queried by iteration id, not master id, so they reflect this exact
            // version of the entity.
            entityIds.Add(entity.EntityIterationId);

            Autodesk.Connectivity.WebServices.PropCompFail[] rawCompFailures
                = conn.WebServiceManager.PropertyService.GetPropertyComplianceFailuresByEntityIds(eclassId, entityIds.ToArray(), omitResultsWhenCompliancePending);
            // A null response yields an empty dictionary, not null.
            if (rawCompFailures != null)
            {
                foreach (Autodesk.Connectivity.WebServices.PropCompFail failure in rawCompFailures)
                {
                    Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition propDef = conn.PropertyManager.GetPropertyDefinitionById(failure.PropDefId);
                    // Failures for property ids the local property manager cannot resolve are
                    // skipped.
                    if (propDef != null)
                    {
                        if (!propDefToCompFailures.ContainsKey(propDef))
                        {
                            propDefToCompFailures[propDef] = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures(entity, propDef);
                        }

                        if (failure.PropConstrFailArray != null)
                        {
                            foreach (Autodesk.Connectivity.WebServices.PropConstrFail constraintFail in failure.PropConstrFailArray)
                            {
                                // The constraint id and category are not provided by the service,
                                // so placeholders are passed; serverFormattedData true makes
                                // values parse with the invariant culture.
                                Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyConstraint constraint = CreatePropertyConstraint(-1 /* constraint id not available */
                                                                                    , propDef, Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory.EmptyCategory /*entity category not available*/
                                                                                    , constraintFail.PropConstrFailTyp, constraintFail.Val, true);
                                propDefToCompFailures[propDef].ConstraintFailures.Add(constraint);
                            }
                        }

                        if (failure.PropEquivFailArray != null)
                        {
                            // Created per failure, so duplicate monikers are merged only within
                            // one property's failure array.
                            System.Collections.Generic.Dictionary<string, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures.EquivalenceFailure> monikerToEquivFailure
                                = new System.Collections.Generic.Dictionary<string, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures.EquivalenceFailure>();
                            foreach (Autodesk.Connectivity.WebServices.PropEquivFail equivfail in failure.PropEquivFailArray)
                            {
                                //Items with the same moniker appear multiple times in this list. 
                                //WorkAround: Check if moniker already exists in the collection before adding.
                                if (monikerToEquivFailure.ContainsKey(equivfail.Moniker))
                                {
                                    // When the same moniker comes back with a different direction,
                                    // the merged failure becomes ReadWrite.
                                    if (monikerToEquivFailure[equivfail.Moniker].MappingDirection != (Currency.Properties.MappingDirection)equivfail.MapDirection)
                                    {
                                        monikerToEquivFailure[equivfail.Moniker].MappingDirection = Currency.Properties.MappingDirection.ReadWrite;
                                    }
                                }
                                else
                                {
                                    // The wire ReadOnly direction maps to ReadFromContentSource;
                                    // every other wire direction maps to WriteToContentSource.
                                    Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures.EquivalenceFailure equivFailure
                                        = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyComplianceFailures.EquivalenceFailure(equivfail.Moniker,
                                                (equivfail.MapDirection == Autodesk.Connectivity.WebServices.MappingDirection.ReadOnly ? Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MappingDirection.ReadFromContentSource : Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MappingDirection.WriteToContentSource),
                                                equivfail.DispName, equivfail.ValTyp, equivfail.Val);
                                    propDefToCompFailures[propDef].EquivalenceFailures.Add(equivFailure);
                                    monikerToEquivFailure[equivfail.Moniker] = equivFailure;
                                }
                            }
                        }

                    }
                }
            }

            return propDefToCompFailures;
        }

        private static Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyConstraint CreatePropertyConstraint(long id,
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition propDef,
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory entityCategory,
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyConstraintType constraintType,
            Object constraintValue,
            bool serverFormattedData)
        {
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyConstraint constraint = null;
            // A null category returns null with no constraint created.
            if (entityCategory == null)
                return constraint;

            long propertyDefinitionId = propDef.Id;

            // Each case converts the raw value to the type its constraint expects and builds that
            // constraint; constraint types not listed here return null.
            switch (constraintType)
            {
                case Currency.Properties.PropertyConstraintType.Case:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint), serverFormattedData);
                        constraint = new Currency.Properties.CaseSensitivityConstraint(id,
                                value,
                                entityCategory, propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MaximumDate:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumDateConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MaximumDateConstraint(id,
                                value,
                                entityCategory, propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MinimumDate:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumDateConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MinimumDateConstraint(id,
                                value, entityCategory,
                                propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MaximumLength:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumLengthConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MaximumLengthConstraint(id,
                                value,
                                entityCategory, propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MinimumLength:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumLengthConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MinimumLengthConstraint(id,
                                value, entityCategory,
                                propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MaximumValue:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumValueConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MaximumValueConstraint(id,
                                value, entityCategory,
                                propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.MinimumValue:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumValueConstraint), serverFormattedData);
                        constraint = new Currency.Properties.MinimumValueConstraint(id,
                                value,
                                entityCategory, propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.RequiresValue:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.RequiresValueConstraint), serverFormattedData);
                        constraint = new Currency.Properties.RequiresValueConstraint(id,
                                value,
                                entityCategory,
                                propertyDefinitionId);
                        break;
                    }
                case Currency.Properties.PropertyConstraintType.EnforceListOfValues:
                    {
                        object value = GetConstraintValueFromString(constraintValue.ToString(), typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.EnforceListOfValuesConstraint), serverFormattedData);
                        // List-of-values constraints also carry the definition's value list, so
                        // allowed values can be checked without another lookup.
                        constraint = new Currency.Properties.EnforceListOfValuesConstraint(id,
                                value,
                                entityCategory,
                                propertyDefinitionId,
                                propDef.ValueList);
                        break;
                    }
            }
            return constraint;
        }

        private static object GetConstraintValueFromString(string strValue, System.Type constraintType, bool serverFormattedData)
        {
            // The properties service returns certain constraint values as strings, but the 
            // associated values should more properly be returned as their actual type. As a result
            // of this design flaw, we do our best to convert the string values to the actual
            // storage types based on the constraint type. We rely on the client to pass in server formatted
            // data as invariant for Date and number values.
            // Known flaws: if the user types in a string as the constraint value that looks like a
            // localized value, it will still be converted into that type. For example, if a user types in "1,5"
            // for the constraint value of "MaximumValue" the result will not be the string "1,5", but instead the 
            // number 15 stored as a double.
            if (string.IsNullOrEmpty(strValue))
                return null;

            // Server data parses with the invariant culture; user-entered data uses the current
            // thread culture.
            System.Globalization.CultureInfo format = serverFormattedData ? System.Globalization.CultureInfo.InvariantCulture
                                                                                : System.Globalization.CultureInfo.CurrentCulture;
            if (constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint))
            {
                // Matches either the localized resource text exactly or the enum member name
                // case-insensitively; unrecognized text falls through to None.
                if (strValue == Resource.CaseSensitivityConstraintValue_Upper ||
                    String.Compare(strValue, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Upper.ToString(), true) == 0)
                    return Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Upper;
                if (strValue == Resource.CaseSensitivityConstraintValue_Lower ||
                    String.Compare(strValue, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Lower.ToString(), true) == 0)
                    return Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Lower;
                if (strValue == Resource.CaseSensitivityConstraintValue_Name ||
                    String.Compare(strValue, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Name.ToString(), true) == 0)
                    return Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Name;
                if (strValue == Resource.CaseSensitivityConstraintValue_Sentence ||
                    String.Compare(strValue, Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Sentence.ToString(), true) == 0)
                    return Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.Sentence;

                return Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.CaseSensitivityConstraint.CaseSensitivity.None;
            }
            if (constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.RequiresValueConstraint) ||
                constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.EnforceListOfValuesConstraint))
            {
                // Text that parses as a Boolean becomes a bool; anything else comes back as the
                // original string.
                bool val = true;
                if (Boolean.TryParse(strValue, out val))
                    return val;
                return strValue;
            }
            if (constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumDateConstraint)
                || constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumDateConstraint))
            {
                DateTime val;
                // Server dates without an offset are read as UTC; user dates are read as local
                // time.
                System.Globalization.DateTimeStyles dtStyle = serverFormattedData ? System.Globalization.DateTimeStyles.AssumeUniversal : System.Globalization.DateTimeStyles.AssumeLocal;
                if (DateTime.TryParse(strValue, format, dtStyle, out val))
                {
                    return val;
                }
                return strValue;
            }
            if (constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumLengthConstraint) ||
                constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumLengthConstraint))
            {
                int val;
                // NumberStyles.Any accepts signs, thousands separators and currency symbols.
                // Values outside the Int32 range fail to parse and come back as the raw string.
                if (Int32.TryParse(strValue, System.Globalization.NumberStyles.Any, format, out val))
                {
                    return val;
                }
                return strValue;
            }
            if (constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MaximumValueConstraint) ||
                constraintType == typeof(Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MinimumValueConstraint))
            {
                double val;
                // Example: with invariant culture, "2.5" parses to 2.5; text that fails to parse
                // comes back unchanged as a string.
                if (double.TryParse(strValue, System.Globalization.NumberStyles.Any, format, out val))
                {
                    return val;
                }
                return strValue;
            }
            // Any other constraint type gets the raw string.
            return strValue;
        }

        /// <summary>
        /// Converts value of a comp prop to a invariant culture string, that can be passed as value to vault webservices api. 
        /// Handles date / double values, by returning the appropriate round trip strings.
        /// </summary>
        /// <param name="prop">comp property</param>
        /// <returns></returns>
        public static string ConvertValueToInvariantString(this CompProp prop)
        {
            Object val = prop.Val;
            String value;
            // A null value yields a null string, not an empty one.
            if (val == null)
            {
                value = null;
            }
            else if (val is DateTime)
            {
                DateTime time = (DateTime)val;
                // The DateTime is shifted to UTC first, so the string does not depend on the
                // client's time zone, then formatted with the invariant culture.
                value = time.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            }
            else if (val is double)
            {
                // Invariant formatting always uses '.' as the decimal separator, so 1.5 becomes
                // "1.5" even under a comma-decimal culture.
                value = ((double)val).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Other types use their own ToString, which may depend on the current culture.
                value = val.ToString();
            }
            return value;
        }

        private static HashSet<string> GetFilePropertyList(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, long masterId)
        {
            // Single requires exactly one ticket for the single master id and throws otherwise;
            // the ticket bytes identify the file's content for the filestore call.
            var entId = conn.WebServiceManager.DocumentService.GetDownloadTicketsByMasterIds(new long[] { masterId }).Single();
            var filePropertyMonikerSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Reads the content-source property definitions present in the file's stored content.
            var csProps = conn.WebServiceManager.FilestoreService.GetContentSourcePropertyDefinitions(entId.Bytes, true);
            // A null response yields an empty set, so no mapping counts as found in the file.
            if (csProps == null)
                return filePropertyMonikerSet;
            // Only properties from content-source providers in the connection's configuration are
            // kept.
            HashSet<long> loadedCSProviderIdSet = new HashSet<long>(conn.ConfigurationManager.GetContentSourceProviders().Select(t => t.Id));
            foreach (var csProp in csProps)
            {
                // Monikers are stored case-insensitively to match the comparer used for moniker
                // lookups elsewhere.
                if (loadedCSProviderIdSet.Contains(csProp.CtntSrcId))
                    filePropertyMonikerSet.Add(csProp.Moniker);
            }
            return filePropertyMonikerSet;
        }

        /// <summary>
        /// System names shared as lookup keys; iLogicRuleStatus is compared case-insensitively when
        /// deciding forced write-back.
        /// </summary>
        public static readonly string SystemName_CategoryName = "CategoryName";
        public static readonly string SystemName_iLogicRuleStatus = "iLogicRuleStatus";
    }
}
