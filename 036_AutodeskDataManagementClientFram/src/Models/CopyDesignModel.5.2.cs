/*
 * Manages name overrides on the definitions of a copy design and checks where their copies will
 * land. The public name-override methods first make sure a definition has copy info, copying it
 * when needed. Where the override must win, they switch it to the none numbering scheme, then
 * apply the name, all inside one begin/end events scope with each change in its own
 * modifying-action scope. Private helpers combine existing and copied definitions and references
 * and filter them by drawing design mode. The restriction finders report copies with no
 * destination, copies that collide in one folder, and names the server already holds when it
 * demands unique file names.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// A CopyDesignModel object provides an API for operating on a Copy Design object in
    /// Vault.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Sets the name override on all of the passed in definitions to the value that is associated
        /// with them in the given dictionary.
        /// </summary>
        /// <param name="defsNamesDict">Dictionary that is keyed on entities with the values the new override names for the respective entity.</param>
        public void SetCopiedDefinitionsNameOverride(Dictionary<IEntity, string> defsNamesDict)
        {
            if (defsNamesDict == null)
            {
                throw new ArgumentNullException("defsDestFoldersDict");
            }

            // Copies whose scheme is not the none scheme are collected here, so the scheme change
            // can be done as one batch and reported in one event after the loop.
            List<CopyDesignEntityDefinition> definitionsNeedingNumNoneScheme = new List<CopyDesignEntityDefinition>();
            // Pairs each copy with its requested name so the overrides can be applied last, after
            // every scheme change is done.
            List<Tuple<CopyDesignEntityDefinition, string>> nameOverrideDefs = new List<Tuple<CopyDesignEntityDefinition, string>>();

            using (new BeginEndEventsScoper(this))
            {
                // In this function we have a potential to write name overrides for definitions
                // that have auto numbering schemes.  In this case, we want to turn off the numbering scheme
                // and actually use the name override.
                //
                // Start by making sure we have copies of the definitions
                foreach (IEntity entity in defsNamesDict.Keys)
                {
                    // The definition is found by entity equality over AllDefinitions; the first
                    // match is used.
                    CopyDesignEntityDefinition def = this.AllDefinitions.FirstOrDefault((t => t.Entity.Equals(entity)));

                    string newName;
                    if (defsNamesDict.TryGetValue(entity, out newName))
                    {
                        // A definition that already has auto-copied info gets only a recalculation
                        // and is skipped. It never receives the requested name and never has its
                        // scheme changed.
                        if (def.AutoCopiedInfo != null)
                        {
                            using (this.ModifyingActionScoper())
                            {
                                // Already auto remapped, just redo calc.
                                def.CalculateAutoCopiedAndRequiresEditIfInvalid();
                                continue;
                            }
                        }

                        // copiedDef starts as the given definition. It is replaced by whatever
                        // CopyDefinition returns, and every later step works on that returned
                        // definition.
                        CopyDesignEntityDefinition copiedDef = def;

                        CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = def.CopyInfo;

                        if (copyInfo == null)
                        {
                            using (this.ModifyingActionScoper())
                            {
                                copiedDef = CopyDefinition(def);
                            }
                            copyInfo = copiedDef.CopyInfo;
                        }

                        if (copyInfo == null)
                        {
                            throw new NullReferenceException("copyInfo");
                        }

                        // Only copies not already on the none scheme are queued. A copy that is
                        // already there is renamed but does not appear in the scheme-change event.
                        if (copyInfo.NumberingScheme != m_noneNumberingScheme)
                        {
                            definitionsNeedingNumNoneScheme.Add(copiedDef);
                        }

                        nameOverrideDefs.Add(new Tuple<CopyDesignEntityDefinition, string>(copiedDef, newName));
                    }
                }

                // Runs after the loop, so each copy created above already exists before any scheme
                // is changed.
                using (this.ModifyingActionScoper())
                {
                    // Now we can set the numbering scheme
                    foreach (CopyDesignEntityDefinition copiedDef in definitionsNeedingNumNoneScheme)
                    {
                        SetDefinitionNumberingScheme(copiedDef, this.m_noneNumberingScheme);
                    }
                }

                using (this.ModifyingActionScoper())
                {
                    // Finally do the name overrides.
                    // This needs to happen last since it resets the numbering scheme (this is protection for security).
                    foreach (Tuple<CopyDesignEntityDefinition, string> nameOverrideDef in nameOverrideDefs)
                    {
                        nameOverrideDef.Item1.CopyInfo.SetNameOverride(nameOverrideDef.Item2);
                        // Each renamed definition is queued as a pending name-changed event, one
                        // per pair.
                        this.PendingEvent_DefinitionsNameChanged(nameOverrideDef.Item1);
                    }
                }
            }

            // DefinitionsNameAndSchemeChanged is raised only when at least one scheme was changed,
            // and only after the events scope has been disposed. Renames that needed no scheme
            // change raise only the pending name events.
            if (definitionsNeedingNumNoneScheme.Any())
            {
                if (this.DefinitionsNameAndSchemeChanged != null)
                {
                    this.DefinitionsNameAndSchemeChanged.Invoke(this, new CopyDesignDefinitionsEventArgs(definitionsNeedingNumNoneScheme));
                }
            }
        }

        /// <summary>
        /// Sets the name override on the given definition.
        /// </summary>
        /// <param name="definition">The definition to set the name override on.</param>
        /// <param name="newName">The new name that the copied file should have.</param>
        public void SetCopiedDefinitionsNameOverride(CopyDesignEntityDefinition definition, string newName)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // Stays null unless the scheme is changed, which lets the check after the scope decide
            // whether to raise the scheme event.
            CopyDesignDefinitionsEventArgs e = null;
            using (new BeginEndEventsScoper(this))
            {
                // In this function we have a potential to write a name override for definitions
                // that have auto numbering scheme.  In this case, we want to turn off the numbering scheme
                // and actually use the name override.
                //
                // Start by making sure we have a copy definitions and copy info
                CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = definition.CopyInfo;

                if (copyInfo == null)
                {
                    using (this.ModifyingActionScoper())
                    {
                        // From here on, definition refers to the copy returned by CopyDefinition,
                        // so the override and the events use the copy rather than the argument.
                        definition = CopyDefinition(definition);
                    }

                    copyInfo = definition.CopyInfo;
                }

                if (copyInfo == null)
                {
                    throw new NullReferenceException("copyInfo");
                }

                if (copyInfo.NumberingScheme != this.m_noneNumberingScheme)
                {
                    using (this.ModifyingActionScoper())
                    {
                        SetDefinitionNumberingScheme(definition, this.m_noneNumberingScheme);
                    }

                    // Built inside the scope but raised only after the scope closes, mirroring the
                    // dictionary overload.
                    e = new CopyDesignDefinitionsEventArgs(new CopyDesignEntityDefinition[] { definition });
                }

                using (this.ModifyingActionScoper())
                {
                    // Applied after the scheme change, the same order as in the dictionary
                    // overload.
                    copyInfo.SetNameOverride(newName);
                    this.PendingEvent_DefinitionsNameChanged(definition);
                }
            }

            if (e != null && this.DefinitionsNameAndSchemeChanged != null)
            {
                this.DefinitionsNameAndSchemeChanged.Invoke(this, e);
            }
        }

        /// <summary>
        /// Sets the name override on the given definition without changing the CopyInformation Numbering Scheme.
        /// </summary>
        /// <param name="definition">The definition to set the name override on.</param>
        /// <param name="newName">The new name that the copied file should have.</param>
        /// <param name="clearNewName">Should we clear the new name property.</param>
        public void SetCopiedDefinitionsNameOverrideWithoutChangeNumberingScheme(CopyDesignEntityDefinition definition, string newName, bool clearNewName = false)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }
            
            using (new BeginEndEventsScoper(this))
            {
                using (this.ModifyingActionScoper())
                {
                    CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = definition.CopyInfo;
                    
                    // Unlike the other overloads, this one never copies the definition; calling it
                    // on an uncopied definition is an error.
                    if(copyInfo == null)
                    {
                        throw new InvalidOperationException("Name override can only be set on a copied definition.");
                    }
                    
                    // When asked, NewName is cleared before the override is set. The numbering
                    // scheme is left untouched, so no scheme event is raised.
                    if(clearNewName)
                    {
                        definition.NewName = null;
                    }

                    copyInfo.SetNameOverride(newName);
                    this.PendingEvent_DefinitionsNameChanged(definition);
                }
            }
        }

        /// <summary>
        /// Values of the entity-to-existing-definition map, returned live rather than as a
        /// snapshot.
        /// </summary>
        private IEnumerable<CopyDesignEntityDefinition> ExistingDefinitions
        {
            get
            {
                return this.m_entityToExistingDefinitions.Values;
            }
        }

        /// <summary>
        /// Existing definitions minus those in the unreferenced set; evaluated lazily on each
        /// enumeration.
        /// </summary>
        private IEnumerable<CopyDesignEntityDefinition> ReferencedExistingDefintions
        {
            get
            {
                return ExistingDefinitions.Where(d => !this.m_unreferencedExistingDefinitions.Contains(d));
            }
        }

        /// <summary>
        /// Yields the same sequence as GetAllDefinitionsIncludingUnreferencedExistingDefinitions:
        /// all existing definitions followed by all copies.
        /// </summary>
        private IEnumerable<CopyDesignEntityDefinition> AllDefinitionsIncludingUnReferenced
        {
            get
            {
                return ExistingDefinitions.Concat(this.m_copiedDefinitions);
            }
        }

        private IEnumerable<IEntity> EntitiesToGatherFor
        {
            get
            {
                // ToList takes a snapshot, so later changes to the added entities or replacement
                // targets do not alter a sequence already returned.
                return m_addedEntities.Concat(m_replacementTargetEntities.Keys).ToList();
            }
        }

        private IEnumerable<CopyDesignEntityDefinition> GetCopiedDefinitionsForCurrentMode()
        {
            return FilterDefinitionsForCurrentMode(m_copiedDefinitions);
        }

        private IEnumerable<CopyDesignEntityDefinition> GetAllDefinitionsForCurrentMode()
        {
            IEnumerable<CopyDesignEntityDefinition> defs = GetAllReferencedDefinitions();
            return FilterDefinitionsForCurrentMode(defs);
        }

        private IEnumerable<CopyDesignEntityDefinition> GetAllReferencedDefinitions()
        {
            // Referenced existing definitions come first, then copies, so unreferenced existing
            // definitions are left out.
            return ReferencedExistingDefintions.Concat(m_copiedDefinitions);
        }

        private IEnumerable<CopyDesignEntityDefinition> GetAllDefinitionsIncludingUnreferencedExistingDefinitions()
        {
            return ExistingDefinitions.Concat(this.m_copiedDefinitions);
        }

        private IEnumerable<CopyDesignReference> GetAllReferencesForCurrentMode()
        {
            IEnumerable<CopyDesignReference> refs = GetAllReferences();
            return FilterReferencesForCurrentMode(refs);
        }

        private IEnumerable<CopyDesignReference> GetAllReferences()
        {
            // Root references are yielded before real references.
            return m_rootReferences.Concat(m_realReferences);
        }

        private IEnumerable<CopyDesignReference> FilterReferencesForCurrentMode(IEnumerable<CopyDesignReference> references)
        {
            return FilterReferencesForMode(references, this.m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignReference> FilterReferencesForMode(IEnumerable<CopyDesignReference> references, bool drawingDesignMode)
        {
            // Outside drawing design mode, drawing-only references are dropped. In drawing design
            // mode the input is returned unfiltered.
            if (!drawingDesignMode)
            {
                return references.Where(r => !IsReferenceForDrawingDesignModeOnly(r));
            }
            else
            {
                return references;
            }
        }

        private IEnumerable<CopyDesignEntityDefinition> FilterDefinitionsForCurrentMode(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            return FilterDefinitionsForMode(definitions, this.m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignEntityDefinition> FilterDefinitionsForMode(IEnumerable<CopyDesignEntityDefinition> definitions, bool drawingDesignMode)
        {
            // Same rule as for references: drawing-only definitions are hidden unless drawing
            // design mode is on.
            if (!drawingDesignMode)
            {
                return definitions.Where(d => !IsDefinitionForDrawingDesignModeOnly(d));
            }
            else
            {
                return definitions;
            }
        }

        private IEnumerable<CopyDesignRestriction> findMissingLocationRestrictions()
        {
            List<CopyDesignRestriction> results = new List<CopyDesignRestriction>();

            foreach (CopyDesignEntityDefinition cdd in CopiedDefinitions)
            {
                // Null and empty paths both count as missing, and the copy gets a restriction with
                // an empty third argument.
                if (string.IsNullOrEmpty(cdd.CopyInfo.DestinationFolderPath))
                {
                    CopyDesignRestriction r = new CopyDesignRestriction(cdd, Resource.CopyDesignMissingDestinationLocation, "");

                    results.Add(r);
                }
            }

            return results;
        }

        private IEnumerable<CopyDesignRestriction> findDuplicateLocationRestrictions()
        {
            // Find all duplicates in the targeted folder.  Pay attention to the name of a potential definition being added to existing definitions.
            List<CopyDesignRestriction> results = new List<CopyDesignRestriction>();

            // Keys compare without regard to case or culture, so "$/A/x.ipt" and "$/a/X.IPT" fall
            // into the same group.
            Dictionary<string, List<CopyDesignEntityDefinition>> foldersToTargetDefinitions = new Dictionary<string, List<CopyDesignEntityDefinition>>(StringComparer.InvariantCultureIgnoreCase);
            Dictionary<string, List<string>> foldersToExistingDefinitionNames = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
            // Copies in this set are still grouped by target key but add no name to the
            // duplicate-name check.
            IEnumerable<CopyDesignEntityDefinition> copiedDefsWithGeneratedNames = getCopiedDefinitionsWithGeneratedNames();

            // Only copies, auto-copied or edited definitions that are referenced are checked.
            // Those with no folder path are skipped below.
            foreach (CopyDesignEntityDefinition def in GetAllReferencedDefinitions().Where(t => t.IsCopy || t.IsAutoCopied() || t.IsEdited()))
            {
                if (!string.IsNullOrEmpty(def.FolderPath))
                {
                    // The key joins the folder with the entity's existing name, so definitions
                    // derived from the same entity into the same folder share one group.
                    string folderTargetPath = def.FolderPath + "/" + def.Entity.EntityName;
                    // This Add takes a single definition for a list-valued dictionary, so it
                    // gathers every definition that has the same key into one list.
                    foldersToTargetDefinitions.Add(folderTargetPath, def);

                    if (!copiedDefsWithGeneratedNames.Contains(def))
                    {
                        // The resulting name is the folder plus the definition's current Name,
                        // which can differ from the entity name once renamed.
                        string folderActualDefName = def.FolderPath + "/" + def.Name;
                        foldersToExistingDefinitionNames.Add(folderTargetPath, folderActualDefName);
                    }
                }
            }

            foreach (KeyValuePair<string, List<CopyDesignEntityDefinition>> foldersWithDefs in foldersToTargetDefinitions)
            {
                // A restriction is possible only when two or more definitions share a key, and it
                // is attached to the first one in that group.
                if (foldersWithDefs.Value.Count > 1)
                {
                    CopyDesignEntityDefinition def = foldersWithDefs.Value.First();

                    if (foldersToExistingDefinitionNames.ContainsKey(foldersWithDefs.Key))
                    {
                        // The names are grouped by exact string match. For example, two copies of
                        // "a.ipt" into "$/X" both yield "$/X/a.ipt" and get a restriction. If one
                        // is renamed "b.ipt", the names differ and nothing is reported.
                        bool duplicateNameInLocation = foldersToExistingDefinitionNames[foldersWithDefs.Key].GroupBy(x => x)
                               .Any(c => c.Count() > 1);

                        if (duplicateNameInLocation)
                        {
                            string restriction = string.Format(Resource.CopyDesignDuplicateObjectInLocation, def.FolderPath);
                            CopyDesignRestriction r = new CopyDesignRestriction(def, restriction, "");

                            results.Add(r);
                        }
                    }
                }
            }

            return results;
        }

        private IEnumerable<CopyDesignRestriction> validateFileNamesDontDuplicateOnServer(IEnumerable<CopyDesignEntityDefinition> defs)
        {
            Autodesk.Connectivity.WebServices.Folder[] excludedfolders;
            string[] excludedExts;

            List<CopyDesignRestriction> retVal = new List<CopyDesignRestriction>();

            string[] fileNamesToCopy = defs.Select(x => x.CopyInfo.Name).ToArray();

            // With no names to check, or no connection or web service manager, an empty list comes
            // back and the server is never queried.
            if (fileNamesToCopy == null || !fileNamesToCopy.Any())
                return retVal;

            if (m_connection == null || m_connection.WebServiceManager == null)
                return retVal;

            // All server checks run only when the server demands unique file names; otherwise the
            // result is empty.
            if (m_connection.WebServiceManager.DocumentService.GetUniqueFileNameRequired())
            {
                excludedfolders = GetUniqueFileNameExcludedFolders();
                excludedExts = GetUniqueFileNameExcludedExts();

                //Filter any file names with excluded extensions
                fileNamesToCopy = defs.Where(x => !DoesFileExtensionExistInGivenExtList(x.CopyInfo.Name, excludedExts))
                                               .Select(x => x.CopyInfo.Name)
                                               .ToArray();

                //Filter file names targetting an excluded folder
                fileNamesToCopy = defs.Where(x => fileNamesToCopy.Contains(x.CopyInfo.Name) && !DoesPathExistInGivenVaultFolders(x.CopyInfo.DestinationFolderPath, excludedfolders))
                                                .Select(x => x.CopyInfo.Name)
                                                .ToArray();

                if (fileNamesToCopy == null || fileNamesToCopy.Length <= 0)
                    return retVal;

                // The query uses the filtered names and the excluded folders, and returns an array
                // of path lists.
                Autodesk.Connectivity.WebServices.FilePathArray[] fileDups = GetDuplicatePathListByNames(fileNamesToCopy, excludedfolders);

                if (fileDups != null && fileDups.Any())
                {
                    // Each result is paired with the name at the same index. A non-empty path list
                    // adds one restriction, with the clashing server paths joined by new lines, on
                    // the first definition whose Name equals that name.
                    for (int i = 0; i < fileDups.Length; i++)
                    {
                        if (fileDups[i].FilePaths != null && fileDups[i].FilePaths.Any())
                        {
                            CopyDesignRestriction restriction = new CopyDesignRestriction(defs.First(def => def.Name == fileNamesToCopy[i]), string.Format(Resource.CopyDesignFileNameDuplicatedRestriction, string.Join(Environment.NewLine, fileDups[i].FilePaths.Select(x => x.Path))), "");
                            retVal.Add(restriction);
                        }
                    }
                }
            }

            return retVal;
        }

        private Connectivity.WebServices.Folder[] GetUniqueFileNameExcludedFolders()
        {
            Connectivity.WebServices.Folder[] excludedfolders = null;

            bool isExcludedFoldersAllowed = false;
            try
            {
                // A communication failure here is swallowed, leaving the flag false, so folder
                // exclusions are ignored instead of failing the check.
                isExcludedFoldersAllowed = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedFoldersAllowed();
            }
            catch (VaultServiceCommunicationException)
            {
                //if VaultServiceCommunicationException is thrown while GetUniqueFileNameExcludedFoldersAllowed, default to false.
            }

            if (isExcludedFoldersAllowed)
            {
                // Folders are fetched only when the server returns at least one id; otherwise the
                // method returns null, which the callers treat as no exclusions.
                long[] excludedfolderIds = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedFolders();

                if (excludedfolderIds != null && excludedfolderIds.Any())
                {
                    excludedfolders = m_connection.WebServiceManager.DocumentService.GetFoldersByIds(excludedfolderIds);
                }
            }
            return excludedfolders;
        }

        private static bool DoesPathExistInGivenVaultFolders(string path, Connectivity.WebServices.Folder[] excludedFolders)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(path) && excludedFolders != null && excludedFolders.Any())
            {
                string PATH_SEPERATOR = "/";
                // A trailing "/" is added to both sides before matching, so "$/Designs/" matches
                // "$/Designs/Lib/" but not "$/DesignsOld/".
                string pathWithSeparator = path.EndsWith(PATH_SEPERATOR) ? path : path + PATH_SEPERATOR;

                // Matching is a substring test: the path counts as excluded when any excluded
                // folder's text appears anywhere in it.
                retVal = excludedFolders
                            .Select(f => f.FullName.EndsWith(PATH_SEPERATOR) ? f.FullName : f.FullName + PATH_SEPERATOR)                    //Append trailing '/' if missing
                            .OrderBy(f => f.Length)                                                                                         //Sort based on length of path. We want to start with sort paths.                   
                            .Any(s => pathWithSeparator.Contains(s));                                                                       //Exists on Vault Excluded list.
            }
            return retVal;
        }

        private string[] GetUniqueFileNameExcludedExts()
        {
            // Starts as an empty array, so callers get no excluded extensions when the server
            // disallows them or the flag query fails.
            string[] excludedExts = new string[] { };

            bool isExcludedExtsAllowed = false;
            try
            {
                isExcludedExtsAllowed = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedExtsAllowed();
            }
            catch (VaultServiceCommunicationException)
            {
                //if VaultServiceCommunicationException is thrown while GetUniqueFileNameExcludedExtsAllowed, default to false.
            }

            if (isExcludedExtsAllowed)
            {
                excludedExts = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedExts();
            }

            return excludedExts;
        }
    }
}
