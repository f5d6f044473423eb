/*
 * Keeps the state of the copy design model: the connection and gathering options it is built with,
 * the sets and maps of definitions and references, the option flags, and the depth counters and
 * pending notices that batch changes. Changes run inside nested scopes. A BeginEndEventsScoper
 * raises BeginEvents when the outermost one opens and collects notices in the pending
 * EventArgsData. When the outermost one closes, it fires those notices and then EndEvents. Each
 * such scope also opens a TrackCopyParentsAutomaticallyScoper, whose outermost close calls
 * DoAutomaticallyCopyParents. EventArgsData turns the raw additions, removals and DDM-only changes
 * of a batch into what the current mode should report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.EqualityComparers;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// The model's state: the definitions and references it holds, the options it copies with,
    /// the events it raises and the scopes that batch them.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
        private readonly Connection m_connection;
        private readonly ICopyDesignEntityOperationManager m_copyDesignEntityOperationManager;
        private readonly CopyDesignRelationshipGatheringOptions m_gatheringOptions;
        private readonly CopyDesignPropertyEditor m_copyDesignPropEditor;
        private readonly IEqualityComparer<IEntity> m_entityComparer = new EntityMasterIdComparer();
        private readonly IEqualityComparer<IEntityRelationship> m_entityRelationshipComparer = new EntityRelationshipEntityComparer();

        /// <summary>
        /// Existing definitions keyed by entity; the dictionary uses the default equality of
        /// IEntity, not m_entityComparer.
        /// </summary>
        private readonly Dictionary<IEntity, CopyDesignEntityDefinition> m_entityToExistingDefinitions = new Dictionary<IEntity, CopyDesignEntityDefinition>();
        private readonly HashSet<CopyDesignEntityDefinition> m_unreferencedExistingDefinitions = new HashSet<CopyDesignEntityDefinition>();
        private readonly HashSet<CopyDesignEntityDefinition> m_copiedDefinitions = new HashSet<CopyDesignEntityDefinition>();
        private readonly HashSet<CopyDesignReference> m_rootReferences = new HashSet<CopyDesignReference>();
        private readonly HashSet<CopyDesignReference> m_realReferences = new HashSet<CopyDesignReference>();
        private readonly Dictionary<CopyDesignEntityDefinition, CopyDesignReference> m_definitionToRootReference = new Dictionary<CopyDesignEntityDefinition, CopyDesignReference>();
        private readonly Dictionary<CopyDesignEntityDefinition, HashSet<CopyDesignReference>> m_definitionToReferencesWithChildDefinition = new Dictionary<CopyDesignEntityDefinition, HashSet<CopyDesignReference>>();
        private readonly Dictionary<CopyDesignEntityDefinition, HashSet<CopyDesignReference>> m_definitionToReferencesWithOriginalChildDefinition = new Dictionary<CopyDesignEntityDefinition, HashSet<CopyDesignReference>>();
        /// <summary>
        /// Per-definition DDM-only flag; the current-mode calculations in EventArgsData treat
        /// changes in DDM-only state as additions or removals outside drawing design mode.
        /// </summary>
        private readonly Dictionary<CopyDesignEntityDefinition, bool> m_definitionsToIsDDMOnly = new Dictionary<CopyDesignEntityDefinition, bool>();
        private readonly Dictionary<CopyDesignReference, bool> m_referencesToIsDDMOnly = new Dictionary<CopyDesignReference, bool>();
        private readonly HashSet<IEntity> m_addedEntities = new HashSet<IEntity>();
        private readonly Dictionary<IEntity, long> m_replacementTargetEntities = new Dictionary<IEntity, long>();
        private readonly Dictionary<FileIteration, List<Rule>> m_fileToRule = new Dictionary<FileIteration, List<Rule>>();
        private readonly PropertyValues m_modifiedValues = new PropertyValues();
        private readonly ReferenceReadonly<Folder> m_referenceToDefaultDestinationFolder;

        private CopyDesignGetRelationshipsResult m_relationshipResult;
        private IEnumerable<FileRelationship> m_regatheredAssociationsToIncludeLibAndAttachments;
        /// <summary>
        /// Created eagerly, unlike the tracking and postponed-update fields below, which stay null
        /// until something assigns them.
        /// </summary>
        private Dictionary<long, FileIteration> m_masterIdToCommittedTipVersionsOfCheckedOutEntities = new Dictionary<long, FileIteration>();
        /// <summary>
        /// Null outside tracking; TrackCopyParentsAutomaticallyScoper only copies parents when this
        /// set is non-null at the outermost close.
        /// </summary>
        private HashSet<CopyDesignReference> m_trackedReferencesForAutomaticallyCopyParents;
        private HashSet<CopyDesignEntityDefinition> m_trackedDefinitionsExemptFromAutomaticallyCopyParents;
        private Dictionary<IEntity, Dictionary<PropertyDefinition, object>> m_postponedUpdate;
        private Dictionary<IEntity, string> m_postponedNameUpdate;
        private Dictionary<IEntity, string> m_postponedPathUpdate;
        /// <summary>
        /// Replaced by a fresh instance when the outermost events scope opens and again just before
        /// its notices fire, so each batch gets its own sets.
        /// </summary>
        private EventArgsData m_pendingEventArgs;
        private ActionProgressData m_actionProgressData;
        private PropertyDefinition m_propertyDefinitionHasModelState;
        private PropertyDefinition m_proeprtyIsTrueModelState;
        private NumberingScheme m_noneNumberingScheme;
        private Folder m_defaultDestinationFolder;
        private bool m_drawingDesignMode;
        private bool m_automaticallyCopyParents;
        private bool m_linkDrawingsAndModel;
        private bool m_removeBOMObject;
        private bool m_removeBOMObjectParents;
        private bool m_bulkUpdate;
        private bool m_isProfessional;
        private long m_numberOfPropMod;
        /// <summary>
        /// Ids handed out for references and definitions start at 1 and count up per model.
        /// </summary>
        private uint m_nextReferenceId = 1;
        private uint m_nextDefinitionId = 1;
        /// <summary>
        /// Depth counters for nested scopes; 0 means no scope of that kind is open.
        /// </summary>
        private int m_eventsScopeDepth;
        private int m_trackCopyParentsScopeDepth;
        private int m_modifyingActionDepth;

        public CopyDesignModel(Connection connection, CopyDesignRelationshipGatheringOptions gatheringOptions)
        {
            m_connection = connection;
            m_copyDesignEntityOperationManager = connection.CopyDesignEntityOperations;
            m_gatheringOptions = gatheringOptions;
            // The lambda reads m_defaultDestinationFolder on each access, so the reference sees
            // later assignments to the field, not the value at construction (null here).
            m_referenceToDefaultDestinationFolder = new ReferenceReadonly<Folder>(() => m_defaultDestinationFolder);
            // Pending notices exist from the start, so PendingEvent_* calls made outside any scope
            // do not hit null; they are dropped when the next outermost events scope replaces this
            // instance.
            m_pendingEventArgs = new EventArgsData(this);
            m_copyDesignPropEditor = new CopyDesignPropertyEditor(this);
        }

        /// <summary>Raised once the model was rebuilt from the server.</summary>
        public event EventHandler ModelRefreshed;

        /// <summary>Raised when a batch of changes starts; EndEvents closes it.</summary>
        public event EventHandler BeginEvents;

        public event EventHandler EndEvents;

        /// <summary>Raised in place of all other notices when the model was emptied.</summary>
        public event EventHandler Reset;

        public event EventHandler<ReferencesAndDefinitionChangesEventArgs> ReferencesAndDefinitionsChanged;

        public event EventHandler<CopyDesignDefinitionsEventArgs> DefinitionsNameChanged;

        public event EventHandler<CopyDesignDefinitionsEventArgs> DefinitionsDestinationFolderChanged;

        /// <summary>Raised when a name override replaced the numbering scheme of definitions with None.</summary>
        public event EventHandler<CopyDesignDefinitionsEventArgs> DefinitionsNameAndSchemeChanged;

        /// <summary>The definitions of the current mode that are referenced in the model.</summary>
        public IEnumerable<CopyDesignEntityDefinition> AllDefinitions
        {
            // Recomputed on every get; nothing is cached between reads.
            get { return GetAllDefinitionsForCurrentMode(); }
        }

        /// <summary>The copies of the current mode.</summary>
        public IEnumerable<CopyDesignEntityDefinition> CopiedDefinitions
        {
            get { return GetCopiedDefinitionsForCurrentMode(); }
        }

        /// <summary>The definitions of the current mode that are copied because a child is copied.</summary>
        public IEnumerable<CopyDesignEntityDefinition> AutoCopiedDefinitions
        {
            // Lazy: each enumeration filters AllDefinitions again, so the result follows the
            // model's current contents.
            get { return AllDefinitions.Where(d => d.IsAutoCopied()); }
        }

        /// <summary>The definitions of the current mode that are edited in place to follow their changed children.</summary>
        public IEnumerable<CopyDesignEntityDefinition> EditedDefinitions
        {
            get { return AllDefinitions.Where(d => d.IsEdited()); }
        }

        /// <summary>The references of the current mode, root references included.</summary>
        public IEnumerable<CopyDesignReference> AllReferences
        {
            get { return GetAllReferencesForCurrentMode(); }
        }

        public bool LinkDrawingsAndModel
        {
            get { return m_linkDrawingsAndModel; }
            // The setter does not write m_linkDrawingsAndModel itself; it calls
            // SetLinkDrawingsAndModel.
            set { SetLinkDrawingsAndModel(value); }
        }

        private void PendingEvent_Reset()
        {
            // The flag is one-way for this batch; nothing here clears it until the instance is
            // replaced.
            m_pendingEventArgs.SetReset();
        }

        private void PendingEvent_DefinitionsAdded(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            // UnionWith collapses duplicates, so adding the same definition twice in a batch
            // reports it once.
            m_pendingEventArgs.DefinitionsAdded.UnionWith(definitions);
        }

        private void PendingEvent_DefinitionsAddedDDMOnly(IEnumerable<CopyDesignEntityDefinition> ddmOnlyDefinitions)
        {
            foreach (CopyDesignEntityDefinition definition in ddmOnlyDefinitions)
            {
                // A remove followed by an add of the same definition cancels out.
                bool wasRemovedFromDDMOnly = m_pendingEventArgs.DefinitionsRemovedFromDDMOnly.Remove(definition);
                // HashSet.Remove returns false when the definition was not pending removal, and
                // only then is the addition recorded; e.g. remove-then-add leaves both sets
                // without it.
                if (!wasRemovedFromDDMOnly)
                    m_pendingEventArgs.DefinitionsAddedToDDMOnly.Add(definition);
            }
        }

        /// <summary>
        /// Marks a change of the model in progress; scopes nest.
        /// </summary>
        private sealed class ModifyingActionScoper : IDisposable
        {
            /// <summary>
            /// Set to null on Dispose so a second Dispose cannot decrement the depth twice.
            /// </summary>
            private CopyDesignModel m_model;

            public ModifyingActionScoper(CopyDesignModel model)
            {
                m_model = model;
                m_model.m_modifyingActionDepth++;
            }

            public void Dispose()
            {
                if (m_model == null)
                    return;
                m_model.m_modifyingActionDepth--;
                m_model = null;
            }
        }

        /// <summary>
        /// The outermost scope raises BeginEvents when it opens; when it closes it copies the
        /// qualifying parents, raises the queued notices and then EndEvents.
        /// </summary>
        private sealed class BeginEndEventsScoper : IDisposable
        {
            private CopyDesignModel m_model;
            private readonly IDisposable m_trackScoper;

            public BeginEndEventsScoper(CopyDesignModel model, string copyToFolder)
            {
                m_model = model;
                // Post-increment compares the old depth: only the scope that moves it from 0 to 1
                // starts a new batch and raises BeginEvents.
                if (m_model.m_eventsScopeDepth++ == 0)
                {
                    m_model.m_pendingEventArgs = new EventArgsData(m_model);
                    m_model.FireBeginEvents();
                }
                // Every events scope, nested or not, opens a tracking scope; the tracking depth
                // decides which one initializes and which one copies parents. The outermost closes
                // last, so its copyToFolder is the one passed to DoAutomaticallyCopyParents.
                m_trackScoper = new TrackCopyParentsAutomaticallyScoper(model, copyToFolder);
            }

            public void Dispose()
            {
                if (m_model == null)
                    return;
                // Tracking closes before the notices fire, so anything queued while copying
                // parents is still in the pending batch sent below.
                m_trackScoper.Dispose();
                // Pre-decrement: only the scope that brings the depth back to 0 fires notices and
                // EndEvents.
                if (--m_model.m_eventsScopeDepth == 0)
                {
                    EventArgsData pending = m_model.m_pendingEventArgs;
                    // The batch is swapped out before firing, so handlers that change the model
                    // fill a new batch instead of the sets being reported.
                    m_model.m_pendingEventArgs = new EventArgsData(m_model);
                    m_model.FirePendingEvents(pending);
                    m_model.FireEndEvents();
                }
                m_model = null;
            }
        }

        /// <summary>
        /// The outermost scope tracks the references changed inside it and, when it closes,
        /// copies the parents of the changed children if the model copies parents automatically.
        /// </summary>
        private sealed class TrackCopyParentsAutomaticallyScoper : IDisposable
        {
            private CopyDesignModel m_model;
            private readonly string m_copyToFolder;

            public TrackCopyParentsAutomaticallyScoper(CopyDesignModel model, string copyToFolder)
            {
                m_model = model;
                m_copyToFolder = copyToFolder;
                // Only the outermost tracking scope initializes the tracked references.
                if (m_model.m_trackCopyParentsScopeDepth++ == 0)
                {
                    m_model.InitializeTrackReferencesForCopyParentsAutomatically();
                }
            }

            public void Dispose()
            {
                if (m_model == null)
                    return;
                // Parents are copied only when the outermost tracking scope closes and a tracked
                // set exists.
                if (--m_model.m_trackCopyParentsScopeDepth == 0 && m_model.m_trackedReferencesForAutomaticallyCopyParents != null)
                {
                    m_model.DoAutomaticallyCopyParents(m_copyToFolder);
                }
                m_model = null;
            }
        }

        /// <summary>
        /// What a root reference allows: the user's own selection can be removed and replaced, and
        /// is never an attachment.
        /// </summary>
        private sealed class RootReferenceInfo : CopyDesignReference.IReferenceInfo
        {
            public bool IsRemoveAllowed
            {
                get { return true; }
            }

            public bool IsReplaceAllowed
            {
                get { return true; }
            }

            public bool IsAttachment
            {
                get { return false; }
            }
        }

        private sealed partial class EventArgsData
        {
            /// <summary>
            /// These accessors expose the live sets; callers add to and remove from them directly.
            /// </summary>
            public HashSet<CopyDesignEntityDefinition> DefinitionsAddedToDDMOnly
            {
                get { return m_definitionsAddedToDDMOnly; }
            }

            public HashSet<CopyDesignEntityDefinition> DefinitionsRemovedFromDDMOnly
            {
                get { return m_definitionsRemovedFromDDMOnly; }
            }

            public HashSet<CopyDesignEntityDefinition> DefinitionsModified
            {
                get { return m_definitionsModified; }
            }

            public HashSet<CopyDesignEntityDefinition> DefinitionsNameChanged
            {
                get { return m_definitionsNameChanged; }
            }

            public HashSet<CopyDesignEntityDefinition> DefinitionsDestinationFolderChanged
            {
                get { return m_definitionsDestinationFolderChanged; }
            }

            public HashSet<CopyDesignReference> ReferencesAdded
            {
                get { return m_referencesAdded; }
            }

            public HashSet<CopyDesignReference> ReferencesRemoved
            {
                get { return m_referencesRemoved; }
            }

            public HashSet<CopyDesignReference> ReferencesAddedToDDMOnly
            {
                get { return m_referencesAddedToDDMOnly; }
            }

            public HashSet<CopyDesignReference> ReferencesRemovedFromDDMOnly
            {
                get { return m_referencesRemovedFromDDMOnly; }
            }

            public Dictionary<uint, ReferencesAndDefinitionChangesEventArgs.ModifiedReference> ReferenceIdToModifiedReference
            {
                get { return m_referenceIdToModifiedReference; }
            }

            public bool Reset
            {
                get { return m_reset; }
            }

            public void SetReset()
            {
                m_reset = true;
            }

            // Outside drawing design mode a reference or definition that becomes drawing-only
            // disappears, and one that stops being drawing-only appears; in drawing design mode
            // everything is shown, so only real additions and removals count.
            public IEnumerable<CopyDesignReference> CalculateReferencesAddedForCurrentMode()
            {
                // Outside drawing design mode, a reference that stopped being DDM-only in this
                // batch also counts as added, unless it was removed in the same batch. The
                // returned sequence is lazy and reads the sets when enumerated.
                IEnumerable<CopyDesignReference> added = m_model.FilterReferencesForCurrentMode(m_referencesAdded);
                if (m_model.m_drawingDesignMode)
                    return added;
                return added.Union(m_referencesRemovedFromDDMOnly.Where(r => !m_referencesRemoved.Contains(r)));
            }

            public IEnumerable<CopyDesignReference> CalculateReferencesRemovedForCurrentMode()
            {
                // In drawing design mode removals are reported unfiltered, while additions still
                // pass FilterReferencesForCurrentMode.
                if (m_model.m_drawingDesignMode)
                    return m_referencesRemoved;
                // Outside drawing design mode, a reference that became DDM-only counts as removed,
                // unless it was added in this same batch.
                return m_referencesRemoved.Union(m_referencesAddedToDDMOnly.Where(r => !m_referencesAdded.Contains(r)));
            }

            public IEnumerable<ReferencesAndDefinitionChangesEventArgs.ModifiedReference> CalculateReferencesModifiedForCurrentMode()
            {
                // Each modified reference is filtered on its own as a one-element array and kept
                // only if the filter returns it.
                return m_referenceIdToModifiedReference.Values.Where(mr => m_model.FilterReferencesForCurrentMode(new[] { mr.Reference }).Any());
            }

            public IEnumerable<CopyDesignEntityDefinition> CalculateDefinitionsAddedForCurrentMode()
            {
                IEnumerable<CopyDesignEntityDefinition> added = m_model.FilterDefinitionsForCurrentMode(m_definitionsAdded);
                if (m_model.m_drawingDesignMode)
                    return added;
                // Same rule as for references: a definition that left DDM-only counts as added
                // unless it was also removed in this batch.
                return added.Union(m_definitionsRemovedFromDDMOnly.Where(d => !m_definitionsRemoved.Contains(d)));
            }

            public IEnumerable<CopyDesignEntityDefinition> CalculateDefinitionsRemovedForCurrentMode()
            {
                if (m_model.m_drawingDesignMode)
                    return m_definitionsRemoved;
                // A definition that became DDM-only counts as removed unless it was also added in
                // this batch.
                return m_definitionsRemoved.Union(m_definitionsAddedToDDMOnly.Where(d => !m_definitionsAdded.Contains(d)));
            }

            public IEnumerable<CopyDesignEntityDefinition> CalculateDefinitionsModifiedForCurrentMode()
            {
                return m_model.FilterDefinitionsForCurrentMode(m_definitionsModified);
            }
        }
    }
}
