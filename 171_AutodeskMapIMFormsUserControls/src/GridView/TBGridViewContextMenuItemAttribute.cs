using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using JetBrains.Annotations;
using log4net;

// ReSharper disable LocalizableElement

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// Marks a context-menu item for one grid. The grid key is stored in the base Target, and a
    /// state checker decides whether the item is enabled.
    /// </summary>
    public class TBGridViewContextMenuItemAttribute : MenuItemAttribute
    {
        private readonly TBGridViewContextMenuItemState menuItemStateChecker;

        /// <summary>
        /// Initializes a new instance of the <see cref="TBGridViewContextMenuItemAttribute"/> class.
        /// </summary>
        /// <param name="key">Name to give to the associated menu item</param>
        /// <param name="captionResourcesName">Caption given to the context menu item</param>
        /// <param name="gridKey">Name of the grid where this menu item should appear (format: "{Namespace}.{Grid class name}")</param>
        /// <param name="menuItemStateChecker">Implementation of <see cref="TBGridViewContextMenuItemState"/> that conditionally enables/disables the menu item</param>
        public TBGridViewContextMenuItemAttribute([CanBeNull] string key, string captionResourcesName, string gridKey,
                                                     TBGridViewContextMenuItemState menuItemStateChecker)
            : base(key, captionResourcesName)
        {
            // Despite the wording of the message, this logs the menu key, not the grid key.
            Log.DebugFormat("Instanciate Context MenuItem with GridKey \"{0}\" and state checker {1}", key,
                            menuItemStateChecker);
            this.menuItemStateChecker = menuItemStateChecker;
            // GridKey reads back this value, so Target and GridKey always match.
            Target = gridKey;
        }

        /// <summary>
        /// Name of the grid where to add the context menu item
        /// </summary>
        public string GridKey
        {
            get { return Target; }
        }

        /// <returns>Implementation of <see cref="TBGridViewContextMenuItemState"/> that conditionally enables/disables the menu item</returns>
        public TBGridViewContextMenuItemState MenuItemStateChecker
        {
            get { return menuItemStateChecker; }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(TBGridViewContextMenuItemAttribute));
    }

    /// <summary>
    /// EventArgs for context menus items in a grid.
    /// </summary>
    public class TBGridViewContextMenuItemEventArgs : MenuItemEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TBGridViewContextMenuItemEventArgs"/> class.
        /// </summary>
        /// <param name="grid">Grid from which the context menu was opened</param>
        /// <param name="attribute">MenuItemAttribute instance that describe the menu item</param>
        /// <param name="declareEnableStatus">default value, true to enable or false to disable</param>
        /// <param name="parameters">Additional arguments</param>
        public TBGridViewContextMenuItemEventArgs([NotNull] ITBGridView grid, [NotNull] MenuItemAttribute attribute,
                                                     bool declareEnableStatus,
                                                     [CanBeNull] object[] parameters)
            : base(attribute, declareEnableStatus, parameters)
        {
            Grid = grid;
            // The list always exists. It is empty when nothing is selected or when no selected
            // item is a FeaturePropertyItem.
            SelectedFeatures = new FeatureList();

            // Only FeaturePropertyItem rows add a feature, so other selected rows are silently
            // skipped. The order follows grid.SelectedItems.
            foreach (var item in grid.SelectedItems)
            {
                var featurePropertyItem = item as FeaturePropertyItem;

                if (featurePropertyItem != null)
                {
                    SelectedFeatures.Add(featurePropertyItem.Feature);
                }
            }
        }

        public ITBGridView Grid { get; private set; }

        public FeatureList SelectedFeatures { get; private set; }
    }
}
