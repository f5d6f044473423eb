/*
 * Hooks HeaderEntity into the property system for the "Header" entity class. It adds and decorates
 * no property definitions. Its only work happens in PreGetPropertyValues: when the request
 * includes the "EntityIcon" definition, it writes each header's image as that property's value,
 * which gives header rows their icon. Entities that are not headers are skipped, and a header with
 * no image leaves its value unset.
 */
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class HeaderEntityPropertyProvider : IPropertyExtensionProvider
    {
        #region IPropertyExtensionProvider

        public string[] SupportedEntityClasses
        {
            // A new array is built on each call, holding only the class id that HeaderEntity
            // instances report.
            get { return new string[] { HeaderEntity.EntityClassId }; }
        }

        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // we do not add any new property definitions
            return null;
        }

        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // we do not have a scenario to decorate property defs
        }

        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // provide icon details
            if (propDefs.ContainsKey("EntityIcon"))
            {
                // Looked up once before the loop and reused for every entity in the batch.
                PropertyDefinition thumbnailPropDef = propDefs["EntityIcon"];

                foreach (IEntity entity in entities)
                {
                    // Non-header entities in a mixed batch fail this cast and are passed over.
                    HeaderEntity headerEntity = entity as HeaderEntity;
                    if (headerEntity != null)
                    {
                        ImageInfo imageInfo = headerEntity.GetImage();
                        if (imageInfo != null)
                        {
                            // GetImage hands back a clone, so each result value holds its own
                            // ImageInfo object.
                            resultValues.SetValue(headerEntity, thumbnailPropDef, imageInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is done after values are fetched.
        /// </summary>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
        }

        #endregion /IPropertyExtensionProvider
    }
}
