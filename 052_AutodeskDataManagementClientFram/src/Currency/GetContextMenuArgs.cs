using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Class to postpone the context menu building as long as possible.  
    /// Delegate to get interesting stuff from control, like icons, and text.
    /// If we want super advanced custom menus, also allow them to replace the menu object.
    /// uhh...then they have to copy all the menu options, bummer.
    /// </summary>
    public class GetContextMenuArgs : EventArgs
    {
        /// <summary>
        /// A handler sets this to stop the default menu from being built.
        /// </summary>
        public Boolean Handled = false;   

        /// <summary>
        /// The item that was right clicked on.
        /// </summary>
        public IEntity ClickedEntity { get; internal set; }

        /// <summary>
        /// The current selection
        /// </summary>
        public IEnumerable<IEntity> SelectedEntities { get; internal set; }

        /// <summary>
        /// The column the click occurred in.
        /// </summary>
        public PropertyDefinition PropDef { get; internal set; }

        /// <summary>
        /// The mouse location where the click occured.
        /// </summary>
        public Point MouseLocation { get; internal set; }

        /// <summary>
        /// Describes whether the right click happened in whitespace.
        /// </summary>
        public bool InWhiteSpace { get; internal set; }

        /// <summary>
        /// Describes whether the right click entity is in the selection contents or not.
        /// </summary>
        public bool InSelection
        {
            get
            {
                // With no selection this is false; otherwise it compares by the entity's Equals,
                // which also handles a null ClickedEntity.
                if (this.SelectedEntities == null)
                    return false;
                else
                    return this.SelectedEntities.Contains(this.ClickedEntity);
            }
        }

        /// <summary>
        /// If we want super advanced custom menus, also allow them to replace the menu object.
        /// uhh...then they have to copy all the menu options, bummer.
        /// </summary>
        public IContextMenu ReplacementMenu { get; set; }

        /// <summary>
        /// The desired contents of the menu.
        /// </summary>
        public List<MenuItem> MenuContents { get; set; }
        
        /// <summary>
        /// Add an item to the context menu.
        /// </summary>
        /// <param name="item"><see cref="MenuItem"/> item to add.</param>
        /// <param name="beginGroup">Does this menu item create a new menu group on the context menu?</param>
        public void AddMenu(MenuItem item, bool beginGroup=false)
        {
            item.BeginGroup = beginGroup;
            // MenuContents is never created by either constructor, so it must be assigned before
            // AddMenu or InsertMenu is called.
            this.MenuContents.Add(item);
        }

        /// <summary>
        /// Insert an item into the context menu.
        /// </summary>
        /// <param name="item"><see cref="MenuItem"/> to insert.</param>
        /// <param name="beginGroup">Does this menu item create a new menu group on the context menu?</param>
        public void InsertMenu(MenuItem item, bool beginGroup=false)
        {
            item.BeginGroup = beginGroup;
            // The item is always inserted at the front, so repeated inserts come out in reverse
            // order.
            this.MenuContents.Insert(0, item);
        }

        public object Tag { get; set; }

        /// <summary>
        /// Constructor for when you give a damn which thing was clicked on.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="selectedEntities"></param>
        /// <param name="propdef"></param>
        /// <param name="pt"></param>
        /// <param name="inWhiteSpace"></param>
        public GetContextMenuArgs(IEntity entity, IEnumerable<IEntity> selectedEntities, PropertyDefinition propdef, Point pt, bool inWhiteSpace)
        {
            this.ClickedEntity = entity;
            this.SelectedEntities = selectedEntities;
            this.PropDef = propdef;
            this.MouseLocation = pt;
            this.InWhiteSpace = inWhiteSpace;

        }

        /// <summary>
        /// Constructor for when they right-click in the whitespace of your table control,
        /// or any case where you probably don't give a damn which thing was clicked on.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="inWhiteSpace"></param>
        public GetContextMenuArgs(Point pt, bool inWhiteSpace)
        {
            // This overload leaves the entity, selection and column null, so InSelection is false.
            this.MouseLocation = pt;
            this.InWhiteSpace = inWhiteSpace;
        }
    }
}
