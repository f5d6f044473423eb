/*
 * Runs the pre-copy checks for a copy-design operation and merges the results of the parallel copy
 * work. The checks cover model-state property flags, folder creation and write rights, target
 * files that already exist, and source files that are missing, not the latest, or checked out.
 * Each check returns a list of CopyDesignRestriction for the caller to combine. The helpers share
 * m_connection for server and property lookups, CopiedDefinitions as the set of copies being made,
 * and m_entityToExistingDefinitions to map a source entity back to its definition. Other helpers
 * find the committed tip of checked-out files and point dependency links from factory members at
 * the break-link marker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Adds one restriction for each copied file whose first flag is true and whose second flag
        /// is explicitly false. If either property definition cannot be found, the check is skipped
        /// and the list comes back empty.
        /// </summary>
        private List<CopyDesignRestriction> PrecheckModelState()
        {
            List<CopyDesignRestriction> restrictions = new List<CopyDesignRestriction>();
            PropertyDefinition isModelStateProperty = GetHasModelStateProperty();
            PropertyDefinition isPropertyUpdatedProperty = GetIsTrueModelStateProperty();
            if (isModelStateProperty == null || isPropertyUpdatedProperty == null)
            {
                return restrictions;
            }

            foreach (CopyDesignEntityDefinition copiedDefinition in CopiedDefinitions)
            {
                FileIteration fileEntity = copiedDefinition.Entity as FileIteration;
                if (fileEntity != null)
                {
                    // The "as bool?" cast turns a missing or non-boolean value into null.
                    // GetValueOrDefault treats null as false, and "== false" on a null second flag
                    // is also false, so a file with model state true and a null updated flag gets
                    // no restriction.
                    bool? modelState = m_connection.PropertyManager.GetPropertyValue(fileEntity, isModelStateProperty, null) as bool?;
                    bool? isPropertyUpdated = m_connection.PropertyManager.GetPropertyValue(fileEntity, isPropertyUpdatedProperty, null) as bool?;
                    if (modelState.GetValueOrDefault() && isPropertyUpdated == false)
                    {
                        var restriction = new CopyDesignRestriction(copiedDefinition, Resource.CopyDesignModelStateNotUpdate, "");
                        restrictions.Add(restriction);
                    }
                }
            }
            return restrictions;
        }

        /// <summary>
        /// Produces two kinds of restriction. One general entry is added when some needed folder is
        /// missing and the role cannot create folders. One entry is added for each locked folder
        /// that a target would be written into or created under.
        /// </summary>
        private List<CopyDesignRestriction> FoldersPermissionsCheck(IEnumerable<FolderPathAbsolute> folderPaths)
        {
            var restrictions = new List<CopyDesignRestriction>();
            if (!folderPaths.Any())
            {
                return restrictions;
            }

            // Expands every requested path into all of its ancestors. The parent lookup further
            // down needs an entry for each parent, and sorting fixes the order that the
            // index-aligned server results follow.
            var uniquePaths = GetUniquePaths(folderPaths).ToList();
            uniquePaths.Sort();
            var folders = m_connection.WebServiceManager.DocumentService.FindFoldersByPaths(uniquePaths.ToArray());
            bool hasCreateFolderPermissions = true;
            // A folder with Id -1 marks a path that has no folder on the server yet.
            if (folders.Any(x => x.Id == -1))
            {
                // The folder entity class decides which permission name is checked, depending on
                // whether folders support categories.
                EntityClass folderClass = m_connection.ConfigurationManager.GetEntityClass("FLDR");
                try
                {
                    if (folderClass.SupportsCategories)
                    {
                        hasCreateFolderPermissions = m_connection.WebServiceManager.DocumentServiceExtensions.CheckRolePermissions(new[] { "AddFolderWithCategory" }).First();
                    }
                    else
                    {
                        hasCreateFolderPermissions = m_connection.WebServiceManager.DocumentService.CheckRolePermissions(new[] { "AddFolder" }).First();
                    }
                }
                catch
                {
                    // Any failure while checking permissions counts as lacking the right, so the
                    // check adds a restriction instead of aborting validation.
                    hasCreateFolderPermissions = false;
                }
                if (!hasCreateFolderPermissions)
                {
                    restrictions.Add(new CopyDesignRestriction(null, Resource.copyDesignFolderRestrictionMessage, Resource.CopyDesignFolderCreation));
                }
            }

            var existingFolders = new Dictionary<string, Autodesk.Connectivity.WebServices.Folder>();
            for (int idx = 0; idx < uniquePaths.Capacity; idx++)
            {
                existingFolders[uniquePaths[idx]] = folders[idx];
            }
            var folderPathsNames = folderPaths.Select(x => x.FullPath);
            // Keeps only the paths that were actually requested; the ancestor entries stay in
            // existingFolders purely for parent lookups.
            var existingUserFoldersOnly = existingFolders.Where(x => folderPathsNames.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
            // A set, so a locked parent shared by several new subfolders is reported only once.
            var foldersWithPermissionIssues = new HashSet<string>();
            foreach (var folder in existingUserFoldersOnly)
            {
                // For a folder that does not exist yet, the parent's lock is what matters because
                // the folder will be created there. Example: if "$/A/New" is missing, "$/A" is
                // checked, and "$/A" is reported when it is locked.
                if (existingFolders[folder.Key].Id == -1) // Not Existing
                {
                    int lastSlash = folder.Key.LastIndexOf('/');
                    string parentId = folder.Key.Remove(lastSlash);
                    if (existingFolders[parentId].Locked)
                    {
                        foldersWithPermissionIssues.Add(parentId);
                    }
                }
                else if (existingFolders[folder.Key].Locked)
                {
                    foldersWithPermissionIssues.Add(folder.Key);
                }
            }
            foreach (var folderName in foldersWithPermissionIssues)
            {
                restrictions.Add(new CopyDesignRestriction(null, string.Format(Resource.copyDesignFolderWriteRestrictionMessage, m_connection.UserName, folderName), Resource.CopyDesignFolderCreation));
            }
            return restrictions;
        }

        /// <summary>
        /// Splits each path on '/', skips empty segments, and adds every cumulative prefix.
        /// Example: "$/Designs/Parts/" yields "$", "$/Designs" and "$/Designs/Parts", and "$//A" is
        /// rejoined as "$/A". The set removes ancestors shared by several paths.
        /// </summary>
        private HashSet<string> GetUniquePaths(IEnumerable<FolderPathAbsolute> folderPaths)
        {
            var ret = new HashSet<string>();
            foreach (var path in folderPaths)
            {
                string currentPath = null;
                var pathSplit = path.FullPath.Split('/');
                if (pathSplit.Any())
                {
                    foreach (var s in pathSplit)
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            currentPath = currentPath == null ? s : currentPath + "/" + s;
                            ret.Add(currentPath);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs the actions in parallel, capped at NumberOfParallelThreadsToCopy. Cancellation is
        /// swallowed so that whatever results the actions already put into the bag still get
        /// merged; other exceptions from Parallel.Invoke propagate.
        /// </summary>
        private void ProcessActionsAndUpdateResult(List<Action> actions, CopyDesignResult result, ConcurrentBag<CopyDesignResult> copydesignResults, CancellationToken cancellationToken)
        {
            ParallelOptions options = new ParallelOptions { MaxDegreeOfParallelism = NumberOfParallelThreadsToCopy, CancellationToken = cancellationToken };

            try
            {
                Parallel.Invoke(options, actions.ToArray());
            }
            catch (OperationCanceledException)
            {

            }

            // Every partial result contributes its uploaded-entity mapping, but restrictions are
            // taken only from results whose status is Restrictions.
            foreach (var copydesignResult in copydesignResults)
            {
                result.AddUploadedEntity(copydesignResult.OriginalDefinitionToUploadedEntity);
                if (copydesignResult.Status == CopyDesignResult.CopyDesignStatus.Restrictions)
                {
                    result.AddRestriction(copydesignResult.Restrictions);
                }
            }
        }

        /// <summary>
        /// Looks at the numbering scheme of the child definition used to calculate this
        /// definition's name, not its own scheme. The result is true only for a
        /// ServerNumberingScheme with generated fields; a null CopyInfo or any other scheme type
        /// gives false.
        /// </summary>
        private bool IsGeneratedName(CopyDesignEntityDefinition definition)
        {
            var ns = definition.AutoCopiedInfo.ChildDefUsedToCalculateName.CopyInfo?.NumberingScheme as ServerNumberingScheme;

            return ns != null && ns.HasGeneratedFields();
        }

        /// <summary>
        /// Resolves entities by iteration id to their latest files and returns the dictionary's
        /// values, so the order follows that dictionary rather than the input.
        /// </summary>
        private IEnumerable<FileIteration> GetLatestFiles(IEnumerable<IEntity> entities)
        {
            var entityIterationIDs = entities.Select(f => f.EntityIterationId);
            return m_connection.FileManagerInternal.GetLatestFilesByIterationIds(entityIterationIDs).Values;
        }

        private IEnumerable<CopyDesignEntityDefinition> getCopiedDefinitionsWithFixedNames()
        {
            // The "!" applies to the nullable result, so a scheme with generated fields gives
            // false and a server scheme without them gives true. A non-server scheme gives null,
            // and "?? true" turns that into true, making this the exact complement of
            // getCopiedDefinitionsWithGeneratedNames.
            return CopiedDefinitions.Where(d => !(d.CopyInfo.NumberingScheme as ServerNumberingScheme)?.HasGeneratedFields()??true);
        }

        private IEnumerable<CopyDesignEntityDefinition> getCopiedDefinitionsWithGeneratedNames()
        {
            return CopiedDefinitions.Where(d => (d.CopyInfo.NumberingScheme as ServerNumberingScheme)?.HasGeneratedFields() ?? false);
        }

        // define targetDef -> GeneratedNameToCheck (if needed)
        private IEnumerable<CopyDesignRestriction> validateFilesDontExistOnServer(IEnumerable<CopyDesignEntityDefinition> defs, Dictionary<CopyDesignEntityDefinition, string> defToGeneratedName = null)
        {
            // Builds one target path per definition, preferring the generated name from the
            // dictionary over CopyInfo.Name. Example: FolderPath "$/A" and name "b.ipt" give
            // "$/A/b.ipt". Any latest file found at a path yields a restriction.
            var ret = new List<CopyDesignRestriction>();
            var filePaths = new List<string>();

            foreach (var def in defs)
            {
                var defName = defToGeneratedName != null && defToGeneratedName.ContainsKey(def) ? defToGeneratedName[def] : def.CopyInfo.Name;
                var path = def.FolderPath + "/" + defName;
                filePaths.Add(path);
            }

            // Skips the server call entirely when there are no definitions.
            if (filePaths.Any())
            {
                var files = m_connection.WebServiceManager.DocumentService.FindLatestFilesByPaths(filePaths.ToArray());
                for (int i = 0; i < files.Count(); i++)
                {
                    if (files[i].Id != -1)
                    {
                        var restriction = string.Format(Resource.CopyDesignFileExistsInVaultRestriction, filePaths[i]);
                        // Server results are matched to definitions by position, so defs is
                        // enumerated again with ElementAt in the same order used to build
                        // filePaths.
                        var result = new CopyDesignRestriction(defs.ElementAt(i), restriction, "");
                        ret.Add(result);
                    }
                }
            }

            return ret;
        }

        // Validates if all the entities in the array provided exist in the server, ensureLatest can be used to ensure the files are the latest available versions.
        private IEnumerable<CopyDesignRestriction> validateFilesExistOnServer(IEnumerable<IEntity> entities, bool ensureLatest)
        {
            var ret = new List<CopyDesignRestriction>();

            List<IEntity> restrictedByNonexistence;
            List<IEntity> restrictedByErrorAccessing;
            if (ensureLatest)
            {
                ValidateLatestFiles(entities, out restrictedByNonexistence, out restrictedByErrorAccessing);
            }
            else
            {
                ValidateHistoricalFiles(entities, out restrictedByNonexistence, out restrictedByErrorAccessing);
            }

            // Each reported entity must be a key in m_entityToExistingDefinitions. The message
            // uses the entity name of the original child whose master id matches the definition,
            // and falls back to the definition name when there are no copied references.
            if (restrictedByNonexistence.Any())
            {
                foreach (var entity in restrictedByNonexistence)
                {
                    var def = m_entityToExistingDefinitions[entity];
                    var children = GetCopiedListOfReferencesWithChildDefintion(def);
                    FileIteration file = null;

                    if (children.Any())
                    {
                        file = children.FirstOrDefault(cr => cr.OriginalChild.Entity.EntityMasterId == def.Entity.EntityMasterId).OriginalChild.Entity as FileIteration;
                    }

                    var restriction = string.Format(Resource.CopyDesignFileDoesNotExistInVaultRestriction, file != null ? file.EntityName : def.Name);
                    var result = new CopyDesignRestriction(def, restriction, def.Name);
                    ret.Add(result);
                }
            }

            // Only the latest-version check fills this list: it holds entities whose master exists
            // but whose iteration is not the latest one.
            if (restrictedByErrorAccessing.Any())
            {
                foreach (var entity in restrictedByErrorAccessing)
                {
                    var def = m_entityToExistingDefinitions[entity];
                    var restriction = string.Format(Resource.CopyDesignFileRetrievalRestriction, def.Name);
                    var result = new CopyDesignRestriction(def, restriction, def.Name);
                    ret.Add(result);
                }
            }

            return ret;
        }

        /// <summary>
        /// Starts by treating every entity as missing and removes each one whose master id returned
        /// a real file. If the latest iteration id differs from the entity's own, the entity is
        /// also flagged. Example: an entity at iteration 105 whose master's latest is 110 is
        /// removed from missing and added to errorAccessing.
        /// </summary>
        private void ValidateLatestFiles(IEnumerable<IEntity> entities, out List<IEntity> missingEntities, out List<IEntity> errorAccessingEntities)
        {
            var masterIDs = entities.Select(e => e.EntityMasterId);
            var files = m_connection.WebServiceManager.DocumentService.FindLatestFilesByMasterIds(masterIDs.ToArray());

            missingEntities = entities.ToList();
            errorAccessingEntities = new List<IEntity>();

            for (int idx = 0; idx < files.Count(); idx++)
            {
                if (files[idx].Id != -1)
                {
                    // With duplicate master ids, only the first matching entity is flagged and
                    // removed for each returned file.
                    var entity = entities.FirstOrDefault(e => e.EntityMasterId == files[idx].MasterId);
                    if (files[idx].Id != entity.EntityIterationId)
                        errorAccessingEntities.Add(entity);

                    missingEntities.Remove(entity);
                }
            }
        }

        /// <summary>
        /// Looks up the exact iterations by id and removes every entity matching a returned real
        /// file. errorAccessingEntities is always returned empty, so historical files are judged
        /// only on existence.
        /// </summary>
        private void ValidateHistoricalFiles(IEnumerable<IEntity> entities, out List<IEntity> missingEntities, out List<IEntity> errorAccessingEntities)
        {
            var revisionIDs = entities.Select(e => e.EntityIterationId);
            var files = m_connection.WebServiceManager.DocumentService.FindFilesByIds(revisionIDs.ToArray());

            missingEntities = entities.ToList();
            errorAccessingEntities = new List<IEntity>();

            for (int idx = 0; idx < files.Count(); idx++)
            {
                if (files[idx].Id != -1)
                {
                    missingEntities.RemoveAll(e => e.EntityIterationId == files[idx].Id);
                }
            }
        }

        /// <summary>
        /// Casts each entity to FileIteration and adds a restriction for each one that is checked
        /// out. The restriction carries the known definition when the entity is mapped, and null
        /// otherwise.
        /// </summary>
        private IEnumerable<CopyDesignRestriction> validateFileAvailabilityForEditing(IEnumerable<IEntity> entities)
        {
            var ret = new List<CopyDesignRestriction>();

            foreach (var entity in entities)
            {
                FileIteration file = entity as FileIteration;
                if (file.IsCheckedOut)
                {
                    var restriction = string.Format(Resource.CopyDesignFileAlreadyCheckedOutRestriction, file.EntityName);
                    var result = new CopyDesignRestriction(m_entityToExistingDefinitions.ContainsKey(entity) ? m_entityToExistingDefinitions[entity] : null, restriction, file.EntityName);
                    ret.Add(result);
                }
            }
            return ret;
        }

        /// <summary>
        /// Acts only when the file is a factory member and associations are given. Every dependency
        /// association gets BreakLinkString as its expected path as soon as any child reference of
        /// the definition is a factory design. The list's items are changed in place.
        /// </summary>
        private void BreakLinksToConfigurationFactory(FileIteration file, CopyDesignEntityDefinition def, ref List<FileAssocParam> fileAssociations)
        {
            if (CopyDesignUtils.IsFactoryMember((File)file) && fileAssociations != null)
            {
                foreach (var fileAssociation in fileAssociations)
                {
                    if (fileAssociation.Typ == AssociationType.Dependency && def.ChildReferences != null)
                    {
                        File child = null;
                        foreach (var childReference in def.ChildReferences)
                        {
                            child = (File)(childReference.Child.Entity as FileIteration);
                            if (child != null && CopyDesignUtils.IsFactoryDesign(child))
                            {
                                fileAssociation.ExpectedVaultPath = CopyDesignUtils.BreakLinkString;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the last checked-in version of a checked-out file as a new FileIteration.
        /// Returns null when the file is not checked out, the connection or service is missing, or
        /// the server returns nothing.
        /// </summary>
        private FileIteration GetCommittedTipFileIterationForCheckedOutFile(FileIteration file)
        {
            if (file != null && file.IsCheckedOut && m_connection != null && m_connection.WebServiceManager != null)
            {
                var tipFile = m_connection.WebServiceManager.DocumentService.GetFileByVersion(file.EntityMasterId, file.MaxCheckedInVersionNumber);
                if (tipFile != null)
                {
                    return new FileIteration(m_connection, tipFile);
                }
            }
            return null;
        }

        /// <summary>
        /// Collects committed tips keyed by master id, first from children of references that are
        /// neither copied nor removed, then from the children of the given associations. The first
        /// tip found for a master id wins.
        /// </summary>
        private Dictionary<long, FileIteration> GetCommittedTipFileIterationsForCheckedOutFiles(IEnumerable<CopyDesignReference> references, IEnumerable<FileRelationship> associationToBeProcessed)
        {
            var retVal = new Dictionary<long, FileIteration>();
            foreach (var reference in references)
            {
                if (reference.Status != CopyDesignReference.StatusEnum.Copy && reference.Status != CopyDesignReference.StatusEnum.Remove)
                {
                    FileIteration oldFile = reference.Child.Entity as FileIteration;
                    FileIteration committedTip = GetCommittedTipFileIterationForCheckedOutFile(oldFile);

                    if ((committedTip != null) && (!retVal.ContainsKey(oldFile.EntityMasterId)))
                    {
                        retVal.Add(oldFile.EntityMasterId, committedTip);
                    }
                }
            }

            if (associationToBeProcessed != null && associationToBeProcessed.Any())
            {
                foreach (var association in associationToBeProcessed)
                {
                    FileIteration oldFile = association.ChildFile;
                    FileIteration committedTip = GetCommittedTipFileIterationForCheckedOutFile(oldFile);

                    if ((committedTip != null) && (!retVal.ContainsKey(oldFile.EntityMasterId)))
                    {
                        retVal.Add(oldFile.EntityMasterId, committedTip);
                    }
                }
            }

            if (retVal.Any())
            {
                // Loads parent folders for all tips in a single batch call, and only when at least
                // one tip was found.
                m_connection.FileManager.LoadParentFolders(retVal.Values);
            }
            return retVal;
        }
    }
}
