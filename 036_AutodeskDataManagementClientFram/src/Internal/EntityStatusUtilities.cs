/*
 * Maps a vault entity's status to an icon pair and text, and builds hover tooltips for files,
 * change orders and items. A status is a combination of error, checkout, version, lock and
 * local-edit states, plus revision and consumable states when the server supports revisions. Two
 * dictionaries, one per server mode, are keyed by these full combinations and built lazily on
 * first use from theme-dependent image resources. Any combination that is not listed falls back to
 * one unknown style, which the constructor creates. The object is reached through the Instance
 * singleton, and Clear drops both tables so that images follow a theme change on the next lookup.
 * GetEntityStatusImage and GetEntityStatusTooltip read the same cached tables, and the tooltip
 * path builds the revision table itself when neither table exists yet.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    using Properties = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

    /// <summary>
    /// Provides helper methods for operations on vault entity's file statuses.
    /// </summary>
    ///
    /// <editorbrowsable state="never">This class is not intended for direct use.</editorbrowsable>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class EntityStatusUtilities
    {
        /// <summary>
        /// Exposes the singleton EntityStatusUtilities object.
        /// </summary>
        public static EntityStatusUtilities Instance
        {
            get
            {
                // The single object is created on the first read of Instance, and every later read
                // returns that same object. Because the constructor runs FillUnknownEntityStatus,
                // the fallback style exists before any caller can look up a status.
                if (m_instance == null)
                {
                    m_instance = new EntityStatusUtilities();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Destroys the cached image state so the status images are recalculated.
        /// </summary>
        public void Clear()
        {
            // Setting both fields to null is what forces a rebuild. InitializeBaseVaultStatus and
            // InitializeRevisionStatus only fill a table whose field is null, and they fetch
            // images through GetResource at that moment, so the next lookup picks up the theme
            // that is current then.
            entityStatusImageStylesWithRevisions = null;
            entityStatusImageStylesWithoutRevisions = null;
            // The unknown style is rebuilt at once rather than lazily, because
            // GetEntityStatusImage reads it through UnknownEntityStatusImageStyle with no null
            // check. Rebuilding it here also gives it the images of the theme that is current when
            // Clear runs.
            FillUnknownEntityStatus();
        }

        /// <summary>
        /// Gets the file status styles used when the server does not support revisions.
        /// </summary>
        public Dictionary<Properties.EntityStatus, EntityStatusImageStyle> EntityStatusImageStylesWithoutRevisions
        {
            get
            {
                // The first read builds the table, and later reads find the field non-null and
                // return the same dictionary object. A caller that adds or removes entries
                // therefore changes what every later lookup in this class sees, until Clear
                // discards the table.
                InitializeBaseVaultStatus();
                return entityStatusImageStylesWithoutRevisions;
            }
        }

        /// <summary>
        /// Gets the file status styles used when the server supports revisions.
        /// </summary>
        public Dictionary<Properties.EntityStatus, EntityStatusImageStyle> EntityStatusImageStylesWithRevisions
        {
            get
            {
                // This works the same way as the base-mode property, but for the seven-part-key
                // table. Once this table exists, GetEntityStatusTooltip uses it in preference to
                // the base table.
                InitializeRevisionStatus();
                return entityStatusImageStylesWithRevisions;
            }
        }

        #region GetEntityStatusImage
        /// <summary>
        /// Returns the vault entity's file status image and tooltip
        /// </summary>
        ///
        /// <param name="fileStatus">File status of vault file</param>
        /// <param name="supportsRevisions">Determines whether server supports revisions</param>
        /// <param name="useLargeIcons">Determines whether helper uses the large icons</param>
        ///
        /// <returns>Entity status image and tooltip</returns>
        public EntityStatusImageInfo GetEntityStatusImage(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.EntityStatus fileStatus,
            bool supportsRevisions,
            bool useLargeIcons)
        {
            // The table is chosen by server mode and built if needed. The match below is on the
            // whole status value. For example, a base-mode status of None, NotCheckedOut,
            // MatchesLatestVaultVersion, Unlocked, DoesNotHaveLocalEdits finds the current-copy
            // style. A status of None, CheckedOutByOtherUser, InVaultButNotOnDisk, Unlocked,
            // HasLocalEdits has no entry and gets the unknown style.
            Dictionary<Properties.EntityStatus, EntityStatusImageStyle> imagestyles = getImageStyles(supportsRevisions);

            EntityStatusImageStyle imageStyle = null;
            // After getImageStyles runs, the field it returns has been assigned, so the null test
            // only guards the empty case. TryGetValue relies on EntityStatus's own equality and
            // hashing, so every part of the status must agree with a listed key for a hit.
            if (imagestyles != null && imagestyles.TryGetValue(fileStatus, out imageStyle))
            {
                // Both branches pass the status itself and its ToString text as the first two
                // values and the style's Description as the last. Only the image accessor differs,
                // chosen by the large or small icon flag.
                if (useLargeIcons)
                {
                    return new EntityStatusImageInfo(
                        fileStatus,
                        fileStatus.ToString(),
                        imageStyle.GetLargeImageClone(),
                        imageStyle.Description);
                }

                // This is the small-icon result for a matched status; the large branch above has
                // already returned when useLargeIcons is true.
                return new EntityStatusImageInfo(
                    fileStatus,
                    fileStatus.ToString(),
                    imageStyle.GetSmallImageClone(),
                    imageStyle.Description);
            }

            // This is reached when the table lacks the combination. The unknown style was built
            // with vaultStatusUnknown for both of its text arguments, so the Description passed
            // here is that text in either mode.
            if (useLargeIcons)
            {
                // The fallback keeps the caller's status and its ToString text unchanged, so a
                // caller can still see which status had no entry; only the image and description
                // come from the unknown style.
                return new EntityStatusImageInfo(
                    fileStatus,
                    fileStatus.ToString(),
                    UnknownEntityStatusImageStyle.GetLargeImageClone(),
                    UnknownEntityStatusImageStyle.Description);
            }

            // This is the small-icon fallback, used when the status is missing from the table and
            // small icons are requested.
            return new EntityStatusImageInfo(
                fileStatus,
                fileStatus.ToString(),
                UnknownEntityStatusImageStyle.GetSmallImageClone(),
                UnknownEntityStatusImageStyle.Description);
        }

        /// <summary>
        /// Returns the vault entity's file status tooltip.
        /// </summary>
        ///
        /// <param name="entity">Vault entity</param>
        /// <param name="entityStatus">File status of vault file</param>
        /// <returns>Entity status tooltip</returns>
        public string GetEntityStatusTooltip(IEntity entity, Properties.EntityStatus entityStatus)
        {
            // The tooltip starts empty. An entity that is neither a FileIteration, a ChangeOrder
            // nor an ItemRevision, including a null entity, makes every cast null and returns this
            // empty string.
            string entityStatusTooltip = string.Empty;

            // The if-chain below tests the FileIteration cast first, then ChangeOrder, then
            // ItemRevision. The first non-null result decides which set of tooltip rules applies.
            FileIteration fileIteration = entity as FileIteration;

            // These two types of entities have a different set of rules for tooltip generation.
            ChangeOrder change = entity as ChangeOrder;
            ItemRevision item = entity as ItemRevision;

            // For files, the tooltip is a format string from the matched style filled with up to
            // four values: {0} the entity name, {1} the creating user's name, {2} the lifecycle
            // state name and {3} the revision label.
            if (fileIteration != null)
            {
                string lifecycleStateName;
                // An empty or null lifecycle state name is shown as the fileStatusNone resource
                // text, so the {2} slot is never blank.
                if (string.IsNullOrEmpty(fileIteration.LifecycleInfo.StateName))
                {
                    lifecycleStateName = VaultStatusResource.fileStatusNone;
                }
                else
                {
                    lifecycleStateName = fileIteration.LifecycleInfo.StateName;
                }

                string revisionLabel;
                // An empty or null revision label is replaced by the revisionNone resource text
                // for the {3} slot.
                if (string.IsNullOrEmpty(fileIteration.RevisionInfo.RevisionLabel))
                {
                    revisionLabel = VaultStatusResource.revisionNone;
                }
                else
                {
                    revisionLabel = fileIteration.RevisionInfo.RevisionLabel;
                }

                // When the status is Locked, the locked text is appended to the name on a new
                // line, so any format that uses {0} carries the lock notice. For a file named
                // A.ipt, the first argument becomes A.ipt, then a line break, then
                // propertyLockedTooltip.
                string entityName = fileIteration.EntityName;
                if (entityStatus.LockState == Properties.EntityStatus.LockStateEnum.Locked)
                {
                    entityName += Environment.NewLine;
                    entityName += VaultStatusResource.propertyLockedTooltip;
                }

                Dictionary<Properties.EntityStatus, EntityStatusImageStyle> imagestyles;
                // The format stays empty when no style matches, and string.Format on an empty
                // format returns an empty string.
                string tooltipformat = string.Empty;
                // The table is picked by which one has already been built, preferring the revision
                // table, and not by a server-mode flag. If only the base table exists, base-mode
                // formats are used; if both exist, the revision table is used. If neither exists,
                // getImageStyles(true) builds the revision table.
                if (this.entityStatusImageStylesWithRevisions != null)
                {
                    imagestyles = this.entityStatusImageStylesWithRevisions;
                }
                else if (this.entityStatusImageStylesWithoutRevisions != null)
                {
                    imagestyles = this.entityStatusImageStylesWithoutRevisions;
                }
                else
                {
                    // The member variable is not initialized yet.
                    imagestyles = this.getImageStyles(true);
                }
                
                EntityStatusImageStyle imageStyle = null;
                // A status missing from the chosen table leaves the format empty. A match takes
                // the style's TooltipFormat, whose placeholders select which of the four values
                // below appear.
                if (imagestyles.TryGetValue(entityStatus, out imageStyle))
                {
                    tooltipformat = imageStyle.TooltipFormat;
                }
                
                // string.Format replaces placeholders {0} to {3} and returns a format without
                // braces unchanged. A resource format with a placeholder index of 4 or more would
                // make it throw FormatException, because only four arguments are passed.
                entityStatusTooltip = string.Format(
                    tooltipformat,
                    entityName,
                    fileIteration.CreateUserName,
                    lifecycleStateName,
                    revisionLabel);

                // This covers formats that contain no placeholder. In that case the name with its
                // lock notice never reached the output, so the notice is appended here instead.
                // Example: format "Checked out" with Locked gives "Checked out", a new line and
                // propertyLockedTooltip. With no matching style, the empty result equals the empty
                // format, so a locked file's tooltip becomes just a line break and the notice.
                if (entityStatus.LockState == Properties.EntityStatus.LockStateEnum.Locked
                    && !tooltipformat.Contains("{")
                    && string.Compare(entityStatusTooltip, tooltipformat) == 0)
                {
                    entityStatusTooltip += Environment.NewLine;
                    entityStatusTooltip += VaultStatusResource.propertyLockedTooltip;
                }

                // Local edits are noted last and separately from the lock rule, so a locked file
                // with local edits can end with both notices, each on its own line.
                if (entityStatus.LocalEditsState == Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits)
                {
                    entityStatusTooltip += Environment.NewLine;
                    entityStatusTooltip += VaultStatusResource.vaultStatusModifierLocalFileModifiedTooltip;
                }
            }
            else if (change != null)
            {
                // Change orders get a fixed resource text only for the two lock values compared by
                // Equals, using EntityStatus's own equality. Any other status returns an empty
                // tooltip, and the name and format logic above does not run for them.
                if (entityStatus.Equals(EntityStatus.goldLockStatus))
                {
                    return VaultStatusResource.changeOrderVaultStatusGoldLock;
                }
                else if (entityStatus.Equals(EntityStatus.silverLockStatus))
                {
                    return VaultStatusResource.changeOrderVaultStatusSilverLock;
                }
                else
                {
                    return string.Empty;
                }
            }
            else if (item != null)
            {
                // Items follow the same two-value rule as change orders but return the
                // item-specific resource texts.
                if (entityStatus.Equals(EntityStatus.goldLockStatus))
                {
                    return VaultStatusResource.itemVaultStatusGoldLock;
                }
                else if (entityStatus.Equals(EntityStatus.silverLockStatus))
                {
                    return VaultStatusResource.itemVaultStatusSilverLock;
                }
                else
                {
                    return string.Empty;
                }
            }

            // Only the FileIteration branch reaches this return with built text; the change order
            // and item branches return directly, and other entities return the initial empty
            // string.
            return entityStatusTooltip;
        }

        /// <summary>
        /// The image resource class is chosen by the current WinForms theme: Dark and Light each
        /// have their own class, and any other theme value uses VaultStatusResource. Only images
        /// come from this wrapper; every text in the tables is read from VaultStatusResource,
        /// whatever the theme.
        /// </summary>
        private static ResourceWrapper GetResource()
        {
            switch (WinFormsTheme.Instance.CurrentTheme)
            {
                case Theme.Dark:
                    return new ResourceWrapper(typeof(VaultStatusResourceDark));
                case Theme.Light:
                    return new ResourceWrapper(typeof(VaultStatusResourceLight));
                default:
                    // Any theme value other than Dark or Light falls here and uses the default
                    // image class.
                    return new ResourceWrapper(typeof(VaultStatusResource));
            }
        }

        /// <summary>
        /// This style is built in the constructor and again in Clear. Its two text arguments are
        /// the same resource string, so the unknown text is shown whichever of them a caller reads.
        /// </summary>
        private void FillUnknownEntityStatus()
        {
            ResourceWrapper resources = GetResource();

            // Image names are keys looked up in the theme's resource class. The bigger image is
            // passed first and the smaller second, the same order used by the styles in both
            // tables.
            m_unknownEntityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusUnknown_Bigger_16"),
                resources.GetImage("VaultStatusUnknown_16"),
                VaultStatusResource.vaultStatusUnknown,
                VaultStatusResource.vaultStatusUnknown);
        }

        /// <summary>
        /// This builds the table used when the server has no revision support. Keys have five
        /// parts, in the order error, checkout, version, lock and local-edits state. The guard
        /// returns early once the field is set, and because the field is assigned before filling,
        /// an Add that throws leaves a partly filled table cached until Clear.
        /// </summary>
        private void InitializeBaseVaultStatus()
        {
            if (entityStatusImageStylesWithoutRevisions != null)
            {
                return;
            }

            // Dictionary.Add throws ArgumentException when an equal key is already present. Each
            // combination may therefore appear only once in the whole method, so adding a status
            // means first checking that no earlier block already lists it.
            entityStatusImageStylesWithoutRevisions = new Dictionary<Properties.EntityStatus, EntityStatusImageStyle>();

            // These two locals are reused throughout. Each style object applies to every key added
            // after it until the next style assignment, so a key's position decides which icon and
            // text it gets.
            Properties.EntityStatus entityStatus = null;
            EntityStatusImageStyle entityStatusImageStyle = null;

            // Images are resolved once here, with the theme that is current at this moment, and
            // stay in the table until Clear sets the field to null.
            ResourceWrapper resources = GetResource();

            // The three error styles share the yellow information images and differ only in their
            // texts. Each is keyed by one error value with every other part Unknown.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusNoWorkingFolder,
                VaultStatusResource.fileStatusNoWorkingFolderDesc);
            // This matches only when the checkout, version, lock and local-edits states are all
            // Unknown. A NoWorkingFolder status that also carried, say, NotCheckedOut would find
            // no key and show the unknown style.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.NoWorkingFolder,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusPathTooLong,
                VaultStatusResource.fileStatusPathTooLongDesc);
            // This has the same shape as the previous key, FilePathTooLong with all other parts
            // Unknown, and it needs an exact match of all five parts.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.FilePathTooLong,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusCouldNotCalculateChecksum,
                VaultStatusResource.fileStatusCouldNotCalculateChecksumDesc);
            // This is CouldNotComputeChecksum with all other parts Unknown. In this table, these
            // three keys are the only ones whose error state is not None.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.CouldNotComputeChecksum,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the first of two version-not-found styles in this table; it shares images
            // and texts with the one near the end. This one covers a not-checked-out file whose
            // local copy matches no vault version, with lock and edits Unknown.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusVersionNotFound,
                VaultStatusResource.fileStatusVersionNotFoundDesc);
            // The lock and local-edits parts are both Unknown here. The DoesNotHaveLocalEdits and
            // HasLocalEdits forms of this status are added to the second version-not-found style
            // near the end, so all three forms show the same text.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This new-file image for a file nobody has checked out is used for one key only. That
            // key is a local copy that matches the latest version, is unlocked and has local
            // edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusNotCheckedOutNew_Bigger_16"),
                resources.GetImage("VaultStatusNotCheckedOutNew_16"),
                VaultStatusResource.fileStatusNotCheckedOut,
                VaultStatusResource.fileStatusNotCheckedOutDesc);
            // This is the HasLocalEdits form of this checkout, version and lock combination. The
            // Unknown and DoesNotHaveLocalEdits forms go to the current-copy style that follows,
            // so local edits switch the icon here.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current-copy image for a not-checked-out, unlocked file whose local copy
            // matches the latest version and has no recorded edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusNotCheckedOutCurrent_Bigger_16"),
                resources.GetImage("VaultStatusNotCheckedOutCurrent_16"),
                VaultStatusResource.fileStatusNotCheckedOut,
                VaultStatusResource.fileStatusNotCheckedOutDesc);
            // The Unknown and DoesNotHaveLocalEdits forms are listed separately because the lookup
            // matches the local-edits part exactly; leaving one out would send that form to the
            // unknown style.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the lock image with the not-checked-out texts, for a file that matches the
            // latest version and is Locked. All three local-edits values are listed, so for this
            // combination the icon does not depend on edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLockedBigger_16"),
                resources.GetImage("VaultStatusLockedSmaller_16"),
                VaultStatusResource.fileStatusNotCheckedOut,
                VaultStatusResource.fileStatusNotCheckedOutDesc);
            // Trace: None, NotCheckedOut, MatchesLatestVaultVersion, Locked, Unknown lands here,
            // while the same status with Unlocked lands on the current-copy style above.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            //The file on disk matches one of the older versions in Vault.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusNotCheckedOutOld_Bigger_16"),
                resources.GetImage("VaultStatusNotCheckedOutOld_16"),
                VaultStatusResource.fileStatusNewerEditsAvailable,
                VaultStatusResource.fileStatusNewerEditsAvailableDesc);
            // This is the old-copy image with the newer-edits texts, for a not-checked-out file
            // whose local copy matches an older version. The lock part is Unknown in all three
            // keys, so the same status reporting Locked or Unlocked finds no match.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            //The file in Vault version has not been materialized locally.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusNotCheckedOutMissing_Bigger_16"),
                resources.GetImage("VaultStatusNotCheckedOutMissing_16"),
                VaultStatusResource.fileStatusNoLocalFile,
                VaultStatusResource.fileStatusNoLocalFileDesc);
            // This is the missing-copy image for a not-checked-out, unlocked file that is in the
            // vault but not on disk. Only the Unknown local-edits value is listed, so a status
            // with DoesNotHaveLocalEdits here gets the unknown style.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the Locked counterpart of the previous key, with the lock-over-missing
            // image. It uses the newer-edits texts, not the no-local-file texts used just above.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLocked_Missing_Bigger_16"),
                resources.GetImage("VaultStatusLocked_Missing_Smaller_16"),
                VaultStatusResource.fileStatusNewerEditsAvailable,
                VaultStatusResource.fileStatusNewerEditsAvailableDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the new-file image for files checked out by the current user. Besides three
            // MatchesNoVaultVersion keys, it also takes two HasLocalEdits cases, one matching an
            // older version and one the latest, so edits on the user's own checkout show this
            // image.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusMyCheckOutNew_Bigger_16"),
                resources.GetImage("VaultStatusMyCheckOutNew_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            // This is MatchesNoVaultVersion with the lock Unknown; for the user's own checkout,
            // all three local-edits values are listed for it.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current user, an older version, with local edits. It goes to the
            // new-file image, while the same status with Unknown or DoesNotHaveLocalEdits goes to
            // the old-copy style further down.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current user, the latest version, unlocked, with local edits. Without
            // edits, the same status uses the current-copy style next.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current-copy image for the user's own checkout when the local copy
            // matches the latest version, is unlocked and has Unknown or no local edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusMyCheckOutCurrent_Bigger_16"),
                resources.GetImage("VaultStatusMyCheckOutCurrent_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the lock image for the user's own checkout at the latest version when
            // Locked. As for the not-checked-out case, all three local-edits values are listed.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLockedBigger_16"),
                resources.GetImage("VaultStatusLockedSmaller_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the old-copy image for the user's own checkout matching an older version.
            // Only the Unknown and DoesNotHaveLocalEdits keys are here; the HasLocalEdits case is
            // already in the new-file style, and adding it again would throw.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusMyCheckOutOld_Bigger_16"),
                resources.GetImage("VaultStatusMyCheckOutOld_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            //The file in Vault version has not been materialized locally.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusMyCheckOutMissing_Bigger_16"),
                resources.GetImage("VaultStatusMyCheckOutMissing_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            // This is the missing-copy image for the user's own unlocked checkout with no file on
            // disk. Only Unknown local edits is listed.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the Locked form of the previous key, shown with the lock-over-missing image
            // and the checked-out texts.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLocked_Missing_Bigger_16"),
                resources.GetImage("VaultStatusLocked_Missing_Smaller_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the new-file image for a file checked out by another user. It has one key
            // with no matching vault version and Unknown edits, and one at the latest version,
            // unlocked, with local edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusCheckedOutNew_Bigger_16"),
                resources.GetImage("VaultStatusCheckedOutNew_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            // Only the Unknown local-edits value maps here. The DoesNotHaveLocalEdits and
            // HasLocalEdits forms of this status are added to the version-not-found style at the
            // end of the method.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is another user's checkout at the latest version, unlocked, with local edits,
            // which gets the new-file image. Without edits, it gets the current-copy image below.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current-copy image for another user's checkout when the local copy
            // matches the latest version, is unlocked and has Unknown or no local edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusCheckedOutCurrent_Bigger_16"),
                resources.GetImage("VaultStatusCheckedOutCurrent_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the lock image for another user's checkout at the latest version. All three
            // local-edits values are listed.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLockedBigger_16"),
                resources.GetImage("VaultStatusLockedSmaller_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the old-copy image for another user's checkout matching an older version.
            // Unlike the current-user case, HasLocalEdits is also listed here, so another user's
            // checkout with local edits on an older version shows the old-copy image.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusCheckedOutOld_Bigger_16"),
                resources.GetImage("VaultStatusCheckedOutOld_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            //The file in Vault version has not been materialized locally.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusCheckedOutMissing_Bigger_16"),
                resources.GetImage("VaultStatusCheckedOutMissing_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            // This is the missing-copy image for another user's unlocked checkout with no local
            // file. Only the Unknown local-edits value is listed.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the Locked form of the previous key, with the lock-over-missing image.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLocked_Missing_Bigger_16"),
                resources.GetImage("VaultStatusLocked_Missing_Smaller_16"),
                VaultStatusResource.fileStatusCheckedOut,
                VaultStatusResource.fileStatusCheckedOutDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the add images for files on disk but not in the vault. The checkout and
            // lock parts are Unknown in all three keys, which together cover every local-edits
            // value.
            entityStatusImageStyle = new EntityStatusImageStyle(resources.GetImage("Add_Large_16"), resources.GetImage("Add_small_16"), VaultStatusResource.fileStatusOnDiskButNotInVault, VaultStatusResource.fileStatusOnDiskButNotInVaultDesc);
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.OnDiskButNotInVault,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.OnDiskButNotInVault,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.OnDiskButNotInVault,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // This second version-not-found style is a separate object with the same images and
            // texts as the earlier one. It holds the known local-edits forms of a file with no
            // matching vault version, either not checked out or checked out by another user.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusVersionNotFound,
                VaultStatusResource.fileStatusVersionNotFoundDesc);
            // This pairs with the earlier Unknown-edits key, so all three local-edits forms of
            // this not-checked-out status end up with the same text and images.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the other-user forms with known local-edits values. The Unknown form of
            // the same status maps to the other-user new-file image instead.
            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithoutRevisions.Add(entityStatus, entityStatusImageStyle);
        }

        /// <summary>
        /// This builds the table used when the server supports revisions. Keys have seven parts:
        /// error, checkout, version, revision, consumable, lock and local-edits state. The guard,
        /// lazy build and duplicate-key rule match InitializeBaseVaultStatus, but this method
        /// builds its own style objects rather than sharing the base table's.
        /// </summary>
        private void InitializeRevisionStatus()
        {
            if (entityStatusImageStylesWithRevisions != null)
            {
                return;
            }

            // Once this field is set, GetEntityStatusTooltip prefers this table over the base one,
            // even for callers working with a server that lacks revisions.
            entityStatusImageStylesWithRevisions = new Dictionary<Properties.EntityStatus, EntityStatusImageStyle>();

            Properties.EntityStatus entityStatus;
            EntityStatusImageStyle entityStatusImageStyle;

            // These resources are fetched separately from the base table's. If the theme changed
            // between the two builds, the tables can hold images for different themes until Clear
            // resets both.
            ResourceWrapper resources = GetResource();

            // The error styles repeat the base-mode ones, with seven-part keys whose revision and
            // consumable parts are also Unknown.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusNoWorkingFolder,
                VaultStatusResource.fileStatusNoWorkingFolderDesc);
            // A known revision or consumable value alongside NoWorkingFolder misses this key and
            // falls to the unknown style.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.NoWorkingFolder,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusPathTooLong,
                VaultStatusResource.fileStatusPathTooLongDesc);
            // This is FilePathTooLong with the six other parts Unknown, the same exact-match shape
            // as the key above.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.FilePathTooLong,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusCouldNotCalculateChecksum,
                VaultStatusResource.fileStatusCouldNotCalculateChecksumDesc);
            // This is CouldNotComputeChecksum with the six other parts Unknown; in this table,
            // these are the last keys with a non-None error state.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.CouldNotComputeChecksum,
                Properties.EntityStatus.CheckoutStateEnum.Unknown,
                Properties.EntityStatus.VersionStateEnum.Unknown,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the version-not-found texts for a copy that matches no vault version when
            // the revision and consumable parts are Unknown. There are three not-checked-out keys
            // covering every local-edits value and two other-user keys with known edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Yellow_Circle_Info_Large_16"),
                resources.GetImage("Yellow_Circle_Info_small_16"),
                VaultStatusResource.fileStatusVersionNotFound,
                VaultStatusResource.fileStatusVersionNotFoundDesc);
            // The revision and consumable parts must be Unknown for this to match. A copy with no
            // matching version but a known revision state gets the unknown style.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The other-user Unknown-edits form is not here; it is added to the green circle style
            // later, the same split the base table uses between its new-file and version-not-found
            // styles.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches the latest revision in vault.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("White_Circle_Large_16"),
                resources.GetImage("White_Circle_Small_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is the white circle, with the normal texts and an empty last text argument, for
            // files matching the latest version and latest revision, unlocked. In this first,
            // not-checked-out, NotLatestConsumable pair, the HasLocalEdits form goes to the green
            // circle style instead.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the same not-checked-out status with LatestConsumable. Its HasLocalEdits
            // form is also in the green circle group, so only these two edits values stay white.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // Other-user checkouts take the white circle for all three local-edits values and both
            // consumable values, unlike not-checked-out files.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is another user with NotLatestConsumable and HasLocalEdits. It stays on the
            // white circle, while the not-checked-out form of this status goes to the green
            // circle.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is another user with LatestConsumable and HasLocalEdits, which also stays on
            // the white circle, completing the six other-user keys of this group.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches an older revision than latest the one in vault.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Red_Refresh_Large_16"),
                resources.GetImage("Red_Refresh_Small_16"),
                VaultStatusResource.fileStatusNewerEditsAvailableWithFileNameStateAndRev,
                VaultStatusResource.fileStatusNewerEditsAvailableDesc);
            // This is the refresh image with the newer-edits texts. It covers copies matching an
            // older version with either the latest or a historical revision, always
            // NotLatestConsumable. The lock part is Unknown in every key of this style, so a
            // status with Locked or Unlocked here finds no match.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The other-user keys of this group include HasLocalEdits, as other-user keys do in
            // every revision style that varies the edits value.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The current-user entries list only Unknown and DoesNotHaveLocalEdits. The
            // HasLocalEdits form is in the green checked style, where a current-user checkout with
            // local edits goes regardless of version.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // Keys with a historical revision and NotLatestConsumable also get the refresh image.
            // Historical revisions with LatestConsumable get the triangle style further down.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // For the current user, again only Unknown and DoesNotHaveLocalEdits are listed, for
            // the same reason as above.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is a blank image for an unlocked file that is in the vault but not on disk,
            // listed for each checkout value. The revision, consumable and local-edits parts are
            // Unknown in all three keys, so only that exact form matches.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Empty_16"),
                resources.GetImage("Empty_16"),
                VaultStatusResource.fileStatusNoLocalFile,
                VaultStatusResource.fileStatusNoLocalFileDesc);
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the current-user form of the blank no-local-file key.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the same three checkout values when Locked, shown with the
            // lock-over-missing image but the same no-local-file texts.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLocked_Missing_Bigger_16"),
                resources.GetImage("VaultStatusLocked_Missing_Smaller_16"),
                VaultStatusResource.fileStatusNoLocalFile,
                VaultStatusResource.fileStatusNoLocalFileDesc);
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches latest revision on disk + the latest file in vault.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Green_Circle_Checked_Large_16"),
                resources.GetImage("Green_Circle_Checked_Small_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is the green checked image for the current user's checkout. These first three
            // keys cover every local-edits value when no vault version matches. The later keys add
            // each version, revision and consumable combination with local edits. Trace: current
            // user, MatchesOlderVaultVersion, MatchesHistoricalRevision, NotLatestConsumable, lock
            // Unknown, HasLocalEdits finds the last key of this group.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // From here, each key is a current-user status with HasLocalEdits. The same status
            // without edits maps to the white checked, refresh, half-circle or triangle style,
            // depending on its version, revision and consumable parts.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // Trace: current user, MatchesOlderVaultVersion, MatchesLatestRevision,
            // LatestConsumable, lock Unknown, HasLocalEdits lands here. With
            // DoesNotHaveLocalEdits, it lands on the half-circle style instead.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches the latest revision in vault and is checked out by the current user.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("White_Circle_Checked_Large_16"),
                resources.GetImage("White_Circle_Checked_Small_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is the white checked image for the user's own unlocked checkout at the latest
            // version and revision, without recorded edits. Trace: this status with
            // LatestConsumable and Unknown edits lands here, and the same status with Locked lands
            // on the last lock style.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The NotLatestConsumable keys for the same checkout also get the white checked image,
            // so the consumable part does not change the icon here.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the green circle style. It covers another user's checkout with no matching
            // version and all other parts Unknown, plus not-checked-out files at the latest
            // version and revision, unlocked, with local edits.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("Green_Circle_Large_16"),
                resources.GetImage("Green_Circle_Small_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is another user with no matching version and Unknown edits. Its known-edits
            // forms use the version-not-found texts near the top of the method.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesNoVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.Unknown,
                Properties.EntityStatus.ConsumableStateEnum.Unknown,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // With local edits, a not-checked-out file leaves the white circle group; both
            // consumable values are listed for it.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unlocked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is the half-circle image with the newer non-released texts, for a copy that
            // matches an older version but the latest revision with LatestConsumable.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("White_Half_Circle_Large_16"),
                resources.GetImage("White_Half_Circle_Small_16"),
                VaultStatusResource.fileStatusNewerNonReleasedAvailableWithFileNameStateAndRev,
                VaultStatusResource.fileStatusNewerNonReleasedAvailableDesc);
            // The lock part is Unknown in every key of this group, so a status with a known lock
            // value here finds no match.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The current-user forms list only Unknown and DoesNotHaveLocalEdits; the
            // HasLocalEdits one is in the green checked group.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The other-user forms cover all three local-edits values, so another user's checkout
            // keeps the half-circle even with local edits.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches a revision in the past.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("White_Triangle_Large_16"),
                resources.GetImage("White_Triangle_Small_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is the triangle image with the normal texts, for a copy matching a historical
            // revision while the status is LatestConsumable. The lock part is Unknown throughout,
            // and this not-checked-out form lists all three local-edits values.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The current-user forms again stop at two local-edits values, leaving HasLocalEdits
            // to the green checked group.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesOlderVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesHistoricalRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Unknown,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // The file on disk matches the latest revision in vault and is locked.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLockedBigger_16"),
                resources.GetImage("VaultStatusLockedSmaller_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // This is the lock image with the normal texts, for a Locked file matching the latest
            // version and revision that is not checked out or is checked out by another user. It
            // covers both consumable values and every local-edits value.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the LatestConsumable forms of the same not-checked-out Locked status,
            // which complete the six not-checked-out keys.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.NotCheckedOut,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // These other-user Locked forms are six keys that mirror the not-checked-out ones.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByOtherUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // This is a separate lock style object with the same images and texts, used for the
            // current user's Locked checkout. Its six keys cover both consumable values and every
            // local-edits value.
            entityStatusImageStyle = new EntityStatusImageStyle(
                resources.GetImage("VaultStatusLockedBigger_16"),
                resources.GetImage("VaultStatusLockedSmaller_16"),
                VaultStatusResource.fileStatusNormalWithFileNameStateAndRev,
                string.Empty);
            // Trace: current user, latest version and revision, LatestConsumable, Locked, Unknown
            // edits lands here. With Unlocked, it goes to the white checked style.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.LatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            // These are the NotLatestConsumable forms of the current user's Locked checkout, the
            // last three keys added to this table.
            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.Unknown);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.DoesNotHaveLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);

            entityStatus = new Properties.EntityStatus(
                Properties.EntityStatus.ErrorStateEnum.None,
                Properties.EntityStatus.CheckoutStateEnum.CheckedOutByCurrentUser,
                Properties.EntityStatus.VersionStateEnum.MatchesLatestVaultVersion,
                Properties.EntityStatus.RevisionStateEnum.MatchesLatestRevision,
                Properties.EntityStatus.ConsumableStateEnum.NotLatestConsumable,
                Properties.EntityStatus.LockStateEnum.Locked,
                Properties.EntityStatus.LocalEditsStateEnum.HasLocalEdits);

            entityStatusImageStylesWithRevisions.Add(entityStatus, entityStatusImageStyle);
        }

        /// <summary>
        /// Style of the unknown entity status image. 
        /// </summary>
        private EntityStatusImageStyle UnknownEntityStatusImageStyle
        {
            get
            {
                // This returns the style built by FillUnknownEntityStatus, which the constructor
                // sets before any caller can read it and Clear replaces.
                return this.m_unknownEntityStatusImageStyle;
            }
        }

        /// <summary>
        /// Gets the file status styles dictionary depending on if the vault server supports revisions.
        /// </summary>
        /// <param name="supportsRevisions">Determines whether server suports revisions</param>
        /// <returns></returns>
        private Dictionary<Properties.EntityStatus, EntityStatusImageStyle> getImageStyles(bool supportsRevisions)
        {
            // Each branch checks its field before calling the initializer, which checks again. The
            // result is the cached dictionary for the requested mode, built on the first request.
            if (supportsRevisions)
            {
                if (entityStatusImageStylesWithRevisions == null)
                {
                    this.InitializeRevisionStatus();
                }

                return entityStatusImageStylesWithRevisions;
            }
            else
            {
                if (entityStatusImageStylesWithoutRevisions == null)
                {
                    this.InitializeBaseVaultStatus();
                }

                return entityStatusImageStylesWithoutRevisions;
            }
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// This is the fallback style used for any status that is missing from the chosen table.
        /// </summary>
        private EntityStatusImageStyle m_unknownEntityStatusImageStyle;

        /// <summary>
        /// This is the lazily built seven-part-key table; it is null until first requested and null
        /// again after Clear.
        /// </summary>
        private Dictionary<Properties.EntityStatus, EntityStatusImageStyle> entityStatusImageStylesWithRevisions = null;

        /// <summary>
        /// This is the lazily built five-part-key table, with the same lifecycle as the revision
        /// table.
        /// </summary>
        private Dictionary<Properties.EntityStatus, EntityStatusImageStyle> entityStatusImageStylesWithoutRevisions = null;

        /// <summary>
        /// This is the backing field for Instance. Because it is static, the one object and its
        /// cached tables are shared by all callers.
        /// </summary>
        private static EntityStatusUtilities m_instance = null;

        #endregion

        #region Private member functions

        /// <summary>
        /// Private constructor creates the status images used by all Vault views.
        /// </summary>
        private EntityStatusUtilities()
        {
            // Only the fallback style is built here; the two tables wait for their first lookup.
            FillUnknownEntityStatus();
        }

        #endregion // Private member functions
    }
}
