/*
 * Validates a copy-design request and then writes the copies and edits to the vault, turning every
 * problem it finds into a restriction on a CopyDesignResult instead of throwing. Copy runs a chain
 * of validation stages, and each later stage runs only while the result's status is not
 * Restrictions. It then generates numbered file names per numbering scheme and creates the
 * destination folders before any file is written. Finally it topologically sorts the reference
 * graph, runs copy or edit actions level by level, and re-establishes removed circular edges in a
 * last pass. Progress, cancellation and the completion callbacks are handled around that flow.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    using Autodesk.Connectivity.WebServices;
    using Autodesk.DataManagement.Client.Framework.Algorithms;
    using Autodesk.DataManagement.Client.Framework.Currency;
    using static Autodesk.DataManagement.Client.Framework.Library;
    using Autodesk.DataManagement.Client.Framework.Vault;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
    using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal;
    using Autodesk.DataManagement.Client.Framework.Vault.Results;
    using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
    using Autodesk.DataManagement.Client.Framework.Vault.Settings;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Autodesk.DataManagement.Client.Framework.Interfaces;
    using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

    public sealed partial class CopyDesignModel
    {
        // Methods
        /// <summary>
        /// The copy method
        /// </summary>
        /// <param name="cancellationToken">CancellationToken used to cancel the operation</param>
        /// <param name="progressReporter">IProgressReporter object created by the caller</param>
        public CopyDesignResult Copy(CancellationToken cancellationToken, IProgressReporter progressReporter)
        {
            // Starts empty; restrictions are added as stages run, and the result's status decides
            // whether later stages run.
            CopyDesignResult result = new CopyDesignResult();

            // Union removes definitions that appear in both the copied and the auto-copied sets,
            // so each definition is processed once in the loops below.
            var allDefinitions = CopiedDefinitions.Union(AutoCopiedDefinitions).ToArray();
            // The `as` cast turns any entity that is not a FileIteration into a null entry rather
            // than failing.
            var copiedFiles = allDefinitions.Select(def => def.Entity as FileIteration).ToList();
            var editedFiles = EditedDefinitions.Select(def => def.Entity as FileIteration).ToList();
            // With nothing copied and nothing edited, the empty result is returned at once, and
            // neither CopyEndAction nor ActionCompleted is raised.
            if (!copiedFiles.Any() && !editedFiles.Any())
            {
                return result;
            }
            
            // Everything inside this try, including cancellation via ThrowIfCancellationRequested,
            // ends in the catch below, which records a restriction, so Copy itself does not throw
            // for these failures.
            try
            {
                var entitiesToValidateOnServer = new List<IEntity>();
                entitiesToValidateOnServer.AddRange(copiedFiles);
                entitiesToValidateOnServer.AddRange(editedFiles);
                entitiesToValidateOnServer.AddRange(m_replacementTargetEntities.Keys.ToList());
                // Distinct keeps a file that is both copied and edited, or that is also a
                // replacement target, from being validated, BOM-loaded or looked up twice.
                entitiesToValidateOnServer = entitiesToValidateOnServer.Distinct().ToList();

                // When pre-check validation is off, none of the server checks in this block run,
                // and the code goes straight to name generation.
                if (PerformPreCheckValidation)
                {
                    // The progress reporter is optional; every report is guarded by a null check.
                    if (progressReporter != null)
                    {
                        progressReporter.ReportProgress(Resource.copyDesignProgressBarAnalyzingData);
                    }

                    // Cancellation is checked between stages; the OperationCanceledException it
                    // throws is caught by the outer catch and becomes a restriction.
                    cancellationToken.ThrowIfCancellationRequested();

                    // The second argument is true only when the gathering options carry no
                    // revision settings.
                    foreach (var restriction in validateFilesExistOnServer(entitiesToValidateOnServer, m_gatheringOptions.RevisionSettings == null))
                    {
                        result.AddRestriction(restriction);
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                    {
                        // Cleared on every call, so associations gathered by an earlier run never
                        // leak into this one; if no regathering happens it stays null and is
                        // passed as null further down.
                        m_regatheredAssociationsToIncludeLibAndAttachments = null;
                        // Regathering is needed only when the original gathering left out
                        // attachments or library contents, or when a cloaked entity is present.
                        if (!m_gatheringOptions.IncludeAttachments || !m_gatheringOptions.IncludeLibraryContents || HasCloakedEntity)
                        {
                            IFileManagerInternal fileManager = m_connection.FileManagerInternal;

                            // Asks only for the direct children (no recursion) and turns on just
                            // the categories that were excluded before, or both when something is
                            // cloaked. Example: IncludeAttachments false, IncludeLibraryContents
                            // true, no cloaked entity gives attachments on, library contents off.
                            var includeLibraryContents = new FileRelationshipGatheringSettings()
                            {
                                VersionGatheringOption = m_gatheringOptions.VersionGatheringOption,
                                ReleaseBiased = m_gatheringOptions.ReleaseBiased,
                                DateBiased = m_gatheringOptions.DateBiased,
                                IncludeChildren = true,
                                RecurseChildren = false,
                                IncludeAttachments = !m_gatheringOptions.IncludeAttachments || HasCloakedEntity,
                                IncludeLibraryContents = !m_gatheringOptions.IncludeLibraryContents || HasCloakedEntity,
                                IncludeHiddenEntities = true,
                                IncludeRelatedDocumentation = false,
                            };

                            // This is needed to ensure that if we regather associations that we return the library contents and attachments.
                            var entityIterationIds = entitiesToValidateOnServer.Select(entity => entity.EntityIterationId);
                            // The iteration ids come from the deduplicated validation list, so
                            // copied, edited and replacement-target files are all covered.
                            m_regatheredAssociationsToIncludeLibAndAttachments = fileManager.GetFileAssociations(entityIterationIds, includeLibraryContents);
                            // Drops associations whose parent file is cloaked; the flag passed is
                            // true for non-attachment associations and false for attachments.
                            m_regatheredAssociationsToIncludeLibAndAttachments = m_regatheredAssociationsToIncludeLibAndAttachments.Where(assoc => !UploadAndCopyDesignUtil.IsCloaked(assoc.ParentFile, !assoc.IsAttachment));
                            if (!m_gatheringOptions.IncludeAttachments && RemoveAttachments)
                            {
                                // When attachments were excluded by the caller and
                                // RemoveAttachments is set, only associations carrying a non-empty
                                // RefId are kept.
                                m_regatheredAssociationsToIncludeLibAndAttachments = m_regatheredAssociationsToIncludeLibAndAttachments.Where(assoc => !string.IsNullOrEmpty(assoc.RefId));
                            }
                            var associatedFileIterations = m_regatheredAssociationsToIncludeLibAndAttachments.Select(assoc => assoc.ChildFile);
                            // Loads the parent folders of every child file in the regathered
                            // associations.
                            m_connection.FileManager.LoadParentFolders(associatedFileIterations);
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // evaluate editable files from the checked out files that were files gathered so far
                    // collect the editable files because we want to resolve the references.
                    if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                    {
                        // Files that are also being copied are excluded, so only files edited in
                        // place are checked for edit availability.
                        foreach (var restriction in validateFileAvailabilityForEditing(editedFiles.Except(copiedFiles)))
                        {
                            result.AddRestriction(restriction);
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                    {
                        // The two location validators run in this order, with a cancellation check
                        // after each one.
                        Func<IEnumerable<CopyDesignRestriction>>[] validateActions =
                        {
                             findMissingLocationRestrictions, findDuplicateLocationRestrictions
                        };

                        foreach(Func<IEnumerable<CopyDesignRestriction>> validateProc in validateActions)
                        {
                            foreach (var restriction in validateProc())
                            {
                                result.AddRestriction(restriction);
                            }

                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                    {
                        // Definitions whose names are fixed are checked first for existing files
                        // on the server, then for name duplication; generated names are checked
                        // separately once they exist.
                        foreach (var restriction in validateFilesDontExistOnServer(getCopiedDefinitionsWithFixedNames()))
                        {
                            result.AddRestriction(restriction);
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                    {
                        foreach (var restriction in validateFileNamesDontDuplicateOnServer(getCopiedDefinitionsWithFixedNames()))
                        {
                            result.AddRestriction(restriction);
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                // Maps each definition to its server-generated name; it stays empty when there are
                // restrictions or no definitions use generated names, and later lookups then fall
                // back to the original name.
                var copiedDefinitionsWithNewNames = new Dictionary<CopyDesignEntityDefinition, string>();

                if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                {
                    // Only definitions that take a generated name go to the server; the rest keep
                    // the name already on the definition.
                    IEnumerable<CopyDesignEntityDefinition> copiedDefinitionsWithGeneratedNames = getCopiedDefinitionsWithGeneratedNames();
                    if (copiedDefinitionsWithGeneratedNames.Any())
                    {
                        // Fire a request to generate file names
                        IEnumerable<CopyDesignEntityDefinition> remainingCopiedDefinitionsWithGeneratedNames = copiedDefinitionsWithGeneratedNames;
                        // Each pass takes the scheme of the first remaining definition, handles
                        // every definition with that scheme in one server call, then removes them
                        // with Except. Example: A and C on scheme 5 and B on scheme 7 give two
                        // calls, {A, C} then {B}.
                        while (remainingCopiedDefinitionsWithGeneratedNames.Any())
                        {
                            // Safe to index because the loop condition just confirmed at least one
                            // definition remains.
                            long schemeId = remainingCopiedDefinitionsWithGeneratedNames.ElementAt(0).CopyInfo.NumberingScheme.ID;
                            // Get all copied definitions that use the same scheme as the first one
                            IEnumerable<CopyDesignEntityDefinition> copiedDefinitionsWithSameScheme = remainingCopiedDefinitionsWithGeneratedNames.Where(definition => definition.CopyInfo.NumberingScheme.ID == schemeId);

                            // The two lists are filled in the same order, one entry per
                            // definition: the scheme id repeated and that definition's ordered
                            // free-text fields.
                            var numberingSchemeIds = new List<long>();
                            var freeTextFieldsForNamingConvention = new List<StringArray>();

                            //
                            // Build a list of schemes and free text fields to process
                            //
                            foreach (var definition in copiedDefinitionsWithSameScheme)
                            {
                                // Use the current numbering scheme for called used to store numbering schemes
                                numberingSchemeIds.Add(definition.CopyInfo.NumberingScheme.ID);

                                // Conversion of Free Text fields from IEnumerable<string> to StringArray[] for the EDM API
                                IEnumerable<string> orderedFreeTextFields = definition.CopyInfo.OrderedFreeTextFields;

                                // Each definition gets its own StringArray, so the free-text
                                // fields line up by index with the numbering scheme ids.
                                StringArray stringArray = new StringArray();
                                stringArray.Items = orderedFreeTextFields.ToArray();
                                freeTextFieldsForNamingConvention.Add(stringArray);
                            }

                            //
                            // Process all the filenames as a group based on the current scheme
                            //
                            var documentSvc = m_connection.WebServiceManager.DocumentService;
                            // The returned names are matched to definitions by position, so index
                            // i belongs to the i-th definition of this scheme group.
                            string[] generatedFileNames = documentSvc.GenerateFileNumbers(numberingSchemeIds.ToArray(), freeTextFieldsForNamingConvention.ToArray());

                            //
                            // Assigned the processed name, remove the current set of processed definitions, and repeat until complete
                            //
                            List<CopyDesignEntityDefinition> processedDefintions = new List<CopyDesignEntityDefinition>(copiedDefinitionsWithSameScheme);
                            // processedDefintions enumerates the same filtered sequence used to
                            // build the request arrays, which keeps each generated name on its
                            // definition.
                            for (int i = 0; i < processedDefintions.Count; i++)
                            {
                                // GetExtension includes the dot, so a generated "100023" for
                                // "bracket.ipt" becomes "100023.ipt"; a source with no extension
                                // gets the bare generated name.
                                string fileExtension = System.IO.Path.GetExtension(processedDefintions[i].Name);
                                copiedDefinitionsWithNewNames[processedDefintions[i]] = generatedFileNames[i] + fileExtension;
                            }

                            //
                            // Process the next set
                            //
                            remainingCopiedDefinitionsWithGeneratedNames = remainingCopiedDefinitionsWithGeneratedNames.Except(copiedDefinitionsWithSameScheme);
                        }
                        
                        // confirm generated file names truly don't exist on the server
                        foreach (var restriction in validateFilesDontExistOnServer(copiedDefinitionsWithGeneratedNames, copiedDefinitionsWithNewNames))
                        {
                            // Generated names are checked against the server using the new-name
                            // map, so a number that already exists as a file becomes a
                            // restriction.
                            result.AddRestriction(restriction);
                        }
                    }

                    // Folder creation is the next stage and has side effects on the server, so
                    // cancellation is checked before it starts.
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // We must make the folders ahead of time because we do not want to create this folder in the transaction
                // just in case the transaction fails.
                IDictionary<FolderPathAbsolute, Folder> folderDictionary = null;
                // Folders are created here, outside the copy actions, so a failure in the actions
                // cannot leave folder creation half done inside them.
                if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Any failure while ensuring folders is reduced to one folder-creation
                    // restriction, and folderDictionary then stays null.
                    try
                    {
                        // The HashSet means each destination path is requested only once, however
                        // many definitions share it.
                        HashSet<FolderPathAbsolute> destinationFolders = new HashSet<FolderPathAbsolute>();
                        foreach (var definition in allDefinitions)
                        {
                            destinationFolders.Add(new FolderPathAbsolute(definition.FolderPath));
                        }

                        // The returned map from path to folder is used later to set each copied
                        // file's parent folder.
                        IDictionary<FolderPathAbsolute, Folder> pathToFolderMap = m_connection.FolderManager.EnsureFolderPathsExist(destinationFolders, progressReporter);
                        folderDictionary = pathToFolderMap;
                    }
                    catch
                    {
                        result.AddRestriction(new CopyDesignRestriction(null, Resource.copyDesignFolderRestrictionMessage, Resource.CopyDesignFolderCreation));
                        // A cancellation during folder creation is rethrown here and ends in the
                        // outer catch.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                {
                    // Root references without a child definition are ignored.
                    IEnumerable<CopyDesignEntityDefinition> curRoots = m_rootReferences.Select(reference => reference.Child).Where(def => def != null);
                    if (curRoots.Any())
                    {
                        IEnumerable<CopyDesignEntityDefinition> problemDefinitions = null;
                        // If any root has revision number 0, duplicates are the roots sharing both
                        // numbering scheme id and new name; otherwise they are the roots sharing
                        // folder path plus new name.
                        if (curRoots.Any(definition => definition.RevisionNumber == 0))
                        {
                            // Every member of a duplicate group is returned, so two clashing roots
                            // produce two restrictions.
                            problemDefinitions = curRoots.GroupBy(definition => new { definition.CopyInfo.NumberingScheme.ID, definition.NewName }).Where(group => group.Count() > 1).SelectMany(group => group);
                        }
                        else
                        {
                            // group up all location dependent root copied definitions by their new name, if any groups defined by a name
                            // are greater then one count then we have duplicates
                            problemDefinitions = curRoots.GroupBy(definition => { return definition.FolderPath + "/" + definition.NewName; }).Where(group => group.Count() > 1).SelectMany(group => group);
                        }

                        if (problemDefinitions != null && problemDefinitions.Any())
                        {
                            foreach (CopyDesignEntityDefinition problemDef in problemDefinitions)
                            {
                                // The message shows the original Name in the folder, not the
                                // clashing NewName.
                                string message = string.Format(Resource.CopyDesignDuplicateObjectInLocation, problemDef.FolderPath + "/" + problemDef.Name);
                                // Since this restriction is applied to multiple entities we cannot populate the restriction with a single entity
                                var restriction = new CopyDesignRestriction(problemDef, message);
                                result.AddRestriction(restriction);
                            }
                        }
                    }
                }

                // This check and the RefId check below run even when earlier stages already added
                // restrictions, so all such problems are reported together.
                foreach (CopyDesignEntityDefinition definition in allDefinitions)
                {
                    // Any name without an extension gets its own restriction.
                    if (!Path.HasExtension(definition.Name))
                    {
                        var restriction = new CopyDesignRestriction(definition, Resource.CopyDesignFileNoExtension);
                        result.AddRestriction(restriction);
                    }
                }
                
                // Groups, per definition, the child file relationships that have no RefId, so each
                // definition yields one restriction listing all of them.
                var noReferenceForAssociationsCopyDef = new Dictionary<CopyDesignEntityDefinition, List<FileRelationship>>();

                foreach (var copyDef in allDefinitions)
                {
                    foreach (var curChild in copyDef.ChildReferences)
                    {
                        // Children marked for removal and attachments are skipped; a missing RefId
                        // matters only for the remaining references.
                        if (curChild.Status == CopyDesignReference.StatusEnum.Remove || curChild.IsAttachment)
                            continue;
                        var fileAssoc = curChild.EntityRelationship as FileRelationship;
                        // Non-file relationships and relationships that already carry a RefId are
                        // skipped.
                        if (fileAssoc == null || !string.IsNullOrEmpty(fileAssoc.RefId))
                            continue;

                        // The first offending child creates the list for that definition; later
                        // ones are appended to it.
                        if (!noReferenceForAssociationsCopyDef.ContainsKey(copyDef))
                        {
                            noReferenceForAssociationsCopyDef[copyDef] = new List<FileRelationship>();
                            noReferenceForAssociationsCopyDef[copyDef].Add(fileAssoc);
                        }
                        else
                            noReferenceForAssociationsCopyDef[copyDef].Add(fileAssoc);
                    }
                }

                foreach (KeyValuePair<CopyDesignEntityDefinition, List<FileRelationship>> messageData in noReferenceForAssociationsCopyDef)
                {
                    // The leading blank line puts the child names under the message text, one name
                    // per line.
                    System.Text.StringBuilder attachmentsAsText = new System.Text.StringBuilder();
                    attachmentsAsText.AppendLine();
                    foreach (FileRelationship association in messageData.Value)
                    {
                        attachmentsAsText.AppendLine(association.ChildFile.EntityName);
                    }

                    // The restriction text is the resource message followed directly by the list
                    // of child file names.
                    var restriction = new CopyDesignRestriction(messageData.Key, Resource.FileRestrictNoRefId + attachmentsAsText.ToString());
                    result.AddRestriction(restriction);
                }
                
                // If validation succeeded (no failing restrictions), then gather the bulk of the information needed to copy the
                // design and autocopy specified files. Construct a graph in the process. The graph writes edges from parents to children.
                if (result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
                {
                    // The graph is built from the root references, with edges running from parents
                    // to children.
                    var graph = new Graph<CopyDesignEntityDefinition>();
                    var rootDefinitions = m_rootReferences.Select(reference => reference.Child);
                    PopulateGraph(m_rootReferences, graph);

                    var topologicalSorter = new TopologicalGraphSort<CopyDesignEntityDefinition>(graph);
                    // The sort returns levels of definitions; the edges it lists as removed are
                    // not part of the levels and are handled in the final establish pass.
                    var levelsFromTopologicalSort = topologicalSorter.Sort(rootDefinitions);
                    var removedEdges = topologicalSorter.RemovedEdges;

                    Dictionary<long, long> serverIdentifiers = null;
                    string propertyMapOptions = null;
                    Dictionary<FileIteration, ByteArray> downloadTicketArrayMap = null;
                    Dictionary<FileIteration, BOM> bomFiles = null;
                    IDictionary<long, long> originalDefinitionsToOriginalIdMap = null;
                    // All server reads needed for the write phase happen inside this scope, which
                    // is disposed before any file is written.
                    using (var replication = new Internal.IgnoreReplicationLagScope(m_connection.WebServiceManager))
                    {
                        // get BOM and BOM comp
                        downloadTicketArrayMap = copiedFiles.GetDownloadTickets(m_connection);
                        List<FileIteration> fileIterationEntities = new List<FileIteration>();
                        foreach (var entity in entitiesToValidateOnServer)
                        {
                            // The `as` cast leaves null entries for entities that are not file
                            // iterations.
                            fileIterationEntities.Add(entity as FileIteration);
                        }

                        bomFiles = fileIterationEntities.GetBOM(m_connection);

                        // Maps each copied file's iteration id to its content-source id; files
                        // missing from it later get an original master id of 0.
                        originalDefinitionsToOriginalIdMap = copiedFiles.GetContentSourceIds(m_connection);


                        // cache out committed tip file iterations for checked out files
                        m_masterIdToCommittedTipVersionsOfCheckedOutEntities = GetCommittedTipFileIterationsForCheckedOutFiles(GetAllReferences(), m_regatheredAssociationsToIncludeLibAndAttachments);


                        // evaluate updated rule condition criteria for candidates if they exist.
                        EvaluateRuleConditionCriteria(copiedFiles);

                        // Server ids and the date-mapping option are loaded only when the sort
                        // produced levels; otherwise serverIdentifiers and propertyMapOptions stay
                        // null.
                        if (levelsFromTopologicalSort.LevelCount > 0)
                        {
                            var uploadFileArrays = m_connection.WebServiceManager.DocumentService.GetFilesByMasterIds(entitiesToValidateOnServer.Select(file => file.EntityMasterId).ToArray());
                            // Flattens the per-master arrays into a map from master id to file id,
                            // later handed to UpdateBom.
                            serverIdentifiers = uploadFileArrays.SelectMany(fileArray => fileArray.Files).ToDictionary(file => file.MasterId, file => file.Id);
                            propertyMapOptions = PropertyUtils.GetDateMappedOption(m_connection);
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    if (progressReporter != null)
                    {
                        progressReporter.ReportProgress(Resource.copyDesignProgressBarCopyingFiles);
                    }

                    // The progress total counts copied files, edited files and removed edges.
                    // Example: 3 copied, 1 edited and 2 removed edges give 6.
                    m_actionProgressData = new ActionProgressData(copiedFiles.Count() + editedFiles.Count() + removedEdges.Count());

                    // Each level's actions finish in ProcessActionsAndUpdateResult before the next
                    // level starts, so the level order from the sort is the order files are
                    // written.
                    for (int i = 0; i < levelsFromTopologicalSort.LevelCount; ++i)
                    {
                        var curLevel = levelsFromTopologicalSort[i];

                        if (curLevel.Any())
                        {
                            List<System.Action> actions = new List<System.Action>();
                            // A thread-safe bag, because the level's actions may report results
                            // concurrently; it is merged into the main result after the level.
                            ConcurrentBag<CopyDesignResult> retrieveResults = new ConcurrentBag<CopyDesignResult>();

                            foreach (var definition in curLevel)
                            {
                                var fileIter = definition.Entity as FileIteration;
                                // Non-file entities and definitions marked do-not-edit get no
                                // action.
                                if (fileIter == null || definition.IsDoNotEdit)
                                    continue;

                                // True when this definition is the parent of an edge the sort
                                // removed, so its action knows a circular reference will be
                                // finished later.
                                bool hasOutgoingEdges = removedEdges.Select(edge => edge.Parent).Contains(definition);
                                BOM bom = null;
                                // When no BOM was loaded for the file, bom stays null.
                                bomFiles.TryGetValue(fileIter, out bom);

                                // Copied and auto-copied definitions get a copy action and edited
                                // ones an edit action; any other definition in the level is
                                // skipped.
                                if (allDefinitions.Contains(definition))
                                {
                                    // Set the parent Folder of the new file here... This is expensive if done with the source
                                    // object at the time of pre-check, bu tbecause this is where the object is created setting
                                    // it now is very cheap.
                                    FolderPathAbsolute destinationFolderPathAbsolute = new FolderPathAbsolute(definition.FolderPath);
                                    Folder targetFolder = null;
                                    // The parent is reassigned only when the destination folder
                                    // was found among the folders created earlier.
                                    if (folderDictionary.TryGetValue(destinationFolderPathAbsolute, out targetFolder))
                                    {
                                        fileIter.Parent = targetFolder;
                                    }

                                    string newName = null;
                                    // An auto-copied file derives its name from the generated name
                                    // of the definition it follows. If that definition has no
                                    // generated name, null is passed and CalculateName receives no
                                    // base name.
                                    if (definition.IsAutoCopied() && definition.AutoCopiedInfo != null)
                                    {
                                        copiedDefinitionsWithNewNames.TryGetValue(definition.AutoCopiedInfo.ChildDefUsedToCalculateName, out newName);

                                        // calculate name adds the original extension but if newName is null then the returned name will not have the extension
                                        // because name is passed as null to calculate name
                                        var otherDefinitionNames = this.AllDefinitions.Where(def => { return def != definition; }).Select(def => def.Name).ToList();
                                        // The names of all other definitions are handed to
                                        // CalculateName along with the base name.
                                        newName = definition.AutoCopiedInfo.CalculateName(newName, otherDefinitionNames);
                                    }
                                    else
                                    {
                                        // Otherwise the generated name is used when one exists,
                                        // and newName stays null when none does.
                                        copiedDefinitionsWithNewNames.TryGetValue(definition, out newName);
                                    }

                                    ByteArray primaryDownloadTicket = null;
                                    downloadTicketArrayMap.TryGetValue(fileIter, out primaryDownloadTicket);

                                    // Zero is the value kept when the content-source map has no
                                    // entry for this iteration.
                                    long originalMasterId = 0;

                                    originalDefinitionsToOriginalIdMap.TryGetValue(fileIter.EntityIterationId, out originalMasterId);

                                    // This is the same object, not a copy, so setting NewName
                                    // changes the definition itself.
                                    CopyDesignEntityDefinition entityDefinitionSource = definition;
                                    // Falls back to the original name when no new name was
                                    // produced.
                                    entityDefinitionSource.NewName = !string.IsNullOrEmpty(newName) ? newName : definition.Name;

                                    // ensure we respect the input parameter to ignore bom upload
                                    if (m_removeBOMObject)
                                    {
                                        // m_removeBOMObject drops the BOM for every copied file.
                                        bom = null;
                                    }
                                    else if (bom != null && m_removeBOMObjectParents && bom.CompArray.Any() && bom.CompArray.FirstOrDefault(comp => comp.IsParent(bom))?.CompTyp == ComponentTypeEnum.Secondary)
                                    {
                                        // With m_removeBOMObjectParents, the BOM is dropped only
                                        // when the first parent component is Secondary. If no
                                        // component is a parent, the null-conditional makes the
                                        // test false and the BOM is kept.
                                        bom = null;
                                    }

                                    // UpdateBom takes the BOM by ref, so it may replace or clear
                                    // it before the action captures it.
                                    UpdateBom(ref bom, entitiesToValidateOnServer, definition, result, serverIdentifiers);
                                    // The action is only built here; it runs with the rest of the
                                    // level below.
                                    actions.Add(buildCopyAction(definition, result.OriginalDefinitionToUploadedEntity, hasOutgoingEdges, newName, primaryDownloadTicket, bom,  originalMasterId, retrieveResults, progressReporter, cancellationToken, propertyMapOptions));
                                }
                                else if (EditedDefinitions.Contains(definition))
                                {
                                    // Edited files keep their current name.
                                    definition.NewName = definition.Name;
                                    UpdateBom(ref bom, entitiesToValidateOnServer, definition, result, serverIdentifiers);
                                    actions.Add(buildEditAction(definition, result.OriginalDefinitionToUploadedEntity, hasOutgoingEdges, bom, retrieveResults, progressReporter, cancellationToken));
                                }
                            }

                            // Runs all actions of this level and folds the bag of per-action
                            // results into the main result.
                            ProcessActionsAndUpdateResult(actions, result, retrieveResults, cancellationToken);
                        }
                    }

                    // Runs only after every level is done, so the map of uploaded entities already
                    // holds both ends of each removed edge.
                    if (removedEdges.Any())
                    {
                        var establishActions = new List<Action>();
                        var establishResults = new ConcurrentBag<CopyDesignResult>();
                        // One action per distinct child of a removed edge, even if several removed
                        // edges point at it.
                        var establishDefinitions = new HashSet<CopyDesignEntityDefinition>(removedEdges.Select(edge => edge.Child));
                        foreach (var definition in establishDefinitions)
                        {
                            establishActions.Add(buildEstablishCircularReferenceAction(definition, result.OriginalDefinitionToUploadedEntity, establishResults, progressReporter, cancellationToken));
                        }

                        ProcessActionsAndUpdateResult(establishActions, result, establishResults, cancellationToken);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including cancellation, becomes a single restriction carrying the
                // parsed message.
                string errorMessage = ExceptionParser.GetMessage(e);
                result.AddRestriction(new CopyDesignRestriction(null, errorMessage, Resource.CopyDesignTitle));
            }
            finally
            {
                // The progress counter is reset on every exit from the try, including failures,
                // whenever a progress object exists.
                if(m_actionProgressData != null)
                {
                    m_actionProgressData.ResetFileCounter();
                }
            }

            // CopyEndAction receives the result before CurrentActionResults is set and before
            // ActionCompleted is raised.
            CopyEndAction?.Invoke(result);

            CurrentActionResults = result;
            // The event carries the copied, auto-copied and edited definitions, with duplicates
            // removed by Union.
            ActionCompleted?.Invoke(this, new CopyDesignDefinitionsEventArgs(allDefinitions.Union(EditedDefinitions).ToArray()));

            return result;
        }
    }
}
