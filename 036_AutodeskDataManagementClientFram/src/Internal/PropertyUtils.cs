/*
 * Works out which content source properties of a file should be written back from Vault property
 * values, and turns server compliance failures into property constraint objects.
 * GetPropertiesToWriteBack starts from a map of changed property definitions. FindWriteMappings
 * adds any active definitions whose write mappings outrank them. Persisted values are fetched and
 * overlaid with the changed ones, and CreatePorpWriteReq turns each surviving mapping into one
 * request per content source moniker. HasEquivalenceError and GetPropertyComplianceFailures pull
 * in extra definitions when the file is non-compliant on mapped data. GetFilePropertyList limits
 * creation to monikers the file already carries from a configured provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using MappingDirection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.MappingDirection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Provides helper methods for property computations and manipulations.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class PropertyUtils
    {
        // Date mapping preferences

        public static readonly string SystemName_CategoryName = "CategoryName";
        /// <summary>
        /// Compared case-insensitively against a definition's SystemName; a definition with this
        /// name gets write requests even through mappings that are not write mappings, and those
        /// requests may create the property.
        /// </summary>
        public static readonly string SystemName_iLogicRuleStatus = "iLogicRuleStatus";

        /// <summary>
        /// Name of the Vault option read by GetDateMappedOption; callers pass the result in as
        /// propertiesDateMappingOption.
        /// </summary>
        private const string DATE_MAPPING_OPTION_NAME = "Autodesk.EDM.UpdateProperties.DateMappingOption";

        /// <summary>
        /// When the date mapping option string equals this value exactly, DateTime values are
        /// written back as short date strings instead of full date-times.
        /// </summary>
        private const string DATEONLY_VALUE = "1";

        /// <summary>
        /// Returns the raw option string from the Vault options service, with no parsing; the
        /// comparison with DATEONLY_VALUE happens in the write-back methods.
        /// </summary>
        internal static string GetDateMappedOption(Connection conn)
        {
            return ConnectionServiceMethods.KnowledgeVaultServiceMethods.GetVaultOption(conn, DATE_MAPPING_OPTION_NAME);
        }

        /// <summary>
        /// Output requests hold one entry per content source moniker; the first definition in
        /// pDefsFromBehaviors to reach a moniker wins, so list order decides conflicts.
        /// vaultPropertiesToBeUpdated gets one PropertyItem (id -1) per entry of
        /// propertyDefToValueMap. Exceptions from any service call propagate to the caller.
        /// </summary>
        public static List<PropWriteReq> GetPropertiesToWriteBack(Connection conn, FileIteration file,
            long cntSrcId, Dictionary<PropertyDefinition, object> propertyDefToValueMap,
            Rule rule,
            out List<PropertyItem> vaultPropertiesToBeUpdated, bool forceCSPWriteback,
            string classId, string propertiesDateMappingOption)
        {
            // Definitions that need persisted values, all seeded with null; after the service
            // fetch, a key with no returned value stays null.
            Dictionary<PropertyDefinition, object> newValues = new Dictionary<PropertyDefinition, object>();
            // Keyed by content source moniker, case-insensitively; holds every Vault mapping to
            // that moniker, and the write-priority check later reads it.
            Dictionary<string, List<ContentSourcePropertyMapping>> csPropWithUDPMappingMap =
                new Dictionary<string, List<ContentSourcePropertyMapping>>(StringComparer.OrdinalIgnoreCase);

            Dictionary<string, ContentSourcePropertyDefinition> csPropMonikerWriteMappingsMap =
                new Dictionary<string, ContentSourcePropertyDefinition>(StringComparer.OrdinalIgnoreCase);

            // Working list of definitions to write back: the changed ones, plus compliance
            // failures and outranking definitions added below.
            List<PropertyDefinition> pDefsFromBehaviors = new List<PropertyDefinition>();

            // Definitions whose equivalence failure runs from the content source into Vault,
            // mapped to the failing moniker; only their keys are used later.
            Dictionary<PropertyDefinition, string> udpComplianceMappingFailures = new Dictionary<PropertyDefinition, string>();
            List<PropWriteReq> propWriteRequests = null;
            vaultPropertiesToBeUpdated = null;

            try
            {
                // Swallows its own errors, so a failed compliance lookup is treated as no error
                // and the failure scan is skipped.
                bool hasEquivalenceError = HasEquivalenceError(conn, file);

                ContentSourceProvider cspProvider = conn.ConfigurationManager.GetContentSourceProvider(cntSrcId);
                // The changed definitions go in first, so they come before anything added later
                // and win moniker conflicts in the final loop.
                pDefsFromBehaviors.AddRange(propertyDefToValueMap.Keys);

                if (hasEquivalenceError)
                {
                    Dictionary<PropertyDefinition, PropertyComplianceFailures> failures =
                        GetPropertyComplianceFailures(conn, classId, file, false);
                    foreach (PropertyComplianceFailures propConstraint in failures.Values)
                    {
                        foreach (var propertyDefinitionFailure in
                            propConstraint.EquivalenceFailures)
                        {
                            // Failures that push Vault values out to the file make the definition
                            // a write-back candidate; Contains keeps it from being listed twice.
                            if (propertyDefinitionFailure.MappingDirection
                                == MappingDirection.WriteToContentSource
                                ||
                                propertyDefinitionFailure.MappingDirection
                                == MappingDirection.ReadWrite)
                            {
                                if (!pDefsFromBehaviors.Contains(
                                    propConstraint.PropertyDefinition))
                                {
                                    pDefsFromBehaviors.Add(
                                        propConstraint.PropertyDefinition);
                                }
                            }

                            // A failure can only have one direction here, so a ReadWrite failure
                            // is added to the candidates but not to this map.
                            if (propertyDefinitionFailure.MappingDirection
                                == MappingDirection.WriteToVault)
                            {
                                udpComplianceMappingFailures[propConstraint.PropertyDefinition] =
                                    propertyDefinitionFailure.Moniker;
                            }
                        }
                    }
                }

                if (vaultPropertiesToBeUpdated == null)
                {
                    vaultPropertiesToBeUpdated = new List<PropertyItem>();
                }

                // Every changed definition is reported back as a Vault update, whether or not any
                // content source request comes from it.
                foreach (PropertyDefinition changedPropDef in propertyDefToValueMap.Keys)
                {
                    vaultPropertiesToBeUpdated.Add(
                        new PropertyItem(-1, changedPropDef,
                            propertyDefToValueMap[changedPropDef]));

                    bool isPropertyAlreadyAdded = false;
                    int location = -1;

                    // If a rule behavior names this definition, or the rule resets all properties,
                    // the definition always stays in the list; otherwise it may be dropped below.
                    if (!rule.ResetAllProperties &&
                        !rule.UserDefinedPropertyBehaviors.Any(
                            p => p.PropertyDef == changedPropDef))
                    {
                        // The match is by SystemName and finds the first such entry; the entry is
                        // always present because all changed keys were added above.
                        // FindWriteMappings only appends, so this index stays valid after that
                        // call.
                        location =
                            pDefsFromBehaviors.FindIndex(t => t.SystemName.Equals(
                                changedPropDef.SystemName));
                        if (location != -1)
                        {
                            isPropertyAlreadyAdded = true;
                        }
                    }


                    // Always runs, so outranking definitions are appended even when this one keeps
                    // its place. It returns true when no active mapping outranks it, and also when
                    // it has no write mappings.
                    bool hasWriteMapping = FindWriteMappings(conn, cspProvider,
                        changedPropDef,
                        classId, ref pDefsFromBehaviors);
                    // A changed definition with no rule behavior is dropped when its mappings win.
                    // Example: a definition without a behavior whose write mapping has the highest
                    // WritePriority is removed here, so no request comes from it in the final
                    // loop.
                    if (isPropertyAlreadyAdded && hasWriteMapping)
                    {
                        pDefsFromBehaviors.RemoveAt(location);
                    }
                }

                // For each candidate's write mappings, records every Vault definition mapped to
                // the same content source property and seeds the same-class ones in newValues, so
                // the priority check can compare their persisted values.
                foreach (PropertyDefinition pd in pDefsFromBehaviors)
                {
                    newValues[pd] = null;

                    foreach (ContentSourcePropertyMapping cspMapping in pd.Mappings
                        .GetContentSourcePropertyMappings(classId,
                            cspProvider.SystemName))
                    {
                        if (!cspMapping.IsWriteMapping)
                        {
                            continue;
                        }

                        csPropMonikerWriteMappingsMap[
                                cspMapping.ContentPropertyDefinition
                                    .Moniker] =
                            cspMapping.ContentPropertyDefinition;
                        // The final loop's write-priority check looks up this map by moniker; it
                        // has an entry for each write mapping of each candidate, because both
                        // loops walk the same list and mappings.
                        csPropWithUDPMappingMap[
                                cspMapping.ContentPropertyDefinition
                                    .Moniker] =
                            conn.PropertyManager
                                .GetPropertyDefinitionsMappedToContentSourceProperty(
                                    cspProvider,
                                    cspMapping.ContentPropertyDefinition.Moniker)
                                .ToList();
                        foreach (ContentSourcePropertyMapping otherMappingsToCSPProp in
                            csPropWithUDPMappingMap[
                                cspMapping.ContentPropertyDefinition.Moniker])
                        {
                            // Only mappings of the requested entity class are seeded; other
                            // classes still stay in the map and are filtered again inside
                            // doesUDPHavePriorityToWriteBack.
                            if (otherMappingsToCSPProp.EntityClassId != classId)
                                continue;

                            PropertyDefinition pd1 =
                                conn.PropertyManager
                                    .GetPropertyDefinitionById(
                                        otherMappingsToCSPProp
                                            .PropertyDefinitionId);
                            newValues[pd1] = null;
                        }
                    }
                }

                // Inbound compliance failures get their definitions seeded for value fetch, and
                // their inbound mapping monikers recorded, skipping default-value maps.
                foreach (PropertyDefinition pd in udpComplianceMappingFailures.Keys)
                {
                    newValues[pd] = null;

                    foreach (ContentSourcePropertyMapping cspMapping in pd.Mappings
                        .GetContentSourcePropertyMappings(classId,
                            cspProvider.SystemName))
                    {
                        if (cspMapping.IsDefaultValueMap)
                        {
                            continue;
                        }

                        if (cspMapping.MappingDirection
                            == MappingDirection.WriteToVault
                            || cspMapping.MappingDirection
                            == MappingDirection.ReadWrite)
                        {
                            csPropMonikerWriteMappingsMap[
                                    cspMapping.ContentPropertyDefinition
                                        .Moniker] =
                                cspMapping.ContentPropertyDefinition;
                        }
                    }
                }

                // fetch persistent values for all PropertyDefinitions
                List<IEntity> entities = new List<IEntity>();
                entities.Add(file);

                // Skips the service round trip when nothing needs a persisted value.
                if (newValues.Count > 0)
                {
                    foreach (PropertyValue pv in conn.PropertyManager
                        .GetPropertyValues(entities, newValues.Keys.ToList(),
                            null).GetValues(file).Values)
                    {
                        newValues[pv.PropertyDefinition] = pv.Value;
                    }
                }


                // A copy of the persisted values, overwritten by the caller's changed values, so
                // requests carry new values for changed definitions and stored values for the
                // rest.
                Dictionary<PropertyDefinition, object> persistedPropertyValues =
                    new Dictionary<PropertyDefinition, object>(newValues);

                foreach (PropertyDefinition changedPropertyDefinition in
                    propertyDefToValueMap.Keys)
                {
                    persistedPropertyValues[changedPropertyDefinition] =
                        propertyDefToValueMap[changedPropertyDefinition];
                }

                // Exact, case-sensitive string match; a null option means full date-time
                // write-back.
                bool writeBackDateOnly = propertiesDateMappingOption == DATEONLY_VALUE;

                // Initialize prop write requests collection
                propWriteRequests = new List<PropWriteReq>();

                // Prefetch the list of properties for the file.
                HashSet<string> fileProperties =
                    GetFilePropertyList(conn, file.EntityMasterId);

                // Iterates in list order: changed definitions first, then compliance candidates,
                // then outranking definitions added by FindWriteMappings.
                foreach (PropertyDefinition propDefToWriteBack in pDefsFromBehaviors)
                {
                    IEnumerable<ContentSourcePropertyMapping> allMappingsToCspList =
                        propDefToWriteBack.Mappings.GetContentSourcePropertyMappings(
                            classId, cspProvider.SystemName);

                    // True when at least one of this definition's mappings targets a moniker
                    // already on the file, judged from the file's stored content source
                    // properties.
                    bool hasMappingCorrespondingToFileProperty =
                        allMappingsToCspList.Any(t =>
                            fileProperties.Contains(
                                t.ContentPropertyDefinition.Moniker));
                    foreach (ContentSourcePropertyMapping mapping in
                        allMappingsToCspList)
                    {
                        // One request per moniker; the comparison is ordinal and case-sensitive
                        // here, unlike the case-insensitive maps above.
                        if (propWriteRequests.Any(x =>
                            x.Moniker.Equals(
                                mapping.ContentPropertyDefinition
                                    .Moniker)))
                        {
                            continue;
                        }

                        {
                            // Mappings that are not write mappings produce a request only for the
                            // iLogic rule status definition or when forceCSPWriteback is set;
                            // otherwise they are skipped.
                            if (!mapping.IsWriteMapping)
                            {
                                if (String.Compare(propDefToWriteBack.SystemName,
                                    SystemName_iLogicRuleStatus,
                                    true) == 0
                                    || forceCSPWriteback)
                                {
                                    // Because && binds tighter than ||, creation is allowed for
                                    // the iLogic status definition, or when no mapping of this
                                    // definition matches an existing file property and this
                                    // mapping has ReadPriority 1.
                                    bool createNew =
                                        String.Compare(
                                            propDefToWriteBack.SystemName,
                                            SystemName_iLogicRuleStatus,
                                            true) == 0
                                        || !hasMappingCorrespondingToFileProperty
                                        && mapping.ReadPriority == 1;

                                    PropWriteReq propWriteReq =
                                        CreatePorpWriteReq(persistedPropertyValues,
                                            propDefToWriteBack, mapping,
                                            writeBackDateOnly, createNew);
                                    propWriteRequests.Add(propWriteReq);
                                }

                                continue;
                            }

                            // Write mappings get through only if no other active file mapping to
                            // the same moniker takes precedence, and forcing or CreateNew is set.
                            if (!doesUDPHavePriorityToWriteBack(conn, mapping,
                                propDefToWriteBack,
                                mapping.ContentPropertyDefinition,
                                csPropWithUDPMappingMap[
                                    mapping.ContentPropertyDefinition
                                        .Moniker],
                                persistedPropertyValues, forceCSPWriteback))
                            {
                                continue;
                            }

                            // CanCreate here comes only from mapping.CreateNew, since
                            // forceCreateNew is left at its default.
                            PropWriteReq propWriteRequest =
                                CreatePorpWriteReq(persistedPropertyValues,
                                    propDefToWriteBack, mapping,
                                    writeBackDateOnly);
                            propWriteRequests.Add(propWriteRequest);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return propWriteRequests;
        }

        /// <summary>
        /// Scans every write mapping of propDef and every Vault mapping to the same content source
        /// property. Each active definition whose write mapping has a greater WritePriority is
        /// appended to writeBackPropDefs once. Returns false if at least one was found.
        /// </summary>
        private static bool FindWriteMappings(Connection conn,
            ContentSourceProvider cspProvider, PropertyDefinition propDef,
            string classId, ref List<PropertyDefinition> writeBackPropDefs)
        {
            // Stays true when propDef has no write mappings at all, which callers read as winning.
            bool isWinningMapping = true;

            foreach (ContentSourcePropertyMapping cspWriteMapping in propDef.Mappings
                .GetContentSourcePropertyMappings(classId,
                    cspProvider.SystemName))
            {
                if (!cspWriteMapping.IsWriteMapping)
                {
                    continue;
                }

                // This list includes propDef's own mapping; its equal WritePriority makes the
                // check below skip it.
                foreach (ContentSourcePropertyMapping pdMapToCSP in conn
                    .PropertyManager
                    .GetPropertyDefinitionsMappedToContentSourceProperty(
                        cspProvider,
                        cspWriteMapping.ContentPropertyDefinition.Moniker))
                {
                    if (!pdMapToCSP.IsWriteMapping)
                    {
                        continue;
                    }

                    // Only a strictly greater WritePriority outranks; ties leave propDef winning.
                    if (pdMapToCSP.WritePriority <=
                        cspWriteMapping.WritePriority)
                    {
                        continue;
                    }

                    {
                        PropertyDefinition otherMappedPropDef =
                            conn.PropertyManager.GetPropertyDefinitionById(
                                pdMapToCSP.PropertyDefinitionId);

                        // Definitions that can't be resolved or are inactive don't outrank propDef
                        // and are not added.
                        if (otherMappedPropDef != null &&
                            otherMappedPropDef.Active)
                        {
                            isWinningMapping = false;

                            // Contains uses the definition's equality, so a definition outranking
                            // through several mappings is appended only once.
                            if (!writeBackPropDefs.Contains(otherMappedPropDef))
                            {
                                writeBackPropDefs.Add(otherMappedPropDef);
                            }
                        }
                    }
                }
            }

            return isWinningMapping;
        }

        /// <summary>
        /// Simpler overload: no rule behaviors, compliance scan or persisted-value fetch. Values
        /// come only from propertyValues, so outranking definitions added by FindWriteMappings get
        /// a null Val in their requests.
        /// </summary>
        public static List<PropWriteReq> GetPropertiesToWriteBack(Connection conn,
            FileIteration file,
            Dictionary<PropertyDefinition, object> propertyValues,
            ContentSourceProvider cspProvider,
            out List<PropertyItem> vaultPropertiesToBeUpdated, string classId,
            string propertiesDateMappingOption)
        {
            // Keyed by moniker case-insensitively; the first definition to claim a moniker keeps
            // it.
            Dictionary<string, PropWriteReq> toWrite =
                new Dictionary<string, PropWriteReq>(StringComparer.OrdinalIgnoreCase);

            HashSet<string> fileProperties =
                GetFilePropertyList(conn, file.EntityMasterId);

            // Starts with the changed definitions; FindWriteMappings appends outranking ones after
            // them.
            List<PropertyDefinition> udpsList =
                new List<PropertyDefinition>(propertyValues.Keys);

            bool writeBackDateOnly = propertiesDateMappingOption == DATEONLY_VALUE;

            vaultPropertiesToBeUpdated = new List<PropertyItem>();

            foreach (PropertyDefinition changedPropDef in propertyValues.Keys)
            {
                vaultPropertiesToBeUpdated.Add(
                    new PropertyItem(-1, changedPropDef,
                        propertyValues[changedPropDef]));

                // Its winning/losing result is ignored here; only the definitions it appends
                // matter.
                FindWriteMappings(conn, cspProvider, changedPropDef, classId,
                    ref udpsList);
            }

            // All mappings are considered here, write mappings or not; the only filters are
            // moniker uniqueness and whether the property exists or may be created.
            foreach (PropertyDefinition propDef in udpsList)
            {
                foreach (ContentSourcePropertyMapping mapping in
                    propDef.Mappings.GetContentSourcePropertyMappings(classId,
                        cspProvider.SystemName))
                {
                    if (toWrite.ContainsKey(
                        mapping.ContentPropertyDefinition.Moniker))
                    {
                        continue;
                    }

                    {
                        // A moniker absent from the file is skipped unless the mapping allows
                        // creating it. Example: a moniker present on the file is written even with
                        // CreateNew false; a missing one needs CreateNew true.
                        if (!fileProperties.Contains(
                            mapping.ContentPropertyDefinition.Moniker)
                            && !mapping.CreateNew)
                        {
                            continue;
                        }

                        PropWriteReq propWriteReq = CreatePorpWriteReq(
                            propertyValues, propDef, mapping, writeBackDateOnly);
                        toWrite.Add(propWriteReq.Moniker, propWriteReq);
                    }
                }
            }

            // Order follows the dictionary's enumeration, which the code does not sort.
            return new List<PropWriteReq>(toWrite.Values);
        }

        /// <summary>
        /// Genereates the <see cref="PropWriteReq">PropWriteReq</see> object based on the input values passed
        /// </summary>
        /// <param name="currentValues">Dictionary of Property Values</param>
        /// <param name="propDefToWrite">Property Definition</param>
        /// <param name="mapping">Content Source Property Mapping</param>
        /// <param name="writeBackDateOnly">Specifies if the date is to be written as only date or as date time</param>
        /// <param name="forceCreateNew">
        /// Forces the value of the expression mapping to be created
        /// if missing in the CSP property, default is false
        /// </param>
        private static PropWriteReq CreatePorpWriteReq(Dictionary<PropertyDefinition,
                object> currentValues,
            PropertyDefinition propDefToWrite, ContentSourcePropertyMapping mapping,
            bool writeBackDateOnly, bool forceCreateNew = false)
        {
            // A definition with no entry yields a request with a null Val instead of throwing.
            object val = null;
            if (currentValues.ContainsKey(propDefToWrite))
            {
                val = currentValues[propDefToWrite];
            }

            // Converts only when both sides are DateTime properties and the value really is a
            // DateTime; ToShortDateString formats with the current culture, so the string differs
            // between locales.
            if (val != null && writeBackDateOnly
                && propDefToWrite.DataType
                == PropertyDefinition.PropertyDataType.DateTime
                && mapping.ContentPropertyDefinition.DataType
                == PropertyDefinition.PropertyDataType.DateTime
                && val is DateTime)
            {
                //we need to convert date time value into date value only
                val = ((DateTime)val).ToShortDateString();
            }

            // CanCreate is true if either the caller forces creation or the mapping itself allows
            // it.
            return new PropWriteReq()
            {
                Moniker = mapping.ContentPropertyDefinition.Moniker,
                Val = val,
                CanCreate = forceCreateNew || mapping.CreateNew
            };
        }

        /// <summary>
        /// Returns true when the mapping should be written. Other write mappings of the file class
        /// to the same content source property, from active definitions, are compared by
        /// WritePriority and current values. If none blocks the write, it still needs
        /// forceCSPWriteback or mapping.CreateNew.
        /// </summary>
        private static bool doesUDPHavePriorityToWriteBack(Connection conn,
            ContentSourcePropertyMapping mapping, PropertyDefinition propDefToWrite,
            ContentSourcePropertyDefinition csPropToWriteTo,
            List<ContentSourcePropertyMapping> otherMappingsToCSP,
            Dictionary<PropertyDefinition, object> currentPropValues,
            bool forceCSPWriteback)
        {
            // Starts as allowed; any blocking case below clears it.
            bool conflicted = true;
            foreach (ContentSourcePropertyMapping otherMapping in otherMappingsToCSP)
            {
                if (!otherMapping.IsWriteMapping)
                {
                    continue;
                }

                // The definition's own mapping is always in otherMappingsToCSP, so it is skipped
                // by id.
                if (otherMapping.PropertyDefinitionId == propDefToWrite.Id)
                {
                    continue;
                }

                // Only mappings of the "FILE" class count, regardless of the classId the caller
                // used.
                if (otherMapping.EntityClassId != "FILE")
                    continue;
                PropertyDefinition otherPropDef =
                    conn.PropertyManager.GetPropertyDefinitionById(
                        otherMapping.PropertyDefinitionId);
                if (!otherPropDef.Active)
                {
                    continue;
                }

                // ReSharper disable once ReplaceWithSingleAssignment.False
                if (otherMapping.WritePriority > mapping.WritePriority)
                {
                    // ReSharper disable once InvertIf
                    if (currentPropValues.ContainsKey(propDefToWrite) &&
                        currentPropValues[propDefToWrite] == null
                        && currentPropValues[otherPropDef] != null)
                    {
                        // A mapping with greater WritePriority blocks only when this definition
                        // has no value and the other has one. The loop then goes on, but later
                        // iterations never set the flag back to true.
                        conflicted = false;
                    }
                }
                else if (otherMapping.WritePriority < mapping.WritePriority)
                {
                    // A mapping with smaller WritePriority blocks as soon as its definition has a
                    // value. Example: this mapping at priority 2 and another at 1 holding a value
                    // means no request.
                    if (currentPropValues.ContainsKey(otherPropDef)
                        && currentPropValues[otherPropDef] != null
                        && otherPropDef.Active)
                    {
                        conflicted = false;
                        break;
                    }
                }
            }


            // With no blocking mapping, writing still requires forcing or a mapping that may
            // create the property; otherwise the result is false.
            if (conflicted && !forceCSPWriteback && !mapping.CreateNew)
            {
                conflicted = false;
            }


            return conflicted;
        }

        /// <summary>
        /// Reads the file's "Compliance" property and reports true only for the two non-compliant
        /// states involving mapped data. A missing definition, a non-enumerated value or any
        /// exception gives false.
        /// </summary>
        private static bool HasEquivalenceError(Connection connection, FileIteration fileIter)
        {
            bool hasEquivalenceError = false;
            try
            {
                PropertyDefinition compliancePropertyDef =
                    connection.PropertyManager.GetPropertyDefinitionBySystemName(
                        "Compliance");

                if (compliancePropertyDef != null)
                {
                    List<IEntity> files = new List<IEntity> { fileIter };
                    List<PropertyDefinition> propDefs = new List<PropertyDefinition>
                    {
                        compliancePropertyDef
                    };

                    PropertyDefinition.EnumeratedValue complianceEnumValue =
                        connection.PropertyManager.GetPropertyValues(files, propDefs,
                                null)
                            .GetValue(fileIter, compliancePropertyDef) as
                            PropertyDefinition.EnumeratedValue;

                    if (complianceEnumValue != null)
                    {
                        // The enumerated value is converted to an integer and cast to
                        // ComplianceEnum; a value that can't be converted throws and is caught
                        // below.
                        ComplianceEnum compliance =
                            (ComplianceEnum)Convert.ToInt32(
                                complianceEnumValue.Value);
                        hasEquivalenceError =
                            compliance ==
                            ComplianceEnum.NoncompliantFormatAndMappedData
                            || compliance == ComplianceEnum.NoncompliantMappedData;
                    }
                }
            }
            catch
            {
                // eat the exception; default to no equivalence error
            }

            return hasEquivalenceError;
        }

        /// <summary>
        /// Calls the property service for one entity and groups its results per resolved
        /// PropertyDefinition. Constraint failures become constraint objects, and equivalence
        /// failures are kept at one per moniker.
        /// </summary>
        private static Dictionary<PropertyDefinition, PropertyComplianceFailures>
            GetPropertyComplianceFailures(Connection conn, String eclassId,
                IEntity entity, bool omitResultsWhenCompliancePending)
        {
            Dictionary<PropertyDefinition, PropertyComplianceFailures> failures =
                new Dictionary<PropertyDefinition, PropertyComplianceFailures>();

            // The server call takes an array, but only this entity's iteration id is sent.
            List<long> entityIds = new List<long> { entity.EntityIterationId };
            Autodesk.Connectivity.WebServices.PropCompFail[] vaultFailures =
                conn.WebServiceManager.PropertyService
                    .GetPropertyComplianceFailuresByEntityIds(eclassId,
                        entityIds.ToArray(), omitResultsWhenCompliancePending);
            // A null result from the service yields an empty dictionary.
            if (vaultFailures != null)
            {
                foreach (Autodesk.Connectivity.WebServices.PropCompFail propCompFail in
                    vaultFailures)
                {
                    PropertyDefinition pd =
                        conn.PropertyManager.GetPropertyDefinitionById(
                            propCompFail.PropDefId);
                    // Failures for definitions the property manager can't resolve are dropped.
                    if (pd == null)
                    {
                        continue;
                    }

                    // Several server entries for the same definition add to one shared
                    // PropertyComplianceFailures.
                    if (!failures.ContainsKey(pd))
                    {
                        failures[pd] =
                            new PropertyComplianceFailures(entity, pd);
                    }

                    if (propCompFail.PropConstrFailArray != null)
                    {
                        foreach (
                            Autodesk.Connectivity.WebServices.PropConstrFail
                            constraintFail in propCompFail.PropConstrFailArray)
                        {
                            // Passes EmptyCategory and id -1, and marks the value as server
                            // formatted, so it is parsed with the invariant culture.
                            PropertyConstraint propConstraint =
                                CreatePropertyConstraint(-1, pd,
                                    EntityCategory.EmptyCategory,
                                    (PropertyConstraintType)constraintFail.PropConstrFailTyp,
                                    constraintFail.Val, true);
                            failures[pd].ConstraintFailures
                                .Add(propConstraint);
                        }
                    }

                    // Deduplication uses a fresh, case-sensitive map for each server entry, so the
                    // same moniker under two entries is stored twice.
                    if (propCompFail.PropEquivFailArray != null)
                    {
                        Dictionary<string, PropertyComplianceFailures.EquivalenceFailure>
                            failed =
                                new Dictionary<string,
                                    PropertyComplianceFailures.EquivalenceFailure>();
                        foreach (
                            Autodesk.Connectivity.WebServices.PropEquivFail
                            equivFail in propCompFail.PropEquivFailArray)
                        {
                            // A repeated moniker adds no new failure; if its direction differs
                            // from the stored one, the stored failure becomes ReadWrite.
                            if (failed.ContainsKey(equivFail.Moniker))
                            {
                                if (failed[equivFail.Moniker].MappingDirection
                                    != (MappingDirection)equivFail.MapDirection)
                                {
                                    failed[equivFail.Moniker].MappingDirection =
                                        MappingDirection.ReadWrite;
                                }
                            }
                            else
                            {
                                // New failures map kCspToVaultMapDir to WriteToVault and every
                                // other server direction to WriteToContentSource.
                                PropertyComplianceFailures.EquivalenceFailure
                                    equivalenceFailure =
                                        new PropertyComplianceFailures.EquivalenceFailure(
                                            equivFail.Moniker,
                                            equivFail.MapDirection ==
                                            Autodesk.Connectivity.WebServices
                                                .MapDir.kCspToVaultMapDir
                                                ? MappingDirection
                                                    .WriteToVault
                                                : MappingDirection
                                                    .WriteToContentSource,
                                            equivFail.DispName,
                                            (PropertyDefinition.PropertyDataType)equivFail.ValTyp,
                                            equivFail.Val);

                                failures[pd].EquivalenceFailures
                                    .Add(equivalenceFailure);
                                failed[equivFail.Moniker] =
                                    equivalenceFailure;
                            }
                        }
                    }
                }
            }

            return failures;
        }

        /// <summary>
        /// Creates a property constraint object based on the input values
        /// </summary>
        /// <param name="id">Id of the Property Constraint</param>
        /// <param name="propDef">Property Definition for the constraint</param>
        /// <param name="entityCategory">Enitity Category for the constraint</param>
        /// <param name="constraintType">Constraint Type</param>
        /// <param name="constraintValue">Constraint Object value</param>
        /// <param name="serverFormattedData">
        ///  Specifies whether the 
        /// passed object value is server formatted
        /// </param>
        private static PropertyConstraint CreatePropertyConstraint(long id, PropertyDefinition propDef,
            EntityCategory entityCategory, PropertyConstraintType constraintType, object constraintValue,
            bool serverFormattedData)
        {
            // Returns null for a null category and for any constraint type the switch doesn't
            // cover.
            PropertyConstraint constraint = null;
            if (entityCategory == null)
                return constraint;

            long propId = propDef.Id;
            // Every case parses the value text with GetConstraintValueFromString, using the
            // matching constraint type, and passes the definition id.
            switch (constraintType)
            {
                case PropertyConstraintType.Case:
                    constraint = new CaseSensitivityConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(CaseSensitivityConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MaximumDate:
                    constraint = new MaximumDateConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MaximumDateConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MinimumDate:
                    constraint = new MinimumDateConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MinimumDateConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MaximumLength:
                    constraint = new MaximumLengthConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MaximumLengthConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MinimumLength:
                    constraint = new MinimumLengthConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MinimumLengthConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MaximumValue:
                    constraint = new MaximumValueConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MaximumValueConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.MinimumValue:
                    constraint = new MinimumValueConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(MinimumValueConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                case PropertyConstraintType.RequiresValue:
                    constraint = new RequiresValueConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(RequiresValueConstraint), serverFormattedData),
                        entityCategory, propId);
                    break;
                // Only the list-of-values constraint also receives the definition's value list.
                case PropertyConstraintType.EnforceListOfValues:
                    constraint = new EnforceListOfValuesConstraint(id, GetConstraintValueFromString(constraintValue.ToString(),
                            typeof(EnforceListOfValuesConstraint), serverFormattedData),
                        entityCategory, propId, propDef.ValueList);
                    break;
            }

            return constraint;
        }

        /// <summary>
        /// Turns constraint text into a typed value for the given constraint type; text that fails
        /// to parse is returned unchanged as a string. Empty or null text gives null.
        /// </summary>
        private static object GetConstraintValueFromString(string strValue, Type constraintType, bool serverFormattedData)
        {
            if (string.IsNullOrEmpty(strValue))
                return null;

            // Server-formatted text uses the invariant culture, so separators don't depend on the
            // client's locale.
            CultureInfo culture = serverFormattedData ? System.Globalization.CultureInfo.InvariantCulture : System.Globalization.CultureInfo.CurrentCulture;

            // Matches either the localized resource string exactly or the enum name
            // case-insensitively; anything else becomes CaseSensitivity.None.
            if (constraintType == typeof(CaseSensitivityConstraint))
            {
                if (strValue == Resource.CaseSensitivityConstraintValue_Upper || string.Compare(strValue, CaseSensitivityConstraint.CaseSensitivity.Upper.ToString(), true) == 0)
                    return CaseSensitivityConstraint.CaseSensitivity.Upper;
                else if (strValue == Resource.CaseSensitivityConstraintValue_Lower || string.Compare(strValue, CaseSensitivityConstraint.CaseSensitivity.Lower.ToString(), true) == 0)
                    return CaseSensitivityConstraint.CaseSensitivity.Lower;
                else if (strValue == Resource.CaseSensitivityConstraintValue_Name || string.Compare(strValue, CaseSensitivityConstraint.CaseSensitivity.Name.ToString(), true) == 0)
                    return CaseSensitivityConstraint.CaseSensitivity.Name;
                else if (strValue == Resource.CaseSensitivityConstraintValue_Sentence || string.Compare(strValue, CaseSensitivityConstraint.CaseSensitivity.Sentence.ToString(), true) == 0)
                    return CaseSensitivityConstraint.CaseSensitivity.Sentence;
                else
                    return CaseSensitivityConstraint.CaseSensitivity.None;
            }
            else if (constraintType == typeof(RequiresValueConstraint) || constraintType == typeof(EnforceListOfValuesConstraint))
            {
                // "true" or "False" become booleans; any other text is returned as the original
                // string.
                bool boolValue = true;
                return bool.TryParse(strValue, out boolValue) ? boolValue : (object)strValue;
            }
            else if (constraintType == typeof(MaximumDateConstraint) || constraintType == typeof(MinimumDateConstraint))
            {

                DateTime dateValue;
                // Server dates without a zone are read as UTC; client text is read as local time.
                var styles = serverFormattedData ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal;
                return DateTime.TryParse(strValue, culture, styles, out dateValue) ? dateValue : (object)strValue;
            }
            else if (constraintType == typeof(MaximumLengthConstraint) || constraintType == typeof(MinimumLengthConstraint))
            {
                int intValue;
                // NumberStyles.Any accepts thousands separators and currency symbols, so a value
                // like "1,000" in the invariant culture parses to 1000.
                return int.TryParse(strValue, NumberStyles.Any, culture, out intValue) ? intValue : (object)strValue;
            }
            else if (constraintType == typeof(MaximumValueConstraint) || constraintType == typeof(MinimumValueConstraint))
            {
                double doubleValue;
                // Example: "2.5" with the invariant culture gives 2.5 as a double; text that
                // doesn't parse comes back as the same string.
                return double.TryParse(strValue, NumberStyles.Any, culture, out doubleValue) ? doubleValue : (object)strValue;
            }

            // Constraint types not listed above keep the raw text.
            return strValue;
        }

        /// <summary>
        /// Extension on CompProp giving a culture-independent string for its value; null stays
        /// null.
        /// </summary>
        public static string ConvertValueToInvariantString(this CompProp prop)
        {
            object propValObj = prop.Val;
            if (propValObj == null)
                return null;
            // DateTime values are shifted to UTC before formatting; ToUniversalTime treats an
            // Unspecified kind as local time.
            if (propValObj is DateTime)
            {
                var asDate = (DateTime)propValObj;
                return asDate.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            }

            // Doubles use a period decimal separator, so 1.5 becomes "1.5" in every culture.
            if (propValObj is double)
                return ((double)propValObj).ToString(CultureInfo.InvariantCulture);

            // Every other type uses its own ToString, which may be culture-sensitive.
            return propValObj.ToString();
        }

        /// <summary>
        /// Returns the case-insensitive set of content source monikers stored on the file's latest
        /// content, limited to providers configured on this connection. Single throws unless the
        /// service returns exactly one entry for the master id.
        /// </summary>
        private static HashSet<string> GetFilePropertyList(Connection conn, long masterId)
        {
            // Get download ticket.
            ByteArray downloadTicket =
                conn.WebServiceManager.DocumentService.GetDownloadTicketsByMasterIds(
                        new long[] { masterId })
                    .Single();

            // Get list of file properties that are being maintained by content source providers.
            HashSet<string> fileProperties =
                new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The second argument is passed as true; a null result leaves the set empty, so every
            // moniker then counts as absent from the file.
            var propDefinitions =
                conn.WebServiceManager.FilestoreService
                    .GetContentSourcePropertyDefinitions(downloadTicket.Bytes, true);
            if (propDefinitions != null)
            {
                // Provider ids are collected once into a set so each property's provider check is
                // a constant-time lookup.
                HashSet<long> cspIds = new HashSet<long>(conn.ConfigurationManager
                    .GetContentSourceProviders().Select(t => t.Id));
                foreach (var propDef in propDefinitions)
                {
                    if (cspIds.Contains(propDef.CtntSrcId))
                    {
                        fileProperties.Add(propDef.Moniker);
                    }
                }
            }

            return fileProperties;
        }
    }
}
