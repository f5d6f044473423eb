/*
 * Holds a font and a color as plain values that the XML serializer can store, while the XmlIgnore
 * properties convert them to and from real System.Drawing objects. FontDescription uses an empty
 * family name to mean the DevExpress default appearance font, which the Font getter then returns.
 * ColorDescription keeps an HTML color string.
 */
using System.Drawing;
using System.Xml.Serialization;

using DevExpress.Utils;

namespace Autodesk.iLogic.UiBuilder
{
    public class FontDescription
    {
        public string FamilyName { get; set; }
        public float Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }

        [XmlIgnore]
        public static Font DefaultFont
        {
            get { return AppearanceObject.DefaultFont; }
        }

        [XmlIgnore]
        public virtual Font Font
        {
            get
            {
                // Each read with a family name builds a new Font from the stored fields, so two
                // reads give two separate objects.
                if (!string.IsNullOrEmpty(FamilyName))
                {
                    FontStyle style = FontStyle.Regular;
                    if (Bold)
                        style |= FontStyle.Bold;
                    if (Italic)
                        style |= FontStyle.Italic;

                    return new Font(FamilyName, Size, style);
                }
                else
                {
                    return DefaultFont;
                }
            }
            set
            {
                // A null font, or one equal to the default, clears every field, so IsDefault
                // becomes true and later reads return DefaultFont again.
                if (value != null && !value.Equals(DefaultFont))
                {
                    FamilyName = value.FontFamily.Name;
                    Size = value.Size;
                    Bold = value.Bold;
                    Italic = value.Italic;
                }
                else
                {
                    FamilyName = string.Empty;
                    Size = 0f;
                    Bold = false;
                    Italic = false;
                }
            }
        }

        [XmlIgnore]
        public bool IsDefault
        {
            get { return string.IsNullOrEmpty(FamilyName); }
        }
    }

    public class ColorDescription
    {
        public string ColorName { get; set; }

        [XmlIgnore]
        public System.Drawing.Color Color
        {
            get
            {
                // An empty or null name reads as white; setting Color stores its HTML text, which
                // FromHtml turns back into a color.
                if (!string.IsNullOrEmpty(ColorName))
                    return System.Drawing.ColorTranslator.FromHtml(ColorName);
                else
                    return  System.Drawing.Color.White;
            }
            set
            {
                ColorName = System.Drawing.ColorTranslator.ToHtml(value);
            }
        }

    }
}
