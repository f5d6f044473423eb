// Stands in for the DevExpress WinForms suite: DevExpress.Skins.SkinManager, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    /// <summary>The registered skins, by name. The default skin takes the system colors.</summary>
    public partial class SkinManager
    {
        public const string DefaultSkinName = "DevExpress Style";

        private static readonly SkinManager s_default = new SkinManager();

        public SkinManager()
        {
            Skins = new SkinContainerCollection();
            Skins.Add(new SkinContainer(DefaultSkinName));
        }

        public static SkinManager Default { get { return s_default; } }

        public static bool AllowFormSkins { get; private set; }

        public SkinContainerCollection Skins { get; private set; }

        public static void EnableFormSkins()
        {
            AllowFormSkins = true;
        }

        public void RegisterSkin(DevExpress.Skins.Info.SkinBlobXmlCreator creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }
            Skins.Add(creator.CreateSkin());
        }

        /// <summary>Registers the skins an assembly offers: one per SkinBlobXmlCreator-derived type it holds.</summary>
        public void RegisterAssembly(System.Reflection.Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (typeof(DevExpress.Skins.Info.SkinBlobXmlCreator).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    RegisterSkin((DevExpress.Skins.Info.SkinBlobXmlCreator)Activator.CreateInstance(type));
                }
            }
        }
    }

    public partial class SkinContainerCollection : IEnumerable
    {
        private readonly Dictionary<string, SkinContainer> m_skins = new Dictionary<string, SkinContainer>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The skin of that name, or null.</summary>
        public SkinContainer this[string name]
        {
            get
            {
                SkinContainer skin;
                return name != null && m_skins.TryGetValue(name, out skin) ? skin : null;
            }
        }

        public void Add(SkinContainer skin)
        {
            m_skins[skin.SkinName] = skin;
        }

        public IEnumerator GetEnumerator()
        {
            return m_skins.Values.GetEnumerator();
        }
    }

    public partial class SkinContainer
    {
        public SkinContainer(string skinName)
        {
            SkinName = skinName;
            CommonSkin = new Skin(skinName);
        }

        public string SkinName { get; private set; }
        public Skin CommonSkin { get; private set; }
    }

    /// <summary>A skin's named colors, palettes and elements. Colors not set fall back to the system colors of the same name.</summary>
    public partial class Skin
    {
        public Skin(string name)
        {
            Name = name;
            Colors = new SkinColors();
            SvgPalettes = new SvgPaletteCollection();
            Elements = new SkinElementCollection();
        }

        public string Name { get; private set; }
        public SkinColors Colors { get; private set; }
        public SvgPaletteCollection SvgPalettes { get; private set; }
        public SkinElementCollection Elements { get; private set; }
    }

    public partial class SkinColors
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Color this[string name]
        {
            get
            {
                Color color;
                if (m_colors.TryGetValue(name, out color))
                {
                    return color;
                }
                KnownColor known;
                return Enum.TryParse(name, true, out known) ? Color.FromKnownColor(known) : Color.Empty;
            }
            set { m_colors[name] = value; }
        }
    }

    public partial class SvgPaletteCollection
    {
        private readonly Dictionary<string, SvgPalette> m_palettes = new Dictionary<string, SvgPalette>();

        /// <summary>The palette of that name, or null.</summary>
        public SvgPalette this[string name]
        {
            get
            {
                SvgPalette palette;
                return m_palettes.TryGetValue(name, out palette) ? palette : null;
            }
            set { m_palettes[name] = value; }
        }
    }

    public partial class SvgPalette
    {
        private readonly Dictionary<string, SvgColor> m_colors = new Dictionary<string, SvgColor>();

        /// <summary>The color of that name, or null.</summary>
        public SvgColor this[string name]
        {
            get
            {
                SvgColor color;
                return m_colors.TryGetValue(name, out color) ? color : null;
            }
            set { m_colors[name] = value; }
        }
    }

    public partial class SvgColor
    {
        public SvgColor(string name, Color value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public Color Value { get; set; }
    }

    public partial class SkinElementCollection
    {
        private readonly Dictionary<string, SkinElement> m_elements = new Dictionary<string, SkinElement>();

        /// <summary>The element of that name; made on first use.</summary>
        public SkinElement this[string name]
        {
            get
            {
                SkinElement element;
                // A name with no element yet is given a new one, stored and returned, so this
                // indexer never gives null; in DevExpress a skin that lacks the element gives
                // null.
                if (!m_elements.TryGetValue(name, out element))
                {
                    element = new SkinElement(name);
                    m_elements.Add(name, element);
                }
                return element;
            }
        }
    }

    public partial class SkinElement
    {
        public SkinElement(string name)
        {
            ElementName = name;
            Color = new SkinColor();
        }

        public string ElementName { get; private set; }
        public SkinColor Color { get; private set; }
    }

    public partial class SkinColor
    {
        public SkinColor()
        {
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }
}
