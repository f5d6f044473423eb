/*
 * Gathers the outcome of a copy design in concurrent collections, so several workers can add
 * restrictions and uploaded entities at the same time. Status is derived on each read from whether
 * any restriction was queued.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    /// <summary>
    /// The outcome of a copy design: the restrictions that stopped it and, for each copied or
    /// edited definition, the entity uploaded for it.
    /// </summary>
    public sealed class CopyDesignResult
    {
        public enum CopyDesignStatus
        {
            Success,
            Restrictions
        }

        /// <summary>
        /// A queue keeps restrictions in the order they were added.
        /// </summary>
        private readonly ConcurrentQueue<CopyDesignRestriction> m_restrictions = new ConcurrentQueue<CopyDesignRestriction>();
        private readonly ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> m_originalDefinitionToUploadedEntity =
            new ConcurrentDictionary<CopyDesignEntityDefinition, IEntity>();

        public CopyDesignStatus Status
        {
            // A single queued restriction switches the status to Restrictions; there is no way to
            // remove one.
            get { return m_restrictions.IsEmpty ? CopyDesignStatus.Success : CopyDesignStatus.Restrictions; }
        }

        public IEnumerable<CopyDesignRestriction> Restrictions
        {
            // ToArray returns a snapshot, so restrictions added later do not affect a caller's
            // enumeration.
            get { return m_restrictions.ToArray(); }
        }

        /// <summary>
        /// The live dictionary is exposed, so callers may write to it directly as well as through
        /// AddUploadedEntity.
        /// </summary>
        public ConcurrentDictionary<CopyDesignEntityDefinition, IEntity> OriginalDefinitionToUploadedEntity
        {
            get { return m_originalDefinitionToUploadedEntity; }
        }

        public void AddRestriction(CopyDesignRestriction restriction)
        {
            m_restrictions.Enqueue(restriction);
        }

        public void AddRestriction(IEnumerable<CopyDesignRestriction> restrictions)
        {
            foreach (CopyDesignRestriction restriction in restrictions)
            {
                m_restrictions.Enqueue(restriction);
            }
        }

        public void AddUploadedEntity(CopyDesignEntityDefinition definition, IEntity uploadedEntity)
        {
            // The indexer overwrites: a second upload for the same definition replaces the first.
            m_originalDefinitionToUploadedEntity[definition] = uploadedEntity;
        }

        public void AddUploadedEntity(IDictionary<CopyDesignEntityDefinition, IEntity> definitionToUploadedEntity)
        {
            foreach (KeyValuePair<CopyDesignEntityDefinition, IEntity> pair in definitionToUploadedEntity)
            {
                // Pairs are stored one at a time, and each later pair for a key replaces the
                // earlier value.
                m_originalDefinitionToUploadedEntity[pair.Key] = pair.Value;
            }
        }
    }
}
