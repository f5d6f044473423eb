/*
 * Works out which copy-design references, definitions and entities are no longer needed once a
 * reference is removed, and provides public setters for do-not-edit flags, numbering schemes,
 * numbering field values and destination folder overrides. Reachability is found by walking each
 * reference's Child and OriginalChild subtrees into a shared set. Anything reachable from a root
 * reference whose child entity is in m_addedEntities counts as valid and is never marked for
 * deletion. Each public setter checks its arguments for null, opens a begin/end events scope,
 * opens a modifying-action scope inside it, and only then does its work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
  public sealed partial class CopyDesignModel
  {
    /// <summary>
    /// Marks for deletion everything reachable from refEntity that no valid root reaches, covering
    /// both Child and OriginalChild of each reference. A second pass widens this through DDM-only
    /// roots.
    /// </summary>
    private void CollectUnnecessaryElements(
      CopyDesignReference refEntity,
      out HashSet<CopyDesignReference> referencesToDelete,
      out HashSet<CopyDesignEntityDefinition> definitionsToDelete,
      out HashSet<IEntity> entitiesToDelete)
    {
      HashSet<CopyDesignReference> validChildren = GetValidChildren();
      // Valid entities and definitions take both sides of every valid reference, so a definition
      // still used as an OriginalChild by a valid reference is kept.
      HashSet<IEntity> validEntities = validChildren.Select<CopyDesignReference, IEntity>(x => x.Child.Entity).Concat<IEntity>(validChildren.Select<CopyDesignReference, IEntity>(x => x.OriginalChild.Entity)).ToHashSet<IEntity>();
      HashSet<CopyDesignEntityDefinition> validDefinitions = validChildren.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.Child).Concat<CopyDesignEntityDefinition>(validChildren.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.OriginalChild)).ToHashSet<CopyDesignEntityDefinition>();
      HashSet<CopyDesignReference> relatedReferencesCollection = GetRelatedReferencesCollection(refEntity);
      referencesToDelete = relatedReferencesCollection.Except<CopyDesignReference>(validChildren).ToHashSet<CopyDesignReference>();
      // The local copy is needed because C# lambdas cannot capture an out parameter, and the DDM
      // filter below must read this set.
      HashSet<CopyDesignEntityDefinition> defsToDelete = definitionsToDelete = referencesToDelete.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.Child).Concat<CopyDesignEntityDefinition>(referencesToDelete.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.OriginalChild)).Except<CopyDesignEntityDefinition>(validDefinitions).ToHashSet<CopyDesignEntityDefinition>();
      entitiesToDelete = referencesToDelete.Select<CopyDesignReference, IEntity>(x => x.Child.Entity).Concat<IEntity>(referencesToDelete.Select<CopyDesignReference, IEntity>(x => x.OriginalChild.Entity)).Except<IEntity>(validEntities).ToHashSet<IEntity>();
      // Picks entries flagged true in m_referencesToIsDDMOnly that have no parent and whose child,
      // or a direct child reference's child, is already being deleted. For each one it takes
      // everything reachable from it, minus the valid references. It reads the first-pass
      // definitions only, before the unions below add to them.
      HashSet<CopyDesignReference> ddmOnlyReferences = m_referencesToIsDDMOnly.Where<KeyValuePair<CopyDesignReference, bool>>(x => x.Value && x.Key.Parent == null && (x.Key.Child.ChildReferences.Any<CopyDesignReference>(y => defsToDelete.Contains(y.Child)) || defsToDelete.Contains(x.Key.Child))).SelectMany<KeyValuePair<CopyDesignReference, bool>, CopyDesignReference>(x => GetRelatedReferencesCollection(x.Key)).Except<CopyDesignReference>(validChildren).ToHashSet<CopyDesignReference>();
      HashSet<CopyDesignEntityDefinition> ddmOnlyDefinitions = ddmOnlyReferences.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.Child).Concat<CopyDesignEntityDefinition>(ddmOnlyReferences.Select<CopyDesignReference, CopyDesignEntityDefinition>(x => x.OriginalChild)).Except<CopyDesignEntityDefinition>(validDefinitions).ToHashSet<CopyDesignEntityDefinition>();
      HashSet<IEntity> ddmOnlyEntities = ddmOnlyReferences.Select<CopyDesignReference, IEntity>(x => x.Child.Entity).Concat<IEntity>(ddmOnlyReferences.Select<CopyDesignReference, IEntity>(x => x.OriginalChild.Entity)).Except<IEntity>(validEntities).ToHashSet<IEntity>();
      // The union runs after all three DDM sets are built, so the filter above never sees its own
      // additions.
      referencesToDelete.UnionWith((IEnumerable<CopyDesignReference>) ddmOnlyReferences);
      definitionsToDelete.UnionWith((IEnumerable<CopyDesignEntityDefinition>) ddmOnlyDefinitions);
      entitiesToDelete.UnionWith((IEnumerable<IEntity>) ddmOnlyEntities);
    }

    /// <summary>
    /// Starts from an empty set, so the result holds cdRef and everything below it.
    /// </summary>
    private HashSet<CopyDesignReference> GetRelatedReferencesCollection(
      CopyDesignReference cdRef)
    {
      HashSet<CopyDesignReference> set = new HashSet<CopyDesignReference>();
      GetRelatedReferencesCollectionRecursively(cdRef, ref set);
      return set;
    }

    /// <summary>
    /// All qualifying roots share one set, so overlapping subtrees are visited once. If no root's
    /// entity is in m_addedEntities, the result is empty and nothing counts as valid.
    /// </summary>
    private HashSet<CopyDesignReference> GetValidChildren()
    {
      HashSet<CopyDesignReference> set = new HashSet<CopyDesignReference>();
      foreach (CopyDesignReference cdRef in m_rootReferences.Where<CopyDesignReference>((Func<CopyDesignReference, bool>) (x => m_addedEntities.Contains(x.Child.Entity))))
        GetRelatedReferencesCollectionRecursively(cdRef, ref set);
      return set;
    }

    /// <summary>
    /// Depth-first walk that adds cdRef and then recurses into the child references of Child, and
    /// of OriginalChild when it is a different object.
    /// </summary>
    private void GetRelatedReferencesCollectionRecursively(
      CopyDesignReference cdRef,
      ref HashSet<CopyDesignReference> children)
    {
      // A failed Add means this reference was already visited. Returning here stops repeated work
      // and keeps a cycle from recursing forever.
      if (!children.Add(cdRef))
        return;
      foreach (CopyDesignReference childRef in cdRef.Child.ChildReferences)
        GetRelatedReferencesCollectionRecursively(childRef, ref children);
      // This is an identity check, so an OriginalChild that is a separate object is walked even if
      // it compares equal to Child.
      if (ReferenceEquals(cdRef.OriginalChild, cdRef.Child))
        return;
      foreach (CopyDesignReference childRef in cdRef.OriginalChild.ChildReferences)
        GetRelatedReferencesCollectionRecursively(childRef, ref children);
    }

    /// <summary>
    /// The same check-then-scope pattern is used by each setter below. Only the wrapped private
    /// call differs.
    /// </summary>
    public void SetDoNotEditDefinitions(
      IEnumerable<CopyDesignEntityDefinition> definitions,
      bool doNotEdit)
    {
      if (definitions == null)
        throw new ArgumentNullException(nameof (definitions));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetDoNotEditDefinitions_(definitions, doNotEdit);
      }
    }

    /// <summary>
    /// Both the definitions and the scheme must be non-null. A null scheme throws before any scope
    /// opens.
    /// </summary>
    public void SetCopiedDefinitionsNumberingScheme(
      IEnumerable<CopyDesignEntityDefinition> definitions,
      NumberingScheme numberingScheme)
    {
      if (definitions == null)
        throw new ArgumentNullException(nameof (definitions));
      if (numberingScheme == null)
        throw new ArgumentNullException(nameof (numberingScheme));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetDefinitionsNumberingScheme_(definitions, numberingScheme);
      }
    }

    /// <summary>
    /// Takes per-definition field values in one call, so events are grouped under a single events
    /// scope.
    /// </summary>
    public void SetCopiedDefinitionsNumberingSchemeFieldValues(
      IDictionary<CopyDesignEntityDefinition, IDictionary<NumberingSchemeField, string>> definitionToFieldToValues)
    {
      if (definitionToFieldToValues == null)
        throw new ArgumentNullException(nameof (definitionToFieldToValues));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetCopiedDefinitionsNumberingSchemeFieldValues_(definitionToFieldToValues);
      }
    }

    /// <summary>
    /// Single-definition form. It calls the same private method name as the dictionary overload,
    /// but with a definition and its field map.
    /// </summary>
    public void SetCopiedDefinitionNumberingSchemeFieldValues(
      CopyDesignEntityDefinition definition,
      IDictionary<NumberingSchemeField, string> fieldToValue)
    {
      if (definition == null)
        throw new ArgumentNullException(nameof (definition));
      if (fieldToValue == null)
        throw new ArgumentNullException(nameof (fieldToValue));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetCopiedDefinitionsNumberingSchemeFieldValues_(definition, fieldToValue);
      }
    }

    /// <summary>
    /// Sets one field to the same value on every given definition. A null value is rejected, while
    /// an empty string is passed on.
    /// </summary>
    public void SetCopiedDefinitionsNumberingSchemeFieldValue(
      IEnumerable<CopyDesignEntityDefinition> definitions,
      NumberingSchemeField field,
      string value)
    {
      if (definitions == null)
        throw new ArgumentNullException(nameof (definitions));
      if (field == null)
        throw new ArgumentNullException(nameof (field));
      if (value == null)
        throw new ArgumentNullException(nameof (value));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetCopiedDefinitionsNumberingSchemeFieldValue_(definitions, field, value);
      }
    }

    /// <summary>
    /// Only definitions is checked. destinationFolderPath is passed on unchecked.
    /// </summary>
    public void SetCopiedDefinitionsDestinationFolderOverride(
      IEnumerable<CopyDesignEntityDefinition> definitions,
      string destinationFolderPath)
    {
      if (definitions == null)
        throw new ArgumentNullException(nameof (definitions));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
          SetCopiedDefinitionsDestinationFolderOverride_(definitions, destinationFolderPath);
      }
    }

    /// <summary>
    /// Per-entity overrides. Each entry is handled in turn, so one that throws leaves the entries
    /// before it already applied.
    /// </summary>
    public void SetCopiedDefinitionsDestinationFolderOverride(
      Dictionary<IEntity, string> defsDestFoldersDict)
    {
      if (defsDestFoldersDict == null)
        throw new ArgumentNullException(nameof (defsDestFoldersDict));
      using (BeginEndEventsScoper_(null))
      {
        using (ModifyingActionScoper_())
        {
          foreach (IEntity entity in defsDestFoldersDict.Keys)
          {
            // A local copy gives the lambda its own variable to capture for this iteration.
            IEntity tempEntityValue = entity;
            // Looks up the first definition whose Entity equals the dictionary key.
            CopyDesignEntityDefinition definition = AllDefinitions.FirstOrDefault<CopyDesignEntityDefinition>((Func<CopyDesignEntityDefinition, bool>) (t => t.Entity.Equals((object) tempEntityValue)));
            string destinationFolderPath;
            // The key comes from Keys, so this lookup finds the path that was supplied for it.
            if (defsDestFoldersDict.TryGetValue(tempEntityValue, out destinationFolderPath))
            {
              CopyDesignEntityDefinition targetDefinition = definition;
              CopyDesignEntityDefinition.DefinitionCopyInfo definitionCopyInfo = definition.CopyInfo;
              // An auto-copied definition does not take the path. It gets its auto-copy state
              // recalculated instead, and the event below is still raised.
              if (targetDefinition.AutoCopiedInfo != null)
              {
                targetDefinition.CalculateAutoCopiedAndRequiresEditIfInvalid();
              }
              else
              {
                // A definition that has not been copied yet is copied first. From then on the copy
                // is the target, so the override and the event apply to it, not to the original.
                if (definitionCopyInfo == null)
                {
                  targetDefinition = CopyDefinition(definition);
                  definitionCopyInfo = targetDefinition.CopyInfo;
                }
                // If even the copy has no CopyInfo, the override cannot be stored, so this entry
                // fails.
                if (definitionCopyInfo == null)
                  throw new InvalidOperationException("Destination Folder override can only be set on a copied definition.");
                definitionCopyInfo.SetDestinationFolderOverride(destinationFolderPath);
              }
              // The folder-changed event is queued for the definition that was actually changed,
              // not necessarily the one looked up.
              PendingEvent_DefinitionDestinationFolderChanged(targetDefinition);
            }
          }
        }
      }
    }
  }
}
