/*
 * Declares menu-item attributes that tie a menu entry to a feature container: a new item, a more
 * item, a history-clicked handler and a grid context-menu item. The first three store the
 * container key in the inherited Target, while the context item passes it to its grid base and
 * reads it back from GridKey. All four expose a HideIfMapNotAvailable flag and a
 * FeatureContainerKey through IFeatureContainerMenuItem. The new and more items also keep a state
 * checker given at construction, and each constructor logs the key at debug level.
 */
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    public class FeatureContainerNewMenuItemAttribute : MenuItemAttribute, IFeatureContainerMenuItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureContainerNewMenuItemAttribute));

        // fields --------------------

        private readonly TBGridViewContextMenuItemState menuItemStateChecker;
        private bool hideIfMapNotAvailable;

        public FeatureContainerNewMenuItemAttribute([CanBeNull] string key, string captionResourcesName, string featureContainerKey, TBGridViewContextMenuItemState menuItemStateChecker)
            : base(key, captionResourcesName)
        {
            Log.DebugFormat("Instanciate New MenuItem with FeatureContainerKey \"{0}\" and state checker {1}", featureContainerKey, menuItemStateChecker);
            // The key lives in the base Target, which FeatureClassName and FeatureContainerKey
            // both read and write. Setting either property therefore changes the other.
            Target = featureContainerKey;
            // The checker is only handed out through MenuItemStateChecker; this class does not
            // evaluate it.
            this.menuItemStateChecker = menuItemStateChecker;
        }

        public TBGridViewContextMenuItemState MenuItemStateChecker
        {
            get { return menuItemStateChecker; }
        }

        /// <summary>
        /// This is an alias over Target, so assigning a class name replaces the container key given
        /// to the constructor. The assignment is logged at info level.
        /// </summary>
        public string FeatureClassName
        {
            get { return Target; }
            set
            {
                Log.InfoFormat("Set FeatureClassName {0}", value);
                Target = value;
            }
        }

        public bool HideIfMapNotAvailable
        {
            get { return hideIfMapNotAvailable; }
            set { hideIfMapNotAvailable = value; }
        }

        public string FeatureContainerKey
        {
            get { return Target; }
            set { Target = value; }
        }

    }


    public class FeatureContainerHistoryClickedHandlerAttribute : MenuItemAttribute, IFeatureContainerMenuItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureContainerHistoryClickedHandlerAttribute));
        private bool hideIfMapNotAvailable;

        /// <summary>
        /// Unlike the new and more items, this handler takes no state checker; it keeps only the
        /// key and the caption resource name.
        /// </summary>
        public FeatureContainerHistoryClickedHandlerAttribute([CanBeNull] string key, string captionResourceName, string featureContainerKey)
            : base(key, captionResourceName)
        {
            Log.DebugFormat("Instanciate New History Clicked Handler with FeatureContainerKey \"{0}\"", featureContainerKey);
            Target = featureContainerKey;
        }

        public bool HideIfMapNotAvailable
        {
            get { return hideIfMapNotAvailable; }
            set { hideIfMapNotAvailable = value; }
        }

        public string FeatureContainerKey
        {
            get { return Target; }
            set { Target = value; }
        }
    }

    public class FeatureContainerMoreMenuItemAttribute : MenuItemAttribute, IFeatureContainerMenuItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureContainerMoreMenuItemAttribute));

        // fields --------------------

        private readonly TBGridViewContextMenuItemState menuItemStateChecker;
        private bool hideIfMapNotAvailable;

        public FeatureContainerMoreMenuItemAttribute([CanBeNull] string key, string captionResourcesName, string featureContainerKey, TBGridViewContextMenuItemState menuItemStateChecker)
            : base(key, captionResourcesName)
        {
            Log.DebugFormat("Instantiate More MenuItem with FeatureContainerKey \"{0}\" and state checker {1}", featureContainerKey, menuItemStateChecker);
            Target = featureContainerKey;
            this.menuItemStateChecker = menuItemStateChecker;
        }

        public TBGridViewContextMenuItemState MenuItemStateChecker
        {
            get { return menuItemStateChecker; }
        }

        public string FeatureContainerKey
        {
            get { return Target; }
            set { Target = value; }
        }


        public bool HideIfMapNotAvailable
        {
            get { return hideIfMapNotAvailable; }
            set { hideIfMapNotAvailable = value; }
        }
    }

    /// <summary>
    /// The container key and the state checker are passed to the grid context-menu base instead of
    /// being stored here.
    /// </summary>
    public class FeatureContainerContextMenuItemAttribute : TBGridViewContextMenuItemAttribute, IFeatureContainerMenuItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureContainerContextMenuItemAttribute));
        private bool hideIfMapNotAvailable;

        public FeatureContainerContextMenuItemAttribute([CanBeNull] string key, string captionResourcesName, string featureContainerKey, TBGridViewContextMenuItemState menuItemStateChecker)
            : base(key, captionResourcesName, featureContainerKey, menuItemStateChecker)
        {
            Log.DebugFormat("Instanciate Context MenuItem with FeatureContainerKey \"{0}\" and state checker {1}", featureContainerKey, menuItemStateChecker);
        }

        public bool HideIfMapNotAvailable
        {
            get { return hideIfMapNotAvailable; }
            set { hideIfMapNotAvailable = value; }
        }

        /// <summary>
        /// This property is read-only and returns the base GridKey rather than Target, unlike the
        /// other three attributes.
        /// </summary>
        public string FeatureContainerKey { get { return GridKey; } }

    }
}
