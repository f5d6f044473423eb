using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// Property grid editor and inline edit provider interface
    /// </summary>
    internal interface IPropertyEditorProvider
    {
        /// <summary>
        /// Get the editor type of a property definition, based on its data type
        /// </summary>
        Currency.PropertyEditor GetEditor(PropertyDefinition propDef);

        /// <summary>
        /// Returns true if the specified entity has the specified property instance editable, false otherwise. Returns false if
        /// the property is read only.
        /// </summary>
        bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef);

        /// <summary>
        /// Validates the editing of property for the specified entity and its source data
        /// </summary>
        /// <param name="entityData">The raw Vault data</param>
        /// <remarks>
        /// (1) This will be called at the end of a successful edit operation to validate the property
        /// value, before any internal property value conversion. For instance, if the property needs to be converted to internal
        /// Vault value, that conversion will not be done prior to this invocation.
        /// (2) Return true if it is a valid property value, which will be committed 
        /// to the inner data. Otherwise, return false and populate <paramref name="e"/> accordingly.
        /// </remarks>
        bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef, ref object editValue, BaseContainerValidateEditorEventArgs e);

        /// <summary>
        /// This is called at the end of a property edit operation to make the edited property to take effect.
        /// </summary>
        /// <param name="entityData">The raw Vault data</param>
        void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue);
        
        /// <summary>
        /// Sets the selection state of a property editor control w.r.t. the property definition without
        /// programmatically opening up the editor 
        /// </summary>
        void SetPropertySelection(PropertyDefinition propDef, DevExpress.XtraEditors.TextEdit edit);
    }
}
