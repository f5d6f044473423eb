using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    /// <summary>
    /// A click on an entry of a feature container's "More" menu.
    /// </summary>
    public class FeatureContainerMoreMenuItemEventArgs : MenuItemEventArgs
    {
        public FeatureContainerMoreMenuItemEventArgs(IFeatureContainer featureContainer, MenuItemAttribute menuItemAttribute,
                                                     bool declareEnableStatus, params object[] items)
            : base(menuItemAttribute, declareEnableStatus, items)
        {
            FeatureContainer = featureContainer;
        }

        public IFeatureContainer FeatureContainer { get; private set; }
    }

    /// <summary>
    /// A click on an entry of a feature container's "New" menu: a new feature of FeatureClass.
    /// </summary>
    public class FeatureContainerNewMenuItemEventArgs : FeatureContainerMoreMenuItemEventArgs
    {
        public FeatureContainerNewMenuItemEventArgs(FeatureClass featureClass, IFeatureContainer featureContainer,
                                                    MenuItemAttribute menuItemAttribute, bool declareEnableStatus, params object[] items)
            : base(featureContainer, menuItemAttribute, declareEnableStatus, items)
        {
            FeatureClass = featureClass;
        }

        public FeatureClass FeatureClass { get; private set; }
    }

    /// <summary>
    /// A click on an action of a feature container's history entry.
    /// </summary>
    public class FeatureContainerHistoryMenuItemEventArgs : FeatureContainerMoreMenuItemEventArgs
    {
        public FeatureContainerHistoryMenuItemEventArgs(HistoryItem historyItem, IFeatureContainer featureContainer,
                                                        MenuItemAttribute menuItemAttribute, bool declareEnableStatus, params object[] items)
            : base(featureContainer, menuItemAttribute, declareEnableStatus, items)
        {
            HistoryItem = historyItem;
        }

        public HistoryItem HistoryItem { get; private set; }
    }
}
