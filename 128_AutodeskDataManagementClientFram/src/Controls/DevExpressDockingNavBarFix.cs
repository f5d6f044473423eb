/*
 * A NavBarControl subclass. Fix switches it to a navigation-pane view whose view info is
 * SkinNavigationPaneViewInfoDescendant, and requires each group's control container to be a
 * NavBarGroupControlContainerFix. ApplyTheme resets the appearance and picks a paint style:
 * BaseView with hidden captions for a single group, otherwise NavigationPane or SkinNavigationPane
 * depending on whether the WinFormsTheme is the default one. The container subclass creates its
 * accessibility object lazily, with a re-entrancy guard, and copies the pane's group client height
 * to its group on each resize. The view info gets the navbar's non-public group painter through
 * reflection and caches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using DevExpress.Accessibility;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;


namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DevExpressDockingNavBarFix : NavBarControl
    {
        public DevExpressDockingNavBarFix() : base() { }

        public void Fix()
        {
            // The view is replaced before groups are checked, so it stays replaced even if the
            // check below throws.
            this.View = new DevExpressDockingNavBarFix.MyViewInfoRegistrator();
            foreach (NavBarGroup navBarGroup in this.Groups)
            {
                // Groups without a container are skipped. The first container of any other type
                // throws and stops the loop.
                if (navBarGroup.ControlContainer != null)
                {
                    NavBarGroupControlContainerFix ctrlContainer = navBarGroup.ControlContainer as NavBarGroupControlContainerFix;
                    if (ctrlContainer != null)
                    {
                        continue;
                    }
                    throw new Exception("Incorrect NavBar Control container");
                }
            }
        }

        public void ApplyTheme()
        {
            this.Appearance.Reset();
            SetPaintStyleName();
        }

        /// <summary>
        /// Example: three groups with a non-default theme give SkinNavigationPane with captions
        /// shown. A style is written only when it differs, so HideGroupCaptions changes only
        /// alongside a real style switch. The theme is applied on every call.
        /// </summary>
        protected void SetPaintStyleName()
        {
            if (this.Groups.Count == 1)
            {
                if (!(this.PaintStyleName == "BaseView"))
                {
                    this.PaintStyleName = "BaseView";
                    this.HideGroupCaptions = true;
                }
            }
            else if (SkinUtils.WinFormsTheme.Instance.IsDefault)
            {
                if (!(this.PaintStyleName == "NavigationPane"))
                {
                    this.PaintStyleName = "NavigationPane";
                    this.HideGroupCaptions = false;
                }
            }
            else if (!(this.PaintStyleName == "SkinNavigationPane"))
            {
                this.PaintStyleName = "SkinNavigationPane";
                this.HideGroupCaptions = false;
            }
            SkinUtils.WinFormsTheme.Instance.ApplyTheme(this);
        }

        public class NavBarGroupControlContainerFix : NavBarGroupControlContainer
        {
            /// <summary>
            /// Cached accessible object, built on first request.
            /// </summary>
            private BaseAccessible dxAccessible;
            /// <summary>
            /// Set only while the accessible object is being built.
            /// </summary>
            private bool accessibleInstanceCreating;
            public NavBarGroupControlContainerFix() : base() { }

            protected override BaseAccessible DXAccessible
            {
                get
                {
                    if (this.dxAccessible == null)
                    {
                        // If building the accessible object calls back into this getter, return
                        // null instead of recursing.
                        if (this.accessibleInstanceCreating)
                        {
                            return null;
                        }
                        this.accessibleInstanceCreating = true;
                        this.dxAccessible = new XtraScrollableControlAccessible(this);
                        this.accessibleInstanceCreating = false;
                    }
                    return this.dxAccessible;
                }
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                // Skipped until the group is attached and both this container and the navbar have
                // window handles.
                if (this.OwnerGroup != null && base.IsHandleCreated && this.NavBar != null && this.NavBar.IsHandleCreated)
                {
                    // Keeps the owning group's client height equal to the navigation pane's group
                    // client height.
                    this.OwnerGroup.GroupClientHeight = this.NavBar.NavigationPaneGroupClientHeight;
                }
            }
        }

        internal class MyViewInfoRegistrator : NavigationPaneViewInfoRegistrator
        {
            public override string ViewName => "MyView";

            public override NavBarViewInfo CreateViewInfo(NavBarControl navBar)
            {
                // This is the hook through which Fix's view change puts the descendant view info
                // in place.
                return new SkinNavigationPaneViewInfoDescendant(navBar);
            }

            /// <summary>
            /// Only delegates to the base implementation.
            /// </summary>
            protected override void UpdateThemeColors()
            {
                base.UpdateThemeColors();
            }
        }

        internal class SkinNavigationPaneViewInfoDescendant : NavigationPaneViewInfo
        {
            /// <summary>
            /// Orders group info arguments by the top edge of their bounds; the same instance
            /// compares as equal at once.
            /// </summary>
            private class GroupInfoComparer : IComparer
            {
                int IComparer.Compare(object a, object b)
                {
                    NavGroupInfoArgs navGroupInfoArgs = (NavGroupInfoArgs)a;
                    NavGroupInfoArgs navGroupInfoArgs2 = (NavGroupInfoArgs)b;
                    if (navGroupInfoArgs == navGroupInfoArgs2)
                    {
                        return 0;
                    }
                    return Comparer.Default.Compare(navGroupInfoArgs.Bounds.Top, navGroupInfoArgs2.Bounds.Top);
                }
            }

            private BaseNavGroupPainter groupPainterCore;
            public SkinNavigationPaneViewInfoDescendant(NavBarControl navBar) : base(navBar)
            {
            }

            /// <summary>
            /// Fetched once through the navbar's non-public GroupPainter property. If that property
            /// is missing, the result stays null and the lookup runs again on the next access.
            /// </summary>
            protected BaseNavGroupPainter GroupPainter
            {
                get
                {
                    if (this.groupPainterCore == null)
                    {
                        PropertyInfo GroupPainterPropertyInfo;
                        GroupPainterPropertyInfo = this.NavBar.GetType().GetProperty("GroupPainter", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (GroupPainterPropertyInfo != null)
                        {
                            this.groupPainterCore = (GroupPainterPropertyInfo.GetValue(this.NavBar, null) as BaseNavGroupPainter);
                        }
                    }
                    return this.groupPainterCore;
                }
            }
        }
    }
}
