using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        private void CollectUnnecessaryElements(CopyDesignReference refEntity,
            out HashSet<CopyDesignReference> referencesToDelete,
            out HashSet<CopyDesignEntityDefinition> definitionsToDelete,
            out HashSet<IEntity> entitiesToDelete)
        {
            // Find what needs to be collected by remove invalid elements.
            var validChildren = GetValidChildren();

            // Entities and definitions reached from a reference rooted at an added entity are
            // kept. Both the current child and the original child are counted, since they can
            // differ.
            var validEntities = validChildren.Select(x => x.Child.Entity).Concat(validChildren.Select(x => x.OriginalChild.Entity)).ToHashSet();
            var validDefinitions = (validChildren.Select(x => x.Child)).Concat(validChildren.Select(x => x.OriginalChild)).ToHashSet();

            var possibleReferencesToDelete = GetRelatedReferencesCollection(refEntity);

            // Everything reachable from refEntity, minus anything also reachable from a valid
            // root. A reference shared with a kept tree therefore survives the removal.
            referencesToDelete = (possibleReferencesToDelete.Except(validChildren)).ToHashSet();
            // defsToDelete is a local copy so the smart-closure lambda below can capture it,
            // because out parameters cannot be captured in a lambda. Both variables point to the
            // same set, so the later UnionWith on definitionsToDelete is not seen by the query.
            var defsToDelete = definitionsToDelete = (referencesToDelete.Select(x => x.Child).Concat(referencesToDelete.Select(x => x.OriginalChild)).Except(validDefinitions)).ToHashSet();
            entitiesToDelete = referencesToDelete.Select(x => x.Child.Entity).Concat(referencesToDelete.Select(x => x.OriginalChild.Entity)).Except(validEntities).ToHashSet();

            // Second pass: consider top-level references (Parent is null) flagged true in
            // m_referencesToIsDDMOnly. A candidate qualifies when its child, or one of that
            // child's direct children, is among the definitions already marked for deletion. Only
            // one level of children is checked.
            var referencesToSmartClosureCandidates = m_referencesToIsDDMOnly
                .Where(x => x.Value && x.Key.Parent == null && (x.Key.Child.ChildReferences.Any(y => defsToDelete.Contains(y.Child)) || defsToDelete.Contains(x.Key.Child)));

            // The whole tree under each qualifying candidate is pulled in, except references that
            // still hang under a valid root.
            var smartClosureEntityReferences = referencesToSmartClosureCandidates.SelectMany(x => GetRelatedReferencesCollection(x.Key)).Except(validChildren).ToHashSet();

            // Definitions are excluded against the first-pass deletions and against
            // validDefinitions. Entities are excluded against validEntities.
            var smartClosureDefinitions = (smartClosureEntityReferences.Select(x => x.Child).Concat(smartClosureEntityReferences.Select(x => x.OriginalChild)).Except(defsToDelete).Except(validDefinitions)).ToHashSet();
            var smartClosureEntities = smartClosureEntityReferences.Select(x => x.Child.Entity).Concat(smartClosureEntityReferences.Select(x => x.OriginalChild.Entity)).Except(validEntities).ToHashSet();

            // These unions run after the queries above have been fully evaluated into sets, so
            // they do not feed back into the smart-closure pass.
            referencesToDelete.UnionWith(smartClosureEntityReferences);
            definitionsToDelete.UnionWith(smartClosureDefinitions);
            entitiesToDelete.UnionWith(smartClosureEntities);
        }

        /// <summary>
        /// Returns cdRef and every reference reachable below it, each only once. The set also
        /// guards against cycles.
        /// </summary>
        private HashSet<CopyDesignReference> GetRelatedReferencesCollection(CopyDesignReference cdRef)
        {
            var children = new HashSet<CopyDesignReference>();
            GetRelatedReferencesCollectionRecursively(cdRef, ref children);
            return children;
        }

        /// <summary>
        /// Collects every reference reachable from root references whose child entity was
        /// explicitly added. If nothing was added, this is empty and nothing is protected from
        /// removal.
        /// </summary>
        private HashSet<CopyDesignReference> GetValidChildren()
        {
            var childCDRefs = new HashSet<CopyDesignReference>();

            foreach (var rChild in m_rootReferences.Where(x => m_addedEntities.Contains(x.Child.Entity)))
                GetRelatedReferencesCollectionRecursively(rChild, ref childCDRefs);

            return childCDRefs;
        }

        /// <summary>
        /// Depth-first walk. The Add check both stops revisits and breaks reference cycles, so the
        /// order of Add before recursion matters.
        /// </summary>
        private void GetRelatedReferencesCollectionRecursively(CopyDesignReference cdRef, ref HashSet<CopyDesignReference> children)
        {
            // If it's already there, everything below here has been evaluated.
            if (!children.Add(cdRef))
                return;

            foreach (var childRef in cdRef.Child.ChildReferences)
                GetRelatedReferencesCollectionRecursively(childRef, ref children);

            // When the original child is a separate object, its own child references must be
            // walked too. Otherwise references only present on the original tree would be missed.
            if (!ReferenceEquals(cdRef.OriginalChild, cdRef.Child)) // Happens with changed numbering on some FP versions.
            {
                foreach (var childRef in cdRef.OriginalChild.ChildReferences)
                    GetRelatedReferencesCollectionRecursively(childRef, ref children);
            }
        }

        /// <summary>
        /// Sets the DoNotEdit flag on the passed in definitions.
        /// </summary>
        public void SetDoNotEditDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions, bool doNotEdit)
        {
            // All public setters validate arguments before opening the scopers, so a bad call
            // raises no begin/end events.
            if (definitions == null) throw new ArgumentNullException(nameof(definitions));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetDoNotEditDefinitions_(definitions, doNotEdit);
        }

        /// <summary>
        /// Applies one numbering scheme to every given definition inside a single modifying action.
        /// </summary>
        public void SetCopiedDefinitionsNumberingScheme(
            IEnumerable<CopyDesignEntityDefinition> definitions,
            Currency.NumberingScheme numberingScheme)
        {
            if (definitions == null) throw new ArgumentNullException(nameof(definitions));
            if (numberingScheme == null) throw new ArgumentNullException(nameof(numberingScheme));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetDefinitionsNumberingScheme_(definitions, numberingScheme);
        }

        /// <summary>
        /// Each definition maps to its own set of field values. All of them are applied inside one
        /// event scope.
        /// </summary>
        public void SetCopiedDefinitionsNumberingSchemeFieldValues(IDictionary<CopyDesignEntityDefinition, IDictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingSchemeField, string>> definitionToFieldToValues)
        {
            if (definitionToFieldToValues == null) throw new ArgumentNullException(nameof(definitionToFieldToValues));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetCopiedDefinitionsNumberingSchemeFieldValues_(definitionToFieldToValues);
        }
        public void SetCopiedDefinitionNumberingSchemeFieldValues(CopyDesignEntityDefinition definition, IDictionary<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingSchemeField, string> fieldToValue)
        {
            if (definition == null) throw new ArgumentNullException(nameof(definition));
            if (fieldToValue == null) throw new ArgumentNullException(nameof(fieldToValue));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetCopiedDefinitionsNumberingSchemeFieldValues_(definition, fieldToValue);
        }
        /// <summary>
        /// Sets the same value for one field on every given definition. A null value is rejected,
        /// not treated as clearing.
        /// </summary>
        public void SetCopiedDefinitionsNumberingSchemeFieldValue(IEnumerable<CopyDesignEntityDefinition> definitions, Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingSchemeField field, string value)
        {
            if (definitions == null) throw new ArgumentNullException(nameof(definitions));
            if (field == null) throw new ArgumentNullException(nameof(field));
            if (value == null) throw new ArgumentNullException(nameof(value));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetCopiedDefinitionsNumberingSchemeFieldValue_(definitions, field, value);
        }

        /// <summary>
        /// Sets the destination folder override for the passed in definitions. A null or empty string will clear the override.
        /// Destination folder override is applied to the root, name collision or individual copied definitions.
        /// Destination folder override is automatically applied to referenced definitions whose DestFolder policy is not Specified but
        /// Inherited from the declaring definition.
        /// Files with Per File destination folder insert into the closest override in the inheritance hierarchy or the main destination
        /// folder if none of new destination locations are being overridden.
        /// If none of the referenced definitions belonging to same reference tree is destination folder overridden, then none of the referenced files'
        /// locations gets changed.
        /// </summary>
        public void SetCopiedDefinitionsDestinationFolderOverride(IEnumerable<CopyDesignEntityDefinition> definitions, string destinationFolderPath)
        {
            // destinationFolderPath may be null; only the definitions collection is required.
            if (definitions == null) throw new ArgumentNullException(nameof(definitions));
            // Scopers.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
                SetCopiedDefinitionsDestinationFolderOverride_(definitions, destinationFolderPath);
        }

        /// <summary>
        /// Sets the destination folder override for the passed in definitions, where the entity corresponding to the definition is the key for
        /// looking up the destination folder, which is located in the value. An empty string will clear the override.
        /// Destination folder override is applied to the root, name collision or individual copied definitions.
        /// Destination folder override is automatically applied to referenced definitions whose DestFolder policy is not Specified but
        /// Inherited from the declaring definition.
        /// Files with Per File destination folder insert into the closest override in the inheritance hierarchy or the main destination
        /// folder if none of new destination locations are being overridden.
        /// If none of the referenced definitions belonging to same reference tree is destination folder overridden, then none of the referenced files'
        /// locations gets changed.
        /// </summary>
        public void SetCopiedDefinitionsDestinationFolderOverride(Dictionary<IEntity, string> defsDestFoldersDict)
        {
            if (defsDestFoldersDict == null) throw new ArgumentNullException(nameof(defsDestFoldersDict));
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
            {
                // Each key is applied in turn inside one event scope, so an exception part way
                // leaves earlier entries already applied.
                foreach (var entity in defsDestFoldersDict.Keys)
                {
                    // FirstOrDefault yields null when the entity has no definition in
                    // AllDefinitions. Such a key then fails on the CopyInfo access below.
                    var definition = AllDefinitions.FirstOrDefault(t => t.Entity.Equals(entity));
                    string folderPath;
                    // The key comes from this same dictionary, so this lookup always succeeds.
                    if (defsDestFoldersDict.TryGetValue(entity, out folderPath))
                    {
                        var definitionToModify = definition;
                        var copyInfo = definition.CopyInfo;
                        // For auto-copied definitions the folder value is not stored here. Only
                        // the auto-copy state is recalculated, and the change event is still
                        // raised.
                        if (definitionToModify.AutoCopiedInfo != null)
                        {
                            definitionToModify.CalculateAutoCopiedAndRequiresEditIfInvalid();
                        }
                        else
                        {
                            // Do not override the destination folders of files that are non-copied and non-auto-copied
                            if (copyInfo == null)
                            {
                                // Also do not "auto-copy" the file (currently CopyDefinition) when it's not explicity copied.
                                definitionToModify = CopyDefinition(definition);
                                // CopyDefinition may return a different definition, so copyInfo
                                // and the event below must use the returned one.
                                copyInfo = definitionToModify.CopyInfo;
                            }

                            if (copyInfo == null)
                            {
                                throw new InvalidOperationException("Destination Folder override can only be set on a copied definition.");
                            }

                            copyInfo.SetDestinationFolderOverride(folderPath);
                        }

                        // Raised for the definition actually modified, which may be the newly
                        // copied one rather than the looked-up one.
                        PendingEvent_DefinitionDestinationFolderChanged(definitionToModify);
                    }
                }
            }
        }
    }
}
