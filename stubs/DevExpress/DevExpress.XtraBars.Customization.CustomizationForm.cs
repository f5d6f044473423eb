// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.Customization.CustomizationForm, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Customization
{
    /// <summary>The list of a manager's items a user customizes bars from.</summary>
    public partial class CustomizationControl : UserControl
    {
    }

    /// <summary>The window that hosts the customization list.</summary>
    public partial class CustomizationForm : DevExpress.XtraEditors.XtraForm
    {
        public CustomizationForm(CustomizationControl manager, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            Manager = manager;
            if (manager != null)
            {
                manager.Dock = DockStyle.Fill;
                Controls.Add(manager);
            }
            if (lookAndFeel != null)
            {
                LookAndFeel.SetStyle(lookAndFeel.Style, lookAndFeel.UseWindowsXPTheme, lookAndFeel.UseDefaultLookAndFeel);
                LookAndFeel.SkinName = lookAndFeel.SkinName;
            }
        }

        public CustomizationControl Manager { get; private set; }
    }
}
