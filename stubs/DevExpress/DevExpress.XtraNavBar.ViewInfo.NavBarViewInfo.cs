// Stands in for the DevExpress WinForms suite: DevExpress.XtraNavBar.ViewInfo.NavBarViewInfo, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>The laid-out state of a navigation bar.</summary>
    public partial class NavBarViewInfo
    {
        public NavBarViewInfo(NavBarControl navBar)
        {
            NavBar = navBar;
        }

        public NavBarControl NavBar { get; private set; }
    }

    /// <summary>The laid-out state of a navigation pane.</summary>
    public partial class NavigationPaneViewInfo : NavBarViewInfo
    {
        public NavigationPaneViewInfo(NavBarControl navBar)
            : base(navBar)
        {
        }
    }

    /// <summary>Names a view of the navigation bar and makes its view info.</summary>
    public partial class NavigationPaneViewInfoRegistrator
    {
        public virtual string ViewName { get { return "NavigationPane"; } }

        public virtual NavBarViewInfo CreateViewInfo(NavBarControl navBar)
        {
            UpdateThemeColors();
            return new NavigationPaneViewInfo(navBar);
        }

        /// <summary>Takes the theme's colors for the view.</summary>
        protected virtual void UpdateThemeColors()
        {
        }
    }

    /// <summary>Paints the groups of a navigation bar.</summary>
    public partial class BaseNavGroupPainter
    {
    }

    /// <summary>Where one group is drawn.</summary>
    public partial class NavGroupInfoArgs
    {
        public NavGroupInfoArgs(NavBarGroup group, Rectangle bounds)
        {
            Group = group;
            Bounds = bounds;
        }

        public NavBarGroup Group { get; private set; }
        public Rectangle Bounds { get; private set; }
    }
}
