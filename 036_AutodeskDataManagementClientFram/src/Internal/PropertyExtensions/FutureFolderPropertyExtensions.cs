using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    /// <summary>
    /// This class provides the implementation needed to allow the client
    /// to retrieve, decorate and provide custom properties based on Entity class id
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class FutureFolderPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Implement this property to return an enumeration of
        /// entity class ids that your property definitions support
        /// </summary>
        public string[] SupportedEntityClasses
        {
            // Handles only the future-folder entity class, meaning placeholder folders that do not
            // exist on the server yet.
            get { return new[] {FutureFolder.FutureFolderEntityClass.Id}; }
        }

        /// <summary>
        /// Implement this method to return an enumeration of property
        /// definitions that are custom properties for the client.
        /// existingPropDefs can be used to determine if property definitions
        /// need to be created or returned
        /// </summary>
        /// <param name="vltConn">active client connection</param>
        /// <param name="existingPropDefs">
        /// existing property definition dictionary. Used to determine
        /// if property definition already exists when attempting to
        /// create custom property definition instances
        /// </param>
        /// <returns>an enumeration of zero to many custom property definitions</returns>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn,
            PropertyDefinitionDictionary existingPropDefs)
        {
            // Placeholder folders add no properties of their own.
            return Enumerable.Empty<PropertyDefinition>();
        }

        /// <summary>
        /// Implement this method to allow for find only property definitions
        /// to be enhanced with client specific behavior, such as can be used
        /// and caching
        /// </summary>
        /// <param name="vltConn">active client connection</param>
        /// <param name="existingPropDefs">
        /// existing property definitions retrieved from the server
        /// </param>
        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
        }

        /// <summary>
        /// Implement this method to get values for properties that are supported on 
        /// the entities passed in.  Results are to be added to resultValues parameter 
        /// for the entities provided.
        /// </summary>
        /// <param name="vltConn">active client connection</param>
        /// <param name="entities">entities for which to fetch values</param>
        /// <param name="propDefs">
        /// all of the property definitions for which values are retrieving.
        /// If a property definition of interest is in the collection, it should be 
        /// retrieved and added to resultValues for entities of interest.
        /// </param>
        /// <param name="resultValues">Values object to place values retrieved</param>
        /// <param name="settings">settings provided to instruct the client of the nature of the request</param>
        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities,
            PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Only the icon is supplied; every other property is left unset for placeholder
            // folders.
            var iconDef = propDefs["EntityIcon"];
            if (iconDef == null)
                return;
            // set values
            foreach (var entity in entities)
            {
                if (entity is FutureFolder && iconDef != null)
                {
                    // Every placeholder folder shares the same tag and fixed icon; no theme,
                    // category or lock state applies.
                    var tag = "FutureFolder";
                    // Clones on each request so that callers can dispose or change the image
                    // without affecting the shared framework image.
                    System.Func<System.Drawing.Image> imageReceiver = () => (System.Drawing.Image)FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.FutureFolder).Clone();
                    var imageTag = new ImageInfo(tag, imageReceiver);
                    resultValues.SetValue(entity, iconDef, imageTag);
                }
            }
        }

        /// <summary>
        /// Implement this method to allow for post processing of retrieved values
        /// </summary>
        /// <param name="vltConn">active client connection</param>
        /// <param name="entities">entities for which to fetch values</param>
        /// <param name="propDefs">
        /// all of the property definitions for which values are retrieving.
        /// If a property definition of interest is in the collection, it should be 
        /// retrieved and added to resultValues for entities of interest.
        /// </param>
        /// <param name="resultValues">Values object to place values retrieved</param>
        /// <param name="settings">settings provided to instruct the client of the nature of the request</param>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities,
            PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
        }
    }
}
