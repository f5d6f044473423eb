namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Internal;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
    using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

    /// <summary>
    /// Provides GetProperty functionality for the Vault Change Orders entity class.
    /// </summary>
    class ChangeOrderPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Gets the entity classes supported by this extension.
        /// </summary>
        public string[] SupportedEntityClasses { get { return new string[] { "CO", }; } }

        /// <summary>
        /// Gets custom property definitions dynamically.
        /// </summary>
        /// <param name="vltConn">A connection to the Vault.</param>
        /// <param name="existingPropDefs">
        /// The collection of property definitions currently found for the entity class.
        /// </param>
        /// <returns>A list of dynamic property definitions.</returns>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(
            Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // The returned list is always empty; this method only rewires existing definitions, so
            // callers get no new definitions from it.
            var propDefs = new List<PropertyDefinition>();

            // A missing "CO" class yields null here rather than an error, which is why every entry
            // point checks before touching definitions.
            EntityClass entityClass = vltConn.ConfigurationManager.GetEntityClass("CO");

            if (entityClass == null)
            {
                // Not supported by Vault or target Vault does not have class, bail
                return propDefs;
            }

            // create class association object for any custom property definitions
            var coAssociation = new PropertyDefinitionToEntityClassAssociation(entityClass);

            // Both keys are checked first so the indexer lookups below only run for definitions
            // this connection actually has.
            if (existingPropDefs.ContainsKey("NumFileAttachments")
                && existingPropDefs.ContainsKey("Entity!HasAttachments"))
            {
                PropertyDefinition hasAttachments = existingPropDefs["Entity!HasAttachments"];
                PropertyDefinition numFileAttachments = existingPropDefs["NumFileAttachments"];

                if (hasAttachments != null)
                {
                    // "Entity!HasAttachments" is based on the number of file attachments.
                    // Documenting this dependency lets the "NumFileAttachments" property be requested
                    // together with it, which allows for accurate and consistent client side calculation
                    // of the "Entity!HasAttachments" property value.
                    if (!hasAttachments.Dependencies.Contains(numFileAttachments))
                    {
                        // The Contains guard keeps repeated calls from adding the same dependency
                        // twice.
                        hasAttachments.AddDependency(existingPropDefs["NumFileAttachments"]);
                    }

                    // This Add has no Contains guard, unlike the vault-status association in
                    // DecoratePropertyDefinitions, so each call appends another CO association.
                    hasAttachments.AssociatedEntityClasses.Add(coAssociation);
                }
            }

            return propDefs;
        }

        /// <summary>
        /// Modify the list of obtained property definitions.
        /// 
        /// E.g.
        /// 1. Modify cache/calc properties read by Vault's property system.
        /// 2. Set system property definitions to read-only if desired.
        /// </summary>
        /// <param name="vltConn">A connection to the Vault.</param>
        /// <param name="existingPropDefs">
        /// The collection of property definitions currently found for the entity class.
        /// </param>
        public void DecoratePropertyDefinitions(
            Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // Same null-class guard as GetCustomPropertyDefinitions; without it the association
            // constructor below would receive null.
            EntityClass entityClass = vltConn.ConfigurationManager.GetEntityClass("CO");
            if (entityClass == null)
            {
                return;
            }

            // Add the Vault status property for this entity class
            if (existingPropDefs.ContainsKey("File!VaultStatus"))
            {
                var coAssociation = new PropertyDefinitionToEntityClassAssociation(entityClass);

                PropertyDefinition vaultStatusPropDef =
                    existingPropDefs["File!VaultStatus"];
                // The Contains check keeps repeated decoration from stacking duplicate CO
                // associations on the shared status definition.
                if (vaultStatusPropDef != null && !vaultStatusPropDef.AssociatedEntityClasses.Contains(coAssociation))
                {
                    vaultStatusPropDef.AssociatedEntityClasses.Add(coAssociation);
                }
            }

            // by default, Change Orders are not cached or server-calcualted
            string[] definitionNames =
            {
                "Title(Item,CO)",
                "Description",
                "CreateUserName",
                "ModDate"
            };
            // These four are the values PreGetPropertyValues fills from the ChangeOrder object, so
            // marking them client-computed and uncached keeps them from being fetched or stored
            // elsewhere.
            foreach (string definitionName in definitionNames)
            {
                // The indexer is expected to return null for absent names, as the null test after
                // it assumes; ContainsKey is not used here.
                var definition = existingPropDefs[definitionName];
                if (definition != null)
                {
                    // Both settings are scoped to "CO" so the same definitions keep their behavior
                    // for other entity classes.
                    definition.SetDoNotCache(true, "CO");
                    definition.SetRetrievalAlgorithm(
                        PropertyDefinition.ERetrievalAlgorithm.ClientComputed, "CO");
                }
            }
        }

        /// <summary>
        /// Attempts to retrieve custom property values.
        /// </summary>
        /// <param name="vltConn">A connection to the Vault.</param>
        /// <param name="entities">The entities for which to get the properties.</param>
        /// <param name="propDefs">
        /// The property definitions for which to get the values.
        /// </param>
        /// <param name="resultValues">The object where the results are stored.</param>
        /// <param name="settings">The property value settings.</param>
        public void PreGetPropertyValues(
            Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs,
            PropertyValues resultValues, PropertyValueSettings settings)
        {
            PropertyDefinition numberPropDef = propDefs["Number"];
            PropertyDefinition titlePropDef =
                propDefs["Title(Item,CO)"];
            PropertyDefinition descPropDef = propDefs["Description"];
            PropertyDefinition sysUserPropDef = propDefs["CreateUserName"];
            PropertyDefinition lastModDatePropDef = propDefs["ModDate"];
            // When none of the five are requested there is nothing to set, so the entity loop is
            // skipped entirely.
            if (numberPropDef == null && titlePropDef == null && descPropDef == null && sysUserPropDef == null
                && lastModDatePropDef == null)
            {
                // Not our class or not requested
                return;
            }

            foreach (IEntity entity in entities)
            {
                // class check
                ChangeOrder co = entity as ChangeOrder;
                // Entities of other classes pass through untouched and keep whatever the default
                // retrieval gives them.
                if (co != null)
                {
                    if (numberPropDef != null)
                    {
                        resultValues.SetValue(entity, numberPropDef, co.Number);
                    }

                    if (titlePropDef != null)
                    {
                        resultValues.SetValue(entity, titlePropDef, co.Title);
                    }

                    if (descPropDef != null)
                    {
                        resultValues.SetValue(entity, descPropDef, co.Description);
                    }

                    if (sysUserPropDef != null)
                    {
                        resultValues.SetValue(entity, sysUserPropDef, co.CreatedByUserName);
                    }

                    if (lastModDatePropDef != null)
                    {
                        // Values are read straight from the ChangeOrder object, matching the
                        // ClientComputed setting made in DecoratePropertyDefinitions.
                        resultValues.SetValue(entity, lastModDatePropDef, co.LastModDate);
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to retrieve custom property values AFTER default retrieval.
        /// </summary>
        /// <param name="vltConn">A connection to the Vault.</param>
        /// <param name="entities">The entities for which to get the properties.</param>
        /// <param name="propDefs">
        /// The property definitions for which to get the values.
        /// </param>
        /// <param name="resultValues">The object where the results are stored.</param>
        /// <param name="settings">The property value settings.</param>
        public void PostGetPropertyValues(
            Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs,
            PropertyValues resultValues, PropertyValueSettings settings)
        {
            // validate entity class
            var entityClass = vltConn.ConfigurationManager.GetEntityClass("CO");

            if (entityClass == null)
            {
                return;
            }

            PropertyDefinition entityIconPropDef = propDefs["EntityIcon"];
            PropertyDefinition entityThumbnailPropDef = propDefs["Thumbnail"];
            PropertyDefinition vaultStatusPropDef = propDefs["File!VaultStatus"];
            PropertyDefinition entityDescriptionPropDef = propDefs["EntityDescription"];
            // Only these four properties are handled after default retrieval; if none is requested
            // the method returns early.
            if (entityIconPropDef == null && entityThumbnailPropDef == null && vaultStatusPropDef == null
                && entityDescriptionPropDef == null)
            {
                // We're not interested
                return;
            }
            
            foreach (IEntity entity in entities)
            {
                if (entity as ChangeOrder != null)
                {
                    if (entityIconPropDef != null)
                    {
                        var imageInfo = new ImageInfo("ChangeOrder", ImageIds.ChangeOrder_16.GetImage());
                        resultValues.SetValue(entity, entityIconPropDef, imageInfo);
                    }

                    //|PERFORMANCE improvement thumbnail ban for shell thumbnail property
                    // A thumbnail already set keeps its value.
                    if (entityThumbnailPropDef != null && resultValues.GetValue(entity, entityThumbnailPropDef) == null)
                    {
                        // perf note - used cached thumbnail resources
                        byte[] iconImageBytes = null;
                        // Any size other than 16, 32 or 64 falls through to the 128 image.
                        var fileSize = settings.GetPropertyIconSize(entityThumbnailPropDef.SystemName);
                        if (fileSize == ShellIconSize.Small_16)
                        {
                            // Using the precomputed byte arrays avoids converting an image to
                            // bytes for every entity.
                            iconImageBytes = CachedResources.CO_16_bytes;
                        }
                        else if (fileSize == ShellIconSize.Medium_32)
                        {
                            iconImageBytes = CachedResources.CO_32_bytes;
                        }
                        else if (fileSize == ShellIconSize.Large_48)
                        {
                            iconImageBytes = CachedResources.CO_64_bytes;
                        }
                        else
                        {
                            iconImageBytes = CachedResources.CO_128_bytes;
                        }

                        var thumbnailInfo
                            = new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, iconImageBytes);
                        resultValues.SetValue(entity, entityThumbnailPropDef, thumbnailInfo);
                    }

                    if (vaultStatusPropDef != null)
                    {
                        // This type test repeats the outer check, so the continue below is not
                        // reached for entities in this block.
                        var file = entity as ChangeOrder;
                        if (file == null)
                        {
                            continue;
                        }

                        bool supportsRevisions = vltConn.ConfigurationManager.SupportsRevisions;

                        EntityStatusImageInfo entityStatusImageInfo = null;
                        // Precedence: a locked change order shows the silver lock even when its
                        // state would earn the gold lock.
                        if (file.IsLocked)
                        {
                            entityStatusImageInfo = EntityStatusUtilities.Instance.GetEntityStatusImage(
                                EntityStatus.silverLockStatus, supportsRevisions, settings.UseLargeVaultStatusIcons);
                            entityStatusImageInfo.Description
                                = VaultStatusResource.changeOrderVaultStatusSilverLock;
                        }
                        else if (file.StateName == "Approved" || file.StateName == "Closed"
                            || file.StateName == "Cancelled")
                        {
                            // The state names are compared exactly and case-sensitively, so any
                            // other spelling falls to the unlocked branch.
                            entityStatusImageInfo = EntityStatusUtilities.Instance.GetEntityStatusImage(
                                EntityStatus.goldLockStatus, supportsRevisions, settings.UseLargeVaultStatusIcons);
                            entityStatusImageInfo.Description
                                = VaultStatusResource.changeOrderVaultStatusGoldLock;
                        }
                        else
                        {
                            // Every other change order gets a fixed unlocked, not-checked-out
                            // status so it still shows an image rather than no value.
                            var entityStatus = new EntityStatus(
                                EntityStatus.ErrorStateEnum.None,
                                EntityStatus.CheckoutStateEnum.NotCheckedOut,
                                EntityStatus.VersionStateEnum.InVaultButNotOnDisk,
                                EntityStatus.RevisionStateEnum.Unknown,
                                EntityStatus.ConsumableStateEnum.Unknown,
                                EntityStatus.LockStateEnum.Unlocked,
                                EntityStatus.LocalEditsStateEnum.Unknown);
                            entityStatusImageInfo
                                = EntityStatusUtilities.Instance.GetEntityStatusImage(
                                    entityStatus, supportsRevisions, settings.UseLargeVaultStatusIcons);
                            // An empty description is set so no lock tooltip text is shown for the
                            // unlocked case.
                            entityStatusImageInfo.Description = string.Empty;
                        }

                        resultValues.SetValue(entity, vaultStatusPropDef, entityStatusImageInfo);
                    }

                    if (entityDescriptionPropDef != null)
                    {
                        resultValues.SetValue(
                            entity, entityDescriptionPropDef, Resource.entityDescriptionChangeOrder);
                    }
                }
            }
        }

        /// <summary>
        /// Caches resources required for returning property values for shell icon thumbnails.
        /// </summary>
        private static class CachedResources
        {
            /// <summary>
            /// These fields are built once, when the nested class is first used, and shared across
            /// all calls and threads.
            /// </summary>
            public static byte[] CO_16_bytes = Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods.ImageExtensionMethods.GetImage(ImageIds.ChangeOrder_16).ImageToBytes();
            public static byte[] CO_32_bytes = Resource.CO_32.ImageToBytes();
            public static byte[] CO_64_bytes = Resource.CO_64.ImageToBytes();
            public static byte[] CO_128_bytes = Resource.CO_128.ImageToBytes();
        }
    }
}
