/*
 * Reads, clears and copies three option groups of a RelationshipGatheringSettings: the parent and
 * child flags on FileRelationshipSettings, and the link flags on IncludeLinksSettings. The
 * Are...Set checks tell whether a group asks for anything. The Clear methods switch a group off,
 * and the Copy methods overwrite a group with another settings object's values, leaving the other
 * groups untouched. Each method reads its nested settings objects without null checks.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods
{
    internal static class RelationshipGatheringExtensionMethods
    {
        /// <summary>
        /// RecurseParents is not counted, so a settings object with only RecurseParents true still
        /// gives false.
        /// </summary>
        public static bool AreParentOptionsSet(this RelationshipGatheringSettings settings)
        {
            return settings.FileRelationshipSettings.IncludeParents ||
                   settings.FileRelationshipSettings.IncludeRelatedDocumentation;
        }

        /// <summary>
        /// IncludeLibraryContents is not counted, so a settings object with only library contents
        /// turned on still gives false.
        /// </summary>
        public static bool AreChildOptionsSet(this RelationshipGatheringSettings settings)
        {
            return settings.FileRelationshipSettings.IncludeAttachments ||
                   settings.FileRelationshipSettings.IncludeChildren;
        }

        public static bool AreLinkOptionsSet(this RelationshipGatheringSettings settings)
        {
            // Needs IncludeLinks and a type list that is null or non-empty. With IncludeLinks true
            // and an empty list the result is false, while a null list counts as set.
            return settings.IncludeLinksSettings.IncludeLinks &&
                   (settings.IncludeLinksSettings.LinkTypesToInclude == null ||
                    settings.IncludeLinksSettings.LinkTypesToInclude.Any());
        }

        public static void ClearChildOptions(this RelationshipGatheringSettings settings)
        {
            settings.FileRelationshipSettings.IncludeLibraryContents = false;
            settings.FileRelationshipSettings.IncludeAttachments = false;
            settings.FileRelationshipSettings.IncludeChildren = false;
        }

        public static void ClearParentOptions(this RelationshipGatheringSettings settings)
        {
            settings.FileRelationshipSettings.IncludeParents = false;
            settings.FileRelationshipSettings.RecurseParents = false;
            settings.FileRelationshipSettings.IncludeRelatedDocumentation = false;
        }

        public static void ClearLinkOptions(this RelationshipGatheringSettings settings)
        {
            // LinkTypesToInclude is kept as it is, and AreLinkOptionsSet still returns false
            // afterwards because IncludeLinks is false.
            settings.IncludeLinksSettings.IncludeLinks = false;
        }

        public static void CopyChildOptions(
            this RelationshipGatheringSettings settings,
            RelationshipGatheringSettings src)
        {
            settings.FileRelationshipSettings.IncludeAttachments =
                src.FileRelationshipSettings.IncludeAttachments;
            settings.FileRelationshipSettings.IncludeChildren =
                src.FileRelationshipSettings.IncludeChildren;
            settings.FileRelationshipSettings.IncludeLibraryContents =
                src.FileRelationshipSettings.IncludeLibraryContents;
        }

        public static void CopyParentOptions(
            this RelationshipGatheringSettings settings,
            RelationshipGatheringSettings src)
        {
            settings.FileRelationshipSettings.IncludeParents =
                src.FileRelationshipSettings.IncludeParents;
            settings.FileRelationshipSettings.RecurseParents =
                src.FileRelationshipSettings.RecurseParents;
            settings.FileRelationshipSettings.IncludeRelatedDocumentation =
                src.FileRelationshipSettings.IncludeRelatedDocumentation;
        }

        public static void CopyLinkOptions(
            this RelationshipGatheringSettings settings,
            RelationshipGatheringSettings src)
        {
            settings.IncludeLinksSettings.IncludeLinks =
                src.IncludeLinksSettings.IncludeLinks;

            // Null stays null instead of becoming an empty list, because AreLinkOptionsSet treats
            // the two differently.
            if (src.IncludeLinksSettings.LinkTypesToInclude == null)
            {
                settings.IncludeLinksSettings.LinkTypesToInclude = null;
            }
            else
            {
                // A new list is built so that later edits to either object's list do not change
                // the other.
                settings.IncludeLinksSettings
                        .LinkTypesToInclude =
                    new List<String>(src.IncludeLinksSettings.LinkTypesToInclude);
            }
        }
    }
}
