/*
 * Supplies item-revision property behaviour to the vault property system through the
 * IPropertyExtensionProvider hooks. DecoratePropertyDefinitions edits the shared definition
 * dictionary: it localizes link-state display text, flags effectivity as dynamic, ties the
 * vault-status column to the item class and marks the core item fields as client-computed and
 * uncached. PreGetPropertyValues then copies those fields directly from each ItemRevision object
 * into the result set. PostGetPropertyValues adds the entity icon, a thumbnail chosen by icon size
 * and a vault-status image based on the lock flag. Both value hooks return at once when the
 * configuration has no "ITEM" entity class; the definition hooks only skip their class-association
 * steps in that case.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ACETLIB = Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using System;


namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    /// <summary>
    /// Handles only entities whose class id is "ITEM"; within the value hooks, only ItemRevision
    /// instances receive values, and any other entity in the batch is left untouched.
    /// </summary>
    class ItemPropertyExtensions : IPropertyExtensionProvider
    {
        // needed to cache these images as bytes or else we get a OutOfMemory exception when this code is run from Matrix.
        private static class CachedResources
        {
            /// <summary>
            /// Static fields are initialized once for the application domain, so each thumbnail
            /// request reuses the same byte arrays rather than converting an image again.
            /// </summary>
            public static byte[] Item_16_bytes= Framework.Internal.ImageUtils.ImageToBytes(ImageIds.Item_16.GetImage());
            public static byte[] Item_32_bytes = Framework.Internal.ImageUtils.ImageToBytes(Resource.item_32);
            public static byte[] Item_64_bytes = Framework.Internal.ImageUtils.ImageToBytes(Resource.Item_64);
            public static byte[] EmptyItemThumbnail_bytes = Framework.Internal.ImageUtils.ImageToBytes(Resource.EmptyItemThumbnail);
        }

        /// <summary>
        /// Builds a new one-element array on each read; index 0 ("ITEM") is the id every hook
        /// passes to GetEntityClass.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get
            {
                return new string[] { "ITEM" };
            }
        }

        /// <summary>
        /// Always returns an empty list, because nothing is added to customPropDefs; the method's
        /// work is done through side effects on existingPropDefs.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            List<PropertyDefinition> customPropDefs = new List<PropertyDefinition>();

            // When filtering QFDs by EntityClass, include QFDs from ITEM.
            EntityClass itemClass = vltConn.ConfigurationManager.GetEntityClass(SupportedEntityClasses[0]);
            // When the server configuration has no item class, the attachment wiring below is
            // skipped entirely.
            if (itemClass == null)
                return customPropDefs;

            PropertyDefinitionToEntityClassAssociation propDefEntityAssoc = new PropertyDefinitionToEntityClassAssociation(itemClass);

            // Both definitions must be present. HasAttachments then depends on
            // NumManualAttachments and is associated with the item class, so it applies to items
            // as well.
            if (existingPropDefs.ContainsKey("NumManualAttachments")
                && existingPropDefs.ContainsKey("Entity!HasAttachments"))
            {
                PropertyDefinition propDef_HasAttachment = existingPropDefs["Entity!HasAttachments"];
                PropertyDefinition propDef_AttachmentCount = existingPropDefs["NumManualAttachments"];
                // The Contains check keeps the dependency from being added twice when this runs
                // again with the same definitions.
                if (!propDef_HasAttachment.Dependencies.Contains(propDef_AttachmentCount))
                {
                    propDef_HasAttachment.AddDependency(existingPropDefs["NumManualAttachments"]);
                }
                propDef_HasAttachment.AssociatedEntityClasses.Add(propDefEntityAssoc);
            }
            return customPropDefs;
        }

        /// <summary>
        /// Rewrites the Display text of every enumerated value of the link-state definition, keyed
        /// by its raw Value. If the id is absent, nothing changes.
        /// </summary>
        private void decorateFileLinkStatePropDef(PropertyDefinitionDictionary propDefs, string linkStatusPropDefId)
        {
            // Any exception during lookup or localization is caught and discarded, so
            // DecoratePropertyDefinitions continues with its remaining steps. Values updated
            // before the exception keep their new text.
            try
            {
                PropertyDefinition fileLinkStatePropDef = null;
                if (propDefs.ContainsKey(linkStatusPropDefId))
                {
                    fileLinkStatePropDef = propDefs[linkStatusPropDefId];
                }

                if (fileLinkStatePropDef != null)
                {
                    foreach (PropertyDefinition.EnumeratedValue propDefEnumeratedValue in fileLinkStatePropDef.ValueList)
                    {
                        // Replace each "FileLinkState" value's display text with its localized value.
                        propDefEnumeratedValue.Display = Framework.Vault.Currency.Properties.FMLinkState.GetDisplayValue(propDefEnumeratedValue.Value);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Order matters only loosely: localization and the dynamic flag come first and do not
        /// depend on the item class. The File!VaultStatus association and the client-computed
        /// marking follow.
        /// </summary>
        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // The Matrix container can return FileLinkState property values that need a localized display string.

            const string FileLinkStatePropDefId = "FileLinkState";

            // handle localizing the FileLinkState property definition immediately on the property definition properly.
            decorateFileLinkStatePropDef(existingPropDefs, FileLinkStatePropDefId);

            // Dynamic property definitions are compute on every view until a value is found
            setDynamicPropDefs(existingPropDefs);

            // When filtering QFDs by EntityClass, include QFDs from ITEM.
            EntityClass itemClass = vltConn.ConfigurationManager.GetEntityClass(SupportedEntityClasses[0]);
            // The association is added only when both the item class and the vault-status
            // definition exist, which lets PostGetPropertyValues supply a status value for items.
            if (itemClass != null && existingPropDefs.ContainsKey("File!VaultStatus"))
            {
                PropertyDefinitionToEntityClassAssociation propDefEntityAssoc = new PropertyDefinitionToEntityClassAssociation(itemClass);
                PropertyDefinition propDef_File_Vault_Status = existingPropDefs["File!VaultStatus"];
                // The Contains guard prevents duplicate associations when decoration runs more
                // than once.
                if (propDef_File_Vault_Status != null && !propDef_File_Vault_Status.AssociatedEntityClasses.Contains(propDefEntityAssoc))
                {
                    propDef_File_Vault_Status.AssociatedEntityClasses.Add(propDefEntityAssoc);
                }
            }

            // These ids match the values PreGetPropertyValues fills from ItemRevision fields.
            // CategoryName and EntityDescription are also filled there but are not in this list,
            // so their retrieval settings stay unchanged.
            string[] propDefIdList = { "Number",
                                     "Title(Item,CO)",
                                     "Description(Item,CO)",
                                     "Units",
                                     "Revision",
                                     "ModDate",
                                     "VersionNumber",
                                     "Comment",
                                     "ControlledByChangeOrder"
                                  };

            // The clientEntData table is not pre-populated, the client must populate the data w/ the item values.
            foreach (string propDefId in propDefIdList)
            {
                // No ContainsKey check is made here; the null test below is what skips an id that
                // yields no definition.
                PropertyDefinition propDef = existingPropDefs[propDefId];
                if (propDef != null)
                {
                    // Both settings are scoped to the "ITEM" class. Values are then neither cached
                    // nor fetched from the server for items, and come from the client-side fill in
                    // PreGetPropertyValues.
                    propDef.SetDoNotCache(true, "ITEM");
                    propDef.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, "ITEM");
                }
            }
        }

        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities,
                PropertyDefinitionDictionary propDefs, PropertyValues resultValues,
                PropertyValueSettings settings)
        {
            // guard to ensure that we set values for items.
            if (vltConn.ConfigurationManager.GetEntityClass(SupportedEntityClasses[0]) == null)
                return;

            // Item Number
            PropertyDefinition itemNumberPropDef = propDefs["Number"];
            // Every lookup is null-tested before use, so a missing definition only disables its
            // own field.
            PropertyDefinition itemTitlePropDef = propDefs["Title(Item,CO)"];
            // Item Description
            PropertyDefinition itemDescriptionPropDef = propDefs["Description(Item,CO)"];
            // Item Unit
            PropertyDefinition itemUnitPropDef = propDefs["Units"];
            // Item Revision
            PropertyDefinition itemRevPropDef = propDefs["Revision"];
            // Category Name
            PropertyDefinition itemCategoryNamePropDef = propDefs["CategoryName"];
            PropertyDefinition entityDescriptionPropDef = propDefs["EntityDescription"];
            PropertyDefinition itemModDatePropDef = propDefs["ModDate"];
            PropertyDefinition versionNumberPropDef = propDefs["VersionNumber"];
            PropertyDefinition commentPropDef = propDefs["Comment"];
            PropertyDefinition controlledByChangeOrderPropDef = propDefs["ControlledByChangeOrder"];

            // If none of the eleven definitions is present, the method returns before iterating
            // the entities.
            if (itemNumberPropDef == null && itemTitlePropDef == null && itemDescriptionPropDef == null && 
                itemUnitPropDef == null && itemRevPropDef == null && itemCategoryNamePropDef == null &&
                entityDescriptionPropDef == null && itemModDatePropDef == null && versionNumberPropDef == null &&
                commentPropDef == null && controlledByChangeOrderPropDef == null)
                return;

            foreach (IEntity entity in entities)
            {
                // The 'as' cast yields null for non-item entities, and those are skipped without
                // error.
                ItemRevision itemRevision = entity as ItemRevision;
                if (itemRevision != null)
                {
                    if (itemNumberPropDef != null)
                    {
                        resultValues.SetValue(entity, itemNumberPropDef, itemRevision.ItemNumber);
                    }
                    if (itemTitlePropDef != null)
                    {
                        resultValues.SetValue(entity, itemTitlePropDef, itemRevision.Title);
                    }
                    if (itemDescriptionPropDef != null)
                    {
                        resultValues.SetValue(entity, itemDescriptionPropDef, itemRevision.Description);
                    }
                    if (itemRevPropDef != null)
                    {
                        resultValues.SetValue(entity, itemRevPropDef, itemRevision.Revision);
                    }
                    if (itemUnitPropDef != null)
                    {
                        resultValues.SetValue(entity, itemUnitPropDef, itemRevision.Unit);
                    }
                    if (itemCategoryNamePropDef != null)
                        resultValues.SetValue(entity, itemCategoryNamePropDef, itemRevision.Category.Name);
                    if (itemModDatePropDef != null)
                        resultValues.SetValue(entity, itemModDatePropDef, itemRevision.LastModDate);
                    if (entityDescriptionPropDef != null)
                        resultValues.SetValue(entity, entityDescriptionPropDef, Resource.entityDescriptionItem);
                    if (itemModDatePropDef != null)
                        resultValues.SetValue(entity, itemModDatePropDef, itemRevision.LastModDate);
                    if (versionNumberPropDef != null)
                    {
                        resultValues.SetValue(entity, versionNumberPropDef, itemRevision.Version);
                    }
                    if (commentPropDef != null)
                    {
                        resultValues.SetValue(entity, commentPropDef, itemRevision.Comment);
                    }
                    if (controlledByChangeOrderPropDef != null)
                    {
                        resultValues.SetValue(entity, controlledByChangeOrderPropDef, itemRevision.ControlledByCO);
                    }
                }
            }
        }

        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities,
                PropertyDefinitionDictionary propDefs, PropertyValues resultValues,
                PropertyValueSettings settings)
        {
            // guard to ensure that we set values for items.
            if (vltConn.ConfigurationManager.GetEntityClass(SupportedEntityClasses[0]) == null)
                return;

            // Attributes
            PropertyDefinition entityIconPropDef = propDefs["EntityIcon"];
            PropertyDefinition thumbnailPropDef = propDefs["Thumbnail"];
            PropertyDefinition vaultStatusPropDef = propDefs["File!VaultStatus"];

            // Returns early when none of the three attribute definitions is requested.
            if (entityIconPropDef == null && thumbnailPropDef == null && vaultStatusPropDef == null)
                return;

            foreach (IEntity entity in entities)
            {
                if (entity is ItemRevision)
                {
                    if (entityIconPropDef != null)
                    {
                        // Every item revision gets the same 16-pixel item icon labelled "Item".
                        ImageInfo imageInfo = new ImageInfo("Item", ImageIds.Item_16.GetImage());
                        resultValues.SetValue(entity, entityIconPropDef, imageInfo);
                    }
                    // The thumbnail is generated only when resultValues holds no value yet, so a
                    // thumbnail already present for the entity is kept.
                    if (thumbnailPropDef != null && resultValues.GetValue(entity, thumbnailPropDef) == null)
                    {
                        byte[] generatedValue = null;

                        // The icon size is taken from the settings for this definition's
                        // SystemName. For example, Large_48 maps to the 64-pixel item bytes. Any
                        // size other than the three listed falls to the empty-thumbnail bytes.
                        Framework.Currency.ShellIconSize iconSize = settings.GetPropertyIconSize(thumbnailPropDef.SystemName);
                        if (iconSize == Framework.Currency.ShellIconSize.Small_16)
                        {
                            generatedValue = CachedResources.Item_16_bytes;
                        }
                        else if (iconSize == Framework.Currency.ShellIconSize.Medium_32)
                        {
                            generatedValue = CachedResources.Item_32_bytes;
                        }
                        else if (iconSize == Framework.Currency.ShellIconSize.Large_48)
                        {
                            generatedValue = CachedResources.Item_64_bytes;
                        }
                        else
                        {
                            generatedValue = CachedResources.EmptyItemThumbnail_bytes;
                        }
                        // The value is tagged as an Icon type and wraps the shared cached byte
                        // array.
                        Currency.Properties.ThumbnailInfo imageInfo = new Currency.Properties.ThumbnailInfo(Currency.Properties.ThumbnailInfo.ThumbnailType.Icon, generatedValue);
                        resultValues.SetValue(entity, thumbnailPropDef, imageInfo);
                    }
                    if (vaultStatusPropDef != null)
                    {

                        ItemRevision item = entity as ItemRevision;
                        if (item != null)
                        {
                            // Read once per entity and passed to the status-image lookup, so the
                            // chosen image can reflect whether the server supports revisions.
                            bool isRevisionSupported = vltConn.ConfigurationManager.SupportsRevisions;
                            EntityStatusImageInfo vaultStatus = null;


                            // Only the Locked flag decides the status. An unlocked item gets a
                            // neutral status (not checked out, in vault but not on disk, unlocked)
                            // and an empty description. A locked item gets the silver-lock image
                            // with its localized text.
                            if (!item.Locked)
                            {
                                EntityStatus noStatus = new EntityStatus(EntityStatus.ErrorStateEnum.None,
                                                                             EntityStatus.CheckoutStateEnum.NotCheckedOut,
                                                                             EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                                                                             EntityStatus.RevisionStateEnum.Unknown,
                                                                             EntityStatus.ConsumableStateEnum.Unknown,
                                                                             EntityStatus.LockStateEnum.Unlocked,
                                                                             EntityStatus.LocalEditsStateEnum.Unknown);

                                // The large or small icon variant follows
                                // settings.UseLargeVaultStatusIcons.
                                vaultStatus = EntityStatusUtilities.Instance.GetEntityStatusImage(noStatus, isRevisionSupported, settings.UseLargeVaultStatusIcons);
                                vaultStatus.Description = string.Empty;
                            }
                            else
                            {
                                vaultStatus = EntityStatusUtilities.Instance.GetEntityStatusImage(EntityStatus.silverLockStatus, isRevisionSupported, settings.UseLargeVaultStatusIcons);
                                // The description is set on the returned object after the image
                                // lookup, so the text stored for the entity comes from this
                                // assignment.
                                vaultStatus.Description = VaultStatusResource.itemVaultStatusSilverLock;
                            }
                            resultValues.SetValue(entity, vaultStatusPropDef, vaultStatus);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only "ItemEffectivity" is listed; the ContainsKey guard makes a missing id a no-op
        /// rather than a lookup failure.
        /// </summary>
        private void setDynamicPropDefs(PropertyDefinitionDictionary propDefs)
        {
            // The "ItemEffectivity" property definition is marked as dynamic when present.

            string[] dynamicPropDefIDs = {"ItemEffectivity"
                                      };
            foreach (string id in dynamicPropDefIDs)
            {
                if (propDefs.ContainsKey(id))
                {
                    propDefs[id].IsDynamic = true;
                }
            }
        }
    }
}
