/*
 * Part of the copy-design model that checks where copies will land and manages the mode switches
 * that decide which references and definitions count. The duplicate checks group copied,
 * auto-copied or edited definitions by destination path. When the server requires unique file
 * names, they also ask the server for existing files with the planned names, skipping excluded
 * extensions and folders. The mode setters change a model flag inside a modifying-action scope,
 * and some of them reset the pending event queue. The drawing-design-mode helpers read cached
 * per-reference and per-definition flags, or work them out by walking parent references up to the
 * roots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ACW = Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using System.IO;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Returns at most one restriction per destination key, attached to the first definition
        /// grouped under that key, when two or more definitions target the same folder and entity
        /// name and their planned names collide.
        /// </summary>
        private IEnumerable<CopyDesignRestriction> findDuplicateLocationRestrictions()
        {
            var restrictions = new List<CopyDesignRestriction>();
            // Keys are FolderPath + "/" + the entity's current name, compared case-insensitively.
            // The Add overload used here takes one definition, so each key collects a list of
            // definitions.
            var filefolderDictionary = new Dictionary<string, List<CopyDesignEntityDefinition>>(StringComparer.InvariantCultureIgnoreCase);
            // Under the same key, this gathers the planned FolderPath + "/" + Name of definitions
            // whose names are not generated. Two definitions with generated names therefore never
            // raise this restriction.
            var filefolderNamesForNonCopyDefinitions = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);

            var copiedDefinitionsWithGeneratedNames = getCopiedDefinitionsWithGeneratedNames();
            var allDefinitions = from definition in this.GetAllReferencedDefinitions()
                                 where definition.IsCopy || definition.IsAutoCopied() || definition.IsEdited()
                                 select definition;
            foreach (var definition in allDefinitions)
            {
                // Definitions without a folder path are left out of both maps.
                if (!string.IsNullOrEmpty(definition.FolderPath))
                {
                    var filefolderName = definition.FolderPath + "/" + definition.Entity.EntityName;
                    filefolderDictionary.Add(filefolderName, definition);

                    if (!copiedDefinitionsWithGeneratedNames.Contains(definition))
                    {
                        var currentFilefolderNameForNonCopyDefinitions = definition.FolderPath + "/" + definition.Name;
                        filefolderNamesForNonCopyDefinitions.Add(filefolderName, currentFilefolderNameForNonCopyDefinitions);
                    }
                }
            }

            foreach (var filefolderDefinition in filefolderDictionary)
            {
                // Example: two definitions in "$/A" whose entity name is "x.ipt" and whose planned
                // Name is also "x.ipt" both get key "$/A/x.ipt". The names list becomes
                // ["$/A/x.ipt", "$/A/x.ipt"], so one restriction is added.
                if (filefolderDefinition.Value.Count > 1)
                {
                    var definition = filefolderDefinition.Value.First();
                    if (filefolderNamesForNonCopyDefinitions.ContainsKey(filefolderDefinition.Key))
                    {
                        // The grouping uses default string equality, so it is case-sensitive,
                        // unlike the dictionary keys.
                        bool foundDuplicateNames = filefolderNamesForNonCopyDefinitions[filefolderDefinition.Key].GroupBy(x => x).
                            Any(c => c.Count() > 1);
                        if (foundDuplicateNames)
                        {
                            string message = string.Format(Resource.CopyDesignDuplicateObjectInLocation, definition.FolderPath);
                            var restriction = new CopyDesignRestriction(definition, message);
                            restrictions.Add(restriction);
                        }
                    }
                }
            }
            return restrictions;
        }

        /// <summary>
        /// Returns one restriction for each planned file name that already exists on the server
        /// outside the excluded folders. It returns nothing when there are no definitions, no
        /// connection or web service manager, or the server does not require unique file names.
        /// </summary>
        private IEnumerable<CopyDesignRestriction> validateFileNamesDontDuplicateOnServer(IEnumerable<CopyDesignEntityDefinition> defs)
        {
            var restrictions = new List<CopyDesignRestriction>();
            string[] fileNamesToCopy = defs.Select(x => x.CopyInfo.Name).ToArray();
            if (fileNamesToCopy == null || !fileNamesToCopy.Any())
            {
                return restrictions;
            }
            if (m_connection == null || m_connection.WebServiceManager == null)
            {
                return restrictions;
            }

            if (m_connection.WebServiceManager.DocumentService.GetUniqueFileNameRequired())
            {
                ACW.Folder[] excludedfolders = GetUniqueFileNameExcludedFolders();
                string[] excludedExts = GetUniqueFileNameExcludedExts();

                // The first pass drops names whose extension is on the server's excluded list. The
                // second keeps only definitions whose destination folder lies outside every
                // excluded folder.
                fileNamesToCopy = defs.Where(x => !DoesFileExtensionExistInGivenExtList(x.CopyInfo.Name, excludedExts)).Select(x => x.CopyInfo.Name).ToArray();
                fileNamesToCopy = defs.Where(x => fileNamesToCopy.Contains(x.CopyInfo.Name) && !DoesPathExistInGivenVaultFolders(x.CopyInfo.DestinationFolderPath, excludedfolders)).Select(x => x.CopyInfo.Name).ToArray();
                if (fileNamesToCopy != null && fileNamesToCopy.Length > 0)
                {
                    // Results are read by position: entry i is paired with fileNamesToCopy[i]
                    // further down.
                    ACW.FilePathArray[] duplicateFiles = GetDuplicatePathListByNames(fileNamesToCopy, excludedfolders);

                    if (duplicateFiles != null && duplicateFiles.Any())
                    {
                        for (int i = 0; i < duplicateFiles.Length; i++)
                        {
                            if (duplicateFiles[i].FilePaths != null && duplicateFiles[i].FilePaths.Any())
                            {
                                // The restriction goes on the first definition whose Name equals
                                // the i-th name. Its message lists every conflicting server path,
                                // one per line.
                                var restriction = new CopyDesignRestriction
                                    (defs.First(def => def.Name == fileNamesToCopy[i]),
                                    string.Format(Resource.CopyDesignFileNameDuplicatedRestriction,
                                    string.Join(Environment.NewLine, duplicateFiles[i].FilePaths.Select(x => x.Path))));

                                restrictions.Add(restriction);
                            }
                        }

                    }
                }
            }
            return restrictions;
        }

        /// <summary>
        /// Returns null when the server does not allow folder exclusions, when it lists no excluded
        /// folder ids, or when the "allowed" query fails with a communication error.
        /// </summary>
        private ACW.Folder[] GetUniqueFileNameExcludedFolders()
        {
            ACW.Folder[] excludedfolders = null;
            var hasExcludedFoldersAllowed = false;
            // Only the "allowed" query is wrapped: a communication failure there counts as "not
            // allowed". Failures in the later id or folder lookups still propagate.
            try
            {
                hasExcludedFoldersAllowed = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedFoldersAllowed();
            }
            catch (ACW.VaultServiceCommunicationException)
            {
            }
            if (hasExcludedFoldersAllowed)
            {
                long[] excludedFoldersIds = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedFolders();
                if (excludedFoldersIds != null && excludedFoldersIds.Any())
                {
                    excludedfolders = m_connection.WebServiceManager.DocumentService.GetFoldersByIds(excludedFoldersIds);
                }
            }

            return excludedfolders;
        }

        /// <summary>
        /// False for an empty path, or for a null or empty folder list. Otherwise it is true when
        /// the path, with a trailing "/", contains any excluded folder name with a trailing "/".
        /// </summary>
        private static bool DoesPathExistInGivenVaultFolders(string path, ACW.Folder[] excludedFolders)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(path) && excludedFolders != null && excludedFolders.Any())
            {
                string PATH_SEPERATOR = "/";
                // The trailing separator stops partial name matches. Example: "$/D/Excluded/" does
                // not contain "$/D/Excl/", but "$/D/Excl/Sub/" does, so "$/D/Excl/Sub" is treated
                // as inside "$/D/Excl".
                string pathWithSeparator = path.EndsWith(PATH_SEPERATOR) ? path : (path + PATH_SEPERATOR);

                // The test is an ordinal, case-sensitive substring check, not a prefix check.
                // Sorting by length does not change the result of Any.
                retval = excludedFolders.Select(f => f.FullName.EndsWith(PATH_SEPERATOR) ? f.FullName : (f.FullName + PATH_SEPERATOR)).
                    OrderBy(f => f.Length).
                    Any(s => pathWithSeparator.Contains(s));
            }

            return retval;
        }

        /// <summary>
        /// Starts from an empty array, so callers get no exclusions when the server disallows them
        /// or the "allowed" query fails with a communication error.
        /// </summary>
        private string[] GetUniqueFileNameExcludedExts()
        {
            string[] excludedExts = new string[] { };
            var hasExcludedExts = false;
            try
            {
                hasExcludedExts = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedExtsAllowed();
            }
            catch (ACW.VaultServiceCommunicationException)
            {
            }
            if (hasExcludedExts)
            {
                excludedExts = m_connection.WebServiceManager.DocumentService.GetUniqueFileNameExcludedExts();
            }

            return excludedExts;
        }

        /// <summary>
        /// Path.GetExtension returns the extension with its leading dot, e.g. ".ipt" for
        /// "bolt.ipt". The match is exact, so list entries must use the same dot and case. It
        /// returns false for an empty name or a null or empty list.
        /// </summary>
        public static bool DoesFileExtensionExistInGivenExtList(string fileName, string[] extArray)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(fileName) && extArray != null && extArray.Any())
            {
                retval = extArray.Contains(Path.GetExtension(fileName));
            }

            return retval;
        }

        /// <summary>
        /// Asks the server for the latest paths of each name. It then strips paths inside excluded
        /// folders by replacing each result's FilePaths array in place, and keeps the array order
        /// so positions still match fileNames.
        /// </summary>
        private ACW.FilePathArray[] GetDuplicatePathListByNames(string[] fileNames, ACW.Folder[] excludedFolders)
        {
            ACW.FilePathArray[] duplicateFiles = m_connection.WebServiceManager.DocumentService.GetLatestFilePathsByNames(fileNames);
            foreach (ACW.FilePathArray pathArray in duplicateFiles)
            {
                if (pathArray != null && pathArray.FilePaths != null && pathArray.FilePaths.Any())
                {
                    var filesToCheck = pathArray.FilePaths.ToList();
                    // With a null excluded-folder list, DoesPathExistInGivenVaultFolders is always
                    // false, so nothing is removed.
                    filesToCheck.RemoveAll(f => DoesPathExistInGivenVaultFolders(f.Path, excludedFolders));
                    pathArray.FilePaths = filesToCheck.ToArray();
                }
            }
            return duplicateFiles;
        }

        private void SetDrawingDesignMode(bool drawingDesignMode)
        {
            // Returning early on an unchanged value avoids opening a modifying scope and clearing
            // the event queue for nothing.
            if (m_drawingDesignMode == drawingDesignMode)
            {
                return;
            }

            using (ModifyingActionScoper_())
            {
                // Set state.
                m_drawingDesignMode = drawingDesignMode;

                // Reset event queue.
                PendingEvent_Reset();
            }
        }
        /// <summary>
        /// Only stores the flag. Unlike the drawing and link modes, it queues no recalculation and
        /// does not reset events.
        /// </summary>
        private void SetAutomaticallyCopyParents(bool automaticallyCopyParents)
        {
            if (m_automaticallyCopyParents == automaticallyCopyParents)
            {
                return;
            }

            using (ModifyingActionScoper_())
            {
                // Set state.
                m_automaticallyCopyParents = automaticallyCopyParents;
            }
        }

        /// <summary>
        /// Stores the flag inside a modifying scope. An unchanged value returns early.
        /// </summary>
        private void SetRemoveBOMObject(bool removeBOM)
        {
            if (m_removeBOMObject == removeBOM)
            {
                return;
            }

            using (ModifyingActionScoper_())
            {
                m_removeBOMObject = removeBOM;
            }
        }
        /// <summary>
        /// Same pattern as SetRemoveBOMObject, for the parents flag.
        /// </summary>
        private void SetRemoveBOMObjectParents(bool removeBOM)
        {
            if (m_removeBOMObjectParents == removeBOM)
            {
                return;
            }

            using (ModifyingActionScoper_())
            {
                m_removeBOMObjectParents = removeBOM;
            }
        }

        /// <summary>
        /// Changing the link setting alters which definitions are auto-copied or need edits, so
        /// every definition is re-evaluated, including unreferenced existing ones.
        /// </summary>
        private void SetLinkDrawingsAndModel(bool linkDrawingsAndModel)
        {
            if (m_linkDrawingsAndModel == linkDrawingsAndModel)
            {
                return;
            }

            using (ModifyingActionScoper_())
            {
                m_linkDrawingsAndModel = linkDrawingsAndModel;

                var definitions = GetAllDefinitionsIncludingUnreferencedExistingDefinitions();
                // Everything is invalidated in a first pass before anything is recalculated, so no
                // definition is recomputed while another still holds a value from the old setting.
                foreach (var definition in definitions)
                {
                    definition.InvalidateAutoCopiedAndRequiresEdit();
                }
                foreach (var definition in definitions)
                {
                    definition.CalculateAutoCopiedAndRequiresEditIfInvalid();
                }

                // Reset event queue.
                PendingEvent_Reset();
            }
        }

        /// <summary>
        /// False for a definition with no parent references. Otherwise it is true only when
        /// filtering its parent references for the non-drawing mode leaves none, meaning every
        /// parent reference is drawing-design-mode only.
        /// </summary>
        private bool DetermineIfDefinitionIsDrawingDesignModeOnly(CopyDesignEntityDefinition definition)
        {
            var parentReferences = GetReferencesWithChildDefinition_(definition);

            if (!parentReferences.Any())
            {
                return false;
            }

            var nonDDMParentReferences = FilterReferencesForMode(parentReferences, false);
            return !nonDDMParentReferences.Any();
        }

        /// <summary>
        /// Reads the cached flag. A reference missing from the cache counts as not
        /// drawing-design-mode only.
        /// </summary>
        private bool IsReferenceForDrawingDesignModeOnly(CopyDesignReference reference)
        {
            if (!m_referencesToIsDDMOnly.ContainsKey(reference))
            {
                return false;
            }
            return m_referencesToIsDDMOnly[reference];
        }

        private bool IsDefinitionForDrawingDesignModeOnly(CopyDesignEntityDefinition definition)
        {
            if (!m_definitionsToIsDDMOnly.ContainsKey(definition))
            {
                return false;
            }
            return m_definitionsToIsDDMOnly[definition];
        }

        /// <summary>
        /// In drawing design mode every reference counts. Otherwise only references not flagged
        /// drawing-design-mode only count.
        /// </summary>
        private bool IsReferenceForCurrentMode(CopyDesignReference reference)
        {
            return m_drawingDesignMode || !IsReferenceForDrawingDesignModeOnly(reference);
        }

        private bool IsDefinitionForCurrentMode(CopyDesignEntityDefinition definition)
        {
            return m_drawingDesignMode || !IsDefinitionForDrawingDesignModeOnly(definition);
        }

        /// <summary>
        /// Starts the upward walk with a fresh visited set for each top-level query.
        /// </summary>
        private bool DetermineIfReferenceIsDrawingDesignModeOnly(CopyDesignReference reference)
        {
            var visitedDefinitions = new HashSet<CopyDesignEntityDefinition>();
            return DetermineIfReferenceIsDrawingDesignModeOnlyRecursive(reference, visitedDefinitions);
        }

        /// <summary>
        /// A reference is drawing-design-mode only when every path above it ends at a root
        /// reference to an entity that was not explicitly added. Example: root → drawing Dw (Dw not
        /// added) gives true, so Dw → part P is true as well. Root → added assembly A gives false,
        /// so A → P is false.
        /// </summary>
        private bool DetermineIfReferenceIsDrawingDesignModeOnlyRecursive(CopyDesignReference reference, HashSet<CopyDesignEntityDefinition> visitedDefinitions)
        {
            // A cached answer short-circuits the walk.
            var knownValue = IsDDMOnlyReferences_ReturnsNullForUnknown(reference);
            if (knownValue.HasValue)
            {
                return knownValue.Value;
            }

            var parentDefinition = reference.Parent;
            var childDefinition = reference.Child;

            // A parent already seen in this walk, through a cycle or through a second path, counts
            // as false. This keeps the recursion finite.
            if (parentDefinition != null && visitedDefinitions.Contains(parentDefinition))
            {
                return false;
            }

            // A null parent marks a root reference. It is drawing-design-mode only unless its
            // child's entity was explicitly added.
            if (parentDefinition == null)
            {
                if (m_addedEntities.Contains(childDefinition.Entity))
                {
                    return false;
                }
                return true;
            }


            // The visited set is shared across all branches of the walk. All over an empty
            // reference set returns true.
            visitedDefinitions.Add(parentDefinition);
            return GetReferencesWithChildDefinition_(parentDefinition).
                All(pr => DetermineIfReferenceIsDrawingDesignModeOnlyRecursive(pr, visitedDefinitions));
        }

        /// <summary>
        /// Gets a set of all the references where the specified definition is the child.  The set does not include child references to editted definitions.       
        /// </summary>
        private IEnumerable<CopyDesignReference> GetReferencesWithChildDefinition_(CopyDesignEntityDefinition definition)
        {
            // Get all references where this definition is the parent's child.
            // This does not include child references to editted definitions.
            HashSet<CopyDesignReference> references;
            // Callers get the stored set itself, or an empty sequence when the definition has no
            // entry.
            if (!m_definitionToReferencesWithChildDefinition.TryGetValue(definition, out references))
            {
                return Enumerable.Empty<CopyDesignReference>();
            }

            return references;
        }

        /// <summary>
        /// Filters the child references by the model's current drawing-design-mode flag.
        /// </summary>
        private IEnumerable<CopyDesignReference> GetReferencesWithChildDefinitionForCurrentMode(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithChildDefinition_ForMode(definition, m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignReference> GetReferencesWithChildDefinition_ForMode(CopyDesignEntityDefinition definition, bool drawingDesignMode)
        {
            var references = GetReferencesWithChildDefinition_(definition);

            return FilterReferencesForMode(references, drawingDesignMode);
        }

        /// <summary>
        /// Gets a set of all the references where the specified definition is the parent's original child.  The set includes all non-copied child references and references to editted definitions.
        /// </summary>
        private IEnumerable<CopyDesignReference> GetReferencesWithOriginalChildDefinition_(CopyDesignEntityDefinition definition)
        {
            // Get all references where this definition is the parent's original child.  This also includes
            // a reference to itself that is not yet part of a parent, which is the actual reference to the definition.
            // This includes non-copied child references and references to editted definitions.
            HashSet<CopyDesignReference> references;
            // Like GetReferencesWithChildDefinition_, this returns the stored set or an empty
            // sequence, but from the original-child map.
            if (!m_definitionToReferencesWithOriginalChildDefinition.TryGetValue(definition, out references))
            {
                return Enumerable.Empty<CopyDesignReference>();
            }

            return references;
        }

        /// <summary>
        /// Filters the original-child references by the model's current drawing-design-mode flag.
        /// </summary>
        private IEnumerable<CopyDesignReference> GetReferencesWithOriginalChildDefinitionForCurrentMode(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithOriginalChildDefinition_ForMode(definition, m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignReference> GetReferencesWithOriginalChildDefinition_ForMode(CopyDesignEntityDefinition definition, bool drawingDesignMode)
        {
            var references = GetReferencesWithOriginalChildDefinition_(definition);

            return FilterReferencesForMode(references, drawingDesignMode);
        }

        /// <summary>
        /// Both scopes wrap the change, so the stored folder and the queued destination-change
        /// event belong to one modifying action.
        /// </summary>
        private void SetDefaultDestinationFolder(Folder value)
        {
            using (BeginEndEventsScoper_())
            {
                using (ModifyingActionScoper_())
                {
                    m_defaultDestinationFolder = value;

                    // Update each copy's destination folder path only if it isn't overriden.
                    var definitionsToUpdate = from cd in GetCopiedDefinitionsForCurrentMode()
                                              where !cd.CopyInfo.IsDestinationFolderOverridden
                                              select cd;

                    PendingEvent_DefinitionsDestinationFolderChanged(definitionsToUpdate);
                }
            }
        }

        /// <summary>
        /// Applies the scheme one definition at a time. A non-copied definition throws partway
        /// through, and the definitions before it keep their new scheme.
        /// </summary>
        private void SetDefinitionsNumberingScheme_(IEnumerable<CopyDesignEntityDefinition> definitions, NumberingScheme numberingScheme)
        {
            foreach (var definition in definitions)
            {
                this.SetDefinitionNumberingScheme(definition, numberingScheme);
            }
        }

        /// <summary>
        /// Throws for a definition without copy info. An unchanged scheme returns without queuing a
        /// name-changed event.
        /// </summary>
        private void SetDefinitionNumberingScheme(CopyDesignEntityDefinition definition, NumberingScheme numberingScheme)
        {
            var copyInfo = definition.CopyInfo;
            if (copyInfo == null)
            {
                throw new InvalidOperationException("Numbering scheme can only be set on a copied definition.");
            }

            // No change.
            if (copyInfo.NumberingScheme == numberingScheme)
            {
                return;
            }

            copyInfo.NumberingScheme = numberingScheme;
            this.PendingEvent_DefinitionsNameChanged(definition);
        }

        /// <summary>
        /// Applies each definition's field values in dictionary order. An exception on one entry
        /// leaves earlier entries applied.
        /// </summary>
        private void SetCopiedDefinitionsNumberingSchemeFieldValues_(IDictionary<CopyDesignEntityDefinition, IDictionary<NumberingSchemeField, string>> definitionToFieldToValues)
        {
            foreach (var kvp in definitionToFieldToValues)
            {
                this.SetCopiedDefinitionsNumberingSchemeFieldValues_(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Throws for a definition without copy info. Unlike the scheme setter, it queues a
        /// name-changed event even if the values are unchanged.
        /// </summary>
        private void SetCopiedDefinitionsNumberingSchemeFieldValues_(CopyDesignEntityDefinition definition, IDictionary<NumberingSchemeField, string> fieldToValue)
        {
            var copyInfo = definition.CopyInfo;
            if (copyInfo == null)
            {
                throw new InvalidOperationException("Numbering scheme field values can only be set on a copied definition.");
            }

            copyInfo.SetNumberingSchemeFieldValues(fieldToValue);
            this.PendingEvent_DefinitionsNameChanged(definition);
        }

        /// <summary>
        /// Sets the same field to the same value on each definition in turn.
        /// </summary>
        private void SetCopiedDefinitionsNumberingSchemeFieldValue_(IEnumerable<CopyDesignEntityDefinition> definitions, NumberingSchemeField field, string value)
        {
            foreach (var definition in definitions)
            {
                this.SetCopiedDefinitionNumberingSchemeFieldValue(definition, field, value);
            }
        }
    }
}
