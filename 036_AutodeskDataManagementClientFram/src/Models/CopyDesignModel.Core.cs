using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Algorithms;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// The model's options and its basic operations on definitions and references: copying,
    /// replacing and reverting.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
        /// <summary>The numbering scheme new copies get.</summary>
        public NumberingScheme DefaultNumberingScheme { get; set; }

        /// <summary>The rule set that copies every property; its first rule applies to files without rules of their own.</summary>
        public RuleSet CopyAllPropertiesRuleSet { get; set; }

        /// <summary>Whether Copy validates the files on the server before copying.</summary>
        public bool PerformPreCheckValidation { get; set; } = true;

        /// <summary>Whether Copy leaves out the attachments that the gathering left out.</summary>
        public bool RemoveAttachments { get; set; }

        /// <summary>How many file actions Copy runs at once.</summary>
        public int NumberOfParallelThreadsToCopy { get; set; } = Environment.ProcessorCount;

        /// <summary>Called with the result when Copy ends.</summary>
        public Action<CopyDesignResult> CopyEndAction { get; set; }

        /// <summary>The result of the last Copy that had something to do.</summary>
        public CopyDesignResult CurrentActionResults { get; private set; }

        /// <summary>Raised when Copy ended, with the definitions it copied or edited, once CurrentActionResults holds its result.</summary>
        public event EventHandler<CopyDesignDefinitionsEventArgs> ActionCompleted;

        /// <summary>Whether a file of the model is cloaked, so its relationships must be gathered again.</summary>
        private bool HasCloakedEntity
        {
            get { return AllDefinitionsIncludingUnReferenced.Any(d => d.Entity is FileIteration file && file.IsCloaked); }
        }

        /// <summary>The references that are shown in drawing design mode only.</summary>
        private IEnumerable<CopyDesignReference> AllDesignOnlyReferences
        {
            get { return m_referencesToIsDDMOnly.Where(pair => pair.Value).Select(pair => pair.Key).ToList(); }
        }

        public IEnumerable<CopyDesignReference> GetReferencesWithChildDefinition(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithChildDefinition_(definition);
        }

        /// <summary>The references whose original child is the definition (the where-used view's source side).</summary>
        public IEnumerable<CopyDesignReference> GetReferencesWithOriginalChildDefinition(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithOriginalChildDefinition_(definition);
        }

        /// <summary>
        /// A list of its own, so references can be repointed while it is walked.
        /// </summary>
        private List<CopyDesignReference> GetCopiedListOfReferencesWithChildDefintion(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithChildDefinition_(definition).ToList();
        }

        private Dictionary<CopyDesignEntityDefinition, List<CopyDesignReference>> GetDictionaryWithCopiedListOfReferencesWithChildDefinition(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            var result = new Dictionary<CopyDesignEntityDefinition, List<CopyDesignReference>>();
            foreach (CopyDesignEntityDefinition definition in definitions)
            {
                if (!result.ContainsKey(definition))
                    result.Add(definition, GetCopiedListOfReferencesWithChildDefintion(definition));
            }
            return result;
        }

        private bool IsDefinitionReplaced(CopyDesignEntityDefinition definition)
        {
            return m_replacementTargetEntities.ContainsKey(definition.Entity);
        }

        internal bool IsDefinitionAlreadyCopiedOrReplaced(CopyDesignEntityDefinition definition)
        {
            return definition.IsCopy || IsDefinitionReplaced(definition);
        }

        /// <summary>
        /// The child of the first reference, not removed, whose child is a copy or a replacement;
        /// null when there is none.
        /// </summary>
        internal CopyDesignEntityDefinition FindTheFirstCopiedOrReplacedChildDefinition(IEnumerable<CopyDesignReference> childReferences)
        {
            CopyDesignReference reference = childReferences.FirstOrDefault(r =>
                r.Status != CopyDesignReference.StatusEnum.Remove && r.Child != null && IsDefinitionAlreadyCopiedOrReplaced(r.Child));
            return reference == null ? null : reference.Child;
        }

        /// <summary>
        /// Copies the definition where it is used: every reference to it is repointed to one new
        /// copy. A definition that is a copy already is returned as it is.
        /// </summary>
        private CopyDesignEntityDefinition CopyDefinition(CopyDesignEntityDefinition definition)
        {
            if (definition.IsCopy)
                return definition;

            var references = GetCopiedListOfReferencesWithChildDefintion(definition);
            var copiedDefinition = CreateCopyOfDefinition(definition, null);
            foreach (CopyDesignReference reference in references)
            {
                ReplaceReference(reference, copiedDefinition);
            }
            return copiedDefinition;
        }

        private void CopyDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, string copyToFolder)
        {
            foreach (CopyDesignEntityDefinition definition in definitions.ToList())
            {
                using (ModifyingActionScoper_())
                {
                    var copiedDefinition = CopyDefinition(definition);
                    if (!string.IsNullOrEmpty(copyToFolder))
                        SetCopiedDefinitionDestinationFolderOverride(copiedDefinition, copyToFolder);
                }
            }
        }

        /// <summary>
        /// Copies each definition and everything below it that is not removed.
        /// </summary>
        private void CopyBranchDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, string copyToFolder)
        {
            CopyDefinitions_(GetBranchDefinitions(definitions), copyToFolder);
        }

        /// <summary>
        /// Reverts each definition and everything below it; library definitions only when asked.
        /// </summary>
        private void RevertBranchDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, bool libraries)
        {
            var branch = GetBranchDefinitions(definitions)
                .Where(d => libraries || !CopyDesignUtils.IsEntityLibrary(d.Entity))
                .ToList();
            RevertDefinitions_(branch);
        }

        /// <summary>
        /// Reverts each reference and the references below its child.
        /// </summary>
        private void RevertBranchReferences_(IEnumerable<CopyDesignReference> references)
        {
            var referencesToRevert = new List<CopyDesignReference>();
            var visited = new HashSet<CopyDesignEntityDefinition>();
            var pending = new Stack<CopyDesignReference>(references);
            while (pending.Count > 0)
            {
                CopyDesignReference reference = pending.Pop();
                referencesToRevert.Add(reference);
                if (reference.Child != null && visited.Add(reference.Child))
                {
                    foreach (CopyDesignReference childReference in reference.Child.ChildReferences)
                        pending.Push(childReference);
                }
            }
            foreach (CopyDesignReference reference in referencesToRevert)
            {
                using (ModifyingActionScoper_())
                    RevertReference(reference);
            }
        }

        /// <summary>
        /// The definitions and, below each, the children of its references that are not removed;
        /// each once, parents before children.
        /// </summary>
        private List<CopyDesignEntityDefinition> GetBranchDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            var result = new List<CopyDesignEntityDefinition>();
            var visited = new HashSet<CopyDesignEntityDefinition>();
            var pending = new Queue<CopyDesignEntityDefinition>(definitions);
            while (pending.Count > 0)
            {
                CopyDesignEntityDefinition definition = pending.Dequeue();
                if (definition == null || !visited.Add(definition))
                    continue;
                result.Add(definition);
                foreach (CopyDesignReference reference in definition.ChildReferences)
                {
                    if (reference.Status != CopyDesignReference.StatusEnum.Remove)
                        pending.Enqueue(reference.Child);
                }
            }
            return result;
        }

        /// <summary>
        /// Repoints the reference to a new child and keeps the model's maps and pending events in
        /// step; a child left without references is handled as unreferenced.
        /// </summary>
        private void ReplaceReference(CopyDesignReference reference, CopyDesignEntityDefinition newChild)
        {
            CopyDesignEntityDefinition previousChild = reference.Child;
            if (previousChild == newChild)
                return;

            PreModifyingAReference_ExceptSettingRemove(reference);

            m_definitionToReferencesWithChildDefinition.RemoveValue(previousChild, reference);
            reference.SetChild(newChild);
            m_definitionToReferencesWithChildDefinition.AddRangeCollection(newChild, new[] { reference });

            // An existing definition that was left unreferenced comes back with its children.
            var restoredReferences = RemoveDefinitionFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(newChild);
            if (restoredReferences.Any())
                AddRealReferences(restoredReferences);
            if (reference.Parent == null)
            {
                m_definitionToRootReference.Remove(previousChild);
                m_definitionToRootReference[newChild] = reference;
            }

            bool newChildHasEquivalentReferences = GetReferencesWithChildDefinition_(newChild).Any(r => r != reference);
            PendingEvent_ModifiedReference(reference, previousChild, newChildHasEquivalentReferences);
            TrackReferenceForCopyParentsAutomatically(reference);
            CheckForAndHandleUnreferencedDefinitionRecursively(previousChild);
        }

        /// <summary>
        /// Repoints the references to the new definition; with checkReplaceAllowed, references
        /// that do not allow a replacement are left as they are.
        /// </summary>
        private void ReplaceReferences_(IEnumerable<CopyDesignReference> references, CopyDesignEntityDefinition newDefinition, bool checkReplaceAllowed)
        {
            foreach (CopyDesignReference reference in references.ToList())
            {
                if (checkReplaceAllowed && !reference.IsReplaceAllowed)
                    continue;
                using (ModifyingActionScoper_())
                    ReplaceReference(reference, newDefinition);
            }
        }

        /// <summary>
        /// Adds no undo step of its own, so the caller's scope must provide it.
        /// </summary>
        private void ReplaceReferencesInBulk(IEnumerable<CopyDesignReference> references, CopyDesignEntityDefinition newDefinition)
        {
            foreach (CopyDesignReference reference in references.ToList())
                ReplaceReference(reference, newDefinition);
        }

        private void ReplaceDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, CopyDesignEntityDefinition newDefinition, bool checkReplaceAllowed)
        {
            var definitionToReferences = GetDictionaryWithCopiedListOfReferencesWithChildDefinition(definitions);
            foreach (var pair in definitionToReferences)
                ReplaceReferences_(pair.Value, newDefinition, checkReplaceAllowed);
        }

        private void SetCopiedDefinitionDestinationFolderOverride(CopyDesignEntityDefinition definition, string destinationFolderPath)
        {
            SetCopiedDefinitionsDestinationFolderOverride_(new[] { definition }, destinationFolderPath);
        }

        /// <summary>
        /// Same rule as the dictionary form: an auto-copied definition recalculates instead of
        /// storing the path, a definition not copied yet is copied first.
        /// </summary>
        private void SetCopiedDefinitionsDestinationFolderOverride_(IEnumerable<CopyDesignEntityDefinition> definitions, string destinationFolderPath)
        {
            foreach (CopyDesignEntityDefinition definition in definitions.ToList())
            {
                CopyDesignEntityDefinition targetDefinition = definition;
                if (targetDefinition.AutoCopiedInfo != null)
                {
                    targetDefinition.CalculateAutoCopiedAndRequiresEditIfInvalid();
                }
                else
                {
                    if (targetDefinition.CopyInfo == null)
                        targetDefinition = CopyDefinition(definition);
                    if (targetDefinition.CopyInfo == null)
                        throw new InvalidOperationException("Destination Folder override can only be set on a copied definition.");
                    targetDefinition.CopyInfo.SetDestinationFolderOverride(destinationFolderPath);
                }
                PendingEvent_DefinitionDestinationFolderChanged(targetDefinition);
            }
        }

        private void SetCopiedDefinitionNumberingSchemeFieldValue(CopyDesignEntityDefinition definition, NumberingSchemeField field, string value)
        {
            SetCopiedDefinitionsNumberingSchemeFieldValues_(definition, new Dictionary<NumberingSchemeField, string> { { field, value } });
        }
        /// <summary>
        /// Gathers the relationships of the added and replacing entities again and brings the
        /// model in line with them; with refreshAll the listeners are told to start over.
        /// </summary>
        private void RefreshModel(CancellationToken ct, bool raiseModelRefreshed, bool refreshAll)
        {
            var entities = EntitiesToGatherFor.ToList();
            using (BeginEndEventsScoper_())
            using (ModifyingActionScoper_())
            {
                if (entities.Any())
                {
                    CopyDesignGetRelationshipsResult result = EntityOperationManager_GetRelationships(entities, m_gatheringOptions, ct);
                    ProcessRegatheredRelationships(result, Enumerable.Empty<IEntity>());
                }
                if (refreshAll)
                    PendingEvent_Reset();
            }
            if (raiseModelRefreshed)
                ModelRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reconciles the model with relationships gathered again: what the result no longer
        /// holds is removed, what changed is updated, what is new is added.
        /// </summary>
        private void ProcessRegatheredRelationships(CopyDesignGetRelationshipsResult result, IEnumerable<IEntity> addedEntities)
        {
            IEnumerable<CopyDesignEntityDefinition> newDefinitions;
            IEnumerable<CopyDesignReference> newReferences;
            IEnumerable<CopyDesignEntityDefinition> updatedDefinitions;
            IEnumerable<CopyDesignReference> updatedReferences;
            IEnumerable<CopyDesignEntityDefinition> deletedDefinitions;
            IEnumerable<CopyDesignReference> deletedReferences;
            CreateAndUpdateDefinitionsAndReferencesBasedOnRelationshipResults(result,
                out newDefinitions, out newReferences,
                out updatedDefinitions, out updatedReferences,
                out deletedDefinitions, out deletedReferences);

            RemoveDeletedDefinitionsAndReferencesFromTheModel(deletedDefinitions, deletedReferences);
            UpdateDefinitionsAndReferencesInTheModel(updatedDefinitions, updatedReferences);
            AddNewDefinitionsAndNewReferencesToModel(newDefinitions, newReferences, addedEntities);
        }

        /// <summary>
        /// Puts every definition below the root references into the graph, with an edge from
        /// each parent to each child it keeps.
        /// </summary>
        private void PopulateGraph(IEnumerable<CopyDesignReference> rootReferences, Graph<CopyDesignEntityDefinition> graph)
        {
            var visited = new HashSet<CopyDesignEntityDefinition>();
            var pending = new Stack<CopyDesignEntityDefinition>();
            foreach (CopyDesignReference rootReference in rootReferences)
            {
                if (rootReference.Child == null || rootReference.Status == CopyDesignReference.StatusEnum.Remove)
                    continue;
                graph.AddVertex(rootReference.Child);
                pending.Push(rootReference.Child);
            }
            while (pending.Count > 0)
            {
                CopyDesignEntityDefinition parent = pending.Pop();
                if (!visited.Add(parent))
                    continue;
                foreach (CopyDesignReference reference in parent.ChildReferences)
                {
                    if (reference.Child == null || reference.Status == CopyDesignReference.StatusEnum.Remove)
                        continue;
                    graph.AddEdge(parent, reference.Child);
                    pending.Push(reference.Child);
                }
            }
        }
    }
}

