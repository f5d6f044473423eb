/*
 * Base class for the inline style nodes (bold, italic, underline, hyperlink), which carry colours,
 * font family, size and style read from XML attributes. Each setter records in a StyleState bit
 * mask whether a non-empty or non-zero value was given. UpdateDrawingStyle, called by the parent
 * as the tree is walked downward, copies the parent's colours only where this node has none and
 * ORs in the parent's font style. GenerateFont then builds a System.Drawing font from the merged
 * values. An empty family or zero size falls back to the default font descriptor held by
 * TootipsResourceProvider.
 */
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Describes a drawing style of a regional text in a rectangula bounding box
    /// </summary>
    [XmlType("DrawingStyle")]
    public abstract class DrawingStyle : IDrawingStyle, IDrawingStyleBase
    {
        private double fontSize;
        private FontStyles fontStyle;
        /// <summary>
        /// Bit mask of the properties given a real value; the setters only add flags and never
        /// remove them.
        /// </summary>
        private StyleState drawingStyleState;
        /// <summary>
        /// The three strings start empty and their setters turn null into empty, so the Length
        /// checks here and in TextAreaDefinition never meet null.
        /// </summary>
        private string backgroundStr = string.Empty;
        private string foregroundStr = string.Empty;
        private string fontFamily = string.Empty;

        public DrawingStyle()
        {}

        public DrawingStyle(FontStyles fontStyle)
        {
            FontStyle = fontStyle;
        }

        public DrawingStyle(FontStyles fontStyle, string foreground)
        {
            FontStyle = fontStyle;
            Foreground = foreground;
        }


        [Browsable(false),XmlIgnore]
        public virtual StyleState  DrawingStyleState
        {
            get
            {
                return drawingStyleState;
            }
            protected set
            {
                drawingStyleState = value;
            }
        }


        /// <summary>
        /// Merges inherited values from the parent style; with a null parent, as for a root node,
        /// nothing changes. A colour is inherited only when this node has none and the parent has
        /// one, so an explicit child colour wins. For example, a Hyperlink whose constructor set
        /// Blue stays blue inside a red parent.
        /// </summary>
        public virtual void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            if (parent == null)
                return;

            //update modified properties
            if( (drawingStyleState & StyleState.BackgroundSet) != StyleState.BackgroundSet &&
                (parent.DrawingStyleState & StyleState.BackgroundSet) == StyleState.BackgroundSet)
                Background = parent.Background;
            if( (drawingStyleState & StyleState.ForegroundSet) != StyleState.ForegroundSet &&
                (parent.DrawingStyleState & StyleState.ForegroundSet) == StyleState.ForegroundSet)
                Foreground = parent.Foreground;

            // Font style is additive: a Bold parent around an Italic node gives Italic|Bold.
            // Assigning through the property also raises FontStyleSet when the result is non-zero,
            // so grandchildren inherit the combined style.
            if( (parent.DrawingStyleState & StyleState.FontStyleSet) == StyleState.FontStyleSet)
                FontStyle = FontStyle | parent.FontStyle;
        }


        /// <summary>
        /// Generates font described by this style
        /// </summary>
        public virtual Font GenerateFont()
        {
            // ProgressivePanelDefinition.PerformLayout assigns LastDefaultFont before it lays out
            // its stack; the fallback family and height come from that descriptor.
            FontDescriptor descriptor = TootipsResourceProvider.LastDefaultFont;
            string fFamily = fontFamily;
            double fSize = fontSize;
            // Only an empty family or a size of exactly 0 is replaced. If the descriptor is empty
            // as well, the values are passed to the Font constructor as they stand.
            if( fFamily.Length == 0 && !descriptor.IsEmpty)
                fFamily = descriptor.FontName;
            if( fSize == 0 && !descriptor.IsEmpty)
                fSize = descriptor.FontHeight;

            // Maps the FontStyles flags one by one; for example, Bold|Underline gives
            // FontStyle.Bold|FontStyle.Underline, and no flags gives Regular.
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if ((fontStyle & FontStyles.Italic) == FontStyles.Italic)
                style |= System.Drawing.FontStyle.Italic;
            if ((fontStyle & FontStyles.Bold) == FontStyles.Bold)
                style |= System.Drawing.FontStyle.Bold;
            if ((fontStyle & FontStyles.Underline) == FontStyles.Underline)
                style |= System.Drawing.FontStyle.Underline;

            // GraphicsUnit.World makes the size count in the world units of the Graphics that
            // draws the text, not in points.
            Font font = new Font(fFamily, (float)fSize, style, GraphicsUnit.World);

            return font;
        }

        /// <summary>
        /// Plain style nodes add no hyperlinks; the container nodes override this to recurse, and
        /// HyperlinkDefinition adds itself.
        /// </summary>
        public virtual void GetHyperlinks(IList array)
        {
            
        }







        /// <summary>
        /// Gets or sets a value of Background property
        /// </summary>
        [XmlAttribute("Background"), DefaultValue("")]
        public string Background
        {
            // A non-empty value raises BackgroundSet so that children inherit it; setting an empty
            // value later keeps the flag.
            set
            {
                backgroundStr = value != null ? value : "";
                if(backgroundStr.Length != 0)
                    drawingStyleState |= StyleState.BackgroundSet;
            }
            get { return backgroundStr; }
        }

        /// <summary>
        /// Gets or sets a value of Foreground property
        /// </summary>
        [XmlAttribute("Foreground"), DefaultValue("")]
        public string Foreground
        {
            set
            {
                foregroundStr = value != null ? value : "";
                if(foregroundStr.Length != 0)
                    drawingStyleState |= StyleState.ForegroundSet;
            }
            get { return foregroundStr; }
        }

        /// <summary>
        /// Gets or sets a value of FontFamily property
        /// </summary>
        [XmlAttribute("FontFamily"), DefaultValue("")]
        public string FontFamily
        {
            set
            {
                fontFamily = value != null ? value : "";
                if(fontFamily.Length != 0)
                    drawingStyleState |= StyleState.FontFamilySet;
            }
            get{  return fontFamily;}
        }

        /// <summary>
        /// Gets or sets a value of FontSize property
        /// </summary>
        [XmlAttribute("FontSize"), DefaultValue(0f)]
        public double FontSize
        {
            set
            {
                fontSize = value;
                // Only a positive size raises FontSizeSet; GenerateFont replaces only a size of
                // exactly 0 with the default height.
                if(fontSize > 0)
                    drawingStyleState |= StyleState.FontSizeSet;
            }
            get
            {
                return fontSize;
            }
        }

        /// <summary>
        /// Gets or sets a value of FontStyle property
        /// </summary>
        [XmlAttribute("FontStyle"), DefaultValue(FontStyles.Normal)]
        public FontStyles FontStyle
        {
            set
            {
                fontStyle = value;
                // A zero value leaves the flag unset, so such a node adds nothing to its
                // children's style in UpdateDrawingStyle.
                if((byte)fontStyle != 0)
                    drawingStyleState |= StyleState.FontStyleSet;
            }
            get
            {
                return fontStyle;
            }
        }

        /// <summary>
        /// Style nodes have no area of their own; the container nodes override this to ask their
        /// children.
        /// </summary>
        public virtual bool IsPointInHotArea(Point point)
        {
            return false;
        }
    }
}
