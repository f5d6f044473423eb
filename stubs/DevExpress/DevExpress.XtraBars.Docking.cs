// Stands in for the DevExpress WinForms suite: the docking family (DevExpress.XtraBars.Docking and
// the header buttons of DevExpress.XtraBars.Docking2010) that a dialog with docked views uses, built
// on WinForms panels (only the members the parts call): a manager whose root panels dock on its
// form, panels that dock by their DockingStyle, a tabbed panel that shows its active child, and
// header buttons kept for their caption and tag.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    /// <summary>Docks the root panels on its form when its initialization ends.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private readonly List<DockPanel> m_rootPanels = new List<DockPanel>();
        private readonly List<string> m_topZIndexControls = new List<string>();

        public DockManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public BarAndDockingController Controller { get; set; }
        public ContainerControl Form { get; set; }
        public object Images { get; set; }
        public BarManager MenuManager { get; set; }
        public List<DockPanel> RootPanels { get { return m_rootPanels; } }
        public List<string> TopZIndexControls { get { return m_topZIndexControls; } }

        /// <summary>The panels of the manager, the root ones and those inside them.</summary>
        public IEnumerable<DockPanel> Panels
        {
            get
            {
                var all = new List<DockPanel>();
                foreach (DockPanel root in m_rootPanels)
                {
                    root.CollectPanels(all);
                }
                return all;
            }
        }

        public event DockingEventHandler Docking;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (DockPanel panel in m_rootPanels)
            {
                panel.DockManager = this;
            }
        }

        internal void OnDocking(DockPanel panel, DockingStyle style)
        {
            Docking?.Invoke(this, new DockingEventArgs(panel, style));
        }
    }

    /// <summary>The panel that holds a docked panel's control.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer()
        {
            base.Dock = DockStyle.Fill;
        }
    }

    public class DockPanelImageOptions
    {
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>
    /// A docked panel: it docks on its parent by its DockingStyle; a tabbed panel shows only its
    /// active child. Closing hides it and raises ClosedPanel.
    /// </summary>
    public class DockPanel : Panel
    {
        private readonly DockPanelImageOptions m_imageOptions = new DockPanelImageOptions();
        private readonly List<IButton> m_customHeaderButtons = new List<IButton>();
        private DockingStyle m_dock;
        private DockPanel m_activeChild;

        public Guid ID { get; set; }
        public bool FloatVertical { get; set; }
        public Size OriginalSize { get; set; }
        public bool Tabbed { get; set; }
        public DockPanelImageOptions ImageOptions { get { return m_imageOptions; } }
        public List<IButton> CustomHeaderButtons { get { return m_customHeaderButtons; } }
        public DockManager DockManager { get; internal set; }

        public new DockingStyle Dock
        {
            get { return m_dock; }
            set
            {
                m_dock = value;
                switch (value)
                {
                    case DockingStyle.Top: base.Dock = DockStyle.Top; break;
                    case DockingStyle.Bottom: base.Dock = DockStyle.Bottom; break;
                    case DockingStyle.Left: base.Dock = DockStyle.Left; break;
                    case DockingStyle.Right: base.Dock = DockStyle.Right; break;
                    case DockingStyle.Fill: base.Dock = DockStyle.Fill; break;
                    default: base.Dock = DockStyle.None; break;
                }
                DockManager?.OnDocking(this, value);
            }
        }

        /// <summary>The child panel shown in a tabbed panel.</summary>
        public DockPanel ActiveChild
        {
            get { return m_activeChild; }
            set
            {
                m_activeChild = value;
                ShowActiveChild();
            }
        }

        /// <summary>The child dock panels, in the order they were added.</summary>
        public IEnumerable<DockPanel> ChildPanels
        {
            get
            {
                foreach (Control control in Controls)
                {
                    if (control is DockPanel panel)
                    {
                        yield return panel;
                    }
                }
            }
        }

        public event ButtonEventHandler CustomButtonClick;
        public event DockPanelEventHandler ClosedPanel;

        /// <summary>Hides the panel and raises ClosedPanel.</summary>
        public void Close()
        {
            Visible = false;
            ClosedPanel?.Invoke(this, new DockPanelEventArgs(this));
        }

        /// <summary>Shows the panel; in a tabbed parent it becomes the active child.</summary>
        public void Show()
        {
            Visible = true;
            if (Parent is DockPanel parent && parent.Tabbed)
            {
                parent.ActiveChild = this;
            }
        }

        public void PerformCustomButtonClick(IButton button)
        {
            CustomButtonClick?.Invoke(this, new ButtonEventArgs(button));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ShowActiveChild();
        }

        internal void CollectPanels(List<DockPanel> panels)
        {
            panels.Add(this);
            foreach (DockPanel child in ChildPanels)
            {
                child.CollectPanels(panels);
            }
        }

        private void ShowActiveChild()
        {
            if (!Tabbed || m_activeChild == null)
            {
                return;
            }
            foreach (DockPanel child in ChildPanels)
            {
                if (child == m_activeChild)
                {
                    child.BringToFront();
                }
                else
                {
                    child.SendToBack();
                }
            }
        }
    }

    public class CustomHeaderButtonImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>A button in a panel's header: its caption, image, style, tool tip and tag.</summary>
    public class CustomHeaderButton : IButton
    {
        public CustomHeaderButton(string caption, bool isChecked, CustomHeaderButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useCaption, bool visible, bool isLeft, SerializableAppearanceObject appearance, object tag, int groupIndex)
        {
            Caption = caption;
            Checked = isChecked;
            ImageOptions = imageOptions;
            Style = style;
            ToolTip = toolTip;
            Enabled = enabled;
            Visible = visible;
            Tag = tag;
        }

        public string Caption { get; set; }
        public bool Checked { get; set; }
        public CustomHeaderButtonImageOptions ImageOptions { get; private set; }
        public ButtonStyle Style { get; set; }
        public string ToolTip { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public object Tag { get; set; }
    }

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class DockingEventArgs : DockPanelEventArgs
    {
        public DockingEventArgs(DockPanel panel, DockingStyle dock)
            : base(panel)
        {
            Dock = dock;
        }

        public DockingStyle Dock { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void DockingEventHandler(object sender, DockingEventArgs e);
}

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle
    {
        PushButton,
        CheckButton
    }

    public interface IButton
    {
        object Tag { get; }
    }

    public class ButtonEventArgs : EventArgs
    {
        public ButtonEventArgs(IButton button)
        {
            Button = button;
        }

        public IButton Button { get; private set; }
    }

    public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);
}
