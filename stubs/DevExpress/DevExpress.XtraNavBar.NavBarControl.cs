// Stands in for the DevExpress WinForms suite: DevExpress.XtraNavBar.NavBarControl, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>
    /// A navigation bar built on a WinForms panel: its groups are stacked top to bottom, each a
    /// caption button over its control container; the expanded group takes the space left.
    /// </summary>
    public partial class NavBarControl : Panel, DevExpress.LookAndFeel.ISupportLookAndFeel, ISupportInitialize
    {
        /// <summary>
        /// Lays the bar out itself with ordinary WinForms controls: each group adds a flat Button
        /// as its caption, plus its container, to the panel, and LayoutGroups stacks them top to
        /// bottom, giving the expanded group all the height the captions leave. Adding a group,
        /// resizing, EndInit, hiding captions and setting a new active group each redo that layout.
        /// </summary>
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        private DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator m_view;
        private bool m_hideGroupCaptions;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            Appearance = new DevExpress.Utils.BaseAppearanceCollection();
            PaintStyleName = "NavigationPane";
        }

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        public NavBarGroupCollection Groups { get; private set; }
        public NavBarViewKind PaintStyleKind { get; set; }
        public NavPaneOptions OptionsNavPane { get; } = new NavPaneOptions();

        /// <summary>The expanded group; setting it expands that group and raises ActiveGroupChanged.</summary>
        public NavBarGroup ActiveGroup
        {
            get
            {
                foreach (NavBarGroup group in Groups)
                {
                    if (group.Expanded)
                    {
                        return group;
                    }
                }
                return Groups.Count > 0 ? Groups[0] : null;
            }
            set
            {
                if (value == null || value == ActiveGroup && value.Expanded)
                {
                    return;
                }
                foreach (NavBarGroup group in Groups)
                {
                    group.Expanded = group == value;
                }
                value.Expanded = true;
                LayoutGroups();
                ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
            }
        }

        public event NavBarGroupEventHandler ActiveGroupChanged;

        /// <summary>The group whose caption or container is at the point (client coordinates), if any.</summary>
        public NavBarHitInfo CalcHitInfo(Point point)
        {
            // Only Group is filled in here, while the real NavBarHitInfo also tells which part was
            // hit, such as a caption or a link; in this stub a point on a caption and a point in a
            // container give the same result.
            var hitInfo = new NavBarHitInfo();
            foreach (NavBarGroup group in Groups)
            {
                if (group.CaptionButton.Visible && group.CaptionButton.Bounds.Contains(point)
                    || group.ControlContainer != null && group.ControlContainer.Visible && group.ControlContainer.Bounds.Contains(point))
                {
                    hitInfo.Group = group;
                }
            }
            return hitInfo;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            LayoutGroups();
        }
        public DevExpress.Utils.BaseAppearanceCollection Appearance { get; private set; }
        public string PaintStyleName { get; set; }

        public bool HideGroupCaptions
        {
            get { return m_hideGroupCaptions; }
            set { m_hideGroupCaptions = value; LayoutGroups(); }
        }

        public DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator View
        {
            get { return m_view; }
            set
            {
                m_view = value;
                ViewInfo = value == null ? null : value.CreateViewInfo(this);
            }
        }

        public DevExpress.XtraNavBar.ViewInfo.NavBarViewInfo ViewInfo { get; private set; }

        /// <summary>The height left for the expanded group's client area.</summary>
        public int NavigationPaneGroupClientHeight
        {
            get
            {
                int captions = HideGroupCaptions ? 0 : Groups.Count * NavBarGroup.CaptionHeight;
                return Math.Max(0, ClientSize.Height - captions);
            }
        }

        internal void LayoutGroups()
        {
            int top = 0;
            foreach (NavBarGroup group in Groups)
            {
                group.CaptionButton.Visible = !HideGroupCaptions;
                if (!HideGroupCaptions)
                {
                    group.CaptionButton.SetBounds(0, top, ClientSize.Width, NavBarGroup.CaptionHeight);
                    top += NavBarGroup.CaptionHeight;
                }
                if (group.ControlContainer != null)
                {
                    group.ControlContainer.Visible = group.Expanded;
                    if (group.Expanded)
                    {
                        group.ControlContainer.SetBounds(0, top, ClientSize.Width, NavigationPaneGroupClientHeight);
                        top += NavigationPaneGroupClientHeight;
                    }
                }
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutGroups();
        }
    }

    public partial class NavBarGroupCollection : System.Collections.ObjectModel.Collection<NavBarGroup>
    {
        private readonly NavBarControl m_navBar;

        public NavBarGroupCollection(NavBarControl navBar)
        {
            m_navBar = navBar;
        }

        public void AddRange(NavBarGroup[] groups)
        {
            foreach (NavBarGroup group in groups)
            {
                Add(group);
            }
        }

        protected override void InsertItem(int index, NavBarGroup item)
        {
            base.InsertItem(index, item);
            item.Attach(m_navBar);
            m_navBar.LayoutGroups();
        }
    }

    /// <summary>A group of a navigation bar; clicking its caption expands it and collapses the others.</summary>
    public partial class NavBarGroup
    {
        internal const int CaptionHeight = 24;
        private NavBarGroupControlContainer m_controlContainer;

        public NavBarGroup()
        {
            // Captions are real flat Buttons in this stub, whereas the real NavBarControl paints
            // its group captions itself.
            CaptionButton = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
            CaptionButton.Click += (s, e) => Expand();
        }

        public NavBarGroup(string caption)
            : this()
        {
            Caption = caption;
        }

        internal Button CaptionButton { get; private set; }
        public NavBarControl NavBar { get; private set; }
        public bool Expanded { get; set; }
        public int GroupClientHeight { get; set; }
        public object Tag { get; set; }
        public string Name { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public NavBarImage GroupCaptionUseImage { get; set; }

        /// <summary>The image shown beside the caption.</summary>
        public Image SmallImage
        {
            get { return CaptionButton.Image; }
            set
            {
                CaptionButton.Image = value;
                CaptionButton.ImageAlign = ContentAlignment.MiddleLeft;
                CaptionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        public NavBarGroupImageOptions ImageOptions { get { return new NavBarGroupImageOptions(this); } }

        public string Caption
        {
            get { return CaptionButton.Text; }
            set { CaptionButton.Text = value; }
        }

        public NavBarGroupControlContainer ControlContainer
        {
            get { return m_controlContainer; }
            set
            {
                m_controlContainer = value;
                if (value != null)
                {
                    value.OwnerGroup = this;
                    if (NavBar != null)
                    {
                        NavBar.Controls.Add(value);
                    }
                }
            }
        }

        internal void Attach(NavBarControl navBar)
        {
            NavBar = navBar;
            navBar.Controls.Add(CaptionButton);
            if (m_controlContainer != null)
            {
                navBar.Controls.Add(m_controlContainer);
            }
            if (navBar.Groups.Count == 1)
            {
                Expanded = true;
            }
        }

        private void Expand()
        {
            if (NavBar == null)
            {
                return;
            }
            NavBar.ActiveGroup = this;
        }
    }

    /// <summary>The container of the controls a group shows.</summary>
    public partial class NavBarGroupControlContainer : DevExpress.XtraEditors.XtraScrollableControl
    {
        public NavBarGroup OwnerGroup { get; internal set; }
        public NavBarControl NavBar { get { return OwnerGroup == null ? null : OwnerGroup.NavBar; } }
    }

    public enum NavBarViewKind { Default, ExplorerBar, SideBar, NavigationPane }

    public enum NavBarImage { Default, Small, Large }

    public enum NavBarGroupStyle { Default, SmallIconsText, SmallIconsList, LargeIconsText, LargeIconsList, ControlContainer }

    /// <summary>The navigation pane's options.</summary>
    public partial class NavPaneOptions
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
    }

    /// <summary>The images of a group.</summary>
    public partial class NavBarGroupImageOptions
    {
        private readonly NavBarGroup m_group;

        public NavBarGroupImageOptions(NavBarGroup group)
        {
            m_group = group;
        }

        public Image SmallImage
        {
            get { return m_group.SmallImage; }
            set { m_group.SmallImage = value; }
        }
    }

    /// <summary>What is at a point of a navigation bar.</summary>
    public partial class NavBarHitInfo
    {
        public NavBarGroup Group { get; internal set; }
    }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    public partial class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group)
        {
            Group = group;
        }

        public NavBarGroup Group { get; private set; }
    }
}
