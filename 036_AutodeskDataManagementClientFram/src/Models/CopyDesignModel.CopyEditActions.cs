/*
 * Builds deferred actions for a copy-design run that copy a file, edit a file in place, or re-link
 * a file that is part of a circular reference. Each action adds its own CopyDesignResult to a
 * shared concurrent bag and reports progress only when that result has no restrictions. Copying
 * duplicates the content on the filestore with property write-back, adds the copy with
 * associations to children, then updates its category and Vault properties. The shared
 * originalDefinitionToUploadedEntity map lets CreateFileAssociationsFromReferences point
 * associations at children that were already uploaded, so circular-reference re-links must run
 * after the copies they refer to. Cancellation is rethrown, and any other exception becomes a
 * restriction on the result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Finds the original file a copy came from and builds its check-in comment. A replaced
        /// definition is its own source. Otherwise the first copied reference whose original child
        /// has the same master id supplies it. Returns null when the source is not a FileIteration,
        /// and in that case the out value is null as well.
        /// </summary>
        private string CommentForCopiedFile(CopyDesignEntityDefinition def, out FileIteration originalChildFile)
        {
            if (IsDefinitionReplaced(def))
            {
                originalChildFile = def.Entity as FileIteration;
            }
            else
            {
                var refs = GetCopiedListOfReferencesWithChildDefintion(def);
                originalChildFile = refs.FirstOrDefault(cr => cr.OriginalChild.Entity.EntityMasterId == def.Entity.EntityMasterId).OriginalChild.Entity as FileIteration;
            }

            if (originalChildFile != null)
            {
                // The comment is formatted from the source's name, its version number and the
                // definition's original folder path.
                return string.Format(Resource.CopyFileComment, originalChildFile.EntityName, originalChildFile.VersionNumber, def.OriginalFolderPath);
            }

            return null;
        }

        
        /// <summary>
        /// Captures all arguments in a closure, so nothing runs until the returned Action is
        /// invoked.
        /// </summary>
        private Action buildCopyAction(
                    CopyDesignEntityDefinition def,
                    ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity,
                    bool hasCircularRef,
                    string newName,
                    ByteArray downloadTicket,
                    BOM bom,
                    long cntSrcIdForFile,
                    ConcurrentBag<CopyDesignResult> copydesignResults,
                    IProgressReporter progressData,
                    CancellationToken ct,
                    string propertiesDateMappingOption)
        { 
            return () => copyAction(def, 
                                    originalDefinitionToUploadedEntity, 
                                    hasCircularRef, 
                                    newName,
                                    downloadTicket,
                                    bom,                                     
                                    cntSrcIdForFile,
                                    copydesignResults, 
                                    progressData, 
                                    ct,
                                    propertiesDateMappingOption); 
        }
        /// <summary>
        /// Copies one file definition. The content is copied on the filestore with property
        /// write-back, and the copy is added with associations. Category and properties are then
        /// updated, and each failure is recorded on the result as a restriction.
        /// </summary>
        private void copyAction(CopyDesignEntityDefinition def, 
                                ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity, 
                                bool hasCircularRef, 
                                string newName, 
                                ByteArray downloadTicket, 
                                BOM bom,                                
                                long cntSrcIdForFile,
                                ConcurrentBag<CopyDesignResult> copydesignResults, 
                                IProgressReporter progressData, 
                                CancellationToken ct,
                                string propertiesDateMappingOption)
        {
            // Checked before any work, so an action that is cancelled before it runs adds no
            // result to the bag.
            ct.ThrowIfCancellationRequested();
            var result = new CopyDesignResult();
            try
            {
                var file = def.Entity as FileIteration;
                if (file == null)
                {
                    // Returning inside the try skips the result add and the progress report below,
                    // so a definition that is not a file leaves no result at all.
                    return;
                }

                // An empty or null newName falls back to the definition's name. For example,
                // newName "" and def.Name "Bracket.ipt" give "Bracket.ipt".
                var name = string.IsNullOrEmpty(newName) ? def.Name : newName;
                PropWriteResults propWriteResults;
                var byteArray = new ByteArray();
                FileIteration originalChildFile = null;
                string comment = CommentForCopiedFile(def, out originalChildFile);
                // Under a circular reference the special comment replaces the copy comment.
                // CommentForCopiedFile still runs because its originalChildFile is needed for the
                // write-back below.
                string checkinComment = hasCircularRef ? Resource.CopyDesignCommentForCircularRefCheckin : comment;

                List<PropertyItem> propertyItems = null;
                var propWriteReqList = new List<PropWriteReq>();
                List<FileAssocParam> fileAssocArray;
                File addedFile;
                string readStatus;

                using (new Internal.IgnoreReplicationLagScope(m_connection.WebServiceManager))
                {
                    // Also fills propertyItems, which the category and property updates further
                    // down depend on. When there is no source file, an empty original name is
                    // passed.
                    propWriteReqList = GetPropertiesForWriteBack(name, originalChildFile != null ? originalChildFile.EntityName : string.Empty, file, cntSrcIdForFile, out propertyItems, "FILE", propertiesDateMappingOption);
                    if (m_isProfessional)
                    {
                        // BOM properties are added to the write-back requests only when
                        // m_isProfessional is set.
                        UpdateBomProperties(propWriteReqList, bom);
                    }

                    // If the request list is null, Requests is null rather than an empty array.
                    var propWriteRequests = new PropWriteRequests { Requests = propWriteReqList?.ToArray() };
                    // The extension is taken from the new name, for example ".ipt" for
                    // "Bracket.ipt", so it can differ from the source file's extension.
                    string extension = System.IO.Path.GetExtension(name);
                    // The returned bytes become the upload ticket for AddUploadedFile.
                    // propWriteResults is read later by AddPropWritebackRestricton.
                    byteArray.Bytes = m_connection.WebServiceManager.FilestoreService.CopyFile(downloadTicket.Bytes, extension, true, propWriteRequests, out propWriteResults);
                }
                
                //first add the child references
                fileAssocArray = CreateFileAssociationsFromReferences(def, originalDefinitionToUploadedEntity);

                // May change the association list through ref before it is sent with the new file.
                BreakLinksToConfigurationFactory(file, def, ref fileAssocArray);

                // The copy is added in the source file's parent folder and keeps the source's
                // classification and hidden flag. A null association list is passed as null.
                addedFile = m_connection.WebServiceManager.DocumentService.AddUploadedFile(file.Parent.Id, name, checkinComment, DateTime.UtcNow, fileAssocArray != null ? fileAssocArray.ToArray() : null, bom, file.FileClassification, file.IsHidden, byteArray);

                readStatus = string.Empty;
                try
                {
                    // readStatus is set before each step, so the catch reports the message of the
                    // step that failed. A failure in UpdateBehavior reports the category message,
                    // and one in UpdateVaultProperties reports the properties message.
                    readStatus = Resource.WriteFileCategoryError + "\n" + Resource.CDCategoryWasNotUpdated;
                    // update file category if there a value that differs from file copy.
                    if (addedFile != null && propertyItems != null
                        && propertyItems.Any())
                    {
                        // Each update replaces addedFile with the returned file, so the later step
                        // and the recorded entity use the newest iteration.
                        addedFile = UpdateBehavior(addedFile, propertyItems);
                    }

                    readStatus = Resource.WriteFilePropsError + "\n" + Resource.CDWasNotCopiedCorrectly;
                    // Update Vault properties for copy design
                    if (addedFile != null && propertyItems != null
                        && propertyItems.Any())
                    {
                        addedFile = UpdateVaultProperties(addedFile, 
                                                            fileAssocArray, 
                                                            Resource.CopyDesign_UpdatedProperties,
                                                            propertyItems);
                    }
                }
                catch (VaultServiceErrorException vaultEx)
                {
                    // For error code 303 the step message set above is kept. Any other code
                    // replaces it with the parsed service message.
                    if (vaultEx.ErrorCode != 303)
                    {
                        string message = ExceptionParser.GetMessage(vaultEx);
                        readStatus = Resource.WriteFilePropsError + "\n" + message;
                    }

                    // The restriction names every property item with a display name, because it
                    // cannot tell which one failed.
                    var results = propertyItems.Select(x => x.PropertyDefinitionDisplayName).Where(x => x != null);
                    string basedOn = string.Join(", ", results);
                    result.AddRestriction(new CopyDesignPropertyWritebackRestriction(def, basedOn, readStatus, def.Name));
                }

                // Runs even after a failed update, because the filestore write-back results are
                // separate from the Vault property updates.
                AddPropWritebackRestricton(file, propWriteReqList, propWriteResults, result, def);

                if (addedFile != null)
                { 
                    // Only a successfully added file is recorded, so later actions can find it
                    // through the uploaded-entity map.
                    result.AddUploadedEntity(def, new FileIteration(m_connection, addedFile));
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown so cancellation stops the run instead of becoming a restriction, and no
                // result is added.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, including one from the filestore copy or the add, becomes a
                // restriction with an empty third argument. The result is still added.
                string message = ExceptionParser.GetMessage(ex);
                result.AddRestriction(new CopyDesignRestriction(def, message, ""));
            }

            copydesignResults.Add(result);
            // A result with restrictions is stored but does not advance the progress bar.
            if (progressData != null && result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
            {
                progressData.ReportProgress(Resource.copyDesignProgressBarCopyingFiles, null, m_actionProgressData.PercentCompute);
            }
        }

        /// <summary>
        /// Turns filestore write-back outcomes into restrictions on the result. With no requests,
        /// nothing is checked. The rules used are those mapped to the file in m_fileToRule, or else
        /// the first rule of CopyAllPropertiesRuleSet. Each rule is processed separately, so one
        /// failure can add one restriction per rule.
        /// </summary>
        private void AddPropWritebackRestricton(FileIteration file, List<PropWriteReq> propWriteReqList, PropWriteResults propWriteResults, CopyDesignResult copyDesignResult, CopyDesignEntityDefinition def)
        {
            if (propWriteReqList == null || !propWriteReqList.Any())
            {
                return;
            }

            List<Rule> rules;
            if (!m_fileToRule.TryGetValue(file, out rules))
            {
                rules = new List<Rule>();
                var defaultRule = CopyAllPropertiesRuleSet.Rules[0];
                rules.Add(defaultRule);
            }

            foreach(var rule in rules)
            {
                // Maps each active property's display name to the monikers of its content-source
                // mappings, so a failed moniker can be shown by its display name.
                var displayNameToProperty = rule.ActivePropertyBehaviors.ToDictionary(x => x.PropertyDef.DisplayName, y => y.PropertyDef.Mappings.GetAllContentSourcePropertyMapping().Select(x => x.ContentPropertyDefinition.Moniker));
                var noticeToFailedProperties = new Dictionary<string, List<string>>();
                var basedOn = string.Empty;

                // No per-property results means the provider failed as a whole. Every request is
                // then counted as failed, with the reason taken from ProvStatus.
                if (propWriteResults.Results == null)
                {
                    var noticeToAdd = GetRestrictionReason(propWriteResults.ProvStatus);
                    propWriteReqList.ForEach(x => AddFailure(noticeToFailedProperties, noticeToAdd, x.Moniker, displayNameToProperty));
                }
                else
                {
                    foreach (var result in propWriteResults.Results)
                    {
                        // Only Failure and Deferred results are counted. A failure without a
                        // message gets the generic write error, and a deferred write is reported
                        // as a warning.
                        if (result.Status == PropWriteStatus.Failure)
                        {
                            if (string.IsNullOrEmpty(result.Msg))
                            {
                                AddFailure(noticeToFailedProperties, Resource.WriteErrorError, result.Moniker, displayNameToProperty);
                            }
                            else
                            {
                                AddFailure(noticeToFailedProperties, result.Msg, result.Moniker, displayNameToProperty);
                            }
                        }
                        else if (result.Status == PropWriteStatus.Deferred)
                        {
                            AddFailure(noticeToFailedProperties, Resource.PropertyWritebackWarning, result.Moniker, displayNameToProperty);
                        }
                    }
                }
                // Failures are grouped by message, giving one restriction per distinct message.
                // For example, "Title" and "Author" failing with the same message yield one
                // restriction that lists "Title, Author".
                foreach (var entry in noticeToFailedProperties)
                {
                    if (entry.Value.Any())
                    {
                        basedOn = string.Join(", ", entry.Value);
                        copyDesignResult.AddRestriction(new CopyDesignPropertyWritebackRestriction(def, basedOn, entry.Key, def.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the list for the given message the display name of the first entry whose moniker
        /// list contains the moniker. The list is created on first use or when it is null, and a
        /// repeated moniker adds its name again.
        /// </summary>
        private void AddFailure(Dictionary<string,List<string>> failureCollection, string message, string moniker,  Dictionary<string,IEnumerable<string>> nameToMonik)
        {
            if (!failureCollection.ContainsKey(message) || failureCollection[message] == null)
            {
                failureCollection[message] = new List<string>();
            }

            failureCollection[message].Add(nameToMonik.First(x => x.Value.Contains(moniker)).Key);
        }

        /// <summary>
        /// Maps a provider status to a restriction message. Success gives an empty string, and any
        /// status not listed gives the generic write error.
        /// </summary>
        private string GetRestrictionReason(ProvStatus status)
        {
            string ret = string.Empty;
            switch (status)
            {
                case ProvStatus.AccessError:
                    ret = Resource.WriteErrAccess;
                    break;
                case ProvStatus.CorruptionError:
                    ret = Resource.WriteErrCorruption;
                    break;
                case ProvStatus.Error:
                    ret = Resource.WriteErrorError;
                    break;
                case ProvStatus.NotSupported:
                    ret = Resource.WriteErrNotSupported;
                    break;
                case ProvStatus.ProviderNotFound:
                    ret = Resource.WriteErrProviderNotFound;
                    break;
                case ProvStatus.Success:
                    break;
                default:
                    ret = Resource.WriteErrorError;
                    break;
            }

            return ret;
        }
        
        /// <summary>
        /// Captures the arguments in a closure. The edit runs only when the returned Action is
        /// invoked.
        /// </summary>
        private Action buildEditAction(
            CopyDesignEntityDefinition def,
            ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity,
            bool hasCircularRef,
            BOM bom,
            ConcurrentBag<CopyDesignResult> copydesignResults,
            IProgressReporter progressData,
            CancellationToken ct)
        { 
            return () => editAction(def, 
                                    originalDefinitionToUploadedEntity, 
                                    hasCircularRef, 
                                    bom, 
                                    copydesignResults, 
                                    progressData, 
                                    ct); 
        }

        /// <summary>
        /// Updates a file that is kept rather than copied. It checks the file out and checks it
        /// back in with associations that point at the uploaded children and with the given BOM. No
        /// new content is uploaded.
        /// </summary>
        private void editAction(CopyDesignEntityDefinition def, 
                                ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity, 
                                bool hasCircularRef, 
                                BOM bom, 
                                ConcurrentBag<CopyDesignResult> copydesignResults, 
                                IProgressReporter progressData, 
                                CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var result = new CopyDesignResult();
            try
            {
                var childFile = def.Entity as FileIteration;
                if (childFile == null)
                {
                    // As in copyAction, a definition that is not a file returns before any result
                    // is added.
                    return;
                }

                // Without a connection or web service manager nothing is changed, but the empty
                // result is still added and progress may be reported.
                if (m_connection != null && m_connection.WebServiceManager != null)
                {
                    // The checkout is needed before CheckinUploadedFile can create the new
                    // version. The returned download ticket is not used.
                    m_connection.WebServiceManager.DocumentService.CheckoutFile(childFile.EntityIterationId, CheckoutFileOptions.Master, Environment.MachineName, string.Empty, string.Empty, out var btsDummy);

                    // Uses the uploaded-entity map, so children must already be copied for these
                    // associations to point at the copies.
                    var fileAssocs = CreateFileAssociationsFromReferences(def, originalDefinitionToUploadedEntity);

                    // A file in a circular reference gets the special comment. Its associations
                    // are finished later by establishCircularReferenceAction.
                    string comment = hasCircularRef ? Resource.CopyDesignCommentForCircularRefCheckin : Resource.EditFileComment;
                    var checkedInFile = m_connection.WebServiceManager.DocumentService.CheckinUploadedFile(childFile.EntityMasterId,
                                                                                                           comment,
                                                                                                           false,
                                                                                                           DateTime.UtcNow,
                                                                                                           fileAssocs.ToArray(),
                                                                                                           bom,
                                                                                                           false,
                                                                                                           null,
                                                                                                           childFile.FileClassification,
                                                                                                           childFile.IsHidden,
                                                                                                           null);
                    // Recorded so that parents and later circular-reference actions resolve this
                    // file to its new version.
                    result.AddUploadedEntity(def, new FileIteration(m_connection, checkedInFile));
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string message = ExceptionParser.GetMessage(ex);
                result.AddRestriction(new CopyDesignRestriction(def, message, ""));
            }
            copydesignResults.Add(result);
            if (progressData != null && result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
            {
                progressData.ReportProgress(Resource.copyDesignProgressBarCopyingFiles, null, m_actionProgressData.PercentCompute);
            }
        }

        /// <summary>
        /// Captures the arguments in a closure for the second pass over files in a circular
        /// reference.
        /// </summary>
        private Action buildEstablishCircularReferenceAction(
            CopyDesignEntityDefinition def,
            ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity,
            ConcurrentBag<CopyDesignResult> copydesignResults,
            IProgressReporter progressData,
            CancellationToken ct)
        { 
            return () => establishCircularReferenceAction(def, 
                                                          originalDefinitionToUploadedEntity, 
                                                          copydesignResults, 
                                                          progressData, 
                                                          ct); 
        }

        /// <summary>
        /// Re-links a file that was already copied or edited as part of a circular reference. It
        /// checks out that uploaded file and checks it in again with associations built now, once
        /// the other files in the cycle are in the map.
        /// </summary>
        private void establishCircularReferenceAction(CopyDesignEntityDefinition def, 
                                                      ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> originalDefinitionToUploadedEntity, 
                                                      ConcurrentBag<CopyDesignResult> copydesignResults, 
                                                      IProgressReporter progressData,
                                                      CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var result = new CopyDesignResult();
            try
            {
                IEntity value = null;
                // With no uploaded entity stored for the definition, the lookup leaves value null
                // and the method returns without adding a result. This action therefore depends on
                // the copy or edit action for the same definition having completed.
                originalDefinitionToUploadedEntity.TryGetValue(def, out value);
                var modifiedChildFile = value as FileIteration;
                if (modifiedChildFile == null)
                {
                    return;
                }
                
                // Checks out the uploaded copy rather than the original source in def.Entity.
                m_connection.WebServiceManager.DocumentService.CheckoutFile(modifiedChildFile.EntityIterationId, CheckoutFileOptions.Master, Environment.MachineName, string.Empty, string.Empty, out var btsDummy);

                // Built now, so associations to other files in the cycle can resolve to their
                // uploaded versions.
                var fileAssocs = CreateFileAssociationsFromReferences(def, originalDefinitionToUploadedEntity);
                FileIteration originalFileIteration = null;
                // A copy gets its copy comment again, replacing the circular-reference comment
                // used at first check-in. An edited file gets the edit comment. The out file is
                // not used.
                string comment = def.IsCopy ? CommentForCopiedFile(def, out originalFileIteration) : Resource.EditFileComment;

                // Unlike editAction, this passes a null BOM and true instead of false for the
                // seventh argument.
                var checkedInFile = m_connection.WebServiceManager.DocumentService.CheckinUploadedFile(modifiedChildFile.EntityMasterId,
                                                                                                        comment,
                                                                                                        false,
                                                                                                        DateTime.UtcNow,
                                                                                                        fileAssocs.ToArray(),
                                                                                                        null,
                                                                                                        true,
                                                                                                        null,
                                                                                                        modifiedChildFile.FileClassification,
                                                                                                        modifiedChildFile.IsHidden,
                                                                                                        null);
                // Replaces the earlier entry for the definition when results are merged, so
                // callers see the re-linked version.
                result.AddUploadedEntity(def, new FileIteration(m_connection, checkedInFile));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string message = ExceptionParser.GetMessage(ex);
                result.AddRestriction(new CopyDesignRestriction(def, message, ""));
            }
            copydesignResults.Add(result);
            if (progressData != null && result.Status != CopyDesignResult.CopyDesignStatus.Restrictions)
            {
                progressData.ReportProgress(Resource.copyDesignProgressBarCopyingFiles, null, m_actionProgressData.PercentCompute);
            }
        }
        
        /// <summary>
        /// Exposes the relationship gathering options held in m_gatheringOptions.
        /// </summary>
        public CopyDesignRelationshipGatheringOptions RelationshipGatheringOptions => m_gatheringOptions;

        public bool IsEmpty()
        {
            // True both when EntitiesToGatherFor is null and when it has no entries.
            return EntitiesToGatherFor == null || !EntitiesToGatherFor.Any();
        }
        
        public bool IsAddedEntity(IEntity entity)
        {
            // Returns false, rather than throwing, when no added-entity collection exists.
            return m_addedEntities != null && m_addedEntities.Contains(entity);
        }
    }
}
