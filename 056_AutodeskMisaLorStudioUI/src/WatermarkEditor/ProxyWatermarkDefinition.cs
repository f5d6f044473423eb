/*
 * Wraps a watermark definition, either built fresh or parsed from the XML a resource writes out,
 * and fills in any missing content, appearance or position so later members can use them without
 * null checks. The symbol's text or image graphic is held in a field and edited in place. Its
 * string-valued attributes, which may be quoted, are converted to and from typed values: height in
 * millimetres to points, hex colour to Color, "true"/"false" to bool. Position edits go to one of
 * two position objects. The definition refers to only one of them at a time, and switching just
 * swaps which one it refers to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;
using Autodesk.MisaLor.Studio.Site;
using SymbolImage = Autodesk.Gis.ObjectModels.SymbolDefinition.Image;
using SymbolText = Autodesk.Gis.ObjectModels.SymbolDefinition.Text;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// The watermark editors' view of a watermark definition: its content is one text or one
    /// image of the definition's simple symbol, edited here as a font, style, size, alignment
    /// and colour, or as the image's bytes. Each change raises PropertyChanged with the name of
    /// the property, which the editors' SetPropertyCommand sets by name. Its appearance and
    /// position are edited as the instances' are; an XY and a tile position are both kept, so
    /// switching between them loses neither.
    /// </summary>
    public class ProxyWatermarkDefinition : IAppearanceEditable, IPositionEditable, IWatermarkPreviewable
    {
        /// <summary>
        /// Millimetres in one typographic point: 25.4 / 72 ≈ 0.3528.
        /// </summary>
        private const double MillimetresPerPoint = 25.4 / 72.0;
        private const int DefaultFontSizeInPoints = 24;
        private const int DefaultTileSize = 150;

        private readonly WatermarkDefinition mDefinition;
        private SymbolText mText;
        private SymbolImage mImage;
        /// <summary>
        /// Both position objects live for the proxy's lifetime; IsXYPosition compares the
        /// definition's position to mXYPosition by reference to tell which one is active.
        /// </summary>
        private XYPosition mXYPosition;
        private TilePosition mTilePosition;

        /// <summary>A new definition: an empty centred text, opaque and not rotated.</summary>
        public ProxyWatermarkDefinition()
        {
            // Every part the other members dereference is created here, so a new proxy needs no
            // null checks.
            mDefinition = new WatermarkDefinition();
            mDefinition.Content = new SimpleSymbolDefinition();
            mDefinition.Appearance = new WatermarkAppearance();
            mDefinition.Position = new PositionOverride
            {
                Position = new XYPosition { XPosition = new HorizontalPosition(), YPosition = new VerticalPosition() }
            };
            // The default text is both remembered in mText and added to the symbol's graphics, so
            // edits through SetText change the graphic the definition holds.
            mText = NewText();
            mDefinition.Content.Graphics.GraphicBases.Add(mText);
            InitializePositions();
        }

        /// <summary>The definition that the resource holds.</summary>
        public ProxyWatermarkDefinition(WatermarkInfo info)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Open writes the resource into the stream, which is then rewound; without
                // resetting Position the reader would start at the end and read nothing.
                info.Open(stream);
                stream.Position = 0;
                using (StreamReader reader = new StreamReader(stream))
                {
                    mDefinition = new WatermarkDefinition(reader.ReadToEnd());
                }
            }
            // Each missing part is replaced with an empty one, so a partial definition loads
            // instead of failing later when a member dereferences it.
            if (mDefinition.Content == null)
            {
                mDefinition.Content = new SimpleSymbolDefinition();
            }
            if (mDefinition.Appearance == null)
            {
                mDefinition.Appearance = new WatermarkAppearance();
            }
            if (mDefinition.Position == null)
            {
                mDefinition.Position = new PositionOverride();
            }
            if (mDefinition.Position.Position == null)
            {
                mDefinition.Position.Position = new XYPosition { XPosition = new HorizontalPosition(), YPosition = new VerticalPosition() };
            }
            // Only the first text and first image are taken. When both exist, mImage is set, so
            // IsTextContent reads false.
            mText = mDefinition.Content.Graphics.GraphicBases.OfType<SymbolText>().FirstOrDefault();
            mImage = mDefinition.Content.Graphics.GraphicBases.OfType<SymbolImage>().FirstOrDefault();
            // A symbol with neither graphic gets a default text, so the proxy always starts with a
            // content graphic in the definition.
            if (mText == null && mImage == null)
            {
                mText = NewText();
                mDefinition.Content.Graphics.GraphicBases.Add(mText);
            }
            InitializePositions();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public WatermarkDefinition GetInternalWatermark()
        {
            // The live definition object is returned, so edits made through this proxy are already
            // in it.
            return mDefinition;
        }

        /// <summary>
        /// Whether the content is the text; switching puts the other kind of graphic in its place,
        /// keeping what the text or image held before.
        /// </summary>
        public bool IsTextContent
        {
            get { return mImage == null; }
            set
            {
                if (value == IsTextContent)
                {
                    return;
                }
                // The graphic being replaced is removed from the symbol's list. Its object stays
                // in mText only for the text, so switching back to text re-adds the same text
                // object and its settings.
                var graphics = mDefinition.Content.Graphics.GraphicBases;
                if (value)
                {
                    graphics.Remove(mImage);
                    mImage = null;
                    if (mText == null)
                    {
                        mText = NewText();
                    }
                    graphics.Add(mText);
                }
                else
                {
                    graphics.Remove(mText);
                    // A fresh image graphic is created with no content, so ImageContent reads null
                    // until bytes are set.
                    mImage = new SymbolImage();
                    graphics.Add(mImage);
                }
                FirePropertyChanged("IsTextContent");
            }
        }

        public string Text
        {
            get { return TextGraphic.Content ?? string.Empty; }
            // SetText-based setters raise PropertyChanged on every set, even when the value is
            // unchanged, unlike the position and appearance setters below.
            set { SetText(t => t.Content = value, "Text"); }
        }

        public bool IsBold
        {
            get { return IsTrue(TextGraphic.Bold); }
            set { SetText(t => t.Bold = XmlFlag(value), "IsBold"); }
        }

        public bool IsItalic
        {
            get { return IsTrue(TextGraphic.Italic); }
            set { SetText(t => t.Italic = XmlFlag(value), "IsItalic"); }
        }

        public bool IsUnderlined
        {
            get { return IsTrue(TextGraphic.Underlined); }
            set { SetText(t => t.Underlined = XmlFlag(value), "IsUnderlined"); }
        }

        public TextHorizontalAlignment TextAlignment
        {
            get
            {
                TextHorizontalAlignment alignment;
                // The stored value is unquoted and matched ignoring case, so "'Center'" or
                // "center" both read as Center; anything unparseable also reads as Center.
                return Enum.TryParse(Unquote(TextGraphic.HorizontalAlignment), true, out alignment) ? alignment : TextHorizontalAlignment.Center;
            }
            set { SetText(t => t.HorizontalAlignment = value.ToString(), "TextAlignment"); }
        }

        /// <summary>The text's font family; a font the machine lacks reads as the generic sans serif.</summary>
        public FontFamily TextFontFamily
        {
            get
            {
                string name = Unquote(TextGraphic.FontName);
                // Matched by name against the installed families, ignoring case; no match yields
                // the generic sans serif family.
                FontFamily family = FontFamily.Families.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                return family ?? FontFamily.GenericSansSerif;
            }
            set { SetText(t => t.FontName = value.Name, "TextFontFamily"); }
        }

        /// <summary>The text's height in points (the symbol holds it in millimetres).</summary>
        public int TextFontSizeInPoints
        {
            get
            {
                double millimetres;
                // Example: a stored height of "8.4667" mm gives 8.4667 / 0.3528 ≈ 24.0, rounded to
                // 24 pt. An unparseable, zero or negative height reads as the default 24.
                if (!double.TryParse(Unquote(TextGraphic.Height), NumberStyles.Float, CultureInfo.InvariantCulture, out millimetres) || millimetres <= 0)
                {
                    return DefaultFontSizeInPoints;
                }
                return (int)Math.Round(millimetres / MillimetresPerPoint);
            }
            // Written with "R" in invariant culture so reading it back gives the same double.
            // Example: 12 pt is stored as about 4.2333 mm.
            set { SetText(t => t.Height = (value * MillimetresPerPoint).ToString("R", CultureInfo.InvariantCulture), "TextFontSizeInPoints"); }
        }

        public Font TextFont
        {
            // A new Font is built on each read from the family, size and style getters; Font is
            // IDisposable, so the caller owns it.
            get { return new Font(TextFontFamily, TextFontSizeInPoints, CurrentStyle(IsBold, IsItalic, IsUnderlined), GraphicsUnit.Point); }
        }

        /// <summary>The text's colour, held in the symbol as AARRGGBB hex.</summary>
        public Color TextColor
        {
            get
            {
                int argb;
                string text = Unquote(TextGraphic.TextColor);
                // Hex parsing of "ff000000" yields the negative int -16777216, which
                // Color.FromArgb turns into opaque black; unparseable text also reads as black.
                return int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb) ? Color.FromArgb(argb) : Color.Black;
            }
            // ToArgb and "x8" give eight lowercase hex digits, such as "ffff0000" for opaque red,
            // the same form the getter parses.
            set { SetText(t => t.TextColor = value.ToArgb().ToString("x8", CultureInfo.InvariantCulture), "TextColor"); }
        }

        /// <summary>The image's file bytes (held base64 in the symbol); null while there are none.</summary>
        public byte[] ImageContent
        {
            get
            {
                if (mImage == null || string.IsNullOrEmpty(mImage.Content))
                {
                    return null;
                }
                // Content is expected to be base64; it is decoded on every read, so each call
                // returns a new array.
                return Convert.FromBase64String(mImage.Content);
            }
            set
            {
                // Setting bytes while the content is text first switches to an image graphic, so
                // mImage is non-null below.
                if (mImage == null)
                {
                    IsTextContent = false;
                }
                mImage.Content = value == null ? null : Convert.ToBase64String(value);
                FirePropertyChanged("ImageContent");
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                byte[] content = ImageContent;
                if (content == null)
                {
                    return null;
                }
                using (MemoryStream stream = new MemoryStream(content))
                {
                    // The decoded image is copied into a new Bitmap because an image from
                    // Image.FromStream needs its stream open, and the stream is disposed when the
                    // using block ends.
                    return new Bitmap(System.Drawing.Image.FromStream(stream));
                }
            }
        }

        public int Transparency
        {
            get { return (int)mDefinition.Appearance.Transparency; }
            set
            {
                // No event is raised when the value is unchanged; the position setters below
                // follow the same rule.
                if (Transparency == value)
                {
                    return;
                }
                mDefinition.Appearance.Transparency = value;
                FirePropertyChanged("Transparency");
            }
        }

        public int Rotation
        {
            get { return (int)mDefinition.Appearance.Rotation; }
            set
            {
                if (Rotation == value)
                {
                    return;
                }
                mDefinition.Appearance.Rotation = value;
                FirePropertyChanged("Rotation");
            }
        }

        public bool IsXYPosition
        {
            get { return mDefinition.Position.Position == mXYPosition; }
            set
            {
                if (IsXYPosition == value)
                {
                    return;
                }
                // Only the reference changes; the inactive position object keeps its values in its
                // field, so switching back restores them.
                mDefinition.Position.Position = value ? (Position)mXYPosition : mTilePosition;
                FirePropertyChanged("IsXYPosition");
            }
        }

        /// <summary>X and Y share one unit.</summary>
        public Unit Unit
        {
            // The getter reads X only; the setter keeps X and Y equal, and it writes both if
            // either differs.
            get { return mXYPosition.XPosition.Unit; }
            set
            {
                if (mXYPosition.XPosition.Unit == value && mXYPosition.YPosition.Unit == value)
                {
                    return;
                }
                mXYPosition.XPosition.Unit = mXYPosition.YPosition.Unit = value;
                FirePropertyChanged("Unit");
            }
        }

        public double XOffset
        {
            get { return mXYPosition.XPosition.Offset; }
            set
            {
                if (XOffset == value)
                {
                    return;
                }
                mXYPosition.XPosition.Offset = value;
                FirePropertyChanged("XOffset");
            }
        }

        public double YOffset
        {
            get { return mXYPosition.YPosition.Offset; }
            set
            {
                if (YOffset == value)
                {
                    return;
                }
                mXYPosition.YPosition.Offset = value;
                FirePropertyChanged("YOffset");
            }
        }

        public WatermarkHorizontalAlignment HorizontalAlignment
        {
            get { return mXYPosition.XPosition.Alignment; }
            set
            {
                if (HorizontalAlignment == value)
                {
                    return;
                }
                mXYPosition.XPosition.Alignment = value;
                FirePropertyChanged("HorizontalAlignment");
            }
        }

        public WatermarkVerticalAlignment VerticalAlignment
        {
            get { return mXYPosition.YPosition.Alignment; }
            set
            {
                if (VerticalAlignment == value)
                {
                    return;
                }
                mXYPosition.YPosition.Alignment = value;
                FirePropertyChanged("VerticalAlignment");
            }
        }

        /// <summary>Tiles are square: the size sets width and height; zero or less means 150.</summary>
        public int TileSize
        {
            // Only the width is read; the setter keeps width and height equal.
            get { return (int)mTilePosition.TileWidth; }
            set
            {
                // Example: a size of 0 or -5 becomes 150, and an event is raised only if width or
                // height differs from the result.
                int size = value > 0 ? value : DefaultTileSize;
                if (mTilePosition.TileWidth == size && mTilePosition.TileHeight == size)
                {
                    return;
                }
                mTilePosition.TileWidth = mTilePosition.TileHeight = size;
                FirePropertyChanged("TileSize");
            }
        }

        /// <summary>Whether the text's font can be drawn bold with the other styles as they are.</summary>
        public bool TestBold(bool bold)
        {
            // The candidate bold value is combined with the current italic and underline;
            // IsStyleAvailable then tells whether the family supports that combination.
            return TextFontFamily.IsStyleAvailable(CurrentStyle(bold, IsItalic, IsUnderlined));
        }

        public bool TestItalic(bool italic)
        {
            return TextFontFamily.IsStyleAvailable(CurrentStyle(IsBold, italic, IsUnderlined));
        }

        public bool TestUnderlined(bool underlined)
        {
            return TextFontFamily.IsStyleAvailable(CurrentStyle(IsBold, IsItalic, underlined));
        }

        /// <summary>Whether the font can draw the text in its current styles.</summary>
        public bool TestFontFamily(FontFamily fontFamily)
        {
            // The candidate family is checked against the current style flags, not its own default
            // style.
            return fontFamily.IsStyleAvailable(CurrentStyle(IsBold, IsItalic, IsUnderlined));
        }

        /// <summary>
        /// Takes the definition's position as the one of its kind and makes the other kind: a
        /// centred XY position, or 150-pixel tiles with the watermark at their top left.
        /// </summary>
        private void InitializePositions()
        {
            Position position = mDefinition.Position.Position;
            // Whichever kind the definition holds is kept as is; the other kind is created with
            // defaults.
            mXYPosition = position as XYPosition ?? new XYPosition { XPosition = new HorizontalPosition(), YPosition = new VerticalPosition() };
            mTilePosition = position as TilePosition ?? new TilePosition
            {
                TileWidth = DefaultTileSize,
                TileHeight = DefaultTileSize,
                HorizontalPosition = new HorizontalPosition { Alignment = WatermarkHorizontalAlignment.Left, Unit = Unit.Pixels },
                VerticalPosition = new VerticalPosition { Alignment = WatermarkVerticalAlignment.Top, Unit = Unit.Pixels }
            };
            // A loaded position may lack its horizontal or vertical part, so each one is filled in
            // for the position setters to use.
            if (mXYPosition.XPosition == null)
            {
                mXYPosition.XPosition = new HorizontalPosition();
            }
            if (mXYPosition.YPosition == null)
            {
                mXYPosition.YPosition = new VerticalPosition();
            }
            if (mTilePosition.HorizontalPosition == null)
            {
                mTilePosition.HorizontalPosition = new HorizontalPosition();
            }
            if (mTilePosition.VerticalPosition == null)
            {
                mTilePosition.VerticalPosition = new VerticalPosition();
            }
            // A definition position that is not the tile object, such as one of another kind, is
            // replaced with the XY object, so the definition always refers to one of the two
            // fields.
            if (position != mTilePosition)
            {
                mDefinition.Position.Position = mXYPosition;
            }
        }

        private SymbolText TextGraphic
        {
            // With no text graphic (image content), reads return the defaults of a fresh text,
            // which is not stored.
            get { return mText ?? NewText(); }
        }

        private void SetText(Action<SymbolText> change, string propertyName)
        {
            // The text is created on first edit if absent; the change is then applied to mText and
            // the named property is announced.
            if (mText == null)
            {
                mText = NewText();
            }
            change(mText);
            FirePropertyChanged(propertyName);
        }

        private void FirePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static SymbolText NewText()
        {
            // Default text: empty, generic sans serif, 24 pt stored as about 8.4667 mm, centred,
            // opaque black ("ff000000").
            return new SymbolText
            {
                Content = string.Empty,
                FontName = FontFamily.GenericSansSerif.Name,
                Height = (DefaultFontSizeInPoints * MillimetresPerPoint).ToString("R", CultureInfo.InvariantCulture),
                HorizontalAlignment = TextHorizontalAlignment.Center.ToString(),
                TextColor = "ff000000"
            };
        }

        private static FontStyle CurrentStyle(bool bold, bool italic, bool underlined)
        {
            // Flags are OR-ed onto Regular; for example, bold and underlined gives Bold |
            // Underline.
            FontStyle style = FontStyle.Regular;
            if (bold)
            {
                style |= FontStyle.Bold;
            }
            if (italic)
            {
                style |= FontStyle.Italic;
            }
            if (underlined)
            {
                style |= FontStyle.Underline;
            }
            return style;
        }

        private static string XmlFlag(bool value)
        {
            return value ? "true" : "false";
        }

        private static bool IsTrue(string value)
        {
            // Values are unquoted and compared ignoring case, so "'TRUE'" counts as true; null,
            // empty or anything else reads false.
            return string.Equals(Unquote(value), "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Symbol values may be written as quoted string expressions ('Arial').</summary>
        private static string Unquote(string value)
        {
            // Null is treated as empty and whitespace is trimmed. Example: "'Arial'" gives Arial,
            // while a lone "'" is shorter than two characters and stays as it is.
            value = (value ?? string.Empty).Trim();
            return value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'' ? value.Substring(1, value.Length - 2) : value;
        }
    }
}
