using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]

    /// <summary>
    /// provide information on the association between changes to Copy Design references
    /// and changes to the definition of a Vault file
    /// </summary>
    public sealed class CopyDesignReferencesEventArgs : EventArgs
    {
        private readonly IEnumerable<CopyDesignReference> m_references;

        internal CopyDesignReferencesEventArgs(IEnumerable<CopyDesignReference> references)
        {
            m_references = references;
        }

        /// <summary>
        ///  Gets all references, this is set when the definition for a file changes,
        /// any reference changed have a <see cref="CopyDesignReference.Status"/> of <see cref="CopyDesignReference.StatusEnum.Replace"/>
        /// </summary>
        public IEnumerable<CopyDesignReference> References { get { return m_references; } }
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class CopyDesignDefinitionsEventArgs: EventArgs
    {
        private readonly IEnumerable<CopyDesignEntityDefinition> m_definitions;

        internal CopyDesignDefinitionsEventArgs(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            m_definitions = definitions;
        }

        //Gets all definitions, this is set when the references for a file change

        public IEnumerable<CopyDesignEntityDefinition> Definitions { get { return m_definitions; } }
    }

    /// <summary>
    /// Provide information on the association between change to Copy Design references and changes to
    /// definitions of Vault files
    /// </summary>
    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReferencesAndDefinitionChangesEventArgs: EventArgs
    {
        private readonly List<CopyDesignReference>  m_referencesAdded;
        private readonly List<CopyDesignReference> m_referencesRemoved;
        private readonly List<ModifiedReference> m_referencesModified;

        private readonly List<CopyDesignEntityDefinition> m_definitionsAdded;
        private readonly List<CopyDesignEntityDefinition> m_definitionsRemoved;
        private readonly List<CopyDesignEntityDefinition> m_definitionsModified;

        public ReferencesAndDefinitionChangesEventArgs(IEnumerable<CopyDesignReference> referencesAdded,
                                                        IEnumerable<CopyDesignReference> referencesRemoved,
                                                        IEnumerable<ModifiedReference> referencesModified,
                                                        IEnumerable<CopyDesignEntityDefinition>definitionsAdded,
                                                        IEnumerable<CopyDesignEntityDefinition>definitionsRemoved,
                                                        IEnumerable<CopyDesignEntityDefinition>definitionsModified)
        {
            // The constructor takes a snapshot of each sequence with ToList, so later changes to
            // the caller's collections do not show in these event args, and a null argument throws
            // here.
            m_referencesAdded = referencesAdded.ToList();
            m_referencesRemoved = referencesRemoved.ToList();
            m_referencesModified = referencesModified.ToList();
            
            m_definitionsAdded = definitionsAdded.ToList();
            m_definitionsRemoved = definitionsRemoved.ToList();
            m_definitionsModified = definitionsModified.ToList();

        }

        public IEnumerable<CopyDesignReference> ReferencesAdded { get { return m_referencesAdded; } }
        public IEnumerable<CopyDesignReference> ReferencesRemoved { get { return m_referencesRemoved; } }
        public IEnumerable<ModifiedReference> ReferencesModified { get { return m_referencesModified; } }


        public IEnumerable<CopyDesignEntityDefinition> DefinitionsAdded { get { return m_definitionsAdded; } }
        public IEnumerable<CopyDesignEntityDefinition> DefinitionsRemoved { get { return m_definitionsRemoved; } }
        public IEnumerable<CopyDesignEntityDefinition> DefinitionsModified { get { return m_definitionsModified; } }



       
        /// <summary>
        /// A modified reference represents a reference that whose Status has changed to 
        /// <see cref="Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignReference.StatusEnum.Replace"/>.
        /// </summary>
        [BrowsableAttribute(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class ModifiedReference
        {
            private readonly CopyDesignReference m_modifiedReference;
            private readonly CopyDesignEntityDefinition m_previousChildDefinition;
            private readonly bool m_newChildHasEquivalentReferences;

            internal ModifiedReference(CopyDesignReference modifiedReference, CopyDesignEntityDefinition previousChildDefinition, bool newChildHasEquivalentReferences)
            {
                m_modifiedReference = modifiedReference;
                m_previousChildDefinition = previousChildDefinition;
                m_newChildHasEquivalentReferences = newChildHasEquivalentReferences;
            }

            /// <summary>
            /// Gets the old definition for the child reference  for the <see cref="Reference"/>,
            /// since the reference is not removed or added when the Status of the reference is changed to Replace   
            ///, the current Child can be found in the <see cref="Reference"/>.    
            /// </summary>
            public CopyDesignEntityDefinition PreviousChildDefinition { get { return m_previousChildDefinition; } }

            /// <summary>
            /// Gets the reference whose Status was changed to <see cref="Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignReference.StatusEnum.Replace"/>
            /// </summary>
            public CopyDesignReference Reference { get { return m_modifiedReference; } }

            /// <summary>
            /// Checks whether the references in the new Child Definition of <see cref="Reference"/>
            /// and the <see cref="PreviousChildDefinition"/> match.
            /// </summary>
            public bool NewChildDefinitionHasEquivalentReferencesToPreviousChild { get { return m_newChildHasEquivalentReferences; } }

        }

    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class CopyDesignReference
    {
        private readonly uint m_referenceId;
        private IReferenceInfo m_referenceInfo;
        private IEntityRelationship m_entityRelationship;
        private readonly CopyDesignEntityDefinition m_parent;
        private readonly CopyDesignEntityDefinition m_originalChild;
        private CopyDesignEntityDefinition m_child;
       
        //when a reference is of Status Removed, IsRemoveAllowed is true,
        //and the reference is actually removed when committing CopyDesign
        private bool m_removed;

        /// <summary>
        /// Only referenceInfo, child and originalChild are checked for null. Parent may be null,
        /// which is the case for top-level references.
        /// </summary>
        private CopyDesignReference(uint referenceId, IEntityRelationship entityRelationship, IReferenceInfo referenceInfo, CopyDesignEntityDefinition parent, CopyDesignEntityDefinition child, CopyDesignEntityDefinition originalChild, bool removed)
        {
            if (referenceInfo == null)
                throw new ArgumentNullException("referenceInfo");
            if (child == null)
                throw new ArgumentNullException("child");
            if (originalChild == null)
                throw new ArgumentNullException("originalChild");

            m_entityRelationship = entityRelationship;
            m_referenceInfo = referenceInfo;
            m_referenceId = referenceId;

            m_parent = parent;
            m_child = child;
            m_originalChild = originalChild;

            m_removed = removed;
        }

        /// <summary>
        /// A new reference starts with child and original child set to the same definition and is
        /// not removed, so its status is Original.
        /// </summary>
        internal CopyDesignReference(uint referenceId,IEntityRelationship entityRelationship, IReferenceInfo referenceInfo, CopyDesignEntityDefinition parent, CopyDesignEntityDefinition child)
            :this(referenceId,entityRelationship,referenceInfo,parent,child,child,false)
        {
        }

        /// <summary>
        /// Relationship and info can be swapped after construction, so IsRemoveAllowed,
        /// IsReplaceAllowed and IsAttachment may change for the same reference.
        /// </summary>
        internal void UpdateEntityRelationshipAndReferenceInfo(IEntityRelationship entityRelationship, IReferenceInfo referenceInfo)
        {
            m_entityRelationship = entityRelationship;
            m_referenceInfo = referenceInfo;
        }

        ///ID of the reference, this corresponds to AssociationID
        public uint ReferenceId { get { return m_referenceId; } }

        //the Parent of the reference, for top-level references, this is null,for all other references the Parent is the definition of a
        //Vault file
        public CopyDesignEntityDefinition Parent { get { return m_parent; } }

        //the child of the reference, initially this is the same as OriginalChild, however this may change as the user 
        //changes the child as well as when the user changes the definition of the Parent of the reference
        public CopyDesignEntityDefinition Child { get { return m_child; } }

        //the Original child of the reference - this is always the file that was the child of the reference when the reference was returned by Vault
        public CopyDesignEntityDefinition OriginalChild { get { return m_originalChild; } }

        /// <summary>
        /// gets whether the reference is a Remove, Original, Replace or Copy,
        ///some operations invalid for this status may return invalid results,
        ///the validity is indicated in the documentation for each property of <see cref="CopyDesignReference"/> 
        /// </summary>
        public StatusEnum Status { get { return CalculateStatus(); } }

        /// If <see langword="true"/> this indicates the reference can be removed.
        public bool IsRemoveAllowed { get { return m_referenceInfo.IsRemoveAllowed; } }

        /// <summary>
        /// If <see langword="true"/> this indicates the reference is an attachment,
        /// otherwise the reference is a dependency.
        /// </summary>
        public bool IsAttachment { get { return m_referenceInfo.IsAttachment; } }
        
        /// <summary>
        /// If <see langword="true"/> this indicates the reference is a Library reference,
        /// otherwise the reference is either a dependency or attachment.
        /// </summary>
        public bool IsLibrary { get { return CopyDesignUtils.IsEntityLibrary(m_child?.Entity); } }

        /// If <see langword="true"/> this indicates the child of the reference can be replaced, 
        public bool IsReplaceAllowed { get { return m_referenceInfo.IsReplaceAllowed; } }

        internal event EventHandler<ChildChangedEventArgs> ChildChanged;

        internal event EventHandler<EventArgs> IsRemovedChanged;


        internal void SetChild(CopyDesignEntityDefinition definition)
        {
            // Setting the same definition again does nothing and raises no event, so listeners
            // only hear about real changes.
            if (m_child == definition) return;
            // The previous child is saved before the field is overwritten so that the event args
            // can still report it.
            var previousChild = m_child;
            m_child = definition;
            fireChildChangedEvent(previousChild);
        
        }

        private void fireChildChangedEvent(CopyDesignEntityDefinition previousChild)
        {
            // The delegate is copied to a local first, so a handler unsubscribing on another
            // thread cannot leave a null between the check and the call.
            var eh = ChildChanged;
            if (eh == null) 
                return;
            var args=new ChildChangedEventArgs(this,previousChild);
            eh(this,args);
        }

        internal CopyDesignReference CreateCopyOfReferenceWithNewParent(uint referenceId, CopyDesignEntityDefinition newParent)
        {
           return new CopyDesignReference(referenceId,newParent,this);          
        }

        internal bool IsRemove
        {
            get { return m_removed; }
            set { SetIsRemove(value); }
        }

        internal IEntityRelationship EntityRelationship
        {
            get { return m_entityRelationship; }
        }

        private void SetIsRemove(bool isRemove)
        {
            // Asking to remove a reference whose info forbids removal throws. Clearing the flag is
            // always allowed.
            if (isRemove && !IsRemoveAllowed)
            {
                throw new InvalidOperationException("Attempting to set a CopyDesignReference to Removed, but Remove is not allowed");
            }

            // The event fires only when the flag actually flips, so setting the current value
            // again stays silent.
            if (isRemove != m_removed)
            {
                m_removed = isRemove;
                fireIsRemoveChangedEvent();
            }
        }

        private void fireIsRemoveChangedEvent()
        {
            var eh = IsRemovedChanged;
            if (eh == null) return;

            eh(this,EventArgs.Empty);
        }

        private IEntity ChildEntity { get { return m_child.Entity; } }
        private IEntity OriginalChildEntity { get { return m_originalChild.Entity; } }
       
        /// <summary>
        /// The copy keeps the relationship, info, current child, original child and removed flag,
        /// and swaps in only the parent and the id. The status the copy reports therefore matches
        /// the source.
        /// </summary>
        private CopyDesignReference(uint referenceId, CopyDesignEntityDefinition newParent, CopyDesignReference referenceToCopy)
            :this(referenceId,referenceToCopy.m_entityRelationship,referenceToCopy.m_referenceInfo,newParent,
                referenceToCopy.m_child,referenceToCopy.m_originalChild,referenceToCopy.m_removed)
        {
        }

        /// <summary>
        /// The checks run in a fixed order: Remove wins over everything, then Original, then Copy,
        /// and Replace is what is left. A removed reference reports Remove even when its child has
        /// also changed.
        /// </summary>
        private StatusEnum CalculateStatus()
        {
            if (m_removed) 
                return StatusEnum.Remove;
            
            if (IsChildOriginal())
                return StatusEnum.Original;
            
            if (IsChildCopyOfOriginalChild()) 
                return StatusEnum.Copy;
            
            return StatusEnum.Replace;
        }

        private bool IsChildOriginal()
        {
            // This compares references, not values, so an equal but separate definition does not
            // count as the original.
            return m_child == m_originalChild;
        }

        private bool IsChildCopyOfOriginalChild()
        {
            // Here a child counts as a copy when it is a different definition object but points at
            // the same entity iteration as the original child. Any other entity gives Replace.
            return ChildEntity.EntityIterationId == OriginalChildEntity.EntityIterationId;
        }

        internal class ChildChangedEventArgs : EventArgs
        {
            private readonly CopyDesignReference m_reference;
            private readonly CopyDesignEntityDefinition m_previousChild;


            public ChildChangedEventArgs(CopyDesignReference reference, CopyDesignEntityDefinition previousChild)
            {
                m_reference = reference;
                m_previousChild = previousChild;
            }

            public CopyDesignReference Reference { get { return m_reference; } }


            public CopyDesignEntityDefinition PreviousChild { get { return m_previousChild; } }
        }

        public interface IReferenceInfo
        {
            bool IsRemoveAllowed { get; }
            bool IsReplaceAllowed { get; }
            bool IsAttachment { get; }

        }

        public enum StatusEnum
        {
            Original,
            Copy,
            Replace,
            Remove
        }
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class CopyDesignRevisionSettings
    {
        public readonly bool IsConsumable;
        public readonly bool IsRevisionTip; 
        public CopyDesignRevisionSettings(bool isConsumable, bool isRevisionTip) 
        {
            IsConsumable = isConsumable;
            IsRevisionTip = isRevisionTip;
        }
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class CopyDesignRelationshipGatheringOptions
    {
        private readonly CopyDesignRevisionSettings m_revisionSettings;
        private readonly bool m_includeAttachments;
        private readonly bool m_includeLibraryContents;
        private readonly VersionGatheringOption? m_versionGatheringOption;

        public CopyDesignRelationshipGatheringOptions(CopyDesignRevisionSettings revisionSettings, VersionGatheringOption versionGatheringOption, bool includeAttachments, bool includeLibraryContents)
            : this(revisionSettings, includeAttachments, includeLibraryContents)
        {
            m_versionGatheringOption = versionGatheringOption;
        }

        public CopyDesignRelationshipGatheringOptions(CopyDesignRevisionSettings revisionSettings, bool includeAttachments,bool includeLibraryContents)
        {
            m_includeAttachments = includeAttachments;
            m_includeLibraryContents = includeLibraryContents;
            m_revisionSettings = revisionSettings;
        }

        public bool IncludeAttachments { get { return m_includeAttachments; } }
        public bool IncludeLibraryContents { get { return m_includeLibraryContents; } }

        public VersionGatheringOption VersionGatheringOption
        {
            get
            {
                // An option given at construction wins. Otherwise any revision settings switch
                // gathering to Revision; with null settings gathering uses Latest, and both biases
                // below are false.
                if (m_versionGatheringOption.HasValue)
                    return m_versionGatheringOption.Value;
                if (m_revisionSettings != null)
                    return VersionGatheringOption.Revision;
                return VersionGatheringOption.Latest;
            }
        }

        public bool ReleaseBiased
        {
            get
            {
                return (m_revisionSettings != null && m_revisionSettings.IsConsumable);
            }
        }
        /// <summary>
        /// Date bias holds only when settings exist and neither the consumable flag nor the
        /// revision-tip flag is set. Consumable on its own means release bias instead.
        /// </summary>
        public bool DateBiased
        {
            get
            {
                return (m_revisionSettings != null 
                        && m_revisionSettings.IsConsumable == false
                        && m_revisionSettings.IsRevisionTip == false);
            }
        }

        public CopyDesignRevisionSettings RevisionSettings { get { return m_revisionSettings; } }

        public override bool Equals(object obj)
        {
            return Equals(obj as CopyDesignRelationshipGatheringOptions);
        }

        public bool Equals(CopyDesignRelationshipGatheringOptions other)
        {
            return other != null 
                    && m_includeAttachments == other.m_includeAttachments 
                    && m_includeLibraryContents==other.m_includeLibraryContents
                    && m_revisionSettings == other.m_revisionSettings;
        }

        public override int GetHashCode()
        {
            return Framework.Internal.HashCodeUtil.GenerateHashCode(m_includeAttachments, m_includeLibraryContents, m_revisionSettings);
        }
    }
}
