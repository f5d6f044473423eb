using System;
using System.Collections.Generic;
using DevExpress.LookAndFeel;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The visual styles and skins a form can be shown in, by the names the form specification
    /// stores, and their application to a control's look and feel.
    /// </summary>
    public static class StyleOrSkin
    {
        private static readonly string[] styleNames = { "Default", "Flat", "UltraFlat", "Style3D", "Office2003", "WindowsXP" };

        // Skin names as the form specification stores them, spaces written as underscores.
        private static readonly string[] skinNames =
        {
            "Black", "Blue", "Caramel", "DevExpress_Dark_Style", "DevExpress_Style", "iMaginary", "Lilian", "Money_Twins",
            "Office_2010_Black", "Office_2010_Blue", "Office_2010_Silver", "Office_2016_Black", "Office_2016_Colorful",
            "Office_2016_Dark", "Seven_Classic", "The_Asphalt_World", "Visual_Studio_2013_Blue", "Visual_Studio_2013_Dark",
            "Visual_Studio_2013_Light", "VS2010"
        };

        /// <summary>Every style, then every skin, as names that show localized.</summary>
        public static LocalizedStyleAndSkinName[] AvailableNames()
        {
            var names = new List<LocalizedStyleAndSkinName>();
            foreach (string style in styleNames)
                names.Add(new LocalizedStyleAndSkinName(new StyleAndSkinName(style)));
            foreach (string skin in skinNames)
                names.Add(new LocalizedStyleAndSkinName(new StyleAndSkinName(null, skin)));
            return names.ToArray();
        }

        /// <summary>The style or skin whose localized name is given; the default style if none is.</summary>
        public static LocalizedStyleAndSkinName FindLocalizedName(string localizedName)
        {
            foreach (LocalizedStyleAndSkinName name in AvailableNames())
            {
                if (name.ToString() == localizedName)
                    return name;
            }
            return new LocalizedStyleAndSkinName();
        }

        public static void Apply(StyleAndSkinName name, UserLookAndFeel lookAndFeel)
        {
            Apply(name, lookAndFeel, null);
        }

        /// <summary>
        /// A skin name sets the skin; a style name sets that style; "Default" follows the
        /// application's default look.
        /// </summary>
        public static void Apply(StyleAndSkinName name, UserLookAndFeel lookAndFeel, InventorConnector connector)
        {
            if (name == null || lookAndFeel == null)
                return;
            if (!string.IsNullOrEmpty(name.SkinName))
            {
                lookAndFeel.SetStyle(LookAndFeelStyle.Skin, false, false);
                lookAndFeel.SkinName = name.SkinName.Replace('_', ' ');
                return;
            }
            LookAndFeelStyle style;
            if (name.StyleName == "Default" || !Enum.TryParse(name.StyleName, out style))
            {
                lookAndFeel.SetStyle(lookAndFeel.Style, false, true);
                return;
            }
            lookAndFeel.SetStyle(style, name.StyleName == "WindowsXP", false);
        }
    }
}
