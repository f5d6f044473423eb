// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.BarManager, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>Owns the bar items of a form; items made with a manager join its <see cref="Items"/>.</summary>
    public partial class BarManager : Component
    {
        public BarManager()
        {
            Items = new BarManagerItems();
        }

        public BarManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Control Form { get; set; }
        public BarAndDockingController Controller { get; set; }
        public BarManagerItems Items { get; private set; }
        public bool AllowCustomization { get; set; }
    }

    public partial class BarManagerItems : System.Collections.ObjectModel.Collection<BarItem>
    {
    }

    /// <summary>Paint settings shared by the bars of a form.</summary>
    public partial class BarAndDockingController : Component
    {
        private int m_updateCount;

        public BarAndDockingController()
        {
            LookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        }

        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; private set; }
        public string PaintStyleName { get; set; }

        public void BeginUpdate()
        {
            m_updateCount++;
        }

        public void EndUpdate()
        {
            if (m_updateCount > 0)
            {
                m_updateCount--;
            }
        }
    }
}
