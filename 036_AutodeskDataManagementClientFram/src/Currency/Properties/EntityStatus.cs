using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Represents status of an entity in its working folder
    /// </summary>
    public class EntityStatus : IEquatable<EntityStatus>
    {

        #region Fields
        private CheckoutStateEnum m_checkedOutState;

        /// <summary>
        /// Version, revision and consumable default to Unknown. Checkout, error, lock and local
        /// edits take their enum's first value.
        /// </summary>
        private VersionStateEnum m_versionState = VersionStateEnum.Unknown;

        private RevisionStateEnum m_revisionState = RevisionStateEnum.Unknown;

        private ConsumableStateEnum m_consumableState = ConsumableStateEnum.Unknown;

        private ErrorStateEnum m_errorState;

        private LockStateEnum m_lockState;

        /// <summary>
        /// For files that are checked out by current user, local edit status if available (valid only for FileAssociation).
        /// </summary>
        private LocalEditsStateEnum m_localEditsState;

        /// <summary>
        /// Shared static instances that all callers get. Their state can still be changed through
        /// the public setters.
        /// </summary>
        private static EntityStatus m_goldLockStatus =
            new EntityStatus(ErrorStateEnum.None, CheckoutStateEnum.NotCheckedOut, VersionStateEnum.MatchesLatestVaultVersion, RevisionStateEnum.MatchesLatestRevision, ConsumableStateEnum.LatestConsumable, LockStateEnum.Locked, LocalEditsStateEnum.Unknown);

        private static EntityStatus m_silverLockStatus =
            new EntityStatus(ErrorStateEnum.None, CheckoutStateEnum.NotCheckedOut, VersionStateEnum.InVaultButNotOnDisk, RevisionStateEnum.Unknown, ConsumableStateEnum.Unknown, LockStateEnum.Locked, LocalEditsStateEnum.Unknown);
        #endregion

        #region Properties
        /// <summary>
        /// Returns global goldLock's status.
        /// </summary>
        public static EntityStatus goldLockStatus
        {
            get
            {
                return m_goldLockStatus;
            }
        }

        public static EntityStatus silverLockStatus
        {
            get
            {
                return m_silverLockStatus;
            }
        }
        #endregion
        #region Public members

        public EntityStatus()
        {
        }

        /// <summary>
        /// Initialize EntityStatus using formatted string representation (CheckoutState-VersionState)
        /// </summary>
        /// <param name="formattedStatus">formatted status string</param>
        public EntityStatus(string formattedStatus)
        {
            // Null or empty input leaves the defaults set above.
            if (formattedStatus != null && formattedStatus.Length > 0)
            {
                string[] statuses = formattedStatus.Split('-');

                //
                // *Note* Must update this method anytime we add a new status!
                //
                if (statuses.Length != 7)
                {
                    throw new System.ArgumentException();
                }

                this.m_checkedOutState = (CheckoutStateEnum)Enum.Parse(typeof(CheckoutStateEnum), statuses[0]);
                this.m_lockState = (LockStateEnum)Enum.Parse(typeof(LockStateEnum), statuses[1]);
                this.m_consumableState = (ConsumableStateEnum)Enum.Parse(typeof(ConsumableStateEnum), statuses[2]);
                this.m_versionState = (VersionStateEnum)Enum.Parse(typeof(VersionStateEnum), statuses[3]);
                this.m_revisionState = (RevisionStateEnum)Enum.Parse(typeof(RevisionStateEnum), statuses[4]);
                this.m_localEditsState = (LocalEditsStateEnum)Enum.Parse(typeof(LocalEditsStateEnum), statuses[5]);
                this.m_errorState = (ErrorStateEnum)Enum.Parse(typeof(ErrorStateEnum), statuses[6]);
            }
        }

        public EntityStatus(ErrorStateEnum errorState, CheckoutStateEnum checkoutState, VersionStateEnum versionState, LockStateEnum lockState, LocalEditsStateEnum localEditsState)
        {
            this.m_errorState = errorState;
            this.m_checkedOutState = checkoutState;
            this.m_versionState = versionState;
            this.m_lockState = lockState;
            this.m_localEditsState = localEditsState;
        }

        /// <summary>
        /// Revision and consumable state are set after the chained constructor, which leaves them
        /// Unknown.
        /// </summary>
        public EntityStatus(ErrorStateEnum errorState, CheckoutStateEnum checkoutState, VersionStateEnum versionState, RevisionStateEnum revisionState, ConsumableStateEnum consumableState, LockStateEnum lockState, LocalEditsStateEnum localEditsState) :
            this(errorState, checkoutState, versionState, lockState, localEditsState)
        {
            this.m_revisionState = revisionState;
            this.m_consumableState = consumableState;
        }

        public CheckoutStateEnum CheckoutState
        {
            get
            {
                return this.m_checkedOutState;
            }
            set
            {
                this.m_checkedOutState = value;
            }
        }

        public VersionStateEnum VersionState
        {
            get
            {
                return this.m_versionState;
            }
            set
            {
                this.m_versionState = value;
            }
        }

        // internal is intentional since we don't want to expose this to 3rd party
        public ErrorStateEnum ErrorState
        {
            get { return this.m_errorState; }
            // Any error other than None resets checkout, version, revision and consumable state to
            // Unknown. Lock and local-edits state are kept.
            internal set
            {
                this.m_errorState = value;
                if (this.m_errorState != ErrorStateEnum.None)
                {
                    this.CheckoutState = CheckoutStateEnum.Unknown;
                    this.VersionState = VersionStateEnum.Unknown;
                    this.RevisionState = RevisionStateEnum.Unknown;
                    this.ConsumableState = ConsumableStateEnum.Unknown;
                }
            }
        }

        public LockStateEnum LockState
        {
            get
            {
                return this.m_lockState;
            }
            set
            {
                this.m_lockState = value;
            }
        }

        public RevisionStateEnum RevisionState
        {
            get
            {
                return this.m_revisionState;
            }
            set
            {
                this.m_revisionState = value;
            }
        }

        public ConsumableStateEnum ConsumableState
        {
            get
            {
                return this.m_consumableState;
            }
            set
            {
                this.m_consumableState = value;
            }
        }

        public LocalEditsStateEnum LocalEditsState
        {
            get
            {
                return this.m_localEditsState;
            }
            set
            {
                this.m_localEditsState = value;
            }
        }

        /// <summary>
        /// Eg.returns NotCheckedOut-Unlocked-LatestConsumable-MatchesLatestVaultVersion-MatchesLatestRevision
        /// </summary>
        /// <returns>formatted string.</returns>
        public override string ToString()
        {
            //
            // *Note* Must update this method anytime we add a new status!
            //
            return CheckoutState + "-" + LockState +
                "-" + ConsumableState +
                "-" + VersionState +
                "-" + RevisionState +
                "-" + LocalEditsState +
                "-" + ErrorState;
        }

        #endregion

        #region Equality members

        /// <summary>
        /// Gets the hash code. Overriden to help in O(1) time equality comparisons
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is built from the same seven parts that Equals compares, so equal statuses
            // hash alike.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="EntityStatus"/>.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="EntityStatus"/>.</param>
        /// <returns>
        /// true if the specified <see cref="EntityStatus"/> is equal to the current
        /// <see cref="System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            EntityStatus status = obj as EntityStatus;
            if (status == null)
                return false;
            return Equals(status);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(EntityStatus other)
        {
            if (other == null)
                return false;
            // All seven states must match for two statuses to be equal.
            return other.CheckoutState == this.CheckoutState
                && other.ConsumableState == this.ConsumableState
                && other.ErrorState == this.ErrorState
                && other.LockState == this.LockState
                && other.RevisionState == this.RevisionState
                && other.VersionState == this.VersionState
                && other.LocalEditsState == this.LocalEditsState;
        }

        #endregion Equality members

        /// <summary>
        /// State of the user with respect to this file.
        /// </summary>
        public enum CheckoutStateEnum
        {
            Unknown,
            CheckedOutByCurrentUser,
            CheckedOutByOtherUser,
            NotCheckedOut,
        }

        public enum VersionStateEnum
        {
            /// <summary>
            /// File is not in the local folder, but is under file version control in Autodesk Vault.
            /// </summary>
            InVaultButNotOnDisk,

            /// <summary>
            /// File is present in the local folder, but is not present in Autodesk Vault.
            /// </summary>
            OnDiskButNotInVault,

            /// <summary>
            /// Local copy equals latest version in Vault.
            /// </summary>
            MatchesLatestVaultVersion,

            /// <summary>
            /// File is present in the local folder, but does not exist in Autodesk Vault.
            /// </summary>
            MatchesNoVaultVersion,

            /// <summary>
            /// File is present in the local folder, but is not the latest version in Autodesk Vault.
            /// </summary>
            MatchesOlderVaultVersion,

            /// <summary>
            /// File is in an unknown state. For exapmle the file is checked out and the local copy does not match
            /// the version that was checked out.
            /// </summary>
            Unknown
        }

        public enum RevisionStateEnum
        {
            /// <summary>
            /// The version of the file is the latest revision of the item in the Vault.
            /// </summary>
            MatchesLatestRevision,

            /// <summary>
            /// Revision of the file is not the latest item revision in Vault.
            /// </summary>
            MatchesHistoricalRevision,

            /// <summary>
            /// Status of file's item revision is unknown.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// Comparison to latest version's release state.
        /// </summary>
        public enum ConsumableStateEnum
        {
            /// <summary>
            /// File is consumable in the latest vault version itself.
            /// </summary>
            LatestConsumable,

            /// <summary>
            /// File's current consumability state doesn't match that of the latest vault version.
            /// </summary>
            NotLatestConsumable,

            /// <summary>
            /// File's consumability state is unknown. This is to due to this being an article gold-locked.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// Any error states the file.
        /// </summary>
        public enum ErrorStateEnum
        {
            None,
            NoWorkingFolder,
            CouldNotComputeChecksum,
            FilePathTooLong,
        }

        /// <summary>
        /// States whether file has local edits.
        /// </summary>
        public enum LocalEditsStateEnum
        {
            Unknown,
            DoesNotHaveLocalEdits,
            HasLocalEdits
        }

        public enum LockStateEnum
        {
            /// <summary>
            /// Lock status is unknown.
            /// </summary>
            Unknown,

            /// <summary>
            /// Vault Professional 2009: The file is goldlocked.
            /// </summary>
            Locked,

            /// <summary>
            /// Vault Professional 2009: The file is not goldlocked.
            /// </summary>
            Unlocked
        }
    }
}
