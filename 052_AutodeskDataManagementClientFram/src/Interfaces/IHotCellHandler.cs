using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// This interface is used by file browsers to support hot cells. 
    /// Hot cells are browser cells whose value provide display as hyper links.
    /// </summary>
    public interface IHotCellHandler
    {
        /// <summary>
        /// Returns true if the cell should be shown as a hot cell. 
        /// </summary>
        /// <param name="entity">Entity in the browsing context whose property is indicated by the cell</param>
        /// <param name="propDef">Property definition corresponding to the cell</param>
        /// <param name="currentValue">Current property value</param>
        /// <returns>true if the cell should be treated as a hot cell; false otherwise</returns>
        bool IsHotCell(IEntity entity, PropertyDefinition propDef, object currentValue);

        /// <summary>
        /// Returns the tool tip for the cell, provided it is a hot cell. 
        /// </summary>
        /// <param name="entity">Entity in the browsing context whose property is indicated by the cell</param>
        /// <param name="propDef">Property definition corresponding to the cell</param>
        /// <param name="currentValue">Current property value</param>
        /// <param name="currentToolTip">Tool tip currently assigned to the cell</param>
        /// <returns>Tool tip to be set on the hot cell</returns>
        string GetHotCellToolTip(IEntity entity, PropertyDefinition propDef, object currentValue, string currentToolTip);

        /// <summary>
        /// Called when a hot cell is clicked on.
        /// </summary>
        /// <param name="entity">Entity in the browsing context whose property is indicated by the cell</param>
        /// <param name="propDef">Property definition corresponding to the cell</param>
        /// <param name="currentValue">Current property value</param>
        void OnHotCellClicked(IEntity entity, PropertyDefinition propDef, object currentValue);
    }
}
