namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    using System.Collections.Generic;

    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Internal;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

    /// <summary>
    /// Provides GetProperty functionality for the Vault Custom Objects entity class.
    /// </summary>
    class CustomObjectPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Gets the entity classes supported by this extension.
        /// </summary>
        public string[] SupportedEntityClasses { get { return new string[] { "CUSTENT", }; } }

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
            // nothing custom
            return new List<PropertyDefinition>();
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
            // no decoration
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
            // | PERFORMANCE improvement to avoid REST calls to get CustomObject metadata
            PropertyDefinition entityIconPropDef = propDefs["EntityIcon"];
            // Each definition is looked up once before the loop so the per-entity work only tests
            // for null.
            PropertyDefinition entityThumbnailPropDef = propDefs["Thumbnail"];
            PropertyDefinition descPropDef = propDefs["EntityDescription"];
            PropertyDefinition categoryNamePropDef = propDefs["CategoryName"];
            // When none of the four are requested the loop is skipped and no custom-object data is
            // read.
            if (entityIconPropDef == null && entityThumbnailPropDef == null
                && descPropDef == null && categoryNamePropDef == null)
            {
                // Not the class or not requested
                return;
            }

            foreach (IEntity entity in entities)
            {
                CustomObject customObject = entity as CustomObject;
                // Non-custom-object entities are ignored and keep the values from default
                // retrieval.
                if (customObject != null)
                {
                    if (entityIconPropDef != null)
                    {
                        // With no definition the icon is left unset, so the default retrieval
                        // value, if any, remains.
                        if (customObject.Definition != null)
                        {
                            // set icon value to the custom object definition avatar
                            var imageInfo
                                = new ImageInfo(
                                    customObject.Definition.DisplayName, customObject.Definition.GetImage(ShellIconSize.Small_16));
                            resultValues.SetValue(entity, entityIconPropDef, imageInfo);
                        }
                    }

                    if (entityThumbnailPropDef != null)
                    {
                        if (customObject.Definition != null)
                        {
                            // The icon size comes from the settings for "Thumbnail", so the
                            // requested shell size picks the image, unlike the fixed 16 size used
                            // for the entity icon.
                            var image = customObject.Definition.GetImage(settings.GetPropertyIconSize("Thumbnail"));
                            if (image != null)
                            {
   						        // set shell thumbnail property value to the custom object definition avatar
                                var thumbnailInfo
                                    = new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, image.ImageToBytes());
                                resultValues.SetValue(entity, entityThumbnailPropDef, thumbnailInfo);
                                // The image is disposed after its bytes are copied into the
                                // ThumbnailInfo, since only the bytes are kept.
                                image.Dispose();
                            }
                        }
                    }

                    // The description shown is the definition's display name, the same text used
                    // as the icon name above.
                    if (descPropDef != null && customObject.Definition != null)
                    {
                        resultValues.SetValue(entity, descPropDef, customObject.Definition.DisplayName);
                    }

                    if (categoryNamePropDef != null)
                    {
                        // A custom object with no category gets no category-name value set.
                        if (customObject.Category != null)
                        {
                            resultValues.SetValue(entity, categoryNamePropDef, customObject.Category.Name);
                        }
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
            // Nothing custom
        }
    }
}
