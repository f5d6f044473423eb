// Stands in for the DevExpress WinForms suite: DevExpress.LookAndFeel.UserLookAndFeel, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    /// <summary>How a control is painted: a style, or a skin by name.</summary>
    public partial class UserLookAndFeel
    {
        public UserLookAndFeel()
        {
            UseDefaultLookAndFeel = true;
            Style = LookAndFeelStyle.Skin;
            SkinName = DevExpress.Skins.SkinManager.DefaultSkinName;
        }

        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public string SkinName { get; set; }

        public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel)
        {
            Style = style;
            UseWindowsXPTheme = useWindowsXPTheme;
            UseDefaultLookAndFeel = useDefaultLookAndFeel;
        }
    }

    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin
    }

    /// <summary>A control painted through a look and feel.</summary>
    public partial interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
    }
}
