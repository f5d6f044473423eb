using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        void CommitReplaceDefinitionsWithEntityAsync_(IEnumerable<CopyDesignEntityDefinition> definitions, IEntity replacementEntity, CopyDesignGetRelationshipsResult gatheringResults)
        {
            var modifyingActionScoper = ModifyingActionScoper_();
            {
                AddOrUpdateReplacementTargetEntities(replacementEntity);

                var referencesBeforeAdd = AllReferences.ToArray();

                if (gatheringResults != null)
                {
                    // no new definitions should be added(it could be that the file version being replaced is no longer
                    //  in this design, but it still needs to be added so it can be 'replaced')
                    AddReferencesAndDefinitionsFromGetRelationshipsResult(gatheringResults, Enumerable.Empty<IEntity>());
                }

                var addedReferences = AllReferences.Except(referencesBeforeAdd);

                var replacementDefinition = GetReplacementDefinition(replacementEntity);

                // getting list of all references and replacing in bulk(by not having to requery the model for all references)
                //  speed up the replacement significantly
                var collectionOfReferencesRelatedToDefinitionDictionary =
                    GetDictionaryWithCopiedListOfReferencesWithChildDefinition(definitions);

                foreach (var definition in definitions)
                {
                    using (modifyingActionScoper ?? ModifyingActionScoper_())
                    {
                    // we need to filter here to exclude any references added by add/update from above
                    
                        var referencesBelongingToDefintion = collectionOfReferencesRelatedToDefinitionDictionary[definition];
                        ReplaceReferencesInBulk(referencesBelongingToDefintion.Except(addedReferences), replacementDefinition);
                    }

                    // empty modifying action scoper and add it so next iteration will not use it
                    //  but insted use a new one
                    modifyingActionScoper = null;
                }
            }
        }

        ICommittableResult ReplaceReferencesWithEntity(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CancellationToken ct)
        {
            var referencesForReplacementEntity = EntityOperationManager_GetRelationships(replacementEntity, ct);

            if (DoRelationshipResultsConflictWithCurrentDefinitions(referencesForReplacementEntity))
            {
                var entitiesToGather = EntitiesToGatherFor
                                       // add the replacement to the entities that wil get gathered
                                       .Concat(replacementEntity.ToSingleItemEnumerable());

                // if we detected conflicts with the entity being added then gathier the relationships of the
                // checked out files to the returned results
                var replacementReferences = GetLatestFiles(entitiesToGather);
                var replacementReferencesWithRelations = EntityOperationManager_GetRelationships(
                    replacementReferences, 
                    m_gatheringOptions, 
                    ct);

                return new ActionCommittableResult(
                    () => CommitReplaceReferencesWithEntityWithRegatherAsync(references, replacementEntity, replacementReferencesWithRelations));
            }

            return new ActionCommittableResult(() => CommitReplaceReferencesWithEntityAsync(references, replacementEntity, referencesForReplacementEntity));
        }

        void CommitReplaceReferencesWithEntityWithRegatherAsync(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CopyDesignGetRelationshipsResult result)
        {
            using (TrackCopyParentsAutomaticallyScoper_())
            {
                using (ModifyingActionScoper_())
                {
                    CommitReplaceReferencesWithEntityWithRegatherAsync_(references, replacementEntity, result);
                }
            }
        }

        void CommitReplaceReferencesWithEntityWithRegatherAsync_(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CopyDesignGetRelationshipsResult gatheringResults)
        {
            var replacementDefition = CommitReplaceWithEntityWithRegatherAsync_Helper(replacementEntity, gatheringResults);

            ReplaceReferences_(references, replacementDefition, false);
        }

    //ASYNC HACK: if entities were replace from CommitReplaceReferencesWithEntityWithRegatherAsync
    //            all entities are gathered in the same shot, when they are committed we need to process
    //            them in the order that the gathering results return them
    //            calling this first to make sure definitions are in the same order as the gathering results
    private CopyDesignEntityDefinition CommitReplaceWithEntityWithRegatherAsync_Helper(IEntity replacementEntity, CopyDesignGetRelationshipsResult gatheringResults)
        {
            AddOrUpdateReplacementTargetEntities(replacementEntity);

            ProcessRegatheredRelationships(
                    gatheringResults,
                    Enumerable.Empty<IEntity>()
                    );

            return GetReplacementDefinition(replacementEntity);
        }

        void CommitReplaceReferencesWithEntityAsync(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CopyDesignGetRelationshipsResult referencesForReplacementEntity)
        {
            using (BeginEndEventsScoper_(null))
            {
                CommitReplaceReferencesWithEntityAsync_(references, replacementEntity, referencesForReplacementEntity);
            }
        }

        void CommitReplaceReferencesWithEntityAsync_(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CopyDesignGetRelationshipsResult gatherRelationshipResults)
        {
            var modifyingActionScoper = ModifyingActionScoper_();
            {
                AddOrUpdateReplacementTargetEntities(replacementEntity);

                if (gatherRelationshipResults != null)
                {
                    // no new definitions should be added(it could be that the file version being replaced is no longer
                    //  in this design, but it still needs to be added so it can be 'replaced')
                    AddReferencesAndDefinitionsFromGetRelationshipsResult(gatherRelationshipResults, Enumerable.Empty<IEntity>());
                }

                var replacementDefition = GetReplacementDefinition(replacementEntity);

                foreach (var reference in references)
                {
                    using (modifyingActionScoper ?? ModifyingActionScoper_())
                    {
                        ReplaceReference(reference, replacementDefition);
                    }

                    // empty modifying action scoper and add it so next iteration will not use it
                    //  but insted use a new one
                    modifyingActionScoper = null;
                }
            }
        }

        CopyDesignGetRelationshipsResult EntityOperationManager_GetRelationships(IEntity entity, CancellationToken ct)
        {
            return m_copyDesignEntityOperationManager.GetRelationships(
                entity.ToSingleItemEnumerable(), // in an IEnumerable<IEntity> 
                m_gatheringOptions,
                m_drawingDesignMode,
                ct);
        }

        CopyDesignGetRelationshipsResult EntityOperationManager_GetRelationships(IEnumerable<IEntity> entities, CopyDesignRelationshipGatheringOptions gatheringOptions, CancellationToken ct)
        {
            return m_copyDesignEntityOperationManager.GetRelationships(
                entities,
                gatheringOptions,
                m_drawingDesignMode,
                ct);
        }

        #region Revert Replacement on Reference type methods - for revert

        void RevertReferences_(IEnumerable<CopyDesignReference> references)
        {
            foreach (var reference in references)
            {
                using (ModifyingActionScoper_())
                {
                    RevertReference(reference);
                }
            }
        }

        void RevertReferencesInBulk(IEnumerable<CopyDesignReference> references)
        {
            foreach (var reference in references)
            {
                RevertReference(reference);
            }
        }

        void ResetEntitiesParentFolders()
        {
                if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders == null ||
                    !m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Any())
                {
                    return;
                }
                var folders = m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Keys.ToList();
                if (folders == null && !folders.Any())
                {
                    return;
                }
                var webServiceFolders = m_connection.WebServiceManager.DocumentService.FindFoldersByPaths(folders.ToArray());

                for (var i = 0; i < webServiceFolders.Count(); i++)
                {
                    var webServiceFolder = webServiceFolders[i];
                    var folderPath = folders[i];
                    var filesForFolder = m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders[folderPath];

                    if (webServiceFolder.Id != -1)
                    {
                        var folder = new Folder(m_connection, webServiceFolder);
                        foreach (var entityFileIteration in filesForFolder)
                        {
                            entityFileIteration.Parent = folder;
                        }
                    }
                }
                m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders = null;
        }

        void PopulateOriginalFolderPathToFilesThatNeedsToResetTheirParents(CopyDesignEntityDefinition originalChild)
        {
            if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders == null)
            {
                m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders = new Dictionary<string, HashSet<FileIteration>>();
            }

            var entityFileIteration = originalChild.Entity as FileIteration;
            if (entityFileIteration != null && string.Compare(entityFileIteration.Parent.FullName, originalChild.OriginalFolderPath, true) != 0)
            {
                HashSet<FileIteration> files = null;
                if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.TryGetValue(originalChild.OriginalFolderPath, out files) && files != null)
                {
                    m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders[originalChild.OriginalFolderPath].Add(entityFileIteration);
                }
                else
                {
                    m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Add(originalChild.OriginalFolderPath, entityFileIteration);
                }
            }
        }

        void RevertReference(CopyDesignReference reference)
        {
            // not replaced
            if(reference.Status == CopyDesignReference.StatusEnum.Original)
            {
                return;
            }

            // if the source was used for replacement something, we need to take it out of the list and replace
            // the count with 1 less
            if (m_replacementTargetEntities.ContainsKey(reference.Child.Entity))
            {
                var currentEntityCount = m_replacementTargetEntities.FirstOrDefault(r => r.Key.Equals(reference.Child.Entity)).Value;
                
                // remove time
                m_replacementTargetEntities.Remove(reference.Child.Entity);

                // if it it had two or more times it is used add again with new count(current is 1 sub so readd if greater than 1)
                if (currentEntityCount > 1)
                {
                    m_replacementTargetEntities.Add(reference.Child.Entity, --currentEntityCount);
                }

            }

            var definition = reference.OriginalChild;
            PopulateOriginalFolderPathToFilesThatNeedsToResetTheirParents(definition);
            ReplaceReference(reference, definition);
        }

        void RevertDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                using (ModifyingActionScoper_())
                {
                    var references = GetCopiedListOfReferencesWithChildDefintion(definition);

                    RevertReferencesInBulk(references);
                }
            }
        }

        #endregion

        void RemoveReferences_(IEnumerable<CopyDesignReference> references)
        {
            foreach (var reference in references)
            {
                RemoveReference(reference);
            }
        }
        void RemoveReference(CopyDesignReference reference)
        {
            Reference_SetRemove(reference, true);
        }
        void PreModifyingAReference_ExceptSettingRemove(CopyDesignReference reference)
        {
            Reference_SetRemove(reference, false);
        }
        private void Reference_SetRemove(CopyDesignReference reference, bool remove)
        {
            if (!reference.IsRemoveAllowed)
            {
                return;
            }

            if (reference.IsRemove == remove)
            {
                return;
            }

            if (remove)
            {
                RevertReference(reference);
            }

            reference.IsRemove = remove;

            if (remove)
            {
                TrackReferenceForCopyParentsAutomatically(reference);
            }

            PendingEvent_ModifiedReference_ChildDidNotChange(reference);
        }
        void InitializeTrackReferencesForCopyParentsAutomatically()
        {
            if (!m_automaticallyCopyParents)
            {
                return;
            }

            m_trackedReferencesForAutomaticallyCopyParents = new HashSet<CopyDesignReference>();
            m_trackedDefinitionsExemptFromAutomaticallyCopyParents = new HashSet<CopyDesignEntityDefinition>();
        }
        void TrackReferenceForCopyParentsAutomatically(CopyDesignReference reference)
        {
            if (m_trackedReferencesForAutomaticallyCopyParents == null)
            {
                // no tracking when this feature is not turned on or when tracking has been cancelled(stop tracking)
                return;
            }

            if (reference.Status == CopyDesignReference.StatusEnum.Original)
            {
                // don't track it, it getting set back to original
                return;
            }

            m_trackedReferencesForAutomaticallyCopyParents.Add(reference);
        }
        void TrackDefinitionsExemptFromAutomaticallyCopyParents(CopyDesignEntityDefinition definition)
        {
            if (m_trackedDefinitionsExemptFromAutomaticallyCopyParents == null)
            {
                // no tracking when this feature is not turned on or when tracking has been cancelled(stop tracking)
                return;
            }

            m_trackedDefinitionsExemptFromAutomaticallyCopyParents.Add(definition);
        }
        void DoAutomaticallyCopyParents(string copyToFolder)
        {
            if (!m_automaticallyCopyParents)
            {
                return;
            }

            // filter out references that have been set back to original or that have had their parents removed
            m_trackedReferencesForAutomaticallyCopyParents.RemoveWhere(r => !IsReferenceIsReferenced(r) || r.Status == CopyDesignReference.StatusEnum.Original);

            var qualifyingDefinitions = DoAutomaticallyCopyParents_GetQualifyingParentDefinitions();

            m_trackedReferencesForAutomaticallyCopyParents = null;
            m_trackedDefinitionsExemptFromAutomaticallyCopyParents = null;
            CopyDefinitions_(qualifyingDefinitions, copyToFolder);
        }

        /// <summary>
        /// Returns all parent definitions that got any of their child references removed or replaced
        /// </summary>
        IEnumerable<CopyDesignEntityDefinition> DoAutomaticallyCopyParents_GetQualifyingParentDefinitions()
        {
            var originalModels = new HashSet<CopyDesignEntityDefinition>();

            DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(m_trackedReferencesForAutomaticallyCopyParents, originalModels);

            // since drawings will sentence the model, remove any drawings from list if model is linked to drawing
            if (m_linkDrawingsAndModel)
            {
                originalModels.RemoveWhere(d => d.IsDrawing);
            }

            return originalModels;
        }
        void DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(IEnumerable<CopyDesignReference> references, HashSet<CopyDesignEntityDefinition> outDefinitions)
        {
            // get the parents of the references

            var parentDefintions = references
                                    .Select(r => r.Parent)
                                    .WhereNotNull()
                                    .Where(d =>
                                    {
                                        return 
                                            !outDefinitions.Contains(d) && // not already in set(will loop forever)
                                            !m_trackedDefinitionsExemptFromAutomaticallyCopyParents.Contains(d) && // not a directly checked out entity
                                            !d.IsDoNotEdit && !d.IsCopy; // not already copied(avoid copying same thing for recursive loops

                                    }).ToList();

            if (parentDefintions.Count == 0)
            {
                return;
            }

            outDefinitions.UnionWith(parentDefintions);

            var grndParentReferences = parentDefintions.SelectMany(d =>
            {
                return GetReferencesWithChildDefinition_(d);
            });

            DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(grndParentReferences, outDefinitions);
        }

        void RemoveDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            var definitionToAllChildReferencesDictionary =
                GetDictionaryWithCopiedListOfReferencesWithChildDefinition(definitions);

            foreach (var definition in definitions)
            {
                using (ModifyingActionScoper_())
                {
                    var allReferencesWithDefinition = definitionToAllChildReferencesDictionary[definition];

                    RemoveReferences_(allReferencesWithDefinition);

                }
            }
        }

        #region Do Not Edit on Definitions type methods

        void SetDoNotEditDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, bool doNotEdit)
        {
            foreach (var definition in definitions)
            {
                SetDoNotEditDefinition(definition, doNotEdit);
            }
        }

        void SetDoNotEditDefinition(CopyDesignEntityDefinition definition, bool doNotEdit)
        {
            if (definition.IsDoNotEdit == doNotEdit)
            {
                return;
            }

            definition.IsDoNotEdit = doNotEdit;

            PendingEvent_DefinitionModified(definition);
        }
        #endregion


        bool AreDefinitionsPeers(CopyDesignEntityDefinition definition1, CopyDesignEntityDefinition definition2)
        {
            var entity1 = definition1.Entity;
            var entity2 = definition2.Entity;
            return entity1.Equals(entity2);
        }

        bool IsDefinitionReferenced(CopyDesignEntityDefinition definition)
        {
            return m_definitionToReferencesWithChildDefinition.ContainsKey(definition);
        }

        bool IsReferenceIsReferenced(CopyDesignReference reference)
        {
            if (reference.Parent == null)
            {
                return m_rootReferences.Contains(reference);
            }

            return m_realReferences.Contains(reference);
        }

        void CheckForAndHandleUnreferencedDefinitionRecursively(CopyDesignEntityDefinition definition)
        {
            if (IsDefinitionReferenced(definition))
            {
                CheckForAndHandleNDDMUnreferencedDefinitionRecursively(definition);
                return;
            }

            // unreference the definition - this will make some references' state change
            if (!UnReferenceDefinition(definition))
            {
                // if the definition was already unreferenced there is not need
                // to re-call this method
                return;
            }

            var copyOfChildReferences = definition.ChildReferences;

            RemoveRealReferences(copyOfChildReferences);

            // recursivly call this method for the child references, 
            CheckForAndHandleUnreferencedDefinitionRecursively(copyOfChildReferences);
        }

        void CheckForAndHandleUnreferencedDefinitionRecursively(IEnumerable<CopyDesignReference> references)
        {
            // do not need to update the references because all the references in the collection
            //  will be updated when the caller is done
            foreach (var childDefinitions in references.Select(r => r.Child).Distinct())
            {
                CheckForAndHandleUnreferencedDefinitionRecursively(childDefinitions);
            }
        }

        void CheckForAndHandleNDDMUnreferencedDefinitionRecursively(CopyDesignEntityDefinition definition)
        {
            if (m_definitionsToIsDDMOnly[definition])
            {
                // the previous call to this method has already cascaded the results for this method
                // for this definition and its child references so return
                return;
            }

            if (!DetermineIfDefinitionIsDrawingDesignModeOnly(definition))
            {
                // the last call to this method already cascaded the results for this method
                // for this definition and its child references so return
                return;
            }

            if (!SetDefinitionDDMOnlyStatus(definition, true))
            {
                // this method previously determined that this definition is NOT
                // drawingdesignmode only and so the call to this method has already
                // cascaded and set this value to false so return
                return;
            }

            var references = definition.ChildReferences;

            SetReferencesDDMOnlyStatus(references, true);

            // recursivly call this method for the child definitions
            CheckForAndHandleNDDMUnreferencedDefinitionRecursively(references);
        }
    }
}
